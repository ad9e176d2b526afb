/*
 * The rest of Formulas: unit conversions, the Zernike polynomial of an OSA/ANSI index, and the
 * values 002 shows from a modal fit. The modal coefficients are those of the kernel's fit,
 * W(x, y) = R * sum c_j Z_j(x / R, y / R), with R the analysis-circle radius in metres and Z_j the
 * normalized Zernike polynomials in OSA/ANSI order (j = 3, 5 astigmatism, 4 defocus, 7, 8 coma).
 */
using System;
using System.Collections.Generic;

namespace Velvilia.WavefrontToolkit.Utility
{
    public partial class Formulas
    {
        public static double MetersToMillimeters(double meters)
        {
            return meters * 1e3;
        }

        public static double MillimetersToMeters(double millimeters)
        {
            return millimeters / 1e3;
        }

        public static double MetersToMicrons(double meters)
        {
            return meters * 1e6;
        }

        /// <summary>
        /// Normalized Zernike polynomial of OSA/ANSI index idx at (X, Y), in units of the circle
        /// radius; points outside the unit circle are evaluated as well.
        /// </summary>
        public static double CalculateZernikePolynomial(int idx, double X, double Y)
        {
            Tuple<int, int> subscript = GetZernikeSubscript(idx);
            int n = subscript.Item1;
            int m = subscript.Item2;
            int am = Math.Abs(m);
            double rho = Math.Sqrt(X * X + Y * Y);
            double theta = Math.Atan2(Y, X);

            double radial = 0;
            for (int s = 0; s <= (n - am) / 2; s++)
            {
                radial += (s % 2 == 0 ? 1 : -1) * Factorial(n - s)
                    / (Factorial(s) * Factorial((n + am) / 2 - s) * Factorial((n - am) / 2 - s)) * Math.Pow(rho, n - 2 * s);
            }

            double angular = m > 0 ? Math.Cos(am * theta) : m < 0 ? Math.Sin(am * theta) : 1;
            return GetZernikeRMSTerm(n, m) * radial * angular;
        }

        /// <summary>
        /// Coefficient (n, m) of a fit, 0 when the fit's order does not reach it.
        /// </summary>
        private static double Coefficient(IList<double> coefficients, int n, int m)
        {
            int idx = GetZernikeIndexOphthalmic(n, m);
            return idx < coefficients.Count ? coefficients[idx] : 0;
        }

        private static double Factorial(int k)
        {
            double f = 1;
            for (int i = 2; i <= k; i++) f *= i;
            return f;
        }

        /// <summary>
        /// Radius of curvature in metres of the sphere that the defocus term describes:
        /// W = R c4 sqrt(3) (2 r^2 / R^2 - 1) = r^2 / (2 RoC) + const, so RoC = R / (4 sqrt(3) c4).
        /// </summary>
        public static double RadiusOfCurvatureMeters(double radiusMeters, IList<double> coefficients)
        {
            return radiusMeters / (4 * Math.Sqrt(3) * Coefficient(coefficients, 2, 0));
        }

        /// <summary>
        /// Seidel astigmatism in microns: 2 sqrt(A0^2 + A45^2), with A0 and A45 the unnormalized
        /// rho^2 cos 2theta and rho^2 sin 2theta coefficients (sqrt(6) R c5 and sqrt(6) R c3).
        /// </summary>
        public static double SeidelAstigmatismMicrons(double radiusMeters, IList<double> coefficients)
        {
            double a0 = Math.Sqrt(6) * radiusMeters * Coefficient(coefficients, 2, 2);
            double a45 = Math.Sqrt(6) * radiusMeters * Coefficient(coefficients, 2, -2);
            return MetersToMicrons(2 * Math.Sqrt(a0 * a0 + a45 * a45));
        }

        /// <summary>
        /// Axis of the Seidel astigmatism in degrees: half the angle of (A0, A45).
        /// </summary>
        public static double SeidelAstigmaticAxisDegrees(IList<double> coefficients)
        {
            double angle = 0.5 * Math.Atan2(Coefficient(coefficients, 2, -2), Coefficient(coefficients, 2, 2));
            return angle * 180.0 / Math.PI;
        }

        /// <summary>
        /// Seidel coma in microns: 3 sqrt(Cx^2 + Cy^2), with Cx and Cy the unnormalized
        /// (3 rho^3 - 2 rho) cos theta and sin theta coefficients (sqrt(8) R c8 and sqrt(8) R c7).
        /// </summary>
        public static double SeidelComa(double radiusMeters, IList<double> coefficients)
        {
            double cx = Math.Sqrt(8) * radiusMeters * Coefficient(coefficients, 3, 1);
            double cy = Math.Sqrt(8) * radiusMeters * Coefficient(coefficients, 3, -1);
            return MetersToMicrons(3 * Math.Sqrt(cx * cx + cy * cy));
        }
    }
}
