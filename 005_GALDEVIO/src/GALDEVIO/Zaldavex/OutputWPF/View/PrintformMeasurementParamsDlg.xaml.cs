using GALDEVIO.Zaldavex.WPFControlLib;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	#region public class PrintformMeasurementParamsDlg : ModernDialog, INotifyPropertyChanged
	/// <summary>
	/// Interaction logic for PrintformMeasurementParamsDlg.xaml
	/// </summary>
	public partial class PrintformMeasurementParamsDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog, INotifyPropertyChanged
	{
		#region private members
		int m_inAlignment;
		int m_inNrOfRows;
		double m_dbOffset;
		double m_dbTolerance;
		int m_inMode;
		bool m_boInformPerSMS;
		#endregion private members

		#region public members
        public double CrashSensorDist { get; set; }
        public double MaxScreenLengthHalf { get; set; }
        public bool SMSMessagingAllowed { get; set; }
		#endregion public members

		#region constructor
		public PrintformMeasurementParamsDlg(IntPtr u_hParentWnd, int u_inMeasureAlign, uint u_uiRows, double u_dbOffset, double u_dbTolerance, int u_inMode, bool u_boInformSMS, bool u_boSMSMessagingAllowed, double u_dbCrashSensorDist, double u_dbMaxScreenLength)
			: base()
		{
			// Rows are set before Alignment so that a non-2 alignment's reset to one row wins
			// instead of being overwritten. The reset only runs when Alignment changes, so an
			// alignment of 0 keeps the passed row count. In the default unchecked context, rows
			// above int.MaxValue wrap to negative.
			NrOfRows = (int)u_uiRows;
			Alignment = u_inMeasureAlign;
			Offset = u_dbOffset;
			Tolerance = u_dbTolerance;
			Mode = u_inMode;
			InformPerSMS = u_boInformSMS;
            // These auto-properties raise no change notification, so they must be set before
            // DataContext is assigned, when the bindings first read them.
            SMSMessagingAllowed = u_boSMSMessagingAllowed;
            CrashSensorDist = u_dbCrashSensorDist;
            // Only half the length is kept, so 300 gives 150.
            MaxScreenLengthHalf = u_dbMaxScreenLength / 2;

			InitializeComponent();
			DataContext = this; //Must be added, to avoid the inherited DataContext be used..

			// A zero handle means no owner. Otherwise the native parent window owns this WPF
			// dialog, so it stays above that parent.
			if (u_hParentWnd.ToInt64() != 0)
			{
				WindowInteropHelper helper = new WindowInteropHelper(this);
				helper.Owner = u_hParentWnd;
			}
		}
		#endregion constructor

		#region public properties
		public int Alignment
		{
			get
			{
				return m_inAlignment;
			}
			set
			{
				// The equality check suppresses redundant notifications and keeps the row reset
				// tied to a real change.
				if (m_inAlignment != value)
				{
					m_inAlignment = value;
					OnPropertyChanged("Alignment");

					if (m_inAlignment != 2) //Not Version 2
						NrOfRows = 1; //set the NrOfRows to 1
				}
			}
		}

		public int NrOfRows
		{
			get
			{
				return m_inNrOfRows;
			}
			set
			{
				// Integer division truncates, so the result is always odd: 4 gives 5, 5 stays 5, 0
				// gives 1, -3 gives -1.
				int inNrAlign = (value / 2) * 2 + 1; //round to the uneven nr.
				if (m_inNrOfRows != inNrAlign)
				{
					m_inNrOfRows = inNrAlign;
					OnPropertyChanged("NrOfRows");
				}
			}
		}
		public double Offset
		{
			get
			{
				return m_dbOffset;
			}
			set
			{
				if (m_dbOffset != value)
				{
					m_dbOffset = value;
					OnPropertyChanged("Offset");
				}
			}
		}
		public double Tolerance
		{
			get
			{
				return m_dbTolerance;
			}
			set
			{
				if (m_dbTolerance != value)
				{
					m_dbTolerance = value;
					OnPropertyChanged("Tolerance");
				}
			}
		}

		public int Mode
		{
			get
			{
				return m_inMode;
			}
			set
			{
				if (m_inMode != value)
				{
					m_inMode = value;
					OnPropertyChanged("Mode");
				}
			}
		}

		public bool InformPerSMS
		{
			get
			{
				return m_boInformPerSMS;
			}
			set
			{
				if (m_boInformPerSMS != value)
				{
					m_boInformPerSMS = value;
					OnPropertyChanged("InformPerSMS");
				}
			}
		}
		#endregion public properties

		#region simulation OnOK
		/// <summary>
		/// Setting DialogResult closes the dialog and becomes the value ShowDialog returns.
		/// </summary>
		void OnOK(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
		#endregion simulation OnOK

		#region simulation OnCancel
		void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
		#endregion simulation OnCancel

		#region INonifyPropertyChanged members
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The handler is copied to a local so that an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				var e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		#endregion INonifyPropertyChanged members

		#region Debugging Aides
		/// <summary>
		/// Warns the developer if this object does not have
		/// a public property with the specified name. This 
		/// method does not exist in a Release build.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		[System.Diagnostics.DebuggerStepThrough]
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

		/// <summary>
		/// Returns whether an exception is thrown
		/// when an invalid property name is passed to the VerifyPropertyName method.
		/// The default value is false, but subclasses used by unit tests might 
		/// override this property's getter to return true.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		#endregion Debugging Aides
	}
	#endregion public class PrintformMeasurementParamsDlg : ModernDialog, INotifyPropertyChanged
}
