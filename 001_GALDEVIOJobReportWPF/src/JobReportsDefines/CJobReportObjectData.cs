/*
 * Holds the data of one object in a job report as bindable properties: its separation, names,
 * size, resolution, drop values, open area, remarks and calibration name. Each setter compares
 * with the stored value first, so assigning an equal value raises no PropertyChanged. CamFileType
 * is the one property with a side effect: it also writes a numeric code into CamFileTypeInt and
 * raises that notification before its own. The full constructor writes fields directly and sends
 * only the file type through its setter. VerifyPropertyName offers a debug-only name check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using CAMDeviceLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// An object from the parameterless constructor starts with JobId and SepId at -1, every string
    /// property empty rather than null, and CamFileTypeInt at 0.
    /// </summary>
    public class CJobReportObjectData : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays -1 until JobId or the full constructor sets it; the setter accepts any int,
        /// negative ones included.
        /// </summary>
        private int m_inJobId = -1;
        private int m_inSepId = -1;
        /// <summary>
        /// String fields start as "" so bindings read an empty string. The constructor and setters
        /// can still store null if given null.
        /// </summary>
        private string m_strSepName = "";
        private string m_strObjectName = "";
        private string m_strFileName = "";
        private double m_dbObjectWidth;
        private double m_dbObjectHeight;
        private double m_dbObjectResX;
        private double m_dbObjectResY;
        private uint m_uiDropOrientation;
        private double m_dbDropOffset;
        private double m_dbOpenArea;
        private string m_bstrRemarks = "";
        private string m_bstrCalibName = "";
        /// <summary>
        /// Starts at the enum's default value, so assigning that same value through CamFileType
        /// returns early and leaves m_inCamFileType at 0.
        /// </summary>
        private _ECamFileType m_eFileType;
        /// <summary>
        /// Numeric code kept in step by the CamFileType setter; it can also be written on its own
        /// through CamFileTypeInt.
        /// </summary>
        private int m_inCamFileType;

        public CJobReportObjectData()
        {
        }
        /// <summary>
        /// FileName is not taken here and stays empty until set. CamFileTypeInt follows the given file type.
        /// </summary>
        public CJobReportObjectData(  int u_inJobId ,
                                      int u_inSepId ,
                                      string u_strSepName,
                                      string u_strObjectName,
                                      double u_dbObjectWidth ,
                                      double u_dbObjectHeight,
                                      double u_dbObjectResX,
                                      double u_dbObjectResY,
                                      uint u_uiDropOrientation ,
                                      double u_dbDropOffset,
                                      double u_dbOpenArea,
                                      string u_bstrRemarks,
                                      string u_bstrCalibName ,
                                      _ECamFileType u_eFileType )
        {
            m_inJobId = u_inJobId;
            m_inSepId = u_inSepId;
            m_strSepName = u_strSepName;
            m_strObjectName = u_strObjectName;
            m_dbObjectWidth = u_dbObjectWidth;
            m_dbObjectHeight = u_dbObjectHeight;
            m_dbObjectResX = u_dbObjectResX;
            m_dbObjectResY = u_dbObjectResY;
            m_uiDropOrientation = u_uiDropOrientation;
            m_dbDropOffset = u_dbDropOffset;
            m_dbOpenArea = u_dbOpenArea;
            m_bstrRemarks = u_bstrRemarks;
            m_bstrCalibName = u_bstrCalibName;
            // The only argument routed through a setter, so CamFileTypeInt gets the code for the
            // given type. If that type equals the field's default value, the setter returns early
            // and CamFileTypeInt remains 0.
            CamFileType = u_eFileType;
        }
        #region public properties
        public int JobId
        {
            get { return m_inJobId ; }
            set
            {
                if (m_inJobId != value)
                {
                    m_inJobId = value ;
                    OnPropertyChanged("JobId");
                }
            }
        }
        public int SepId
        {
            get { return m_inSepId; }
            set
            {
                if (m_inSepId != value)
                {
                    m_inSepId = value;
                    OnPropertyChanged("SepId");
                }
            }
        }
        public string SepName
        {
            get { return m_strSepName; }
            set
            {
                // String != compares contents, so an equal string held in a different instance
                // raises nothing, while replacing "" with null does raise SepName.
                if (m_strSepName != value)
                {
                    m_strSepName = value;
                    OnPropertyChanged("SepName");
                }
            }
        }
        public string ObjectName
        {
            get { return m_strObjectName; }
            set
            {
                if (m_strObjectName != value)
                {
                    m_strObjectName = value;
                    OnPropertyChanged("ObjectName");
                }
            }
        }
        public string FileName
        {
            get { return m_strFileName; }
            set
            {
                if (m_strFileName != value)
                {
                    m_strFileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }
        public double ObjectWidth
        {
            get { return m_dbObjectWidth; }
            set
            {
                // NaN compares unequal to everything, itself included, so assigning NaN raises
                // ObjectWidth on every assignment.
                if (m_dbObjectWidth != value)
                {
                    m_dbObjectWidth = value;
                    OnPropertyChanged("ObjectWidth");
                }
            }
        }
        public double ObjectHeight
        {
            get { return m_dbObjectHeight; }
            set
            {
                if (m_dbObjectHeight != value)
                {
                    m_dbObjectHeight = value;
                    OnPropertyChanged("ObjectHeight");
                }
            }
        }
        public double ObjectResX
        {
            get { return m_dbObjectResX; }
            set
            {
                if (m_dbObjectResX != value)
                {
                    m_dbObjectResX = value;
                    OnPropertyChanged("ObjectResX");
                }
            }
        }
        public double ObjectResY
        {
            get { return m_dbObjectResY; }
            set
            {
                if (m_dbObjectResY != value)
                {
                    m_dbObjectResY = value;
                    OnPropertyChanged("ObjectResY");
                }
            }
        }
        /// <summary>
        /// Kept as a raw unsigned number; nothing here maps it or checks its range.
        /// </summary>
        public uint DropOrientation
        {
            get { return m_uiDropOrientation; }
            set
            {
                if (m_uiDropOrientation != value)
                {
                    m_uiDropOrientation = value;
                    OnPropertyChanged("DropOrientation");
                }
            }
        }
        public double DropOffset
        {
            get { return m_dbDropOffset; }
            set
            {
                if (m_dbDropOffset != value)
                {
                    m_dbDropOffset = value ;
                    OnPropertyChanged("DropOffset");
                }
            }
        }
        public double OpenArea
        {
            get { return m_dbOpenArea; }
            set
            {
                if (m_dbOpenArea != value)
                {
                    m_dbOpenArea = value;
                    OnPropertyChanged("OpenArea");
                }
            }
        }
        public string Remarks
        {
            get { return m_bstrRemarks; }
            set
            {
                if (m_bstrRemarks != value)
                {
                    m_bstrRemarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }
        public string CalibName
        {
            get { return m_bstrCalibName; }
            set
            {
                if (m_bstrCalibName != value)
                {
                    m_bstrCalibName = value;
                    OnPropertyChanged("CalibName");
                }
            }
        }
        public int CamFileTypeInt
        {
            get { return m_inCamFileType; }
            set
            {
                // Writing the code here leaves CamFileType unchanged; only the CamFileType setter
                // updates both.
                if (m_inCamFileType != value)
                {
                    m_inCamFileType = value;
                    OnPropertyChanged("CamFileTypeInt");
                }
            }
        }
        public _ECamFileType CamFileType
        {
            get { return m_eFileType; }
            set
            {
                if (m_eFileType != value)
                {
                    m_eFileType = value; 
                    // Maps each handled type to a fixed code, for example TextObject to 2 and
                    // Template to 5. A type outside these six leaves CamFileTypeInt at its
                    // previous value. The checks are separate ifs, but each tests a different
                    // type, so at most one matches.
                    if (m_eFileType == _ECamFileType.ECamFileType_File)
                        CamFileTypeInt = 1 ;
                   if (m_eFileType == _ECamFileType.ECamFileType_InlayObject)
                        CamFileTypeInt = 4;
                    if (m_eFileType == _ECamFileType.ECamFileType_MarkingObject)
                        CamFileTypeInt = 3;
                    if (m_eFileType == _ECamFileType.ECamFileType_Placeholder)
                        CamFileTypeInt = 6;
                    if (m_eFileType == _ECamFileType.ECamFileType_Template)
                        CamFileTypeInt = 5;
                    if (m_eFileType == _ECamFileType.ECamFileType_TextObject)
                        CamFileTypeInt = 2;

                    // Raised after CamFileTypeInt's own notification, so listeners to CamFileType
                    // already see the new code.
                    OnPropertyChanged("CamFileType");
                }
            }
        }
        #endregion // public properties
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot leave the call on a null
            // delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls are dropped unless the calling code is compiled with DEBUG defined, and the
        /// debugger steps over this method.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // TypeDescriptor yields null for a name that is no public property of this
                // instance. The message matters only when throwing is enabled.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Reads false unless a derived class overrides it, because this class never assigns it;
        /// then a failed name check passes silently.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
