/*
 * Pairs a label string with an arbitrary element so a settings panel can lay out one option row;
 * both values are plain one-way dependency properties that the markup displays.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for SettingOption.xaml
   /// </summary>
   public partial class SettingOption : UserControl
   {
      #region DependencyProperties

      /// <summary>
      /// The registered names DescriptionText and OptionElement differ from the field names;
      /// bindings and XAML use the registered names, which match the wrappers below.
      /// </summary>
      public static readonly DependencyProperty DescriptionProperty =
         DependencyProperty.Register("DescriptionText", typeof(string), typeof(SettingOption));
      public static readonly DependencyProperty OptionProperty =
         DependencyProperty.Register("OptionElement", typeof(UIElement), typeof(SettingOption));

      # endregion DependencyProperties

      public SettingOption()
      {
         this.InitializeComponent();
      }

      #region Dependency Properties

      public string DescriptionText
      {
         get { return (string)GetValue(DescriptionProperty); }
         set { SetValue(DescriptionProperty, value); }
      }

      public UIElement OptionElement
      {
         get { return (UIElement)GetValue(OptionProperty); }
         set { SetValue(OptionProperty, value); }
      }

      #endregion
   }
}
