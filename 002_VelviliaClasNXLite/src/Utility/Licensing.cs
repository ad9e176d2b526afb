/*
 * Wraps the RLM licensing library to check for an installed license, activate one online, and
 * write an offline token file. Each public entry point opens its own RLM handle at the license
 * install location taken from resources, so the methods share only constants and files on disk.
 * Activation and token generation first run ValidateFields and stop with its joined messages if
 * any field fails. AttemptOnlineAct saves the license it receives into the install folder and then
 * returns whatever CheckForLicense finds, so both report through LicenseInfo. Failures the code
 * detects itself, such as bad fields or an eval or floating license whose expiry equals
 * PermLicString, carry int.MinValue as the error number instead of an RLM status.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Velvilia.ClasNXLite.Resources;
using Reprise;

namespace Velvilia.ClasNXLite.Utility
{
    internal class Licensing
    {
        private const string URL = "http://www.HostedActivation.com";
        private const string PRODUCT = "CLAS-NX";
        private const string TOKEN = "CLAS-NX.Activate";

        /// <summary>
        /// Bit flags tested against the value from rlm_license_type; a type of 3 matches both
        /// flags.
        /// </summary>
        private const int LicenseTypeEvalOrFloating = 2;
        private const int LicenseTypeRehosted = 1;
        private const int HostIdString = 14;

        /// <summary>
        /// AttemptOnlineAct accepts this status from rlm_stat as well as 0, so activation still
        /// runs when init returns it.
        /// </summary>
        public static int NoLicenseError()
        {
            return -102;
        }

        /// <summary>
        /// Appends one resource message for each failing field and returns them joined, so an empty
        /// string means every field passed; for example, an empty name and an empty phone give
        /// MissingName followed by MissingPhone.
        /// </summary>
        public static string ValidateFields(string actKey, string fullName, string email, string phone)
        {
            string validationResults = string.Empty;

            if (string.IsNullOrEmpty(actKey)) validationResults += LicenseResources.MissingActKey;

            if (string.IsNullOrEmpty(fullName)) validationResults += LicenseResources.MissingName;

            if (string.IsNullOrEmpty(email))
                validationResults += LicenseResources.MissingEmail;
            else
            {
                // The format is checked only when an email is present, so a missing email reports
                // MissingEmail alone.
                EmailAddressAttribute emailVal = new EmailAddressAttribute();
                if (!emailVal.IsValid(email))
                    validationResults += LicenseResources.InvalidEmail;
            }

            if (string.IsNullOrEmpty(phone)) validationResults += LicenseResources.MissingPhone;

            return validationResults;
        }

        #region License Check

        /// <summary>
        /// Opens an RLM handle, checks out one license for the running assembly's version and packs
        /// the result into LicenseInfo; on failure licensed stays false, the days stay -1 and the
        /// RLM status becomes the error number.
        /// </summary>
        public static LicenseInfo CheckForLicense()
        {
            IntPtr licensingHandle = IntPtr.Zero;
            IntPtr licenseHandle = IntPtr.Zero;

            bool licensed = false;
            bool evalOrFloating = false;
            bool wasRehosted = false;
            int daysTilExpiration = -1;
            int errorNumber = 0;
            string errorString = string.Empty;

            licensingHandle = RLM.rlm_init(LicenseResources.LicenseInstallLocation, string.Empty, null);

            int rlmStatus = RLM.rlm_stat(licensingHandle);
            if (rlmStatus == 0)
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                // Version 2.3.5 becomes "2.0305": minor and build are each zero-padded to two
                // digits and joined after the dot, giving the version string passed to
                // rlm_checkout.
                string majorMinor = string.Format("{0}.{1}{2}", version.Major, version.Minor.ToString("00"), version.Build.ToString("00"));

                licenseHandle = RLM.rlm_checkout(licensingHandle, PRODUCT, majorMinor, 1);
                rlmStatus = RLM.rlm_license_stat(licenseHandle);

                if (rlmStatus == 0)
                {
                    licensed = true;

                    int licType = RLM.rlm_license_type(licenseHandle);
                    // Flag test: a licType of 3 has bit 2 set, so it counts as eval or floating
                    // here and also as rehosted below.
                    if ((licType & LicenseTypeEvalOrFloating) == LicenseTypeEvalOrFloating)
                    {
                        evalOrFloating = true;
                        // An eval or floating license whose expiry text equals PermLicString is
                        // rejected at once, before the rehost and expiry checks.
                        if (LicenseResources.PermLicString.Equals(RLM.marshalToString(RLM.rlm_license_exp(licenseHandle)))) return new LicenseInfo(false, false, false, -1, int.MinValue, LicenseResources.InvalidEvalLicense);
                    }

                    if ((licType & LicenseTypeRehosted) == LicenseTypeRehosted) wasRehosted = true;

                    daysTilExpiration = RLM.rlm_license_exp_days(licenseHandle);
                }
                else
                {
                    errorNumber = rlmStatus;
                    // A checkout failure looks up its message through both handles, while an init
                    // failure below has only the status number to go on.
                    errorString = RLM.marshalToString(RLM.rlm_errstring(licenseHandle, licensingHandle, new byte[512]));
                }
            }
            else
            {
                errorNumber = rlmStatus;
                errorString = RLM.marshalToString(RLM.rlm_errstring_num(rlmStatus, new byte[512]));
            }

            RLM.rlm_close(licensingHandle);

            return new LicenseInfo(licensed, evalOrFloating, wasRehosted, daysTilExpiration, errorNumber, errorString);
        }

        #endregion

        #region Online Activation

        public static LicenseInfo AttemptOnlineAct(string actKey, string fullName, string email, string phone)
        {
            string validRes = ValidateFields(actKey, fullName, email, phone);

            if (!string.IsNullOrEmpty(validRes)) return new LicenseInfo(false, false, false, -1, int.MinValue, validRes);

            IntPtr licensingHandle = IntPtr.Zero;
            IntPtr activationHandle = IntPtr.Zero;
            byte[] licenseFile = new byte[3073];

            licensingHandle = RLM.rlm_init(LicenseResources.LicenseInstallLocation, string.Empty, null);

            int rlmStatus = RLM.rlm_stat(licensingHandle);

            // If init returns any other status, activation is skipped and the closing
            // CheckForLicense call produces the result.
            if ((rlmStatus == 0) || (rlmStatus == Licensing.NoLicenseError()))
            {
                string actHandleData = string.Empty;
                // Name, email and phone are joined with pipes, and each is truncated first; for
                // example, a 40-character name keeps its first 29 characters.
                actHandleData += fullName.Substring(0, Math.Min(fullName.Length, 29)) + "|";
                actHandleData += email.Substring(0, Math.Min(email.Length, 29)) + "|";
                actHandleData += phone.Substring(0, Math.Min(phone.Length, 19));

                IntPtr extraKeyValues = Marshal.StringToHGlobalAnsi(actHandleData);

                activationHandle = RLM.rlm_act_new_handle(licensingHandle);
                RLM.rlm_act_set_handle(activationHandle, 5, extraKeyValues);

                rlmStatus = RLM.rlm_activate(licensingHandle, URL, actKey, 1, licenseFile, activationHandle);

                RLM.rlm_act_destroy_handle(activationHandle);

                // A status of 0 or 1 counts as success and leads to the license buffer being
                // written out.
                if ((rlmStatus == 0) || (rlmStatus == 1))
                {
                    string baseName = PRODUCT;
                    string extension = ".lic";
                    int count = 0;
                    string filename = string.Empty;
                    // Tries PRODUCT followed by 0, then 1, and so on, and takes the first name
                    // that does not exist, so any existing license file is left in place.
                    do
                    {
                        filename = LicenseResources.LicenseInstallLocation;
                        filename = Path.Combine(filename, baseName + count + extension);
                        ++count;
                    } while (File.Exists(filename));

                    // The whole buffer is decoded, so the zero bytes after the license text are
                    // stripped before the text is written.
                    string licContents = System.Text.Encoding.ASCII.GetString(licenseFile);
                    licContents = licContents.TrimEnd(new char[] { '\0' });
                    File.WriteAllText(filename, licContents);
                }
                else
                {
                    string errString = RLM.marshalToString(RLM.rlm_errstring_num(rlmStatus, new byte[512]));
                    return new LicenseInfo(false, false, false, -1, rlmStatus, errString);
                }

                RLM.rlm_close(licensingHandle);
            }

            // The result comes from a fresh check, so a saved license that still fails checkout is
            // reported as unlicensed.
            return CheckForLicense();
        }

        /// <summary>
        /// Returns validation messages, an exception message, or an empty string after the token
        /// file is written.
        /// </summary>
        public static string GenerateToken(string actKey, string fullName, string email, string phone)
        {
            string validRes = ValidateFields(actKey, fullName, email, phone);

            if (!string.IsNullOrEmpty(validRes)) return validRes;

            IntPtr licensingHandle = IntPtr.Zero;

            licensingHandle = RLM.rlm_init(LicenseResources.LicenseInstallLocation, string.Empty, null);

            int rlmStatus = RLM.rlm_stat(licensingHandle);

            if (rlmStatus == 0)
            {
                byte[] licenseFile = new byte[64];
                // Fills the 64-byte buffer with the host id of the kind that HostIdString selects;
                // bytes it does not use stay zero and are trimmed below.
                RLM.rlm_hostid(licensingHandle, HostIdString, licenseFile);

                string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), TOKEN);
                try
                {
                    // Replaces any existing token file; its lines are the timestamp, PRODUCT, the
                    // key, name, email, phone and host id, in that order.
                    using (StreamWriter sw = new StreamWriter(filename, false))
                    {
                        sw.WriteLine(DateTime.Now);
                        sw.WriteLine(PRODUCT);
                        sw.WriteLine(actKey);
                        sw.WriteLine(fullName);
                        sw.WriteLine(email);
                        sw.WriteLine(phone);
                        string hostId = System.Text.Encoding.ASCII.GetString(licenseFile);
                        sw.WriteLine(hostId.TrimEnd(new char[] { '\0' }));
                    }
                }
                catch (Exception ex)
                {
                    // A write failure is returned as text, through the same return value as the
                    // validation messages.
                    return ex.Message;
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
