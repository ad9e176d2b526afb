/*
 * A square editor that exposes center, side size and hotspot flag as two-way dependency properties
 * with no change callbacks. Its text boxes route LostFocus and Enter key-up to UpdateText.
 * UpdateText either commits the typed text to the binding source or restores the display from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.Masks
{
	/// <summary>
	/// Interaction logic for BasicSquare.xaml
	/// </summary>
	public partial class BasicSquare : UserControl
	{
		#region Dependency properties

		/// <summary>
		/// No callbacks are registered here, so changes reach the host only through whatever these
		/// properties are bound to.
		/// </summary>
		public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("CenterX", typeof(double), typeof(BasicSquare), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("CenterY", typeof(double), typeof(BasicSquare), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		public static readonly DependencyProperty WidthHeightProperty = DependencyProperty.Register("WidthHeight", typeof(double), typeof(BasicSquare), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		public static readonly DependencyProperty IsHotspotProperty = DependencyProperty.Register("IsHotspot", typeof(bool), typeof(BasicSquare), new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		public double CenterX
		{
			get
			{
				return (double)GetValue(CenterXProperty);
			}
			set
			{
				SetValue(CenterXProperty, value);
			}
		}

		public double CenterY
		{
			get
			{
				return (double)GetValue(CenterYProperty);
			}
			set
			{
				SetValue(CenterYProperty, value);
			}
		}

		public double WidthHeight
		{
			get
			{
				return (double)GetValue(WidthHeightProperty);
			}
			set
			{
				SetValue(WidthHeightProperty, value);
			}
		}

		public bool IsHotspot
		{
			get
			{
				return (bool)GetValue(IsHotspotProperty);
			}
			set
			{
				SetValue(IsHotspotProperty, value);
			}
		}

		#endregion Dependency properties


		public BasicSquare()
		{
			InitializeComponent();
		}

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			UpdateText(sender);
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Other keys are ignored here, so this handler commits only on Enter.
			if (e.Key == Key.Enter || e.Key == Key.Return)
			{
				UpdateText(sender);
			}
		}

		private void UpdateText(object sender)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				double value;
				// Parses with the current culture only to validate; the parsed value is discarded
				// and the binding converts the text itself. Example: "12" is committed, while
				// "12a" reverts to the last source value.
				if (Double.TryParse(textBox.Text, out value))
				{
					// Requires the TextBox's Text to be bound, since GetBindingExpression returns
					// null otherwise.
					textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
				else
				{
					textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
				}
			}
		}

	}
}
