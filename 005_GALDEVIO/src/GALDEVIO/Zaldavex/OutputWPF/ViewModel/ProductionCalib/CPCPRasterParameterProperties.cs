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
    /// Bindable wrapper around a _SimpleRasterParameterStruct. Only the raster mode is exposed, and
    /// it is exposed as a list index.
    /// </summary>
    public class CPCPRasterParameterProperties : INotifyPropertyChanged
    {
        //NOTE:
        //die eigentlichen Properties liegen in den eigentlichen Datenobjekten
        private _SimpleRasterParameterStruct m_RasterData;

        #region Member Functions
        public CPCPRasterParameterProperties()
        {

        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate.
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

                // In DEBUG builds an unknown name throws only when a subclass returns true here.
                // Otherwise the check has no effect.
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
        /// Takes the raster data of the selected calibration; every bound value is read again.
        /// </summary>
        public void SetParameter(_SimpleRasterParameterStruct u_RasterData)
        {
            m_RasterData = u_RasterData;
            OnPropertyChanged(string.Empty);
        }
        #endregion

        #region public properties
        public double ResX
        {
            get { return m_RasterData.dbHRes; }
        }

        public double ResY
        {
            get { return m_RasterData.dbVRes; }
        }

        /// <summary>Screen ruling (mesh) in lines.</summary>
        public int Lines
        {
            get { return m_RasterData.usMesh; }
        }

        /// <summary>
        /// Exposed as an index, e.g. for a selection list, and mapped to and from _ERasterMode by
        /// EnumMapUtils. Setting an index that maps to the current mode raises no event.
        /// </summary>
        public int RasterMode
        {
            get
            {
                return EnumMapUtils.MapRasterEnumToIndex(m_RasterData.eRasterMode);
            }
            set
            {
                _ERasterMode eRasterMode = EnumMapUtils.MapIndexToRasterEnum(value);
                if (m_RasterData.eRasterMode != eRasterMode)
                {
                    m_RasterData.eRasterMode = eRasterMode;
                    OnPropertyChanged("RasterMode");
                }
            }
        }
        #endregion
    } //EOF CLASS
} //EOF NAMESPACE
