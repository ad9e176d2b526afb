/*
 * Draws a token's content between two bracket glyphs that stretch to the full height of the row.
 * Assigning the token rebuilds the bindings, so the presenter shows the token's Content and each
 * bracket's visibility follows the OpenParen or CloseParen flag. MeasureOverride stores the three
 * child sizes in fields that ArrangeOverride reuses, so arrangement depends on a prior measure
 * pass. The height is that of the tallest child, and the width is the sum of all three.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;

namespace Velvilia.WavefrontToolkit.FormulaEditor.FormulaView
{
    class ParenView : System.Windows.Controls.Panel
    {
        /// <summary>
        /// Each new value re-runs the binding setup in the change callback.
        /// </summary>
        public static readonly DependencyProperty ParenViewTokenProperty 
            = DependencyProperty.Register("ParenViewToken", 
                typeof(ParenViewToken), typeof(ParenView), 
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnParenViewTokenPropertyChanged });

        public ParenViewToken ParenViewToken
        {
            get
            {
                return (ParenViewToken)GetValue(ParenViewTokenProperty);
            }
            set
            {
                SetValue(ParenViewTokenProperty, value);
            }
        }

        /// <summary>
        /// The three children are created once in the constructor, and the layout overrides reach
        /// them directly rather than through Children.
        /// </summary>
        private System.Windows.Controls.ContentPresenter _Content;
        private System.Windows.Controls.Viewbox _LeftParenBox;
        private System.Windows.Controls.Viewbox _RightParenBox;
        // sizes
        private Size _SizeContent;
        private Size _SizeLeftParen;
        private Size _SizeRightParen;
        /// <summary>
        /// Both overrides return this value; ArrangeOverride ignores finalSize.
        /// </summary>
        private Size _SizeTotal;

        public ParenView()
        {
            _Content = new ContentPresenter();

            TextBlock ltext = new TextBlock() 
            { 
                Text = FormulaEditorControlResources.OpeningParenOperator,
                VerticalAlignment = VerticalAlignment.Center,
            };
            // Stretch.Fill scales the glyph separately in each direction, so the bracket grows to
            // whatever rectangle ArrangeOverride gives it, which is the full panel height.
            _LeftParenBox = new Viewbox() { Child=ltext, Stretch=Stretch.Fill };

            TextBlock rtext = new TextBlock() { Text = FormulaEditorControlResources.ClosingParenOperator };
            _RightParenBox = new Viewbox() { Child = rtext, Stretch = Stretch.Fill };

            Children.Add(_Content);
            Children.Add(_LeftParenBox);
            Children.Add(_RightParenBox);
        }

        private static void OnParenViewTokenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ParenView parenView = (ParenView)d;

            Binding contentBinding = new Binding("Content");
            contentBinding.Source = parenView.ParenViewToken;
            parenView._Content.SetBinding(ContentPresenter.ContentProperty, contentBinding);

            Binding leftParenBinding = new Binding("OpenParen");
            leftParenBinding.Source = parenView.ParenViewToken;
            // False maps to Collapsed, so a missing bracket measures as zero and adds no width.
            leftParenBinding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            parenView._LeftParenBox.SetBinding(ContentPresenter.VisibilityProperty, leftParenBinding);

            Binding rightParenBinding = new Binding("CloseParen");
            rightParenBinding.Source = parenView.ParenViewToken;
            rightParenBinding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            parenView._RightParenBox.SetBinding(ContentPresenter.VisibilityProperty, rightParenBinding);

            parenView.InvalidateVisual();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _Content.Measure(availableSize);
            // The brackets are measured unconstrained: a Fill Viewbox given a finite size asks for all of it.
            _RightParenBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _LeftParenBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            _SizeContent = _Content.DesiredSize;
            _SizeLeftParen = _LeftParenBox.DesiredSize;
            _SizeRightParen = _RightParenBox.DesiredSize;

            _SizeTotal = new Size();
            // For example, content of 20×40 with brackets of 5×16 each gives a height of max(40,
            // 16, 16) = 40 and a width of 20 + 5 + 5 = 30.
            _SizeTotal.Height = Math.Max(Math.Max(_SizeContent.Height, _SizeLeftParen.Height),_SizeRightParen.Height);
            _SizeTotal.Width = _SizeContent.Width + _SizeLeftParen.Width + _SizeRightParen.Width;

            return _SizeTotal;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Rect leftRect = new Rect(0.0, 0.0, _SizeLeftParen.Width, _SizeTotal.Height);
            Rect rightRect = new Rect(_SizeLeftParen.Width + _SizeContent.Width, 0.0, _SizeRightParen.Width, _SizeTotal.Height);
            // The content is centred vertically: with content 12 high and a total of 16, it starts
            // at y = (16 − 12) / 2 = 2, while the brackets span the full 16.
            Rect contentRect = new Rect(_SizeLeftParen.Width, (_SizeTotal.Height - _SizeContent.Height) / 2.0, _SizeContent.Width, _SizeContent.Height);

            _LeftParenBox.Arrange(leftRect);
            _RightParenBox.Arrange(rightRect);
            _Content.Arrange(contentRect);

            return _SizeTotal;
        }
    }
}
