/*
 * The wizard's step host: it shows the current step's control above Back and Next buttons. The
 * wizard binds the buttons' commands, captions and enabled flags, and the step content, to its view
 * model; Controls holds the step controls in order, and the wizard puts Controls[step] in
 * StepContent to switch steps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.WavefrontToolkit.Controls.Components
{
    /// <summary>
    /// Interaction logic for ActionPanel.xaml
    /// </summary>
    public partial class ActionPanel : UserControl
    {
        public static readonly DependencyProperty WizardNextProperty =
            DependencyProperty.Register("WizardNext", typeof(ICommand), typeof(ActionPanel));
        public ICommand WizardNext { get { return (ICommand)GetValue(WizardNextProperty); } set { SetValue(WizardNextProperty, value); } }

        public static readonly DependencyProperty WizardBackProperty =
            DependencyProperty.Register("WizardBack", typeof(ICommand), typeof(ActionPanel));
        public ICommand WizardBack { get { return (ICommand)GetValue(WizardBackProperty); } set { SetValue(WizardBackProperty, value); } }

        /// <summary>
        /// The control of the current step. Two-way by default, so setting it directly also updates
        /// the bound source.
        /// </summary>
        public static readonly DependencyProperty StepContentProperty =
            DependencyProperty.Register("StepContent", typeof(object), typeof(ActionPanel),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public object StepContent { get { return GetValue(StepContentProperty); } set { SetValue(StepContentProperty, value); } }

        public static readonly DependencyProperty NextTextProperty =
            DependencyProperty.Register("NextText", typeof(string), typeof(ActionPanel), new PropertyMetadata("Next"));
        public string NextText { get { return (string)GetValue(NextTextProperty); } set { SetValue(NextTextProperty, value); } }

        public static readonly DependencyProperty BackTextProperty =
            DependencyProperty.Register("BackText", typeof(string), typeof(ActionPanel), new PropertyMetadata("Back"));
        public string BackText { get { return (string)GetValue(BackTextProperty); } set { SetValue(BackTextProperty, value); } }

        public static readonly DependencyProperty NextEnabledProperty =
            DependencyProperty.Register("NextEnabled", typeof(bool), typeof(ActionPanel), new PropertyMetadata(true));
        public bool NextEnabled { get { return (bool)GetValue(NextEnabledProperty); } set { SetValue(NextEnabledProperty, value); } }

        public static readonly DependencyProperty BackEnabledProperty =
            DependencyProperty.Register("BackEnabled", typeof(bool), typeof(ActionPanel));
        public bool BackEnabled { get { return (bool)GetValue(BackEnabledProperty); } set { SetValue(BackEnabledProperty, value); } }

        /// <summary>
        /// The step controls, in order.
        /// </summary>
        public UserControl[] Controls { get; set; }

        public ActionPanel()
        {
            InitializeComponent();
        }
    }
}
