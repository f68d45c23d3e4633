/*
 * Keeps a WPF view of an output job in step with state reported over COM: job active, aborting,
 * paused, pause state reached, self calibration, machine tool action, start allowed and command
 * mode. Each state setter raises a change notice only when the value really changes, and then
 * recomputes whether start, pause and cancel are possible and which one of the start, pause or
 * continue buttons to show. SetCAMOutputModule must be called before the start, pause and cancel
 * commands are used, because they throw without an output module. It also subscribes to the
 * progress manager, whose observer callbacks in InformedAction drive the percent, the remaining
 * time, an additional titled progress bar and the modal state of the main frame. Events for
 * listeners are raised on the dispatcher thread captured in the constructor; when they are raised
 * from another thread, they are queued there with BeginInvoke.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Threading;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach this class only through the interfaces it
	/// implements, not through a generated class interface.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("2A336696-503E-4098-B203-27A5F405CDEB")]
	public class JobStatusVM : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase, CAMInterOpLib.IJobStatusVM, ObserverModuleLib.IObserverSink
	{
		#region Classes / Structs / Enums / Delegates

		/// <summary>
		/// Delegate for job active update.
		/// </summary>
		/// <param name="sender">A reference to the JobStatusVM.</param>
		/// <param name="active">True if job is active.</param>
		public delegate void UpdateJobActiveHandler(object sender, string jobName, bool active, bool aborted);

		/// <summary>
		/// Delegate for job done percent update.
		/// </summary>
		/// <param name="sender">A reference to the JobStatusVM.</param>
		/// <param name="u_uiPercentDone">The job done percent.</param>
		public delegate void UpdateJobDonePercentHandler(object sender, uint u_uiPercentDone);

		/// <summary>
		/// Delegate for job start allowed update.
		/// </summary>
		/// <param name="sender">A reference to the JobStatusVM.</param>
		/// <param name="u_boJobStartAllowed">True if start job is allowed.</param>
		public delegate void UpdateJobStartAllowedHandler(object sender, bool u_boJobStartAllowed);

		/// <summary>
		/// Delegate for machine action update.
		/// </summary>
		/// <param name="sender">A reference to the JobStatusVM.</param>
		/// <param name="active">True if any machine action is active.</param>
		public delegate void UpdateMachineActionActiveHandler(object sender, bool active);

		/// <summary>
		/// Delegate for rebuild menu.
		/// </summary>
		/// <param name="sender">A reference to the JobStatusVM.</param>
		public delegate void RebuildMenuHandler(object sender);

		/// <summary>
		/// Delegate for showing or hiding the multi layer pause dialog.
		/// </summary>
		/// <param name="u_boShow">True to show the dialog.</param>
		private delegate void ShowMultiLayerPauseDelegate(bool u_boShow);
		#endregion

		#region Fields

		/// <summary>
		/// Dispatcher of the thread that ran the constructor; the multi-layer pause dialog and most
		/// listener events run on this thread.
		/// </summary>
		private readonly Dispatcher m_dispatcher;
		/// <summary>
		/// Created by ShowMultiLayerPause when the dialog is to be shown and set back to null when
		/// it is closed, so null means no dialog is open.
		/// </summary>
		private GALDEVIO.Zaldavex.OutputWPF.View.MultiLayerPauseDlg m_MultiLayerPause;
		protected bool m_boJobPausePossible;
		protected bool m_boJobCancelPossible;
		protected bool m_boJobActive;
		protected bool m_boJobAborting;
		protected bool m_boJobPaused;
		protected bool m_boJobPauseStateReached;
		/// <summary>
		/// Written only by UpdateMultiLayerPauseActive and read only when the dialog decision is
		/// recomputed.
		/// </summary>
		protected bool m_boMultiLayerJobPauseActive;
		protected bool m_boSelfCalibrationActive;
		protected CAMInterOpLib._EEngraveCmdMode m_eEngraveCmdMode;
		protected bool m_boMachineToolActionActive;
		protected uint m_uiJobDonePercent;
		protected bool m_boStartJobAllowed;
		protected bool m_boDisplayContinueJob;
		protected bool m_boDisplayPauseJob;
		protected bool m_boDisplayStartJob;
		protected int m_inAdditionalProgress;
		protected string m_strAdditionalProgressTitle;
		protected bool m_boIsAdditionalProgressVisible;
		private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_StartJobCommand;
		private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_PauseJobCommand;
		private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_CancelJobCommand;
		private CAMInterOpLib.ICAMOutputModule m_pOutputModule;
		private ProgressMgrLib.IProgress m_pProgressMgr;
		/// <summary>
		/// Identity handed back through GetObserverID so the observer module can address this sink.
		/// </summary>
		private ulong m_ui64ObserverID;
		/// <summary>
		/// Number of progresses that were initialized but not yet terminated; the first
		/// initialization makes the main frame modal and the count dropping back to zero releases
		/// it.
		/// </summary>
		private ushort m_usNrOfProgresses;
		/// <summary>
		/// Starts true so that the first UpdateJobStartPauseCancelPossible call in the constructor sees a change
		/// when start is not possible.
		/// </summary>
		protected bool m_boJobStartPossible = true;
		/// <summary>
		/// Shown until the first progress event writes a real value.
		/// </summary>
		protected string m_strRemainingTime = "-";
		/// <summary>
		/// Set at construction, so the first progress write to the job spooler happens at least one
		/// minute after this object was created.
		/// </summary>
		protected DateTime m_dtLastLoggedJobProgress = DateTime.Now;
		private string m_strCurrentJobName = string.Empty;
		#endregion

		#region Constructors / Destructors / Cleanup

		/// <summary>
		/// Constructs the JobStatusVM.
		/// </summary>
		public JobStatusVM()
		{
			// The observer ID is fetched first, because GetObserverID can be asked for it as soon
			// as observation starts.
			m_ui64ObserverID = GALDEVIO.Zaldavex.BasicCLRLib.ObserverHelper.GetObserverIDForManagedObject(this);
			m_dispatcher = Dispatcher.CurrentDispatcher;
			// With every flag false, startPossible computes to false, which differs from the
			// initial true, so JobStartPossible is raised here; DisplayStartJob also becomes true,
			// and hiding the dialog is queued, which does nothing while none exists.
			UpdateJobStartPauseCancelPossible();
			// These three are raised again unconditionally, so the pause and cancel values, which
			// did not change above, are also announced once.
			OnPropertyChanged("JobStartPossible");
			OnPropertyChanged("JobPausePossible");
			OnPropertyChanged("JobCancelPossible");
		}

		/// <summary>
		/// Disposed of managed resources in DisposeManagedResources().
		/// </summary>
		protected override void DisposeManagedResources()
		{
			if (m_MultiLayerPause != null)
			{
				// Hidden before it is closed, the same order ShowMultiLayerPause uses.
				if (m_MultiLayerPause.IsVisible)
				{
					m_MultiLayerPause.Hide();
				}
				m_MultiLayerPause.Close();
				m_MultiLayerPause = null;
			}
		}

		/// <summary>
		/// Disposed of unmanaged resources in DisposeUnmanagedResources().
		/// </summary>
		protected override void DisposeUnmanagedResources()
		{
			if (m_pOutputModule != null)
			{
				// The field is set to null afterwards, so a later command throws instead of
				// calling a released COM object.
				Marshal.ReleaseComObject(m_pOutputModule);
			}
			m_pOutputModule = null;
			if (m_pProgressMgr != null)
			{
				// Observation ends before the reference is released, so no progress callback
				// reaches a released manager.
				GALDEVIO.Zaldavex.BasicCLRLib.ObserverHelper.UnObserveCOMObject(this, m_pProgressMgr);
				Marshal.ReleaseComObject(m_pProgressMgr);
			}
			m_pProgressMgr = null;
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Recomputes the derived flags from the raw state. Example: job active, paused, pause
		/// state reached, start allowed, not aborting, no calibration and no tool action gives
		/// start true (resume), pause false, cancel true and DisplayContinueJob true.
		/// </summary>
		private void UpdateJobStartPauseCancelPossible()
		{
			// Aborting blocks a start only while a job is still active or paused; a leftover
			// aborting flag with no job running does not.
			bool abortingWhileRunning = JobAborting && (m_boJobActive || m_boJobPaused);
			// && binds tighter than ||, so the first clause reads: no job is active, or the job is
			// paused and its pause state has been reached.
			bool startPossible = (!m_boJobActive || m_boJobPaused && m_boJobPauseStateReached) && (!abortingWhileRunning && m_boStartJobAllowed && !SelfCalibrationActive) && !MachineToolActionActive;
			if (startPossible != m_boJobStartPossible)
			{
				m_boJobStartPossible = startPossible;
				OnPropertyChanged("JobStartPossible");
			}
			bool pausePossible = m_boJobActive && !JobAborting && !m_boJobPaused;
			if (pausePossible != m_boJobPausePossible)
			{
				m_boJobPausePossible = pausePossible;
				OnPropertyChanged("JobPausePossible");
			}
			bool cancelPossible = m_boJobActive && !JobAborting;
			if (cancelPossible != m_boJobCancelPossible)
			{
				m_boJobCancelPossible = cancelPossible;
				OnPropertyChanged("JobCancelPossible");
			}
			// The three display flags below are exclusive: not active shows start, active and
			// running shows pause, active and paused shows continue.
			if (!m_boJobActive)
			{
				DisplayStartJob = true;
			}
			else
			{
				DisplayStartJob = false;
			}
			if (m_boJobActive && !m_boJobPaused)
			{
				DisplayPauseJob = true;
			}
			else
			{
				DisplayPauseJob = false;
			}
			if (m_boJobActive && m_boJobPaused)
			{
				DisplayContinueJob = true;
			}
			else
			{
				DisplayContinueJob = false;
			}
			// BeginInvoke queues the call even when already on the dispatcher thread, so the
			// dialog opens or closes later. It is shown only while continue is displayed and
			// multi-layer pause is flagged.
			m_dispatcher.BeginInvoke(new ShowMultiLayerPauseDelegate(ShowMultiLayerPause), DisplayContinueJob && m_boMultiLayerJobPauseActive);
		}

		protected void ShowAdditionalProgress(string strTitle)
		{
			m_boIsAdditionalProgressVisible = true;
			OnPropertyChanged("IsAdditionalProgressVisible");
			m_strAdditionalProgressTitle = strTitle;
			OnPropertyChanged("AdditionalProgressTitle");
			// Each new additional progress starts its bar at zero before any update arrives.
			m_inAdditionalProgress = 0;
			OnPropertyChanged("AdditionalProgressValue");
		}

		protected void HideAdditionalProgress()
		{
			m_boIsAdditionalProgressVisible = false;
			OnPropertyChanged("IsAdditionalProgressVisible");
			// The title is cleared to an empty string, not null, when the bar is hidden.
			m_strAdditionalProgressTitle = "";
			OnPropertyChanged("AdditionalProgressTitle");
			m_inAdditionalProgress = 0;
			OnPropertyChanged("AdditionalProgressValue");
		}

		/// <summary>
		/// Opens the dialog only if none exists and closes it only if one exists, so a repeated
		/// request with the same value does nothing. Errors go to an error dialog because this runs
		/// from the dispatcher queue, where nothing would catch them.
		/// </summary>
		private void ShowMultiLayerPause(bool u_boShow)
		{
			try
			{
				if (!u_boShow && m_MultiLayerPause != null)
				{
					if (m_MultiLayerPause.IsVisible)
					{
						m_MultiLayerPause.Hide();
					}
					m_MultiLayerPause.Close();
					m_MultiLayerPause = null;
				}
				else if (u_boShow && m_MultiLayerPause == null)
				{
					m_MultiLayerPause = new GALDEVIO.Zaldavex.OutputWPF.View.MultiLayerPauseDlg();
					m_MultiLayerPause.Show();
				}
			}
			catch (Exception ex)
			{
				GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexTextMgr.ShowErrorDlg(GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ExceptionToSPAException(ex));
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Read-only; only UpdateJobStartPauseCancelPossible writes the field and raises the
		/// change.
		/// </summary>
		public bool JobStartPossible
		{
			get { return m_boJobStartPossible; }
		}

		public bool JobPausePossible
		{
			get { return m_boJobPausePossible; }
		}

		public bool JobCancelPossible
		{
			get { return m_boJobCancelPossible; }
		}

		public bool JobActive
		{
			get { return m_boJobActive; }
			protected set
			{
				if (m_boJobActive != value)
				{
					m_boJobActive = value;
					OnPropertyChanged("JobActive");
					UpdateJobStartPauseCancelPossible();
					// Along with JobActiveEvent, NotifyUpdateJobActive also raises
					// MachineActionEvent and RebuildMenuEvent.
					NotifyUpdateJobActive();
				}
			}
		}

		public bool JobAborting
		{
			get { return m_boJobAborting; }
			protected set
			{
				if (m_boJobAborting != value)
				{
					m_boJobAborting = value;
					OnPropertyChanged("JobAborting");
					UpdateJobStartPauseCancelPossible();
					// Aborting also goes out to JobActiveEvent listeners, which receive it as the
					// fourth argument.
					NotifyUpdateJobActive();
				}
			}
		}

		public bool JobPaused
		{
			get { return m_boJobPaused; }
			protected set
			{
				if (m_boJobPaused != value)
				{
					m_boJobPaused = value;
					OnPropertyChanged("JobPaused");
					UpdateJobStartPauseCancelPossible();
				}
			}
		}

		public bool JobPauseStateReached
		{
			get { return m_boJobPauseStateReached; }
			protected set
			{
				if (m_boJobPauseStateReached != value)
				{
					m_boJobPauseStateReached = value;
					OnPropertyChanged("JobPauseStateReached");
					UpdateJobStartPauseCancelPossible();
				}
			}
		}

		public bool SelfCalibrationActive
		{
			get { return m_boSelfCalibrationActive; }
			protected set
			{
				if (m_boSelfCalibrationActive != value)
				{
					m_boSelfCalibrationActive = value;
					OnPropertyChanged("SelfCalibrationActive");
					UpdateJobStartPauseCancelPossible();
					// Self calibration counts toward the combined machine action flag, so that
					// event is raised as well.
					NotifyUpdateMachineActionActive();
				}
			}
		}

		public CAMInterOpLib._EEngraveCmdMode TestPatternCmdModeActive
		{
			get { return m_eEngraveCmdMode; }
			protected set
			{
				if (m_eEngraveCmdMode != value)
				{
					// Every mode property below is computed from this one field, so one change
					// raises notices for all of them.
					m_eEngraveCmdMode = value;
					OnPropertyChanged("NormalModeActive");
					OnPropertyChanged("TestPatternCmdModeActive");
					OnPropertyChanged("FocusTestPatternModeActive");
					OnPropertyChanged("ChannelAlignmentTestPatternModeActive");
					OnPropertyChanged("ChannelAlignmentMultiBeamTestPatternModeActive");
					OnPropertyChanged("StrippingModeActive");
					OnPropertyChanged("AutoPowerLimitTestPatternModeActive");
					OnPropertyChanged("AutoDepthCalibrationModeActive");
				}
			}
		}

		public bool NormalModeActive
		{
			get { return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_Normal; }
		}

		public bool FocusTestPatternModeActive
		{
			get
			{
				// Three focus calibration modes map to this single flag.
				return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_CalibrateFocusWithCurrentJob
					|| m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_CalibrateFocus
					|| m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_CalibrateFocusVLine;
			}
		}

		public bool ChannelAlignmentMultiBeamTestPatternModeActive
		{
			get { return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_MultiChannelSingleshot; }
		}

		public bool ChannelAlignmentTestPatternModeActive
		{
			get
			{
				// Both single and interlaced laser beam calibration count as channel alignment.
				return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_CalibrateLaserBeam
					|| m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_CalibrateInterlacedLaserBeam;
			}
		}

		public bool StrippingModeActive
		{
			get { return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_Stripping; }
		}

		public bool AutoPowerLimitTestPatternModeActive
		{
			get { return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_AutoPowerLimit; }
		}

		public bool AutoDepthCalibrationModeActive
		{
			get { return m_eEngraveCmdMode == CAMInterOpLib._EEngraveCmdMode.EngraveCmdMode_AutoDepthCalibration; }
		}

		public bool MachineToolActionActive
		{
			get { return m_boMachineToolActionActive; }
			protected set
			{
				if (m_boMachineToolActionActive != value)
				{
					m_boMachineToolActionActive = value;
					OnPropertyChanged("MachineToolActionActive");
					UpdateJobStartPauseCancelPossible();
					NotifyUpdateMachineActionActive();
				}
			}
		}

		public string RemainingTime
		{
			get { return m_strRemainingTime; }
			protected set
			{
				if (m_strRemainingTime != value)
				{
					m_strRemainingTime = value;
					OnPropertyChanged("RemainingTime");
				}
			}
		}

		public uint JobDonePercent
		{
			get { return m_uiJobDonePercent; }
			protected set
			{
				if (m_uiJobDonePercent != value)
				{
					m_uiJobDonePercent = value;
					OnPropertyChanged("JobDonePercent");
					// JobDonePercentEvent fires only when the percent really changes.
					NotifyJobDonePercent();
				}
			}
		}

		public bool StartJobAllowed
		{
			get { return m_boStartJobAllowed; }
			protected set
			{
				if (m_boStartJobAllowed != value)
				{
					m_boStartJobAllowed = value;
					OnPropertyChanged("StartJobAllowed");
					UpdateJobStartPauseCancelPossible();
					// StartJobAllowed is the device permission; JobStartPossible combines it with
					// the job state.
					NotifyUpdateJobStartAllowed();
				}
			}
		}

		/// <summary>
		/// Has no notice of its own; UpdateStartAllowed raises the change after comparing values.
		/// </summary>
		public bool PauseAllowedByDevice { get; set; }

		public bool DisplayContinueJob
		{
			get { return m_boDisplayContinueJob; }
			protected set
			{
				if (m_boDisplayContinueJob != value)
				{
					m_boDisplayContinueJob = value;
					OnPropertyChanged("DisplayContinueJob");
				}
			}
		}

		public bool DisplayPauseJob
		{
			get { return m_boDisplayPauseJob; }
			protected set
			{
				if (m_boDisplayPauseJob != value)
				{
					m_boDisplayPauseJob = value;
					OnPropertyChanged("DisplayPauseJob");
				}
			}
		}

		public bool DisplayStartJob
		{
			get { return m_boDisplayStartJob; }
			protected set
			{
				if (m_boDisplayStartJob != value)
				{
					m_boDisplayStartJob = value;
					OnPropertyChanged("DisplayStartJob");
				}
			}
		}

		/// <summary>
		/// Written directly in InformedAction and the show and hide helpers rather than through a
		/// setter.
		/// </summary>
		public int AdditionalProgressValue
		{
			get { return m_inAdditionalProgress; }
		}

		public string AdditionalProgressTitle
		{
			get { return m_strAdditionalProgressTitle; }
		}

		public bool IsAdditionalProgressVisible
		{
			get { return m_boIsAdditionalProgressVisible; }
		}
		#endregion

		#region Commands

		public ICommand StartJobCommand
		{
			get
			{
				if (m_StartJobCommand == null)
				{
					// Created on first access and reused after that.
					m_StartJobCommand = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(new Action(() => StartJob()));
				}
				return m_StartJobCommand;
			}
		}

		/// <summary>
		/// Throws when SetCAMOutputModule has not been called or after the unmanaged resources were
		/// disposed.
		/// </summary>
		private void StartJob()
		{
			if (m_pOutputModule == null)
			{
				throw GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.CreateException(7, 0, 1);
			}
			m_pOutputModule.StartJob();
		}

		public ICommand PauseJobCommand
		{
			get
			{
				if (m_PauseJobCommand == null)
				{
					m_PauseJobCommand = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(new Action(() => PauseJob()));
				}
				return m_PauseJobCommand;
			}
		}

		private void PauseJob()
		{
			if (m_pOutputModule == null)
			{
				throw GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.CreateException(7, 0, 1);
			}
			m_pOutputModule.PauseJob();
		}

		public ICommand CancelJobCommand
		{
			get
			{
				if (m_CancelJobCommand == null)
				{
					m_CancelJobCommand = new GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand(new Action(() => CancelJob()));
				}
				return m_CancelJobCommand;
			}
		}

		private void CancelJob()
		{
			if (m_pOutputModule == null)
			{
				throw GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.CreateException(7, 0, 1);
			}
			m_pOutputModule.CancelJob();
		}
		#endregion

		#region IJobStatusVM

		/// <summary>
		/// The progress manager is fetched by ref into the field and observed right away, so
		/// progress events reach InformedAction from then on.
		/// </summary>
		public void SetCAMOutputModule([In] CAMInterOpLib.ICAMOutputModule u_pOutputModule)
		{
			m_pOutputModule = u_pOutputModule;
			GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllGetProgressMgr(ref m_pProgressMgr, false);
			GALDEVIO.Zaldavex.BasicCLRLib.ObserverHelper.ObserveCOMObject(this, m_pProgressMgr);
		}

		public void UpdateJobActive(bool u_boActive, string u_strCurrentJobName)
		{
			// The name is stored before JobActive changes, so the raised event carries the new
			// name.
			m_strCurrentJobName = u_strCurrentJobName;
			JobActive = u_boActive;
			// When a job ends, aborting, paused and pause state reached are reset. JobActive
			// changes first, so listeners can see inactive with aborting still true, followed by a
			// second event with aborting false.
			if (!u_boActive)
			{
				JobAborting = false;
				JobPaused = false;
				JobPauseStateReached = false;
			}
		}

		public void UpdateJobAborting(bool u_boAborting, string u_strCurrentJobName)
		{
			m_strCurrentJobName = u_strCurrentJobName;
			JobAborting = u_boAborting;
		}

		public void UpdateJobPaused(bool u_boPaused)
		{
			JobPaused = u_boPaused;
		}

		public void UpdateJobPauseStateReached(bool u_boPauseStateReached)
		{
			JobPauseStateReached = u_boPauseStateReached;
		}

		public void UpdateSelfCalibrationActive(bool u_boActive)
		{
			SelfCalibrationActive = u_boActive;
			// Aborting is cleared on every calibration update, whether calibration starts or ends.
			JobAborting = false;
		}

		public void UpdateTestPatternCmdModeActive(CAMInterOpLib._EEngraveCmdMode u_eMode)
		{
			TestPatternCmdModeActive = u_eMode;
		}

		public void UpdateMachineToolActionActive(bool u_boAnyToolActionActive)
		{
			MachineToolActionActive = u_boAnyToolActionActive;
		}

		public void IsJobActive(out bool u_pboOk)
		{
			u_pboOk = JobActive;
		}

		public void UpdateStartAllowed(bool u_boStartJobAllowed, bool u_boPauseAllowed)
		{
			StartJobAllowed = u_boStartJobAllowed;
			if (PauseAllowedByDevice != u_boPauseAllowed)
			{
				PauseAllowedByDevice = u_boPauseAllowed;
				OnPropertyChanged("PauseAllowedByDevice");
			}
		}

		public void IsStartAllowed(out bool u_pboAllowed)
		{
			// Returns the derived JobStartPossible, not the raw StartJobAllowed value.
			u_pboAllowed = JobStartPossible;
		}

		public void UpdateMultiLayerPauseActive(bool u_boActive)
		{
			// This only stores the flag. The dialog follows at the next UpdateJobStartPauseCancelPossible,
			// which is triggered by a pause or active change.
			m_boMultiLayerJobPauseActive = u_boActive;
		}
		#endregion

		#region IObserverSink

		public virtual void GetObserverID(out ulong u_ploloObserverID)
		{
			u_ploloObserverID = m_ui64ObserverID;
		}

		/// <summary>
		/// Handles the four progress events and ignores any others. Any exception is rethrown in
		/// the application's exception form through ThrowExceptionAsSPAException.
		/// </summary>
		public virtual void InformedAction(ulong u_ulInfoSource, ObserverModuleLib._EObserverEvent u_eReason, ref byte u_pvData, int u_inDataSize)
		{
			try
			{
				switch (u_eReason)
				{
					case ObserverModuleLib._EObserverEvent.ObserverEvent_ProgressInitialized:
						{
							ProgressMgrLib.IQueryProgress queryProgress = (ProgressMgrLib.IQueryProgress)m_pProgressMgr;
							int progressIndex;
							queryProgress.GetProgressIndex(null, out progressIndex);
							// An index of -1 skips the percent and title handling, but the counter
							// below still counts this progress.
							if (progressIndex != -1)
							{
								sbyte dataPrepareActive;
								m_pOutputModule.IsDataPrepareActive(out dataPrepareActive);
								// During data preparation, the percent and time are reset for the
								// new job progress; otherwise a titled progress gets the
								// additional bar.
								if (dataPrepareActive != 0)
								{
									JobDonePercent = 0u;
									RemainingTime = "";
								}
								else
								{
									uint progressId;
									uint[] progressValues;
									string remainingTime, progressTitle;
									ProgressMgrLib._EProgressStatus progressStatus;
									sbyte progressFlag;
									queryProgress.GetProgressStatus((uint)progressIndex, out progressId, out progressValues, out remainingTime, out progressTitle, out progressStatus, out progressFlag);
									if (progressTitle != null && progressTitle.Length != 0)
									{
										ShowAdditionalProgress(progressTitle);
									}
								}
							}
							// Only the first progress, when the count goes from 0 to 1, makes the
							// main frame modal; nested progresses only raise the count.
							m_usNrOfProgresses++;
							if (m_usNrOfProgresses <= 1)
							{
								m_pOutputModule.SetModalStateOfMainFrame(Convert.ToSByte(true));
							}
							break;
						}
					// The index is checked before anything is reset, which differs from the
					// terminated case, where only the counter changes.
					case ObserverModuleLib._EObserverEvent.ObserverEvent_ProgressPreTerminated:
						{
							int progressIndex;
							((ProgressMgrLib.IQueryProgress)m_pProgressMgr).GetProgressIndex(null, out progressIndex);
							if (progressIndex != -1)
							{
								JobDonePercent = 0u;
								RemainingTime = "";
								HideAdditionalProgress();
							}
							break;
						}
					case ObserverModuleLib._EObserverEvent.ObserverEvent_ProgressUpdated:
						{
							ProgressMgrLib.IQueryProgress queryProgress = (ProgressMgrLib.IQueryProgress)m_pProgressMgr;
							int progressIndex;
							queryProgress.GetProgressIndex(null, out progressIndex);
							if (progressIndex != -1)
							{
								uint progressId;
								uint[] progressValues;
								string remainingTime, progressTitle;
								ProgressMgrLib._EProgressStatus progressStatus;
								sbyte progressFlag;
								queryProgress.GetProgressStatus((uint)progressIndex, out progressId, out progressValues, out remainingTime, out progressTitle, out progressStatus, out progressFlag);
								sbyte dataPrepareActive;
								m_pOutputModule.IsDataPrepareActive(out dataPrepareActive);
								if (dataPrepareActive != 0)
								{
									// The first progress value is used as the job percent, and the
									// text remaining time is passed through as is.
									JobDonePercent = progressValues[0];
									RemainingTime = remainingTime;
									// Writes to the spooler are limited to one a minute. Example:
									// updates 30 s and 50 s after the last write are skipped; one
									// at 65 s writes and restarts the minute.
									if ((DateTime.Now - m_dtLastLoggedJobProgress).TotalMinutes >= 1d)
									{
										((CAMInterOpLib.IJobSpooler)m_pOutputModule).UpdateCurrentJobProgress((int)progressValues[0], remainingTime);
										m_dtLastLoggedJobProgress = DateTime.Now;
									}
								}
								else if (progressTitle != null && progressTitle.Length != 0)
								{
									// Outside data preparation, only a titled progress moves the
									// additional bar.
									m_inAdditionalProgress = (int)progressValues[0];
									OnPropertyChanged("AdditionalProgressValue");
								}
							}
							break;
						}
					case ObserverModuleLib._EObserverEvent.ObserverEvent_ProgressTerminated:
						{
							// The zero check keeps the ushort from wrapping to 65535 when a
							// terminate arrives without a matching initialize.
							if (m_usNrOfProgresses != 0)
							{
								m_usNrOfProgresses--;
								if (m_usNrOfProgresses <= 0)
								{
									m_pOutputModule.SetModalStateOfMainFrame(Convert.ToSByte(false));
								}
							}
							break;
						}
				}
			}
			catch (Exception ex)
			{
				GALDEVIO.Zaldavex.BasicCLRLib.ZaldavexExceptions.ThrowExceptionAsSPAException(ex);
			}
		}
		#endregion

		#region Events

		public event UpdateJobActiveHandler JobActiveEvent;

		private void NotifyUpdateJobActive()
		{
			if (JobActiveEvent != null)
			{
				// From another thread the handler is queued with the values it has now; on the
				// dispatcher thread it runs right away.
				if (m_dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					m_dispatcher.BeginInvoke(JobActiveEvent, this, m_strCurrentJobName, JobActive, m_boJobAborting);
				}
				else
				{
					JobActiveEvent(this, m_strCurrentJobName, JobActive, m_boJobAborting);
				}
			}
			// These two follow every active or aborting change, even when there are no
			// JobActiveEvent listeners.
			NotifyUpdateMachineActionActive();
			NotifyRebuildMenu();
		}

		public event UpdateJobDonePercentHandler JobDonePercentEvent;

		private void NotifyJobDonePercent()
		{
			if (JobDonePercentEvent != null)
			{
				if (m_dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					m_dispatcher.BeginInvoke(JobDonePercentEvent, this, JobDonePercent);
					return;
				}
				JobDonePercentEvent(this, JobDonePercent);
			}
		}

		public event UpdateJobStartAllowedHandler JobStartAllowedEvent;

		private void NotifyUpdateJobStartAllowed()
		{
			if (JobStartAllowedEvent != null)
			{
				if (m_dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					m_dispatcher.BeginInvoke(JobStartAllowedEvent, this, StartJobAllowed);
					return;
				}
				JobStartAllowedEvent(this, StartJobAllowed);
			}
		}

		public event UpdateMachineActionActiveHandler MachineActionEvent;

		private void NotifyUpdateMachineActionActive()
		{
			if (MachineActionEvent != null)
			{
				// True if a job, self calibration or a tool action is running.
				bool anyActionActive = JobActive || SelfCalibrationActive || MachineToolActionActive;
				if (m_dispatcher.Thread != System.Threading.Thread.CurrentThread)
				{
					m_dispatcher.BeginInvoke(MachineActionEvent, this, anyActionActive);
					return;
				}
				MachineActionEvent(this, anyActionActive);
			}
		}

		public event RebuildMenuHandler RebuildMenuEvent;

		private void NotifyRebuildMenu()
		{
			if (RebuildMenuEvent != null)
			{
				// Unlike the other events, this one runs on the calling thread, whichever thread
				// that is.
				RebuildMenuEvent(this);
			}
		}
		#endregion
	}
}
