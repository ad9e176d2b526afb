/*
 * Builds a collapsible settings section from a header text, a hosted content element and an
 * Expanded flag that the mouse-up handler flips. Expanded binds two-way by default, so each toggle
 * is written back to the bound source, and the host can also open or close the section by changing
 * its own value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for SettingSection.xaml
   /// </summary>
   public partial class SettingSection : UserControl
   {
      public SettingSection()
      {
         this.InitializeComponent();
      }

      #region DependencyPropertys

      public static readonly DependencyProperty HeaderProperty =
         DependencyProperty.Register("HeaderText", typeof(string), typeof(SettingSection));
      public static readonly DependencyProperty OptionProperty =
         DependencyProperty.Register("OptionElement", typeof(UIElement), typeof(SettingSection));
      public static readonly DependencyProperty ExpandedProperty =
         DependencyProperty.Register("Expanded", typeof(bool), typeof(SettingSection), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      # endregion DependencyPropertys

      /// <summary>
      /// MouseUp fires for any mouse button and the event arguments are not inspected, so a right
      /// or middle click also toggles; the event is not marked handled.
      /// </summary>
      private void StackPanel_MouseUp(object sender, MouseButtonEventArgs e)
      {
         this.Expanded = !this.Expanded;
      }


      #region DependencyProperties

      public string HeaderText
      {
         get { return (string)GetValue(HeaderProperty); }
         set { SetValue(HeaderProperty, value); }
      }

      public UIElement OptionElement
      {
         get { return (UIElement)GetValue(OptionProperty); }
         set { SetValue(OptionProperty, value); }
      }

      public bool Expanded
      {
         get { return (bool)GetValue(ExpandedProperty); }
         set { SetValue(ExpandedProperty, value); }
      }

      #endregion
   }
}
