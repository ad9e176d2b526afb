/*
 * Step screen that exposes one bindable command, StartData, and otherwise only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.AlignmentWizard.Steps
{
    /// <summary>
    /// Interaction logic for LightLevelsScreen.xaml
    /// </summary>
    public partial class LightLevelsScreen : UserControl
    {
        public static readonly DependencyProperty StartDataProperty = DependencyProperty.Register("StartData",
            typeof(System.Windows.Input.ICommand), typeof(LightLevelsScreen));

        /// <summary>
        /// Stores and returns the assigned ICommand; nothing in this class executes it.
        /// </summary>
        public System.Windows.Input.ICommand StartData
        {
            get { return (System.Windows.Input.ICommand)GetValue(StartDataProperty); }
            set { SetValue(StartDataProperty, value); }
        }

        public LightLevelsScreen()
        {
            InitializeComponent();
        }
    }
}
