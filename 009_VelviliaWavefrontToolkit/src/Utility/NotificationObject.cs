/*
 * Base for observable objects: derived classes call NotifyIfModified from property setters, which
 * stores the value and raises PropertyChanged through OnPropertyChanged only when the value really
 * changes. CallerMemberName fills in the property name, so a setter passes nothing and still
 * reports its own name. VerifyPropertyName is a debug aid that looks the name up through
 * TypeDescriptor.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Velvilia.WavefrontToolkit.Utility
{
    /// <summary>
    /// The <see cref="NotificationObject"/> class is a base class to allow other objects set up the 
    /// property change notification code.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// This event is fired when a property is modified.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event if it has been subscribed to. 
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged([CallerMemberName()] string propertyName = "")
        {
            // It is fastets to directly access the multicast delegate. 
            // Shadow the delegate variable.
            PropertyChangedEventHandler eventCopy = PropertyChanged;

            // The local copy taken above is what gets tested and invoked, so a handler removed on
            // another thread between the check and the call cannot leave a null delegate being
            // invoked.
            if (eventCopy != null)
            {
                eventCopy(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Checks for a chagne the in the value and if so sets the new value and raises the property changed events.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        protected void NotifyIfModified<T>(ref T field, T value, [CallerMemberName()] string propertyName = "")
        {
            // EqualityComparer<T>.Default uses IEquatable<T> where available and treats null
            // against null as equal; an equal value returns here and raises nothing, e.g. setting
            // a bool that is already true.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            // Update the field
            field = value;

            // Broadcast the update
            OnPropertyChanged(propertyName);
        }

        #region "Debug Code":

        /// <summary>
        /// Gets a flag that enables/disables throwing an exception when an invalid property name is set.
        /// The default is false.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        /// <summary>
        /// Use this method to verify that a given property name exists in the class.
        /// </summary>
        /// <param name="propertyName">The name of the property to verify</param>
        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real, accessible
            // property on this object
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // Nothing is thrown unless a derived class overrides ThrowOnInvalidPropertyName to
                // return true, since the private setter is never called here and the default stays
                // false; Conditional("DEBUG") drops calls to this method from builds without
                // DEBUG.
                string errorMessage = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(errorMessage);
                
            }
        }

        #endregion // "Debug Code":
    }
}
