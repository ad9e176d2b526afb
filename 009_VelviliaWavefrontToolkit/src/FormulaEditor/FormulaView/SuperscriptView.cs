/*
 * Lays out a base term with an exponent raised to its upper right at half the font size. Assigning
 * the token binds one presenter to BaseComponent and the other to ExponentComponent, then sets the
 * exponent's font size to half the panel's current value. MeasureOverride caches the child sizes
 * that ArrangeOverride reuses, and the base is pushed down so the exponent sits above it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace Velvilia.WavefrontToolkit.FormulaEditor.FormulaView
{
    class SuperscriptView : System.Windows.Controls.Panel
    {
        public static readonly DependencyProperty SuperscriptViewTokenProperty
            = DependencyProperty.Register("SuperscriptViewToken",
                typeof(SuperscriptViewToken), typeof(SuperscriptView),
                new FrameworkPropertyMetadata { PropertyChangedCallback = OnSuperscriptViewTokenPropertyChanged });


        public SuperscriptViewToken SuperscriptViewToken
        {
            get
            {
                return (SuperscriptViewToken)GetValue(SuperscriptViewTokenProperty);
            }
            set
            {
                SetValue(SuperscriptViewTokenProperty, value);
            }
        }

        private System.Windows.Controls.ContentPresenter _BaseView;
        private System.Windows.Controls.ContentPresenter _SuperscriptView;
        // sizes
        private Size _SizeBase;
        private Size _SizeSuperscript;
        private Size _SizeTotal;

        public SuperscriptView()
        {
            _BaseView = new ContentPresenter();
            _SuperscriptView = new ContentPresenter();

            Children.Add(_BaseView);
            Children.Add(_SuperscriptView);
        }

        private static void OnSuperscriptViewTokenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SuperscriptView superscriptView = (SuperscriptView)d;

            Binding binding = new Binding("BaseComponent");
            binding.Source = superscriptView.SuperscriptViewToken;
            superscriptView._BaseView.SetBinding(ContentPresenter.ContentProperty, binding);

            binding = new Binding("ExponentComponent");
            binding.Source = superscriptView.SuperscriptViewToken;
            superscriptView._SuperscriptView.SetBinding(ContentPresenter.ContentProperty, binding);

            // The font size is read only here: a panel font size of 16 gives an exponent of 8.
            // Because it is set as a local value, a later change to the panel's font size does not
            // reach the exponent until a new token is assigned.
            superscriptView._SuperscriptView.SetValue(TextBlock.FontSizeProperty, 0.5 * (double)superscriptView.GetValue(TextBlock.FontSizeProperty));

            superscriptView.InvalidateVisual();

        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _BaseView.Measure(availableSize);
            _SuperscriptView.Measure(availableSize);

            _SizeBase = _BaseView.DesiredSize;
            _SizeSuperscript = _SuperscriptView.DesiredSize;

            _SizeTotal = new Size();
            _SizeTotal.Width = _SizeBase.Width + _SizeSuperscript.Width;
            // Only half the exponent's height is added: a base 20 high with an exponent 10 high
            // gives 20 + 5 = 25.
            _SizeTotal.Height = _SizeBase.Height + 0.5 * _SizeSuperscript.Height;

            return _SizeTotal;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base drops by the half of the exponent's height that measure reserved; in the 20
            // and 10 example, the base spans y 5 to 25 and the exponent spans y 0 to 10, to the
            // right of the base.
            Rect baseRect = new Rect(new Point(0, _SizeSuperscript.Height * 0.5), _SizeBase);
            Rect superscriptRect = new Rect(new Point(_SizeBase.Width, 0), _SizeSuperscript);

            _BaseView.Arrange(baseRect);
            _SuperscriptView.Arrange(superscriptRect);

            return _SizeTotal;
        }

    }
}
