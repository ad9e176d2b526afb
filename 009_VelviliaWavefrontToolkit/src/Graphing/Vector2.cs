/*
 * Holds line segments as endpoint pairs, each with its Euclidean length computed once at
 * construction, and wraps an array of them to find, in one pass, the bounding box of every
 * endpoint and the smallest and largest length. The ranges derived from those bounds let callers
 * scale coordinates and map any segment's length into 0..1 through NormalizedLength. The
 * statistics are fixed in the constructor.
 */
using System;

namespace Velvilia.WavefrontToolkit.Graphing
{
    public class Vector2
    {
        public Vector2(double X1, double Y1, double X2, double Y2)
        {
            this.X1 = X1;
            this.Y1 = Y1;
            this.X2 = X2;
            this.Y2 = Y2;
            // Distance between the two endpoints, e.g. (0,0) to (3,4) gives sqrt(9 + 16) = 5.
            Length = Math.Sqrt(Math.Pow(this.X1 - this.X2, 2.0) + Math.Pow(this.Y1 - this.Y2, 2.0));
        }

        public double X1 { get; private set; }
        public double Y1 { get; private set; }
        public double X2 { get; private set; }
        public double Y2 { get; private set; }
        public double Length { get; private set; }
    }

    public class Vector2GraphData
    {
        private Vector2[] _Data;
        public Vector2 this[int idx]
        {
            get { return _Data[idx]; }
        }
        public double NormalizedLength(int idx)
        {
            // A zero range (one sample, or all lengths equal) returns 0 instead of dividing by
            // zero; with lengths spanning 2..6, a length of 5 gives (5 - 2) / 4 = 0.75.
            return RangeLength == 0 ? 0 : (_Data[idx].Length - MinLength)/RangeLength;
        }
        public long TotalSamples { get; private set; }
        public double MinX { get; private set; }
        public double MaxX { get; private set; }
        public double MinY { get; private set; }
        public double MaxY { get; private set; }
        public double MinLength { get; private set; }
        public double MaxLength { get; private set; }
        public double RangeX { get; private set; }
        public double RangeY { get; private set; }
        public double RangeLength { get; private set; }
        public Vector2GraphData(Vector2[] data)
        {
            _Data = data;

            TotalSamples = _Data.Length;
            // Bounds start at opposite extremes so the first sample sets them all; an empty array
            // leaves them there, and each range then overflows to negative infinity.
            MinX = double.MaxValue;
            MaxX = double.MinValue;
            MinY = double.MaxValue;
            MaxY = double.MinValue;
            MinLength = double.MaxValue;
            MaxLength = double.MinValue;
            for (int i = 0; i < TotalSamples; ++i)
            {
                Vector2 vec = _Data[i];
                
                // Both endpoints of every segment count toward the X and Y bounds.
                if (vec.X1 < MinX)
                {
                    MinX = vec.X1;
                }
                if (vec.X2 < MinX)
                {
                    MinX = vec.X2;
                }
                if (vec.X1 > MaxX)
                {
                    MaxX = vec.X1;
                }
                if (vec.X2 > MaxX)
                {
                    MaxX = vec.X2;
                }

                if (vec.Y1 < MinY)
                {
                    MinY = vec.Y1;
                }
                if (vec.Y2 < MinY)
                {
                    MinY = vec.Y2;
                }
                if (vec.Y1 > MaxY)
                {
                    MaxY = vec.Y1;
                }
                if (vec.Y2 > MaxY)
                {
                    MaxY = vec.Y2;
                }

                if (vec.Length < MinLength)
                {
                    MinLength = vec.Length;
                }
                if (vec.Length > MaxLength)
                {
                    MaxLength = vec.Length;
                }
            }

            // Each range is the span of the box, e.g. X from -2 to 3 gives RangeX 5.
            RangeX = MaxX - MinX;
            RangeY = MaxY - MinY;
            RangeLength = MaxLength - MinLength;
        }
    }
}
