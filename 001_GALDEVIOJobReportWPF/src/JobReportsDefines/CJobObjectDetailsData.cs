/*
 * Groups the detail records of one job-report object into one bindable container: an object,
 * output, raster, flexo and marking record, plus a collection of inlay records. Each record field
 * starts as a new empty instance, so a binding that reads a sub-property before any assignment
 * gets default values instead of a null reference. Every setter stores the new value only when it
 * differs from the current one, then raises PropertyChanged through OnPropertyChanged. Assigning
 * the inlay collection can also switch HasInlayObject on, and that flag is announced before the
 * collection itself.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.ObjectModel;


namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// CJobObjectDetailsData
    /// </summary>
    public class CJobObjectDetailsData : INotifyPropertyChanged
    {

        #region private members

        /// <summary>
        /// Backs HasInlayObject. It is false until it is set directly or until a non-empty inlay
        /// collection is assigned through ObjectInlayData.
        /// </summary>
        private bool m_boHasInlayObject;

        /// <summary>
        /// Each record below is created when the container is created, so the getters return a
        /// usable instance before any setter runs. A setter replaces the whole instance rather than
        /// copying into it.
        /// </summary>
        private CJobReportObjectData m_ObjectData = new CJobReportObjectData();
        private CJobReportOutputData m_ObjectOutputData = new CJobReportOutputData();
        private CJobReportRasterData m_ObjectRasterData = new CJobReportRasterData();
        private CJobReportFlexoData m_ObjectFlexoData = new CJobReportFlexoData();
        private CJobReportMarkingObjectData m_ObjectMarkingData = new CJobReportMarkingObjectData();

        /// <summary>
        /// Starts empty, so HasInlayObject stays false on a new instance. Adding items to this
        /// collection later does not touch HasInlayObject; only assigning a whole collection does.
        /// </summary>
        private ObservableCollection<CJobReportInlayObjectData> m_ObjectInlayData = new ObservableCollection<CJobReportInlayObjectData>();

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CJobObjectDetailsData()
        {
        }

        #endregion

        #region public properties

        /// <summary>
        /// ObjectData
        /// </summary>
        public CJobReportObjectData ObjectData
        {
            get
            {
                return this.m_ObjectData;
            }
            set
            {
                if (this.m_ObjectData != value)
                {
                    this.m_ObjectData = value;
                    this.OnPropertyChanged("ObjectData");
                }
            }
        }

        /// <summary>
        /// ObjectOutputData
        /// </summary>
        public CJobReportOutputData ObjectOutputData
        {
            get
            {
                return this.m_ObjectOutputData;
            }
            set
            {
                if (this.m_ObjectOutputData != value)
                {
                    this.m_ObjectOutputData = value;
                    this.OnPropertyChanged("ObjectOutputData");
                }
            }
        }

        /// <summary>
        /// ObjectRasterData
        /// </summary>
        public CJobReportRasterData ObjectRasterData
        {
            get
            {
                return this.m_ObjectRasterData;
            }
            set
            {
                if (this.m_ObjectRasterData != value)
                {
                    this.m_ObjectRasterData = value;
                    this.OnPropertyChanged("ObjectRasterData");
                }
            }
        }

        /// <summary>
        /// ObjectFlexoData
        /// </summary>
        public CJobReportFlexoData ObjectFlexoData
        {
            get
            {
                return this.m_ObjectFlexoData;
            }
            set
            {
                if (this.m_ObjectFlexoData != value)
                {
                    this.m_ObjectFlexoData = value;
                    this.OnPropertyChanged("ObjectFlexoData");
                }
            }
        }

        /// <summary>
        /// ObjectMarkingData
        /// </summary>
        public CJobReportMarkingObjectData ObjectMarkingData
        {
            get
            {
                return this.m_ObjectMarkingData;
            }
            set
            {
                if (this.m_ObjectMarkingData != value)
                {
                    this.m_ObjectMarkingData = value;
                    this.OnPropertyChanged("ObjectMarkingData");
                }
            }
        }

        /// <summary>
        /// ObjectInlayData
        /// </summary>
        public ObservableCollection<CJobReportInlayObjectData> ObjectInlayData
        {
            get
            {
                return this.m_ObjectInlayData;
            }
            set
            {
                if (this.m_ObjectInlayData != value)
                {
                    this.m_ObjectInlayData = value;
                    // A non-empty collection sets HasInlayObject to true before ObjectInlayData is
                    // announced, so listeners of the collection change already see the flag set.
                    // An empty collection leaves the flag as it was. Example: assigning a
                    // collection of 2 items sets the flag true, and assigning an empty one
                    // afterwards keeps it true.
                    if(this.m_ObjectInlayData.Count > 0)
                    {
                        this.HasInlayObject = true;
                    }
                    
                    this.OnPropertyChanged("ObjectInlayData");
                }
            }
        }

        /// <summary>
        /// HasInlayObject
        /// </summary>
        public bool HasInlayObject
        {
            get
            {
                return this.m_boHasInlayObject;
            }
            set
            {
                // Raises the event only on a real change, so when ObjectInlayData sets true twice
                // in a row, the flag is announced once.
                if (this.m_boHasInlayObject != value)
                {
                    this.m_boHasInlayObject = value;
                    this.OnPropertyChanged("HasInlayObject");
                }
            }
        }


        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        /// <summary>
        /// VerifyPropertyName
        /// </summary>
        /// <param name="propertyName"></param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // Throws only when ThrowOnInvalidPropertyName returns true. Nothing in this class
                // assigns it, so the base getter returns false and a derived class must override
                // it to get the exception. Because of the Conditional attribute, calls to
                // VerifyPropertyName are left out of builds without the DEBUG symbol.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        /// <summary>
        /// ThrowOnInvalidPropertyName
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
