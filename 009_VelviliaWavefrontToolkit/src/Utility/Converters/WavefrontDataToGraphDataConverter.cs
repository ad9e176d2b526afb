/*
 * Turns the API's WavefrontData into the GraphData of its zonal wavefront (one way), as 002's
 * GraphDataModel builds it: one sample per lenslet from the row-major ZonalMap, NaN where the
 * lenslet's AOI is inactive, and x and y limits of half the physical size in millimetres. Data with
 * no zonal map gives the 1x1 grid that the colour maps show as "(RENDERING)".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Graphing;

namespace Velvilia.WavefrontToolkit.Utility.Converters
{
    public class WavefrontDataToGraphDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            WavefrontData data = value as WavefrontData;
            if (data == null)
                return null;

            if (data.ZonalWavefront == null || data.ZonalWavefront.ZonalMap == null || data.ZonalWavefront.ZonalMap.Count == 0)
                return new GraphData(new[,] { { 0.0 } }, 0.0, 1.0, 0.0, 1.0);

            int numX = (int)data.WFS.NumLensletsX;
            int numY = (int)data.WFS.NumLensletsY;
            if (numX * numY != data.ZonalWavefront.ZonalMap.Count)
                throw new ArgumentException("Invalid Wavefront.");

            var height = new double[numX, numY];
            for (int j = 0; j < numY; j++)
            {
                for (int i = 0; i < numX; i++)
                {
                    int index = j * numX + i;
                    height[i, j] = data.AOICollection[index].Active ? data.ZonalWavefront.ZonalMap[index] : double.NaN;
                }
            }

            double halfSizeX = numX * data.WFS.LensletSizeX / data.WFS.PhysMag / 2.0;
            double halfSizeY = numY * data.WFS.LensletSizeY / data.WFS.PhysMag / 2.0;
            return new GraphData(height,
                Math.Round(Formulas.MetersToMillimeters(-halfSizeX), 2), Math.Round(Formulas.MetersToMillimeters(halfSizeX), 2),
                Math.Round(Formulas.MetersToMillimeters(-halfSizeY), 2), Math.Round(Formulas.MetersToMillimeters(halfSizeY), 2));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("WavefrontDataToGraphDataConverter is a OneWay converter.");
        }
    }
}
