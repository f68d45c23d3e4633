/*
 * A self-bound WPF dialog edits a retainer size entry. It keeps the device settings view model and
 * the item, and exposes the caller's maximum retainer width and print length range as bindable
 * properties. OK and Cancel only set DialogResult, and the caller keeps its own reference to the
 * item.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.ComponentModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class ModifyRetainerSizeDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog, INotifyPropertyChanged
	{
		#region Data members
        private DeviceSettingsVM m_DeviceSettingsVM;
		
		private RetainerSizeItem m_RetainerData;
		#endregion

		#region Constructor
        public ModifyRetainerSizeDlg(DeviceSettingsVM u_DeviceSettingsVM, RetainerSizeItem u_Item, double u_dbMaxRetainerWidth, double u_dbMinPrintLength, double u_dbMaxPrintLength)
		{
			m_DeviceSettingsVM = u_DeviceSettingsVM;
			m_RetainerData = u_Item;

            // These limits are auto-properties that raise no notification, so they are assigned
            // before InitializeComponent and DataContext, letting the first binding pass read
            // them. Changing them later does not update bound controls.
            this.MaxRetainerWidth = u_dbMaxRetainerWidth;
            this.MinPrintLength = u_dbMinPrintLength;
            this.MaxPrintLength = u_dbMaxPrintLength;
			
			this.InitializeComponent();

            this.DataContext = this;						
		}
		#endregion
				
		#region Public properties
   	    public DeviceSettingsVM GetDeviceSettingsVM
		{
			get
			{
				return m_DeviceSettingsVM;
			}
		}

		public RetainerSizeItem RetainerData
		{
			get
			{
				return m_RetainerData;
			}
			set
			{
				// Notification happens only when the new item differs by !=, so reassigning the
				// same item raises nothing.
				if(m_RetainerData != value)
				{
					m_RetainerData = value;
					OnPropertyChanged("RetainerData");
				}
			}
		}
		public double MaxRetainerWidth { get; set; }

		public double MinPrintLength { get; set; }

		public double MaxPrintLength { get; set; }
		#endregion
		
		#region Protected Events
		/// <summary>
		/// Setting DialogResult closes a dialog shown with ShowDialog and makes that call return
		/// true; Cancel below makes it return false.
		/// </summary>
		void OnOK(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		void OnCancel(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}	    
		#endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This method is compiled out of non-DEBUG builds. A name unknown to TypeDescriptor throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            //Verify that the property name exists
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new Exception(msg);
                }
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
	}
}
