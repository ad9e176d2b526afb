/*
 * Exposes the modal reconstruction settings panel as bindable dependency properties. These cover
 * which option is selected from a supplied list, the order, the irradiance weighting and covariant
 * flags, and an aperture centre and radius with auto and minimum-radius switches. The class holds
 * no logic of its own: the markup loaded by InitializeComponent binds to these properties. Most of
 * them bind two-way by default, so an edit in the panel writes straight back to whatever property
 * the host bound. Until a binding supplies them, values read as their type defaults, false or 0.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for ModalSettings.xaml
   /// </summary>
   public partial class ModalSettings : UserControl
   {
      #region DependencyPropertys

      /// <summary>
      /// BindsTwoWayByDefault lets a host write a plain binding without Mode=TwoWay and still
      /// receive changes made in the panel; every property here uses the same metadata except the
      /// options list.
      /// </summary>
      public static readonly DependencyProperty IsActiveProperty =
         DependencyProperty.Register("IsActive", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty ExpandedProperty =
         DependencyProperty.Register("Expanded", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// The options list is registered with no metadata, so it binds one-way and reads null until
      /// the host supplies a collection; adding or removing items in the ObservableCollection
      /// raises change notifications without replacing the property value.
      /// </summary>
      public static readonly DependencyProperty ModalOptionsProperty =
         DependencyProperty.Register("ModalOptions", typeof(ObservableCollection<string>), typeof(ModalSettings));
      /// <summary>
      /// Holds the chosen entry as a plain string, so a value that is not in ModalOptions is kept
      /// as given; nothing here checks membership.
      /// </summary>
      public static readonly DependencyProperty SelectedModalOptionProperty =
         DependencyProperty.Register("SelectedModalOption", typeof(string), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// Stored as an int with no coercion or validation callback, so zero or negative orders are
      /// stored unchanged.
      /// </summary>
      public static readonly DependencyProperty ReconOrderProperty =
          DependencyProperty.Register("ReconOrder", typeof(int), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty WeightByIrradianceProperty =
         DependencyProperty.Register("WeightByIrradiance", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty CovariantProperty =
          DependencyProperty.Register("Covariant", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      public static readonly DependencyProperty AnalExpandedProperty =
          DependencyProperty.Register("AnalExpanded", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      /// <summary>
      /// Centre coordinates and radius are doubles with no range checks; when unbound they read 0.
      /// </summary>
      public static readonly DependencyProperty XCenterProperty =
         DependencyProperty.Register("XCenter", typeof(double), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty YCenterProperty =
          DependencyProperty.Register("YCenter", typeof(double), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty RadiusProperty =
           DependencyProperty.Register("Radius", typeof(double), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      /// <summary>
      /// AutoCenter, AutoRadius and UseMinRadius are independent flags; nothing in this class ties
      /// one to another or to XCenter, YCenter or Radius.
      /// </summary>
      public static readonly DependencyProperty AutoCenterProperty =
          DependencyProperty.Register("AutoCenter", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty AutoRadiusProperty =
          DependencyProperty.Register("AutoRadius", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty UseMinRadiusProperty =
          DependencyProperty.Register("UseMinRadius", typeof(bool), typeof(ModalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      #endregion DependencyPropertys

      public ModalSettings()
      {
         // Loads the element tree from ModalSettings.xaml, including the bindings that target the
         // properties below.
         this.InitializeComponent();
      }

      #region DependencyProperties
      /// <summary>
      /// Each wrapper only forwards to GetValue or SetValue; bindings and XAML set the value
      /// through the registered field and skip the wrapper, so logic added here would not run for
      /// them, and a property-changed callback in the metadata is needed instead.
      /// </summary>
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

      public ObservableCollection<string> ModalOptions
      {
         get { return (ObservableCollection<string>)GetValue(ModalOptionsProperty); }
         set { SetValue(ModalOptionsProperty, value); }
      }
      public string SelectedModalOption
      {
         get { return (string)GetValue(SelectedModalOptionProperty); }
         set { SetValue(SelectedModalOptionProperty, value); }
      }

      public int ReconOrder
      {
         get { return (int)GetValue(ReconOrderProperty); }
         set { SetValue(ReconOrderProperty, value); }
      }
      public bool WeightByIrradiance
      {
         get { return (bool)GetValue(WeightByIrradianceProperty); }
         set { SetValue(WeightByIrradianceProperty, value); }
      }
      public bool Covariant
      {
         get { return (bool)GetValue(CovariantProperty); }
         set { SetValue(CovariantProperty, value); }
      }

      public bool AnalExpanded
      {
         get { return (bool)GetValue(AnalExpandedProperty); }
         set { SetValue(AnalExpandedProperty, value); }
      }
      public double XCenter
      {
         get { return (double)GetValue(XCenterProperty); }
         set { SetValue(XCenterProperty, value); }
      }
      public double YCenter
      {
         get { return (double)GetValue(YCenterProperty); }
         set { SetValue(YCenterProperty, value); }
      }
      public double Radius
      {
         get { return (double)GetValue(RadiusProperty); }
         set { SetValue(RadiusProperty, value); }
      }
      public bool AutoCenter
      {
         get { return (bool)GetValue(AutoCenterProperty); }
         set { SetValue(AutoCenterProperty, value); }
      }
      public bool AutoRadius
      {
         get { return (bool)GetValue(AutoRadiusProperty); }
         set { SetValue(AutoRadiusProperty, value); }
      }
      public bool UseMinRadius
      {
         get { return (bool)GetValue(UseMinRadiusProperty); }
         set { SetValue(UseMinRadiusProperty, value); }
      }

      #endregion
   }
}
