/*
 * Presents the second-moment settings as bindable dependency properties: an option list with its
 * selected entry, an on/off filter flag and a numeric filter threshold, plus IsActive and Expanded
 * state. Everything except the list binds two-way by default, so the host sees panel edits without
 * setting a binding mode. The code-behind has no behaviour beyond loading the markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for SecondMomentSettings.xaml
   /// </summary>
   public partial class SecondMomentSettings : UserControl
   {
      #region DependencyPropertys

      public static readonly DependencyProperty IsActiveProperty =
          DependencyProperty.Register("IsActive", typeof(bool), typeof(SecondMomentSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty ExpandedProperty =
          DependencyProperty.Register("Expanded", typeof(bool), typeof(SecondMomentSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// With no metadata this list binds one-way and reads null until the host supplies one.
      /// </summary>
      public static readonly DependencyProperty SecondMomentOptionsProperty =
         DependencyProperty.Register("SecondMomentOptions", typeof(ObservableCollection<string>), typeof(SecondMomentSettings));
      public static readonly DependencyProperty SelectedSecondMomentOptionProperty =
         DependencyProperty.Register("SelectedSecondMomentOption", typeof(string), typeof(SecondMomentSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// The flag and the threshold are separate values; this class does not disable or reset
      /// FilterThreshold when FilterSecondMoments is false.
      /// </summary>
      public static readonly DependencyProperty FilterSecondMomentsProperty =
         DependencyProperty.Register("FilterSecondMoments", typeof(bool), typeof(SecondMomentSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      /// <summary>
      /// A double with no coercion, so negative, zero or NaN values are stored as given.
      /// </summary>
      public static readonly DependencyProperty FilterThresholdProperty =
          DependencyProperty.Register("FilterThreshold", typeof(double), typeof(SecondMomentSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      #endregion DependencyPropertys

      public SecondMomentSettings()
      {
         this.InitializeComponent();
      }

      #region DependencyProperties
      public bool IsActive
      {
         get { return (bool)GetValue(IsActiveProperty); }
         set { SetValue(IsActiveProperty, value); }
      }
      public bool Expanded
      {
         get { return (bool)GetValue(ExpandedProperty); }
         set { SetValue(ExpandedProperty, value); }
      }

      /// <summary>
      /// Returns the collection instance the host bound, so changes to its items are changes to the
      /// host's list.
      /// </summary>
      public ObservableCollection<string> SecondMomentOptions
      {
         get { return (ObservableCollection<string>)GetValue(SecondMomentOptionsProperty); }
         set { SetValue(SecondMomentOptionsProperty, value); }
      }
      public string SelectedSecondMomentOption
      {
         get { return (string)GetValue(SelectedSecondMomentOptionProperty); }
         set { SetValue(SelectedSecondMomentOptionProperty, value); }
      }

      public bool FilterSecondMoments
      {
         get { return (bool)GetValue(FilterSecondMomentsProperty); }
         set { SetValue(FilterSecondMomentsProperty, value); }
      }
      public double FilterThreshold
      {
         get { return (double)GetValue(FilterThresholdProperty); }
         set { SetValue(FilterThresholdProperty, value); }
      }

      #endregion
   }
}
