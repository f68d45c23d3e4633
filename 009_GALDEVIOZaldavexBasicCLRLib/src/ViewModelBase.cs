using System;
using System.ComponentModel;
using System.Diagnostics;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides support for property change notifications 
    /// and disposal.  This class is abstract.
    /// </summary>
    public abstract class ViewModelBase : IDisposable, INotifyPropertyChanged
    {
        public ViewModelBase()
        {
        }

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Debugging Aides

        /// <summary>
        /// Raises the PropertyChanged event if needed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // VerifyPropertyName is marked Conditional("DEBUG"), so this call is dropped from
            // Release builds.
            this.VerifyPropertyName(propertyName);

            if (PropertyChanged != null)
            {

                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // The setter is private, so this stays false unless a subclass overrides it, and
                // an unknown name is then only ignored.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns whether an exception is thrown
        /// when an invalid property name is passed to the VerifyPropertyName method.
        /// The default value is false, but subclasses used by unit tests might 
        /// override this property's getter to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // Debugging Aides

        #region IDisposable Members

        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize after the full dispose stops the finalizer from running
            // Dispose(false) a second time.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Child classes can override this method to perform 
        /// clean-up logic, such as removing event handlers.
        /// </summary>
        protected abstract void DisposeManagedResources();

        /// <summary>
        /// Child classes can override this method to perform 
        /// clean-up logic for unmanaged resources, such as removing event handlers.
        /// </summary>
        protected abstract void DisposeUnmanagedResources();

        private bool m_boDisposed = false;

        /// <summary>
        /// Dispose Code
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The lock and flag make cleanup run once, even when Dispose and the finalizer race or
            // Dispose is called repeatedly. Managed cleanup runs only when disposing is true,
            // because on the finalizer path the objects it refers to may already be finalized.
            lock (m_DisposedLocker)
            {
                if (!m_boDisposed)
                {

                    if (disposing)
                    {
                        // Get rid of managed resources
                        this.DisposeManagedResources();
                    }

                    // Get rid of unmanaged resources
                    this.DisposeUnmanagedResources();
                    // The flag is set only after both cleanups return. If one throws, a later call
                    // runs the cleanup again.
                    m_boDisposed = true;
                }
            }
        }

            /// <summary>
            /// Runs only when Dispose was never called, and then does unmanaged cleanup only.
            /// </summary>
            ~ViewModelBase()
            {
                this.Dispose(false);
            }

            private object m_DisposedLocker = new object();
        }
    }
