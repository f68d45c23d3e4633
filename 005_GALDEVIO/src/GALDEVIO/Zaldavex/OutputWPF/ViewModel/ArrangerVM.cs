using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows;
using ArionInterOpTypesLib;
using CAMInterOpLib;
using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	/// <summary>
	/// Hauptsteuerung fuer die Arranger-Seite.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("C5E3744B-1A15-43AD-B22E-304A263A2D14")]
	public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
	{
		//=============================================================================================
		//									     Public-Methods   
		//============================================================================================= 

		#region Public methods

		/// <summary>
		/// Loescht nicht vorhandene Objekte aus der Engravable-ObjectList.
		/// </summary>
		public void RemoveUnusedObjects()
		{
			// Blocks new entries in the missing-object list while objects are removed and
			// conflicts are rechecked. The finally block turns it back on, even when a call
			// throws.
			m_boAddingToMissingObjListAllowed = false;
			try
			{
				//alle nicht vorhandenen Objekte aus der Liste loeschen:
				int nrOfObjects = m_EngrObjList.Count;
				bool removed = false;
				for (int i = 0; i < nrOfObjects; ++i)
				{
					// Walks the list from the last index to the first, so RemoveObject never
					// shifts an index not yet visited. With 5 objects the indices are 4, 3, 2, 1,
					// 0.
					uint objectIndex = (uint)(nrOfObjects - 1 - i);

					_SimpleOutputParameterStruct outputParams = default(_SimpleOutputParameterStruct);
					_SimpleRasterParameterStruct simpleRasterParams = default(_SimpleRasterParameterStruct);
					_SimpleRelief3DParameterStruct simplePointParams = default(_SimpleRelief3DParameterStruct);
					string objectname = null; 
					string filename = null;
					m_pArranger.GetObjectDetails(	objectIndex, ref outputParams,
												ref simpleRasterParams, ref simplePointParams,
												ref objectname, ref filename);

					// An object is treated as missing when the arranger reports zero width or zero
					// height for it.
					if ((outputParams.dbWidth == 0.0) || (outputParams.dbHeight == 0.0))
					{
						RemoveObject(objectIndex, 1);
						removed = true;
					}
				}
				// Cleanup and the inconsistency check run once after the loop, not once per
				// removed object, and only if something was removed.
				if (removed)
				{
					RemoveAllDeletableWarningAndReferenceConflictsFromObjectList(-1);
					CheckForInconsistenciesAfterLoading();
				}

				//bisher noch keine Konflikte, muessen noch ueberprueft werden:
				bool ok = true;
				// The job counts as conflict-free only when no object has a conflict and no
				// machine inconsistency is in conflict mode.
				foreach (EngravableObjectViewRecord engravableObject in m_EngrObjList)
				{
					if (engravableObject.GetNrOfConflicts > 0)
					{
						ok = false;
					}
				}
				if (ok)
				{
					// The loop does not stop at the first hit, so it always visits every entry;
					// the result is the same either way.
					for (int i = (m_MachineInconsistencyList.Count - 1); i >= 0; --i)
					{
						if (m_MachineInconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict)
						{
							ok = false;
						}
					}
				}
				JobNoConflictFromArranger = ok;
			}
			finally
			{
				m_boAddingToMissingObjListAllowed = true;
			}
		}

		/// <summary>
		/// Loescht einen Job per relativen Pfad aus der Auftragsliste.
		/// </summary>
		/// <param name="u_strRelativePath">Pfad des Jobs</param>
		private void DeleteJobFromList(string u_strRelativePath)
		{
			// Both the spooling list and its copy in UpdatePendingJob are used under a lock on the
			// list itself. The change notification is raised after the lock is released.
			lock (m_JobSpoolingList)
			{
				for (int i = 0; i < m_JobSpoolingList.Count; i++)
				{
					// Paths are compared without regard to case. Only the first match is removed,
					// so any duplicate entry stays in the list.
					if (m_JobSpoolingList[i].RelativePath.ToLower() == u_strRelativePath.ToLower())
					{
						m_JobSpoolingList.RemoveAt(i);
						break;
					}
				}
			}
			OnPropertyChanged("JobSpoolingList");
		}

		/// <summary>
		/// Fuegt noch nicht vorhandene Jobs an die Auftragsliste an.
		/// </summary>
		/// <param name="u_Jobs"></param>
		private void AddPendingJobs(List<GALDEVIO.Zaldavex.OutputWPF.View.PendingJobStruct> u_Jobs)
		{
			lock (m_JobSpoolingList)
			{
				foreach (GALDEVIO.Zaldavex.OutputWPF.View.PendingJobStruct job in u_Jobs)
				{
					// No duplicate check is made here. The caller passes only paths that were not
					// already in the list.
					m_JobSpoolingList.Add(new PendingJobsViewRecord(job));
				}
			}
			OnPropertyChanged("JobSpoolingList");
		}

		/// <summary>
		/// Schreibt eine Liste mit Jobs in die entsprechende Datengrid-Liste.
		/// Alle Jobs, die nicht mehr vorhanden sind, werden aus der Liste geloescht.
		/// Neu vorhandene Jobs werden in der Liste hinzugefuegt.
		/// </summary>
		/// <param name="u_strRelativeJobPaths">Array mit relativen Jobpfaden</param>
		public void UpdatePendingJob([In]string[] u_strRelativeJobPaths)
		{
			try
			{
				PendingJobsViewRecord[] tempJobs;
				// Takes a snapshot under the lock, so the comparison below runs without holding
				// the lock while the view list may change on the dispatcher thread.
				lock (m_JobSpoolingList)
				{
					tempJobs = new PendingJobsViewRecord[m_JobSpoolingList.Count];
					m_JobSpoolingList.CopyTo(tempJobs, 0);
				}
				List<GALDEVIO.Zaldavex.OutputWPF.View.PendingJobStruct> addedJobs = new List<PendingJobStruct>();
				//1. Schritt: aus der Liste eintragen, welche Jobs bereits vorhanden sind (sonst spaeter wieder loeschen) und welche neu hinzugefuegt werden muessen:
				if (u_strRelativeJobPaths != null)
				{
					//Pendingjobliste nur aktualisieren falls geaendert
					foreach (string newJobPath in u_strRelativeJobPaths)
					{
						bool newJob = true;
						// A matched snapshot entry is set to null. It then counts as still
						// present, and a second identical path cannot match it again.
						for (uint j = 0; j < tempJobs.Count(); ++j)
						{
							if ((tempJobs[j] != null) && (newJobPath.ToLower() == tempJobs[j].RelativePath.ToLower()))
							{
								newJob = false;
								tempJobs[j] = null;
								break;
							}
						}
						if (newJob)
						{
							addedJobs.Add(new PendingJobStruct(newJobPath));
						}
					}
				}
				//2. Schritt: alle Jobs loeschen, die nicht mehr in der Liste von der Arbeitsvorbereitung stehen:
				for (uint i = 0; i < tempJobs.Count(); i++)
				{
					// Whatever is still non-null in the snapshot no longer appears in the passed
					// paths and is deleted. A null array therefore deletes every job.
					if (tempJobs[i] != null)
					{
						// Changes to the bound list are marshalled to the UI thread with Invoke,
						// which blocks this call until each delete is done.
						m_dispatcher.Invoke(new DeleteJobFromListDelegate(DeleteJobFromList), new object[1] { tempJobs[i].RelativePath });
					}
				}

				//3. Schritt: alle Jobs zur Liste hinzufuegen, die vorher nicht dort standen:
				if (addedJobs.Count > 0)
				{
					m_dispatcher.Invoke(new AddPendingJobsDelegate(AddPendingJobs), new object[]{addedJobs});
				}
			}
			catch (Exception ex)
			{
				// Every failure is turned into a GALDEVIO exception for the COM caller.
				ZaldavexExceptions.ThrowExceptionAsSPAException(ex);
			}
		}

		/// <summary>
		/// Erlaubt/Verbietet das einfuegen von Austauschdateien.
		/// </summary>
		/// <param name="u_boDisable"></param>
		public void DisableAddExchangeFile([In]SByte u_boDisable)
		{
			try
			{
				// The flag arrives as a COM sbyte, and any non-zero value means disabled. The
				// notification is raised only when the stored value really changes.
				bool boAllowed = !Convert.ToBoolean(u_boDisable);
				if (boAllowed != m_boIsAddExchangeAllowedByJob)
				{
					m_boIsAddExchangeAllowedByJob = boAllowed;
					OnPropertyChanged("IsAddExchangeAllowedByJob");
				}
			}
			catch (Exception ex)
			{
				ZaldavexExceptions.ThrowExceptionAsSPAException(ex);
			}
		}

		/// <summary>
		/// Erlaubt das Einfuegen von Austauschdeteien.
		/// </summary>
		public Boolean IsAddExchangeAllowedByJob
		{
			get { return m_boIsAddExchangeAllowedByJob; }
		}

		/// <summary>
		/// Legt fest, ob gerade ein Job im Spooler editiert wird.
		/// </summary>
		public Boolean IsPendingJobEditing
		{
			set
			{
				// With no job selected, the value is dropped without effect.
				if (SelectedJob != null)
				{
					SelectedJob.IsJobEditing = value;
				}
			}
		}

		/// <summary>
		/// Wird aufgerufen, wenn im Report oder im Setup eine Veraenderung durchgefuehrt wurde.
		/// </summary>
		public void SetupChanged()
		{
			//nur ueberpruefen, falls gerade kein Job ueber die API gestartet wurde:
			if (!JobActive)
			{
				// Skipped while a job started through the API is active. The other refreshes below
				// always run.
				CheckAndSetForInconsistencies(-1);
			}
			OnPropertyChanged("OptionDialogNeccessary");
			m_DeviceVM.CheckForAvailableCircumferencesAndScreenLengths();
			// Setting the circumference to its own stored value runs the setter again after the
			// available circumferences have been reread.
			Circumference = m_dbCircum;
		}

		/// <summary>
		/// Wird vom Service aufgerufen, wenn sich der erweiterte Zugriff geaendert hat.
		/// </summary>
		/// <param name="u_boServiceAccess"></param>
		public void UpdateServiceAccess([In]SByte u_boServiceAccess)
		{
			bool serviceAccess = Convert.ToBoolean(u_boServiceAccess);
			_EAccessLevel oldAccessLevel = AccessLevel;

			// Service access always grants Admin. Otherwise the device check decides between
			// PrivilegedUser and User.
			AccessLevel = serviceAccess ? (_EAccessLevel.AccessLevel_Service) :
				m_DeviceSettingsVM.GetChecks.StandardAsPrivilegedUserAllowed ? (_EAccessLevel.AccessLevel_Manufacturer) : _EAccessLevel.AccessLevel_Standard;

			// The output options are reread only when the access level really changes. Errors are
			// shown in a dialog and not passed on.
			if (AccessLevel != oldAccessLevel)
			{
				try
				{
					//TestEngravingOption aendern:
					sbyte sbTestEngravingActive;
					sbyte sbTestEngravingAllowed;
					m_pOutputModule.GetOptionsTestOutput(out sbTestEngravingActive, out sbTestEngravingAllowed);
					Options_TestOutput = Convert.ToBoolean(sbTestEngravingActive);
					Options_TestOutputAllowed = Convert.ToBoolean(sbTestEngravingAllowed);

					//ContinueEngravingAt:
					sbyte sbLaserRestart = 0;
					sbyte sbLaserRestartPossible = 0;
					double dbLaserRestartPos = 0;
					m_DeviceSettingsVM.GetLaserRestartWithinFile(out sbLaserRestartPossible, out sbLaserRestart, out dbLaserRestartPos);
					// Test output rules out continuing at a position. In test mode the position is
					// forced to 0.
					Options_ContinueEngravingAtAllowed = Convert.ToBoolean(sbLaserRestartPossible) && !Options_TestOutput;
					Options_ContinueEngravingAt = !Options_TestOutput && Convert.ToBoolean(sbLaserRestart);
					Options_ContinueEngravingAtPos = Options_TestOutput ? 0 : dbLaserRestartPos;//egal welcher Wert als Test genutzt wird, schicke immer 0

					//InflatePrintformOption aendern:
					sbyte sbInflatePrintForm;
					_EBlowUpMode inflatePrintFormMode;
					m_pOutputModule.GetOptionsInflatePrintform(out sbInflatePrintForm, out inflatePrintFormMode);
					Options_InflatePrintForm = Convert.ToBoolean(sbInflatePrintForm);
					Options_InflatePrintFormAllowedToManipulate = inflatePrintFormMode == _EBlowUpMode.BlowUpMode_Userdefined;
					m_eInflatePrintFormMode = inflatePrintFormMode;

					//Multipassoption aendern:
					sbyte sbPassesAllowed;
					int passes;
					sbyte sbMultiLayer;
					int firstLayer;
					m_pOutputModule.GetOptionsNrOfOutputs(out sbPassesAllowed, out passes, out sbMultiLayer, out firstLayer);
					// When multiple passes are not allowed, the pass count is forced to 1 no
					// matter what the module reports.
					if (!Convert.ToBoolean(sbPassesAllowed))
					{
						passes = 1;
					}
					Options_MultiPassesAllowed = Convert.ToBoolean(sbPassesAllowed);
					Options_NrOfOutputs = passes;
					Options_MultiLayer = Convert.ToBoolean(sbMultiLayer);
					// The module counts layers from 0, while this property counts from 1. For
					// example, a firstLayer of 2 gives BeginAt 3.
					Options_MultiLayer_BeginAt = firstLayer + 1;

					//MillingOptions aendern:
					sbyte sbMilling = 0;
					sbyte sbMillingForGroups = 0;
					sbyte sbSkippingEnabled = 0;
					sbyte sbHooverEnabled = 0;
					sbyte sbHooverForGroups = 0;
					sbyte sbSkipFullArea = 0;
					m_DeviceSettingsVM.GetMilling_Hoovering_Skipping(ref sbMilling, ref sbMillingForGroups, ref sbSkippingEnabled,
						ref sbHooverEnabled, ref sbHooverForGroups, ref sbSkipFullArea);
					Options_SkippingAllowed = Convert.ToBoolean(sbSkippingEnabled);
					Options_MillingAllowed = Convert.ToBoolean(sbMilling);
					Options_HooverAllowed = Convert.ToBoolean(sbHooverEnabled);
					Options_SkipFullArea = Convert.ToBoolean(sbSkipFullArea);

					Options_MillFullArea = Convert.ToBoolean(sbMillingForGroups);
					Options_HooverAfterEngrave = Convert.ToBoolean(sbHooverForGroups);
				}
				catch (Exception ex)
				{
					ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
				}
			}
		}

		/// <summary>
		/// Wird vom Service aufgerufen, wenn ein Wechsel in den Endlosmodus erfolgt ist.
		/// </summary>
		/// <param name="u_boEndlessMode">nicht 0 wenn der Endlessmodus aktiv</param>
		public void SetEndlessMode([In]SByte u_boEndlessMode)
		{
			bool boEndless = Convert.ToBoolean(u_boEndlessMode);
			// Runs only on a real change of the endless mode.
			if (boEndless != IsEndless)
			{
				//zuerst einmal auf den Endlessmodus umschalten:
				m_boIsEndless = boEndless;
				OnPropertyChanged("IsEndless");
				FetchMarkingObject = false;
				FetchTextObject = false;
				
				if (boEndless)
				{
					//alten Passepartoutmodus loeschen (entweder fixiert oder aus der Datei):
					UseFixBorder = false;

					//alten Passepartout loeschen:
					_JobBorderParams borderParams = new _JobBorderParams();
					borderParams.dbCuttingBoxDistanceFromFile = 0;
					borderParams.dbCuttingBoxThickness = 0;
					borderParams.dbFocus = 0;
					borderParams.dbRes = 1;
					borderParams.dbSizeX = 0;
					borderParams.dbSizeY = 0;
					borderParams.eDepthMode = _EEngravingBorderDepthMode.DepthMode_EngravingDepth;
					borderParams.eMode = _EEngravingBorderMode.BorderMode_CuttingBox;
					borderParams.inDepthPercent = 0;
					ArrangerItf.SetBorderParams(borderParams);
				}
				else
				{
					// When leaving endless mode, the border parameters are initialised again.
					InitBorderParameter(true);
				}

				if (OutputPreviewActive)
				{
					UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_Selection, EPanDirection.Pan_None);
				}
			}
		}

		/// <summary>
		/// Legt fest, ob eine gueltige Lizenz eingetragen wurde.
		/// </summary>
		/// <param name="u_boLicense"></param>
		public void UpdateLicense([In]SByte u_boLicense)
		{
			bool license = Convert.ToBoolean(u_boLicense);
			if (license != IsValidLicense)
			{
				IsValidLicense = license;
			}
		}

		/// <summary>
		/// Gibt an, ob die Gravur ueber die Arbeitsvorbereitung gestartet werden kann.
		/// Es muss ein gueltiger, konfliktfreier Job vorbereitet sein!
		/// </summary>
		public void IsJobStartPossible(out sbyte u_pboPossible)
		{
			// A start also needs that no output preview is active and that no preview bitmap is
			// rendering.
			bool boPossible = JobValidFromArranger && JobNoConflictFromArranger && !OutputPreviewActive && !PreviewBitmapRendering;
			u_pboPossible = Convert.ToSByte(boPossible);
		}

		/// <summary>
		/// Gibt an, ob der Job gueltig und konfliktfrei ist.
		/// </summary>
		/// <param name="u_pboValid"></param>
		public void IsJobValidAndHasNoConflicts(out sbyte u_pboValid)
		{
			bool boValid = JobValidFromArranger && JobNoConflictFromArranger;
			u_pboValid = Convert.ToSByte(boValid);
		}

		/// <summary>
		/// Wird aufgerufen, wenn neue Kunden hinzgefuegt wurden.
		/// Dann muss die Kundenliste aktualisiert werden.
		/// </summary>
		public void UpdateCustomerAndDataSetList()
		{
			ReadAvailableCustomers(false);
			// Data sets are read only when the GUI is not the smart one.
			ReadAvailableDataSets(!IsSmartGUI);
			CheckAndSetForInconsistencies(-1);
			SetArrangerDataToJobOptions();

			//alle beziehungsweise die aktuell in der Engravable Liste verwendeten Kunden werden pruefen, ob das
			//aktuell in der Liste verwendete Material approved ist.
			foreach (EngravableObjectViewRecord engravableObject in m_EngrObjList)
			{
				engravableObject.CheckForApproved();
			}
			OnPropertyChanged("OutputParameter");
			// Runs last, after the inconsistency checks and approval checks, so the conflict flag
			// reflects the updated lists.
			RemoveUnusedObjects();
		}

		/// <summary>
		/// Wird aufgerufen, wenn neue Materialen hinzgefuegt wurden.
		/// Dann muss die Materialliste aktualisiert werden.
		/// </summary>
		public void UpdateMaterialList()
		{
			ReadAvailableMaterials();
		}

		/// <summary>
		/// Die Materialkurve wurde geaendert, deshalb muessen die spezialabhaengigen
		/// Parameter neu ausgelesen werden.
		/// </summary>
		public void UpdateMaterialCurve()
		{
			foreach (EngravableObjectViewRecord engravableObject in m_EngrObjList)
			{
				engravableObject.OnMaterialCurveChanged(true);
			}
		}

		/// <summary>
		/// Liste der verfuegbaren Unterschnittskurven aktualisieren
		/// </summary>
		public void UpdateUndercutCurveList()
		{
			ReadAvailableUndercutCurves();
		}

		/// <summary>
		/// Setzt die aktuelle Kopfdistanz.
		/// </summary>
		/// <param name="u_dbHeadDistance"></param>
		public void UpdateHeadDistance(double u_dbHeadDistance)
		{
			HeadDistance = u_dbHeadDistance;
			OnPropertyChanged("HeadDistance");
		}

		/// <summary>
		/// Liste mit den markierten Bloecken, wo komplett ausgelassen wird.
		/// Jeder Block hat eine Start- und Endkoordinate (in mm).
		/// </summary>
		public BindingList<SkipWidth> SkipFullBlocks
		{
			get 
			{
				return m_SkipFullBlocks;
			}
			set
			{
				if (m_SkipFullBlocks != value)
				{
					m_SkipFullBlocks = value;
					OnPropertyChanged("SkipFullBlocks");
					OnPropertyChanged("SkipFullBlocksValid");
				}
			}
		}

		/// <summary>
		/// Gibt ein True zurueck, wenn die Liste an markierten Bloecken, 
		/// wo komplett ausgelassen wird, gefuellt ist:
		/// </summary>
		public Boolean SkipFullBlocksValid
		{
			get
			{
				// This getter fails if SkipFullBlocks was set to null.
				return SkipFullBlocks.Count > 0;
			}
		}

		/// <summary>
		/// Legt das Array fuer die markierten Bloecken fest, wo komplett ausgelassen wird. 
		/// Ungerade Werte sind StartX, gerade Werte sind die Breite (width).
		/// </summary>
		/// <param name="u_pSkipFullBlock"></param>
		/// <param name="u_uiNrOfSkipFullBlocks"></param>
		public void SetSkipFullBlock([In] double[] u_pSkipFullBlock, [In] uint u_uiNrOfSkipFullBlocks)
		{
			bool sameValues = true;

			// The count passed in is the number of doubles, not the number of blocks. Each block
			// uses two entries: StartX at even indices and Width at odd ones. For example, a count
			// of 4 describes 2 blocks, and an odd extra value is ignored.
			if (m_uiNrOfSkipFullBlocks != u_uiNrOfSkipFullBlocks)
			{
				sameValues = false;
			}
			else
			{
				for (int i = 0; i < (int)(m_uiNrOfSkipFullBlocks / 2); i++)
				{
					// The array must hold at least the passed count of doubles, or indexing
					// throws.
					if ((SkipFullBlocks[i].StartX != u_pSkipFullBlock[(i * 2)]) ||
						(SkipFullBlocks[i].Width != u_pSkipFullBlock[(i * 2) + 1]))
					{
						sameValues = false;
						break;
					}
				}
			}

			if (!sameValues)
			{
				// The old list is cleared first and then replaced by a fresh list. Assigning the
				// new instance is what raises the notifications for SkipFullBlocks and
				// SkipFullBlocksValid.
				SkipFullBlocks.Clear();

				m_uiNrOfSkipFullBlocks = u_uiNrOfSkipFullBlocks;

				BindingList<SkipWidth> tempSkipList = new BindingList<SkipWidth>();
				for (int i = 0; i < (int)(m_uiNrOfSkipFullBlocks / 2); i++)
				{
					SkipWidth skipWidth = new SkipWidth();
					skipWidth.StartX = u_pSkipFullBlock[i * 2];
					skipWidth.StartY = 0;
					skipWidth.Width = u_pSkipFullBlock[i * 2 + 1];
					// Each block covers the full circumference, starting at Y 0.
					skipWidth.Height = Circumference;

					tempSkipList.Add(skipWidth);
				}
				SkipFullBlocks = tempSkipList;
			}
		}

		/// <summary>
		/// Gibt die Info weiter, wann das Retainer gueltig ist:
		/// </summary>
		/// <param name="u_boValid"></param>
		/// <param name="u_inRetainerNr"></param>
		public void RetainerValid([In]SByte u_boValid, [In]int u_inRetainerNr,
			[In]SByte u_boManXZeroPosAllowed, [In]SByte u_boVariableRetainerSizeSupported)
		{
			// When the device changed, every block below runs again, whether or not the values
			// differ. The flag is reset at the end.
			if ((ValidRetainer != Convert.ToBoolean(u_boValid)) || m_boDeviceChangedAndReadNewValues)
			{
				ValidRetainer = Convert.ToBoolean(u_boValid);
				OnPropertyChanged("ValidRetainer");
				OnPropertyChanged("VariableRetainerConfirmed");
				NotifyRebuildMenu();
				if (!ValidRetainer)
				{
					// An invalid retainer resets the variable retainer sizes, clears the end ring
					// and turns the output preview off.
					m_DeviceSettingsVM.SetVariableRetainerSizes(0, 0);
					sbyte ignored = 0;
					SelectVariableRetainerEndRing("", out ignored);
					OutputPreviewActive = false;
				}
			}

			if ((CurrentRetainerNr != u_inRetainerNr) || m_boDeviceChangedAndReadNewValues)
			{
				CurrentRetainerNr = u_inRetainerNr;
				// Broad default limits are set and announced before the settings are copied for
				// the new retainer. The copy then replaces them.
				m_CurrentRetainerSettings.MinCircumference = 100;
				m_CurrentRetainerSettings.MaxCircumference = 6000;
				m_CurrentRetainerSettings.MinScreenLength = 10;
				m_CurrentRetainerSettings.MaxScreenLength = 6000;
				m_CurrentRetainerSettings.IsFixedCircumference = false;
				m_CurrentRetainerSettings.IsFixedScreenLength = false;
				OnPropertyChanged("CurrentRetainerSettings");
				CurrentRetainerSettings = m_DeviceSettingsVM.GetRetainerSettingsCopy(CurrentRetainerNr);
				OnPropertyChanged("CurrentRetainerSettings");
				//die Werte der geraete-abhaengigen Parameter muss mit dem naechsten gueltigen Wert hochgestuft werden:
				if (m_boDeviceChangedAndReadNewValues)
				{
					// After a device change, the device's own circumference and screen length are
					// clamped to the retainer limits. For example, a device circumference of 50
					// with a minimum of 100 becomes 100. Otherwise the current values are clamped.
					Circumference = Math.Min(Math.Max(m_DeviceSettingsVM.GetCurrentDeviceSettingsParameter.CircumferenceMM,
						CurrentRetainerSettings.MinCircumference), CurrentRetainerSettings.MaxCircumference);
					Length = Math.Min(Math.Max(m_DeviceSettingsVM.GetCurrentDeviceSettingsParameter.ScreenLengthMM,
						CurrentRetainerSettings.MinScreenLength), CurrentRetainerSettings.MaxScreenLength);
				}
				else
				{
					Circumference = Math.Min(Math.Max(Circumference, CurrentRetainerSettings.MinCircumference), CurrentRetainerSettings.MaxCircumference);
					Length = Math.Min(Math.Max(Length, CurrentRetainerSettings.MinScreenLength), CurrentRetainerSettings.MaxScreenLength);
				}
				OnPropertyChanged("CurrentRetainerNr");
				m_DeviceSettingsVM.SetVariableRetainerSizes(0, 0);
				sbyte ignored = 0;
				SelectVariableRetainerEndRing("", out ignored);
				CheckForVariableRetainerScreenOffset(0);

				NotifyRebuildMenu();
			}

			// Changes to these two flags are applied only while the retainer is valid. When it is
			// invalid, the old values stay.
			if ((ManXZeroPosAllowed != Convert.ToBoolean(u_boManXZeroPosAllowed)) || m_boDeviceChangedAndReadNewValues)
			{
				if (ValidRetainer)
				{
					ManXZeroPosAllowed = Convert.ToBoolean(u_boManXZeroPosAllowed) && ValidRetainer;
					OnPropertyChanged("ManXZeroPosAllowed");
				}
			}

			if ((VariableRetainerSizeSupported != Convert.ToBoolean(u_boVariableRetainerSizeSupported)) || m_boDeviceChangedAndReadNewValues)
			{
				if (ValidRetainer)
				{
					VariableRetainerSizeSupported = Convert.ToBoolean(u_boVariableRetainerSizeSupported) && ValidRetainer;
					if (VariableRetainerSizeSupported)
					{
						ObservableCollection<RetainerSizeItem> retainerSizes = new ObservableCollection<RetainerSizeItem>();
						m_DeviceSettingsVM.GetVariableRetainerList(ref retainerSizes);
						Options_PrintFormList = retainerSizes;

						// With no retainer settings, the default print length is 640. A fixed
						// screen length is used as it is, and any other length is clipped to the
						// retainer limits.
						m_DefaultItem.PrintLength = CurrentRetainerSettings != null ? CurrentRetainerSettings.IsFixedScreenLength ?
							CurrentRetainerSettings.FixedScreenLength :
							MathUtils.Clip(Length, CurrentRetainerSettings.MinScreenLength, CurrentRetainerSettings.MaxScreenLength) : 640;
						SelectedPrintFormItem = m_DefaultItem;


						ObservableCollection<CircumferenceItem> circumferences = new ObservableCollection<CircumferenceItem>();
						m_DeviceSettingsVM.GetVariableRetainerCircumferenceList(ref circumferences);
						Options_CircumferenceList = circumferences;

						// Selects the circumference entry closest to the current circumference. On
						// a tie, the first entry wins. An empty list leaves the selection
						// unchanged.
						double diff = double.MaxValue;
						int selectedItemIndex = -1;
						for (int i = 0; i < circumferences.Count; ++i)
						{
							if (Math.Abs(circumferences[i].Circumference - Circumference) < diff)
							{
								diff = Math.Abs(circumferences[i].Circumference - Circumference);
								selectedItemIndex = i;
							}
						}
						if (selectedItemIndex != -1)
						{
							SelectedCircumferenceItem = circumferences[selectedItemIndex];
						}
					}
					else
					{
						m_DeviceSettingsVM.SetVariableRetainerSizes(0, 0);
						sbyte ignored = 0;
						SelectVariableRetainerEndRing("", out ignored);
					}
					OnPropertyChanged("VariableRetainerSizeSupported");
					OnPropertyChanged("VariableRetainerConfirmed");
					CheckForVariableRetainerScreenOffset(0);

					NotifyRebuildMenu();
				}
			}

			m_boDeviceChangedAndReadNewValues = false;
		}

		/// <summary>
		/// Holt den Parameter fuer die Platzierung.
		/// </summary>
		/// <param name="u_ePlacementMode"></param>
		public void GetPlacementForDuplicate(ref int u_ePlacementMode,
			[In]SByte u_boLeftEnabled, [In]SByte u_boRightEnabled, [In]SByte u_boTopEnabled, [In]SByte u_boBottomEnabled)
		{
			//Manual3D wieder auf Default wenn gerade Manual genau:
			if (u_ePlacementMode == (int)EPlaceDuplicate.PlaceDuplicate_None)
			{
				// The manual mode is reset to the default first, so the checks below always pick
				// an enabled direction when one exists.
				u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_NextFreeTemplatePos;
			}

			//erst schauen, ob die zuvor aktive Option weiterhin zulaessig ist:
			if (Convert.ToBoolean(u_boRightEnabled) && u_ePlacementMode == (int)EPlaceDuplicate.PlaceDuplicate_Right)
			{
				u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Right;
			}
			else if (Convert.ToBoolean(u_boLeftEnabled) && u_ePlacementMode == (int)EPlaceDuplicate.PlaceDuplicate_Left)
			{
				u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Left;
			}
			else if (Convert.ToBoolean(u_boBottomEnabled) && u_ePlacementMode == (int)EPlaceDuplicate.PlaceDuplicate_Bottom)
			{
				u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Bottom;
			}
			else if (Convert.ToBoolean(u_boTopEnabled) && u_ePlacementMode == (int)EPlaceDuplicate.PlaceDuplicate_Top)
			{
				u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Top;
			}
			else
			{
				//falls die vorherige Option nicht mehr gueltig ist, dann schauen, ob welche gueltig sind:
				if (Convert.ToBoolean(u_boRightEnabled))
				{
					u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Right;
				}
				else if (Convert.ToBoolean(u_boLeftEnabled))
				{
					u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Left;
				}
				else if (Convert.ToBoolean(u_boBottomEnabled))
				{
					u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Bottom;
				}
				else if (Convert.ToBoolean(u_boTopEnabled))
				{
					u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_Top;
				}
				else
				{
					//keine Option ist gueltig, deshalb die Benutzeroption:
					u_ePlacementMode = (int)EPlaceDuplicate.PlaceDuplicate_None;
				}
			}

			//Dialogbox anzeigen mit Option, ob aktiviert/deaktiviert werden soll.
			sbyte pboNotShowPlaceDuplicateDialog = 0;
			IGeneralSettings pGeneralSettings = null;
			try
			{
				ArionGlobals.DllGetArionRegistry(ref pGeneralSettings);
				// Configuration entry 9 is non-zero when the placement dialog should be shown.
				pGeneralSettings.GetConfiguration(9, out pboNotShowPlaceDuplicateDialog);

				if (Convert.ToBoolean(pboNotShowPlaceDuplicateDialog))
				{
					EPlaceDuplicate eDuplicateMode = (EPlaceDuplicate)u_ePlacementMode;
					PlaceObjectDuplicateDlg placeObjectDuplicateDlg = new PlaceObjectDuplicateDlg(eDuplicateMode,
						Convert.ToBoolean(u_boLeftEnabled), Convert.ToBoolean(u_boRightEnabled),
						Convert.ToBoolean(u_boTopEnabled), Convert.ToBoolean(u_boBottomEnabled));
					placeObjectDuplicateDlg.ShowDialog();
					u_ePlacementMode = (int)placeObjectDuplicateDlg.PlacementMode;
					if (!placeObjectDuplicateDlg.ShowWindowAgain)
					{
						// When the user declines to see the dialog again, entry 9 is set to 0, so
						// later calls skip the dialog.
						pGeneralSettings.SetConfiguration(9, 0);
					}
				}
			}
			finally
			{
				if (pGeneralSettings != null)
				{
					// The registry COM object is released even when the dialog or a call throws.
					Marshal.ReleaseComObject(pGeneralSettings);
				}
			}
		}

		/// <summary>
		/// Holt die aktuelle Breite des Passepartouts.
		/// </summary>
		/// <param name="u_dbBorderSizeX"></param>
		/// <param name="u_dbBorderSizeY"></param>
		public void GetBorderSize(out double u_dbBorderSizeX, out double u_dbBorderSizeY)
		{
			u_dbBorderSizeX = BorderSizeX;
			u_dbBorderSizeY = BorderSizeY;
		}

		/// <summary>
		/// Legt die aktuelle Breite des Passepartouts fest.
		/// </summary>
		/// <param name="u_dbBorderSizeX"></param>
		/// <param name="u_dbBorderSizeY"></param>
		public void SetBorderSize([In]double u_dbBorderSizeX, [In]double u_dbBorderSizeY)
		{
			BorderSizeX = u_dbBorderSizeX;
			BorderSizeY = u_dbBorderSizeY;
		}

		/// <summary>
		/// Legt die aktuellen Passepartoutparameter fest.
		/// </summary>
		/// <param name="u_BorderParams"></param>
		public void SetBorderParameter(_JobBorderParams u_BorderParams)
		{
			if (u_BorderParams.eMode == _EEngravingBorderMode.BorderMode_PreEngraveBorder)
			{
				// In pre-engrave mode, X is limited to half the usable length (length minus both
				// screen offsets, never below 0) and Y to half the circumference. In the other
				// modes both axes are limited to the smaller of the two halves. For example, a
				// usable length of 800 and a circumference of 600 give limits of 300 and 300.
				BorderSizeXMax = Math.Max((Length - ScreenOffset_Left - ScreenOffset_Right) / 2, 0);
				BorderSizeYMax = Circumference / 2;
			}
			else
			{
				BorderSizeXMax = Math.Max(Math.Min((Length - ScreenOffset_Left - ScreenOffset_Right) / 2, Circumference / 2), 0);
				BorderSizeYMax = Math.Max(Math.Min((Length - ScreenOffset_Left - ScreenOffset_Right) / 2, Circumference / 2), 0);
			}

			//falls Breite=Hoehe=0, dann wurde die Passepartoutgroesse in Datei nicht definiert, 
			//deshalb Passpartout aus dem gespeicherten holen:
			bool boFixedBorder = (u_BorderParams.dbSizeX != 0 || u_BorderParams.dbSizeY != 0);
			if (boFixedBorder)
			{
				//keine Passepartoutgroesse aus Registrierung, da eine fixierte vorhanden ist:
				m_dbSavedBorderSizeXMM = m_dbSavedBorderSizeYMM = 0;
			}

			UseFixBorder = boFixedBorder;

			BorderSizeX = u_BorderParams.dbSizeX;
			BorderSizeY = u_BorderParams.dbSizeY;

			FixBorderPreEngraveBorderMode = u_BorderParams.eMode == _EEngravingBorderMode.BorderMode_PreEngraveBorder;
			FixBorderDistanceFromFile = u_BorderParams.dbCuttingBoxDistanceFromFile;
			FixBorderLineWidth = u_BorderParams.dbCuttingBoxThickness;
			FixBorderResolution = u_BorderParams.dbRes;
			FixBorderFocusDifference = u_BorderParams.dbFocus;
			FixBorderDepthMode = u_BorderParams.eDepthMode == _EEngravingBorderDepthMode.DepthMode_EngravingDepth;
			FixBorderPower = u_BorderParams.inDepthPercent;

			if (UseFixBorder)
			{
				SavedBorderSizeX = u_BorderParams.dbSizeX;
				SavedBorderSizeY = u_BorderParams.dbSizeY;
				// Only a fixed border is stored in the registry.
				WriteFixBorderParamsToRegistry();
			}
		}

		/// <summary>
		/// Legt die I4.0-Parameter fest
		/// </summary>
		/// <param name="u_I40Params"></param>
		/// <param name="u_boForceCheck"></param>
		/// <param name="u_pboCancel"></param>
		public void SetI40Parameter([In]_JobI40Params u_I40Params, [In]SByte u_boForceCheck, out sbyte u_pboCancel)
		{
			// Without Industry 4.0 support the parameters are always marked invalid and the call
			// is never cancelled.
			if (!GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support)
			{
				SetI40ParameterInvalid();
				u_pboCancel = Convert.ToSByte(false);
				return;
			}

			if (Convert.ToBoolean(u_boForceCheck))
			{
				if (string.IsNullOrEmpty(u_I40Params.bstrOrderNumber) || string.IsNullOrEmpty(u_I40Params.bstrProductCode) || string.IsNullOrEmpty(u_I40Params.bstrRecipeName))
				{
					// With a forced check and any field missing, CheckForI40 decides. The cancel
					// flag is set only when that check fails.
					bool ok = CheckForI40(false);
					if (!ok)
					{
						SetI40ParameterInvalid();
					}
					u_pboCancel = Convert.ToSByte(!ok);
					return;
				}
				else
				{
					I40_OrderNumber = u_I40Params.bstrOrderNumber;
					I40_ProductCode = u_I40Params.bstrProductCode;
					I40_QuantityToProduce = u_I40Params.uiQuantityToProduce.ToString();
					I40_RecipeName = u_I40Params.bstrRecipeName;
					I40_ValidParameters = true;
					u_pboCancel = Convert.ToSByte(false);
					return;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(u_I40Params.bstrOrderNumber) || string.IsNullOrEmpty(u_I40Params.bstrProductCode) || string.IsNullOrEmpty(u_I40Params.bstrRecipeName))
				{
					SetI40ParameterInvalid();
				}
				else
				{
					I40_OrderNumber = u_I40Params.bstrOrderNumber;
					I40_ProductCode = u_I40Params.bstrProductCode;
					I40_QuantityToProduce = u_I40Params.uiQuantityToProduce.ToString();
					I40_RecipeName = u_I40Params.bstrRecipeName;
					I40_ValidParameters = true;
				}
				u_pboCancel = Convert.ToSByte(false);
			}
		}

		/// <summary>
		/// Holt die I4.0-Parameter und ob diese gueltig sind
		/// </summary>
		/// <param name="u_I40Params"></param>
		/// <param name="u_sbValid"></param>
		public void GetI40Parameter(ref _JobI40Params u_I40Params, out SByte u_sbValid)
		{
			u_sbValid = Convert.ToSByte(I40_ValidParameters);
			if (I40_ValidParameters)
			{
				u_I40Params.bstrOrderNumber = I40_OrderNumber;
				u_I40Params.bstrProductCode = I40_ProductCode;
				// This conversion throws if the stored quantity text is not a valid unsigned
				// number.
				u_I40Params.uiQuantityToProduce = Convert.ToUInt32(I40_QuantityToProduce);
				u_I40Params.bstrRecipeName = I40_RecipeName;
			}
			else
			{
				u_I40Params.bstrOrderNumber = string.Empty;
				u_I40Params.bstrProductCode = string.Empty;
				u_I40Params.uiQuantityToProduce = 0;
				u_I40Params.bstrRecipeName = string.Empty;
			}
		}

		/// <summary>
		/// Gibt die aktuelle Job-Groesse zurueck.
		/// </summary>
		/// <param name="u_dbStartX"></param>
		/// <param name="u_dbWidth"></param>
		public void GetCurrentJobSize(out double u_dbStartX, out double u_dbWidth)
		{
			u_dbStartX = m_dbJobStartX;
			u_dbWidth = m_dbJobWidth;
		}

		/// <summary>
		/// Gibt die aktuelle Job-Groesse zurueck.
		/// Dabei werden auch invisible Objekte berucksichtigt!
		/// </summary>
		/// <param name="u_dbStartX"></param>
		/// <param name="u_dbWidth"></param>
		public void GetCurrentJobSizeWithInvisibleObjects(out double u_dbStartX, out double u_dbWidth)
		{
			double dbEndX = 0;
			// On an empty list the start and the width are both 0. Otherwise the start begins at
			// Length and shrinks to the smallest X. The width runs from there to the largest right
			// edge. For example, objects at 10 to 30 and 50 to 80 give a start of 10 and a width
			// of 70.
			u_dbStartX = m_EngrObjList.Count == 0 ? 0 : Length;
			for (int i = 0; i < m_EngrObjList.Count; ++i)
			{
				if (m_EngrObjList[i].X < u_dbStartX)
				{
					u_dbStartX = m_EngrObjList[i].X;
				}
				if (m_EngrObjList[i].X + m_EngrObjList[i].Width > dbEndX)
				{
					dbEndX = m_EngrObjList[i].X + m_EngrObjList[i].Width;
				}
			}
			u_dbWidth = dbEndX - u_dbStartX;
		}

		/// <summary>
		/// Hier werden alle Positionierungsflaechen entfernt.
		/// </summary>
		public void RemoveAllPositioningAreas()
		{
			m_CanvasRegions.Clear();
			OnPropertyChanged("CanvasRegions");
			OnPropertyChanged("CanvasRegionsValid");
		}

		/// <summary>
		/// Hier wird die Positionierungsflaeche hinzugefuegt.
		/// </summary>
		/// <param name="u_pRegion"></param>
		public void AddPositioningArea([In] ref _CCanvasRegion u_pRegion)
		{
			m_CanvasRegions.Add(new EngravingRegionItem(u_pRegion));
			OnPropertyChanged("CanvasRegions");
			OnPropertyChanged("CanvasRegionsValid");
		}

		/// <summary>
		/// Bestaetigt die aktuelle Variable Retainer Groesse.
		/// </summary>
		public void ConfirmVariableRetainer()
		{
			m_boVariableRetainerSizeConfirmed = true;
			OnPropertyChanged("VariableRetainerConfirmed");
		}

		/// <summary>
		/// Legt fest, ob die aktuelle Variable Retainer gueltig ist oder nicht bestaetigt wurde.
		/// </summary>
		/// <param name="u_boVariableRetainerValid"></param>
		/// <param name="u_boVariableRetainerConfirmed"></param>
		/// <param name="u_bstrVariableRetainerName"></param>
		public void IsVariableRetainerInvalidOrNotConfirmed(out SByte u_boVariableRetainerValid,
			out SByte u_boVariableRetainerConfirmed, out string u_bstrVariableRetainerName)
		{
			// When variable retainers are unsupported or the retainer is invalid, the answer is
			// always valid and confirmed, with an empty name.
			if (VariableRetainerSizeSupported && ValidRetainer)
			{
				u_boVariableRetainerValid = Convert.ToSByte(m_boVariableRetainerSizeSelectionValid);
				u_boVariableRetainerConfirmed = Convert.ToSByte(m_boVariableRetainerSizeConfirmed);
				u_bstrVariableRetainerName = SelectedPrintFormName;
			}
			else
			{
				u_boVariableRetainerValid = 1;
				u_boVariableRetainerConfirmed = 1;
				u_bstrVariableRetainerName = "";
			}
		}
		#endregion


	}
}
