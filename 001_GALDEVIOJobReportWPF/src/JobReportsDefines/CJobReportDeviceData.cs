/*
 * Holds the device settings of one job report as bindable properties, and raises PropertyChanged
 * whenever a setter stores a new value. Most properties compare the new value with the stored one,
 * store it and notify. OutputMode, MoveAfterOutput and MaskExposeMode also fill a matching display
 * text from the application resources, so one assignment can raise two notifications: first the
 * text's, then the mode's. The full constructor writes most fields with no notifications and sends
 * the three modes through their setters. VerifyPropertyName checks names against the object's
 * public properties in debug builds only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using CAMDeviceLib;
using CAMInterOpLib;
using _ETypeOfOutputDevice = CAMInterOpLib._ETypeOfOutputDevice;


namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// An instance from the parameterless constructor keeps the starting values: job id -1, output
    /// mode Both, an empty DeviceGraph list, PowerOnAt empty, and the three mode texts null.
    /// </summary>
    public class CJobReportDeviceData : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays -1 unless the full constructor writes it; no property in this class reads or sets
        /// it.
        /// </summary>
        private int m_inJobId = -1;
        /// <summary>
        /// Because this starts at Both, assigning Both through OutputMode before any other mode
        /// returns early and leaves OutputModeString null.
        /// </summary>
        private _ETypeOfOutputDevice m_eOutputMode = _ETypeOfOutputDevice.TypeOfOutputDevice_Both;
        uint m_uiRetainer;
        double m_dbRetainerSizeLeft;
        double m_dbRetainerSizeRight;
        double m_dbCircum;
        double m_dbWidth;
        bool m_boTestOutput;
        bool m_boFastAdvance;
        bool m_boBlowUpSleeve;
        bool m_boPowerOffAfter;
        _EMoveAfterOutput m_eMoveAfterOutput;
        double m_dbMoveAfterAngravePos;
        /// <summary>
        /// Starts as an empty string, unlike the three mode texts, so PowerOnAt reads "" rather
        /// than null until it is set.
        /// </summary>
        string m_strPowerOnAt = "";

        double m_dbMoveHeadThickness;
        double m_dbMoveHeadCircum;
        /// <summary>
        /// Created empty so DeviceGraph is not null for an object from the parameterless
        /// constructor; the full constructor replaces it with a copy of its array.
        /// </summary>
        List<int> m_DeviceGraph = new List<int>();

        _EMaskExposeMode m_eMaskExposeMode;

        /// <summary>
        /// Written by the OutputMode setter for Endless and Finite only, or directly through
        /// OutputModeString; null until one of those runs.
        /// </summary>
        string m_strOutputModeString;
        /// <summary>
        /// While this is null, the MoveAfterOutput setter runs its mapping even for an unchanged
        /// mode. That is how the constructor gets a text for a mode equal to the field's default.
        /// </summary>
        string m_strMoveAfterOutputString;
        bool m_boHasUVExposerOption;
        bool m_boHasPulsExtentionOption;

        /// <summary>
        /// Plays the same part for MaskExposeMode that the MoveAfterOutput text plays for
        /// MoveAfterOutput: while it is null, the setter runs its mapping even for an unchanged
        /// mode.
        /// </summary>
        string m_strMaskExposeModeString;

        public CJobReportDeviceData(){}
        /// <summary>
        /// Fields are written directly here, except OutputMode, MoveAfterOutput and
        /// MaskExposeMode, which go through their setters so that their texts follow the given
        /// values.
        /// </summary>
        public CJobReportDeviceData( int u_inJobId , _ETypeOfOutputDevice u_eOutputMode , 
                                     uint u_uiRetainer , double u_dbRetainerSizeLeft , double u_dbRetainerSizeRight ,
                                     double u_dbCircum , double u_dbWidth, 
                                     bool u_boTestOutput, bool u_boFastAdvance, bool u_boBlowUpSleeve , bool u_boPowerOffAfter ,
                                     _EMoveAfterOutput u_eMoveAfterOutput , double u_dbMoveAfterAngravePos , string u_strPowerOnAt ,
                                     double u_dbMoveHeadThickness , double u_dbMoveHeadCircum , int[] u_DeviceGraph ,
                                     _EMaskExposeMode u_eMaskExposeMode ,
                                     bool u_boHasUVExposerOption , bool u_boHasPulsExtentionOption)
        {
            m_inJobId = u_inJobId;
            // Goes through the setter so OutputModeString is filled. The notifications it raises
            // find no handler, because nothing can subscribe before the constructor returns.
            OutputMode = u_eOutputMode;
            m_uiRetainer =  u_uiRetainer;
            m_dbRetainerSizeLeft = u_dbRetainerSizeLeft;
            m_dbRetainerSizeRight = u_dbRetainerSizeRight;
            m_dbCircum = u_dbCircum;
            m_dbWidth = u_dbWidth;
            m_boTestOutput = u_boTestOutput;
            m_boFastAdvance = u_boFastAdvance;
            m_boBlowUpSleeve = u_boBlowUpSleeve;
            m_boPowerOffAfter = u_boPowerOffAfter;
            // m_strMoveAfterOutputString is still null here, so the setter always runs its
            // mapping, even when the value equals the field's default.
            MoveAfterOutput = u_eMoveAfterOutput;
            m_dbMoveAfterAngravePos = u_dbMoveAfterAngravePos;
            m_strPowerOnAt = u_strPowerOnAt;

            m_dbMoveHeadThickness = u_dbMoveHeadThickness;
            m_dbMoveHeadCircum = u_dbMoveHeadCircum;
            // new List<int> copies the array, so later changes to the caller's array do not reach
            // DeviceGraph. A null array makes this constructor throw ArgumentNullException.
            m_DeviceGraph = new List<int>(u_DeviceGraph);

            // As with MoveAfterOutput, the null text forces the mapping. A value outside the three
            // handled modes leaves the text null.
            MaskExposeMode = u_eMaskExposeMode;

            m_boHasUVExposerOption = u_boHasUVExposerOption;
            m_boHasPulsExtentionOption = u_boHasPulsExtentionOption;
        }
        #region public properties
        public _ETypeOfOutputDevice OutputMode
        {
            get { return m_eOutputMode; }
            set
            {
                // Assigning the mode that is already stored returns early.
                if (m_eOutputMode != value)
                {
                    m_eOutputMode = value;
                    // Only Endless and Finite get a text here. For Both or any other value,
                    // OutputModeString keeps its previous content, which may be null.
                    if (m_eOutputMode == _ETypeOfOutputDevice.TypeOfOutputDevice_Endless)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputDevice_Endless;
                    }
                    if (m_eOutputMode == _ETypeOfOutputDevice.TypeOfOutputDevice_Finite)
                    {
                        OutputModeString = Properties.Resources.EnumString_OutputDevice_Finite;
                    }
                    // Raised after OutputModeString's own notification, so a listener reacting to
                    // OutputMode already sees the new text.
                    OnPropertyChanged("OutputMode");
                }
            }
        }
        public string OutputModeString
        {
            get { return m_strOutputModeString; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance raises nothing.
                if (m_strOutputModeString != value)
                {
                    m_strOutputModeString = value;
                    OnPropertyChanged("OutputModeString");
                }
            }
        }
        /// <summary>
        /// Like the other plain properties below, this one stores and notifies only when the value
        /// differs; no range or sign check is made.
        /// </summary>
        public uint Retainer
        {
            get { return m_uiRetainer; }
            set
            {
                if (m_uiRetainer != value)
                {
                    m_uiRetainer = value;
                    OnPropertyChanged("Retainer");
                }
            }
        }
        public double RetainerSizeLeft
        {
            get { return m_dbRetainerSizeLeft; }
            set
            {
                // For doubles, != is true when either side is NaN. Assigning NaN therefore raises
                // RetainerSizeLeft every time, even over an earlier NaN.
                if (m_dbRetainerSizeLeft != value)
                {
                    m_dbRetainerSizeLeft = value;
                    OnPropertyChanged("RetainerSizeLeft");
                }
            }
        }
        public double RetainerSizeRight
        {
            get { return m_dbRetainerSizeRight; }
            set
            {
                if (m_dbRetainerSizeRight != value)
                {
                    m_dbRetainerSizeRight = value;
                    OnPropertyChanged("RetainerSizeRight");
                }
            }
        }
        public double Circum
        {
            get { return m_dbCircum; }
            set
            {
                if (m_dbCircum != value)
                {
                    m_dbCircum = value;
                    OnPropertyChanged("Circum");
                }
            }
        }
        public double Width
        {
            get { return m_dbWidth; }
            set
            {
                if (m_dbWidth != value)
                {
                    m_dbWidth = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        public bool TestOutput
        {
            get { return m_boTestOutput; }
            set
            {
                if (m_boTestOutput != value)
                {
                    m_boTestOutput = value;
                    OnPropertyChanged("TestOutput");
                }
            }
        }
        public bool FastAdvance
        {
            get { return m_boFastAdvance; }
            set
            {
                if (m_boFastAdvance != value)
                {
                    m_boFastAdvance = value;
                    OnPropertyChanged("FastAdvance");
                }
            }
        }
        public bool BlowUpSleeve
        {
            get { return m_boBlowUpSleeve;  }
            set
            {
                if (m_boBlowUpSleeve != value)
                {
                    m_boBlowUpSleeve = value;
                    OnPropertyChanged("BlowUpSleeve");
                }
            }
        }
        public bool PowerOffAfter
        {
            get { return m_boPowerOffAfter; }
            set
            {
                if (m_boPowerOffAfter != value)
                {
                    m_boPowerOffAfter = value;
                    OnPropertyChanged("PowerOffAfter");
                }
            }
        }
        public _EMoveAfterOutput MoveAfterOutput
        {
            get { return m_eMoveAfterOutput; }
            set
            {
                // The null check makes the first assignment always fill the text; after that,
                // assigning the stored mode again returns early.
                if ((m_eMoveAfterOutput != value)|| (m_strMoveAfterOutputString==null))
                {
                    m_eMoveAfterOutput = value;
                    // Each listed mode maps to its own resource text, and any unlisted value falls
                    // back to the NoMovement text, so every value gets some text.
                    if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_NoMovement)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_NoMovement;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Home)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Home;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Front)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Front;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenStart)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenStart;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenCenter)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenCenter;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenEnd)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenEnd;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Position)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Position;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Left)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Left;
                    else if (m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Right)
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Right;
                    else
                        MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_NoMovement;
                    // Raised after MoveAfterOutputString's notification, the same order OutputMode
                    // uses.
                    OnPropertyChanged("MoveAfterOutput");
                }
            }
        }
        public string MoveAfterOutputString
        {
            get { return m_strMoveAfterOutputString; }
            set
            {
                if (m_strMoveAfterOutputString != value)
                {
                    m_strMoveAfterOutputString = value;
                    OnPropertyChanged("MoveAfterOutputString");
                }
            }
        }
        public double MoveAfterAngravePos
        {
            get { return m_dbMoveAfterAngravePos; }
            set
            {
                if (m_dbMoveAfterAngravePos != value)
                {
                    m_dbMoveAfterAngravePos = value;
                    OnPropertyChanged("MoveAfterAngravePos");
                }
            }
        }
        /// <summary>
        /// Kept as given text; nothing here parses or checks its format.
        /// </summary>
        public string PowerOnAt
        {
            get { return m_strPowerOnAt; }
            set
            {
                if (m_strPowerOnAt != value)
                {
                    m_strPowerOnAt = value;
                    OnPropertyChanged("PowerOnAt");
                }
            }
        }
        public double MoveHeadThickness
        {
            get { return m_dbMoveHeadThickness; }
            set
            {
                if (m_dbMoveHeadThickness != value)
                {
                    m_dbMoveHeadThickness = value;
                    OnPropertyChanged("MoveHeadThickness");
                }
            }
        }
        public double MoveHeadCircum
        {
            get { return m_dbMoveHeadCircum; }
            set
            {
                if (m_dbMoveHeadCircum != value)
                {
                    m_dbMoveHeadCircum = value;
                    OnPropertyChanged("MoveHeadCircum");
                }
            }
        }
        public List<int> DeviceGraph
        {
            get { return m_DeviceGraph; }
            set
            {
                // Compares references, not contents. Passing back the same list after editing it
                // raises nothing, and edits made through the list the getter returns raise no
                // DeviceGraph notification either.
                if (m_DeviceGraph != value)
                {
                    m_DeviceGraph = value;
                    OnPropertyChanged("DeviceGraph");
                }
            }
        }
        public bool HasUVExposerOption
        {
            get { return m_boHasUVExposerOption; }
            set
            {
                if (m_boHasUVExposerOption != value)
                {
                    m_boHasUVExposerOption = value;
                    OnPropertyChanged("HasUVExposerOption");
                }
            }
        }
        public bool HasPulsExtentionOption
        {
            get { return m_boHasPulsExtentionOption; }
            set
            {
                if (m_boHasPulsExtentionOption != value)
                {
                    m_boHasPulsExtentionOption = value;
                    OnPropertyChanged("HasPulsExtentionOption");
                }
            }
        }
        public _EMaskExposeMode MaskExposeMode
        {
            get { return m_eMaskExposeMode; }
            set
            {
                // Same null-text rule as MoveAfterOutput, but with no fallback branch. A mode
                // outside the three handled ones keeps the old text. While that text is null,
                // every assignment, even of the same mode, runs this branch and raises
                // MaskExposeMode again.
                if ((m_eMaskExposeMode != value) || (m_strMaskExposeModeString == null))
                {
                    m_eMaskExposeMode = value;
                    if (m_eMaskExposeMode == _EMaskExposeMode.MaskExposeMode_ExposeOnly)
                        MaskExposeModeString = Properties.Resources.EnumString_MaskExposeMode_ExposeOnly;
                    else if (m_eMaskExposeMode == _EMaskExposeMode.MaskExposeMode_MaskAndExpose)
                        MaskExposeModeString = Properties.Resources.EnumString_MaskExposeMode_MaskExpose;
                    else if (m_eMaskExposeMode == _EMaskExposeMode.MaskExposeMode_MaskOnly)
                        MaskExposeModeString = Properties.Resources.EnumString_MaskExposeMode_MaskOnly;
                    // Raised after any MaskExposeModeString notification, so listeners to the mode
                    // see the new text first.
                    OnPropertyChanged("MaskExposeMode");
                }
            }
        }
        public string MaskExposeModeString
        {
            get { return m_strMaskExposeModeString; }
            set
            {
                if (m_strMaskExposeModeString != value)
                {
                    m_strMaskExposeModeString = value;
                    OnPropertyChanged("MaskExposeModeString");
                }
            }
        }
        #endregion // public properties

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot leave the call on a null delegate.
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
        /// Conditional("DEBUG") drops calls to this method unless the calling code is compiled with
        /// DEBUG defined. DebuggerStepThrough keeps the debugger from stepping into it.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // TypeDescriptor yields null for a name that is not a public property of this
                // instance, such as "Circumference" instead of "Circum". The message is used only
                // when throwing is enabled.
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Reads false unless a derived class overrides it, because this class never assigns it; an
        /// override returning true turns VerifyPropertyName's failed check into an exception.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
