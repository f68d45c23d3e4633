/*
 * Dialog for editing one engraving region, bound to itself as its DataContext. The constructor
 * stores the device settings, the region item, the roll dimensions and an optional apply callback,
 * and derives the canvas limits from the length and offsets. Changing the snap mode can recenter
 * the snap point on the region. Apply hands the dialog to the callback and leaves it open, while
 * OK and Cancel close it by setting DialogResult.
 */
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// ModifyEngravingRegionsDlg.xaml 的互動邏輯
    /// </summary>
    public partial class ModifyEngravingRegionsDlg : ModernDialog , INotifyPropertyChanged
    {
        /// <summary>
        /// Callback run by Apply; it receives the whole dialog so it can read the edited item
        /// through GetRegionData.
        /// </summary>
        public delegate void OnOKCB(ModifyEngravingRegionsDlg u_dlg);
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public ModifyEngravingRegionsDlg(DeviceSettingsVM u_DeviceSettingsVM, 
                                         EngravingRegionItem u_Item , 
                                         bool u_boModify,
                                         bool u_boIsEndless ,
                                         double u_dbLength ,
                                         double u_dbCircum ,
                                         double u_dbLeftOffset ,
                                         double u_dbRightOffset,
                                         OnOKCB u_OnOKCB )

        {
            m_DeviceSettingsVM = u_DeviceSettingsVM;
            m_RegionData = u_Item;
            m_boModify = u_boModify;
            IsEndless = u_boIsEndless;
            Length = u_dbLength;
            Circumference = u_dbCircum;
            LeftOffset = u_dbLeftOffset;
            RightOffset = u_dbRightOffset;
            // Usable canvas span between the two offsets, e.g. Length 1000, LeftOffset 50 and
            // RightOffset 30 give a width of 920 and a right edge of 970. Both are set before
            // InitializeComponent so bindings see final values when the XAML loads.
            CanvasMaxWidth = Length - RightOffset - LeftOffset;
            CanvasMaxRight = Length - RightOffset;
            m_OnOKCB = u_OnOKCB;
            InitializeComponent();
            // Set after InitializeComponent so bindings resolve against this dialog's own
            // properties.
            this.DataContext = this;

        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        bool m_boModify;
        DeviceSettingsVM m_DeviceSettingsVM;
        EngravingRegionItem m_RegionData;
        OnOKCB m_OnOKCB;
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public DeviceSettingsVM GetDeviceSettingsVM
        {
            get
            {
                return m_DeviceSettingsVM;
            }
        }
        /// <summary>
        /// Raises PropertyChanged on set, so the XAML picks up a replacement item.
        /// </summary>
        public  EngravingRegionItem RegionData
        {
            get
            {
                return m_RegionData; 
            }
            set
            {
                m_RegionData = value;
                this.OnPropertyChanged("RegionData");
            }
        }
        /// <summary>
        /// True when no apply callback was supplied.
        /// </summary>
        public bool IsOnlyModify
        {
            get
            {
                return (m_OnOKCB == null); 
            }
        }
        /// <summary>
        /// These auto-properties raise no change notification, so assigning them after construction
        /// does not refresh bindings.
        /// </summary>
        public bool IsEndless { get; set; }
        public double Length { get; set; }
        public double CanvasMaxWidth { get; set; }
        public double CanvasMaxRight { get; set; }
        public double Circumference { get; set; }
        public double LeftOffset { get; set; }
        public double RightOffset { get; set; }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public EngravingRegionItem GetRegionData()
        {
            return m_RegionData;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void SnapMode_ComboBox_SelectionChanged(object sender , SelectionChangedEventArgs e )
        {
            // Only Center mode moves the snap point; other modes keep the stored values.
            if( m_RegionData.SnappingMode == CAMInterOpLib._ESnapCanvas.SnapCanvas_Center )
            {
                m_RegionData.DisplaySnapX = m_RegionData.Width / 2;
                // A 40 by 20 region snaps to (20, 10), but an endless one snaps to (20, 0) because
                // Y is pinned to zero.
                if (!IsEndless)
                {
                    m_RegionData.DisplaySnapY = m_RegionData.Height / 2;
                }
                else
                {
                    m_RegionData.DisplaySnapY = (double)0;
                }
                // The item object is unchanged, so this notification makes bindings re-read the
                // snap values it just altered.
                this.OnPropertyChanged("RegionData");
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void OnApply( object sender, RoutedEventArgs e )
        {
            // Without a callback, Apply does nothing; DialogResult is not set, so the dialog stays
            // open.
            if (m_OnOKCB != null)
            {
                m_OnOKCB(this);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void OnOK( object sender, RoutedEventArgs e )
        {
            // Setting DialogResult on a dialog shown modally closes it and returns this value to
            // the caller.
            this.DialogResult = true;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void OnCancel( object sender, RoutedEventArgs e )
        {
            this.DialogResult = false;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;
        ////////////////////////////////////////////////////////////////////////////////////////////////
        protected virtual void OnPropertyChanged( string propertyName )
        {
            // Copying the handler to a local avoids a race with unsubscription between the null
            // check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName( string propertyName )
        {
            // Checks the name against this object's TypeDescriptor properties. Calls to this
            // method are removed from non-DEBUG builds.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }
        /// <summary>
        /// Defaults to false, so an unknown name is ignored unless a derived class overrides this
        /// to return true.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
    }
}
