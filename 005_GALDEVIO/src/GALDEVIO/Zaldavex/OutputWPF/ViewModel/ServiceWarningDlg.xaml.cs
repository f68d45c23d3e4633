namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	/// <summary>
	/// View model for the service warning dialog. It only holds the reminder text and has no
	/// resources to release.
	/// </summary>
	internal class ServiceWarningDlgVM : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase
	{
		private string m_strReminderText;

		#region Constructors / Destructors / Cleanup

		/// <summary>
		/// Constructs the ServiceWarningDlgVM.
		/// </summary>
		public ServiceWarningDlgVM()
		{
		}

		/// <summary>
		/// Disposed of managed resources in DisposeManagedResources().
		/// </summary>
		protected override void DisposeManagedResources()
		{
		}

		/// <summary>
		/// Disposed of unmanaged resources in DisposeUnmanagedResources().
		/// </summary>
		protected override void DisposeUnmanagedResources()
		{
		}
		#endregion

		#region Properties

		public string ReminderText
		{
			get { return m_strReminderText; }
			set
			{
				// Notifies only on a real change. Setting the same text again, including null to
				// null, raises nothing.
				if (value != m_strReminderText)
				{
					m_strReminderText = value;
					OnPropertyChanged("ReminderText");
				}
			}
		}
		#endregion
	}
}
