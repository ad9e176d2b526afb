/*
 * The part of Formulas that reads the API's camera frames.
 */
using System;
using Velvilia.WaveFrontAPI;

namespace Velvilia.WavefrontToolkit.Utility
{
    public partial class Formulas
    {
        /// <summary>
        /// Smallest and largest pixel value of a raw frame, and the mean pixel value.
        /// </summary>
        public static Tuple<int, int, double> CalcMinMaxAvg(Frame frame)
        {
            int min = int.MaxValue;
            int max = int.MinValue;
            double sum = 0;

            foreach (ushort pixel in frame.Pixels)
            {
                if (pixel < min) min = pixel;
                if (pixel > max) max = pixel;
                sum += pixel;
            }

            return new Tuple<int, int, double>(min, max, sum / frame.Pixels.Length);
        }
    }
}
