/*
 * Gives models and view models one change-notification path: subclasses call OnPropertyChanged
 * with a property name, which is checked against the object's real properties in DEBUG builds and
 * then raised to subscribers.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SelvoTo.ImagePrep.Gui
{
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, IDisposable
    {
        public virtual void Dispose() { }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            VerifyPropertyName(propertyName);

            // Copying the event to a local keeps a subscriber that unsubscribes on another thread
            // from leaving null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls to this method are dropped when DEBUG is not defined, so a misspelled name throws
        /// only in debug builds.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        protected void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                throw new Exception(msg);
            }
        }
    }
}
