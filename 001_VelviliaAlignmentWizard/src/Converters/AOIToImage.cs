/*
 * Turns a camera frame and an area of interest (AOI) into a frozen 8-bit grayscale bitmap of the
 * pixels inside that area, for use as a WPF multi-binding converter. Convert checks that exactly
 * two bindings arrive and returns UnsetValue while either is null or unset. It then clips the AOI
 * to the frame's bounds and copies the pixels into a byte buffer sized to the whole AOI, scaling
 * each to 0–255. Finally it wraps the buffer in a WriteableBitmap. ConvertBack always throws, so
 * the binding must be one-way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Media.Imaging;

using Velvilia.WaveFrontAPI;
using Frame = Velvilia.WaveFrontAPI.Frame;

namespace Velvilia.AlignmentWizard.Converters
{
    public class AOIToImage : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
                throw new ArgumentException("AOIToImage can only take two bindings.");
            if (values[0] == null || values[1] == null)
                return DependencyProperty.UnsetValue;
            if (values[0].Equals(DependencyProperty.UnsetValue) || values[1].Equals(DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // The types are compared exactly, so a subclass of Frame or AOI is rejected.
            if(values[0].GetType() != typeof(Frame))
                throw new ArgumentException("AOIToImage must take a Frame as the first value.");
            if (values[1].GetType() != typeof(AOI))
                throw new ArgumentException("AOIToImage must take a AOI as the second value.");

            Frame frame = (Frame)values[0];
            AOI aoi = (AOI)values[1];

            // The AOI spans the center pixel plus HalfWidth on each side: a HalfWidthX of 10 gives
            // 21 columns.
            int width = ((int)aoi.HalfWidthX * 2) + 1;
            int height = ((int)aoi.HalfWidthY * 2) + 1;

            // The start is clamped to 0 and the end to the last row or column, so only pixels
            // inside the frame are read.
            int xStart = Math.Max((int)aoi.CenterX - (int)aoi.HalfWidthX, 0);
            int yStart = Math.Max((int)aoi.CenterY - (int)aoi.HalfWidthY, 0);
            int xEnd = (int)Math.Min(aoi.CenterX + aoi.HalfWidthX, frame.PixelsPerScanline - 1);
            int yEnd = (int)Math.Min(aoi.CenterY + aoi.HalfWidthY, frame.ScanLines - 1);

            byte[] subFrame = new byte[width * height];

            // Pixels are scaled by 2^BitDepth, so at 12 bits a value of 4095 becomes
            // 4095/4096*255, which truncates to 254.
            double maxPixelValue = (Math.Pow(2, frame.BitDepth));
            int i = 0;
            for (int y = yStart; y <= yEnd; y++)
            {
                // Pixels is a flat row-major array, so a row begins at y times the scanline width.
                int y_pos = y * (int)frame.PixelsPerScanline;
                // each row starts where it lies in the AOI, so a clamped edge leaves its part black
                i = (y - ((int)aoi.CenterY - (int)aoi.HalfWidthY)) * width + xStart - ((int)aoi.CenterX - (int)aoi.HalfWidthX);
                for (int x = xStart; x <= xEnd; x++)
                {
                    subFrame[i] = (byte)(frame.Pixels[y_pos + x] / maxPixelValue * 255);
                    i++;
                }
            }

            WriteableBitmap BitmapWrapper = new WriteableBitmap(width, height, 96.0, 96.0, PixelFormats.Gray8, BitmapPalettes.Gray256);
            // Gray8 uses one byte per pixel, so the stride equals the width in pixels.
            BitmapWrapper.WritePixels(new Int32Rect(0, 0, width, height), subFrame, BitmapWrapper.PixelWidth, 0);

            BitmapWrapper.Freeze();
            return BitmapWrapper;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("AOIToImage is a OneWay converter.");
        }
    }
}
