using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.ProductionCalib
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Bindable holder for output parameters. IsEndless is true until it is set otherwise.
    /// </summary>
    public class CPCPOutputParameterProperties : INotifyPropertyChanged
    {
        //NOTE:
        //die eigentlichen Properties liegen in den eigentlichen Datenobjekten
        private bool m_boIsEndless = true;
        private _EScreenType m_eScreenType;
        private ushort m_usMesh;

        #region Member Functions
        public CPCPOutputParameterProperties()
        {

        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so that a concurrent unsubscribe cannot null it between
        /// the check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion

        #region Debugging Aides

        /// <summary>
        /// Throws if this object does not have a public property
        /// with the specified name and ThrowOnInvalidPropertyName
        /// is set. Calls to this method are omitted in a Release build.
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

                // Throws only in DEBUG builds, and only when ThrowOnInvalidPropertyName returns
                // true.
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

        #region public functions
        /// <summary>
        /// Takes the screen of the selected calibration (its raster data); every bound value is
        /// read again.
        /// </summary>
        public void SetParameter(_SimpleRasterParameterStruct u_RasterData)
        {
            m_eScreenType = u_RasterData.eScreenType;
            m_usMesh = u_RasterData.usMesh;
            OnPropertyChanged(string.Empty);
        }
        #endregion

        #region public properties
        public int ScreenType
        {
            get { return (int)m_eScreenType; }
        }

        public int Mesh
        {
            get { return m_usMesh; }
        }

        public bool IsEndless
        {
            get
            {
                return m_boIsEndless;
            }
            set
            {
                // Assigning the current value raises no event.
                if (m_boIsEndless != value)
                {
                    m_boIsEndless = value;
                    OnPropertyChanged("IsEndless");
                }
            }
        }
        #endregion
    } //EOF CLASS
} //EOF NAMESPACE
