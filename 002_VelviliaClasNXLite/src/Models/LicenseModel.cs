/*
 * Holds the licence window's state so the window can bind to it. Each setter passes through
 * NotifyIfModified, so a change notification is raised only when the value changes. Unlike the
 * transform wizard's model, no setter here touches another property. The code that drives
 * activation must therefore set the step, button state, submit text and error text itself, in
 * whatever order it needs.
 */
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// State of the licence activation window. LicenseStep: 0 choose a method, 1 key and contact form, 2 install a licence file.
    /// CanExecute is false while a request runs.
    /// </summary>
    class LicenseModel : NotificationObject
    {
        /// <summary>
        /// Stays false until the driving code sets it, so a fresh model reports no activation.
        /// </summary>
        private bool _ActivationSuccessful;
        private bool _BackButtonEnabled;
        private string _LicensePath;
        private bool _CanExecute;
        private string _SubmitButtonText;
        private bool _OnlineActivation;
        private int _LicenseStep;
        private string _ErrorText;
        private string _ActivationKey;
        private string _FullName;
        private string _EmailAddress;
        private string _PhoneNumber;

        public bool ActivationSuccessful
        {
            get { return _ActivationSuccessful; }
            set { NotifyIfModified(ref _ActivationSuccessful, value); }
        }

        public bool BackButtonEnabled
        {
            get { return _BackButtonEnabled; }
            set { NotifyIfModified(ref _BackButtonEnabled, value); }
        }

        /// <summary>
        /// Stored exactly as given. No path or existence check happens here, so a wrong file
        /// surfaces only when the licence is installed.
        /// </summary>
        public string LicensePath
        {
            get { return _LicensePath; }
            set { NotifyIfModified(ref _LicensePath, value); }
        }

        public bool CanExecute
        {
            get { return _CanExecute; }
            set { NotifyIfModified(ref _CanExecute, value); }
        }

        public string SubmitButtonText
        {
            get { return _SubmitButtonText; }
            set { NotifyIfModified(ref _SubmitButtonText, value); }
        }

        public bool OnlineActivation
        {
            get { return _OnlineActivation; }
            set { NotifyIfModified(ref _OnlineActivation, value); }
        }

        public int LicenseStep
        {
            get { return _LicenseStep; }
            set { NotifyIfModified(ref _LicenseStep, value); }
        }

        /// <summary>
        /// Null and empty strings are stored as given, so the view decides how to show no error.
        /// </summary>
        public string ErrorText
        {
            get { return _ErrorText; }
            set { NotifyIfModified(ref _ErrorText, value); }
        }

        /// <summary>
        /// This field and the contact fields below it keep text as entered, with no trimming or
        /// format check, so any validation must happen before submitting.
        /// </summary>
        public string ActivationKey
        {
            get { return _ActivationKey; }
            set { NotifyIfModified(ref _ActivationKey, value); }
        }

        public string FullName
        {
            get { return _FullName; }
            set { NotifyIfModified(ref _FullName, value); }
        }

        public string EmailAddress
        {
            get { return _EmailAddress; }
            set { NotifyIfModified(ref _EmailAddress, value); }
        }

        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { NotifyIfModified(ref _PhoneNumber, value); }
        }
    }
}
