/*
 * Carries the outcome of a licence check or activation as read-only values that only the
 * constructor sets, so an instance never changes once built.
 */
namespace Velvilia.ClasNXLite.Utility
{
    /// <summary>
    /// Result of a licence check or activation.
    /// </summary>
    class LicenseInfo
    {
        public LicenseInfo(bool licensed, bool evalOrFloating, bool wasRehosted, int daysTilExpiration, int errorNumber, string errorString)
        {
            LicenseValid = licensed;
            EvaluationLicense = evalOrFloating;
            DaysRemaining = daysTilExpiration;
            ErrorString = errorString;
        }

        public bool LicenseValid { get; private set; }

        public bool EvaluationLicense { get; private set; }

        /// <summary>
        /// Copied as given with no range check, so zero or negative counts pass through unchanged.
        /// </summary>
        public int DaysRemaining { get; private set; }

        public string ErrorString { get; private set; }
    }
}
