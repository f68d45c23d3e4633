/*
 * Mirrors device state pushed in through the IDeviceVM interface methods into DeviceVM's fields
 * and raises WPF property-change notifications for every bound name that depends on a changed
 * value. Most methods compare each incoming value with the stored field, store it only on a
 * difference and then notify the affected names, so repeated identical pushes cause no UI traffic.
 * The exceptions are the LED status properties, which are assigned on each call, and the encoder
 * readings, which are stored and notified unconditionally. The shared flag m_boTestAxisX decides
 * whether the axis-test names follow the X axis or the Z axis. Some changes fan out further: menu
 * rebuilds, speed-range checks, command requery on the UI dispatcher and the arranger view model's
 * offset update.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Input;
using System.Linq;

using GALDEVIO.Zaldavex.BasicCLRLib;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
	public partial class DeviceVM : ViewModelBase, CAMInterOpLib.IDeviceVM, IUnitSinkObj
	{
		#region IDeviceVM
		/// <summary>
		/// Takes the X and Z axis configuration; each parameter is checked separately with exact
		/// double equality, so any difference at all counts as a change and only the names tied to
		/// that parameter are raised.
		/// </summary>
		public void UpdateAxisParameter(double u_dbAxisXSpindleAscentMmPerSteps, double u_dbSpeedFactor, double u_dbDistanceHomeStart, double u_dbDistanceMaxMm, bool u_boAxisZAvailable, CAMInterOpLib._EZAxisType u_eZAxisType, double u_dbAxisZSpindleAscentMmPerSteps, double u_dbDistanceMaxZMm)
		{
			if(m_dbAxisXSpindleAscentMmPerSteps != u_dbAxisXSpindleAscentMmPerSteps)
			{
				m_dbAxisXSpindleAscentMmPerSteps = u_dbAxisXSpindleAscentMmPerSteps;
				// Two bound names are raised for the one stored field, so bindings on either name
				// refresh.
				OnPropertyChanged("AxisXSpindleAscentStepsPerMM");
				OnPropertyChanged("AxisXSpindleAscentMMPerSteps");
				// The axis test panel shows either X or Z; the shared resolution name is raised
				// here only while X is the tested axis, and the Z branches below raise it only
				// when X is not.
				if(m_boTestAxisX)
				{
					OnPropertyChanged("AxisTestXOrZResolution");
				}
			}
			// The speed factor has no name of its own here; while X is tested it only refreshes
			// the test resolution.
			if(m_dbAxisXSpeedFactor != u_dbSpeedFactor)
			{
				m_dbAxisXSpeedFactor = u_dbSpeedFactor;
				if(m_boTestAxisX)
				{
					OnPropertyChanged("AxisTestXOrZResolution");
				}
			}
			if(m_dbAxisXDistanceHomeStartMM != u_dbDistanceHomeStart)
			{
				m_dbAxisXDistanceHomeStartMM = u_dbDistanceHomeStart;
				OnPropertyChanged("AxisXDistanceHomeStartMM");
			}
			if(m_dbAxisXDistanceMaxMM != u_dbDistanceMaxMm)
			{
				m_dbAxisXDistanceMaxMM = u_dbDistanceMaxMm;
				OnPropertyChanged("AxisXDistanceMaxMM");
				if(m_boTestAxisX)
				{
					OnPropertyChanged("AxisTestXOrZMaxDistance");
				}
			}
			if(m_boAxisZAvailable != u_boAxisZAvailable)
			{
				m_boAxisZAvailable = u_boAxisZAvailable;
				OnPropertyChanged("AxisZAvailable");
				// Z availability changes which menu entries exist, so the menu is rebuilt in
				// addition to the property notification.
				NotifyRebuildMenu();
			}
			// The incoming value and the field are different enum types, so they are compared and
			// converted by their numeric values; both types must keep the same numbering for this
			// to map correctly.
			if((int)m_eZAxisType != (int)u_eZAxisType)
			{
				m_eZAxisType = (CAMDeviceLib._EZAxisType)u_eZAxisType;
				// The three Z-axis kind names all derive from the one enum field, so all three are
				// raised together.
				OnPropertyChanged("AxisZSteppingControlled");
				OnPropertyChanged("AxisZServoOnNC");
				OnPropertyChanged("AxisZDualServoOnNC");
			}
			if(m_dbAxisZSpindleAscentMmPerSteps != u_dbAxisZSpindleAscentMmPerSteps)
			{
				m_dbAxisZSpindleAscentMmPerSteps = u_dbAxisZSpindleAscentMmPerSteps;
				OnPropertyChanged("AxisZSpindleAscentMmPerSteps");
				OnPropertyChanged("AxisZSpindleAscentStepsPerMM");
				OnPropertyChanged("AxisZSpindleAscentMikrometerPerSteps");

				// Z resolution also drives the focus wizard step values, which are refreshed only
				// when Z, not X, is the tested axis.
				if(m_boTestAxisX == false)
				{
					OnPropertyChanged("AxisTestXOrZResolution");
					OnPropertyChanged("FocusWizard_StepAscent");
					OnPropertyChanged("FocusWizard_StepSize");
				}
			}
			// Mirrors the X maximum-distance branch: the shared test maximum follows Z only while
			// X is not under test.
			if(m_dbAxisZDistanceMaxMM != u_dbDistanceMaxZMm)
			{
				m_dbAxisZDistanceMaxMM = u_dbDistanceMaxZMm;
				OnPropertyChanged("AxisZDistanceMaxMM");

				if(m_boTestAxisX == false)
				{
					OnPropertyChanged("AxisTestXOrZMaxDistance");
				}
			}
		}
		/// <summary>
		/// Same change-check pattern for the milling Z axis; a change in its availability also
		/// rebuilds the menu.
		/// </summary>
		public void UpdateMillingAxisParameter(bool u_boAxisZMillingAvailable, double u_dbAxisZMillingSpindleAscentMmPerSteps)
		{
			if(m_boAxisZMillingAvailable != u_boAxisZMillingAvailable)
			{
				m_boAxisZMillingAvailable = u_boAxisZMillingAvailable;
				OnPropertyChanged("AxisZMillingAvailable");
				NotifyRebuildMenu();
			}
			if(m_dbAxisZMillingSpindleAscentMmPerSteps != u_dbAxisZMillingSpindleAscentMmPerSteps)
			{
				m_dbAxisZMillingSpindleAscentMmPerSteps = u_dbAxisZMillingSpindleAscentMmPerSteps;
				OnPropertyChanged("AxisZMillingSpindleAscentMmPerSteps");
				OnPropertyChanged("AxisZMillingSpindleAscentStepsPerMM");
			}
		}
		/// <summary>
		/// Called with the current X head position and switch/sensor states; position, LED and
		/// motion-flag updates are handled independently so one changing does not force
		/// notifications for the others.
		/// </summary>
		public void UpdateHeadPositionXAndSensorAndSwitches(double u_dbHeadPositionXMM, double u_dbDisplayedHeadPositionXMM, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusLeftSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusLeftSensor, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusRightSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusRightSensor, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusMoving, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusReferencing, bool u_boMoving, bool u_boReferencing, bool u_boIsXAxisBusy)
		{
			// Either the raw or the displayed position changing is enough; both are stored
			// together so they never get out of step.
			if((m_dbHeadPositionXMM != u_dbHeadPositionXMM) || (m_dbDisplayedHeadPositionXMM != u_dbDisplayedHeadPositionXMM))
			{
				m_dbHeadPositionXMM = u_dbHeadPositionXMM;
				m_dbDisplayedHeadPositionXMM = u_dbDisplayedHeadPositionXMM;
				OnPropertyChanged("HeadPositionXStringWithUnitExt");
				OnPropertyChanged("HeadPositionXMM");
				OnPropertyChanged("HeadPositionXValid");
				OnPropertyChanged("DisplayedHeadPositionXMM");
				// only needed for Endless, 
				// but ok, 'cause there's changed event handling
				if(m_boTestAxisX)
				{
					OnPropertyChanged("AxisTestXOrZStringWithUnitExt");
				}

				// Notify intervall. updated Objects
				NotifyHeadPosChanged();
			}
			// The LED states go through their properties on each call rather than through a local
			// comparison here.
			LEDStatusLeftSwitch = u_eLEDStatusLeftSwitch;
			LEDStatusLeftSensor = u_eLEDStatusLeftSensor;
			LEDStatusRightSwitch = u_eLEDStatusRightSwitch;
			LEDStatusRightSensor = u_eLEDStatusRightSensor;
			LEDStatusMoving = u_eLEDStatusMoving;
			LEDStatusReferencing = u_eLEDStatusReferencing;

			// The three motion flags are compared as a group and written together; a change in any
			// one refreshes the movement names and command availability.
			if( (m_boXMoving != u_boMoving) || (m_boXReferencing != u_boReferencing) || (m_boIsXAxisBusy != u_boIsXAxisBusy) )
			{
				m_boXMoving = u_boMoving;
				m_boXReferencing = u_boReferencing;
				m_boIsXAxisBusy = u_boIsXAxisBusy;

				OnPropertyChanged("IsMovementXActive");
				OnPropertyChanged("IsReferencingXActive");
				OnPropertyChanged("IsMovementAnyActive");

				// InvalidateRequerySuggested makes WPF re-evaluate CanExecute of commands; queuing
				// it with BeginInvoke on the UI dispatcher lets this method be called from a
				// non-UI thread and returns without waiting.
				m_UIThreadDispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
			}
		}
		/// <summary>
		/// Z counterpart of the X update; the shared axis-test position text is raised only when Z
		/// is the tested axis.
		/// </summary>
		public void UpdateHeadPositionZAndSensorAndSwitches(double u_dbHeadPositionZMM, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZHomeSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZHomeSensor, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZFrontSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZFrontSensor, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZMoving, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZReferencing, bool u_boZMoving, bool u_boZReferencing, bool u_boZAxisBusy)
		{
			if(m_dbHeadPositionZMM != u_dbHeadPositionZMM)
			{
				m_dbHeadPositionZMM = u_dbHeadPositionZMM;
				OnPropertyChanged("HeadPositionZStringWithUnitExt");
				OnPropertyChanged("HeadPositionZMM");
				OnPropertyChanged("HeadPositionZValid");
				if(m_boTestAxisX == false)
				{
					OnPropertyChanged("AxisTestXOrZStringWithUnitExt");
				}
			}
			LEDStatusZHomeSwitch = u_eLEDStatusZHomeSwitch;
			LEDStatusZHomeSensor = u_eLEDStatusZHomeSensor;
			LEDStatusZFrontSwitch = u_eLEDStatusZFrontSwitch;
			LEDStatusZFrontSensor = u_eLEDStatusZFrontSensor;
			LEDStatusZMoving = u_eLEDStatusZMoving;
			LEDStatusZReferencing = u_eLEDStatusZReferencing;

			if( (m_boZMoving != u_boZMoving) || (m_boZReferencing != u_boZReferencing) || (m_boZAxisBusy != u_boZAxisBusy) )
			{
				m_boZMoving = u_boZMoving;
				m_boZReferencing = u_boZReferencing;
				m_boZAxisBusy = u_boZAxisBusy;

				OnPropertyChanged("IsMovementZActive");
				OnPropertyChanged("IsReferencingZActive");
				OnPropertyChanged("IsMovementAnyActive");

				m_UIThreadDispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
			}
		}
		/// <summary>
		/// Milling Z counterpart; it has no front sensor LED and does not touch the axis-test
		/// names.
		/// </summary>
		public void UpdateHeadPositionMillingZAndSensorAndSwitches(double u_dbHeadPositionZMM, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZHomeSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZHomeSensor, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZFrontSwitch, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZMoving, CAMInterOpLib._EAxisLEDStatus u_eLEDStatusZReferencing, bool u_boZMoving, bool u_boZReferencing, bool u_boZAxisBusy)
		{
			if(m_dbHeadPositionZMillingMM != u_dbHeadPositionZMM)
			{
				m_dbHeadPositionZMillingMM = u_dbHeadPositionZMM;
				OnPropertyChanged("HeadPositionZMillingStringWithUnitExt");
				OnPropertyChanged("HeadPositionZMillingMM");
				OnPropertyChanged("HeadPositionZMillingValid");
			}
			LEDStatusZMillingHomeSwitch = u_eLEDStatusZHomeSwitch;
			LEDStatusZMillingHomeSensor = u_eLEDStatusZHomeSensor;
			LEDStatusZMillingFrontSwitch = u_eLEDStatusZFrontSwitch;
			LEDStatusZMillingMoving = u_eLEDStatusZMoving;
			LEDStatusZMillingReferencing = u_eLEDStatusZReferencing;

			if( (m_boZMillingMoving != u_boZMoving) || (m_boZMillingReferencing != u_boZReferencing) || (m_boZMillingAxisBusy != u_boZAxisBusy) )
			{
				m_boZMillingMoving = u_boZMoving;
				m_boZMillingReferencing = u_boZReferencing;
				m_boZMillingAxisBusy = u_boZAxisBusy;

				OnPropertyChanged("IsMovementZMillingActive");
				OnPropertyChanged("IsReferencingZMillingActive");
				OnPropertyChanged("IsMovementAnyActive");

				m_UIThreadDispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
			}
		}

		/// <summary>
		/// Each flag is checked separately and each change also raises AxisAnyMoveAllowed, so that
		/// name can be raised up to three times in one call.
		/// </summary>
		public void UpdateAxisMoveAllowed(bool u_boAxisXMoveAllowed, bool u_boAxisZMoveAllowed, bool u_boAxisZMillingMoveAllowed)
		{
			if(m_boAxisXMoveAllowed != u_boAxisXMoveAllowed)
			{
				m_boAxisXMoveAllowed = u_boAxisXMoveAllowed;
				OnPropertyChanged("AxisXMoveAllowed");
				OnPropertyChanged("AxisAnyMoveAllowed");
			}

			if(m_boAxisZMoveAllowed != u_boAxisZMoveAllowed)
			{
				m_boAxisZMoveAllowed = u_boAxisZMoveAllowed;
				OnPropertyChanged("AxisZMoveAllowed");
				OnPropertyChanged("AxisAnyMoveAllowed");
			}

			if(m_boAxisZMillingMoveAllowed != u_boAxisZMillingMoveAllowed)
			{
				m_boAxisZMillingMoveAllowed = u_boAxisZMillingMoveAllowed;
				OnPropertyChanged("AxisZMillingMoveAllowed");
				OnPropertyChanged("AxisAnyMoveAllowed");
			}
		}
		/// <summary>
		/// Rebuilds the device panel message list from parallel arrays, one element per message
		/// across all six arrays.
		/// </summary>
		public void UpdateDevicePanelMsgList(string[] u_astrMsgList, int[] u_ainErrorID, CAMInterOpLib._EPanelMsgType[] u_aeMsgTypeList, string[] u_astrButtonText, int[] u_ainButtonCmdID, CAMInterOpLib._EPanelMsgAnimation[] u_aeAnimation, bool u_boDbgMode, string u_bstrDbgMessages, string u_strBuffer_MissingRow_Underrun, bool u_boAsError)
		{
			try
			{
				// In debug mode only the debug text is updated and the method returns, leaving the
				// message list and buffer status untouched.
				ShowDbgInfo = u_boDbgMode;
				if(ShowDbgInfo)
				{
					DbgInfoText = u_bstrDbgMessages;
					return;
				}

				// All six arrays null means there is nothing to update; the list and buffer status
				// stay as they are.
				if(u_astrMsgList == null && u_ainErrorID == null && u_aeMsgTypeList == null && u_astrButtonText == null && u_ainButtonCmdID == null && u_aeAnimation == null)
				{
					return;
				}

				// The arrays are read by a shared index, so unequal lengths are rejected with an
				// exception before any item is built.
				if(u_astrMsgList.Length != u_ainErrorID.Length || u_astrMsgList.Length != u_aeMsgTypeList.Length || u_astrMsgList.Length != u_astrButtonText.Length || u_astrMsgList.Length != u_ainButtonCmdID.Length || u_astrMsgList.Length != u_aeAnimation.Length)
				{
					throw ZaldavexExceptions.CreateException(6, 0, 1);
				}

				ObservableCollection<PanelMsgInfo> newPanelMsgList = new ObservableCollection<PanelMsgInfo>();
				// Starts as a count comparison; the loop then clears it on the first element that
				// differs, so it ends true only when count and every element match.
				bool equalMsgList = (u_astrMsgList.Length == m_DevicePanelMsgList.Count);

				for(int nCurr = 0; nCurr < u_astrMsgList.GetLength(0); ++nCurr)
				{
					PanelMsgInfo NPMI = new PanelMsgInfo(this);

					NPMI.MsgText = u_astrMsgList[nCurr];
					NPMI.ErrorID = u_ainErrorID[nCurr];
					// The message type is converted between enum types by numeric value.
					NPMI.MsgType = (EPanelMsgType)(u_aeMsgTypeList[nCurr]);
					NPMI.ButtonText = u_astrButtonText[nCurr];

					NPMI.OriginalPanelMsgAnimation = u_aeAnimation[nCurr];
					// For a progress animation the command-ID slot carries a percentage instead of
					// a button ID; it is clamped to 0 to 100, so 130 becomes 100 and -5 becomes 0,
					// and no button is shown.
					if(NPMI.OriginalPanelMsgAnimation == CAMInterOpLib._EPanelMsgAnimation.Progress)
					{
						NPMI.MsgButtonID= CAMInterOpLib._EPanelMsgButtonID.PanelMsgButtonID_None;
						NPMI.ProgressPercent = Math.Max(Math.Min(u_ainButtonCmdID[nCurr], 100), 0);
					}
					else
					{
						NPMI.MsgButtonID = (CAMInterOpLib._EPanelMsgButtonID)u_ainButtonCmdID[nCurr];
						NPMI.ProgressPercent = 0.0;
					}

					// The index into the old list is only read while equalMsgList is still true,
					// which guarantees the counts match and the index is in range.
					if(equalMsgList && NPMI.Equals(m_DevicePanelMsgList[nCurr]) == false)
					{
						equalMsgList = false;
					}

					newPanelMsgList.Add(NPMI);
				}

				// Does an old errorline exist for current (new) element?
				foreach(PanelMsgInfo NPMI in newPanelMsgList)
				{
					// A message whose error ID had its help opened in the old list keeps that help
					// status in the new list, so rebuilding the list does not collapse an expanded
					// help entry.
					if(m_DevicePanelMsgList.Any(x => (x.ErrorID == NPMI.ErrorID) && (x.ErrorHelpStatus == true)))
					{
						NPMI.ErrorHelpStatus = true;
					}
				}

				// The bound collection is only replaced when the contents changed; otherwise the
				// old items stay bound and the newly built ones are not used.
				if(equalMsgList == false)
				{
					foreach(PanelMsgInfo PMI in m_DevicePanelMsgList)
					{
						// Old items are disposed and the old collection cleared before the
						// reference is swapped, so nothing keeps working with the replaced
						// entries.
						PMI.Dispose();
					}
					m_DevicePanelMsgList.Clear();

					m_DevicePanelMsgList = newPanelMsgList;
					OnPropertyChanged("DevicePanelMsgList");
				}

				// The buffer underrun text and its error flag are assigned on every non-debug
				// call, including when the list itself is unchanged.
				BufferString_MissingRow_BufferUnderrun = u_strBuffer_MissingRow_Underrun;
				BufferIsError_MissingRow_BufferUnderrun = u_boAsError;
			}
			catch(Exception exc)
			{
				throw exc;
			}
		}
		/// <summary>
		/// Each of the three temperature channels gets visibility, label and four warning/error
		/// limits; every field is change-checked on its own.
		/// </summary>
		public void UpdateTemperatureSetup(bool u_boMonitorTemp1, string u_strTemp1Label, bool u_boMonitorTemp2, string u_strTemp2Label, bool u_boMonitorTemp3, string u_strTemp3Label, double u_dbCoolingTemperature1WarningMin, double u_dbCoolingTemperature1WarningMax, double u_dbCoolingTemperature1ErrorMin, double u_dbCoolingTemperature1ErrorMax, double u_dbCoolingTemperature2WarningMin, double u_dbCoolingTemperature2WarningMax, double u_dbCoolingTemperature2ErrorMin, double u_dbCoolingTemperature2ErrorMax, double u_dbCoolingTemperature3WarningMin, double u_dbCoolingTemperature3WarningMax, double u_dbCoolingTemperature3ErrorMin, double u_dbCoolingTemperature3ErrorMax, bool u_boSupportsSecondTemp1)
		{
			// A disabled channel is Collapsed rather than Hidden, so it takes no layout space.
			Visibility viCurrVisibility = (u_boMonitorTemp1 ? Visibility.Visible : Visibility.Collapsed);
			if(m_viTemperature1Visible != viCurrVisibility)
			{
				m_viTemperature1Visible = viCurrVisibility;
				OnPropertyChanged("IsTemperature1Visible");
			}
			if(m_strLabelTemp1 != u_strTemp1Label)
			{
				m_strLabelTemp1 = u_strTemp1Label;
				OnPropertyChanged("Label_Temperature1");
			}

			viCurrVisibility = (u_boMonitorTemp2 ? Visibility.Visible : Visibility.Collapsed);
			if(m_viTemperature2Visible != viCurrVisibility)
			{
				m_viTemperature2Visible = viCurrVisibility;
				OnPropertyChanged("IsTemperature2Visible");
			}
			if(m_strLabelTemp2 != u_strTemp2Label)
			{
				m_strLabelTemp2 = u_strTemp2Label;
				OnPropertyChanged("Label_Temperature2");
			}

			viCurrVisibility = (u_boMonitorTemp3 ? Visibility.Visible : Visibility.Collapsed);
			if(m_viTemperature3Visible != viCurrVisibility)
			{
				m_viTemperature3Visible = viCurrVisibility;
				OnPropertyChanged("IsTemperature3Visible");
			}
			if(m_strLabelTemp3 != u_strTemp3Label)
			{
				m_strLabelTemp3 = u_strTemp3Label;
				OnPropertyChanged("Label_Temperature3");
			}

			if(m_dbTemperature1MinWarning != u_dbCoolingTemperature1WarningMin)
			{
				m_dbTemperature1MinWarning = u_dbCoolingTemperature1WarningMin;
				OnPropertyChanged("Temperature1MinWarning");
			}
			if(m_dbTemperature1MaxWarning != u_dbCoolingTemperature1WarningMax)
			{
				m_dbTemperature1MaxWarning = u_dbCoolingTemperature1WarningMax;
				OnPropertyChanged("Temperature1MaxWarning");
			}
			if(m_dbTemperature1MinError != u_dbCoolingTemperature1ErrorMin)
			{
				m_dbTemperature1MinError = u_dbCoolingTemperature1ErrorMin;
				OnPropertyChanged("Temperature1MinError");
			}
			if(m_dbTemperature1MaxError != u_dbCoolingTemperature1ErrorMax)
			{
				m_dbTemperature1MaxError = u_dbCoolingTemperature1ErrorMax;
				OnPropertyChanged("Temperature1MaxError");
			}

			if(m_dbTemperature2MinWarning != u_dbCoolingTemperature2WarningMin)
			{
				m_dbTemperature2MinWarning = u_dbCoolingTemperature2WarningMin;
				OnPropertyChanged("Temperature2MinWarning");
			}
			if(m_dbTemperature2MaxWarning != u_dbCoolingTemperature2WarningMax)
			{
				m_dbTemperature2MaxWarning = u_dbCoolingTemperature2WarningMax;
				OnPropertyChanged("Temperature2MaxWarning");
			}
			if(m_dbTemperature2MinError != u_dbCoolingTemperature2ErrorMin)
			{
				m_dbTemperature2MinError = u_dbCoolingTemperature2ErrorMin;
				OnPropertyChanged("Temperature2MinError");
			}
			if(m_dbTemperature2MaxError != u_dbCoolingTemperature2ErrorMax)
			{
				m_dbTemperature2MaxError = u_dbCoolingTemperature2ErrorMax;
				OnPropertyChanged("Temperature2MaxError");
			}

			if(m_dbTemperature3MinWarning != u_dbCoolingTemperature3WarningMin)
			{
				m_dbTemperature3MinWarning= u_dbCoolingTemperature3WarningMin;
				OnPropertyChanged("Temperature3MinWarning");
			}
			if(m_dbTemperature3MaxWarning != u_dbCoolingTemperature3WarningMax)
			{
				m_dbTemperature3MaxWarning = u_dbCoolingTemperature3WarningMax;
				OnPropertyChanged("Temperature3MaxWarning");
			}
			if(m_dbTemperature3MinError != u_dbCoolingTemperature3ErrorMin)
			{
				m_dbTemperature3MinError = u_dbCoolingTemperature3ErrorMin;
				OnPropertyChanged("Temperature3MinError");
			}
			if(m_dbTemperature3MaxError != u_dbCoolingTemperature3ErrorMax)
			{
				m_dbTemperature3MaxError = u_dbCoolingTemperature3ErrorMax;
				OnPropertyChanged("Temperature3MaxError");
			}

			if(m_boSupportsSecondTemperature1 != u_boSupportsSecondTemp1)
			{
				m_boSupportsSecondTemperature1 = u_boSupportsSecondTemp1;
				OnPropertyChanged("SupportsSecondTemperature1");
			}

			// Called at the end of every call, whether or not any label or limit changed.
			NotifyCoolingTempLabelsChanged();
		}
		/// <summary>
		/// Live temperature readings, each stored and notified only when it differs from the
		/// previous value.
		/// </summary>
		public void UpdateTemperatures(double u_dbTemp1, double u_dbAdditionalTemp1, double u_dbTemp2, double u_dbTemp3)
		{
			if(m_dbTemperature1 != u_dbTemp1)
			{
				m_dbTemperature1 = u_dbTemp1;
				OnPropertyChanged("Temperature1");
			}
			if(m_dbSecondTemperature1 != u_dbAdditionalTemp1)
			{
				m_dbSecondTemperature1 = u_dbAdditionalTemp1;
				OnPropertyChanged("SecondTemperature1");
			}

			if(m_dbTemperature2 != u_dbTemp2)
			{
				m_dbTemperature2 = u_dbTemp2;
				OnPropertyChanged("Temperature2");
			}

			if(m_dbTemperature3 != u_dbTemp3)
			{
				m_dbTemperature3 = u_dbTemp3;
				OnPropertyChanged("Temperature3");
			}
		}
		/// <summary>
		/// Takes the print form geometry; boOffsetChanged collects whether either screen offset
		/// changed so the arranger is told once after all fields are stored.
		/// </summary>
		public void UpdatePrintingFormParameter(double u_dbCircumference, double u_dbScreenLength, double u_dbLeftScreenOffset, double u_dbRightScreenOffset, bool u_boIsCrashSensorAvailable, bool u_boIsEndless)
		{
			bool boOffsetChanged = false;

			if(m_dbCircumferenceMM != u_dbCircumference)
			{
				m_dbCircumferenceMM = u_dbCircumference;
				// The drum speed limits in RPM and the Y test-pattern maxima depend on the
				// circumference, so they are refreshed with it.
				OnPropertyChanged("CurrentCircumference");
				OnPropertyChanged("TestPatternStartYMax");
				OnPropertyChanged("TestPatternStartYFocusWizardMax");
				OnPropertyChanged("MinDrumSpeedRPM");
				OnPropertyChanged("MaxDrumSpeedRPM");

				// Check only on Circumference or screenlength change
				CheckForSpeedRange();
			}
			if(m_dbScreenLengthMM != u_dbScreenLength)
			{
				m_dbScreenLengthMM = u_dbScreenLength;
				OnPropertyChanged("CurrentScreenLength");
				OnPropertyChanged("TestPatternStartXMax");
				OnPropertyChanged("TestPatternStartXFocusWizardMax");

				// call "FW2's" GravurePossible-Check
				OnPropertyChanged("EngravingModeCurrentJobPossible");
				OnPropertyChanged("FocusWizard_GravurePossible");
			}
			if(m_dbLeftScreenOffsetMM != u_dbLeftScreenOffset)
			{
				m_dbLeftScreenOffsetMM = u_dbLeftScreenOffset;
				boOffsetChanged = true;
				OnPropertyChanged("LeftScreenOffsetMM");
				OnPropertyChanged("DrumStartXMin");
				OnPropertyChanged("DrumStartXMinMilling");

				// call "FW2's" GravurePossible-Check
				OnPropertyChanged("EngravingModeCurrentJobPossible");
				OnPropertyChanged("FocusWizard_GravurePossible");
			}
			if(m_dbRightScreenOffsetMM != u_dbRightScreenOffset)
			{
				m_dbRightScreenOffsetMM = u_dbRightScreenOffset;
				boOffsetChanged = true;
				OnPropertyChanged("RightScreenOffsetMM");
				OnPropertyChanged("DrumStartXMax");
				OnPropertyChanged("TestPatternStartXMax");
				OnPropertyChanged("TestPatternStartXFocusWizardMax");

				// call "FW2's" GravurePossible-Check
				OnPropertyChanged("EngravingModeCurrentJobPossible");
				OnPropertyChanged("FocusWizard_GravurePossible");
			}

			if(m_boIsCrashSensorAvailable != u_boIsCrashSensorAvailable)
			{
				m_boIsCrashSensorAvailable = u_boIsCrashSensorAvailable;
				OnPropertyChanged("IsCrashSensorAvailable");
			}

			// The current type is read through IsEndless and the enum field is then set directly,
			// so Endless or Finite always matches the flag after this step.
			if(IsEndless != u_boIsEndless)
			{
				m_eTypeOfOutputDevice = (u_boIsEndless ? ETypeOfOutputDevice.Endless : ETypeOfOutputDevice.Finite);
				OnPropertyChanged("IsEndless");
				OnPropertyChanged("IsFinite");
				OnPropertyChanged("FW_ThicknessVisibility");
				// Switching between endless and finite changes the available menu, so it is
				// rebuilds here as well.
				NotifyRebuildMenu();
			}

			if(boOffsetChanged)
			{
				// the arranger might need to be updated as well; 
				// since the Arranger is a separate ArionDevice which maintains its own copies of offset etc.
				OutputWPFDlg OWP = (Application.Current.MainWindow as OutputWPFDlg);
				if(OWP != null)
				{
					OWP.GetArrangerVM().ScreenOffsetChanged(); // forces an update of the menu items/workdata/... needed
				}
			}
		}
		/// <summary>
		/// Takes the drum speed limits in metres per second; the RPM names are raised with them.
		/// </summary>
		public void UpdateRotationDriveParameter(double u_dbMinDrumSpeedMPS, double u_dbMaxDrumSpeedMPS, bool u_boPrintformLockingSupported, bool u_boSupportTensionRollerClaws)
		{
			if(m_dbMinDrumSpeedMPS != u_dbMinDrumSpeedMPS)
			{
				m_dbMinDrumSpeedMPS = u_dbMinDrumSpeedMPS;
				OnPropertyChanged("MinDrumSpeedMPS");
				OnPropertyChanged("MinDrumSpeedRPM");
			}
			if(m_dbMaxDrumSpeedMPS != u_dbMaxDrumSpeedMPS)
			{
				m_dbMaxDrumSpeedMPS = u_dbMaxDrumSpeedMPS;
				OnPropertyChanged("MaxDrumSpeedMPS");
				OnPropertyChanged("MaxDrumSpeedRPM");
			}
			if(IsPrintformLockingUsed != u_boPrintformLockingSupported)
			{
				// These go through their properties, so any notification comes from their setters.
				IsPrintformLockingUsed = u_boPrintformLockingSupported;
			}
			if(IsTensionRollerClawsUsed != u_boSupportTensionRollerClaws)
			{
				IsTensionRollerClawsUsed = u_boSupportTensionRollerClaws;
			}

			// Check only on speed range (and rotation drive rule) change
			CheckForSpeedRange();
		}
		public void UpdateEVRARIAEncoderParameter(double u_dbCurrentDrumSpeedMPS, uint u_uiCurrentEVRARIAPulses, uint u_uiPulsesMin, uint u_uiPulsesMax, uint u_uiEncoderPulsesA, uint u_uiEncoderPulsesB, bool u_boEVRARIAStable, bool u_boIsSyncImpulse, double u_dbMaxPixelFrequency)
		{
			// Encoder and EVRARIA values are stored and notified on every call without change checks,
			// since they are live readings.
			m_dbCurrentDrumSpeedMPS = u_dbCurrentDrumSpeedMPS;
			// The values are stored before the conversion below, so the fields hold the new
			// readings even if the conversion throws.
			m_uiCurrentEVRARIAPulses = u_uiCurrentEVRARIAPulses;
			m_uiMinEVRARIAPulses = u_uiPulsesMin;
			m_uiMaxEVRARIAPulses = u_uiPulsesMax;
			m_uiCurrentEncoderAPulses = u_uiEncoderPulsesA;
			m_uiCurrentEncoderBPulses = u_uiEncoderPulsesB;
			m_boIsEVRARIAStable = u_boEVRARIAStable;
			m_boIsSyncImpulse = u_boIsSyncImpulse;
			m_dbMaxPixelFrequency = u_dbMaxPixelFrequency;

			double dbSpeedOutput = 0.0;
			IUnitManager UnitManager = null;

			try
			{
				// The unit manager is obtained as a COM object per call and released in the
				// finally block.
				ArionGlobals.DllGetUnitMgr(ref UnitManager);
				// Converts the metric speed to the user's current speed unit; the circumference is
				// passed so units based on drum revolutions can be computed.
				UnitManager.ConvertSpeedUnit(out dbSpeedOutput, m_dbCurrentDrumSpeedMPS, _ESpeedUnit.SpeedUnit_UnitsperSec, _EUnitMode.UnitMode_Metric, m_dbCircumferenceMM);

				ushort usFractalDigits;
				UnitManager.GetFractalDigits(out usFractalDigits);

				CultureInfo cltInfo = new CultureInfo("en-US");
				// The "F" format takes its decimal count from this NumberDecimalDigits, and en-US
				// fixes '.' as the separator; with 2 digits, 1.2345 is formatted as "1.23"
				// followed by the unit text.
				cltInfo.NumberFormat.NumberDecimalDigits = usFractalDigits;

				String strSpeedUnitText;
				UnitManager.GetCurrentSpeedUnitText(out strSpeedUnitText);

				m_strDrumSpeedWithUnit = String.Format(cltInfo, "{0:F} {1}", dbSpeedOutput, strSpeedUnitText);
			}
			finally
			{
				// Runs even if a unit manager call throws; that exception still propagates, the
				// notifications below are skipped and the speed text keeps its previous value.
				if(UnitManager != null)
					Marshal.ReleaseComObject(UnitManager);
			}

			// All reading-related names, including the update command and validity names, are
			// raised on each successful call.
			OnPropertyChanged("CurrentDrumSpeedMPS");
			OnPropertyChanged("CurrentDrumSpeedStringWithUnit");
			OnPropertyChanged("CurrentEVRARIAPulses");
			OnPropertyChanged("MinEVRARIAPulses");
			OnPropertyChanged("MaxEVRARIAPulses");
			OnPropertyChanged("CurrentEncoderAPulses");
			OnPropertyChanged("CurrentEncoderBPulses");
			OnPropertyChanged("IsEVRARIAStable");
			OnPropertyChanged("IsSyncImpulse");
			OnPropertyChanged("MaxPixelFrequency");
			OnPropertyChanged("IsValidDrumSpeed");
			OnPropertyChanged("UpdateEVRARIA_EncoderDataCommand");
			OnPropertyChanged("IsValidEVRARIAEncoderUpdate");
		}
		#endregion
	} //end of class DeviceVM
} //end of namespace SPA.Arion.OutputWPF.ViewModel
