using Velvilia.ClasNXLite.Enums;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// State of the image transform wizard: the step, the two edges chosen, the transform they give and the live frame.
    /// </summary>
    public class ImageTransformModel : NotificationObject
    {
        private int _WizardStep;
        private bool _BackButtonEnabled;
        private bool _NextButtonEnabled;
        private EdgeEnum _Step1Selection;
        private EdgeEnum _Step2Selection;
        private TransformEnum _CalculatedTransform;
        private TransformEnum _SelectedTransform;
        private string _Step3Text;
        private Frame _RawFrame;

        public int WizardStep
        {
            get { return _WizardStep; }
            set { NotifyIfModified(ref _WizardStep, value); }
        }

        public bool BackButtonEnabled
        {
            get { return _BackButtonEnabled; }
            set { NotifyIfModified(ref _BackButtonEnabled, value); }
        }

        public bool NextButtonEnabled
        {
            get { return _NextButtonEnabled; }
            set { NotifyIfModified(ref _NextButtonEnabled, value); }
        }

        /// <summary>
        /// Edge chosen in step 1; choosing one on step 1 enables Next.
        /// </summary>
        public EdgeEnum Step1Selection
        {
            get { return _Step1Selection; }
            set
            {
                NotifyIfModified(ref _Step1Selection, value);
                OnPropertyChanged("Step2EnableSides");
                OnPropertyChanged("Step2EnableTopBottom");
                if (WizardStep == 0) NextButtonEnabled = value != EdgeEnum.NoSelection;
            }
        }

        /// <summary>
        /// Edge chosen in step 2; choosing one on step 2 enables Next.
        /// </summary>
        public EdgeEnum Step2Selection
        {
            get { return _Step2Selection; }
            set
            {
                NotifyIfModified(ref _Step2Selection, value);
                if (WizardStep == 1) NextButtonEnabled = value != EdgeEnum.NoSelection;
            }
        }

        /// <summary>
        /// Step 2 pairs a side edge with the top or bottom edge of step 1, and the reverse.
        /// </summary>
        public bool Step2EnableSides
        {
            get { return Step1Selection == EdgeEnum.Top || Step1Selection == EdgeEnum.Bottom; }
        }

        public bool Step2EnableTopBottom
        {
            get { return Step1Selection == EdgeEnum.Left || Step1Selection == EdgeEnum.Right; }
        }

        public TransformEnum CalculatedTransform
        {
            get { return _CalculatedTransform; }
            set { NotifyIfModified(ref _CalculatedTransform, value); }
        }

        public TransformEnum SelectedTransform
        {
            get { return _SelectedTransform; }
            set { NotifyIfModified(ref _SelectedTransform, value); }
        }

        public string Step3Text
        {
            get { return _Step3Text; }
            set { NotifyIfModified(ref _Step3Text, value); }
        }

        public Frame RawFrame
        {
            get { return _RawFrame; }
            set { NotifyIfModified(ref _RawFrame, value); }
        }
    }
}
