/*
 * Holds the state of one wizard step: the control shown for it and whether the step is complete.
 * Each setter calls NotifyIfModified with the property's name, so bound views update when a value
 * changes.
 */
using System.Windows.Controls;

using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.AlignmentWizard.Models
{
    public class AlignmentActionModel : NotificationObject
    {
        private UserControl _Control;
        public UserControl RenderedControl
        {
            get { return _Control; }
            set { NotifyIfModified(ref _Control, value, "RenderedControl"); }
        }

        private bool _StepComplete;
        public bool StepComplete
        {
            get { return _StepComplete; }
            set {NotifyIfModified(ref _StepComplete, value, "StepComplete"); }
        }

        public AlignmentActionModel()
        {
        }

    }
}
