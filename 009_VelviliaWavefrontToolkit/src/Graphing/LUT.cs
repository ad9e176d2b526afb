/*
 * Loads a colour lookup table from a text file of whitespace-separated red, green and blue values
 * and hands out its colours either by index or by a 0 to 1 fraction. The two brush properties
 * build a smooth vertical gradient and a stepped drawing of the same table the first time they are
 * read, and return that cached brush afterwards.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;

// For now, loads .lut format files, which are simple text files with just R G B, 0-255
namespace Velvilia.WavefrontToolkit.Graphing
{
    public class LUT
    {
        private int _NumColors;
        private byte[,] _Table;

        private LinearGradientBrush _Brush;
        private DrawingBrush _StepBrush;

        public int NumColors
        {
            get { return _NumColors; }
        }

        public LUT(String filename)
        {
            LoadTableFromFile(filename);
        }

        private void LoadTableFromFile(String filename)
        {
            String lines;
            try
            {
                lines = File.ReadAllText(filename);
            }
            catch (SystemException e)
            {
                throw new LutLoadingException(String.Format(LUTResources.ErrorReadingFile, Path.GetFullPath(filename)), e);
            }

            char[] delimiters = null;
            // A null delimiter array makes Split break on any whitespace, so the line layout does
            // not matter; the token count must be a multiple of three, one triple per colour.
            String[] split = lines.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length % 3 != 0)
                throw new LutLoadingException(String.Format(LUTResources.ErrorMalformedLut, Path.GetFullPath(filename)));
            _NumColors = split.Length / 3;

            _Table = new Byte[_NumColors, 3];

            int index = 0;
            for (int i = 0; i < _NumColors; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Byte.Parse throws for a token that is not an integer from 0 to 255, and that
                    // exception is not wrapped in LutLoadingException.
                    _Table[i, j] = Byte.Parse(split[index++]);
                }
            }
        }

        public Color Get(int value)
        {
            return Color.FromRgb(_Table[value, 0], _Table[value, 1], _Table[value, 2]);
        }

        /// <summary>
        /// Picks the entry whose bucket holds the value: with 4 colours, 0.3 gives Round(1.2 - 0.5)
        /// = 1. At 1.0, 3.5 rounds to the even 4 and is clamped to the last index, 3.
        /// </summary>
        public Color Get(double value)
        {
            int val = (int)Math.Round(value * _NumColors - 0.5);
            if (val > _NumColors - 1)
                val = _NumColors - 1;

            return Color.FromRgb(_Table[val, 0], _Table[val, 1], _Table[val, 2]);
        }

        public LinearGradientBrush Brush
        {
            get
            {
                if (null == _Brush)
                    CreateBrush();

                return _Brush;
            }
            private set { _Brush = value; }
        }

        private void CreateBrush()
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            // Runs from top to bottom; stop i sits at i / NumColors, so the last colour holds from
            // (N - 1) / N down to the bottom.
            brush.StartPoint = new Point(0.5, 0);
            brush.EndPoint = new Point(0.5, 1);

            for (int i = 0; i < _NumColors; i++)
                brush.GradientStops.Add(new GradientStop(Get(i), (double)i / _NumColors));

            // Frozen so the cached brush, shared by every reader, cannot be changed and can be
            // used across threads.
            brush.Freeze();
            Brush = brush;
        }

        public DrawingBrush StepBrush
        {
            get
            {
                if (null == _StepBrush)
                    CreateStepBrush();

                return _StepBrush;
            }
            private set { _StepBrush = value; }
        }

        private void CreateStepBrush()
        {
            //This is slightly bigger than one step so none of them don't overlap due to rounding errors when actually rendering
            double step = 1.0 / _NumColors + 0.1;

            DrawingGroup group = new DrawingGroup();

            Rect rect;
            // Each band starts at i / NumColors and runs 0.1 past the next band's start; later
            // bands are added later and draw over that overlap, and the last band reaches 1.1, the
            // Viewport height.
            for (int i = 0; i < _NumColors; i++)
            {
                double top = (double)i / _NumColors;
                rect = new Rect(0, top, 1, step);
                GeometryDrawing drawing = new GeometryDrawing(new SolidColorBrush(Get(i)), null, new RectangleGeometry(rect));
                group.Children.Add(drawing);
            }

            DrawingBrush brush = new DrawingBrush();
            brush.Drawing = group;
            brush.Viewport = new Rect(0, 0, 1, 1.1);
            StepBrush = brush;
        }
    }

    [Serializable()]
    class LutLoadingException : Exception
    {
        public LutLoadingException(string message) : base(message) { }
        public LutLoadingException(string message, Exception innerException) : base(message, innerException) { }
    }
}
