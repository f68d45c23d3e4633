using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Drawing;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Threading;
using System.Windows.Threading;
using ArionInterOpTypesLib;

namespace GALDEVIO.Zaldavex.OutputWPF.TemplateInfo
{
    /// <summary>
    /// This class holds all information related to a job template.
    /// Multiple instances of this class can be used at the same time,
    /// derived from its JobType (Inlay, Laser, ...) satisfying the 
    /// job template filters. 
    /// </summary>
    public class JobTemplateInfo : CAMInterOpLib.ICreateJobInfoCB
    {
        /// <summary>
        /// Lets SetTemplateOverview re-queue itself on the UI dispatcher when it is called from
        /// another thread.
        /// </summary>
        private delegate void SetTemplateOverviewDelegate(Int64 u_Bitmap);

        /// <summary>
        /// A fresh wrapper replaces this on every ReadInfosFromArranger call. Until the first call
        /// it is null, so NrOfFiles and SetDataFromArranger would throw before then.
        /// </summary>
        public ArrangerInfoWrapper m_JobInfo;

        /// <summary>
        /// UI Thread.
        /// </summary>
        private readonly Dispatcher m_UIThreadDispatcher;

        /// <summary>
        /// Stores whether the user interface uses the dark theme or not.
        /// This needs to be known while converting the HBitmap of the template.
        /// Light theme: HBitmap gets displayed as is.
        /// Dark theme: Colors get inverted, HBitmap gets displayed inverted.
        /// </summary>
        private bool m_boIsDarkTheme;

        /// <summary>
        /// Filename of the template ("TemplateA.job").
        /// </summary>
        private string m_strTemplateFileName;

        /// <summary>
        /// Description of the template ("Template A").
        /// </summary>
        private string m_strTemplateDesc;

        /// <summary>
        /// Minimum width required when using this template.
        /// </summary>
        private double m_dbMinJobWidth;
        /// <summary>
        /// Minimum height required when using this template.
        /// </summary>
        private double m_dbMinJobHeight;

        /// <summary>
        /// Length of the engraving area for the currently loaded template.
        /// The engraving area length is the same as the cylinder length.
        /// </summary>
        private double m_dbCurrentScreenLength;

        /// <summary>
        /// Circumference of the engraving area for the currently loaded template.
        /// The engraving area circumference is the same as the cylinder circumference.
        /// </summary>
        private double m_dbCurrentCircumference;

        /// <summary>
        /// Length of the template overlay for the currently loaded template.
        /// </summary>
        private double m_dbScreenOffsetLeft;

        /// <summary>
        /// Length of the template overlay for the currently loaded template.
        /// </summary>
        private double m_dbScreenOffsetRight;

        /// <summary>
        /// BitmapSource of the template overview which is displayed in the UI form canvas.
        /// </summary>
        private BitmapSource m_TemplatePicture;

        /// <summary>
        /// GDI bitmaps are not freed by the garbage collector. Every HBITMAP this class receives or
        /// creates must go through DeleteObject exactly once.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Used for ToString() and equality to distinguish templates from on another.
        /// Value is "unset" until it is set.
        /// </summary>
        private int m_inTemplateIndex = -1;

        /// <summary>
        /// Constructs a new object containing information about a
        /// new job template.
        /// </summary>
        /// <param name="u_UIThreadDispatcher">UIThread.</param>
        /// <param name="u_boIsDarkTheme">UI Color scheme.</param>
        public JobTemplateInfo(bool u_boIsDarkTheme, Dispatcher u_UIThreadDispatcher = null)
        {
            // Without an explicit dispatcher, the constructing thread's dispatcher is used. In
            // that case the object must be built on the UI thread so the overview picture is
            // created there.
            if (u_UIThreadDispatcher == null) m_UIThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            else m_UIThreadDispatcher = u_UIThreadDispatcher;
            // The theme is fixed for the object's lifetime. Switching themes later does not
            // re-invert a picture that is already set.
            m_boIsDarkTheme = u_boIsDarkTheme;
        }

        /// <summary>
        /// Reads information from the arranger.
        /// </summary>
        /// <param name="u_strJobTemplateName">
        /// Job template to open. The name is different depending on the job type.
        /// </param>
        /// <param name="u_pArranger">The arranger object.</param>
        /// <returns>true: successful, false: fail</returns>
        public bool ReadInfosFromArranger(string u_strJobTemplateName, CAMInterOpLib.IArranger u_pArranger)
        {
            /// Initialize the metas for the template.
            m_JobInfo = new ArrangerInfoWrapper();

            // The arranger sets this to zero on failure and to non-zero on success.
            sbyte success;

            // This object is passed as the ICreateJobInfoCB callback. m_JobInfo must be created
            // before this call so the arranger's callbacks fill the new, empty wrapper.
            u_pArranger.OpenJobForWizzard(
                u_strJobTemplateName,
                null,
                this, // instance of this class
                out m_strTemplateDesc,
                out success,
                out m_dbMinJobWidth,
                out m_dbMinJobHeight
            );

            // On failure, the description and minimum sizes from the out parameters and the new
            // m_JobInfo are kept. Only the file name keeps its previous value, which is null on a
            // new object.
            if (success == 0)
            {
                /// If no template has been loaded, we cannot provide any wizard steps.
                /// So exit.
                return false;
            }

            /// Set template file name in case of success.
            m_strTemplateFileName = u_strJobTemplateName;

            return true;
        }

        /// <summary>
        /// Gets the job template's file name.
        /// </summary>
        public string TemplateFileName
        {
            get { return m_strTemplateFileName; }
        }

        /// <summary>
        /// Gets the job template's description.
        /// </summary>
        public string TemplateDescription
        {
            get { return m_strTemplateDesc; }
        }

        /// <summary>
        /// Gets/Sets the job template's index for sorting.
        /// </summary>
        public int TemplateIndex
        {
            // Stays -1 until a caller assigns an index.
            get { return m_inTemplateIndex; }
            set { m_inTemplateIndex = value; }
        }

        /// <summary>
        /// Gets the minimum width this job template requires to be used.
        /// If the engraving area is smaller than the minimum engraving
        /// area, this template cannot be used.
        /// </summary>
        public double MinJobWidth
        {
            get { return this.m_dbMinJobWidth; }
        }

        /// <summary>
        /// Gets the minimum height this job template requires to be used.
        /// If the engraving area is smaller than the minimum engraving
        /// area, this template cannot be used.
        /// </summary>
        public double MinJobHeight
        {
            get { return this.m_dbMinJobHeight; }
        }

        /// <summary>
        /// Gets/Sets the length of the cylinder which the engraving area
        /// is using currently.
        /// </summary>
        public double CurrentScreenLength
        {
            get { return this.m_dbCurrentScreenLength; }
            set { this.m_dbCurrentScreenLength = value; }
        }

        /// <summary>
        /// Gets/Sets the circumference of the cylinder which the engraving
        /// area is using currently.
        /// </summary>
        public double CurrentCircumference
        {
            get { return this.m_dbCurrentCircumference; }
            set { this.m_dbCurrentCircumference = value; }
        }

        /// <summary>
        /// Gets/Sets the length of the template overlay.
        /// </summary>
        public double ScreenOffsetLeft
        {
            get { return this.m_dbScreenOffsetLeft; }
            set { this.m_dbScreenOffsetLeft = value; }
        }

        /// <summary>
        /// Gets/Sets the length of the template overlay.
        /// </summary>
        public double ScreenOffsetRight
        {
            get { return this.m_dbScreenOffsetRight; }
            set { this.m_dbScreenOffsetRight = value; }
        }

        /// <summary>
        /// Gets <code>Visibility.Visible</code>, when the template is valid to be
        /// used in the engraving area.
        /// Gets <code>Visibility.Collapsed</code>, when the template is not valid
        /// to be used in the engraving area.
        /// A template is valid if the minimum engraving area length AND the minimum
        /// engraving area circumference are met.
        /// </summary>
        public Visibility IsTemplateValid
        {
            get
            {
                // The usable width is the screen length minus both offsets. For example, length
                // 1000 with offsets 50 and 30 leaves 920, so MinJobWidth 900 is Visible and 950 is
                // Collapsed. The height is compared against the full circumference. Equality
                // counts as valid on both axes.
                return
                    (
                        // if the minimum engraving area is smaller than the current,
                        // the template is valid
                        (this.MinJobWidth <= (this.CurrentScreenLength - this.ScreenOffsetLeft - this.ScreenOffsetRight)) &&
                        (this.MinJobHeight <= this.CurrentCircumference)
                    )
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets the number of files in this template, for which the
        /// properties can be changed.
        /// </summary>
        public int NrOfFiles
        {
            get
            {
                // Throws before ReadInfosFromArranger has created m_JobInfo.
                return m_JobInfo.NrOfArrangerInfos;
            }
        }

        /// <summary>
        /// Gets the template overview as a BitmapSource, which is easier to display
        /// in WPF and doesn't need to be converted at the moment it gets rendered.
        /// </summary>
        public BitmapSource Picture
        {
            get
            {
                // Null until SetTemplateOverview has run on the UI thread. When it was queued
                // through BeginInvoke, it can still be null right after the arranger call returns.
                return (m_TemplatePicture);
            }
        }

        /// <summary>
        /// Sorts arranger infos from left to right.
        /// </summary>
        /// <param name="i1">The first file.</param>
        /// <param name="i2">The second file.</param>
        /// <returns>1 if the first file is after the second, -1 if it is before. Else 0</returns>
        private static int SortArrangerInfos(SingleArrangerInfo i1, SingleArrangerInfo i2)
        {
            // Only the left edge is compared. Files with the same Left compare equal, and
            // List.Sort is not stable, so their relative order is not guaranteed.
            if (i1.BitmapRect.Left < i2.BitmapRect.Left)
            {
                return -1;
            }
            else if (i1.BitmapRect.Left > i2.BitmapRect.Left)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets the UI picture overview of the template as HBitmap
        /// which then gets converted to a C#-Bitmap and goes through 
        /// a color correction which considers whether we are running
        /// UI in dark-theme or not.
        /// </summary>
        /// <param name="u_Bitmap">The HBitmap handle.</param>
        public void SetTemplateOverview(System.Int64 u_Bitmap)
        {
            try
            {
                // BeginInvoke is asynchronous. This call returns at once and the picture is set
                // later on the UI thread.
                if (m_UIThreadDispatcher.Thread != Thread.CurrentThread)
                {
                    /* Call SetTemplateOverview (this method!) on the UI-Thread. */
                    m_UIThreadDispatcher.BeginInvoke(
                        new SetTemplateOverviewDelegate(SetTemplateOverview), new object[] { u_Bitmap });
                    // Returning here skips the inner finally. The HBITMAP stays valid for the
                    // queued call, which deletes it, so the handle is freed only once.
                    return;
                }
                else
                {
                    // Once on the UI thread, this method owns the incoming HBITMAP. The finally
                    // deletes it in both theme branches, even if the conversion throws, so callers
                    // must not use or delete it afterwards.
                    try
                    {
                        if (m_boIsDarkTheme)
                        {
                            /* Invert colors because the template chooser uses a dark theme */
                            System.Drawing.Bitmap bmp = System.Drawing.Image.FromHbitmap(new IntPtr(u_Bitmap));
                            // Every pixel costs one GetPixel and one SetPixel, so the time grows
                            // with width × height. Alpha is kept and each channel becomes 255
                            // minus its value. For example, (A 255, R 255, G 200, B 0) becomes
                            // (255, 0, 55, 255).
                            for (int i = 0; i <= bmp.Height - 1; i++)
                            {
                                for (int j = 0; j <= bmp.Width - 1; j++)
                                {
                                    System.Drawing.Color inv = bmp.GetPixel(j, i);
                                    inv = System.Drawing.Color.FromArgb(inv.A, 255 - inv.R, 255 - inv.G, 255 - inv.B);
                                    bmp.SetPixel(j, i, inv);
                                }
                            }

                            // GetHbitmap creates a second GDI handle owned by this code. It is
                            // deleted in the finally below, together with the managed bitmap,
                            // whether or not the conversion succeeds.
                            IntPtr hInvertedBitmap = bmp.GetHbitmap();
                            try
                            {
                                // Int32Rect.Empty takes the whole bitmap, and FromEmptyOptions
                                // keeps its original size.
                                m_TemplatePicture = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                    hInvertedBitmap,
                                    IntPtr.Zero,
                                    Int32Rect.Empty,
                                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            finally
                            {
                                /* Release the inverted copy */
                                DeleteObject(hInvertedBitmap);
                                bmp.Dispose();
                            }
                        }
                        else
                        {
                            /* Nothing to invert since the template chooser uses a light theme */
                            this.m_TemplatePicture = null;
                            // The field was cleared first. If this conversion throws, the picture
                            // is null rather than the previous template's.
                            this.m_TemplatePicture = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                new IntPtr(u_Bitmap),
                                IntPtr.Zero,
                                Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                    }
                    finally
                    {
                        /* Delete GDI object we don't need anymore */
                        DeleteObject(new IntPtr(u_Bitmap));
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Errors are shown to the user and not rethrown. The arranger never sees a failure
                // from this callback.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }
        }

        /// <summary>
        /// Sets the data from the given arranger objects. Some data is calculated
        /// for the UI including picture offsets and object sizes.
        /// </summary>
        /// <param name="u_uiArrangerInfoObjNr">The arranger info object number.</param>
        /// <param name="u_CreateJobStruct">The data object for the UI.</param>
        public void SetDataFromArranger(UInt32 u_uiArrangerInfoObjNr, ref CAMInterOpLib._SimpleCreateJobParamsFromArranger u_CreateJobStruct)
        {
            /* Object to hold information about one SmartTemplate file */
            SingleArrangerInfo singleArrangerInfo = new SingleArrangerInfo();

            // Precondition: m_JobInfo must already exist. The object number is stored because the
            // list is re-sorted by left edge after every add, so a list index is not the
            // arranger's object number.
            singleArrangerInfo.ArrangerInfoObjNr = u_uiArrangerInfoObjNr;

            // The interop struct carries booleans as integers, and any non-zero value counts as
            // true.
            if (u_CreateJobStruct.boIsMarkingObj != 0)
            {
                singleArrangerInfo.MarkingObj_IsValid = true;
            }
            else
            {
                singleArrangerInfo.MarkingObj_IsValid = false;
            }

            if (u_CreateJobStruct.boIsTextObj != 0)
            {
                singleArrangerInfo.TextObject_IsValid = true;
            }
            else
            {
                singleArrangerInfo.TextObject_IsValid = false;
            }

            //then the coordinates for the bitmap
            singleArrangerInfo.BitmapRect.Left = u_CreateJobStruct.inBitmapPosLeft;
            singleArrangerInfo.BitmapRect.Right = u_CreateJobStruct.inBitmapPosRight;
            singleArrangerInfo.BitmapRect.Top = u_CreateJobStruct.inBitmapPosTop;
            singleArrangerInfo.BitmapRect.Bottom = u_CreateJobStruct.inBitmapPosBottom;

            singleArrangerInfo.TextObj_Text = u_CreateJobStruct.bstrTextObjText;
            singleArrangerInfo.TextObj_InvertText = u_CreateJobStruct.boInvertTextOfTextObj != 0;
            singleArrangerInfo.MarkingObjParams = u_CreateJobStruct.StructMarkingParams;
            singleArrangerInfo.InlayObjParams = u_CreateJobStruct.StructInlayObjParams;
            singleArrangerInfo.InlayText = u_CreateJobStruct.bstrInlayText;
            // At most one of these five flags is true. All five stay false if eObjAlignment holds
            // a value other than the ones listed.
            singleArrangerInfo.IsStretched = (u_CreateJobStruct.eObjAlignment == CAMInterOpLib._ESmartTemplateObjAlignment.SmartAlign_Stretch) ? true : false;
            singleArrangerInfo.IsCentered = (u_CreateJobStruct.eObjAlignment == CAMInterOpLib._ESmartTemplateObjAlignment.SmartAlign_Center) ? true : false;
            singleArrangerInfo.IsLeftAligned = (u_CreateJobStruct.eObjAlignment == CAMInterOpLib._ESmartTemplateObjAlignment.SmartAlign_Left) ? true : false;
            singleArrangerInfo.IsRightAligned = (u_CreateJobStruct.eObjAlignment == CAMInterOpLib._ESmartTemplateObjAlignment.SmartAlign_Right) ? true : false;
            singleArrangerInfo.IsNotAligned = (u_CreateJobStruct.eObjAlignment == CAMInterOpLib._ESmartTemplateObjAlignment.SmartAlign_None) ? true : false;

            singleArrangerInfo.EngravingStartX = u_CreateJobStruct.dbStartX;
            singleArrangerInfo.EngravingStartY = u_CreateJobStruct.dbStartY;
            singleArrangerInfo.EngravingWidth = u_CreateJobStruct.dbOutputWidth;
            singleArrangerInfo.EngravingHeight = u_CreateJobStruct.dbOutputHeight;

            singleArrangerInfo.RepeatsInCircumference = u_CreateJobStruct.StructModifyDataParams.uiNrOfRepeats;

            singleArrangerInfo.DeviceType = u_CreateJobStruct.eDeviceType;
            singleArrangerInfo.MultiOutputPasses = u_CreateJobStruct.StructModifyDataParams.uiEngravingSteps;
            singleArrangerInfo.OutputSpeedMPS = u_CreateJobStruct.StructModifyDataParams.dbOutputSpeedMPS;
            singleArrangerInfo.OutputPower = u_CreateJobStruct.StructModifyDataParams.dbOutputPower;
            // This is the inverse of boReferenceBeforeOutput. Referencing before output means the
            // run is not in test mode.
            singleArrangerInfo.TestOutputMode =
                !System.Convert.ToBoolean(u_CreateJobStruct.StructModifyDataParams.boReferenceBeforeOutput);
            singleArrangerInfo.InflatePrintForm = System.Convert.ToBoolean(u_CreateJobStruct.StructModifyDataParams.boBlowUpScreen);

            singleArrangerInfo.FixedFilePath = u_CreateJobStruct.bstrFixedObjFileName;
            singleArrangerInfo.FixedScreenName = u_CreateJobStruct.bstrFixedObjScreenName;

            /* Add the file to this template's file bag */
            m_JobInfo.SingleArrangerInfo.Add(singleArrangerInfo);

            /* Sort arranger infos by position (left to right) so they match their counterpart on the UI canvas */
            m_JobInfo.SingleArrangerInfo.Sort(SortArrangerInfos);
        }
    }

    /// <summary>
    /// Holds all files in a specific template.
    /// </summary>
    public class ArrangerInfoWrapper
    {
        /// <summary>
        /// Kept in left-to-right order by SetDataFromArranger. NrOfArrangerInfos counts this list.
        /// </summary>
        public List<SingleArrangerInfo> SingleArrangerInfo;

        /// <summary>
        /// Constructs a new wrapper.
        /// </summary>
        public ArrangerInfoWrapper()
        {
            this.SingleArrangerInfo = new List<SingleArrangerInfo>();
        }

        /// <summary>
        /// Gets the number of arranger infos.
        /// </summary>
        public int NrOfArrangerInfos
        {
            get { return SingleArrangerInfo.Count; }
        }
    }

    /// <summary>
    /// Holds all information about a file in a specific template where
    /// the arranger object is not NULL. Contains alignment, source file
    /// information, ...
    /// </summary>
    public class SingleArrangerInfo
    {
        /// <summary>
        /// Constructs a new single arranger info.
        /// </summary>
        public SingleArrangerInfo()
        {
            // Created here so SetDataFromArranger can assign the four coordinates without a null
            // check.
            this.BitmapRect = new Positions();
        }

        /// <summary>
        /// Gets/Sets the arranger object number.
        /// </summary>
        public uint ArrangerInfoObjNr
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the bitmap rect holding the left, top, right and bottom offsets
        /// of the icon belonging to this file.
        /// </summary>
        public Positions BitmapRect
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether this file uses a marking object or not.
        /// </summary>
        public bool MarkingObj_IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether this file uses a text object or not.
        /// </summary>
        public bool TextObject_IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the text of the text object this file is using, if any.
        /// </summary>
        public string TextObj_Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the text of the text object should be inverted.
        /// </summary>
        public bool TextObj_InvertText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the marking object parameters of this file.
        /// </summary>
        public CAMInterOpLib._MarkingObjectParamStruct MarkingObjParams
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the inlay object parameters of this file.
        /// </summary>
        public CAMInterOpLib._StructInlayObjectParams InlayObjParams
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the text of the inlay object.
        /// </summary>
        public string InlayText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the source file should be stretched.
        /// </summary>
        public bool IsStretched
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the source file should be centered.
        /// </summary>
        public bool IsCentered
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the source file should be left aligned.
        /// </summary>
        public bool IsLeftAligned
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the source file should be right aligned.
        /// </summary>
        public bool IsRightAligned
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the source file should not be aligned.
        /// </summary>
        public bool IsNotAligned
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the X-Position of the source file.
        /// </summary>
        public double EngravingStartX
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the Y-Position of the source file.
        /// </summary>
        public double EngravingStartY
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the width of the source file.
        /// </summary>
        public double EngravingWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the height of the source file.
        /// </summary>
        public double EngravingHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the device type of the source file.
        /// </summary>
        public CAMInterOpLib._ETypeOfOutputDevice DeviceType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the path of the fixed file if any.
        /// </summary>
        public string FixedFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the screen name of the fixed file if any.
        /// </summary>
        public string FixedScreenName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the output speed for the file in meter per second.
        /// </summary>
        public double OutputSpeedMPS
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the power for the file.
        /// </summary>
        public double OutputPower
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the multi output passes for the file.
        /// </summary>
        public uint MultiOutputPasses
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the output process should run in
        /// test mode. Only currently used for Sizing.
        /// </summary>
        public bool TestOutputMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets whether the screen that is to be used on
        /// this machine, should be inflated before printing.
        /// Only currently used for Sizing.
        /// </summary>
        public bool InflatePrintForm
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the repeats in circumference for the file.
        /// </summary>
        public uint RepeatsInCircumference
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds the left, top, right and bottom
    /// coordinates of an icon in a template
    /// in the UI.
    /// </summary>
    public class Positions
    {
        /// <summary>
        /// Left is the sort key that orders a template's files from left to right.
        /// </summary>
        public int Left
        {
            get;
            set;
        }

        public int Top
        {
            get;
            set;
        }

        public int Right
        {
            get;
            set;
        }

        public int Bottom
        {
            get;
            set;
        }
    }
}
