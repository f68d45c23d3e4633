/*
 * Lets the user step through an error number within one of two ranges: 1000–1999, or 11000–11999
 * when panel messages are chosen. The dialog binds to itself, so the XAML reads these properties
 * directly. Every value lives in one PanelMsgInfo object built from the given DeviceVM, and
 * ErrorNr and UseForPanelError read and write its fields. Min and Max are plain auto-properties,
 * so each change to them is followed by an explicit change notice. The increase and decrease
 * commands move ErrorNr by one within the current range, and OK and Cancel close the dialog with
 * true or false.
 */
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	public partial class ErrorLookupDlg : ModernDialog, System.ComponentModel.INotifyPropertyChanged
	{
		#region Pulic Methods

		public ErrorLookupDlg(bool u_boPanelMessage, ViewModel.DeviceVM u_DeviceVM)
			: base(null)
		{
			m_PanelMsgInfo = new ViewModel.DeviceVM.PanelMsgInfo(u_DeviceVM);

			// ErrorID starts at 0, which is outside both ranges, so the final ErrorNr assignment
			// below always differs from it and passes the setter's change check (e.g. 0 to 1000).
			m_PanelMsgInfo.ErrorID = 0;

			this.InitializeComponent();

			this.DataContext = this;

			// The setter only acts when the flag actually changes, so the range is set again below
			// in any case, covering the case where the flag was already equal.
			this.UseForPanelError = u_boPanelMessage;

			this.MinErrorNr = (m_PanelMsgInfo.IsPanelMessage ? 11000 : 1000);
			this.MaxErrorNr = (m_PanelMsgInfo.IsPanelMessage ? 11999 : 1999);

			this.OnPropertyChanged("MinErrorNr");
			this.OnPropertyChanged("MaxErrorNr");

			this.ErrorNr = this.MinErrorNr;
		}

		#endregion

		#region Properties

		#region UseForPanelError

		public bool UseForPanelError
		{
			get { return m_PanelMsgInfo.IsPanelMessage; }
			set 
			{
				if (m_PanelMsgInfo.IsPanelMessage != value)
				{
					m_PanelMsgInfo.IsPanelMessage = value;

					this.OnPropertyChanged("UseForPanelError");

					// Announcing a 0 to 1000000 range first gives listeners a range that holds
					// both the old and the new one before the new bounds arrive.
					this.MinErrorNr = 0;
					this.MaxErrorNr = 1000000;
				
					this.OnPropertyChanged("MinErrorNr");
					this.OnPropertyChanged("MaxErrorNr");

					this.MinErrorNr = (m_PanelMsgInfo.IsPanelMessage ? 11000 : 1000);
					this.MaxErrorNr = (m_PanelMsgInfo.IsPanelMessage ? 11999 : 1999);

					this.OnPropertyChanged("MinErrorNr");
					this.OnPropertyChanged("MaxErrorNr");

					this.ErrorNr = this.MinErrorNr;
				}
			}
		}

		#endregion

		#region ErrorNr

		public int ErrorNr
		{
			get { return m_PanelMsgInfo.ErrorID; }
			set
			{
				if (m_PanelMsgInfo.ErrorID != value)
				{
					m_PanelMsgInfo.ErrorID = value;
				
					this.OnPropertyChanged("ErrorNr");

					// ErrorHelpStatus ends true after passing through false, so it is set again
					// for every distinct error number.
					m_PanelMsgInfo.ErrorHelpStatus = false;
					m_PanelMsgInfo.ErrorHelpStatus = true;
				}
			}
		}

		#endregion

		#region MinErrorNr

		public int MinErrorNr
		{
			get;
			set;
		}

		#endregion

		#region MaxErrorNr

		public int MaxErrorNr
		{
			get;
			set;
		}

		#endregion

		#region MsgInfo

		public ViewModel.DeviceVM.PanelMsgInfo MsgInfo
		{
			get { return m_PanelMsgInfo; }
			set 
			{
				if (value != m_PanelMsgInfo)
				{
					m_PanelMsgInfo = value;

					this.OnPropertyChanged("MsgInfo");
				}
			}
		}

		#endregion

		#endregion

		#region Commands

		private System.Windows.Input.ICommand m_IncreaseCommand;
		public System.Windows.Input.ICommand IncreaseCommand
		{
			get
			{
				if (m_IncreaseCommand == null)
				{
					m_IncreaseCommand = new BasicCLRLib.RelayCommand(IncreaseErrorNr);
				}
				return m_IncreaseCommand;
			}
		}

		private void IncreaseErrorNr()
		{
			// At the top of the range, e.g. ErrorNr 1999 with Max 1999, Math.Min(2000, 1999) gives
			// 1999, and the setter does nothing because the value is unchanged.
			this.ErrorNr = Math.Min(this.ErrorNr + 1, this.MaxErrorNr);
		}

		private System.Windows.Input.ICommand m_DecreaseCommand;
		public System.Windows.Input.ICommand DecreaseCommand
		{
			get
			{
				if (m_DecreaseCommand == null)
				{
					m_DecreaseCommand = new BasicCLRLib.RelayCommand(DecreaseErrorNr);
				}
				return m_DecreaseCommand;
			}
		}

		private void DecreaseErrorNr()
		{
			this.ErrorNr = Math.Max(this.ErrorNr - 1, this.MinErrorNr);
		}

		#endregion

		#region Event Handler

		private void OnOK(object sender, RoutedEventArgs e)
		{
			// Close the dialog and return true
			this.DialogResult = true;
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			// Close the dialog and return false
			this.DialogResult = false;
		}

		#endregion

		#region Private Fields

		private ViewModel.DeviceVM.PanelMsgInfo m_PanelMsgInfo = null;

		#endregion

		#region INotifyPropertyChanged

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the handler first means a subscriber removed between the null check and the
			// call cannot cause a null invocation.
			System.ComponentModel.PropertyChangedEventHandler eventHandler = this.PropertyChanged;
			if (eventHandler != null)
			{
				var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				eventHandler(this, e);
			}
		}

		/// <summary>
		/// The Conditional attribute drops every call to this method from builds where DEBUG is not
		/// defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
			{
				string msg = "Invalid property name: " + propertyName;

				if (this.ThrowOnInvalidPropertyName)
					throw new Exception(msg);
			}
		}

		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

		#endregion

	}
}
