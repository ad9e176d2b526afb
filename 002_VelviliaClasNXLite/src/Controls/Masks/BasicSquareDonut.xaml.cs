/*
 * A square-ring editor with center, outer size and ring thickness as two-way dependency properties
 * and no change callbacks. The text boxes' LostFocus and Enter key-up handlers funnel into
 * UpdateText, which commits parseable text to the binding source and otherwise redraws the last
 * source value. Thickness is stored independently of WidthHeight, with no check between them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velvilia.ClasNXLite.Controls.Masks
{
	/// <summary>
	/// Interaction logic for BasicSquareDonut.xaml
	/// </summary>
	public partial class BasicSquareDonut : UserControl
	{

		#region Dependency properties

		// Backing property for the CenterX value.
		public static readonly DependencyProperty CenterXProperty =
			DependencyProperty.Register("CenterX", typeof(double), typeof(BasicSquareDonut),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		// Backing property for the CenterY value.
		public static readonly DependencyProperty CenterYProperty =
			DependencyProperty.Register("CenterY", typeof(double), typeof(BasicSquareDonut),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		// Backing property for the WidthHeight value.
		public static readonly DependencyProperty WidthHeightProperty =
			DependencyProperty.Register("WidthHeight", typeof(double), typeof(BasicSquareDonut),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		// Backing property for the Thickness value.
		public static readonly DependencyProperty ThicknessProperty =
			DependencyProperty.Register("Thickness", typeof(double), typeof(BasicSquareDonut),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, });

		/// <summary>
		/// CenterX
		/// </summary>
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

		/// <summary>
		/// CenterY
		/// </summary>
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

		/// <summary>
		/// WidthHeight
		/// </summary>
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

		/// <summary>
		/// Thickness
		/// </summary>
		public double Thickness
		{
			get
			{
				return (double)GetValue(ThicknessProperty);
			}
			set
			{
				SetValue(ThicknessProperty, value);
			}
		}

		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public BasicSquareDonut()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Leaving a box commits or reverts it, so an unparseable entry does not stay on screen
		/// after focus moves.
		/// </summary>
		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			UpdateText(sender);
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Runs on KeyUp, so the commit happens after the key is released; all other keys are
			// passed over.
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
				// The parse only validates: the result is dropped and UpdateSource lets the
				// binding do its own conversion. With "4" the source takes 4; with "4x" or an
				// empty box, UpdateTarget rewrites the text from the source.
				if (Double.TryParse(textBox.Text, out value))
				{
					textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
				}
				else
				{
					// Assumes Text has a binding, since GetBindingExpression returns null for an
					// unbound TextBox.
					textBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
				}
			}
		}


	}
}
