/*
 * Holds the threshold settings as bindable dependency properties: an integer noise threshold and a
 * double centroid threshold, each with a selectable option from its own string list, plus the
 * Expanded state. Unlike the other settings panels, it registers no IsActive property. All values
 * except the two lists bind two-way by default, so a panel edit flows back to the host without an
 * explicit binding mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace Velvilia.ClasNXLite.Controls
{
   /// <summary>
   /// Interaction logic for ThresholdSettings.xaml
   /// </summary>
   public partial class ThresholdSettings : UserControl
   {
      #region DependencyPropertys

      public static readonly DependencyProperty ExpandedProperty =
          DependencyProperty.Register("Expanded", typeof(bool), typeof(ThresholdSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// The noise threshold is an int and the centroid threshold is a double; neither has range
      /// checks or coercion, so any value the host or the panel sets is kept.
      /// </summary>
      public static readonly DependencyProperty NoiseThresholdProperty =
         DependencyProperty.Register("NoiseThreshold", typeof(int), typeof(ThresholdSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      public static readonly DependencyProperty CentroidThresholdProperty =
          DependencyProperty.Register("CentroidThreshold", typeof(double), typeof(ThresholdSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      /// <summary>
      /// Both option lists are registered with no metadata: they bind one-way and read null until
      /// supplied, and the selected strings are not checked against them.
      /// </summary>
      public static readonly DependencyProperty CentroidOptionsProperty =
          DependencyProperty.Register("CentroidOptions", typeof(ObservableCollection<string>), typeof(ThresholdSettings));
      public static readonly DependencyProperty SelectedCentroidOptionProperty =
          DependencyProperty.Register("SelectedCentroidOption", typeof(string), typeof(ThresholdSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });

      public static readonly DependencyProperty NoiseOptionsProperty =
         DependencyProperty.Register("NoiseOptions", typeof(ObservableCollection<string>), typeof(ThresholdSettings));
      public static readonly DependencyProperty SelectedNoiseOptionProperty =
          DependencyProperty.Register("SelectedNoiseOption", typeof(string), typeof(ThresholdSettings), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true });
      #endregion DependencyPropertys

      public ThresholdSettings()
      {
         this.InitializeComponent();
      }

      #region DependencyProperties

      public bool Expanded
      {
         get { return (bool)GetValue(ExpandedProperty); }
         set { SetValue(ExpandedProperty, value); }
      }

      /// <summary>
      /// No default value is given in the metadata, so an unbound NoiseThreshold reads 0 and an
      /// unbound CentroidThreshold reads 0.0.
      /// </summary>
      public int NoiseThreshold
      {
         get { return (int)GetValue(NoiseThresholdProperty); }
         set { SetValue(NoiseThresholdProperty, value); }
      }
      public double CentroidThreshold
      {
         get { return (double)GetValue(CentroidThresholdProperty); }
         set { SetValue(CentroidThresholdProperty, value); }
      }

      public ObservableCollection<string> CentroidOptions
      {
         get { return (ObservableCollection<string>)GetValue(CentroidOptionsProperty); }
         set { SetValue(CentroidOptionsProperty, value); }
      }
      public string SelectedCentroidOption
      {
         get { return (string)GetValue(SelectedCentroidOptionProperty); }
         set { SetValue(SelectedCentroidOptionProperty, value); }
      }

      public ObservableCollection<string> NoiseOptions
      {
         get { return (ObservableCollection<string>)GetValue(NoiseOptionsProperty); }
         set { SetValue(NoiseOptionsProperty, value); }
      }
      public string SelectedNoiseOption
      {
         get { return (string)GetValue(SelectedNoiseOptionProperty); }
         set { SetValue(SelectedNoiseOptionProperty, value); }
      }

      #endregion
   }
}
