/*
 * Converts between Zernike orders, term counts, ophthalmic single indices and (n, m) subscripts,
 * all built on index = n(n+1)/2 + (n+m)/2; GetZernikeSubscript inverts that mapping, and term
 * lookup and polynomial evaluation both use it.
 */
using System;

namespace Velvilia.WavefrontToolkit.Utility {
    public partial class Formulas {
        /// <summary>
        /// Returns the number of zernike terms for a given order.
        /// </summary>
        public static int GetNumberOfZernikeTerms(int order) {
            int iRet = 0;

            // Sums order+1 down to 1, so order 2 gives 3+2+1=6 and a negative order gives 0.
            for (int i = order + 1; i > 0; i--) iRet += i;

            return iRet;
        }

        /// <summary>
        /// Returns the zernike order given the number of zernike terms.
        /// </summary>
        public static int GetZernikeOrder(int numOfTerms) {
            // Only orders 0 to 20 are tried, so a count that is not one of their triangular
            // totals, such as 7, throws.
            for (int n = 0; n <= 20; n++)
                if (GetNumberOfZernikeTerms(n) == numOfTerms) return n;

            throw new System.ArgumentException("Invalid number of terms.  Value=" + numOfTerms, "numOfTerms");
        }

        private static double GetZernikeRMSTermSquared(int n, int m) {
            if (m == 0)
                return n + 1;
            return 2 * (n + 1);
        }

        private static double GetZernikeRMSTerm(int n, int m) {
            if (m == 0)
                return Math.Sqrt(n + 1);
            return Math.Sqrt(2 * (n + 1));
        }

        public static double GetZernikeTerm(double[] zernikeTerms, int n, int m) {
            // For n=2, m=0 the index is 3+1=4; the array is read with no bounds check.
            int idx = (n * (n + 1) / 2) + ((n + m) / 2);
            return zernikeTerms[idx];
        }
        public static int GetZernikeIndexOphthalmic(int n, int m) {
            return (n * (n + 1) / 2) + ((n + m) / 2);
        }

        public static Tuple<int, int> GetZernikeSubscript(int idx) {
            if (idx < 0 || idx > 231) throw new System.ArgumentException("Index is out of range.  Value=" + idx, "idx");

            int n;
            int sum = 0;

            // The loop stops at the first order n whose running sum reaches idx; idx=4 passes sums
            // 0 and 2, stops at 5 with n=2, then m=8-4-4=0.
            for (n = 0; n < 20; n++) {
                if (idx <= sum) break;
                sum += (n + 2);
            }

            int m = (2 * idx) - (n * n) - (2 * n);

            return new Tuple<int, int>(n, m);
        }

        public static double CalculateZernikePolynomial(int m, int n, double X, double Y) {
            // Arguments arrive as (m, n) but the index helper takes (n, m).
            return (CalculateZernikePolynomial(GetZernikeIndexOphthalmic(n, m), X, Y));
        }
    }
}
