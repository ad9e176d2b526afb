/*
 * Rasterizes a reference into a frozen 8-bit grayscale bitmap sized to the camera window. On a
 * black buffer, it draws a one-pixel white rectangle for each active AOI and a single white pixel
 * for each found centroid. All positions are computed as flat indices into a row-major buffer
 * (index = y * width + x), and every index is clamped to the buffer's range.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Velvilia.ReferenceFileCreationWizard.HelperObjects;
using Velvilia.WaveFrontAPI;
using System.Windows.Media;
using System.Windows.Controls;

namespace Velvilia.ReferenceFileCreationWizard.Converters
{
    [ValueConversion(typeof(DrawableReference), typeof(Image))]
    public class ReferenceToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With a null reference, returning UnsetValue makes the binding use the target's
            // default or fallback instead of drawing.
            if (value == null) return System.Windows.DependencyProperty.UnsetValue;
            var reference = value as DrawableReference;

            int width = (int)reference.CamConfig.WindowWidth;
            int height = (int)reference.CamConfig.WindowHeight;

            // Act as a rastering buffer that we draw into.
            byte[] pixels;
            // A new byte array starts zeroed, so every pixel not drawn below stays black.
            pixels = new byte[width * height]; // 1 bytes per pixel (1 8bit byte * 1 channels)
            int lastImageArrayIndex = width * height - 1;
            foreach (AOI currentAOI in reference.Reference.AOICollection)
            {
                // Inactive AOIs are skipped and leave no outline.
                if (!currentAOI.Active) continue;

                // top and bottom are the flat indices of the first pixel of the AOI's top and
                // bottom rows. left, right, bottomLeft and bottomRight then add the X extent to
                // those row starts. In this code, bottomLeft holds the start of the bottom edge.
                // Example with width 100, CenterY 10, HalfWidthY 3, CenterX 20, HalfWidthX 4:
                // top=700, bottom=1300, left=716, right=724, bottomLeft=1316, bottomRight=1324.
                int top = Math.Max((int)((currentAOI.CenterY - currentAOI.HalfWidthY) * width), 0);
                int bottom = Math.Min((int)((currentAOI.CenterY + currentAOI.HalfWidthY) * width), lastImageArrayIndex);

                int left = (int)Math.Max(0, top + currentAOI.CenterX - currentAOI.HalfWidthX);
                int right = (int)Math.Min(lastImageArrayIndex, top + currentAOI.CenterX + currentAOI.HalfWidthX);
                int bottomLeft = (int)Math.Max(0, bottom + currentAOI.CenterX - currentAOI.HalfWidthX);
                int bottomRight = (int)Math.Min(lastImageArrayIndex, bottom + currentAOI.CenterX + currentAOI.HalfWidthX);

                // The first two loops fill the horizontal edges: 716 to 724 and 1316 to 1324 in
                // the example.
                for (int col = left; col <= right; col++)
                    pixels[col] = 255;
                for (int col = bottomLeft; col <= bottomRight; col++)
                    pixels[col] = 255;
                // The last two loops step by width to draw the vertical edges: 716, 816, up to
                // 1316 on the left, and 724 to 1324 on the right.
                for (int row = left; row <= bottomLeft; row += width)
                    pixels[row] = 255;
                for (int row = right; row <= bottomRight; row += width)
                    pixels[row] = 255;

                // If a centroid was found, draw it
                if (currentAOI.Centroid.CenterX != 0.0 && currentAOI.Centroid.CenterY != 0.0)
                {
                    // Coordinates are truncated to whole pixels; a centroid at (20.6, 10.2) with
                    // width 100 lands on index 1020. A zero in either coordinate is treated as not
                    // found, so no pixel is drawn.
                    int centroid = Math.Min(lastImageArrayIndex, (int)currentAOI.Centroid.CenterY * width + (int)currentAOI.Centroid.CenterX);
                    pixels[centroid] = 255;
                }


            }
            // Gray8 stores one byte per pixel, so the stride passed to WritePixels equals
            // PixelWidth, and the 96 dpi setting makes one image pixel one device-independent
            // unit.
            var image = new WriteableBitmap(width, height, 96, 96, PixelFormats.Gray8, BitmapPalettes.Gray256);
            image.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), pixels, image.PixelWidth, 0);
            // Freezing makes the bitmap immutable, so WPF can share it and use it from threads
            // other than the one that created it.
            image.Freeze();
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
