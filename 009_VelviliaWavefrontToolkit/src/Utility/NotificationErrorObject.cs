using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Velvilia.WavefrontToolkit.Utility
{
    /// <summary>
    /// A NotificationObject that supports data validation via the 
    /// INotifyDataErrorInfo implementation.
    /// </summary>
    /// <seealso cref="Velvilia.WavefrontToolkit.Utility.NotificationObject"/>
    /// <seealso cref="System.ComponentModel.INotifyDataErrorInfo"/>
    public class NotificationErrorObject : NotificationObject, INotifyDataErrorInfo
    {
        protected readonly Dictionary<string, ICollection<string>> _ValidationErrors =
            new Dictionary<string, ICollection<string>>();



        #region INotifyDataErrorInfo implementation
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        protected void RaiseErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || !_ValidationErrors.ContainsKey(propertyName))
                return null;

            return _ValidationErrors[propertyName];
        }
        public bool HasErrors { get { return _ValidationErrors.Count > 0; } }
        #endregion



        /// <summary>
        /// Clears any errors on the passed property name
        /// </summary>
        protected void ClearErrors([CallerMemberName] string propertyName = "")
        {
            UpdateErrors(null, propertyName);
        }


        /// <summary>
        /// Updates a single results error.
        /// </summary>
        /// <param name="error">Error.</param>
        /// <param name="propertyName">Property name.</param>
        protected void UpdateError(
            string error,
            [CallerMemberName] string propertyName = "")
        {
            if (error == null)
                UpdateErrors(null, propertyName);
            else
            {
                List<string> strings = new List<string>() { error };
                UpdateErrors(strings, propertyName);
            }
        }


        /// <summary>
        /// Updates a single property with multiple error strings
        /// </summary>
        /// <param name="errors">List of errors</param>
        /// <param name="propertyName">Name of the property the errors belong to</param>
        protected void UpdateErrors(
            ICollection<string> errors,
            [CallerMemberName] string propertyName = "")
        {
            // clear the error from the list
            if (errors == null || errors.Count == 0)
            {
                if (_ValidationErrors.ContainsKey(propertyName))
                {
                    _ValidationErrors.Remove(propertyName);
                    RaiseErrorsChanged(propertyName);
                }

                return;
            }

            // First time around just add the error and raise the event
            if (!_ValidationErrors.ContainsKey(propertyName))
            {
                _ValidationErrors.Add(propertyName, errors);
                RaiseErrorsChanged(propertyName);
            }
            else
            {
                // we have previous errors - check for changes and only
                // update when there are error changes
                if (!errors.SequenceEqual(_ValidationErrors[propertyName]))
                {
                    _ValidationErrors[propertyName] = errors;
                    RaiseErrorsChanged(propertyName);
                }
            }
        }
    }
}
