/*
 * Exposes the zonal reconstruction settings as bindable dependency properties: active and expanded
 * flags, an option string chosen from a supplied list, an iteration limit, and irradiance
 * weighting and covariant switches. It mirrors the modal panel without the order and aperture
 * values. It registers its own properties with this type as owner, so the two panels keep separate
 * values even where names match. All but the options list bind two-way by default, and the
 * constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for ZonalSettings.xaml
   /// </summary>
   public partial class ZonalSettings : UserControl
   {
      #region DependencyPropertys

      public static readonly DependencyProperty IsActiveProperty =
          DependencyProperty.Register("IsActive", typeof(bool), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty ExpandedProperty =
          DependencyProperty.Register("Expanded", typeof(bool), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// No metadata, so this list binds one-way and is null by default; the selected string is
      /// kept even if the list does not contain it.
      /// </summary>
      public static readonly DependencyProperty ZonalOptionsProperty =
         DependencyProperty.Register("ZonalOptions", typeof(ObservableCollection<string>), typeof(ZonalSettings));
      public static readonly DependencyProperty SelectedZonalOptionProperty =
         DependencyProperty.Register("SelectedZonalOption", typeof(string), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// An int with no coercion: an unbound value reads 0, and zero or negative limits are stored
      /// as given.
      /// </summary>
      public static readonly DependencyProperty MaxIterationsProperty =
          DependencyProperty.Register("MaxIterations", typeof(int), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      /// <summary>
      /// These are two independent bools; setting one changes neither the other nor MaxIterations.
      /// </summary>
      public static readonly DependencyProperty WeightByIrradianceProperty =
         DependencyProperty.Register("WeightByIrradiance", typeof(bool), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty CovariantProperty =
          DependencyProperty.Register("Covariant", typeof(bool), typeof(ZonalSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      #endregion DependencyPropertys
      public ZonalSettings()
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
      /// Wrappers forward only to GetValue and SetValue; bindings bypass them, so checks added here
      /// would be skipped.
      /// </summary>
      public ObservableCollection<string> ZonalOptions
      {
         get { return (ObservableCollection<string>)GetValue(ZonalOptionsProperty); }
         set { SetValue(ZonalOptionsProperty, value); }
      }
      public string SelectedZonalOption
      {
         get { return (string)GetValue(SelectedZonalOptionProperty); }
         set { SetValue(SelectedZonalOptionProperty, value); }
      }

      public int MaxIterations
      {
         get { return (int)GetValue(MaxIterationsProperty); }
         set { SetValue(MaxIterationsProperty, value); }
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

      #endregion
   }
}
