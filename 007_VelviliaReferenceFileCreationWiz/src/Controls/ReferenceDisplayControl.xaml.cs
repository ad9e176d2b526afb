/*
 * A user control whose code-behind only declares bindable dependency properties: the drawable
 * reference, a peak-to-valley value with its label, and a full-size flag. The markup and the
 * hosting screen exchange values through these properties. Apart from InitializeComponent, no
 * logic runs here, so any behaviour tied to these values comes from bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Velvilia.ReferenceFileCreationWizard.HelperObjects;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    /// <summary>
    /// Interaction logic for ReferenceDisplayControl.xaml
    /// </summary>
    public partial class ReferenceDisplayControl : UserControl
    {

        /// <summary>
        /// The registered name "TheReference" matches the CLR wrapper below. Bindings resolve the
        /// property by this name, so the two must stay the same.
        /// </summary>
        public static readonly DependencyProperty TheReferenceProperty =
            DependencyProperty.Register("TheReference", typeof(DrawableReference), typeof(ReferenceDisplayControl));

        public DrawableReference TheReference
        {
            get { return (DrawableReference)GetValue(TheReferenceProperty); }
            set { SetValue(TheReferenceProperty, value); }
        }

        public static readonly DependencyProperty PeakToValleyProperty =
            DependencyProperty.Register("PeakToValley", typeof(double), typeof(ReferenceDisplayControl));

        public double PeakToValley
        {
            get { return (double)GetValue(PeakToValleyProperty); }
            set { SetValue(PeakToValleyProperty, value); }
        }


        public static readonly DependencyProperty PeakToValleyLabelProperty =
            DependencyProperty.Register("PeakToValleyLabel", typeof(string), typeof(ReferenceDisplayControl));

        public string PeakToValleyLabel
        {
            get { return (string)GetValue(PeakToValleyLabelProperty); }
            set { SetValue(PeakToValleyLabelProperty, value); }
        }


        /// <summary>
        /// This is a plain bool dependency property whose default is false. Nothing in this class
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty ShowFullSizeProperty =
            DependencyProperty.Register("ShowFullSize", typeof(bool), typeof(ReferenceDisplayControl));

        public bool ShowFullSize
        {
            get { return (bool)GetValue(ShowFullSizeProperty); }
            set { SetValue(ShowFullSizeProperty, value); }
        }


        public ReferenceDisplayControl()
        {
            InitializeComponent();
        }
    }
}
