/*
 * Holds a two-dimensional grid of samples, first index along X, together with the X and Y limits
 * the grid covers. The constructor derives the sample counts, the ranges, the spacing between
 * samples and the lowest and highest value over every sample that is not NaN.
 */
using System;

namespace Velvilia.WavefrontToolkit.Graphing
{
    public class GraphData
    {
        private double[,] _Data;

        public double this[int x, int y]
        {
            get { return _Data[x, y]; }
        }

        /// <summary>
        /// Maps a sample onto 0 to 1 between MinValue and MaxValue; with a minimum of -2 and a
        /// maximum of 6, a value of 0 gives 0.25. When every sample has the same value, it gives 0.
        /// </summary>
        public double NormalizedValue(int x, int y)
        {
            return RangeValue == 0 ? 0 : (_Data[x, y] - MinValue) / RangeValue;
        }

        #region Property Definitions
        public int SamplesX { get; private set; }
        public int SamplesY { get; private set; }
        public long TotalSamples { get; private set; }

        public double MinX { get; private set; }
        public double MaxX { get; private set; }

        public double MinY { get; private set; }
        public double MaxY { get; private set; }

        public double MinValue { get; private set; }
        public double MaxValue { get; private set; }

        public double RangeX { get; private set; }
        public double RangeY { get; private set; }
        public double RangeValue { get; private set; }

        public double StepX { get; private set; }
        public double StepY { get; private set; }
        #endregion

        public GraphData(double[,] data, double minX, double maxX, double minY, double maxY)
        {
            _Data = data;
            SamplesX = _Data.GetLength(0);
            SamplesY = _Data.GetLength(1);
            TotalSamples = SamplesX * SamplesY;

            MinX = minX;
            MaxX = maxX;
            MinY = minY;
            MaxY = maxY;

            RangeX = MaxX - MinX;
            RangeY = MaxY - MinY;

            // Spacing between neighbouring samples, with the end samples on the limits: 5 samples
            // from 0 to 8 give a step of 2.
            StepX = RangeX / (SamplesX - 1);
            StepY = RangeY / (SamplesY - 1);

            // Starts from the opposite extremes so the first sample that is not NaN replaces both;
            // NaN samples never affect the limits, and if every sample is NaN both keep these
            // starting values.
            MaxValue = Double.MinValue;
            MinValue = Double.MaxValue;

            for (int y = 0; y < SamplesY; y++)
            {
                for (int x = 0; x < SamplesX; x++)
                {
                    if (!Double.IsNaN(_Data[x, y]))
                    {
                        if (_Data[x, y] < MinValue)
                            MinValue = _Data[x, y];

                        if (_Data[x, y] > MaxValue)
                            MaxValue = _Data[x, y];
                    }
                }
            }

            RangeValue = MaxValue - MinValue;
        }
    }
}
