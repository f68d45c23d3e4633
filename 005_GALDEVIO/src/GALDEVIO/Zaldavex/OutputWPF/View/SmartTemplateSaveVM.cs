/*
 * Builds the save-as-template view of the current job: each engravable object of the arranger is
 * scaled into a 500 by 300 template area and wrapped in a StructSmartTemplateObjInfo, which
 * renders its own preview through the arranger interface. When the user changes an entry's stretch
 * mode, preview size or fixed-file flag, the entry re-renders and calls back into
 * SmartTemplateSaveVM through SmartTemplateHelperCB, passing the old value. The view model then
 * checks the change against its neighbours in ObjectList and reverts or clamps it. To correct a
 * value without calling back again, it uses the setters ending in "Only" or the plain Alignment
 * setter. Idx must equal an entry's position in ObjectList, because the callbacks index the list
 * with it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.OutputWPF.Resources;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public class SmartTemplateSaveVM : ViewModelBase, SmartTemplateHelperCB
    {
        //-------------------------------------------------------------------------
        public SmartTemplateSaveVM(string u_strDeviceName, bool boIsEndless, uint u_uiIndustrySectorType, string u_strDongleID,
                                   double u_dbJobStartX, double u_dbJobStartY, double u_dbJobWidth, double u_dbJobHeight, ArrangerVM u_ArrangerVM)
        {
            // The job rectangle is kept so that object positions can be made relative to the job
            // origin and scaled.
            m_ArrangerVM = u_ArrangerVM;
            m_boIsEndless = boIsEndless;
            m_dbJobStartX = u_dbJobStartX;
            m_dbJobStartY = u_dbJobStartY;
            m_dbJobWidth = u_dbJobWidth;
            m_dbJobHeight = u_dbJobHeight;

            // DeviceSelector and CustomerID start at -1 in their fields, so assigning 0 here
            // changes the value and raises PropertyChanged.
            CurrentDeviceName = u_strDeviceName;
            DeviceSelector = 0;

            AllowedIndustrySectors = u_uiIndustrySectorType;
            // Sector 0 is chosen when bit 1 of the allowed mask is set, otherwise sector 1.
            if (IsTextileAllowed)
                IndustrySector = (uint)0;
            else
                IndustrySector = 1;

            CurrentDongleCustomerInfo = u_strDongleID;
            CustomerID = 0;

            // Separate X and Y factors stretch the job to fill the whole template area, e.g. a
            // 1000 by 600 job gives 0.5 on both axes.
            double dbXScalingFactor = (MAXTEMPLATEWIDTH / m_dbJobWidth);
            double dbYScalingFactor = (MAXTEMPLATEHEIGHT / m_dbJobHeight);
            // Counts entries in list order, so each object's Idx equals its position in
            // ObjectList, as the callbacks require.
            uint uiQueueIdx = 0;
            foreach (EngravableObjectViewRecord EOV in m_ArrangerVM.EngrObjList)
            {
                Rect ObjRect = new Rect();
                ObjRect.X = (int)((EOV.GetOutputParameter.StartX - m_dbJobStartX) * dbXScalingFactor);
                // Width is the truncated right edge minus the truncated left edge, so adjacent
                // objects meet without gaps; e.g. factor 0.5, StartX 200, job start 0, width 300:
                // X = 100, right edge (int)250, Width = 150.
                ObjRect.Width = (int)((EOV.GetOutputParameter.StartX - m_dbJobStartX + EOV.GetOutputParameter.Width) * dbXScalingFactor) - ObjRect.X;
                if (!m_boIsEndless)
                {
                    ObjRect.Y = (int)((EOV.GetOutputParameter.StartY - m_dbJobStartY) * dbYScalingFactor);
                    ObjRect.Height = (int)((EOV.GetOutputParameter.StartY - m_dbJobStartY + EOV.GetOutputParameter.Height) * dbYScalingFactor) - ObjRect.Y;
                }
                else
                {
                    // In endless mode only the horizontal layout is scaled and every object spans
                    // the full template height of 300.
                    ObjRect.Y = 0;
                    ObjRect.Height = MAXTEMPLATEHEIGHT;
                }
                // A text object is classified as text even if it is also marked; only objects that
                // are neither text nor marking become file objects.
                if (EOV.IsTextObject)
                    AddObject(EOV.ArrangerIdx, uiQueueIdx++, ESmartObjectType.SmartObj_Text, ObjectTypeToString(ESmartObjectType.SmartObj_Text, EOV.ObjectName), ObjRect);
                else if (EOV.IsMarkingObject)
                    AddObject(EOV.ArrangerIdx, uiQueueIdx++, ESmartObjectType.SmartObj_Pico, ObjectTypeToString(ESmartObjectType.SmartObj_Pico, EOV.ObjectName), ObjRect);
                else
                    AddObject(EOV.ArrangerIdx, uiQueueIdx++, ESmartObjectType.SmartObj_File, ObjectTypeToString(ESmartObjectType.SmartObj_File, EOV.ObjectName), ObjRect);
            }
        }
        
        #region Overrides from ViewModelBase

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion //Overrides from ViewModelBase

        #region TemplateHelperCallback
        /// <summary>
        /// Runs after the entry's StretchMode setter has already stored and rendered the new
        /// alignment; u_Var holds the previous alignment, boxed.
        /// </summary>
        public void StretchModeChanged(uint u_uiArrangerIndex, Object u_Var)
        {
            StructSmartTemplateObjInfo SmartTemplateInfo = GetSmartTemplateInfo(u_uiArrangerIndex);
            //if a template element has stretch mode changed ...
            uint uiIdx = SmartTemplateInfo.Idx;
            // The dynamic conversion unboxes the enum value passed as object by the StretchMode
            // setter.
            _ESmartTemplateObjAlignment eOldAlignment = (dynamic)u_Var;

            //... check if the settings conserve the clarity of the template
            _ESmartTemplateObjAlignment eNewAlignment = SmartTemplateInfo.Alignment;
            bool boLegalAlignment = true;
            // Only Right, Left and Center are checked; None, Stretch and any other alignment are
            // always accepted.
            switch (eNewAlignment)
            {
                case _ESmartTemplateObjAlignment.SmartAlign_Right:
                    // A right-aligned entry may not be directly followed by a left-aligned one.
                    if ((uiIdx < ObjectList.Count - 1) && (ObjectList[(int)uiIdx + 1].Alignment == _ESmartTemplateObjAlignment.SmartAlign_Left))
                        boLegalAlignment = false;
                    break;
                case _ESmartTemplateObjAlignment.SmartAlign_Left:
                    // A left-aligned entry may not directly follow a right-aligned one.
                    if ((uiIdx > 0) && (ObjectList[(int)uiIdx - 1].Alignment == _ESmartTemplateObjAlignment.SmartAlign_Right))
                        boLegalAlignment = false;
                    break;
                case _ESmartTemplateObjAlignment.SmartAlign_Center:
                    // At most one entry in the whole list may be centred, so any other centred
                    // entry rejects this one.
                    for (int i = 0; i < ObjectList.Count; i++)
                    {
                        if ((i != uiIdx) && (ObjectList[i].Alignment == _ESmartTemplateObjAlignment.SmartAlign_Center))
                        {
                            boLegalAlignment = false;
                            break;
                        }
                    }
                    break;
            }

            //if the new alignment is not allowed, restore the previous one
            if (!boLegalAlignment)
            {
                // The plain Alignment setter is used rather than StretchMode, so restoring the
                // value does not call back into this method again; ValidateOverview then
                // re-renders the preview at the old alignment.
                ObjectList[(int)uiIdx].Alignment = eOldAlignment;
                ObjectList[(int)uiIdx].ValidateOverview();
            }
        }

        /// <summary>
        /// Runs after the entry's PreviewSize setter has stored and rendered the new width; u_Var
        /// holds the old width as an int.
        /// </summary>
        public void PreviewSizeChanged(uint u_uiArrangerIndex, Object u_Var)
        {
            StructSmartTemplateObjInfo SmartTemplateInfo = GetSmartTemplateInfo(u_uiArrangerIndex);
            //if a template element changes its preview size ...
            uint uiIdx = SmartTemplateInfo.Idx;
            int inOldPreviewSize = (dynamic)u_Var;
            int inNewPreviewSize = SmartTemplateInfo.PreviewSize;
            int inDeltaSizes = inNewPreviewSize - inOldPreviewSize;
            int inXPosition = (int)SmartTemplateInfo.X;
            
            // With several entries, later entries are shifted along, so the limit is the
            // template's right edge rather than this entry's own end.
            if ((ObjectList.Count > 1))
            {
                //... and if  the settings end outside the template area, limit the enlargement.
                double dbXEndPosition = ObjectList[ObjectList.Count - 1].X;
                // The last entry's X plus its width gives the right edge before this change; if
                // the changed entry is itself the last, its Width already holds the new size, so
                // its old size is used instead.
                double dbObjectWidth = ((uiIdx < (ObjectList.Count - 1)) ? ObjectList[ObjectList.Count - 1].Width : inOldPreviewSize);
                if (((dbXEndPosition + dbObjectWidth + inDeltaSizes) > MAXTEMPLATEWIDTH))
                {
                    // The growth is cut to the space left; e.g. last entry X 400 and width 80
                    // (edge 480), old size 50, new 90: 520 > 500, so the new size becomes 500 -
                    // 480 + 50 = 70.
                    inNewPreviewSize = (int)(MAXTEMPLATEWIDTH - (dbXEndPosition + dbObjectWidth) + inOldPreviewSize);
                }

                // PreviewSizeOnly stores the width without calling back, which avoids re-entering
                // this method.
                SmartTemplateInfo.PreviewSizeOnly = inNewPreviewSize;
                SmartTemplateInfo.ValidateOverview();

                //if all is ok, adjust following objects
                int inXShiftDifference = inOldPreviewSize - inNewPreviewSize;
                // Only entries after the changed one move, since they are taken to lie to its
                // right in list order.
                for (int i = (int)uiIdx + 1; i < ObjectList.Count; i++)
                {
                    ObjectList[i].X -= inXShiftDifference;
                    ObjectList[i].ValidateOverview();
                }
            }
            else
            {
                //... and if  the settings end outside the template area, limit the enlargement.
                if ((inXPosition + inNewPreviewSize) > MAXTEMPLATEWIDTH)
                {
                    // With a single entry the size is limited so the entry ends at the template
                    // edge; e.g. X 100 and new size 450 give 400.
                    inNewPreviewSize = MAXTEMPLATEWIDTH - inXPosition;
                }

                SmartTemplateInfo.PreviewSizeOnly = inNewPreviewSize;
                SmartTemplateInfo.ValidateOverview();
            }
        }

        public void FixedFileChanged(uint u_uiArrangerIndex, Object u_Var)
        {
            StructSmartTemplateObjInfo SmartTemplateInfo = GetSmartTemplateInfo(u_uiArrangerIndex);

            //if a template element has fixed file changed ...
            int inOldFixedFileMode = (dynamic)u_Var;

            //... check if the settings make no sense
            if (!SmartTemplateInfo.IsFileObject && (SmartTemplateInfo.IsFixedFileObject != 0))
            {
                // This assignment calls back here once more, but the flag is then 0, so the second
                // call changes nothing.
                SmartTemplateInfo.IsFixedFileObject = 0;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns a new GDI+ bitmap owned by the caller, filled from WholePreview, which has to be
        /// set beforehand.
        /// </summary>
        public Bitmap GetBitmap()
        {
            Bitmap b = new Bitmap(WholePreview.PixelWidth, WholePreview.PixelHeight, PixelFormat.Format32bppPArgb);
            BitmapData bits = b.LockBits(new Rectangle(System.Drawing.Point.Empty, b.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole source into the locked bits; the buffer size is
            // rows times stride.
            this.WholePreview.CopyPixels(Int32Rect.Empty, bits.Scan0, bits.Height * bits.Stride, bits.Stride);
            b.UnlockBits(bits);
            return b;
        }

        public int DeviceSelector
        {
            get { return m_inDeviceSelector; }
            set
            {
                if (m_inDeviceSelector != value)
                {
                    m_inDeviceSelector = value;
                    OnPropertyChanged("DeviceSelector");
                }
            }
        }

        public string CurrentDeviceName
        {
            get { return m_strCurrentDeviceName; }
            set
            {
                if (m_strCurrentDeviceName != value)
                {
                    m_strCurrentDeviceName = value;
                    OnPropertyChanged("CurrentDeviceName");
                }
            }
        }

        /// <summary>
        /// Bit 1 of the mask allows textile and bit 2 allows graphical, so changing the mask also
        /// raises change events for both derived flags.
        /// </summary>
        public uint AllowedIndustrySectors
        {
            get { return m_uiAllowedIndustrySectors; }
            set
            {
                if (m_uiAllowedIndustrySectors != value)
                {
                    m_uiAllowedIndustrySectors = value;
                    OnPropertyChanged("AllowedIndustrySectors");
                    OnPropertyChanged("IsTextileAllowed");
                    OnPropertyChanged("IsGraphicalAllowed");
                }
            }
        }

        public Boolean IsTextileAllowed
        {
            get { return ((m_uiAllowedIndustrySectors & 1u) == 1u); }
        }

        public Boolean IsGraphicalAllowed
        {
            get { return ((m_uiAllowedIndustrySectors & 2u) == 2u); }
        }

        public uint IndustrySector
        {
            get { return m_uiIndustrySector; }
            set
            {
                if (m_uiIndustrySector != value)
                {
                    m_uiIndustrySector = value;
                    OnPropertyChanged("IndustrySector");
                }
            }
        }

        public int CustomerID
        {
            get { return m_inCustomerID; }
            set
            {
                if (m_inCustomerID != value)
                {
                    m_inCustomerID = value;
                    OnPropertyChanged("CustomerID");
                }
            }
        }

        public string CurrentDongleCustomerInfo
        {
            get { return m_strCurrentDongleCustomerInfo; }
            set
            {
                if (m_strCurrentDongleCustomerInfo != value)
                {
                    m_strCurrentDongleCustomerInfo = value;
                    OnPropertyChanged("CurrentDongleCustomerInfo");
                }
            }
        }

        public string DescriptionText
        {
            get { return m_strDescriptionText; }
            set
            {
                if (m_strDescriptionText != value)
                {
                    m_strDescriptionText = value;
                    OnPropertyChanged("DescriptionText");
                }
            }
        }

        public ObservableCollection<StructSmartTemplateObjInfo> ObjectList
        {
            get { return m_ObjectList; }
            set
            {
                if (m_ObjectList != value)
                {
                    m_ObjectList = value;
                    OnPropertyChanged("ObjectList");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this raises PropertyChanged even when the same item is set
        /// again.
        /// </summary>
        public StructSmartTemplateObjInfo SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Assigned from outside and read only by GetBitmap.
        /// </summary>
        public BitmapSource WholePreview { private get; set; }
        #endregion Properties

        #region private member- methods
        /// <summary>
        /// Places each new entry at the end of ObjectList with no alignment and no fixed-file flag,
        /// and renders its first preview at the scaled size.
        /// </summary>
        private void AddObject(uint u_uiArrangerIdx, uint u_uiIdx, ESmartObjectType u_eType, string u_strText, Rect u_BitmapRect)
        {
            StructSmartTemplateObjInfo SmartTemplateInfo = new StructSmartTemplateObjInfo(m_ArrangerVM, this);
            SmartTemplateInfo.ObjectType = u_eType;
            SmartTemplateInfo.Idx = u_uiIdx;
            SmartTemplateInfo.ArrangerIdx = u_uiArrangerIdx;
            SmartTemplateInfo.TextInfo = u_strText;
            SmartTemplateInfo.Alignment = _ESmartTemplateObjAlignment.SmartAlign_None;
            SmartTemplateInfo.BitmapRect = u_BitmapRect;
            // The "Only" setter stores the flag without calling back into the view model during
            // construction.
            SmartTemplateInfo.IsFixedFileObjectOnly = 0;
            SmartTemplateInfo.ValidateOverview();
            m_ObjectList.Add(SmartTemplateInfo);
        }

        /// <summary>
        /// Picks a display label from the resources; only text objects include their own text, and
        /// an unknown type gives an empty label.
        /// </summary>
        private string ObjectTypeToString(ESmartObjectType u_eType, string u_strText)
        {
            String strNewObjectName;
            switch (u_eType)
            {
                case ESmartObjectType.SmartObj_File:
                    strNewObjectName = Strings.IDS_FILEOBJ;
                    break;
                case ESmartObjectType.SmartObj_Text:
                    if (String.IsNullOrEmpty(u_strText))
                    {
                        strNewObjectName = Strings.IDS_TEXTOBJ_EMPTY;
                    }
                    else
                    {
                        strNewObjectName = String.Format(Strings.IDS_TEXTOBJ, u_strText);
                        // Long labels are cut to 25 characters and "..." is appended; e.g. a
                        // 30-character label becomes 28 characters.
                        if (strNewObjectName.Length > 25)
                        {
                            strNewObjectName = strNewObjectName.Substring(0, 25);
                            strNewObjectName += "...";
                        }
                    }
                    break;
                case ESmartObjectType.SmartObj_Pico:
                    strNewObjectName = Strings.IDS_MARKINGOBJ;
                    break;
                default:
                    strNewObjectName = "";
                    break;
            }
            
            return strNewObjectName;
        }

        /// <summary>
        /// Linear search by ArrangerIdx returning the first match, or null if no entry has that
        /// index.
        /// </summary>
        private StructSmartTemplateObjInfo GetSmartTemplateInfo(uint u_uiArrangerIndex)
        {
            foreach (StructSmartTemplateObjInfo SmartTemplateInfoCandidate in ObjectList)
            {
                if (SmartTemplateInfoCandidate.ArrangerIdx == u_uiArrangerIndex)
                    return SmartTemplateInfoCandidate;
            }
            return null;
        }
        #endregion

        #region private member-variables
        /// <summary>
        /// Starting at -1 makes the constructor's first assignment of 0 a change.
        /// </summary>
        private int m_inDeviceSelector = -1;
        private string m_strCurrentDeviceName = "";
        private uint m_uiAllowedIndustrySectors;
        private uint m_uiIndustrySector;
        private int m_inCustomerID = -1;
        private string m_strCurrentDongleCustomerInfo = "*";
        private string m_strDescriptionText = "";
        private ObservableCollection<StructSmartTemplateObjInfo> m_ObjectList = new ObservableCollection<StructSmartTemplateObjInfo>();
        private StructSmartTemplateObjInfo m_SelectedItem;

        private ArrangerVM m_ArrangerVM;
        private bool m_boIsEndless;
        
        private double m_dbJobStartX;
        private double m_dbJobStartY;
        private double m_dbJobWidth;
        private double m_dbJobHeight;

        /// <summary>
        /// Template area in the units used for BitmapRect, and so in the sizes passed to the
        /// preview renderer.
        /// </summary>
        private const int MAXTEMPLATEWIDTH = 500;
        private const int MAXTEMPLATEHEIGHT = 300;

        #endregion
    }

    //-------------------------------------------------------------------------
    public class StructSmartTemplateObjInfo : INotifyPropertyChanged
    {
        //-------------------------------------------------------------------------
        public StructSmartTemplateObjInfo(ArrangerVM u_ArrangerVM, SmartTemplateHelperCB u_SmartTemplateHelperCB)
        {
            // The callback may be null; every setter that uses it checks this first.
            m_ArrangerVM = u_ArrangerVM;
            m_SmartTemplateHelperCB = u_SmartTemplateHelperCB;
        }

        /// <summary>
        /// Position in the owning ObjectList; ArrangerIdx identifies the object for the renderer
        /// and for GetSmartTemplateInfo.
        /// </summary>
        public uint Idx { get; set; }
        public uint ArrangerIdx { get; set; }

        public ESmartObjectType ObjectType { get; set; }
        public Boolean IsFileObject
        {
            get
            {
                return (ObjectType == ESmartObjectType.SmartObj_File);
            }
        }

        public string TextInfo { get; set; }

        public _ESmartTemplateObjAlignment Alignment
        {
            get { return m_eAlignment; }
            set
            {
                // StretchMode is the int view of this value, so both change events are raised.
                m_eAlignment = value;
                OnPropertyChanged("Alignment");
                OnPropertyChanged("StretchMode");
            }
        }

        public int StretchMode
        {
            get { return (int)Alignment; }
            set
            {
                _ESmartTemplateObjAlignment eOldAlignment = Alignment;
                Alignment = (_ESmartTemplateObjAlignment)value;

                long hBitmap;
                // Only SmartAlign_Stretch asks the renderer to stretch the object to the given
                // size.
                sbyte sbStretchObject = Convert.ToSByte(Alignment == _ESmartTemplateObjAlignment.SmartAlign_Stretch);
                // Sizes are rounded to the nearest whole number with a minimum of 1, e.g. 0.4
                // gives 1 and 12.6 gives 13.
                m_ArrangerVM.ArrangerItf.RenderObjectOverviewToSize(ArrangerIdx, Math.Max((int)(Width + 0.5), 1), Math.Max((int)(Height + 0.5), 1), sbStretchObject, out hBitmap);
                ObjectPreview = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap((IntPtr)hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // The bitmap source keeps its own copy of the pixels, so the GDI handle returned
                // by the renderer is freed here.
                DeleteObject((IntPtr)hBitmap);

                // The callback comes after rendering and gets the old alignment so the view model
                // can restore it.
                if (m_SmartTemplateHelperCB != null)
                    m_SmartTemplateHelperCB.StretchModeChanged(ArrangerIdx, eOldAlignment);
            }
        }

        public BitmapSource ObjectPreview
        {
            get { return m_ObjectPreview; }
            set
            {
                m_ObjectPreview = value;
                OnPropertyChanged("ObjectPreview");
            }
        }

        public Rect BitmapRect
        {
            get { return m_rcBitmapRect; }
            // Replaces the rectangle without raising any change event.
            set { m_rcBitmapRect = value; }
        }

        public double X
        {
            get { return m_rcBitmapRect.X; }
            set
            {
                m_rcBitmapRect.X = value;
                OnPropertyChanged("X");
            }
        }

        public double Y
        {
            get { return m_rcBitmapRect.Y; }
        }

        public double Width
        {
            get { return m_rcBitmapRect.Width; }
        }

        public double Height
        {
            get { return m_rcBitmapRect.Height; }
        }

        /// <summary>
        /// Stores a new width and notifies the view without re-rendering or calling back; the view
        /// model uses it when clamping a size.
        /// </summary>
        public int PreviewSizeOnly
        {
            set
            {
                m_rcBitmapRect.Width = value;
                OnPropertyChanged("Width");
                OnPropertyChanged("PreviewSize");
            }
        }

        public int PreviewSize
        {
            get { return (int)BitmapRect.Width; }
            set
            {
                // The old width is truncated to an int and passed to PreviewSizeChanged as the
                // value to fall back from.
                int inOldPreviewSize = (int)Width;
                m_rcBitmapRect.Width = value;
                OnPropertyChanged("Width");
                OnPropertyChanged("PreviewSize");

                long hBitmap;
                sbyte sbStretchObject = Convert.ToSByte(Alignment == _ESmartTemplateObjAlignment.SmartAlign_Stretch);
                m_ArrangerVM.ArrangerItf.RenderObjectOverviewToSize(ArrangerIdx, Math.Max((int)(Width + 0.5), 1), Math.Max((int)(Height + 0.5), 1), sbStretchObject, out hBitmap);
                ObjectPreview = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap((IntPtr)hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject((IntPtr)hBitmap);
                if (m_SmartTemplateHelperCB != null)
                    m_SmartTemplateHelperCB.PreviewSizeChanged(ArrangerIdx, inOldPreviewSize);
            }
        }

        /// <summary>
        /// Sets the flag and notifies the view without calling FixedFileChanged.
        /// </summary>
        public int IsFixedFileObjectOnly
        {
            set
            {
                m_inFixedFileObject = value;
                OnPropertyChanged("IsFixedFileObject");
            }
        }

        public int IsFixedFileObject
        {
            get { return m_inFixedFileObject; }
            set
            {
                // The old value is passed to the callback along with the arranger index.
                int inOldFixedFileMode = IsFixedFileObject;
                m_inFixedFileObject = value;
                OnPropertyChanged("IsFixedFileObject");

                if (m_SmartTemplateHelperCB != null)
                    m_SmartTemplateHelperCB.FixedFileChanged(ArrangerIdx, inOldFixedFileMode);
            }
        }

        public bool IsSelected { get; set; }

        //-------------------------------------------------------------------------
        public void ValidateOverview()
        {
            long hBitmap;
            sbyte sbStretchObject = Convert.ToSByte(Alignment == _ESmartTemplateObjAlignment.SmartAlign_Stretch);
            m_ArrangerVM.ArrangerItf.RenderObjectOverviewToSize(ArrangerIdx, Math.Max((int)(Width + 0.5), 1), Math.Max((int)(Height + 0.5), 1), sbStretchObject, out hBitmap);
            ObjectPreview = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap((IntPtr)hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject((IntPtr)hBitmap);
        }

        //-------------------------------------------------------------------------
        public bool EqualsTo(StructSmartTemplateObjInfo u_Other)
        {
            if ((ArrangerIdx != u_Other.ArrangerIdx) ||
                (ObjectType != u_Other.ObjectType) ||
                ((TextInfo != u_Other.TextInfo) ||
                 (Alignment != u_Other.Alignment) ||
                 (BitmapRect != u_Other.BitmapRect) ||
                 (IsFixedFileObject != u_Other.IsFixedFileObject)))
                return false;

            return true;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is read into a local first, so a subscriber removed between the null
            // check and the call cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls are compiled only in DEBUG builds, and an unknown name throws only when
        /// ThrowOnInvalidPropertyName is true.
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
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion // INotifyPropertyChanged Members

        #region private member variables

        private ArrangerVM                  m_ArrangerVM;
        private SmartTemplateHelperCB       m_SmartTemplateHelperCB;

        private _ESmartTemplateObjAlignment m_eAlignment;
        private BitmapSource                m_ObjectPreview;
        private Rect                        m_rcBitmapRect;
        private int                         m_inFixedFileObject = 0;

        /// <summary>
        /// Frees the GDI bitmap handles returned by RenderObjectOverviewToSize.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion
    }
}
