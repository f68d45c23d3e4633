/*
 * Keeps the state that the arranger view model shares across its pieces and connects it to the
 * host's output module and arranger interfaces. m_EngrObjList mirrors the arranger's objects.
 * UpdateVisibleListObjIdxList keeps it in step, sorts it and renumbers the list indexes that
 * selection, the view and commands use, so arranger indexes and list indexes are separate
 * numberings throughout. Most placement edits remove an object from the output module's areas,
 * change it, add it back, make the record re-read its data, recalculate the job dimensions and
 * recheck inconsistencies. SetCAMOutputModule has to run before most members do anything useful,
 * because many of them call the output module or arranger directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using ArionInterOpTypesLib;
using CAMInterOpLib;
using RegistryModuleLib;
using TextMgrLib;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	/// <summary>
	/// Basisteil des ArrangerVM: Konstruktor, Felder, Ereignisse, Uebergabe der Host-Schnittstellen
	/// (ICAMOutputModule, IArranger) und die Hilfsmethoden, die die anderen Teile verwenden.
	/// </summary>
	public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
	{
		//=============================================================================================
		//									     Nested types
		//=============================================================================================

		#region Nested types

		/// <summary>
		/// Ein Block, in dem komplett ausgelassen wird (in mm).
		/// </summary>
		public class SkipWidth
		{
			/// <summary>
			/// A plain mm rectangle. It raises no property notifications, so changing one after it
			/// is in m_SkipFullBlocks does not make that BindingList report an item change.
			/// </summary>
			public double StartX { get; set; }
			public double StartY { get; set; }
			public double Width { get; set; }
			public double Height { get; set; }
		}

		#endregion

		//=============================================================================================
		//									     Events
		//=============================================================================================

		#region Events

		public event RebuildMenuHandler RebuildMenuEvent;

		/// <summary>
		/// Das Menue muss neu aufgebaut werden.
		/// </summary>
		private void NotifyRebuildMenu()
		{
			// With no subscriber attached, the menu rebuild request is simply dropped; subscribers
			// receive this view model as the only argument.
			if (RebuildMenuEvent != null)
			{
				RebuildMenuEvent(this);
			}
		}

		#endregion

		//=============================================================================================
		//									     Local variables
		//=============================================================================================

		#region Local variables

		// Host-Schnittstellen
		private ICAMOutputModule m_pOutputModule = null;
		/// <summary>
		/// COM arranger handed over by the host. DisposeUnmanagedResources releases it only when it
		/// is a runtime callable wrapper, then drops the reference.
		/// </summary>
		private IArranger m_pArranger = null;
		private IUnitManager m_UnitMgr = null;
		/// <summary>
		/// The dispatcher of the thread that constructed the view model. MoveFilesClicked and
		/// ExchangeFileClicked queue their work on it, so that work later runs on that thread.
		/// </summary>
		private readonly Dispatcher m_dispatcher;

		// andere View-Models
		private DeviceVM m_DeviceVM = null;
		private DeviceSettingsVM m_DeviceSettingsVM = null;

		// Objektlisten
		private ObservableCollection<EngravableObjectViewRecord> m_EngrObjList = new ObservableCollection<EngravableObjectViewRecord>();
		/// <summary>
		/// Objects the host reports as missing; it is emptied on dispose and when the whole job is
		/// removed.
		/// </summary>
		private BindingList<MissingEngravableObjectViewRecord> m_MissingObjList = new BindingList<MissingEngravableObjectViewRecord>();
		private BindingList<InconsistencyInfoEntry> m_MachineInconsistencyList = new BindingList<InconsistencyInfoEntry>();
		/// <summary>
		/// List indexes of a multi-selection. RemoveObject clears it, because removing an object
		/// shifts the positions these indexes point at.
		/// </summary>
		private List<int> m_MultiSelectedObjListIdx = new List<int>();
		private ObservableCollection<PendingJobsViewRecord> m_JobSpoolingList = new ObservableCollection<PendingJobsViewRecord>();
		private ObservableCollection<EngravingRegionItem> m_CanvasRegions = new ObservableCollection<EngravingRegionItem>();
		private BindingList<SkipWidth> m_SkipFullBlocks = new BindingList<SkipWidth>();
		/// <summary>
		/// Count kept beside m_SkipFullBlocks; nothing in this part updates it.
		/// </summary>
		private uint m_uiNrOfSkipFullBlocks = 0;

		// Auswahl
		private int m_inSelObjListIdx = -1;
		/// <summary>
		/// The selection fields below hold list indexes into m_EngrObjList, with -1 meaning none.
		/// m_inSelObjListIdx just above is clamped to the last entry after removals and set to -1
		/// when the job is removed.
		/// </summary>
		private int m_inPopupClickedObjIndex = -1;
		private int m_inPopupClickedRightOfIndex = -1;
		/// <summary>
		/// List index of the object whose data was copied. RemoveObjectByUser resets it when that
		/// object is deleted, so a paste cannot reach a different object that moved into the slot.
		/// </summary>
		private int m_inCopyObjIndex = -1;
		/// <summary>
		/// List index of the object waiting for a link partner. BindLinkObject clears it only on
		/// success, and AbortLinkObjectAndFetchSelection clears it on abort.
		/// </summary>
		private int m_inObjectToLinkIndex = -1;
		private int m_inOutputPreviewSelObj = -1;
		private bool m_boSelObjListIdxChangingAllowed = true;

		// Zustaende
		private bool m_boAddingToMissingObjListAllowed = true;
		/// <summary>
		/// While false, CheckAndSetForInconsistencies returns at once, so a caller can suspend
		/// checking during a batch of changes.
		/// </summary>
		private bool m_boConsistencyCheckAllowed = true;
		/// <summary>
		/// While false, SetArrangerDataToJobOptions writes nothing to the output module.
		/// </summary>
		private bool m_boSetArrangerDataToJobOptionsAllowed = true;
		private bool m_boDeviceChangedAndReadNewValues = false;
		private bool m_boDuringSelectLinkObject = false;
		private bool m_boFetchMarkingObject = false;
		private bool m_boFetchTextObject = false;
		private bool m_boNewObjectsAllowed = true;
		private bool m_boIsAddExchangeAllowedByJob = true;
		private bool m_boIsEndless = false;
		private bool m_boIsValidLicense = false;
		private bool m_boJobValid = false;
		private bool m_boNoJobConflict = true;
		private bool m_boOutputPreviewActive = false;
		private bool m_boOutputPreviewCalculationAllowed = true;
		private bool m_boSetFiniteFillObjectToArranger = false;
		private bool m_boShowFillObject = false;
		private bool m_boShowRelief3D = false;
		private bool m_boShowColoredLayer = false;
		private bool m_boTextInputActive = false;
		private bool m_boVariableRetainerSizeConfirmed = false;
		private bool m_boVariableRetainerSizeSelectionValid = false;
		private bool m_boAreScreenTypesAvailable = false;
		private bool m_boXMLevelEstablished = false;
		private bool m_boPrintformAnalyze3DEstablished = false;
		private bool m_boSaveUndercutCurve = false;
		private bool m_boJobActive = false;
		/// <summary>
		/// ReadJobOptionsFromDevice swaps this for a moment to force a re-read, and the catch there
		/// restores it if the read throws.
		/// </summary>
		private _EAccessLevel m_eAccessLevel = _EAccessLevel.AccessLevel_Standard;
		private _EBlowUpMode m_eInflatePrintFormMode;
		private UnitMgrLib._EUnitMode m_eUnitMode = UnitMgrLib._EUnitMode.UnitMode_Metric;

		// Masse
		private double m_dbCircum = 0;
		private double m_dbLength = 0;
		private double m_dbOldCircum = 0;
		private double m_dbOldLength = 0;
		/// <summary>
		/// Start and width of the visible objects in mm, cached by CalcJobDimension and handed to
		/// the output module's after-loading check.
		/// </summary>
		private double m_dbJobStartX = 0;
		private double m_dbJobWidth = 0;
		/// <summary>
		/// Border sizes that InitBorderParameter uses while UseFixBorder is off;
		/// WriteFixBorderParamsToRegistry fills them from SavedBorderSizeX/Y.
		/// </summary>
		private double m_dbSavedBorderSizeXMM = 0;
		private double m_dbSavedBorderSizeYMM = 0;
		private double m_dbPrintFormOpenArea = 0;
		private double m_dbPrintFormPrintedAreaPercent = 0;
		private double m_dbPrintFormPrintedAreaSquare = 0;

		// Ausgabevorschau
		private System.Drawing.Bitmap m_OutputPreviewBitmap = null;
		/// <summary>
		/// The preview bitmap is owned here; AbortOutputPreviewBitmapOnly disposes it and sets it
		/// back to null.
		/// </summary>
		private Rect m_rcOutPrevSelInFile = Rect.Empty;
		private double m_dbOutputPreviewWidth = 0;
		private double m_dbOutputPreviewHeight = 0;

		// Texte
		private string m_strCurrentLoadedJobPath = string.Empty;
		private string m_strCurrentLoadedJobTempPath = string.Empty;
		private string m_strDeviceName = string.Empty;
		private string m_strLengthUnitExtension = "mm";
		private string m_strLpCMExtension = string.Empty;
		private string m_strCurrentUndercutCurveName = string.Empty;
		private string m_strSelectedUndercutCurve = string.Empty;

		// Material- und Unterschnittkurven
		private ObservableCollection<CMaterialListStruct> m_AvailableMaterialList = new ObservableCollection<CMaterialListStruct>();
		private ObservableCollection<string> m_AvailableUndercutCurveList = new ObservableCollection<string>();
		private ObservableCollection<string> m_DisplayedAvailableUndercutCurveList = new ObservableCollection<string>();
		private ObservableCollection<string> m_AvailableCustomers = new ObservableCollection<string>();
		private ObservableCollection<ushort> m_AvailableMeshs = new ObservableCollection<ushort>();
		private ObservableCollection<PrintingFormPageVM.DataSetCollection> m_AvailableDataSets = new ObservableCollection<PrintingFormPageVM.DataSetCollection>();
		private ObservableCollection<ChartRequestInfo> m_UndercutCurveData = new ObservableCollection<ChartRequestInfo>();
		/// <summary>
		/// Values of the curve as last loaded or saved. The chart edits a separate copy, so this
		/// list is what an edit is compared against.
		/// </summary>
		private List<double> m_adbUndercutCurveDataValues = new List<double>();

		// Variable Retainer
		private DeviceSettingsVM.CRetainerSettings m_CurrentRetainerSettings = null;
		private RetainerSizeItem m_DefaultItem = new RetainerSizeItem();

		// Ansicht
		private LinkCollection m_AvailableLinksOfView = null;
		private LinkCollection m_VisibleLinks = null;
		private DetailsPageSelectorCB m_DetailsPageSelectorCB = null;
		private ScaleValueForTrackballChangedCB m_ScaleValueForTrackballChangedCB = null;

		// Kommandos
		private RelayCommand<EAddObjectType> m_AddObjectCommand;
		private RelayCommand m_ExchangeFileCommand;
		private RelayCommand m_ExchangeFilesCommand;
		private RelayCommand m_DuplicateObjectCommand;
		private RelayCommand m_CopyDataCommand;
		private RelayCommand m_PasteDataCommand;
		private RelayCommand<bool> m_SelectLinkCommand;
		private RelayCommand m_SaveAllFilesCommand;
		private RelayCommand m_RegionSettingsCommand;
		private RelayCommand m_LoadRegionsCommand;
		private RelayCommand m_RemoveRegionsCommand;
		private RelayCommand m_outputPreviewZoom1;
		private RelayCommand m_outputPreviewZoomIn;
		private RelayCommand m_outputPreviewZoomOut;
		private RelayCommand<EPanDirection> m_OutputPreviewPan;
		private RelayCommand m_I40_DeleteParameterCommand;
		private RelayCommand m_AcceptInconsistenciesCommand;
		private RelayCommand m_SolveConflictsCommand;
		private RelayCommand<EMoveMode> m_MoveCommand;
		private RelayCommand m_RemoveObjectCommand;
		private RelayCommand m_EditEmptySpaceCommand;
		private RelayCommand<LoadFileParams> m_LoadFileCommand;

		#endregion

		//=============================================================================================
		//									     Construction
		//=============================================================================================

		#region Construction

		public ArrangerVM()
		{
			// Captured first, so every later BeginInvoke goes to the thread that created the view
			// model, usually the UI thread.
			m_dispatcher = Dispatcher.CurrentDispatcher;
			CurrentUser = Environment.UserName;
			// These three commands are created eagerly with CanExecute lambdas that read the
			// current property values on each query. The other commands are built lazily by their
			// properties.
			m_I40_DeleteParameterCommand = new RelayCommand(I40_DeleteParameter, () => { return CanI40_DeleteParameter; });
			m_AcceptInconsistenciesCommand = new RelayCommand(AcceptInconsistencies, () => { return CanAcceptInconsistencies; });
			m_SolveConflictsCommand = new RelayCommand(SolveConflicts, () => { return CanSolveConflicts; });
		}

		/// <summary>
		/// Der Host uebergibt hier sein Ausgabemodul und den Arranger.
		/// </summary>
		public void SetCAMOutputModule([In, MarshalAs(UnmanagedType.Interface)] ICAMOutputModule u_pOutputModule,
			[In, MarshalAs(UnmanagedType.Interface)] IArranger u_pArranger)
		{
			// Both references are stored before the unit manager is queried, because UnitChanged
			// below may already need the output module.
			m_pOutputModule = u_pOutputModule;
			m_pArranger = u_pArranger;
			// Einheiten-Manager holen und als Empfaenger fuer Einheitenwechsel eintragen:
			ArionGlobals.DllGetUnitMgr(ref m_UnitMgr, false);
			if (m_UnitMgr != null)
			{
				m_UnitMgr.AddUnitSinkObjToList(this);
			}
			// Applies the current unit once at once, so unit extensions are right before any unit
			// change event arrives.
			UnitChanged();
		}

		/// <summary>
		/// Uebergibt die anderen View-Models.
		/// </summary>
		public void SetViewModels(DeviceVM u_DeviceVM, DeviceSettingsVM u_DeviceSettingsVM)
		{
			m_DeviceVM = u_DeviceVM;
			m_DeviceSettingsVM = u_DeviceSettingsVM;
		}

		protected override void DisposeManagedResources()
		{
			// The preview bitmap is disposed first; then both object lists are emptied, which
			// notifies any view still bound to them.
			AbortOutputPreviewBitmapOnly();
			m_EngrObjList.Clear();
			m_MissingObjList.Clear();
		}

		protected override void DisposeUnmanagedResources()
		{
			// Unbind runs while the arranger reference is still set. Only then is the COM object
			// released and both host references cleared, so later calls find null instead of a
			// released wrapper.
			Unbind();
			if (m_pArranger != null && Marshal.IsComObject(m_pArranger))
			{
				Marshal.ReleaseComObject(m_pArranger);
			}
			m_pArranger = null;
			m_pOutputModule = null;
		}

		private void AbortOutputPreviewBitmapOnly()
		{
			if (m_OutputPreviewBitmap != null)
			{
				m_OutputPreviewBitmap.Dispose();
				m_OutputPreviewBitmap = null;
			}
		}

		#endregion

		//=============================================================================================
		//									     Properties
		//=============================================================================================

		#region Host interfaces

		public ICAMOutputModule CAMOutputModule
		{
			get { return m_pOutputModule; }
		}

		public IArranger ArrangerItf
		{
			get { return m_pArranger; }
		}

		#endregion

		#region Job state

		public bool IsJobEditor
		{
			// False until SetViewModels has supplied a DeviceVM.
			get { return (m_DeviceVM != null) && m_DeviceVM.IsJobEditor; }
		}

		public bool IsSmartGUI
		{
			get
			{
				if (m_pOutputModule == null)
				{
					return false;
				}
				_EGUIMode eGUIMode;
				// The mode is asked from the output module on every read and not cached; without a
				// module the answer is false.
				m_pOutputModule.GetMachineGUIMode(out eGUIMode);
				return eGUIMode == _EGUIMode.GUIMode_smart;
			}
		}

		public bool JobActive
		{
			get { return m_boJobActive; }
			private set
			{
				// Raises a change only on a real transition, so a repeated active report from the
				// device does not notify bindings again.
				if (m_boJobActive != value)
				{
					m_boJobActive = value;
					OnPropertyChanged("JobActive");
				}
			}
		}

		public bool MachineActionActive { get; private set; }

		public bool PrintformMeasurementActive { get; private set; }

		public bool JobPresent
		{
			// Counts all records, invisible ones included, so a job with only hidden objects still
			// counts as present.
			get { return m_EngrObjList.Count > 0; }
		}

		public bool OptionDialogNeccessary
		{
			get { return JobPresent; }
		}

		public bool IsApplicationBusy { get; set; }

		public bool JobLoadingInBackground { get; set; }

		public bool FileLoadingInBackground { get; set; }

		public bool Analyzed3DPrintformValid { get; set; }

		public double HeadDistance { get; set; }

		public bool IsInlayObjectManipulationEnabled { get; set; }

		public int ArrangerIndexForDuplicate { get; set; } = -1;

		public bool UpdateObjectTracker { get; set; }

		public Rect WarningRect { get; set; }

		public double PositioningZoom { get; set; } = 1.0;

		public double PositioningScaling { get; private set; } = 1.0;

		public double JobDetailsHeight { get; private set; }

		public string PopupInfo
		{
			get { return m_strPopupInfo; }
			set
			{
				// Notifies on every assignment, even of the same text, so a binding re-reads the
				// popup text on each set.
				m_strPopupInfo = value;
				OnPropertyChanged("PopupInfo");
			}
		}
		private string m_strPopupInfo = string.Empty;

		public bool ShowPopupInfo
		{
			get { return m_boShowPopupInfo; }
			set
			{
				m_boShowPopupInfo = value;
				OnPropertyChanged("ShowPopupInfo");
			}
		}
		private bool m_boShowPopupInfo = false;

		public string UnitExtension
		{
			get { return m_strLengthUnitExtension; }
		}

		public string LpCMExtension
		{
			get { return m_strLpCMExtension; }
		}

		#endregion

		#region Job options

		private bool m_boOptionsTestOutput;
		private bool m_boOptionsTestOutputAllowed;
		private bool m_boOptionsContinueEngravingAt;
		private bool m_boOptionsContinueEngravingAtAllowed;
		private double m_dbOptionsContinueEngravingAtPos;
		private bool m_boOptionsInflatePrintForm;
		private bool m_boOptionsInflatePrintFormAllowedToManipulate;
		private bool m_boOptionsMultiPassesAllowed;
		private int m_inOptionsNrOfOutputs = 1;
		private bool m_boOptionsMultiLayer;
		private int m_inOptionsMultiLayerBeginAt = 1;
		private bool m_boOptionsSkippingAllowed;
		private bool m_boOptionsMillingAllowed;
		private bool m_boOptionsHooverAllowed;
		private bool m_boOptionsSkipFullArea;
		private bool m_boOptionsMillFullArea;
		private bool m_boOptionsHooverAfterEngrave;

		public bool Options_TestOutput { get { return m_boOptionsTestOutput; } set { SetOption(ref m_boOptionsTestOutput, value); } }
		public bool Options_TestOutputAllowed { get { return m_boOptionsTestOutputAllowed; } set { SetOption(ref m_boOptionsTestOutputAllowed, value); } }
		public bool Options_ContinueEngravingAt { get { return m_boOptionsContinueEngravingAt; } set { SetOption(ref m_boOptionsContinueEngravingAt, value); } }
		public bool Options_ContinueEngravingAtAllowed { get { return m_boOptionsContinueEngravingAtAllowed; } set { SetOption(ref m_boOptionsContinueEngravingAtAllowed, value); } }
		public double Options_ContinueEngravingAtPos { get { return m_dbOptionsContinueEngravingAtPos; } set { SetOption(ref m_dbOptionsContinueEngravingAtPos, value); } }
		public bool Options_InflatePrintForm { get { return m_boOptionsInflatePrintForm; } set { SetOption(ref m_boOptionsInflatePrintForm, value); } }
		public bool Options_InflatePrintFormAllowedToManipulate { get { return m_boOptionsInflatePrintFormAllowedToManipulate; } set { SetOption(ref m_boOptionsInflatePrintFormAllowedToManipulate, value); } }
		public bool Options_MultiPassesAllowed { get { return m_boOptionsMultiPassesAllowed; } set { SetOption(ref m_boOptionsMultiPassesAllowed, value); } }
		public int Options_NrOfOutputs { get { return m_inOptionsNrOfOutputs; } set { SetOption(ref m_inOptionsNrOfOutputs, value); } }
		public bool Options_MultiLayer { get { return m_boOptionsMultiLayer; } set { SetOption(ref m_boOptionsMultiLayer, value); } }
		public int Options_MultiLayer_BeginAt { get { return m_inOptionsMultiLayerBeginAt; } set { SetOption(ref m_inOptionsMultiLayerBeginAt, value); } }
		public bool Options_SkippingAllowed { get { return m_boOptionsSkippingAllowed; } set { SetOption(ref m_boOptionsSkippingAllowed, value); } }
		public bool Options_MillingAllowed { get { return m_boOptionsMillingAllowed; } set { SetOption(ref m_boOptionsMillingAllowed, value); } }
		public bool Options_HooverAllowed { get { return m_boOptionsHooverAllowed; } set { SetOption(ref m_boOptionsHooverAllowed, value); } }
		public bool Options_SkipFullArea { get { return m_boOptionsSkipFullArea; } set { SetOption(ref m_boOptionsSkipFullArea, value); } }
		public bool Options_MillFullArea { get { return m_boOptionsMillFullArea; } set { SetOption(ref m_boOptionsMillFullArea, value); } }
		public bool Options_HooverAfterEngrave { get { return m_boOptionsHooverAfterEngrave; } set { SetOption(ref m_boOptionsHooverAfterEngrave, value); } }

		/// <summary>
		/// Setzt eine Auftragsoption und meldet die Aenderung (die Ansichten zeigen die vom Geraet gelesenen Werte).
		/// </summary>
		private void SetOption<T>(ref T u_Field, T u_Value, [System.Runtime.CompilerServices.CallerMemberName] string u_strName = null)
		{
			// CallerMemberName fills in the calling property's name, so each option property
			// notifies under its own name. Assigning the current value, for example
			// Options_NrOfOutputs = 1 while it is already 1, raises nothing.
			if (!EqualityComparer<T>.Default.Equals(u_Field, u_Value))
			{
				u_Field = u_Value;
				OnPropertyChanged(u_strName);
			}
		}

		public bool Options_AreScreenTypesAvailable
		{
			get { return m_boAreScreenTypesAvailable; }
		}

		public ObservableCollection<RetainerSizeItem> Options_PrintFormList { get; set; } = new ObservableCollection<RetainerSizeItem>();

		public ObservableCollection<CircumferenceItem> Options_CircumferenceList { get; set; } = new ObservableCollection<CircumferenceItem>();

		public RetainerSizeItem SelectedPrintFormItem { get; set; }

		public CircumferenceItem SelectedCircumferenceItem { get; set; }

		public string SelectedPrintFormName
		{
			get { return (SelectedPrintFormItem != null) ? SelectedPrintFormItem.Name : string.Empty; }
		}

		public double OutputPreviewWidth
		{
			get { return m_dbOutputPreviewWidth; }
			set { m_dbOutputPreviewWidth = value; OnPropertyChanged("OutputPreviewWidth"); }
		}

		public double OutputPreviewHeight
		{
			get { return m_dbOutputPreviewHeight; }
			set { m_dbOutputPreviewHeight = value; OnPropertyChanged("OutputPreviewHeight"); }
		}

		/// <summary>
		/// Druckformlaenge und -umfang duerfen im Positionierungsfeld bearbeitet werden.
		/// </summary>
		public bool EditCanvasLengthInsidePosCtrlAllowed { get; set; }

		public bool EditCanvasCircumferenceInsidePosCtrlAllowed { get; set; }

		public bool IsMultiLayerOutput
		{
			get { return Options_MultiLayer; }
		}

		public int SelOutputPreviewLayerIdx { get; set; } = -1;

		/// <summary>
		/// Schreibt die Auftragsoptionen des Arrangers in das Ausgabemodul.
		/// </summary>
		private void SetArrangerDataToJobOptions()
		{
			// Skipped while writing is suspended or before the host has supplied its output
			// module.
			if (!m_boSetArrangerDataToJobOptionsAllowed || (m_pOutputModule == null))
			{
				return;
			}
			m_pOutputModule.SetOptionsTestOutput(Convert.ToSByte(Options_TestOutput));
			m_pOutputModule.SetOptionsInflatePrintform(Convert.ToSByte(Options_InflatePrintForm));
			// The multi-layer start is 1-based in the UI and 0-based for the module, clamped at
			// zero: 1 becomes 0, 3 becomes 2, and 0 or a negative value becomes 0.
			m_pOutputModule.SetOptionsNrOfOutputs(Options_NrOfOutputs, Convert.ToSByte(Options_MultiLayer), Math.Max(Options_MultiLayer_BeginAt - 1, 0));
		}

		/// <summary>
		/// Liest die Auftragsoptionen des aktuellen Geraetes.
		/// </summary>
		private void ReadJobOptionsFromDevice()
		{
			// The real level is kept in a local variable. The field is then set to the other
			// level, so UpdateServiceAccess sees a change and reads the options. For example,
			// Standard stores Service here and the call passes 0.
			_EAccessLevel eAccessLevel = AccessLevel;
			// UpdateServiceAccess liest die Optionen nur bei einem Wechsel der Zugriffsebene;
			// die gespeicherte Ebene wird deshalb vorher auf eine andere gesetzt:
			m_eAccessLevel = (eAccessLevel == _EAccessLevel.AccessLevel_Service) ? _EAccessLevel.AccessLevel_Standard : _EAccessLevel.AccessLevel_Service;
			try
			{
				UpdateServiceAccess(Convert.ToSByte(eAccessLevel == _EAccessLevel.AccessLevel_Service));
			}
			catch
			{
				// die voruebergehende Ebene (Service) bleibt nie stehen:
				m_eAccessLevel = eAccessLevel;
				// The exception is rethrown after restoring the real level, so the caller sees the
				// failure while the field does not keep the temporary level.
				throw;
			}
			OnPropertyChanged("AccessLevel");
		}

		public void ReadAutoPowerOnOffPropertiesFromDevice()
		{
			ReadJobOptionsFromDevice();
		}

		#endregion

		#region Border

		public double BorderSizeX { get; set; }
		public double BorderSizeY { get; set; }
		public double BorderSizeXMax { get; set; }
		public double BorderSizeYMax { get; set; }
		public double SavedBorderSizeX { get; set; }
		public double SavedBorderSizeY { get; set; }
		public bool UseFixBorder { get; set; }
		public bool FixBorderPreEngraveBorderMode { get; set; }
		public double FixBorderDistanceFromFile { get; set; }
		public double FixBorderLineWidth { get; set; }
		public double FixBorderResolution { get; set; } = 1;
		public double FixBorderFocusDifference { get; set; }
		public bool FixBorderDepthMode { get; set; } = true;
		public int FixBorderPower { get; set; }

		public double ScreenOffset_Left
		{
			// Both offsets read 0 until SetViewModels has supplied the device settings.
			get { return (m_DeviceSettingsVM != null) ? m_DeviceSettingsVM.GetAxisParameters.Offset_Left : 0; }
		}

		public double ScreenOffset_Right
		{
			get { return (m_DeviceSettingsVM != null) ? m_DeviceSettingsVM.GetAxisParameters.Offset_Right : 0; }
		}

		public void ScreenOffsetChanged()
		{
			OnPropertyChanged("ScreenOffset_Left");
			OnPropertyChanged("ScreenOffset_Right");
			// Zero extra offset: the retainer check only tests the length against the two screen
			// offsets themselves.
			CheckForVariableRetainerScreenOffset(0);
			NotifyRebuildMenu();
		}

		/// <summary>
		/// Setzt die Passepartoutparameter auf die gespeicherten Werte zurueck und gibt sie an den Arranger.
		/// </summary>
		private void InitBorderParameter(bool u_boSetToArranger)
		{
			_JobBorderParams borderParams = new _JobBorderParams();
			// Fix border mode takes the sizes edited in the UI; otherwise it takes the mm values
			// last stored by WriteFixBorderParamsToRegistry.
			borderParams.dbSizeX = UseFixBorder ? SavedBorderSizeX : m_dbSavedBorderSizeXMM;
			borderParams.dbSizeY = UseFixBorder ? SavedBorderSizeY : m_dbSavedBorderSizeYMM;
			borderParams.dbCuttingBoxDistanceFromFile = FixBorderDistanceFromFile;
			borderParams.dbCuttingBoxThickness = FixBorderLineWidth;
			borderParams.dbRes = FixBorderResolution;
			borderParams.dbFocus = FixBorderFocusDifference;
			borderParams.inDepthPercent = FixBorderPower;
			borderParams.eDepthMode = FixBorderDepthMode ? _EEngravingBorderDepthMode.DepthMode_EngravingDepth : _EEngravingBorderDepthMode.DepthMode_PowerLimit;
			borderParams.eMode = FixBorderPreEngraveBorderMode ? _EEngravingBorderMode.BorderMode_PreEngraveBorder : _EEngravingBorderMode.BorderMode_CuttingBox;
			// The UI sizes follow what was built, whether or not the arranger receives the
			// parameters.
			BorderSizeX = borderParams.dbSizeX;
			BorderSizeY = borderParams.dbSizeY;
			// With u_boSetToArranger false, only the view side is reset, for example when the
			// caller sends the border to the arranger later itself.
			if (u_boSetToArranger && (m_pArranger != null))
			{
				m_pArranger.SetBorderParams(borderParams);
			}
			OnPropertyChanged("BorderSizeX");
			OnPropertyChanged("BorderSizeY");
		}

		/// <summary>
		/// Das Vorgravur-Passepartout ist nur im Endlichmodus moeglich.
		/// </summary>
		private void CheckForPreEngraveBorderPossibility(bool u_boUpdate)
		{
			// Endless devices cannot keep the pre-engrave mode. It is switched off, and with
			// u_boUpdate the border is rebuilt and sent to the arranger at once.
			if (IsEndless && FixBorderPreEngraveBorderMode)
			{
				FixBorderPreEngraveBorderMode = false;
				if (u_boUpdate)
				{
					InitBorderParameter(true);
				}
			}
		}

		private void WriteFixBorderParamsToRegistry()
		{
			// Copies the UI sizes into the mm fields that InitBorderParameter uses while fix
			// border mode is off.
			m_dbSavedBorderSizeXMM = SavedBorderSizeX;
			m_dbSavedBorderSizeYMM = SavedBorderSizeY;
		}

		/// <summary>
		/// Prueft, ob der variable Retainer den Bildschirmversatz noch einhaelt.
		/// </summary>
		private void CheckForVariableRetainerScreenOffset(double u_dbScreenOffset)
		{
			// Valid needs support, a valid retainer, a selected print form and a positive
			// remaining length. Example: Length 1000, left offset 20, right offset 30 and extra
			// offset 0 leave 950, which is valid; an extra offset of 950 makes it invalid.
			m_boVariableRetainerSizeSelectionValid = VariableRetainerSizeSupported && ValidRetainer &&
				(SelectedPrintFormItem != null) && (Length - ScreenOffset_Left - ScreenOffset_Right - u_dbScreenOffset > 0);
			OnPropertyChanged("VariableRetainerConfirmed");
		}

		#endregion

		#region I4.0

		public bool I40_ValidParameters { get; set; }
		public string I40_OrderNumber { get; set; } = string.Empty;
		public string I40_ProductCode { get; set; } = string.Empty;
		public string I40_QuantityToProduce { get; set; } = string.Empty;
		public string I40_RecipeName { get; set; } = string.Empty;

		private void SetI40ParameterInvalid()
		{
			// All text fields are emptied with the flag, but only the flag raises a notification.
			I40_ValidParameters = false;
			I40_OrderNumber = string.Empty;
			I40_ProductCode = string.Empty;
			I40_QuantityToProduce = string.Empty;
			I40_RecipeName = string.Empty;
			OnPropertyChanged("I40_ValidParameters");
		}

		/// <summary>
		/// Prueft, ob die I4.0-Parameter vorhanden sind; falls nicht, werden sie aus einer Datei geladen.
		/// </summary>
		public bool CheckForI40(bool u_boAskForFile)
		{
			// Without device settings, or when the device doesn't support the feature, the check
			// passes and no parameters are needed.
			if ((m_DeviceSettingsVM == null) || !GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support)
			{
				return true;
			}
			if (I40_ValidParameters)
			{
				return true;
			}
			// Short-circuits: with u_boAskForFile false nothing is loaded and the result is false.
			// Otherwise the load has to succeed and also leave the parameters valid.
			return u_boAskForFile && I40_LoadParameterInt() && I40_ValidParameters;
		}

		/// <summary>
		/// Liest einen Wert eines XML-Unterknotens; fehlt er, bleibt der Vorgabewert.
		/// </summary>
		private T GetValue<T>(XElement u_Node, string u_strName, T u_Default)
		{
			// A null node, a missing child element and an empty element all return u_Default.
			XElement element = (u_Node != null) ? u_Node.Element(u_strName) : null;
			if ((element == null) || string.IsNullOrEmpty(element.Value))
			{
				return u_Default;
			}
			// Uses the invariant culture, so "1.5" becomes 1.5 whatever the user's locale. Text
			// that doesn't convert makes Convert.ChangeType throw rather than fall back to the
			// default.
			return (T)Convert.ChangeType(element.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		#endregion

		#region Spooling

		public ObservableCollection<PendingJobsViewRecord> JobSpoolingList
		{
			get { return m_JobSpoolingList; }
		}

		public PendingJobsViewRecord SelectedJob { get; set; }

		public List<string> SpoolingDevices { get; set; } = new List<string>();

		public Dictionary<int, string> DeviceIdToNameDict { get; set; } = new Dictionary<int, string>();

		public Dictionary<string, int> DeviceNameToIdDict { get; set; } = new Dictionary<string, int>();

		public Dictionary<int, string> JobEditorIdToNameDict { get; set; } = new Dictionary<int, string>();

		public void ResetSpoolingList()
		{
			// The clear runs under a lock on the list object itself, so other code locking the
			// same list does not see it half cleared. The notification is raised outside the lock.
			lock (m_JobSpoolingList)
			{
				m_JobSpoolingList.Clear();
			}
			OnPropertyChanged("JobSpoolingList");
		}

		#endregion

		#region Event handlers of the other view models

		public void UpdateJobActiveEventHandler(object sender, string jobName, bool active, bool aborted)
		{
			// Only the active flag is used; the menu is rebuilt because its items depend on
			// whether a job runs.
			JobActive = active;
			NotifyRebuildMenu();
		}

		public void UpdateMachineActionActiveEventHandler(object sender, bool active)
		{
			MachineActionActive = active;
			OnPropertyChanged("MachineActionActive");
		}

		public void HeadPosChangedEventHandler(object sender)
		{
			// Die Arranger-Seite zeigt in dieser Version keine Kopfposition; nichts zu aktualisieren.
		}

		public void UpdatePrintformMeasurementActiveEventHandler(object sender)
		{
			// A sender that isn't a DeviceVM counts as no measurement running.
			PrintformMeasurementActive = (sender as DeviceVM) != null && ((DeviceVM)sender).PrintformMeasurementActive;
			OnPropertyChanged("PrintformMeasurementActive");
		}

		public void PolicyChangedEventHandler(object sender)
		{
			// The policy decides whether new objects may be added, so that property and the menu
			// are refreshed.
			OnPropertyChanged("NewObjectsAllowed");
			NotifyRebuildMenu();
		}

		public void AccessLevelChangedEventHandler(object sender, _EAccessLevel u_eAccessLevel)
		{
			AccessLevel = u_eAccessLevel;
		}

		public void OnPluginDlgClosed()
		{
			AbortOutputPreviewBitmap();
		}

		public bool OnPluginDlgClosing()
		{
			// The plugin dialog may close only while no job runs and the application isn't busy.
			return !JobActive && !IsApplicationBusy;
		}

		#endregion

		//=============================================================================================
		//									     Object list
		//=============================================================================================

		#region Object list

		/// <summary>
		/// Gleicht die Objektliste mit dem Arranger ab (neue Objekte werden angehaengt, entfernte geloescht),
		/// sortiert sie nach der Position und vergibt die Listenindizes der sichtbaren Objekte neu.
		/// </summary>
		private void UpdateVisibleListObjIdxList()
		{
			// Without an arranger the list is only re-sorted and renumbered, not synced.
			if (m_pArranger != null)
			{
				uint uiNrOfObjects = 0;
				m_pArranger.GetNrOfObjects(out uiNrOfObjects);
				// Walks backwards so RemoveAt doesn't shift entries still to be visited. Records
				// whose arranger index is at or above the arranger's count belong to objects that
				// no longer exist; with 3 objects, a record for index 3 goes.
				for (int i = m_EngrObjList.Count - 1; i >= 0; --i)
				{
					if (m_EngrObjList[i].ArrangerIdx >= uiNrOfObjects)
					{
						m_EngrObjList.RemoveAt(i);
					}
				}
				// Every arranger index without a record gets a new one appended; the sort below
				// then puts it in place.
				for (uint ui = 0; ui < uiNrOfObjects; ++ui)
				{
					if (!m_EngrObjList.Any(item => item.ArrangerIdx == ui))
					{
						m_EngrObjList.Add(new EngravableObjectViewRecord(this, ui));
					}
				}
			}

			// Die Liste wird nach der Position sortiert (von links, bei gleichem X von unten):
			List<EngrObjSortStruct> sortedObjects = m_EngrObjList.Select(item => new EngrObjSortStruct(item)).ToList();
			// Each sorted entry is moved into slot i in turn. Slots before i already hold their
			// final records, so the Move only pulls from later slots.
			sortedObjects.Sort();
			for (int i = 0; i < sortedObjects.Count; ++i)
			{
				int inCurrentIdx = m_EngrObjList.IndexOf(m_EngrObjList.First(item => item.ArrangerIdx == sortedObjects[i].m_uiArrangerIdx));
				if (inCurrentIdx != i)
				{
					m_EngrObjList.Move(inCurrentIdx, i);
				}
			}

			// Der Listenindex ist die Position in m_EngrObjList (so wird CurSelObjListIdx verwendet),
			// unsichtbare Objekte haben keinen:
			for (int i = 0; i < m_EngrObjList.Count; ++i)
			{
				// Invisible records keep their slot but get -1, so visible indexes can have gaps.
				// For [A visible, B hidden, C visible] the list indexes are 0, -1 and 2.
				m_EngrObjList[i].ListIdx = m_EngrObjList[i].IsVisibleInList ? i : -1;
			}
			OnPropertyChanged("EngrObjList");
			OnPropertyChanged("NrOfCanvasObjects");
		}

		/// <summary>
		/// Entfernt u_inCount Objekte ab dem Arranger-Index aus dem Arranger und aus der Liste.
		/// </summary>
		private void RemoveObject(uint u_uiArrangerIdx, int u_inCount)
		{
			// Removes u_inCount consecutive objects at the same arranger index. After each removal
			// the following objects move down by one, so the same index then names the next
			// object. Example: removing 2 at index 1 among 0..3 takes old 1, then old 2, and old 3
			// ends as 1.
			for (int i = 0; i < u_inCount; ++i)
			{
				EngravableObjectViewRecord item = m_EngrObjList.FirstOrDefault(obj => obj.ArrangerIdx == u_uiArrangerIdx);
				if (m_pOutputModule != null)
				{
					// The area bookkeeping is released before the arranger forgets the object,
					// while its index is still valid there. This step expects the arranger to be
					// set.
					m_pOutputModule.RemoveObjectFromArea((int)u_uiArrangerIdx, BorderSizeX, BorderSizeY);
				}
				m_pArranger.RemoveObject(u_uiArrangerIdx);
				if (item != null)
				{
					m_EngrObjList.Remove(item);
				}
				// die folgenden Objekte ruecken im Arranger um eins nach vorne:
				foreach (EngravableObjectViewRecord obj in m_EngrObjList)
				{
					if (obj.ArrangerIdx > u_uiArrangerIdx)
					{
						obj.ArrangerIdx = obj.ArrangerIdx - 1;
					}
				}
			}
			// Multi-selection indexes are stale after the shift and are dropped. The single
			// selection is clamped to the new last entry, which is -1 when the list is empty.
			m_MultiSelectedObjListIdx.Clear();
			if (m_inSelObjListIdx >= m_EngrObjList.Count)
			{
				m_inSelObjListIdx = m_EngrObjList.Count - 1;
			}
		}

		/// <summary>
		/// Der Benutzer loescht das Objekt mit dem Listenindex.
		/// </summary>
		public void RemoveObjectByUser(int u_inObjListIdx)
		{
			if ((u_inObjListIdx < 0) || (u_inObjListIdx >= m_EngrObjList.Count))
			{
				return;
			}
			// A pending fetch is ended first, since it could refer to the object being removed.
			FetchMarkingObject = false;
			FetchTextObject = false;
			if (m_inCopyObjIndex == u_inObjListIdx)
			{
				CopyObjIndex = -1;
			}
			// Converts the list index to the arranger index, then resyncs the list, because list
			// indexes and order change after the removal.
			RemoveObject(m_EngrObjList[u_inObjListIdx].ArrangerIdx, 1);
			UpdateVisibleListObjIdxList();
			CalcJobDimension();
			JobValidFromArranger = m_EngrObjList.Count > 0;
			// With objects left, the whole job is rechecked. With none, there is nothing to check:
			// the machine list is cleared and the job counts as conflict-free.
			if (m_EngrObjList.Count > 0)
			{
				CheckAndSetForInconsistencies(-1);
			}
			else
			{
				m_MachineInconsistencyList.Clear();
				JobNoConflictFromArranger = true;
			}
			OnPropertyChanged("JobPresent");
			OnPropertyChanged("IsAnyFileObject");
			OnPropertyChanged("NoTemplateObjects");
			OnPropertyChanged("OnlyTemplateObjects");
			NotifyRebuildMenu();
		}

		/// <summary>
		/// Entfernt den ganzen Job.
		/// </summary>
		public void RemoveJob(bool u_boAsk)
		{
			if (u_boAsk && (m_EngrObjList.Count > 0))
			{
				// Asks only when there is something to lose; any answer other than yes leaves the
				// job untouched.
				ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_LyrPositionAllObjectsLost);
				if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
				{
					return;
				}
			}
			// The preview is stopped before the objects it shows are removed.
			AbortOutputPreviewBitmap();
			OutputPreviewActive = false;
			if (m_pOutputModule != null)
			{
				m_pOutputModule.RemoveAllObjectsFromArea();
			}
			for (int i = m_EngrObjList.Count - 1; i >= 0; --i)
			{
				// Each listed object is removed from the arranger by its arranger index before the
				// records are cleared.
				m_pArranger.RemoveObject(m_EngrObjList[i].ArrangerIdx);
			}
			m_EngrObjList.Clear();
			m_MissingObjList.Clear();
			m_MachineInconsistencyList.Clear();
			m_MultiSelectedObjListIdx.Clear();
			m_inSelObjListIdx = -1;
			// Goes through the property, not the field, so bindings learn that nothing is copied
			// any more.
			CopyObjIndex = -1;
			m_strCurrentLoadedJobPath = string.Empty;
			m_strCurrentLoadedJobTempPath = string.Empty;
			// The I4.0 data belonged to the removed job and is reset with it.
			SetI40ParameterInvalid();
			CalcJobDimension();
			JobValidFromArranger = false;
			JobNoConflictFromArranger = true;
			OnPropertyChanged("CurSelObjListIdx");
			OnPropertyChanged("JobPresent");
			OnPropertyChanged("IsAnyFileObject");
			OnPropertyChanged("NoTemplateObjects");
			OnPropertyChanged("OnlyTemplateObjects");
			NotifyRebuildMenu();
		}

		/// <summary>
		/// Laden der Oeffnen-Seite: die Dateien ihrer Ladeparameter werden neue Objekte.
		/// </summary>
		public System.Windows.Input.ICommand LoadFileCommand
		{
			get
			{
				if (m_LoadFileCommand == null)
				{
					// Built on first use; each execution loads the parameters' files, selects the
					// output page and has no preset separations.
					m_LoadFileCommand = new RelayCommand<LoadFileParams>(u_LoadParams => LoadFile(u_LoadParams, true, null));
				}
				return m_LoadFileCommand;
			}
		}

		/// <summary>
		/// Laedt die ausgewaehlten Dateien als neue Objekte.
		/// </summary>
		private void LoadFile(LoadFileParams u_LoadParams, bool u_boSelectOutputPage, sbyte[] u_aboSeparationsToOpen)
		{
			sbyte boLoadingAborted = 0;
			// When the caller gives no separations, those ticked in the file dialog are passed,
			// one sbyte per separation, 1 if selected.
			if ((u_aboSeparationsToOpen == null) && (u_LoadParams.Sep != null) && (u_LoadParams.Sep.Count > 0))
			{
				// die im Dateidialog ausgewaehlten Separationen:
				u_aboSeparationsToOpen = u_LoadParams.Sep.Select(sep => Convert.ToSByte(sep.Selected)).ToArray();
			}
			// Set for the duration of the host call. The finally clears it even when opening
			// throws, so the busy state can't get stuck.
			FileLoadingInBackground = true;
			try
			{
				// This view model is passed as the callback the host reports loading progress and
				// problems to.
				m_pOutputModule.OpenSelectedFiles(u_LoadParams.SelectedFiles, Convert.ToSByte(u_LoadParams.Invert), u_LoadParams.Rotate,
					u_LoadParams.PDFPage, u_aboSeparationsToOpen, u_LoadParams.PDFRes, this, out boLoadingAborted);
			}
			finally
			{
				FileLoadingInBackground = false;
			}
			// An aborted load leaves the list, selection and job state as they were.
			if (Convert.ToBoolean(boLoadingAborted))
			{
				return;
			}
			UpdateVisibleListObjIdxList();
			if (m_EngrObjList.Count > 0)
			{
				// Selects the last record of the freshly sorted list, not necessarily the file
				// just loaded.
				CurSelObjListIdx = m_EngrObjList.Count - 1;
			}
			CalcJobDimension();
			JobValidFromArranger = m_EngrObjList.Count > 0;
			CheckForInconsistenciesAfterLoading();
			OnPropertyChanged("JobPresent");
			OnPropertyChanged("IsAnyFileObject");
			OnPropertyChanged("NoTemplateObjects");
			OnPropertyChanged("OnlyTemplateObjects");
			NotifyRebuildMenu();
		}

		/// <summary>
		/// Fuegt Dateien (Drag and Drop der Detailseite) hinzu.
		/// </summary>
		/// <param name="u_strFileNames">Dateinamen, durch '|' getrennt</param>
		public void AddFile(string u_strFileNames)
		{
			if (string.IsNullOrEmpty(u_strFileNames))
			{
				return;
			}
			// Only the file names are set; invert, rotation, PDF page and resolution keep the
			// defaults of a new LoadFileParams.
			LoadFileParams loadParams = new LoadFileParams();
			loadParams.SelectedFiles = u_strFileNames;
			LoadFile(loadParams, false, null);
		}

		/// <summary>
		/// Verschiebt in der Endlosliste ein Objekt vor ein anderes.
		/// </summary>
		public void MoveFilesClicked(int u_inFromObjIdx, int u_inToObjIdx)
		{
			try
			{
				// Queued, not run, so the move happens after the current input handling finishes.
				// The catch only covers queueing; an exception inside MoveObjects surfaces later
				// on the dispatcher.
				m_dispatcher.BeginInvoke(DispatcherPriority.Normal, new MoveFilesDelegate(MoveObjects), u_inFromObjIdx, u_inToObjIdx);
			}
			catch (Exception ex)
			{
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
			}
		}

		/// <summary>
		/// Kopiert die Ausgabe-, Raster- und Reliefparameter eines Objektes auf ein anderes.
		/// </summary>
		private void CopyData(int u_inFromObjIdx, int u_inToObjIdx, bool u_boIndividual)
		{
			// Both indexes must be in range and different; otherwise nothing is copied.
			if ((u_inFromObjIdx < 0) || (u_inFromObjIdx >= m_EngrObjList.Count) || (u_inToObjIdx < 0) || (u_inToObjIdx >= m_EngrObjList.Count) || (u_inFromObjIdx == u_inToObjIdx))
			{
				return;
			}
			// Beim Einzelkopieren waehlt der Benutzer, ob auch die Inlay-Objekte ersetzt werden:
			bool boCopyInlayObjects = false;
			if (u_boIndividual)
			{
				CopyParameterDlg dlg = new CopyParameterDlg();
				// The dialog offers the inlay option only when the source has inlay objects, and
				// the answer counts only if the option was enabled.
				dlg.IsInlayObjEnabled = m_EngrObjList[u_inFromObjIdx].IsInlayObjectAvailable;
				if (dlg.ShowDialog() != true)
				{
					return;
				}
				boCopyInlayObjects = dlg.IsInlayObjEnabled && dlg.ReplaceInlayObjects;
			}
			_SimpleOutputParameterStruct outputParams = new _SimpleOutputParameterStruct();
			_SimpleRasterParameterStruct rasterParams = new _SimpleRasterParameterStruct();
			_SimpleRelief3DParameterStruct relief3DParams = new _SimpleRelief3DParameterStruct();
			string strCustomer = string.Empty;
			string strCalibration = string.Empty;
			m_pArranger.GetObjectDetails(m_EngrObjList[u_inFromObjIdx].ArrangerIdx, ref outputParams, ref rasterParams, ref relief3DParams, ref strCustomer, ref strCalibration);

			// Position und Groesse bleiben beim Zielobjekt:
			_SimpleOutputParameterStruct targetOutputParams = new _SimpleOutputParameterStruct();
			_SimpleRasterParameterStruct targetRasterParams = new _SimpleRasterParameterStruct();
			_SimpleRelief3DParameterStruct targetRelief3DParams = new _SimpleRelief3DParameterStruct();
			string strTargetCustomer = string.Empty;
			string strTargetCalibration = string.Empty;
			uint uiTargetIdx = m_EngrObjList[u_inToObjIdx].ArrangerIdx;
			m_pArranger.GetObjectDetails(uiTargetIdx, ref targetOutputParams, ref targetRasterParams, ref targetRelief3DParams, ref strTargetCustomer, ref strTargetCalibration);
			outputParams.dbStartX = targetOutputParams.dbStartX;
			outputParams.dbStartY = targetOutputParams.dbStartY;
			outputParams.dbWidth = targetOutputParams.dbWidth;
			outputParams.dbHeight = targetOutputParams.dbHeight;

			// The last flag is 1 for a bulk copy and 0 for an individual one.
			m_pArranger.SetObjectDetails(uiTargetIdx, ref outputParams, ref rasterParams, ref relief3DParams, strCustomer, strCalibration, Convert.ToSByte(!u_boIndividual));
			// The boCopyInlayObjects term in the loop condition means the loop runs zero times
			// when inlays are not copied. Otherwise every inlay slot up to the maximum count is
			// copied.
			for (uint ui = 0; boCopyInlayObjects && (ui < GetMaxNrOfInlayObjects()); ++ui)
			{
				_StructTextParams inlayTextParams;
				_StructLogFont logFont;
				_StructInlayObjectParams inlayObjectParams;
				m_pArranger.GetInlayPropertiesFromObject(m_EngrObjList[u_inFromObjIdx].ArrangerIdx, ui, out inlayTextParams, out logFont, out inlayObjectParams);
				m_pArranger.SetInlayPropertiesToObject(uiTargetIdx, ui, inlayTextParams, logFont, inlayObjectParams, 0);
			}
			// The record re-reads what the arranger now holds, then all parameter views refresh
			// and only the target is rechecked.
			m_EngrObjList[u_inToObjIdx].ReadObjectData();
			InvalidateAllParameter(uiTargetIdx, true);
			CheckAndSetForInconsistencies((int)uiTargetIdx);
		}

		#endregion

		//=============================================================================================
		//									     Inconsistencies
		//=============================================================================================

		#region Inconsistencies

		/// <summary>
		/// Prueft den Job (oder ein Objekt) auf Inkonsistenzen.
		/// </summary>
		/// <param name="u_inArrangerIdx">-1 fuer alle Objekte</param>
		private void CheckAndSetForInconsistencies(int u_inArrangerIdx)
		{
			// u_inArrangerIdx is an arranger index, not a list index. The check is skipped while
			// suspended or before the output module exists.
			if (!m_boConsistencyCheckAllowed || (m_pOutputModule == null))
			{
				return;
			}
			// Deletable warnings are cleared first, job-wide and then per checked object, so a
			// resolved problem disappears and one still present is reported again by the host
			// callback.
			RemoveAllDeletableWarningFromList();
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if ((u_inArrangerIdx == -1) || (item.ArrangerIdx == (uint)u_inArrangerIdx))
				{
					item.RemoveAllDeletableWarningsFromList();
					_EDataSetState eState;
					m_pOutputModule.CheckForDataInconsistenciesDuringLoading(item.ArrangerIdx, this, out eState);
				}
			}
			// The job dimensions are recalculated first, because the after-loading check takes the
			// job start and width.
			CalcJobDimension();
			m_pOutputModule.CheckForDataInconsistenciesAfterLoading(m_dbJobStartX, m_dbJobWidth, BorderSizeX, BorderSizeY, this);
			UpdateJobNoConflict();
		}

		private void CheckAndSetForInconsistenciesDel()
		{
			CheckAndSetForInconsistencies(-1);
		}

		/// <summary>
		/// Prueft nach dem Laden den ganzen Job.
		/// </summary>
		private void CheckForInconsistenciesAfterLoading()
		{
			CheckAndSetForInconsistencies(-1);
			OnPropertyChanged("MissingObjList");
			OnPropertyChanged("MachineInconsistencyList");
			OnPropertyChanged("WarningsErrorsRestrictionsAvailable");
		}

		/// <summary>
		/// Der Job ist konfliktfrei, wenn kein Objekt und keine Maschineninkonsistenz einen Konflikt hat.
		/// </summary>
		private void UpdateJobNoConflict()
		{
			// All objects and machine entries are looked at. One object with a conflict, or one
			// machine entry in conflict mode, makes the job not conflict-free.
			bool ok = true;
			foreach (EngravableObjectViewRecord engravableObject in m_EngrObjList)
			{
				if (engravableObject.GetNrOfConflicts > 0)
				{
					ok = false;
				}
			}
			foreach (InconsistencyInfoEntry entry in m_MachineInconsistencyList)
			{
				if (entry.RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict)
				{
					ok = false;
				}
			}
			JobNoConflictFromArranger = ok;
		}

		#endregion

		//=============================================================================================
		//									     Dimensions
		//=============================================================================================

		#region Dimensions

		/// <summary>
		/// Berechnet Start und Breite des Jobs aus den sichtbaren Objekten.
		/// </summary>
		public void CalcJobDimension()
		{
			// Only visible records count. The first one sets both ends and later ones widen them.
			// Example: X 10 width 50 and X 40 width 100 give start 10, end 140, width 130. With no
			// visible record, start and width are 0.
			double dbStartX = 0;
			double dbEndX = 0;
			bool boFirst = true;
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (!item.IsVisibleInList)
				{
					continue;
				}
				if (boFirst || (item.X < dbStartX))
				{
					dbStartX = item.X;
				}
				if (boFirst || (item.X + item.Width > dbEndX))
				{
					dbEndX = item.X + item.Width;
				}
				boFirst = false;
			}
			m_dbJobStartX = dbStartX;
			m_dbJobWidth = dbEndX - dbStartX;
			OnPropertyChanged("JobStartingAt");
			OnPropertyChanged("JobTotalWidth");
			// The selected extent is recalculated each time the whole extent is.
			CalcSelectedJobDimension();
		}

		/// <summary>
		/// Berechnet Start und Breite der ausgewaehlten Objekte.
		/// </summary>
		private void CalcSelectedJobDimension()
		{
			double dbStartX = 0;
			double dbEndX = 0;
			bool boFirst = true;
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				// Selection is tested by list index, so hidden records (list index -1) never take
				// part.
				if (!IsObjListIdxSelected(item.ListIdx))
				{
					continue;
				}
				if (boFirst || (item.X < dbStartX))
				{
					dbStartX = item.X;
				}
				if (boFirst || (item.X + item.Width > dbEndX))
				{
					dbEndX = item.X + item.Width;
				}
				boFirst = false;
			}
			SelectedJobStartingAt = dbStartX;
			SelectedJobWidth = dbEndX - dbStartX;
			OnPropertyChanged("SelectedJobStartingAt");
			OnPropertyChanged("SelectedJobWidth");
		}

		public double JobStartingAt
		{
			get { return m_dbJobStartX; }
		}

		public double JobTotalWidth
		{
			get { return m_dbJobWidth; }
		}

		public double SelectedJobStartingAt { get; private set; }

		public double SelectedJobWidth { get; private set; }

		/// <summary>
		/// Nach einer Aenderung der Druckform werden die Objekte neu in die Bereiche eingetragen.
		/// </summary>
		/// <returns>true, wenn die Aenderung uebernommen wurde</returns>
		private bool ReArrangeAfterCanvasChanging(bool u_boCircumferenceChanged, bool u_boLengthChanged, bool u_boCheckInconsistencies)
		{
			// Without an arranger the change is refused and nothing is updated.
			if (m_pArranger == null)
			{
				return false;
			}
			// The arranger receives the new size before the output module is told the area
			// changed.
			m_pArranger.SetCanvasSize(Length, Circumference, 1, Convert.ToSByte(u_boCheckInconsistencies));
			if (m_pOutputModule != null)
			{
				m_pOutputModule.CanvasAreaChanged();
			}
			// Records are told about the new circumference only when it actually changed.
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (u_boCircumferenceChanged)
				{
					item.OnCircumferenceChanged();
				}
			}
			CalcJobDimension();
			return true;
		}

		private void SetNewCircumference(double u_dbNewCircumference)
		{
			Circumference = u_dbNewCircumference;
		}

		/// <summary>
		/// Prueft, ob das Objekt in den Positionierungsflaechen liegt, und schiebt es sonst an die naechste freie Stelle.
		/// </summary>
		private void CheckObjectInsideAreas(int u_inObjListIdx)
		{
			// Needs a valid list index and the output module; otherwise the object stays where it
			// is.
			if ((u_inObjListIdx < 0) || (u_inObjListIdx >= m_EngrObjList.Count) || (m_pOutputModule == null))
			{
				return;
			}
			EngravableObjectViewRecord item = m_EngrObjList[u_inObjListIdx];
			double dbFreePosX, dbAvailableWidth, dbFreePosY, dbAvailableHeight;
			// The output module answers with the nearest free position inside the areas; only that
			// start is written back, and the size stays.
			m_pOutputModule.CheckObjectInsideAreas((int)item.ArrangerIdx, item.GetOutputParameter.StartX, item.GetOutputParameter.Width,
				item.GetOutputParameter.StartY, item.GetOutputParameter.Height, out dbFreePosX, out dbAvailableWidth, out dbFreePosY, out dbAvailableHeight,
				BorderSizeX, BorderSizeY, 1, this);
			item.GetOutputParameter.SetStartXOnly = dbFreePosX;
			item.GetOutputParameter.SetStartYOnly = dbFreePosY;
		}

		private void SetPropertyChangedForOutputParameter()
		{
			OnPropertyChanged("OutputParameter");
			OnPropertyChanged("SelectedJobStartingAt");
			OnPropertyChanged("SelectedJobWidth");
		}

		/// <summary>
		/// Verschiebt alle Objekte nach links, rechts, oben, unten oder an eine Position.
		/// </summary>
		private void MoveAllTo(EMoveAllTo u_eMode, double u_dbXOrDistance, double u_dbY)
		{
			if (m_EngrObjList.Count == 0)
			{
				return;
			}
			// The bounding box of all objects, widened by the border on every side, is what gets
			// moved.
			double minX = m_EngrObjList.Min(item => item.GetOutputParameter.StartX) - BorderSizeX;
			double minY = m_EngrObjList.Min(item => item.GetOutputParameter.StartY) - BorderSizeY;
			double maxX = m_EngrObjList.Max(item => item.GetOutputParameter.StartX + item.GetOutputParameter.Width) + BorderSizeX;
			double maxY = m_EngrObjList.Max(item => item.GetOutputParameter.StartY + item.GetOutputParameter.Height) + BorderSizeY;
			double dbOffsetX = 0;
			double dbOffsetY = 0;
			switch (u_eMode)
			{
				case EMoveAllTo.MoveAllTo_Position:
					dbOffsetX = u_dbXOrDistance - minX;
					dbOffsetY = u_dbY - minY;
					break;
				case EMoveAllTo.MoveAllTo_Left:
					// Left is limited so the box stops at the left screen offset. Example: minX
					// 30, offset 10, distance 50 gives min(50, 20) = 20, so the move is -20.
					dbOffsetX = -Math.Min(u_dbXOrDistance, minX - ScreenOffset_Left);
					break;
				case EMoveAllTo.MoveAllTo_Right:
					// Right is limited the same way, by the space between the box's right edge and
					// Length minus the right offset.
					dbOffsetX = Math.Min(u_dbXOrDistance, Length - ScreenOffset_Right - maxX);
					break;
				case EMoveAllTo.MoveAllTo_Up:
					// Up and down are not limited here; OffsetObjects checks each object against
					// the areas when regions are valid.
					dbOffsetY = -u_dbXOrDistance;
					break;
				case EMoveAllTo.MoveAllTo_Down:
					dbOffsetY = u_dbXOrDistance;
					break;
			}
			// Applies the offset to every object.
			OffsetObjects(item => true, dbOffsetX, dbOffsetY);
		}

		/// <summary>
		/// Verschiebt die Objekte, fuer die u_Selected gilt, um den Versatz und traegt sie neu in die Bereiche ein.
		/// </summary>
		private void OffsetObjects(Predicate<EngravableObjectViewRecord> u_Selected, double u_dbOffsetX, double u_dbOffsetY)
		{
			for (int i = 0; i < m_EngrObjList.Count; i++)
			{
				if (!u_Selected(m_EngrObjList[i]))
				{
					continue;
				}
				// Each object leaves the area bookkeeping before it moves and rejoins it
				// afterwards, so its old place is freed and the new one is taken.
				m_pOutputModule.RemoveObjectFromArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
				m_EngrObjList[i].GetOutputParameter.SetStartXOnly = m_EngrObjList[i].GetOutputParameter.StartX + u_dbOffsetX;
				m_EngrObjList[i].GetOutputParameter.SetStartYOnly = m_EngrObjList[i].GetOutputParameter.StartY + u_dbOffsetY;
				// With valid regions, the shifted start may be replaced by the nearest free
				// position inside them.
				if (CanvasRegionsValid)
				{
					CheckObjectInsideAreas(i);
				}
				m_EngrObjList[i].SetParameterOnlyToArranger();
				m_pOutputModule.AddObjectToArea((int)m_EngrObjList[i].ArrangerIdx, BorderSizeX, BorderSizeY);
			}
			SetPropertyChangedForOutputParameter();
			// After all moves the whole job is rechecked and the list is re-sorted, since
			// positions decide the order.
			CheckAndSetForInconsistencies(-1);
			UpdateVisibleListObjIdxList();
		}

		/// <summary>
		/// Zeigt waehrend des Verschiebedialogs den Zielrahmen.
		/// </summary>
		private void DrawPosition(EMoveAllTo u_eMoveMode, double u_dbX, double u_dbY, double u_dbDistance)
		{
			if (m_EngrObjList.Count == 0)
			{
				return;
			}
			// The same border-widened box as in MoveAllTo, given as a width and height.
			double minX = m_EngrObjList.Min(item => item.GetOutputParameter.StartX) - BorderSizeX;
			double minY = m_EngrObjList.Min(item => item.GetOutputParameter.StartY) - BorderSizeY;
			double width = m_EngrObjList.Max(item => item.GetOutputParameter.StartX + item.GetOutputParameter.Width) + BorderSizeX - minX;
			double height = m_EngrObjList.Max(item => item.GetOutputParameter.StartY + item.GetOutputParameter.Height) + BorderSizeY - minY;
			switch (u_eMoveMode)
			{
				// Unlike MoveAllTo, the preview applies the distance without limiting it at the
				// screen offsets.
				case EMoveAllTo.MoveAllTo_Position: minX = u_dbX; minY = u_dbY; break;
				case EMoveAllTo.MoveAllTo_Left: minX -= u_dbDistance; break;
				case EMoveAllTo.MoveAllTo_Right: minX += u_dbDistance; break;
				case EMoveAllTo.MoveAllTo_Up: minY -= u_dbDistance; break;
				case EMoveAllTo.MoveAllTo_Down: minY += u_dbDistance; break;
			}
			ShowPreviewRect(minX, minY, width, height);
		}

		public void SetJobDetailsHeight(double u_dbHeight)
		{
			JobDetailsHeight = u_dbHeight;
			OnPropertyChanged("JobDetailsHeight");
		}

		public bool IsJobDetailsCanvasVisible()
		{
			return JobDetailsHeight > 0;
		}

		public void SetPositioningScalingOnly(double u_dbScaling, bool u_boOnlyScaling)
		{
			PositioningScaling = u_dbScaling;
			OnPropertyChanged("PositioningScaling");
		}

		#endregion

		//=============================================================================================
		//									     Parameters
		//=============================================================================================

		#region Parameters

		/// <summary>
		/// Gibt die Parameter an das Objekt im Arranger.
		/// </summary>
		private void SetOutputParamsToObject(uint u_uiArrangerIdx, ref _SimpleOutputParameterStruct u_OutputParams,
			ref _SimpleRasterParameterStruct u_RasterParams, ref _SimpleRelief3DParameterStruct u_Relief3DParams,
			string u_strMaterialName, string u_strPrintmode, ESetMode u_eSetMode)
		{
			// KeepPosOnly keeps the object's current start from the arranger. ChangeScreenOnly
			// also keeps the current output and relief parameters, so only the caller's raster
			// parameters are applied.
			if (u_eSetMode == ESetMode.SetMode_KeepPosOnly || u_eSetMode == ESetMode.SetMode_ChangeScreenOnly)
			{
				_SimpleOutputParameterStruct curOutput = new _SimpleOutputParameterStruct();
				_SimpleRasterParameterStruct curRaster = new _SimpleRasterParameterStruct();
				_SimpleRelief3DParameterStruct curRelief3D = new _SimpleRelief3DParameterStruct();
				string strCustomer = string.Empty;
				string strCalibration = string.Empty;
				m_pArranger.GetObjectDetails(u_uiArrangerIdx, ref curOutput, ref curRaster, ref curRelief3D, ref strCustomer, ref strCalibration);
				u_OutputParams.dbStartX = curOutput.dbStartX;
				u_OutputParams.dbStartY = curOutput.dbStartY;
				if (u_eSetMode == ESetMode.SetMode_ChangeScreenOnly)
				{
					// The swap leaves u_RasterParams unchanged and replaces output and relief with
					// the current values, which the ref parameters hand back to the caller.
					curRaster = u_RasterParams;
					u_OutputParams = curOutput;
					u_Relief3DParams = curRelief3D;
					u_RasterParams = curRaster;
				}
			}
			// Reached in every mode; the other modes send the caller's values unchanged.
			m_pArranger.SetObjectDetails(u_uiArrangerIdx, ref u_OutputParams, ref u_RasterParams, ref u_Relief3DParams, u_strMaterialName, u_strPrintmode, 1);
		}

		/// <summary>
		/// Gibt die geaenderten Parameter an die verknuepften Objekte weiter.
		/// </summary>
		private void UpdateLinkObjects(uint u_uiArrangerIdx, ESetMode u_eSetMode)
		{
			// The arranger updates the links first. Then every other record whose link index
			// points at the changed object re-reads its data.
			m_pArranger.LinkObjectChanged(u_uiArrangerIdx);
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (item.ArrangerIdx != u_uiArrangerIdx)
				{
					int inLinkObjIndex = -1;
					m_pArranger.GetLinkObjIndex(item.ArrangerIdx, out inLinkObjIndex);
					if (inLinkObjIndex == (int)u_uiArrangerIdx)
					{
						item.ReadObjectData();
					}
				}
			}
		}

		/// <summary>
		/// Liest alle Parameter des Objektes neu.
		/// </summary>
		private void InvalidateAllParameter(uint u_uiArrangerIdx, bool u_boUpdateOverview)
		{
			// Matches by arranger index, then notifies all four parameter groups, whether or not a
			// record matched.
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (item.ArrangerIdx == u_uiArrangerIdx)
				{
					item.ReadObjectData();
					if (u_boUpdateOverview)
					{
						item.UpdateObjectOverview(true, true);
					}
				}
			}
			OnPropertyChanged("OutputParameter");
			OnPropertyChanged("RasterParameter");
			OnPropertyChanged("Relief3DParameter");
			OnPropertyChanged("InlayParameter");
		}

		private void InvalidateInlayParameter(uint u_uiArrangerIdx)
		{
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (item.ArrangerIdx == u_uiArrangerIdx)
				{
					item.InvalidateInlayParameter();
				}
			}
			OnPropertyChanged("InlayParameter");
		}

		public void UpdateObjectOverview(uint u_uiArrangerIdx)
		{
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if (item.ArrangerIdx == u_uiArrangerIdx)
				{
					item.UpdateObjectOverview(true, true);
				}
			}
		}

		#endregion

		//=============================================================================================
		//									     Link objects
		//=============================================================================================

		#region Link objects

		/// <summary>
		/// Startet die Auswahl eines Verknuepfungsobjektes fuer das Objekt.
		/// </summary>
		public void SelectLinkObject(int u_inObjListIdx)
		{
			m_inObjectToLinkIndex = u_inObjListIdx;
			DuringSelectLinkObject = true;
		}

		public void AbortLinkObjectAndFetchSelection()
		{
			m_inObjectToLinkIndex = -1;
			DuringSelectLinkObject = false;
			FetchMarkingObject = false;
			FetchTextObject = false;
			ShowPopupInfo = false;
		}

		/// <summary>
		/// Verknuepft das ausgewaehlte Objekt mit dem zuvor ausgewaehlten Objekt.
		/// </summary>
		/// <returns>false, wenn die Verknuepfung nicht moeglich ist (die Auswahl laeuft dann weiter)</returns>
		private bool BindLinkObject(int u_inLinkObjListIdx)
		{
			int inObjListIdx = m_inObjectToLinkIndex;
			// A bind is refused for indexes out of range, for linking an object to itself, and
			// when the chosen partner is already linked back to the object through a chain, which
			// would make a cycle.
			if ((inObjListIdx < 0) || (inObjListIdx >= m_EngrObjList.Count) || (u_inLinkObjListIdx < 0) ||
				(u_inLinkObjListIdx >= m_EngrObjList.Count) || (inObjListIdx == u_inLinkObjListIdx) ||
				IsLinkObjBindedRecursiveToObj((int)m_EngrObjList[u_inLinkObjListIdx].ArrangerIdx, (int)m_EngrObjList[inObjListIdx].ArrangerIdx))
			{
				return false;
			}
			m_inObjectToLinkIndex = -1;
			// The binding stores the partner's arranger index, not its list index, so re-sorting
			// the list does not break the link.
			m_EngrObjList[inObjListIdx].SetBindingIndex((int)m_EngrObjList[u_inLinkObjListIdx].ArrangerIdx);
			InvalidateAllParameter(m_EngrObjList[inObjListIdx].ArrangerIdx, true);
			return true;
		}

		private void UnbindLinkObject(int u_inObjListIdx)
		{
			if ((u_inObjListIdx < 0) || (u_inObjListIdx >= m_EngrObjList.Count))
			{
				return;
			}
			// -1 removes the binding; the object's parameters are re-read, since they may have
			// come from the former partner.
			m_EngrObjList[u_inObjListIdx].SetBindingIndex(-1);
			InvalidateAllParameter(m_EngrObjList[u_inObjListIdx].ArrangerIdx, true);
		}

		#endregion

		//=============================================================================================
		//									     Exchange / wizard
		//=============================================================================================

		#region Exchange and wizard

		private void ExchangeFileClicked(uint u_uiArrangerIdx)
		{
			try
			{
				// Queued on the view model's dispatcher like MoveFilesClicked; the catch covers
				// only the queueing.
				m_dispatcher.BeginInvoke(DispatcherPriority.Normal, new ExchangeFileDelegate(ExchangeFile), u_uiArrangerIdx);
			}
			catch (Exception ex)
			{
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
			}
		}

		private uint m_uiNrObjectsBeforeWizard = 0;

		public void OpenJobWizard()
		{
			// The object count is noted before any pending link or fetch selection is ended.
			m_uiNrObjectsBeforeWizard = (uint)m_EngrObjList.Count;
			AbortLinkObjectAndFetchSelection();
		}

		/// <summary>
		/// The wizard calls this once the arranger has created the job without a progress mask
		/// (CreateJobFromTemplateAndOpen answered false): the job takes the wizard's values.
		/// </summary>
		public void OpenJobWizardFinished(double u_dbCircumferenceMM, double u_dbScreenLengthMM, uint u_uiNrObjectsBefore, bool u_boJobCreated)
		{
			// The wizard's job replaces the objects counted before it ran: their records are read anew.
			foreach (EngravableObjectViewRecord item in m_EngrObjList.Where(obj => obj.ArrangerIdx < u_uiNrObjectsBefore).ToList())
			{
				// The Where is copied with ToList first, because removing from m_EngrObjList while
				// enumerating it directly would throw.
				m_EngrObjList.Remove(item);
			}
			// The form size comes from the wizard before the list is resynced.
			Circumference = u_dbCircumferenceMM;
			Length = u_dbScreenLengthMM;
			// The resync appends fresh records for every arranger object that now lacks one, which
			// includes the wizard's objects.
			UpdateVisibleListObjIdxList();
			CalcJobDimension();
			JobValidFromArranger = m_EngrObjList.Count > 0;
			CheckForInconsistenciesAfterLoading();
			OnPropertyChanged("JobPresent");
			NotifyRebuildMenu();
		}

		#endregion

		//=============================================================================================
		//									     Regions
		//=============================================================================================

		#region Regions

		private void OpenRegionSettings()
		{
			EngravingRegionsDlg dlg = new EngravingRegionsDlg(this, m_DeviceSettingsVM, false);
			dlg.ShowDialog();
		}

		private void LoadRegions()
		{
			// A single-file dialog for the listed extension, with PDF handling off.
			SelectFileDialog dlg = new SelectFileDialog("", new string[] { ".rgn" }, true, false, false, false, false, 0, _EPDFLicenseMode.PDFLicenseMode_NoPDF);
			if (dlg.ShowDialog() == true)
			{
				// Old areas are cleared before the file is loaded, so the loaded regions replace
				// them, and the job is then rechecked against them.
				RemoveAllPositioningAreas();
				m_pOutputModule.LoadRegions(dlg.SelectedFile);
				CheckAndSetForInconsistencies(-1);
			}
		}

		public void RemoveRegions()
		{
			if (m_pOutputModule != null)
			{
				// The regions are removed from the output module when there is one; the view's
				// areas are cleared in either case.
				m_pOutputModule.RemoveAllRegions();
			}
			RemoveAllPositioningAreas();
		}

		#endregion

		//=============================================================================================
		//									     Available lists
		//=============================================================================================

		#region Available lists

		public ObservableCollection<string> AvailableCustomers
		{
			get { return m_AvailableCustomers; }
		}

		public ObservableCollection<ushort> AvailableMeshs
		{
			get { return m_AvailableMeshs; }
		}

		public ObservableCollection<PrintingFormPageVM.DataSetCollection> AvailableDataSets
		{
			get { return m_AvailableDataSets; }
		}

		/// <summary>
		/// Der Kalibrator des Hosts (ArionGlobals) kennt Kunden, Raster und Datensaetze; ohne ihn bleiben die Listen leer.
		/// </summary>
		private ICalibrator GetCalibrator()
		{
			// Stays null when the host has no calibrator; every caller then leaves its list empty.
			ICalibrator pCalibrator = null;
			ArionGlobals.DllGetCalibrator(ref pCalibrator, false);
			return pCalibrator;
		}

		private void ReleaseCalibrator(ICalibrator u_pCalibrator)
		{
			// Released only when it is a runtime callable wrapper; each reader calls this in a
			// finally, so a throwing host call still releases it.
			if (Marshal.IsComObject(u_pCalibrator))
			{
				Marshal.ReleaseComObject(u_pCalibrator);
			}
		}

		private _ETypeOfOutputDevice TypeOfOutputDevice
		{
			// The calibrator queries are filtered by device type, endless or finite.
			get { return IsEndless ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite; }
		}

		/// <summary>
		/// Liest die Kunden mit Produktionsprozessen des Geraetes (ohne Geraetenamen die aller Geraete).
		/// </summary>
		/// <param name="u_boUpdate">wird in dieser Version nicht ausgewertet (die Aufrufer lesen immer neu)</param>
		private void ReadAvailableCustomers(bool u_boUpdate)
		{
			// Cleared before the query, so a missing calibrator or a failed call leaves an empty
			// list rather than old entries.
			m_AvailableCustomers.Clear();
			ICalibrator pCalibrator = GetCalibrator();
			if (pCalibrator != null)
			{
				try
				{
					string[] astrCustomers = null;
					uint uiCount = 0;
					if (string.IsNullOrEmpty(m_strDeviceName))
					{
						pCalibrator.GetAllCustomersWithProdProcessesSafeArray(TypeOfOutputDevice, out astrCustomers, out uiCount, 1, 0);
					}
					else
					{
						pCalibrator.GetAllCustomersWithProdProcessesAndDeviceSafeArray(m_strDeviceName, TypeOfOutputDevice, out astrCustomers, out uiCount, 1, 0);
					}
					// Reads only up to the smaller of the reported count and the array length, so
					// a count larger than the array cannot index past it.
					for (uint ui = 0; (astrCustomers != null) && (ui < uiCount) && (ui < astrCustomers.Length); ++ui)
					{
						m_AvailableCustomers.Add(astrCustomers[ui]);
					}
				}
				finally
				{
					ReleaseCalibrator(pCalibrator);
				}
			}
			OnPropertyChanged("AvailableCustomers");
		}

		/// <summary>
		/// Liest die Raster (Meshs) der Kalibrierungen des Geraetes, einfarbige und vierfarbige, jedes einmal.
		/// </summary>
		private void ReadAvailableMeshs()
		{
			m_AvailableMeshs.Clear();
			ICalibrator pCalibrator = GetCalibrator();
			if (pCalibrator != null)
			{
				try
				{
					// Two passes, 0 and then 1. A mesh found in both passes is added once, so the
					// list holds each value only once, in first-seen order.
					for (sbyte boQuad = 0; boQuad <= 1; ++boQuad)
					{
						uint uiCount = 0;
						ushort[] ausMeshs = null;
						pCalibrator.GetAllAvailableMeshsOfCalibrations(boQuad, m_strDeviceName, out uiCount, out ausMeshs);
						for (uint ui = 0; (ausMeshs != null) && (ui < uiCount) && (ui < ausMeshs.Length); ++ui)
						{
							if (!m_AvailableMeshs.Contains(ausMeshs[ui]))
							{
								m_AvailableMeshs.Add(ausMeshs[ui]);
							}
						}
					}
				}
				finally
				{
					ReleaseCalibrator(pCalibrator);
				}
			}
			OnPropertyChanged("AvailableMeshs");
		}

		/// <summary>
		/// Liest die Datensaetze (Kalibrierungen) der gelesenen Kunden.
		/// </summary>
		/// <param name="u_boReadAll">die Datensaetze aller Geraete (nicht in der Smart-Oberflaeche), sonst nur die des Geraetes</param>
		private void ReadAvailableDataSets(bool u_boReadAll)
		{
			m_AvailableDataSets.Clear();
			ICalibrator pCalibrator = GetCalibrator();
			if (pCalibrator != null)
			{
				try
				{
					// Built from the current customer list, so ReadAvailableCustomers has to run
					// first, or the data sets will be those of stale or no customers.
					foreach (string strCustomer in m_AvailableCustomers)
					{
						string[] astrCalibrations = null;
						uint uiCount = 0;
						// An empty device name also falls back to the query over all devices.
						if (u_boReadAll || string.IsNullOrEmpty(m_strDeviceName))
						{
							pCalibrator.GetAllCalibrationsOfCustomerSafeArray(strCustomer, TypeOfOutputDevice, out astrCalibrations, out uiCount);
						}
						else
						{
							pCalibrator.GetAllCalibrationsOfCustomerAndDeviceSafeArray(m_strDeviceName, strCustomer, TypeOfOutputDevice, out astrCalibrations, out uiCount);
						}
						for (uint ui = 0; (astrCalibrations != null) && (ui < uiCount) && (ui < astrCalibrations.Length); ++ui)
						{
							// The calibration name doubles as the display name.
							m_AvailableDataSets.Add(new PrintingFormPageVM.DataSetCollection { Customer = strCustomer, Calibration = astrCalibrations[ui], DisplayName = astrCalibrations[ui] });
						}
					}
				}
				finally
				{
					ReleaseCalibrator(pCalibrator);
				}
			}
			OnPropertyChanged("AvailableDataSets");
		}

		private void ReadAvailableMaterials()
		{
			uint uiNrOfEntries = 0;
			string[] astrMaterialNames = null;
			// Unlike the calibrator lists, this reads from the output module without a null check,
			// so the module must already be set.
			m_pOutputModule.GetMaterialList(out uiNrOfEntries, out astrMaterialNames);
			m_AvailableMaterialList.Clear();
			for (uint ui = 0; (astrMaterialNames != null) && (ui < uiNrOfEntries) && (ui < astrMaterialNames.Length); ++ui)
			{
				m_AvailableMaterialList.Add(new CMaterialListStruct(astrMaterialNames[ui]));
			}
			OnPropertyChanged("AvailableMaterialList");
		}

		public void ReadAvailableUndercutCurves()
		{
			uint uiNrOfEntries = 0;
			string[] astrCurveNames = null;
			m_pOutputModule.GetUndercutCurveNames(out uiNrOfEntries, out astrCurveNames);
			m_AvailableUndercutCurveList.Clear();
			m_DisplayedAvailableUndercutCurveList.Clear();
			// The two lists start with the same names; they are separate collections, so one can
			// be changed without touching the other.
			for (uint ui = 0; (astrCurveNames != null) && (ui < uiNrOfEntries) && (ui < astrCurveNames.Length); ++ui)
			{
				m_AvailableUndercutCurveList.Add(astrCurveNames[ui]);
				m_DisplayedAvailableUndercutCurveList.Add(astrCurveNames[ui]);
			}
			OnPropertyChanged("AvailableUndercutCurveList");
			OnPropertyChanged("DisplayedAvailableUndercutCurveList");
			OnPropertyChanged("ValidUndercutCurvesAvailable");
			// Each record gets the chance to react to the new curve list.
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				item.OnUndercutCurveChanged();
			}
		}

		/// <summary>
		/// Liest die Vorgabewerte des Jobs (Material, Unterschnittkurve, Inlay-Schrift).
		/// </summary>
		private void GetDefaultJobValues(out string u_strMaterial, out string u_strUndercutCurve, out string u_strFontName)
		{
			string strMaterial = string.Empty;
			string strUndercutCurve = string.Empty;
			string strFontName = string.Empty;
			uint uiMaxNrOfInlayObjects = 0;
			if (m_pOutputModule != null)
			{
				// Without an output module all three values come back empty.
				m_pOutputModule.GetDefaultJobValues(ref strMaterial, ref strUndercutCurve, ref strFontName, ref uiMaxNrOfInlayObjects);
			}
			u_strMaterial = strMaterial;
			u_strUndercutCurve = strUndercutCurve;
			u_strFontName = strFontName;
		}

		public string GetDefaultMaterialName()
		{
			string strMaterial, strUndercutCurve, strFontName;
			GetDefaultJobValues(out strMaterial, out strUndercutCurve, out strFontName);
			return strMaterial;
		}

		public string GetDefaultUndercutCurve()
		{
			string strMaterial, strUndercutCurve, strFontName;
			GetDefaultJobValues(out strMaterial, out strUndercutCurve, out strFontName);
			return strUndercutCurve;
		}

		private string GetDefaultFontName()
		{
			string strMaterial, strUndercutCurve, strFontName;
			GetDefaultJobValues(out strMaterial, out strUndercutCurve, out strFontName);
			return strFontName;
		}

		/// <summary>
		/// Oeffnet den Unterschnittkurvendialog mit der Kurve.
		/// </summary>
		public void InitUndercutSettings(string u_strCurrentUndercutCurveName)
		{
			ReadAvailableUndercutCurves();
			CurrentUndercutCurveName = u_strCurrentUndercutCurveName;
			// An empty name selects the job's default curve; the current name is still stored as
			// given.
			SelectedUndercutCurve = string.IsNullOrEmpty(u_strCurrentUndercutCurveName) ? GetDefaultUndercutCurve() : u_strCurrentUndercutCurveName;
		}

		private void LoadUndercutCurve(string u_strName)
		{
			uint uiArraySize = 0;
			ushort[] ausValues = null;
			// The raw ushort values are widened to double for the chart and the comparison copy,
			// again bounded by count and array length.
			m_pOutputModule.GetUndercutCurveData(u_strName, out uiArraySize, out ausValues);
			m_adbUndercutCurveDataValues.Clear();
			for (uint ui = 0; (ausValues != null) && (ui < uiArraySize) && (ui < ausValues.Length); ++ui)
			{
				m_adbUndercutCurveDataValues.Add(ausValues[ui]);
			}
			// The graph shows (and edits) a copy; the values read stay to compare against.
			m_UndercutCurveData = new ObservableCollection<ChartRequestInfo>
			{
				new ChartRequestInfo(System.Windows.Media.Brushes.Blue, 1, 1, new ObservableCollection<double>(m_adbUndercutCurveDataValues), EGraphLineType.GraphLineType_Polyline)
			};
			OnPropertyChanged("UndercutCurveData");
			// A freshly loaded curve needs no save.
			m_boSaveUndercutCurve = false;
			OnPropertyChanged("UndercutSaveNeccessary");
		}

		private void SaveUndercutCurve()
		{
			// Nothing is saved without chart data or a selected curve.
			if ((m_UndercutCurveData.Count == 0) || string.IsNullOrEmpty(m_strSelectedUndercutCurve))
			{
				return;
			}
			// Math.Round uses banker's rounding by default: 12.6 gives 13, 12.5 gives 12 and 13.5
			// gives 14.
			ushort[] ausValues = m_UndercutCurveData[0].Data.Select(db => (ushort)Math.Round(db)).ToArray();
			// The selected name is passed as both old and new name, so the curve is overwritten in
			// place.
			m_pOutputModule.ModifyUndercutCurveData(m_strSelectedUndercutCurve, m_strSelectedUndercutCurve, (uint)ausValues.Length, ausValues);
			// After saving, the saved values become the new comparison copy.
			m_adbUndercutCurveDataValues = m_UndercutCurveData[0].Data.ToList();
			m_boSaveUndercutCurve = false;
			OnPropertyChanged("UndercutSaveNeccessary");
		}

		#endregion
	
		#region Object helpers used by the records

		public bool PreviewBitmapValid { get; set; }

		public bool PreviewBitmapRendering { get; set; }

		/// <summary>
		/// Arranger-Index des am weitesten links liegenden Objektes (-1 bei leerer Liste).
		/// </summary>
		public int GetArrangerIndexOfLeftestObject()
		{
			// Ties keep the earlier record, since only a strictly smaller X replaces the current
			// one; an empty list gives -1.
			EngravableObjectViewRecord leftest = null;
			foreach (EngravableObjectViewRecord item in m_EngrObjList)
			{
				if ((leftest == null) || (item.X < leftest.X))
				{
					leftest = item;
				}
			}
			return (leftest != null) ? (int)leftest.ArrangerIdx : -1;
		}

		public uint GetMaxNrOfInlayObjects()
		{
			// Asks for all default job values and keeps only the inlay maximum, which is 0 without
			// an output module.
			string strMaterial = string.Empty;
			string strUndercutCurve = string.Empty;
			string strFontName = string.Empty;
			uint uiMaxNrOfInlayObjects = 0;
			if (m_pOutputModule != null)
			{
				m_pOutputModule.GetDefaultJobValues(ref strMaterial, ref strUndercutCurve, ref strFontName, ref uiMaxNrOfInlayObjects);
			}
			return uiMaxNrOfInlayObjects;
		}

		public double GetDefaultMaterialThickness()
		{
			double dbThickness = 0;
			// Needs the output module; the default material name is looked up for each call.
			m_pOutputModule.GetDefaultMaterialThickness(GetDefaultMaterialName(), out dbThickness);
			return dbThickness;
		}

		/// <summary>
		/// Setzt ein Objekt an eine neue Position (das Ausgabemodul prueft die Platzierung).
		/// </summary>
		public void MoveObjectTo(uint u_uiArrangerIdx, double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight,
			double u_dbRepeatWidth, double u_dbRepeatHeight, uint u_uiRepCircum, bool u_boWidthLocked, bool u_boHeightLocked,
			bool u_boApprovedEngravingPosition, bool u_boForcePosition, bool u_boAutoDock, bool u_boShowWarnings, bool u_boCancelAllowed,
			bool u_boSetToArranger, bool u_boCheckInconsistencies, bool u_boUpdateOverview)
		{
			double dbNewStartX, dbNewStartY, dbNewWidth, dbNewHeight;
			_EObjectPlacement ePlacement;
			// Remove, move and re-add, in this order: the object leaves its area before the module
			// checks the new place, and then takes that place.
			m_pOutputModule.RemoveObjectFromArea((int)u_uiArrangerIdx, BorderSizeX, BorderSizeY);
			m_pOutputModule.MoveObjectTo((int)u_uiArrangerIdx, u_dbStartX, u_dbStartY, u_dbWidth, u_dbHeight,
				Convert.ToSByte(u_boWidthLocked), Convert.ToSByte(u_boHeightLocked), Convert.ToSByte(u_boApprovedEngravingPosition),
				BorderSizeX, BorderSizeY, Convert.ToSByte(u_boForcePosition), Convert.ToSByte(u_boAutoDock), Convert.ToSByte(u_boShowWarnings),
				Convert.ToSByte(u_boCancelAllowed), out dbNewStartX, out dbNewStartY, out dbNewWidth, out dbNewHeight, out ePlacement);
			m_pOutputModule.AddObjectToArea((int)u_uiArrangerIdx, BorderSizeX, BorderSizeY);
			// u_boSetToArranger here decides whether the records re-read the result;
			// u_boUpdateOverview is passed on to that re-read.
			if (u_boSetToArranger)
			{
				InvalidateAllParameter(u_uiArrangerIdx, u_boUpdateOverview);
			}
			if (u_boCheckInconsistencies)
			{
				CheckAndSetForInconsistencies((int)u_uiArrangerIdx);
			}
		}

		#endregion
	
		#region Multi selection, saving, auto power on

		/// <summary>
		/// Bei Mehrfachauswahl wird ein Reliefparameter an alle ausgewaehlten Objekte gegeben.
		/// u_inParameterIdx ist ein CParameterListIdx; die Auswahl wird waehrend des Setzens
		/// aufgehoben, damit die Eigenschaften der Objekte nicht wieder hierher verzweigen.
		/// </summary>
		public void SetParameterXXX(int u_inParameterIdx, object u_Value, int u_inFallOffMode = 0, _EPrintingMethod u_ePrintingMethod = default(_EPrintingMethod))
		{
			// The selection is copied and cleared so that setting a record's property does not fan
			// out to all selected objects again. The finally restores it even if a cast throws.
			List<int> selectedObjListIdx = new List<int>(m_MultiSelectedObjListIdx);
			m_MultiSelectedObjListIdx.Clear();
			try
			{
				foreach (int inObjListIdx in selectedObjListIdx)
				{
					// Indexes out of range and records without relief parameters are skipped.
					if ((inObjListIdx < 0) || (inObjListIdx >= m_EngrObjList.Count) || (m_EngrObjList[inObjListIdx].GetRelief3DParameter == null))
					{
						continue;
					}
					CRelief3DParameterProperties relief3D = m_EngrObjList[inObjListIdx].GetRelief3DParameter;
					switch ((CParameterListIdx)u_inParameterIdx)
					{
						// u_Value must hold exactly the type the case unboxes: a boxed int passed
						// for a double property throws InvalidCastException.
						case CParameterListIdx.Engraving3DListIdx_Depth: relief3D.Depth = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_Plateau: relief3D.Plateau = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_Angle0: relief3D.Angle0 = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_Angle99: relief3D.Angle99 = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FirstStep0: relief3D.FirstStep0 = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FirstStep99: relief3D.FirstStep99 = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_DistortionXDeg: relief3D.FirstStepGainLR = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_DistortionYDeg: relief3D.FirstStepGainUD = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_LW: relief3D.UseLineWork = (bool)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_LW_Angle: relief3D.AngleLW = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_LW_FirstStepHeight: relief3D.FirstStepLW = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_LW_Distance: relief3D.LWDistance = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_LW_Thicknes: relief3D.LWThickness = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UseUndercut: relief3D.UseUndercut = (bool)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UndercutCurveName: relief3D.UndercutCurveName = (string)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UndercutValue_um: relief3D.Undercut_um = (int)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UndercutValueLW_um: relief3D.UndercutLW_um = (int)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FallOffMode: relief3D.FallOffMode = (int)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UseAutoCalcX: relief3D.UseAutoCalcX = (bool)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_UseAutoCalcY: relief3D.UseAutoCalcY = (bool)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_AutoCalcDotSizeX: relief3D.DotSizeXForAutoCalc = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_AutoCalcDotSizeY: relief3D.DotSizeYForAutoCalc = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FallOffAngleX: relief3D.FallOffAngleX = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FallOffAngleY: relief3D.FallOffAngleY = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FallOffSizeX: relief3D.FallOffSizeX = (double)u_Value; break;
						case CParameterListIdx.Engraving3DListIdx_FallOffSizeY: relief3D.FallOffSizeY = (double)u_Value; break;
						// The graph case also sets the fall-off mode from u_inFallOffMode, so the
						// mode and the graph data change together.
						case CParameterListIdx.Engraving3DListIdx_FallOffGraphData_Y:
							relief3D.FallOffMode = u_inFallOffMode;
							relief3D.FallOffGraphData = (ObservableCollection<ChartRequestInfo>)u_Value;
							break;
					}
				}
			}
			finally
			{
				m_MultiSelectedObjListIdx.AddRange(selectedObjListIdx);
			}
			// One notification covers all changed objects; an index matching no case changes
			// nothing.
			OnPropertyChanged("Relief3DParameter");
		}

		/// <summary>
		/// Speichert den Job ueber den Host (IArrangerInfoCB, ohne eigenen Callback der des Ausgabemoduls).
		/// </summary>
		public void SaveJob(string u_strJobFilePath, bool u_boCreateCompleteJob, bool u_boEmbedFonts, _EEngravingJobSaveMode u_eSaveMode,
			bool u_boOverwrite, IArrangerInfoCB u_pCallback)
		{
			// Without a callback from the caller, the output module is used if it implements the
			// interface.
			IArrangerInfoCB pCallback = u_pCallback ?? (m_pOutputModule as IArrangerInfoCB);
			string strSavedJobPath = string.Empty;
			pCallback.SaveJob(u_strJobFilePath, ref strSavedJobPath, Convert.ToSByte(u_boCreateCompleteJob), Convert.ToSByte(u_boEmbedFonts),
				u_eSaveMode, Convert.ToSByte(u_boOverwrite));
			// Only a path the host actually reports back replaces the current job path.
			if (!string.IsNullOrEmpty(strSavedJobPath))
			{
				m_strCurrentLoadedJobPath = strSavedJobPath;
				OnPropertyChanged("CurrentLoadedJobPath");
			}
		}

		/// <summary>
		/// Fragt nach dem Schliessen des Unterschnittdialogs, ob die geaenderte Kurve gespeichert werden soll.
		/// </summary>
		public void CheckForUnsavedUndercutCurve()
		{
			// Asks only when the curve has unsaved changes; yes saves it, any other answer reloads
			// the stored curve.
			if (UndercutSaveNeccessary)
			{
				ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_UndercutSave);
				UndercutSaveAnswered(ZaldavexTextMgr.GetResult() == (int)ZaldavexTextMgr.EDialogResult.DR_YES);
			}
		}

		/// <summary>
		/// Yes saves the changed curve; No loads the stored curve again, so the declined edit is gone
		/// from the curve data and its comparison copy when the dialog opens again.
		/// </summary>
		private void UndercutSaveAnswered(bool u_boSave)
		{
			if (u_boSave)
			{
				SaveUndercutCurve();
			}
			else
			{
				LoadUndercutCurve(m_strSelectedUndercutCurve);
			}
		}

		public bool Options_AutoPowerOn { get; set; }

		public bool AutoPowerOnDetailsAllowed { get; private set; } = true;

		/// <summary>
		/// Sperrt/erlaubt das Bearbeiten der Einschaltdetails, waehrend der Dialog offen ist.
		/// </summary>
		public void SetAutoPowerOnDetailsAllowed(bool u_boAllowed, bool u_boReadFromDevice)
		{
			// The allowed flag is always notified; the auto power on value is re-announced only
			// when the caller wants it read again.
			AutoPowerOnDetailsAllowed = u_boAllowed;
			OnPropertyChanged("AutoPowerOnDetailsAllowed");
			if (u_boReadFromDevice)
			{
				OnPropertyChanged("Options_AutoPowerOn");
			}
		}

		#endregion
	}
}
