/*
 * Bindable state for the wizard frame: the action panel, the index of the active step, the labels
 * and enabled flags of the Next and Back buttons, and an icon count. The constructor creates the
 * panel, so ActPanel is never null after construction. The defaults put the wizard at step 0 with
 * Next enabled and Back disabled.
 */
using Velvilia.WavefrontToolkit.Utility;
using Velvilia.WavefrontToolkit.Controls.Components;

namespace Velvilia.AlignmentWizard.Models
{
    public class WizardModel : NotificationObject
    {
        private ActionPanel _ActPanel;
        public ActionPanel ActPanel
        {
            get { return _ActPanel; }
            set { NotifyIfModified(ref _ActPanel, value, "ActPanel"); }
        }

        /// <summary>
        /// The active step starts at 0, the first step.
        /// </summary>
        private int _ActiveStep;
        public int ActiveStep
        {
            get { return _ActiveStep; }
            set { NotifyIfModified(ref _ActiveStep, value, "ActiveStep"); }
        }

        private string _NextText = "Next";
        public string NextText
        {
            get { return _NextText; }
            set { NotifyIfModified(ref _NextText, value, "NextText"); }
        }

        private string _BackText = "Back";
        public string BackText
        {
            get { return _BackText; }
            set { NotifyIfModified(ref _BackText, value, "BackText"); }
        }

        /// <summary>
        /// Next starts enabled and Back starts disabled, because step 0 has no earlier step to
        /// return to.
        /// </summary>
        private bool _NextEnabled = true;
        public bool NextEnabled
        {
            get { return _NextEnabled; }
            set { NotifyIfModified(ref _NextEnabled, value, "NextEnabled"); }
        }

        private bool _BackEnabled;
        public bool BackEnabled
        {
            get { return _BackEnabled; }
            set { NotifyIfModified(ref _BackEnabled, value, "BackEnabled"); }
        }

        private int _IconCount;
        public int IconCount
        {
            get { return _IconCount; }
            set { NotifyIfModified(ref _IconCount, value, "IconCount"); }
        }

        public WizardModel()
        {
            // Set through the property, so the change notification fires even though no view is
            // bound yet.
            ActPanel = new ActionPanel();
        }
    }
}
