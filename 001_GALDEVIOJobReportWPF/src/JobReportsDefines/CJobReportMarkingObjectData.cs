/*
 * Holds the data of one marking object placed in a job, and reports each change to bound views
 * through INotifyPropertyChanged. Form, mode and orientation keep a resource text in step with
 * their enum. Their setters write the text field directly and then announce both the enum and its
 * ...String property. MarkingType is derived rather than stored: assigning it recomputes a code
 * and text from MarkingUse and AdditionalRegisterMark, so those two must be set first. Texts set
 * directly through their own properties do not change the enums.
 */
using System.ComponentModel;
using System.Diagnostics;
using CAMInterOpLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Class, that holds the data for marking objects, that where added to and arranged in a job
    /// </summary>
    public class CJobReportMarkingObjectData : INotifyPropertyChanged
    {
        private int m_inSepId = -1;
        /// <summary>
        /// -1 means no type has been derived yet. Any first assignment to MarkingType with another
        /// value triggers the derivation.
        /// </summary>
        private int m_inMarkingType = -1;
        private _EEngravableMarkingType m_eMarkingForm = _EEngravableMarkingType.EngravableMarkingType_Round;
        /// <summary>
        /// Preset to the Round text to match the default form, because the MarkingForm setter
        /// updates the text only when the enum changes. A constructor call with Round skips that
        /// update and relies on this value.
        /// </summary>
        private string  m_strMarkingForm= global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Round;
        /// <summary>
        /// Has no initializer, so it holds the enum's default value until it is assigned.
        /// </summary>
        private _EEngravableMarkingUse m_eMarkingUse;
        private _EEngravableMarkingMode m_eMarkingMode= _EEngravableMarkingMode.EngravableMarkingMode_Edit;
        private _EOrientationMode m_eOrientationMode = _EOrientationMode.OrientationMode_0;
        /// <summary>
        /// Preset to the 0 orientation text for the same reason as m_strMarkingForm: the
        /// MarkingOrientation setter has no null test.
        /// </summary>
        private string m_strMarkingOrientation = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Orientation_0;
        private bool m_boAutoOrderOffset;
        private bool m_boAdditionalRegisterMark;
        private bool m_boRegisterMarkFrame;
        private bool m_boInvertMarking;
        private int m_inBindingIndex;
        private int m_inSeqNumber;
        private int m_inNrOfScreens;
        private double m_dbOffsetY;
        private double m_dbStrokeWidth;
        /// <summary>
        /// Null until MarkingType is assigned a value that differs from the stored code.
        /// </summary>
        private string m_strMarkingType;
        /// <summary>
        /// Null until MarkingMode is assigned. The MarkingMode setter tests for null, so its first
        /// call always fills it.
        /// </summary>
        private string m_strMarkingMode;

        /// <summary>
        /// Leaves MarkingTypeString and MarkingModeString null, while the form and orientation
        /// texts already match their default enums.
        /// </summary>
        public CJobReportMarkingObjectData() 
        {
        }
        /// <summary>
        /// The values are copied straight into the fields, except form, mode and orientation,
        /// which go through their setters so that their texts follow the enums passed.
        /// MarkingType stays -1.
        /// </summary>
        public CJobReportMarkingObjectData(
            int u_inSepId,
            _EEngravableMarkingType u_eMarkingForm,
            _EEngravableMarkingUse u_eMarkingUse,
            _EEngravableMarkingMode u_eMarkingMode,
            _EOrientationMode u_eOrientationMode,
            bool u_boAutoOrderOffset,
            bool u_boAdditionalRegisterMark,
            bool u_boRegisterMarkFrame,
            bool u_boInvertMarking,
            int u_inBindingIndex,
            int u_inSeqNumber,
            int u_inNrOfScreens,
            double u_dbOffsetY,
            double u_dbStrokeWidth)
        {
            m_inSepId=u_inSepId;
            // Goes through the setter. If the value equals the default Round, nothing runs and the
            // preset text stays.
            MarkingForm=u_eMarkingForm;
            m_eMarkingUse=u_eMarkingUse;
            MarkingMode=u_eMarkingMode;
            MarkingOrientation=u_eOrientationMode;
            m_boAutoOrderOffset=u_boAutoOrderOffset;
            m_boAdditionalRegisterMark=u_boAdditionalRegisterMark;
            m_boRegisterMarkFrame=u_boRegisterMarkFrame;
            m_boInvertMarking=u_boInvertMarking;
            m_inBindingIndex=u_inBindingIndex;
            m_inSeqNumber=u_inSeqNumber;
            m_inNrOfScreens=u_inNrOfScreens;
            m_dbOffsetY=u_dbOffsetY;
            m_dbStrokeWidth=u_dbStrokeWidth;
            
        }
        #region Properties
        public int SepId
        {
            get { return m_inSepId; }
            set
            {
                if (m_inSepId != value)
                {
                    m_inSepId = value;
                    this.OnPropertyChanged("SepId");
                }
            }
        }
        /// <summary>
        /// A direct assignment changes only the text. MarkingType and the enums keep their values.
        /// </summary>
        public string MarkingTypeString
        {
            get
            {
                return m_strMarkingType;
            }
            set
            {
                if (m_strMarkingType != value)
                {
                    m_strMarkingType = value;
                    this.OnPropertyChanged("MarkingTypeString");
                }
            }
        }

        public int MarkingType
        {
            get { return m_inMarkingType; }
            set
            {
                // The value passed only triggers the update and is never stored. The code comes
                // from MarkingUse and AdditionalRegisterMark. Example: with AdditionalRegisterMark
                // true and MarkingUse PicoTable, setting MarkingType to 0 on a fresh object (-1)
                // stores 5 and the TableAt register-mark text. Setting 5 afterwards does nothing,
                // while setting 0 again repeats the derivation and both events.
                if (m_inMarkingType != value)
                {
                    // MarkingUse and AdditionalRegisterMark are read at this moment. Changing
                    // either of them later leaves the type as it is until MarkingType is assigned
                    // a value different from the stored code.
                    if (m_boAdditionalRegisterMark == false)
                    {
                        // Without an additional register mark, Pico, PicoTable and PicoFullTable
                        // map to codes 0, 1 and 2.
                        switch (m_eMarkingUse)
                        {
                            case _EEngravableMarkingUse.EngravableMarkingUse_Pico:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_Single;
                                    m_inMarkingType = 0;
                                }
                                break;
                            case _EEngravableMarkingUse.EngravableMarkingUse_PicoTable:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_TableAt;
                                    m_inMarkingType = 1;
                                }
                                break;
                            case _EEngravableMarkingUse.EngravableMarkingUse_PicoFullTable:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_Table;
                                    m_inMarkingType = 2;
                                }
                                break;
                            // Any other use maps to the register-mark type with code 3, in this
                            // branch and in the next.
                            default:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_RegisterMark;
                                    m_inMarkingType = 3;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // With an additional register mark, the same three uses map to codes 4, 5
                        // and 6.
                        switch (m_eMarkingUse)
                        {
                            case _EEngravableMarkingUse.EngravableMarkingUse_Pico:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_Single_RegisterMark;
                                    m_inMarkingType = 4;
                                }
                                break;
                            case _EEngravableMarkingUse.EngravableMarkingUse_PicoTable:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_TableAt_RegisterMark;
                                    m_inMarkingType = 5;
                                }
                                break;
                            case _EEngravableMarkingUse.EngravableMarkingUse_PicoFullTable:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_Table_RegisterMark;
                                    m_inMarkingType = 6;
                                }
                                break;
                            default:
                                {
                                    m_strMarkingType = global::GALDEVIO.JobReportWPF.Properties.Resources.String_MarkingObjectType_RegisterMark;
                                    m_inMarkingType = 3;
                                }
                                break;
                        }
                    }
                    // The type text is written through its field, so MarkingTypeString is
                    // announced here as well as the code.
                    this.OnPropertyChanged("MarkingType");
                    this.OnPropertyChanged("MarkingTypeString");
                }


            }
        }
        /// <summary>
        /// Does not recompute MarkingType or its text. MarkingType has to be assigned again for the
        /// new use to show there.
        /// </summary>
        public _EEngravableMarkingUse MarkingUse
        {
            get { return m_eMarkingUse; }
            set
            {

                if (m_eMarkingUse != value)
                {
                    m_eMarkingUse = value;
                    this.OnPropertyChanged("MarkingUse");
                }
            }
        }

        /// <summary>
        /// A direct assignment changes only the text and leaves MarkingForm as it is.
        /// </summary>
        public string MarkingFormString
        {
            get
            {
                return m_strMarkingForm;
            }
            set
            {
                if (m_strMarkingForm != value)
                {
                    m_strMarkingForm = value;
                    this.OnPropertyChanged("MarkingFormString");
                }
            }
        }

        public _EEngravableMarkingType MarkingForm
        {
            get { return m_eMarkingForm; }
            set
            {
                // No null test is needed here, because m_strMarkingForm is preset to the text of
                // the default Round.
                if (m_eMarkingForm != value)
                {
                    m_eMarkingForm = value;

                    // Only Round and Square have a text; any other form keeps the previous
                    // MarkingFormString. The text goes through its field, so MarkingFormString
                    // is announced separately below.
                    switch (m_eMarkingForm)
                    {
                        case _EEngravableMarkingType.EngravableMarkingType_Round:
                            {
                                m_strMarkingForm = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Round;
                            }
                            break;
                        case _EEngravableMarkingType.EngravableMarkingType_Square:
                            {
                                m_strMarkingForm = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Square;
                            }
                            break;

                    }
                    this.OnPropertyChanged("MarkingForm");
                    this.OnPropertyChanged("MarkingFormString");
                }
            }
        }

        public string MarkingModeString
        {
            get
            {
                return m_strMarkingMode;
            }
            set
            {
                if (m_strMarkingMode != value)
                {
                    m_strMarkingMode = value;
                    this.OnPropertyChanged("MarkingModeString");
                }
            }
        }

        public _EEngravableMarkingMode MarkingMode
        {
            get { return m_eMarkingMode; }
            set
            {
                // m_strMarkingMode starts null, so the first assignment fills the text even for
                // Edit, the field's default.
                if (m_eMarkingMode != value ||
                    m_strMarkingMode == null)
                {
                    m_eMarkingMode = value;

                    // Only Edit and Binding have a text. Any other mode keeps the previous text,
                    // which stays null if none was ever set.
                    switch (m_eMarkingMode)
                    {
                        case _EEngravableMarkingMode.EngravableMarkingMode_Edit:
                            {
                                m_strMarkingMode = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_MarkingObjectMode_Edit;
                            }
                            break;
                        case _EEngravableMarkingMode.EngravableMarkingMode_Binding:
                            {
                                m_strMarkingMode = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_MarkingObjectMode_Binding;
                            }
                            break;
                    }
                    this.OnPropertyChanged("MarkingMode");
                    this.OnPropertyChanged("MarkingModeString");
                }
            }
        }

        /// <summary>
        /// A direct assignment changes only the text and leaves MarkingOrientation as it is.
        /// </summary>
        public string MarkingOrientationString
        {
            get
            {
                return m_strMarkingOrientation;
            }
            set
            {
                if (m_strMarkingOrientation != value)
                {
                    m_strMarkingOrientation = value;
                    this.OnPropertyChanged("MarkingOrientationString");
                }
            }
        }

        public _EOrientationMode MarkingOrientation
        {
            get { return m_eOrientationMode; }
            set
            {
                // No null test is needed, because m_strMarkingOrientation is preset to the text of
                // OrientationMode_0.
                if (m_eOrientationMode != value)
                {

                    m_eOrientationMode = value;

                    // All four orientations have a text. As with the form, it is written through
                    // its field, so MarkingOrientationString is announced separately below.
                    switch (m_eOrientationMode)
                    {
                        case _EOrientationMode.OrientationMode_0:
                            {
                                m_strMarkingOrientation = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Orientation_0;
                            }
                            break;

                        case _EOrientationMode.OrientationMode_180:
                            {
                                m_strMarkingOrientation = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Orientation_180;
                            }
                            break;

                        case _EOrientationMode.OrientationMode_270:
                            {
                                m_strMarkingOrientation = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Orientation_270;
                            }
                            break;

                        case _EOrientationMode.OrientationMode_90:
                            {
                                m_strMarkingOrientation = global::GALDEVIO.JobReportWPF.Properties.Resources.EnumString_Orientation_90;
                            }
                            break;

                    }
                    this.OnPropertyChanged("MarkingOrientation");
                    this.OnPropertyChanged("MarkingOrientationString");
                }
            }
        }

        public bool AutoOrderOffset
        {
            get { return m_boAutoOrderOffset; }
            set
            {
                if (m_boAutoOrderOffset != value)
                {
                    m_boAutoOrderOffset = value;
                    this.OnPropertyChanged("AutoOrderOffset");
                }
            }
        }

        /// <summary>
        /// Changing this does not update MarkingType. The register-mark variants of the type appear
        /// only after MarkingType is assigned again.
        /// </summary>
        public bool AdditionalRegisterMark
        {
            get { return m_boAdditionalRegisterMark; }
            set
            {
                if (m_boAdditionalRegisterMark != value)
                {
                    m_boAdditionalRegisterMark = value;
                    this.OnPropertyChanged("AdditionalRegisterMark");
                }
            }
        }

        public bool RegisterMarkFrame
        {
            get { return m_boRegisterMarkFrame; }
            set
            {
                if (m_boRegisterMarkFrame != value)
                {
                    m_boRegisterMarkFrame = value;
                    this.OnPropertyChanged("RegisterMarkFrame");
                }
            }
        }

        public bool InvertMarking
        {
            get { return m_boInvertMarking; }
            set
            {
                if (m_boInvertMarking != value)
                {
                    m_boInvertMarking = value;
                    this.OnPropertyChanged("InvertMarking");
                }
            }
        }

        public int BindingIndex
        {
            get { return m_inBindingIndex; }
            set
            {
                if (m_inBindingIndex != value)
                {
                    m_inBindingIndex = value;
                    this.OnPropertyChanged("BindingIndex");
                }
            }
        }

        public int SeqNumber
        {
            get { return m_inSeqNumber; }
            set
            {
                if (m_inSeqNumber != value)
                {
                    m_inSeqNumber = value;
                    this.OnPropertyChanged("SeqNumber");
                }
            }
        }

        /// <summary>
        /// Like the other plain properties here, it stores the value without any range check, so
        /// zero or negative values are kept as given.
        /// </summary>
        public int NrOfScreens
        {
            get { return m_inNrOfScreens; }
            set
            {
                if (m_inNrOfScreens != value)
                {
                    m_inNrOfScreens = value;
                    this.OnPropertyChanged("NrOfScreens");
                }
            }
        }

        public double OffsetY
        {
            get { return m_dbOffsetY; }
            set
            {
                if (m_dbOffsetY != value)
                {
                    m_dbOffsetY = value;
                    this.OnPropertyChanged("OffsetY");
                }
            }
        }

        /// <summary>
        /// Because NaN != NaN is true, assigning NaN raises PropertyChanged every time, even when
        /// the field already holds NaN.
        /// </summary>
        public double StrokeWidth
        {
            get { return m_dbStrokeWidth; }
            set
            {
                if (m_dbStrokeWidth != value)
                {
                    m_dbStrokeWidth = value;
                    this.OnPropertyChanged("StrokeWidth");
                }
            }
        }
        #endregion

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler into a local before the null test, so that a subscriber removed in
        /// between cannot turn it into a null call. With no subscribers it does nothing.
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

        /// <summary>
        /// Calls to this method are dropped from callers compiled without the DEBUG symbol. For an
        /// unknown name it throws only when ThrowOnInvalidPropertyName is true; otherwise it
        /// returns without effect.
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

                if (this.ThrowOnInvalidPropertyName)
                    throw new System.Exception(msg);
                
            }
        }

        /// <summary>
        /// Defaults to false. A derived class can override it so that VerifyPropertyName throws.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
