/*
 * Keeps one arranged engraving object's view model in step with the arranger interface, and keeps
 * the object's list of inconsistency entries. SolveConflicts reads the object's details into local
 * structs and takes the object out of the CAM output area. It then fills the conflicting fields
 * from defaults, from the leftmost reference object or from a neighbouring object, writes the
 * structs back in one call, reloads the object and adds it to the area again. The warning-list
 * methods add entries without duplicates, adding on the dispatcher thread, and remove entries by
 * several filters. The Update methods pull values from the arranger and raise PropertyChanged only
 * for values that differ from the cached fields. ParameterChanged and the On...Changed handlers
 * notify dependent properties and correct parameters that the new settings no longer allow.
 */
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class EngravableObjectViewRecord : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns false without touching the arranger when the list is empty. Otherwise it always
        /// returns true once the write-back succeeds, even if some entries could not be resolved
        /// and stay in the list. The argument replaces the font face name for the font conflicts.
        /// It must be non-null and fit into lfFaceName, because Array.Copy throws if the source is
        /// longer than the target buffer.
        /// </summary>
        public bool SolveConflicts(string u_strAlternativeFontName)
        {
            // Taken once as the loop start. Entries are only removed at the current index, so the
            // count never has to be read again.
            int inNrOfInconsistencies = InconsistencyList.Count;
            if ( inNrOfInconsistencies > 0 )
            {
                _SimpleOutputParameterStruct necessaryOutputParam = new _SimpleOutputParameterStruct();
                _SimpleRasterParameterStruct necessaryRasterParam = new _SimpleRasterParameterStruct();
                _SimpleRelief3DParameterStruct necessaryRelief3DParam = new _SimpleRelief3DParameterStruct();
                string strSetCalibration = "";
                string strMarkingLineWorkCalibName = "";
                // These structs collect every correction made by the cases below. They are sent to
                // the arranger in a single SetObjectDetails call after the loop, so a case must
                // change these copies and not call SetObjectDetails itself.
                m_ArrangerVM.ArrangerItf.GetObjectDetails(m_uiArrangerIdx, ref necessaryOutputParam, ref necessaryRasterParam, ref necessaryRelief3DParam, ref strSetCalibration, ref strMarkingLineWorkCalibName);

                // The object is taken out of the CAM output area while its parameters change, and
                // is added again only after the write-back and reload have succeeded.
                m_ArrangerVM.CAMOutputModule.RemoveObjectFromArea((int)m_uiArrangerIdx, m_ArrangerVM.BorderSizeX, m_ArrangerVM.BorderSizeY);

                // The loop walks backwards so that RemoveAt at the current index moves only
                // entries already visited. With three entries the indices are 2, 1, 0, and
                // removing index 2 leaves indices 0 and 1 where they were.
                for ( int inInconsistencyIndex = (inNrOfInconsistencies - 1); inInconsistencyIndex >= 0; --inInconsistencyIndex )
                {
                    InconsistencyInfoEntry entry = InconsistencyList[inInconsistencyIndex];
                    // Only conflict entries are resolved here. Entries with any other restriction
                    // mode are left in the list.
                    if ( entry.RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict )
                    {
                        switch ( entry.ConflictInfo )
                        {
                            // The cases from here to the end-ring case change nothing and do not
                            // remove their entry, so those conflicts are still listed after the
                            // method returns.
                            case _EConflictInfo.ConflictInfo_OutputMode_LaserRestartWithinFile:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_TestOutput_LaserRestartWithinFile:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_PreEngrave_LaserRestartWithinFile:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_TestOutput_WidthTooLarge:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_TooManyParts:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_CircumList:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_EndRingList:
                            {
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_NoAvailableMaterial:
                            {
                                // The calibration flag is an sbyte in the interop struct, so
                                // Convert.ToSByte(true) stores 1.
                                necessaryOutputParam.bstrPrintMaterial = m_ArrangerVM.GetDefaultMaterialName();
                                necessaryOutputParam.boMaterialCalibrationExists = Convert.ToSByte(true);
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_MaterialThickness:
                            {
                                // Only the thickness is replaced. The material name is kept as
                                // read.
                                necessaryOutputParam.dbThickness = m_ArrangerVM.GetDefaultMaterialThickness();
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_NoAvailableUndercutCurve:
                            {
                                // The undercut curve belongs to the relief 3D parameters, so only
                                // that struct changes for this conflict.
                                necessaryRelief3DParam.bstrUndercutCurveName = m_ArrangerVM.GetDefaultUndercutCurve();
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_NoReferenceObjParams:
                            {
                                // The leftmost object acts as the reference, and -1 means there is
                                // none. The copy is skipped when there is no reference or when
                                // this object is the reference itself. In both cases the entry is
                                // still removed.
                                int lastRefObjIndex = m_ArrangerVM.GetArrangerIndexOfLeftestObject();
                                if ( ( m_uiArrangerIdx != lastRefObjIndex ) && ( lastRefObjIndex != -1 ) )
                                {
                                    _SimpleOutputParameterStruct refObjOutputParam = new _SimpleOutputParameterStruct();
                                    _SimpleRasterParameterStruct refObjRasterParam = new _SimpleRasterParameterStruct();
                                    _SimpleRelief3DParameterStruct refObjRelief3DParam = new _SimpleRelief3DParameterStruct();
                                    string refObjstrSetCalibration = "";
                                    string refObjstrMarkingLineWorkCalibName = "";
                                    // The reference object's details go into separate structs so
                                    // that this object's collected values are not overwritten.
                                    // Only the fields assigned below are taken over.
                                    m_ArrangerVM.ArrangerItf.GetObjectDetails((uint)lastRefObjIndex, ref refObjOutputParam, ref refObjRasterParam, ref refObjRelief3DParam, ref refObjstrSetCalibration, ref refObjstrMarkingLineWorkCalibName);

                                    // Only the printing method, print medium mode, screen type,
                                    // mesh and thickness come from the reference. Every other
                                    // field keeps this object's value.
                                    necessaryOutputParam.ePrintingMethod = refObjOutputParam.ePrintingMethod;
                                    necessaryOutputParam.ePrintMediumMode = refObjOutputParam.ePrintMediumMode;
                                    necessaryRasterParam.eScreenType = refObjRasterParam.eScreenType;
                                    necessaryRasterParam.usMesh = refObjRasterParam.usMesh;
                                    necessaryOutputParam.dbThickness = refObjOutputParam.dbThickness;
                                }
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_InlayFont:
                            {
                                // Every inlay slot up to the arranger's maximum is checked. The
                                // maximum is asked for again on each pass.
                                for ( uint uiInlayIndex = 0; uiInlayIndex < m_ArrangerVM.GetMaxNrOfInlayObjects(); ++uiInlayIndex )
                                {
                                    _StructTextParams textParams;
                                    _StructLogFont logicalFont;
                                    _StructInlayObjectParams inlayObjParam;
                                    m_ArrangerVM.ArrangerItf.GetInlayPropertiesFromObject(m_uiArrangerIdx, uiInlayIndex, out textParams, out logicalFont, out inlayObjParam);

                                    //Only consider text inlay objects that are not deleted
                                    if ( ( inlayObjParam.dbWidth == 0.0 ) || ( inlayObjParam.dbHeight == 0.0 ) || ( inlayObjParam.eType != _EInlayObjectType.InlayObjectType_Text ) )
                                    {
                                        continue;
                                    }

                                    // The buffer is zeroed before copying, so the tail of a longer
                                    // previous name does not survive. For example, a
                                    // seven-character old name replaced by a two-character one
                                    // leaves the two new characters followed by zeros.
                                    Array.Clear(logicalFont.lfFaceName, 0, logicalFont.lfFaceName.Length);
                                    string strFontname = u_strAlternativeFontName;
                                    // Each char becomes one UTF-16 code unit in the ushort
                                    // face-name array. Only strFontname.Length elements are
                                    // copied, and the rest stay zero from the clear above.
                                    Array.Copy(strFontname.Select(c => (ushort)c).ToArray(), logicalFont.lfFaceName, strFontname.Length);
                                    // Inlay fonts are written straight to the arranger for each
                                    // slot. They are not part of the structs written back after
                                    // the loop.
                                    m_ArrangerVM.ArrangerItf.SetInlayPropertiesToObject(m_uiArrangerIdx, uiInlayIndex, textParams, logicalFont, inlayObjParam, 0);
                                }
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_Font:
                            {
                                _StructLogFont logicalFont;
                                _EFlipMode eFlipMode;
                                _StructTextParams textParams;
                                // Only the face name of the object's own text changes. The text
                                // parameters and the flip mode are written back exactly as they
                                // were read.
                                m_ArrangerVM.ArrangerItf.GetTextPropertiesFromObject(m_uiArrangerIdx, out textParams, out logicalFont, out eFlipMode);

                                Array.Clear(logicalFont.lfFaceName, 0, logicalFont.lfFaceName.Length);
                                string strFontname = u_strAlternativeFontName;
                                Array.Copy(strFontname.Select(c => (ushort)c).ToArray(), logicalFont.lfFaceName, strFontname.Length);
                                m_ArrangerVM.ArrangerItf.SetTextPropertiesToObject(m_uiArrangerIdx, textParams, logicalFont, eFlipMode);

                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_DifferentPowerLimit:
                            {
                                // Same reference rule as for the missing reference parameters, but
                                // only the power value is copied.
                                int lastRefObjIndex = m_ArrangerVM.GetArrangerIndexOfLeftestObject();
                                if ( ( m_uiArrangerIdx != lastRefObjIndex ) && ( lastRefObjIndex != -1 ) )
                                {
                                    _SimpleOutputParameterStruct refObjOutputParam = new _SimpleOutputParameterStruct();
                                    _SimpleRasterParameterStruct refObjRasterParam = new _SimpleRasterParameterStruct();
                                    _SimpleRelief3DParameterStruct refObjRelief3DParam = new _SimpleRelief3DParameterStruct();
                                    string refObjstrSetCalibration = "";
                                    string refObjstrMarkingLineWorkCalibName = "";
                                    m_ArrangerVM.ArrangerItf.GetObjectDetails((uint)lastRefObjIndex, ref refObjOutputParam, ref refObjRasterParam, ref refObjRelief3DParam, ref refObjstrSetCalibration, ref refObjstrMarkingLineWorkCalibName);

                                    necessaryOutputParam.dbPower = refObjOutputParam.dbPower;
                                }
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_EngravingDimension:
                            {
                                // The object is moved with the position, size and repeat values
                                // read at the start. Moving can change these values, so they are
                                // read again below. This case leaves its entry in the list.
                                m_ArrangerVM.MoveObjectTo(ArrangerIdx, necessaryOutputParam.dbStartX, necessaryOutputParam.dbStartY, necessaryOutputParam.dbWidth, necessaryOutputParam.dbHeight, necessaryOutputParam.dbRepeatWidth, necessaryOutputParam.dbRepeatHeight, necessaryOutputParam.uiRepCircum, Convert.ToBoolean(necessaryOutputParam.boUseEngravingWidth), Convert.ToBoolean(necessaryOutputParam.boUseEngravingWidth),
                                                              true, false, true, true, true, true, true, false);

                                _SimpleOutputParameterStruct myNecessaryOutputParam = new _SimpleOutputParameterStruct();
                                _SimpleRasterParameterStruct myNecessaryRasterParam = new _SimpleRasterParameterStruct();
                                _SimpleRelief3DParameterStruct myNecessaryRelief3DParam = new _SimpleRelief3DParameterStruct();
                                string mystrSetCalibration = null;
                                string mystrMarkingLineWorkCalibName = null;
                                // A fresh read after the move. Only the geometry is taken from it,
                                // so corrections made by earlier cases in the other fields are
                                // kept.
                                m_ArrangerVM.ArrangerItf.GetObjectDetails(m_uiArrangerIdx, ref myNecessaryOutputParam, ref myNecessaryRasterParam, ref myNecessaryRelief3DParam, ref mystrSetCalibration, ref mystrMarkingLineWorkCalibName);

                                // The geometry is copied back so that the final SetObjectDetails
                                // does not restore the position and size from before the move.
                                necessaryOutputParam.dbStartX = myNecessaryOutputParam.dbStartX;
                                necessaryOutputParam.dbStartY = myNecessaryOutputParam.dbStartY;
                                necessaryOutputParam.dbWidth = myNecessaryOutputParam.dbWidth;
                                necessaryOutputParam.dbHeight = myNecessaryOutputParam.dbHeight;
                                necessaryOutputParam.dbRepeatWidth = myNecessaryOutputParam.dbRepeatWidth;
                                necessaryOutputParam.dbRepeatHeight = myNecessaryOutputParam.dbRepeatHeight;
                                necessaryOutputParam.uiRepCircum = myNecessaryOutputParam.uiRepCircum;
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_DifferentNrOfOutputPasses:
                            {
                                // Same reference rule as above. Only the flexo depth of the relief
                                // parameters is copied.
                                int lastRefObjIndex = m_ArrangerVM.GetArrangerIndexOfLeftestObject();
                                if ( ( m_uiArrangerIdx != lastRefObjIndex ) && ( lastRefObjIndex != -1 ) )
                                {
                                    _SimpleOutputParameterStruct refObjOutputParam = new _SimpleOutputParameterStruct();
                                    _SimpleRasterParameterStruct refObjRasterParam = new _SimpleRasterParameterStruct();
                                    _SimpleRelief3DParameterStruct refObjRelief3DParam = new _SimpleRelief3DParameterStruct();
                                    string refObjstrSetCalibration = "";
                                    string refObjstrMarkingLineWorkCalibName = "";
                                    m_ArrangerVM.ArrangerItf.GetObjectDetails((uint)lastRefObjIndex, ref refObjOutputParam, ref refObjRasterParam, ref refObjRelief3DParam, ref refObjstrSetCalibration, ref refObjstrMarkingLineWorkCalibName);

                                    necessaryRelief3DParam.dbFlexoDepth = refObjRelief3DParam.dbFlexoDepth;
                                }
                                InconsistencyList.RemoveAt(inInconsistencyIndex);
                                break;
                            }
                            case _EConflictInfo.ConflictInfo_DifferentPart:
                            {
                                uint uiNrOfArrangerObjects = 0;
                                // Every other object in the arranger is checked, in index order,
                                // as a possible source of parameters.
                                m_ArrangerVM.ArrangerItf.GetNrOfObjects(out uiNrOfArrangerObjects);

                                for ( uint uiArrangerIdx = 0; uiArrangerIdx < uiNrOfArrangerObjects; ++uiArrangerIdx )
                                {
                                    // This object's own index is skipped, so it never copies
                                    // parameters from itself.
                                    if ( uiArrangerIdx != m_uiArrangerIdx )
                                    {
                                        _SimpleOutputParameterStruct arrangerObjParam = new _SimpleOutputParameterStruct();
                                        _SimpleRasterParameterStruct arrangerRasterParam = new _SimpleRasterParameterStruct();
                                        _SimpleRelief3DParameterStruct arrangerRelief3DParam = new _SimpleRelief3DParameterStruct();
                                        string strOptionName = null;
                                        string strMarkingLineOptionName = null;
                                        m_ArrangerVM.ArrangerItf.GetObjectDetails(uiArrangerIdx, ref arrangerObjParam, ref arrangerRasterParam, ref arrangerRelief3DParam, ref strMarkingLineOptionName, ref strOptionName);

                                        // An object matches when its horizontal span strictly
                                        // contains this object's start X, or when both start at
                                        // the same X and this object lies further in Y. With the
                                        // other object at X 10 and width 20, a start X of 15
                                        // matches. A start X of 10 matches only through the second
                                        // clause, and a start X of 30 does not match.
                                        if (   ( ( necessaryOutputParam.dbStartX > arrangerObjParam.dbStartX ) && ( necessaryOutputParam.dbStartX < ( arrangerObjParam.dbStartX + arrangerObjParam.dbWidth ) ) )
                                            || ( ( necessaryOutputParam.dbStartX == arrangerObjParam.dbStartX ) && ( necessaryOutputParam.dbStartY > arrangerObjParam.dbStartY ) ) )
                                        {
                                            // The output mode, medium, printing method, speed,
                                            // focus, power, pulse length, exposure intensity and
                                            // both raster resolutions come from the first matching
                                            // object. This case does not remove its entry.
                                            necessaryOutputParam.eOutputMode = arrangerObjParam.eOutputMode;
                                            necessaryOutputParam.ePrintMediumMode = arrangerObjParam.ePrintMediumMode;
                                            necessaryOutputParam.ePrintingMethod = arrangerObjParam.ePrintingMethod;
                                            necessaryOutputParam.dbSpeed = arrangerObjParam.dbSpeed;
                                            necessaryOutputParam.dbFocus = arrangerObjParam.dbFocus;
                                            necessaryOutputParam.dbPower = arrangerObjParam.dbPower;
                                            necessaryOutputParam.dbPulselength = arrangerObjParam.dbPulselength;
                                            necessaryOutputParam.dbExposeIntensity = arrangerObjParam.dbExposeIntensity;

                                            necessaryRasterParam.dbHRes = arrangerRasterParam.dbHRes;
                                            necessaryRasterParam.dbVRes = arrangerRasterParam.dbVRes;
                                            // This break leaves only the for loop. The break after
                                            // the loop leaves the switch.
                                            break; //We only want to get the parameters from the one direct object on the left side of it
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }

                //Write back necessary parameters
                try
                {
                    // The collected structs and the calibration names read at the start are
                    // written back in one call.
                    m_ArrangerVM.ArrangerItf.SetObjectDetails(m_uiArrangerIdx, ref necessaryOutputParam, ref necessaryRasterParam, ref necessaryRelief3DParam, strSetCalibration, strMarkingLineWorkCalibName, 0);

                    // Inconsistency checks are turned off only while ReadObjectData reloads the
                    // object, and are turned on again afterwards. The catch turns them on as well,
                    // so a failure does not leave them off.
                    m_boCheckForInconsistenciesAllowed = false;
                    ReadObjectData();
                    m_boCheckForInconsistenciesAllowed = true;

                    // The object goes back into the CAM output area only after the write-back and
                    // reload have succeeded.
                    m_ArrangerVM.CAMOutputModule.AddObjectToArea((int)m_uiArrangerIdx, m_ArrangerVM.BorderSizeX, m_ArrangerVM.BorderSizeY);
                }
                catch ( Exception e )
                {
                    m_boCheckForInconsistenciesAllowed = true;
                    throw e;
                }

                // The cached parameter groups are invalidated first, so that UpdateAllParameter
                // and the change notification work from the reloaded data.
                InvalidateRasterParameter(false);
                InvalidateRelief3DParameter(false);
                InvalidateOutputParameter(false);
                InvalidateInlayParameter();

                UpdateAllParameter();
                OnObjectDataInconsistentPropertiesChanged();

                return true;
            }
            return false;
        }

        public void AddWarningToList(_SimpleObjectInconsistenceInfo u_Info)
        {
            // Wraps the interop info in a list entry. The entry may get extra text before it is
            // added.
            InconsistencyInfoEntry newEntry = new InconsistencyInfoEntry(u_Info);

            //Some special work in case of TooManyPartNumbersConflict, append TooManyPartNumbersConflictText to description
            if ( u_Info.m_eConflictInfo == _EConflictInfo.ConflictInfo_TooManyParts )
            {
                uint uiNrOfParts;
                m_ArrangerVM.ArrangerItf.GetMergePartNr(m_uiArrangerIdx, out uiNrOfParts);
                // The format gets the no-merge tooltip text, the part count plus one, and the part
                // count. With 3 parts the arguments are the tooltip text, 4 and 3.
                string strAdditionalDescriptionText = string.Format(Strings.String_TooManyPartsConflict, GetNoMergeableToolTipText(), uiNrOfParts + 1, uiNrOfParts);
                newEntry.SetAdditionalDescriptionText(strAdditionalDescriptionText);
            }

            //filter duplications
            foreach ( InconsistencyInfoEntry entry in m_InconsistencyList )
            {
                // An entry counts as a duplicate when its description, conflict kind and deletable
                // flag are all equal. The existing entry stays in place and only takes over the
                // new visibility.
                if ( ( entry.Description == newEntry.Description ) && ( entry.ConflictInfo == newEntry.ConflictInfo ) && ( entry.CanBeDeleted == newEntry.CanBeDeleted) )
                {
                    entry.IsVisible = newEntry.IsVisible;
                    return;
                }
            }

            // The list is changed only on the dispatcher thread. From any other thread the add is
            // queued with BeginInvoke, so the entry may not be in the list yet when this method
            // returns.
            if ( System.Windows.Application.Current.Dispatcher.Thread == System.Threading.Thread.CurrentThread )
            {
                m_InconsistencyList.Add(newEntry);
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                {
                    m_InconsistencyList.Add(newEntry);
                }));
            }
        }

        public void RemoveWarningFromList(_SimpleObjectInconsistenceInfo u_Info)
        {
            // A null or empty list returns at once.
            if (m_InconsistencyList == null || m_InconsistencyList.Count == 0)
            {
                return;
            }

            for ( int i = 0; i < m_InconsistencyList.Count; i++ )
            {
                // Matches on the same three fields as the duplicate check in AddWarningToList. The
                // interop deletable flag is converted to bool before the comparison.
                if ( m_InconsistencyList[i].Description == u_Info.m_strDescription && m_InconsistencyList[i].ConflictInfo == u_Info.m_eConflictInfo && m_InconsistencyList[i].CanBeDeleted == Convert.ToBoolean( u_Info.m_boInfoCanBeDeleted ) )
                {
                    m_InconsistencyList.RemoveAt(i);
                }
            }
        }

        public void RemoveAllDeletableWarningsFromList()
        {
            // Removes every deletable entry, whatever its restriction mode. The loop walks
            // backwards so that removals do not shift unvisited entries.
            for ( int i = (m_InconsistencyList.Count - 1); i >= 0; --i )
            {
                if ( m_InconsistencyList[i].CanBeDeleted )
                {
                    m_InconsistencyList.RemoveAt(i);
                }
            }
        }

        public void RemoveAllReferenceObjConflictsFromList()
        {
            for ( int i = (m_InconsistencyList.Count - 1); i >= 0; --i )
            {
                // Entries that cannot be deleted always stay. A deletable entry is removed when it
                // is a conflict of one of the listed reference-related kinds, or when it is any
                // reference-object warning.
                if ( m_InconsistencyList[i].CanBeDeleted )
                {
                    if ( (   ( m_InconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_Conflict)
                          && ( ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_NoAvailableMaterial )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_EngravingDimension )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_TooManyParts )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_DifferentPowerLimit )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_InvalidLinkObj )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_NoReferenceObjParams )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_DifferentNrOfOutputPasses )
                            || ( m_InconsistencyList[i].ConflictInfo == _EConflictInfo.ConflictInfo_DifferentPart )  ) ) ||
                          ( m_InconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_WarningReferenceObject) )
                    {
                        m_InconsistencyList.RemoveAt(i);
                    }
                }
            }
        }

        public void RemoveAllPolicyWarningsFromList()
        {
            for ( int i = (m_InconsistencyList.Count - 1); i >= 0; --i )
            {
                // Removes policy entries whether or not they can be deleted.
                if ( m_InconsistencyList[i].RestrictionMode == _ERestrictionMode.RestrictionMode_Policy )
                {
                    m_InconsistencyList.RemoveAt(i);
                }
            }
        }

        public void ClearWarningsListOfObject()
        {
            // Removes every entry, including those that cannot be deleted.
            m_InconsistencyList.Clear();
        }

        //Other functions
        public void UpdateOpenArea()
        {
            double dbOpenAreaPercent = 0.0;
            // The percentage is compared exactly with the cached value, and ObjectOpenArea is
            // raised only when it differs.
            m_ArrangerVM.ArrangerItf.GetOpenAreaInPercent(m_uiArrangerIdx, out dbOpenAreaPercent);

            if ( dbOpenAreaPercent != m_dbOpenAreaPercent )
            {
                m_dbOpenAreaPercent = dbOpenAreaPercent;
                OnPropertyChanged("ObjectOpenArea");
            }
        }

        public void UpdateMarkingObjParameter()
        {
            // Refreshes the cached marking struct that InformAllBindingObjectsOfMarkingObject
            // later passes on to the arranger.
            m_ArrangerVM.ArrangerItf.GetMarkingPropertiesFromObject(m_uiArrangerIdx, out m_MarkObjStruct);
        }

        /// <summary>
        /// Text and marking objects can always be resized in X. Y also depends on these flags, but
        /// is never resizable when the arranger is endless. For example, a text object on an
        /// endless arranger gets SizeableX true and SizeableY false.
        /// </summary>
        public void UpdateSizeableHandles(bool u_boUseEngravingWidth, bool u_boUseEngravingHeight)
        {
            //Visibility of the Handles depend on flag except for TextObjects or MarkingObjects
            bool boSizeableX = u_boUseEngravingWidth || IsTextObject || IsMarkingObject;
            if ( boSizeableX != m_boSizeableX )
            {
                m_boSizeableX = boSizeableX;
                OnPropertyChanged("SizeableX");
            }

            bool boSizeableY = ( u_boUseEngravingHeight || IsTextObject || IsMarkingObject ) && ( !m_ArrangerVM.IsEndless );
            if ( boSizeableY != m_boSizeableY )
            {
                m_boSizeableY = boSizeableY;
                OnPropertyChanged("SizeableY");
            }
        }

        /// <summary>
        /// Reads the name, details, file values and part number from the arranger, and raises
        /// PropertyChanged only for values that differ from the cached fields. A real change of
        /// width or height marks the preview for an update. The overview and inlay work below runs
        /// only then, or when forced. The job dimension is recalculated on every call.
        /// </summary>
        public void UpdateObjectParams(bool u_boForceUpdateOverview = false, bool u_boShowAnimation = true)
        {
            string strObjName;
            m_ArrangerVM.ArrangerItf.GetObjectNameForDisplay(m_uiArrangerIdx, out strObjName);
            _SimpleOutputParameterStruct outputParam = new _SimpleOutputParameterStruct();
            _SimpleRasterParameterStruct rasterParam = new _SimpleRasterParameterStruct();
            _SimpleRelief3DParameterStruct relief3DParam = new _SimpleRelief3DParameterStruct();
            string strSetCalibration = "";
            string strMarkingLineWorkCalibName = "";
            m_ArrangerVM.ArrangerItf.GetObjectDetails(m_uiArrangerIdx, ref outputParam, ref rasterParam, ref relief3DParam, ref strSetCalibration, ref strMarkingLineWorkCalibName);

            string strObjFileNameAndPath;
            ushort usReserved1, usReserved2;
            double dbOriginalDPIx, dbOriginalDPIy, dbCurrentDPIx, dbCurrentDPIy;
            // Only the file path and the current DPI are used. The reserved and original DPI
            // values are ignored.
            m_ArrangerVM.ArrangerItf.GetObjectValues(m_uiArrangerIdx, out strObjFileNameAndPath, out usReserved1, out usReserved2, out dbOriginalDPIx, out dbOriginalDPIy, out dbCurrentDPIx, out dbCurrentDPIy);
            // When pre-processing rasterizes, with or without dot generation, the shown resolution
            // is the raster HRes and VRes. Otherwise it is the object's current DPI.
            double dbActualResX = ( ( outputParam.eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize ) || ( outputParam.eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate ) ) ? rasterParam.dbHRes : dbCurrentDPIx;
            double dbActualResY = ( ( outputParam.eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize) || ( outputParam.eProductionPreProcessing == _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate ) ) ? rasterParam.dbVRes : dbCurrentDPIy;

            uint uiPartNr;
            m_ArrangerVM.ArrangerItf.GetMergePartNr(m_uiArrangerIdx, out uiPartNr);
            string strPartNrToolTipDescription = GetNoMergeableToolTipText();

            if ( strObjName != m_strObjectName )
            {
                m_strObjectName = strObjName;
                OnPropertyChanged("ObjectName");
            }
            if ( strObjFileNameAndPath != m_strObjectFileNameAndPath )
            {
                // A null or empty path is stored as null.
                if ( string.IsNullOrEmpty(strObjFileNameAndPath) )
                {
                    m_strObjectFileNameAndPath = null;
                }
                else
                {
                    m_strObjectFileNameAndPath = strObjFileNameAndPath;
                }
                OnPropertyChanged("ObjectFileNameAndPath");
            }
            if ( outputParam.dbStartX != m_dbXMM )
            {
                m_dbXMM = outputParam.dbStartX;
                OnPropertyChanged("X");
            }
            if ( outputParam.dbStartY != m_dbYMM )
            {
                m_dbYMM = outputParam.dbStartY;
                OnPropertyChanged("Y");
            }

            bool boUpdatePreview = false;

            if ( outputParam.dbWidth != m_dbWidthMM )
            {
                m_dbWidthMM = outputParam.dbWidth;
                // The actual-size setter gets the new width only when an actual width already
                // exists. A non-zero width marks the preview as rendering.
                if ( ObjectActualWidth != 0 )
                {
                    SetObjectActualWidthOnlyWithoutZoom = outputParam.dbWidth;
                }
                if ( outputParam.dbWidth != 0 )
                {
                    IsDuringObjectPreviewRendering = true;
                }
                OnPropertyChanged("Width");
                boUpdatePreview = true;
            }

            if ( outputParam.dbHeight != m_dbHeightMM )
            {
                m_dbHeightMM = outputParam.dbHeight;
                if ( ObjectActualHeight != 0 )
                {
                    SetObjectActualHeightOnlyWithoutZoom = outputParam.dbHeight;
                }
                if ( outputParam.dbHeight != 0 )
                {
                    IsDuringObjectPreviewRendering = true;
                }
                OnPropertyChanged("Height");
                boUpdatePreview = true;
            }

            // The handles are worked out again on every call from the engraving width and height
            // flags just read.
            UpdateSizeableHandles(Convert.ToBoolean(outputParam.boUseEngravingWidth), Convert.ToBoolean(outputParam.boUseEngravingHeight));

            if ( dbActualResX != m_dbResX )
            {
                m_dbResX = dbActualResX;
                OnPropertyChanged("ResX");
            }

            if ( dbActualResY != m_dbResY )
            {
                m_dbResY = dbActualResY;
                OnPropertyChanged("ResY");
            }

            if ( uiPartNr != m_uiPartNr )
            {
                m_uiPartNr = uiPartNr;
                OnPropertyChanged("PartNrForGUI");
            }

            if ( strPartNrToolTipDescription != m_strPartNrToolTipDescription )
            {
                m_strPartNrToolTipDescription = strPartNrToolTipDescription;
                OnPropertyChanged("PartNrToolTipDescription");
            }

            UpdateOpenArea();

            // Runs when the size really changed or when the caller forces it. The overview is not
            // rendered when the width or the height is zero.
            if ( boUpdatePreview || u_boForceUpdateOverview )
            {
                if ( ( outputParam.dbWidth != 0 ) && ( outputParam.dbHeight != 0 ) )
                {
                    UpdateObjectOverview(u_boShowAnimation, false);
                }

                // Inlays are clipped only when the size really changed. A forced update alone
                // leaves them as they are.
                if ( ( boUpdatePreview ) && ( m_aInlayParameter != null ) )  //Only update inlay and autosizable inlay if object has really changed
                {
                    foreach ( CInlayObjectParameterProperties inlayParameterProperties in m_aInlayParameter )
                    {
                        if ( inlayParameterProperties.IsValidObject)
                        {
                            // Bounds for an object 50 wide: StartX is limited to 0..49, and Width
                            // to 0..(50 minus the new StartX). Math.Max keeps the upper bound at 0
                            // for objects less than 1 wide. The arranger is notified once for each
                            // valid inlay.
                            inlayParameterProperties.StartX = MathUtils.Clip(inlayParameterProperties.StartX, 0.0, Math.Max(outputParam.dbWidth-1, 0));
                            inlayParameterProperties.StartY = MathUtils.Clip(inlayParameterProperties.StartY, 0.0, Math.Max(outputParam.dbHeight-1, 0));
                            inlayParameterProperties.Width = MathUtils.Clip(inlayParameterProperties.Width, 0.0, outputParam.dbWidth - inlayParameterProperties.StartX);
                            inlayParameterProperties.Height = MathUtils.Clip(inlayParameterProperties.Height, 0.0, outputParam.dbHeight - inlayParameterProperties.StartY);
                            m_ArrangerVM.OnCurrentInlayParameterChanged();
                        }
                    }
                }

                // Auto-positioned inlays are invalidated and positioned again after the size
                // change.
                if ( IsAnyInlayObjectAutoPositioned() )
                {
                    InvalidateInlayParameter();

                    //For side effect for autosizable, only update and read back parameter if something was really changed
                    OnInlayAutoPositioningChanged(true);
                }
            }
            // Called on every pass, even when nothing changed.
            m_ArrangerVM.CalcJobDimension();
        }

        public void UpdatePartNumber()
        {
            // Refreshes only the part number and its tooltip, in the same way as
            // UpdateObjectParams, without reading any other data.
            uint uiPartNr;
            m_ArrangerVM.ArrangerItf.GetMergePartNr(m_uiArrangerIdx, out uiPartNr);

            if ( uiPartNr != m_uiPartNr )
            {
                m_uiPartNr = uiPartNr;
                OnPropertyChanged("PartNrForGUI");
            }

            string strPartNrToolTipDescription = GetNoMergeableToolTipText();
            if ( strPartNrToolTipDescription != m_strPartNrToolTipDescription )
            {
                m_strPartNrToolTipDescription = strPartNrToolTipDescription;
                OnPropertyChanged("PartNrToolTipDescription");
            }
        }


        public void InformAllBindingObjectsOfMarkingObject()
        {
            // Only marking objects pass their cached marking struct on to the arranger. The update
            // of bound objects is forced here.
            if ( IsMarkingObject )
            {
                InformAllBindingObjectsAndUpdate(m_MarkObjStruct.inBindingIndex, ref m_MarkObjStruct, true);

                if ( IsAnyInlayObjectAutoPositioned() )
                {
                    InvalidateInlayParameter();

                    //For side effect for autosizable, only update and read back parameter if something was really changed
                    OnInlayAutoPositioningChanged(true);
                }
            }
        }

        private  bool HasTouchInputInt()
        {
            // Returns true as soon as any tablet device reports the Touch type, and false when
            // there is none.
            foreach ( TabletDevice device in Tablet.TabletDevices )
            {
                if ( device.Type == TabletDeviceType.Touch )
                {
                    return true;
                }
            }

            return false;
        }

        //Private functions
        private void InformAllBindingObjectsAndUpdate(int u_inLinkObjectNr, ref CAMInterOpLib._MarkingObjectParamStruct u_pRefMarkingObjectParams, bool u_boForce = false)
        {
            // A link number of -1 means there is no link, and then nothing happens. The only
            // caller shown passes the struct's own binding index as this number.
            if ( u_inLinkObjectNr != -1 )
            {
                sbyte boObjectReScaled = 0;
                // The binding index is passed as the second argument only in black line-work
                // marking mode. Otherwise -1 is passed.
                m_ArrangerVM.ArrangerItf.SetPrintSequenceNumberToLinkObject((uint)u_pRefMarkingObjectParams.inBindingIndex, u_pRefMarkingObjectParams.eMarkingMode == _EEngravableMarkingMode.MarkingBlackLineWork ? u_pRefMarkingObjectParams.inBindingIndex : -1
                    , u_pRefMarkingObjectParams.inSeqNumber, out boObjectReScaled);
                // When the arranger reports that the linked object was rescaled, that object's
                // overview is rebuilt.
                if ( Convert.ToBoolean(boObjectReScaled) )
                {
                    m_ArrangerVM.UpdateObjectOverview((uint)u_pRefMarkingObjectParams.inBindingIndex);
                }
                // Objects bound to the link are refreshed only when this object has a preview or
                // the caller forces it.
                if ( ( m_ObjectPreview != null ) || u_boForce )
                {
                    m_ArrangerVM.ArrangerItf.UpdateOverviewOfObjectsBindedTo((uint)u_pRefMarkingObjectParams.inBindingIndex, (ushort)u_pRefMarkingObjectParams.inSeqNumber, m_ArrangerVM);
                }
            }
        }

        /// <summary>
        /// Runs every change handler with u_boDefaultBehavior false, so that none of them refreshes
        /// the material curve or the detail links itself. The depth-to-power flag is false while
        /// they run. CalcDepthToPower, GetMaterialCurve and the link refresh then run once at the
        /// end.
        /// </summary>
        private void ParameterChanged()
        {
            try
            {
                m_boCalcDepthToPowerAllowed = false;

                OnProductionPreProcessingChanged( false );
                OnPrintingMethodChanged( false );
                OnPrintMediumChanged( false );
                OnOrientationChanged( false );
                OnMaterialChanged( false );
                OnSpeedChanged( false );
                OnCircumferenceChanged( false );
                OnRasterModeChanged( false );
                OnRasterLinesChanged( false );
                OnRasterResChanged( false );
                OnEngravingDepthChanged( false );
                OnUndercutCurveChanged( false );
                OnUseAutoCalc( false );

                if ( m_RasterParameter != null )
                {
                    m_RasterParameter.Set2LevelGraph();
                }

                SetSpeedRange( false );

                m_boCalcDepthToPowerAllowed = true;
            }
            finally
            {
                // The finally sets the flag again even if a handler throws. In that case the
                // exception propagates and the calls after this block do not run.
                m_boCalcDepthToPowerAllowed = true;
            }
            CalcDepthToPower();

            GetMaterialCurve();
            m_ArrangerVM.UpdateVisibleDetailsLinks();
        }

        public void SetParameterOnlyToArranger()
        {
            // Like SetParameterChanged, but it writes the current parameter structs straight to
            // the arranger with this object's customer and calibration names, instead of going
            // through OnParameterChanged.
            ParameterChanged();

            _SimpleOutputParameterStruct outputParam = GetOutputParameter.GetParameter();
            _SimpleRasterParameterStruct rasterParam = GetRasterParameter.GetParameter();
            _SimpleRelief3DParameterStruct relief3DParam = GetRelief3DParameter.GetParameter();
            m_ArrangerVM.ArrangerItf.SetObjectDetails(m_uiArrangerIdx, ref outputParam, ref rasterParam, ref relief3DParam, CustomerName, CalibrationName, 0);
            OnCanvasObjectChanged();

            //For side effect for autosizable, only update and read back parameter if something was really changed
            OnInlayAutoPositioningChanged(false);
        }
        public void SetParameterChanged(bool u_boSetToJobOption = true)
        {
            // Refreshes the dependent parameters first, so that OnParameterChanged sees the
            // corrected values.
            ParameterChanged();

            OnParameterChanged(u_boSetToJobOption, false);
            OnCanvasObjectChanged();

            //For side effect for autosizable, only update and read back parameter if something was really changed
            OnInlayAutoPositioningChanged(false);
            // Uses the inlay number of the arranger's currently selected object, reduced by one.
            // For example, number 1 gives index 0.
            OnInlayParameterChanged(( m_ArrangerVM.CurSelObject.CurrentInlayObjNr ) - 1);
        }


        public void OnProductionPreProcessingChanged(bool u_boDefaultBehavior=true)
        {
            OnPropertyChanged("IsRasterizing");
            OnPropertyChanged("IsPreProcessingNone");
            OnPropertyChanged("IsDigitalOutput");
            OnPropertyChanged("IsCombinedAllowed");
            OnPropertyChanged("OutputResX");
            OnPropertyChanged("OutputResY");
            OnPropertyChanged("LowerOutputRes");
            OnPropertyChanged("UseAngle99Percents");
            OnPropertyChanged("DisplayEngravingDepthMax");
            OnPropertyChanged("WarningEngravingDepth");
            OnPropertyChanged("AutoCalcAllowed");
            OnPropertyChanged("FallOffAngleXMax");
            OnPropertyChanged("FallOffAngleYMax");

            // Combined output modes are replaced when combined output is not allowed:
            // Cleaning_and_Combined becomes Cleaning_and_Continuous, and Combined becomes
            // Continuous. Other modes are kept.
            if ( !IsCombinedAllowed )
            {
                if ( ( GetOutputParameter.OutputMode == (int)_EOutputMode.OutputMode_Combined ) ||
                     ( GetOutputParameter.OutputMode == (int)_EOutputMode.OutputMode_Cleaning_and_Combined ) )
                {
                    if ( GetOutputParameter.OutputMode == (int)_EOutputMode.OutputMode_Cleaning_and_Combined )
                    {
                        GetOutputParameter.OutputMode = (int)_EOutputMode.OutputMode_Cleaning_and_Continuous;
                    }
                    else
                    {
                        GetOutputParameter.OutputMode = (int)_EOutputMode.OutputMode_Continuous;
                    }
                }
            }

            // With low-resolution output turned on and no rasterizing, the horizontal resolution
            // is set to a fixed 5.0.
            if ( GetRasterParameter.LowResolutionOutput && !IsRasterizing )
            {
                GetRasterParameter.HRes = 5.0;
            }

            // The graph and the depth-to-power values are always recalculated. The material curve
            // and the link refresh are skipped when ParameterChanged will do them itself.
            GetRelief3DParameter.UpdateGraph();
            CalcDepthToPower();
            if ( u_boDefaultBehavior )
                GetMaterialCurve();

            InvalidateInlayParameter();

            if ( u_boDefaultBehavior )
                m_ArrangerVM.UpdateVisibleDetailsLinks();
        }

        public void OnPrintingMethodChanged(bool u_boDefaultBehavior=true)
        {
            OnPropertyChanged("IsCombinedAllowed");
            OnPropertyChanged("AutoCalcAllowed");
            OnPropertyChanged("GravureDescription");
            OnPropertyChanged("AutoCalcDescription");
            OnPropertyChanged("FallOffGraphDescriptionY");
            OnPropertyChanged("FallOffGraphAxisDescriptionMinY");
            OnPropertyChanged("FallOffGraphAxisDescriptionMaxY");
            OnPropertyChanged("FallOffAngleXMax");
            OnPropertyChanged("FallOffAngleYMax");
            OnPropertyChanged("IsRelief3DPrinting");
            // Line-work-only and undercut-only are turned off for every printing method other than
            // gravure, and are left unchanged for gravure.
            if ( GetOutputParameter.PrintingMethod != ( int )_EPrintingMethod.PrintingMethod_Gravure )
            {
                GetRelief3DParameter.UseLineWorkOnly = false;
                GetRelief3DParameter.UseUndercutOnly = false;
            }

            GetRelief3DParameter.UpdateGraph();
            // Always called with true, even when this handler itself runs with u_boDefaultBehavior
            // false.
            OnUseAutoCalc(true);
            InvalidateInlayParameter();
            if ( u_boDefaultBehavior )
                m_ArrangerVM.UpdateVisibleDetailsLinks();
        }
    }
}
