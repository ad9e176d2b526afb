/*
 * Part of the stand-in for the WaveFrontKernel Windows service (see WaveFrontKernel.cs).
 * Stands in for the sensor's camera: a lenslet array of its own geometry in front of a camera, lit by a circular
 * beam carrying a wavefront W(x, y) = TiltX x + TiltY y + Defocus (x^2 + y^2) at the lenslet plane (metres, origin
 * at the sensor centre, +y up). Each lenslet makes a Gaussian spot displaced by focal length x local slope; the spots
 * grow brighter with a longer exposure; a small background noise lies under them.
 */
namespace Velvilia.WaveFrontKernel
{
    using System;

    internal class SimulatedCamera
    {
        public const double PixelSize = 7.4e-6;     // m
        public const uint Width = 480, Height = 480; // pixels
        public const short BitDepth = 12;
        public const uint LensletsX = 24, LensletsY = 24;
        public const double LensletPitch = 148e-6;  // m, 20 pixels
        public const double FocalLength = 5.0e-3;   // m
        public const double SpotSigma = 1.6;        // pixels
        public const double CountsPerMs = 400.0;    // spot peak per ms of exposure
        public const int NoiseLevel = 16;           // background counts, below 002's default noise threshold (20)

        public double Exposure = 5.0;               // ms
        public double TiltX = 5.0e-4, TiltY = -3.0e-4; // rad
        public double Defocus = 0.4;                // 1/m: W = Defocus * r^2
        public double BeamRadius = 0.9 * LensletsX * LensletPitch / 2; // m

        private uint _FrameNumber;

        public static double PitchPixels { get { return LensletPitch / PixelSize; } }

        /// <summary>Geometric centre of lenslet (i, j) in pixel-index coordinates (row j counted from the top).</summary>
        public static void LensletCenter(int i, int j, out double x, out double y)
        {
            x = (i + 0.5) * PitchPixels - 0.5;
            y = (j + 0.5) * PitchPixels - 0.5;
        }

        /// <summary>Makes one frame: returns its pixels (row-major, Width per line) and its sequence number.</summary>
        public ushort[] Grab(out uint frameNumber)
        {
            frameNumber = ++_FrameNumber;
            var random = new Random((int)frameNumber);
            var image = new double[Width * Height];
            for (int k = 0; k < image.Length; k++)
                image[k] = random.Next(NoiseLevel);

            double peak = CountsPerMs * Exposure;
            int reach = (int)Math.Ceiling(4 * SpotSigma);
            for (int j = 0; j < LensletsY; j++)
            {
                for (int i = 0; i < LensletsX; i++)
                {
                    double cx, cy;
                    LensletCenter(i, j, out cx, out cy);
                    double x = (cx + 0.5 - Width / 2.0) * PixelSize, y = (Height / 2.0 - cy - 0.5) * PixelSize;
                    if (x * x + y * y > BeamRadius * BeamRadius)
                        continue;
                    // spot displacement = focal length x slope; pixel rows run downwards
                    cx += FocalLength * (TiltX + 2 * Defocus * x) / PixelSize;
                    cy -= FocalLength * (TiltY + 2 * Defocus * y) / PixelSize;
                    for (int py = Math.Max(0, (int)cy - reach); py <= Math.Min(Height - 1, (int)cy + reach); py++)
                    {
                        for (int px = Math.Max(0, (int)cx - reach); px <= Math.Min(Width - 1, (int)cx + reach); px++)
                        {
                            double dx = px - cx, dy = py - cy;
                            image[py * Width + px] += peak * Math.Exp(-(dx * dx + dy * dy) / (2 * SpotSigma * SpotSigma));
                        }
                    }
                }
            }

            var pixels = new ushort[image.Length];
            double max = (1 << BitDepth) - 1;
            for (int k = 0; k < image.Length; k++)
                pixels[k] = (ushort)Math.Min(max, image[k]);
            return pixels;
        }
    }
}
