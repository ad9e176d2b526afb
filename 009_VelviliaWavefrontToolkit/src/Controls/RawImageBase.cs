/*
 * An Image that shows a raw camera Frame: its Source is bound to its own RawFrame dependency
 * property through a converter that scales each pixel from the frame's bit depth to an 8-bit grey
 * level (pixel / 2^BitDepth * 255).
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.WavefrontToolkit.Controls
{
    public class RawImageBase : Image
    {
        public static readonly DependencyProperty RawFrameProperty =
            DependencyProperty.Register("RawFrame", typeof(Frame), typeof(RawImageBase));

        /// <summary>
        /// The camera frame shown; null shows nothing.
        /// </summary>
        public Frame RawFrame
        {
            get { return (Frame)GetValue(RawFrameProperty); }
            set { SetValue(RawFrameProperty, value); }
        }

        public RawImageBase()
        {
            this.SetBinding(SourceProperty,
                new Binding("RawFrame") { RelativeSource = RelativeSource.Self, Converter = new FrameToImageConverter() });
        }

        private class FrameToImageConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                Frame frame = value as Frame;
                if (frame == null || frame.PixelsPerScanline == 0 || frame.ScanLines == 0)
                    return null;

                int width = (int)frame.PixelsPerScanline;
                int height = (int)frame.ScanLines;
                double maxValue = Math.Pow(2, frame.BitDepth);
                byte[] gray = new byte[width * height];
                for (int i = 0; i < gray.Length && i < frame.Pixels.Length; i++)
                {
                    gray[i] = (byte)Math.Min(255, frame.Pixels[i] / maxValue * 255);
                }

                WriteableBitmap bitmap = new WriteableBitmap(width, height, 96.0, 96.0, PixelFormats.Gray8, BitmapPalettes.Gray256);
                bitmap.WritePixels(new Int32Rect(0, 0, width, height), gray, width, 0);
                bitmap.Freeze();
                return bitmap;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException("FrameToImageConverter is a OneWay converter.");
            }
        }
    }
}
