/*
 * Exposes the 3D relief engraving parameters held in one interop parameter record as bindable
 * properties, and keeps a fall-off curve chart in step with the record's unmanaged fall-off and
 * spline arrays. Most setters follow one pattern. When the arranger reports a multi-selection, the
 * value is handed to it by parameter index and nothing local changes; otherwise a changed value is
 * stored, PropertyChanged is raised and the parameter-changed callback runs. ConvertGraph reads
 * the unmanaged arrays into managed lists and a chart description, and assigning FallOffGraphData
 * writes edited chart values back into that unmanaged memory. For the gravure printing method the
 * curve's y values are shown as 255 minus the stored value and turned back the same way on write.
 * The constructor and SetParameter clear m_boUpdateOfGraphChangingAllowed around their conversions
 * so those rebuilds do not report a change.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Media;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The setters whose names end in Only write a single field with no multi-selection forwarding
    /// and no callback. The FallOff ones among them still raise PropertyChanged; SetDepthOnly,
    /// UseLineWorkOnly and UseUndercutOnly raise nothing.
    /// </summary>
    public class CRelief3DParameterProperties : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Invoked after a local parameter change. Every call in this class passes true for
        /// u_boSetToJobOption and leaves u_boForceUpdateOverview at its default of false.
        /// </summary>
        public delegate void Relief3DParameterChangedCB(bool u_boSetToJobOption = true, bool u_boForceUpdateOverview = false);
        /// <summary>
        /// Invoked only from the FallOffGraphData setter, after an edited curve has been written
        /// back to unmanaged memory and only while m_boUpdateOfGraphChangingAllowed is true.
        /// </summary>
        public delegate void UpdateCanvasObjectCB();

        /// <summary>
        /// Stores the record and both callbacks, then builds the fall-off chart from the unmanaged
        /// arrays referenced by u_Relief3DData. The graph mode is set to RasterGraphMode_Normal
        /// first because ConvertGraph reads FallOffGraphMode when it builds the chart entry.
        /// </summary>
        public CRelief3DParameterProperties(EngravableObjectViewRecord u_EngravableObjectViewRecord, CAMInterOpLib._SimpleRelief3DParameterStruct u_Relief3DData,
            Relief3DParameterChangedCB u_Relief3DParameterChangedCB, UpdateCanvasObjectCB u_UpdateCanvasObjectCB)
        {
            m_EngravableObjectViewRecord = u_EngravableObjectViewRecord;
            m_Relief3DData = u_Relief3DData;
            m_Relief3DParameterChangedCB = u_Relief3DParameterChangedCB;
            m_UpdateCanvasObjectCB = u_UpdateCanvasObjectCB;
            m_eFallOffGraphMode = CAMInterOpLib._ERasterGraphMode.RasterGraphMode_Normal;

            // Cleared so that the FallOffGraphData assignment at the end of ConvertGraph cannot
            // fire the parameter-changed or canvas callbacks during construction. It is set back
            // to true right after.
            m_boUpdateOfGraphChangingAllowed = false;
            ConvertGraph();
            m_boUpdateOfGraphChangingAllowed = true;

            //check on new undercut option, not used or not selected, set the curve as default
            if (String.IsNullOrEmpty(u_Relief3DData.bstrUndercutCurveName))
            {
                //set to first of list
                m_Relief3DData.bstrUndercutCurveName = m_EngravableObjectViewRecord.GetArrangerVM().GetDefaultUndercutCurve();
                // The default name is written into the local record only; no parameter-changed
                // callback is made for it here.
                OnPropertyChanged("UndercutCurveName");
            }
        }

        /// <summary>
        /// Returns the held record. Its pointer members refer to the same unmanaged fall-off and
        /// spline memory that this object reads and writes, so later curve edits land in that
        /// memory.
        /// </summary>
        public CAMInterOpLib._SimpleRelief3DParameterStruct GetParameter()
        {
            return m_Relief3DData;
        }

        /// <summary>
        /// Replaces the held record and rebuilds the chart only when the curve data differ. The
        /// fall-off arrays are copied out of both the old and the new unmanaged memory and compared
        /// value by value, and a different size counts as different. The spline points are compared
        /// only when the fall-off arrays match and the spline point counts agree.
        /// </summary>
        public void SetParameter(CAMInterOpLib._SimpleRelief3DParameterStruct u_Relief3DData)
        {
            bool boIsTheSame = true;

            // The old record's pointer must still be valid for usFallOffArraySize shorts here,
            // since its memory is read before the record is replaced.
            short[] s4sOldFallOffArray = new short[m_Relief3DData.usFallOffArraySize];
            Marshal.Copy(m_Relief3DData.pusFallOffArray, s4sOldFallOffArray, 0, s4sOldFallOffArray.Length);

            short[] s4sNewFallOffArray = new short[u_Relief3DData.usFallOffArraySize];
            Marshal.Copy(u_Relief3DData.pusFallOffArray, s4sNewFallOffArray, 0, s4sNewFallOffArray.Length);

            if (u_Relief3DData.usFallOffArraySize == m_Relief3DData.usFallOffArraySize)
            {
                for (int inI = 0; inI < s4sOldFallOffArray.Length; inI++)
                {
                    if (s4sNewFallOffArray[inI] != s4sOldFallOffArray[inI])
                    {
                        boIsTheSame = false;
                        break;
                    }
                }
            }
            else
            {
                boIsTheSame = false;
            }

            // Each spline point takes two shorts, x then y, so a count of 4 compares 8 values.
            // With a count of zero on both sides no spline memory is read and the curves count as
            // the same.
            if (boIsTheSame && u_Relief3DData.usNrOfSplinePointsForGravure == m_Relief3DData.usNrOfSplinePointsForGravure)
            {
                if (u_Relief3DData.usNrOfSplinePointsForGravure > 0)
                {
                    short[] s4sOldSplinePointsForGravure = new short[m_Relief3DData.usNrOfSplinePointsForGravure * 2];
                    Marshal.Copy(m_Relief3DData.pusSplinePointsForGravure, s4sOldSplinePointsForGravure, 0, s4sOldSplinePointsForGravure.Length);

                    short[] s4sNewSplinePointsForGravure = new short[u_Relief3DData.usNrOfSplinePointsForGravure * 2];
                    Marshal.Copy(u_Relief3DData.pusSplinePointsForGravure, s4sNewSplinePointsForGravure, 0, s4sNewSplinePointsForGravure.Length);

                    for (int inI = 0; inI < s4sOldSplinePointsForGravure.Length; inI++)
                    {
                        if (s4sNewSplinePointsForGravure[inI] != s4sOldSplinePointsForGravure[inI])
                        {
                            boIsTheSame = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                boIsTheSame = false;
            }

            // The record is replaced before the depth limit and the graph are handled, so the
            // ConvertGraph call below reads the new arrays.
            m_Relief3DData = u_Relief3DData;

            // In the two dot-generating pre-processing modes the depth limit comes from the
            // current device settings; in every other mode the record's own flexo depth becomes
            // the limit. This runs whether or not the curve changed.
            if (m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate || m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)
            {
                //max depth at thermo check from device settings
                m_EngravableObjectViewRecord.MaxEngravingDepth = m_EngravableObjectViewRecord.GetArrangerVM().GetDeviceSettingsVM.GetCurrentDeviceSettingsParameter.MaxEngravingDepthMM;
            }
            else
            {
                //max depth at flexo print engraving special machine
                m_EngravableObjectViewRecord.MaxEngravingDepth = m_Relief3DData.dbFlexoDepth;
            }

            // With the flag cleared, the FallOffGraphData assignment inside ConvertGraph skips
            // both callbacks, so loading a record does not report it back as an edit.
            m_boUpdateOfGraphChangingAllowed = false;
            if (!boIsTheSame)
            {
                ConvertGraph();
            }
            m_boUpdateOfGraphChangingAllowed = true;

            //check on new undercut option, not used or not selected, set the curve as default
            if (String.IsNullOrEmpty(u_Relief3DData.bstrUndercutCurveName))
            {
                //set to first of list
                m_Relief3DData.bstrUndercutCurveName = m_EngravableObjectViewRecord.GetArrangerVM().GetDefaultUndercutCurve();
                OnPropertyChanged("UndercutCurveName");
            }
        }

        /// <summary>
        /// Writes the flexo depth with no notification, no MaxEngravingDepth update and no
        /// callback, unlike Depth.
        /// </summary>
        public double SetDepthOnly
        {
            set
            {
                m_Relief3DData.dbFlexoDepth = value;
            }
        }

        /// <summary>
        /// Setting the depth also keeps MaxEngravingDepth and, in the dot-generating modes, the
        /// output parameter's EngravingDepth in line with it.
        /// </summary>
        public double Depth
        {
            get { return m_Relief3DData.dbFlexoDepth; }

            set
            {
                // Under a multi-selection the value goes to the arranger with its parameter index
                // and this record stays unchanged. The same check opens most setters below.
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_Depth, value);
                    return;
                }
                if (m_Relief3DData.dbFlexoDepth != value)
                {
                    m_Relief3DData.dbFlexoDepth = value;
                    // Depth_ChangedByOutputParameter reads Depth, so it is notified as well and
                    // controls bound to either property refresh.
                    OnPropertyChanged("Depth");
                    OnPropertyChanged("Depth_ChangedByOutputParameter");

                    // In the dot-generating modes the depth is pushed into the output parameter.
                    // The callback is made directly only when EngravingDepth already equals the
                    // new depth; otherwise the EngravingDepth assignment is the only follow-up
                    // made here.
                    if (m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate || m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)
                    {
                        //max depth at thermo check from device settings
                        m_EngravableObjectViewRecord.MaxEngravingDepth = m_EngravableObjectViewRecord.GetArrangerVM().GetDeviceSettingsVM.GetCurrentDeviceSettingsParameter.MaxEngravingDepthMM;
                        
                        if (m_EngravableObjectViewRecord.GetOutputParameter.EngravingDepth != m_Relief3DData.dbFlexoDepth)
                            m_EngravableObjectViewRecord.GetOutputParameter.EngravingDepth = m_Relief3DData.dbFlexoDepth;
                        else
                            m_Relief3DParameterChangedCB(true);
                    }
                    else
                    {
                        //max depth at flexo print engraving special machine
                        m_EngravableObjectViewRecord.MaxEngravingDepth = m_Relief3DData.dbFlexoDepth;
                        m_Relief3DParameterChangedCB(true);
                    }
                }
            }
        }

        /// <summary>
        /// Setter for edits that arrive through the output parameter. It acts only in the None and
        /// Rasterize pre-processing modes; in the dot-generating modes, and when the value already
        /// equals Depth, it changes nothing.
        /// </summary>
        public double Depth_ChangedByOutputParameter
        {
            get { return Depth; }
            set
            {
                if (value != Depth)
                {
                    if (m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_None || m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize)
                    {
                        //changed by special parameter
                        string strTitle = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Question);
                        string strMsg = Resources.Strings.IDS_DEPTHMAXCHANGED;

                        // The dialog is given the depth parameter index, and its answer is read
                        // afterwards through GetResult.
                        ZaldavexTextMgr.ShowCustomDialog(strTitle, strMsg, (int)CParameterListIdx.Engraving3DListIdx_Depth);
                        // Any result other than DR_YES rejects the change. Raising the notification
                        // again makes the bound control show the stored depth.
                        if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
                        {
                            OnPropertyChanged("Depth_ChangedByOutputParameter");
                            return;
                        }

                        // An accepted value goes through Depth, so the multi-selection check, the
                        // MaxEngravingDepth update and the callback all apply to it.
                        Depth = value;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the plain pattern: forward under multi-selection, otherwise store, notify and call
        /// back only when the value differs. The angle, first-step, line-work, size and undercut
        /// value setters below follow it.
        /// </summary>
        public double Plateau
        {
            get { return m_Relief3DData.dbFlexoPlateau; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_Plateau, value);
                    return;
                }
                if (m_Relief3DData.dbFlexoPlateau != value)
                {
                    m_Relief3DData.dbFlexoPlateau = value;
                    OnPropertyChanged("Plateau");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double Angle0
        {
            get { return m_Relief3DData.dbFlexoAngle0; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_Angle0, value);
                    return;
                }
                if (m_Relief3DData.dbFlexoAngle0 != value)
                {
                    m_Relief3DData.dbFlexoAngle0 = value;
                    OnPropertyChanged("Angle0");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Angle99 reads and writes dbFlexoAngle100, while its multi-selection index is
        /// Engraving3DListIdx_Angle99.
        /// </summary>
        public double Angle99
        {
            get { return m_Relief3DData.dbFlexoAngle100; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_Angle99, value);
                    return;
                }
                if (m_Relief3DData.dbFlexoAngle100 != value)
                {
                    m_Relief3DData.dbFlexoAngle100 = value;
                    OnPropertyChanged("Angle99");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double FirstStep0
        {
            get { return m_Relief3DData.dbFlexoFirstStep0; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FirstStep0, value);
                    return;
                }
                if ((m_Relief3DData.dbFlexoFirstStep0 != value))
                {
                    m_Relief3DData.dbFlexoFirstStep0 = value;
                    OnPropertyChanged("FirstStep0");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// FirstStep99 likewise maps to dbFlexoFirstStep100.
        /// </summary>
        public double FirstStep99
        {
            get { return m_Relief3DData.dbFlexoFirstStep100; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FirstStep99, value);
                    return;
                }
                if ((m_Relief3DData.dbFlexoFirstStep100 != value))
                {
                    m_Relief3DData.dbFlexoFirstStep100 = value;
                    OnPropertyChanged("FirstStep99");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Backed by dbFlexoDistortionX and forwarded under Engraving3DListIdx_DistortionXDeg;
        /// FirstStepGainUD below pairs with dbFlexoDistortionY the same way.
        /// </summary>
        public double FirstStepGainLR
        {
            get { return m_Relief3DData.dbFlexoDistortionX; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_DistortionXDeg, value);
                    return;
                }
                if ((m_Relief3DData.dbFlexoDistortionX != value))
                {
                    m_Relief3DData.dbFlexoDistortionX = value;
                    OnPropertyChanged("FirstStepGainLR");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double FirstStepGainUD
        {
            get { return m_Relief3DData.dbFlexoDistortionY; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_DistortionYDeg, value);
                    return;
                }
                if ((m_Relief3DData.dbFlexoDistortionY != value))
                {
                    m_Relief3DData.dbFlexoDistortionY = value;
                    OnPropertyChanged("FirstStepGainUD");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Convert.ToSByte turns true into 1 and false into 0. No notification or callback follows.
        /// </summary>
        public bool UseLineWorkOnly
        {
            set
            {
                m_Relief3DData.boLW = Convert.ToSByte(value);
            }
        }

        /// <summary>
        /// The record holds the flag as an sbyte, and any non-zero value reads as true. The setter
        /// compares against the 0 or 1 it would write, so assigning true over a stored 2 counts as
        /// a change and stores 1.
        /// </summary>
        public bool UseLineWork
        {
            get { return Convert.ToBoolean(m_Relief3DData.boLW); }
            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_LW, value);
                    return;
                }
                if (m_Relief3DData.boLW != Convert.ToSByte(value))
                {
                    m_Relief3DData.boLW = Convert.ToSByte(value);
                    OnPropertyChanged("UseLineWork");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double AngleLW
        {
            get { return m_Relief3DData.dbAngleLW; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_LW_Angle, value);
                    return;
                }
                if (m_Relief3DData.dbAngleLW != value)
                {
                    m_Relief3DData.dbAngleLW = value;
                    OnPropertyChanged("AngleLW");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double FirstStepLW
        {
            get { return m_Relief3DData.dbFirstStepLW; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_LW_FirstStepHeight, value);
                    return;
                }
                if (m_Relief3DData.dbFirstStepLW != value)
                {
                    m_Relief3DData.dbFirstStepLW = value;
                    OnPropertyChanged("FirstStepLW");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double LWDistance
        {
            get { return m_Relief3DData.dbLWDistance; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_LW_Distance, value);
                    return;
                }
                if (m_Relief3DData.dbLWDistance != value)
                {
                    m_Relief3DData.dbLWDistance = value;
                    OnPropertyChanged("LWDistance");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double LWThickness
        {
            get { return m_Relief3DData.dbLWThickness; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_LW_Thicknes, value);
                    return;
                }
                if (m_Relief3DData.dbLWThickness != value)
                {
                    m_Relief3DData.dbLWThickness = value;
                    OnPropertyChanged("LWThickness");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }


        /// <summary>
        /// Same raw write as UseLineWorkOnly, for the undercut flag.
        /// </summary>
        public bool UseUndercutOnly
        {
            set
            {
                m_Relief3DData.boUseUndercut = Convert.ToSByte(value);
            }
        }

        /// <summary>
        /// Same sbyte flag handling as UseLineWork.
        /// </summary>
        public bool UseUndercut
        {
            get { return Convert.ToBoolean(m_Relief3DData.boUseUndercut); }
            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UseUndercut, value);
                    return;
                }
                if (m_Relief3DData.boUseUndercut != Convert.ToSByte(value))
                {
                    m_Relief3DData.boUseUndercut = Convert.ToSByte(value);
                    OnPropertyChanged("UseUndercut");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// string.Equals compares ordinally and treats two nulls as equal. On a change the record
        /// is told through OnUndercutCurveChanged before the general callback runs.
        /// </summary>
        public string UndercutCurveName
        {
            get { return m_Relief3DData.bstrUndercutCurveName; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UndercutCurveName, value);
                    return;
                }
                if (!string.Equals(m_Relief3DData.bstrUndercutCurveName, value))
                {
                    m_Relief3DData.bstrUndercutCurveName = value;
                    OnPropertyChanged("UndercutCurveName");
                    m_EngravableObjectViewRecord.OnUndercutCurveChanged(true);
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Integer value compared exactly; the LW variant below has the same shape.
        /// </summary>
        public int Undercut_um
        {
            get { return m_Relief3DData.inUndercutValue_um; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UndercutValue_um, value);
                    return;
                }
                if (m_Relief3DData.inUndercutValue_um != value)
                {
                    m_Relief3DData.inUndercutValue_um = value;
                    OnPropertyChanged("Undercut_um");
                    m_Relief3DParameterChangedCB(true);

                }
            }
        }

        public int UndercutLW_um
        {
            get { return m_Relief3DData.inUndercutValueLW_um; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UndercutValueLW_um, value);
                    return;
                }
                if (m_Relief3DData.inUndercutValueLW_um != value)
                {
                    m_Relief3DData.inUndercutValueLW_um = value;
                    OnPropertyChanged("UndercutLW_um");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// The int is cast to _EFallOffMode for both the comparison and the store. A changed mode
        /// reruns ConvertGraph before the callback. For Linear and Round, that overwrites the
        /// unmanaged fall-off array with a generated curve.
        /// </summary>
        public int FallOffMode
        {
            get { return (int)m_Relief3DData.eFallOffMode; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffMode, value);
                    return;
                }
                if (m_Relief3DData.eFallOffMode != (CAMInterOpLib._EFallOffMode)value)
                {
                    m_Relief3DData.eFallOffMode = (CAMInterOpLib._EFallOffMode)value;
                    OnPropertyChanged("FallOffMode");
                    // ConvertGraph runs here with the flag true, but its FallOffGraphData
                    // assignment finds the committed and control lists equal. The single callback
                    // therefore comes from the next line.
                    ConvertGraph();
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// OnUseAutoCalc(true) is called on the record before the general callback. The Y flag and
        /// both dot sizes do the same.
        /// </summary>
        public bool UseAutoCalcX
        {
            get { return Convert.ToBoolean(m_Relief3DData.boUseAutoCalcX); }
            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UseAutoCalcX, value);
                    return;
                }
                if (m_Relief3DData.boUseAutoCalcX != Convert.ToSByte(value))
                {
                    m_Relief3DData.boUseAutoCalcX = Convert.ToSByte(value);
                    OnPropertyChanged("UseAutoCalcX");
                    m_EngravableObjectViewRecord.OnUseAutoCalc(true);
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public bool UseAutoCalcY
        {
            get { return Convert.ToBoolean(m_Relief3DData.boUseAutoCalcY); }
            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_UseAutoCalcY, value);
                    return;
                }
                if (m_Relief3DData.boUseAutoCalcY != Convert.ToSByte(value))
                {
                    m_Relief3DData.boUseAutoCalcY = Convert.ToSByte(value);
                    OnPropertyChanged("UseAutoCalcY");
                    m_EngravableObjectViewRecord.OnUseAutoCalc(true);
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Dot size changes call OnUseAutoCalc whatever the auto-calc flags hold.
        /// </summary>
        public double DotSizeXForAutoCalc
        {
            get { return m_Relief3DData.dbDotSizeXForAutoCalc; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_AutoCalcDotSizeX, value);
                    return;
                }
                if (m_Relief3DData.dbDotSizeXForAutoCalc != value)
                {
                    m_Relief3DData.dbDotSizeXForAutoCalc = value;
                    OnPropertyChanged("DotSizeXForAutoCalc");
                    m_EngravableObjectViewRecord.OnUseAutoCalc(true);
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double DotSizeYForAutoCalc
        {
            get { return m_Relief3DData.dbDotSizeYForAutoCalc; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_AutoCalcDotSizeY, value);
                    return;
                }
                if (m_Relief3DData.dbDotSizeYForAutoCalc != value)
                {
                    m_Relief3DData.dbDotSizeYForAutoCalc = value;
                    OnPropertyChanged("DotSizeYForAutoCalc");
                    m_EngravableObjectViewRecord.OnUseAutoCalc(true);
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Writes the angle and raises FallOffAngleX so bound controls refresh, but neither
        /// forwards to a multi-selection nor calls back.
        /// </summary>
        public double SetFallOffAngleXOnly
        {
            set
            {
                m_Relief3DData.dbFallOffAngleX = value;
                OnPropertyChanged("FallOffAngleX");
            }
        }

        public double SetFallOffAngleYOnly
        {
            set
            {
                m_Relief3DData.dbFallOffAngleY = value;
                OnPropertyChanged("FallOffAngleY");
            }
        }

        /// <summary>
        /// Reads never go below 10.0: a stored 4.0 is shown as 10.0. The setter compares with the
        /// raw stored value, so assigning 10.0 over a stored 4.0 counts as a change and stores
        /// 10.0.
        /// </summary>
        public double FallOffAngleX
        {
            get { return Math.Max(m_Relief3DData.dbFallOffAngleX, 10.0); }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffAngleX, value);
                    return;
                }
                if (m_Relief3DData.dbFallOffAngleX != value)
                {
                    m_Relief3DData.dbFallOffAngleX = value;
                    OnPropertyChanged("FallOffAngleX");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Same 10.0 floor on reads as FallOffAngleX.
        /// </summary>
        public double FallOffAngleY
        {
            get { return Math.Max(m_Relief3DData.dbFallOffAngleY, 10.0); }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffAngleY, value);
                    return;
                }
                if (m_Relief3DData.dbFallOffAngleY != value)
                {
                    m_Relief3DData.dbFallOffAngleY = value;
                    OnPropertyChanged("FallOffAngleY");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Raw write with notification only, like the angle variants above.
        /// </summary>
        public double SetFallOffSizeXOnly
        {
            set
            {
                m_Relief3DData.dbFallOffSizeX = value;
                OnPropertyChanged("FallOffSizeX");
            }
        }

        public double SetFallOffSizeYOnly
        {
            set
            {
                m_Relief3DData.dbFallOffSizeY = value;
                OnPropertyChanged("FallOffSizeY");
            }
        }

        public double FallOffSizeX
        {
            get { return m_Relief3DData.dbFallOffSizeX; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffSizeX, value);
                    return;
                }
                if (m_Relief3DData.dbFallOffSizeX != value)
                {
                    m_Relief3DData.dbFallOffSizeX = value;
                    OnPropertyChanged("FallOffSizeX");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        public double FallOffSizeY
        {
            get { return m_Relief3DData.dbFallOffSizeY; }

            set
            {
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffSizeY, value);
                    return;
                }
                if (m_Relief3DData.dbFallOffSizeY != value)
                {
                    m_Relief3DData.dbFallOffSizeY = value;
                    OnPropertyChanged("FallOffSizeY");
                    m_Relief3DParameterChangedCB(true);
                }
            }
        }

        /// <summary>
        /// Receives chart collections, either from ConvertGraph or from a binding. The comparison
        /// below does not look at the assigned collection. It checks the control lists, which
        /// ConvertGraph gave the chart entry by reference, against the committed copies, and only a
        /// difference writes the curve back to unmanaged memory.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> FallOffGraphData
        {
            get { return m_FallOffGraph; }
            set
            {
                m_FallOffGraph = value;
                OnPropertyChanged("FallOffGraphData");
                // The field is set directly, not through FallOffGraphMode, because that setter
                // calls ConvertGraph, which assigns this property again. An empty chart, or a null
                // first entry, gives RasterGraphMode_Normal.
                m_eFallOffGraphMode = ((m_FallOffGraph.Count > 0 && m_FallOffGraph[0] != null) ? m_FallOffGraph[0].GraphMode : CAMInterOpLib._ERasterGraphMode.RasterGraphMode_Normal);

                // Unlike the other setters, this multi-selection branch comes after the field, the
                // notification and the graph mode have already been updated locally. It also runs
                // when ConvertGraph itself assigns this property.
                if (m_EngravableObjectViewRecord.GetArrangerVM().IsObjListIdxMultiSelected)
                {
                    m_EngravableObjectViewRecord.GetArrangerVM().SetParameterXXX((int)CParameterListIdx.Engraving3DListIdx_FallOffGraphData_Y, value, FallOffMode, (CAMInterOpLib._EPrintingMethod)m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod);
                    return;
                }
                // Equal counts are required before any values are compared, so a length change
                // alone marks the curve as edited.
                bool boIsTheSame = m_dbFallOffGraphArray.Count == m_dbFallOffGraphArrayForCtrl.Count;
                if (boIsTheSame)
                {
                    for (int inI = 0; inI < m_dbFallOffGraphArray.Count; inI++)
                    {
                        if (m_dbFallOffGraphArray[inI] != m_dbFallOffGraphArrayForCtrl[inI])
                        {
                            boIsTheSame = false;
                            break;
                        }
                    }
                }
                if (boIsTheSame)
                {
                    boIsTheSame = m_dbFallOffGraphArraySpline.Count == m_dbFallOffGraphArraySplineForCtrl.Count;
                    if (boIsTheSame)
                    {
                        for (int inI = 0; inI < m_dbFallOffGraphArraySpline.Count; inI++)
                        {
                            if (m_dbFallOffGraphArraySpline[inI] != m_dbFallOffGraphArraySplineForCtrl[inI])
                            {
                                boIsTheSame = false;
                                break;
                            }
                        }
                    }
                }
                if (!boIsTheSame)
                {
                    // The short buffer is recreated when its length no longer matches
                    // usFallOffArraySize. The control list must not hold more entries than that
                    // size, since each entry is written at the same index.
                    if (m_ashFallOffGraphArray == null || m_ashFallOffGraphArray.Length != m_Relief3DData.usFallOffArraySize)
                    {
                        m_ashFallOffGraphArray = null;
                        m_ashFallOffGraphArray = new short[m_Relief3DData.usFallOffArraySize];
                    }
                    m_dbFallOffGraphArray.Clear();
                    for (int inI = 0; inI < m_dbFallOffGraphArrayForCtrl.Count; inI++)
                    {
                        m_dbFallOffGraphArray.Add(m_dbFallOffGraphArrayForCtrl[inI]);

                        // For gravure the shown value is turned back: 55.0 becomes 200. The cast
                        // truncates, so 55.7 gives (short)199.3, which is 199, in gravure and 55
                        // otherwise.
                        if (m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure)
                        {
                            m_ashFallOffGraphArray[inI] = (short)(255.0 - m_dbFallOffGraphArrayForCtrl[inI]);
                        }
                        else
                        {
                            m_ashFallOffGraphArray[inI] = (short)m_dbFallOffGraphArrayForCtrl[inI];
                        }
                    }
                    // Copies usFallOffArraySize shorts into the record's unmanaged fall-off
                    // memory, the same memory that SetParameter and ConvertGraph read.
                    Marshal.Copy(m_ashFallOffGraphArray, 0, m_Relief3DData.pusFallOffArray, m_Relief3DData.usFallOffArraySize);

                    // Spline values arrive as flat x, y pairs. In gravure only the odd, y entries
                    // are turned back as 255 minus the value; x entries pass through unchanged.
                    if (m_dbFallOffGraphArraySplineForCtrl.Count > 0)
                    {
                        short[] ashSplinePoints = new short[m_dbFallOffGraphArraySplineForCtrl.Count];
                        m_dbFallOffGraphArraySpline.Clear();
                        for (int inI = 0; inI < m_dbFallOffGraphArraySplineForCtrl.Count; inI++)
                        {
                            if (m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure)
                            {
                                if (inI % 2 == 0)
                                {
                                    m_dbFallOffGraphArraySpline.Add(m_dbFallOffGraphArraySplineForCtrl[inI]);
                                    ashSplinePoints[inI] = (short)m_dbFallOffGraphArraySplineForCtrl[inI];
                                }
                                else
                                {
                                    m_dbFallOffGraphArraySpline.Add(m_dbFallOffGraphArraySplineForCtrl[inI]);
                                    ashSplinePoints[inI] = (short)(255.0 - m_dbFallOffGraphArraySplineForCtrl[inI]);
                                }
                            }
                            else
                            {
                                m_dbFallOffGraphArraySpline.Add(m_dbFallOffGraphArraySplineForCtrl[inI]);
                                ashSplinePoints[inI] = (short)m_dbFallOffGraphArraySplineForCtrl[inI];
                            }
                        }
                        // The point count is half the value count; for example, 8 values give 4
                        // points. A new block of Count times 2 bytes, one short per value, is
                        // allocated only when the point count changes; otherwise the existing
                        // block is overwritten.
                        if (m_Relief3DData.usNrOfSplinePointsForGravure != (ushort)(m_dbFallOffGraphArraySplineForCtrl.Count / 2))
                        {
                            m_Relief3DData.usNrOfSplinePointsForGravure = (ushort)(m_dbFallOffGraphArraySplineForCtrl.Count / 2);
                            //for spline the array needs space for x and y
                            m_Relief3DData.pusSplinePointsForGravure = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(m_dbFallOffGraphArraySplineForCtrl.Count * 2);
                        }
                        System.Runtime.InteropServices.Marshal.Copy(ashSplinePoints, 0, m_Relief3DData.pusSplinePointsForGravure, m_dbFallOffGraphArraySplineForCtrl.Count);
                    }
                    else if (m_Relief3DData.usNrOfSplinePointsForGravure != 0)
                    {
                        m_Relief3DData.usNrOfSplinePointsForGravure = 0;
                        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(m_Relief3DData.pusSplinePointsForGravure);
                    }
                    // Both callbacks fire only while the flag is set, so the rebuilds in the
                    // constructor and SetParameter stay silent.
                    if (m_boUpdateOfGraphChangingAllowed)
                    {
                        m_Relief3DParameterChangedCB(true);
                        m_UpdateCanvasObjectCB();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the internal buffer itself, not a copy, so callers see later writes from
        /// ConvertGraph and the FallOffGraphData setter. It holds values in stored form, not in the
        /// 255-minus form shown for gravure.
        /// </summary>
        public short[] FallOffGraphArray
        {
            get { return m_ashFallOffGraphArray; }
        }

        /// <summary>
        /// Only a real change rebuilds the chart through ConvertGraph, so the new mode reaches the
        /// chart entry. The FallOffGraphData setter updates the field directly and does not pass
        /// through here.
        /// </summary>
        public CAMInterOpLib._ERasterGraphMode FallOffGraphMode
        {
            get { return m_eFallOffGraphMode; }
            set
            {
                if (m_eFallOffGraphMode != value)
                {
                    m_eFallOffGraphMode = value;
                    ConvertGraph();
                }
            }
        }

        /// <summary>
        /// The command is created on first read and the same instance is returned afterwards.
        /// </summary>
        public System.Windows.Input.ICommand EditUndercutSettingsCommand
        {
            get
            {
                if (m_EditUndercutSettingsCommand == null)
                {
                    m_EditUndercutSettingsCommand = new BasicCLRLib.RelayCommand(() =>
                    {
                        EditUndercutSettings();
                    });
                }
                return m_EditUndercutSettingsCommand;

            }
        }

        #region private helpers
        /// <summary>
        /// Opens the undercut curves dialog preset with the record's current curve name. After
        /// ShowDialog returns, the arranger first checks for an unsaved curve and then rereads the
        /// available curves.
        /// </summary>
        private void EditUndercutSettings()
        {
            View.UndercutCurvesDlg dlg = new View.UndercutCurvesDlg(m_EngravableObjectViewRecord.GetRelief3DParameter.UndercutCurveName);

            dlg.ShowDialog();

            m_EngravableObjectViewRecord.GetArrangerVM().CheckForUnsavedUndercutCurve();

            m_EngravableObjectViewRecord.GetArrangerVM().ReadAvailableUndercutCurves();
        }

        // convert plain data to control data
        private void ConvertGraph()
        {
            // Reads the unmanaged fall-off array into the short buffer, recreating the buffer when
            // usFallOffArraySize changed, and empties all four managed lists before refilling
            // them.
            if (m_ashFallOffGraphArray == null || m_ashFallOffGraphArray.Length != m_Relief3DData.usFallOffArraySize)
            {
                m_ashFallOffGraphArray = null;
                m_ashFallOffGraphArray = new short[m_Relief3DData.usFallOffArraySize];
            }
            Marshal.Copy(m_Relief3DData.pusFallOffArray, m_ashFallOffGraphArray, 0, m_ashFallOffGraphArray.Length);
            m_dbFallOffGraphArray.Clear();
            m_dbFallOffGraphArrayForCtrl.Clear();
            m_dbFallOffGraphArraySpline.Clear();
            m_dbFallOffGraphArraySplineForCtrl.Clear();
            // Linear and Round replace the stored values with a generated falling curve and write
            // it back to unmanaged memory; other modes keep the stored values. For a size of 256
            // the linear curve runs 255, 254 and so on down to 0.
            if (m_Relief3DData.eFallOffMode == CAMInterOpLib._EFallOffMode.FallOffMode_Linear)
            {
                for (uint unI = 0; unI < m_ashFallOffGraphArray.Length; unI++)
                {
                    m_ashFallOffGraphArray[unI] = (short)(m_Relief3DData.usFallOffArraySize - 1 - unI);
                }
                Marshal.Copy(m_ashFallOffGraphArray, 0, m_Relief3DData.pusFallOffArray, m_Relief3DData.usFallOffArraySize);
            }
            else if (m_Relief3DData.eFallOffMode == CAMInterOpLib._EFallOffMode.FallOffMode_Round)
            {
                // Quarter-circle curve. With N = 256 and index 128: v = 127/255 ≈ 0.498 and sqrt(1
                // - v²) ≈ 0.867, so 255 - 0.867 × 255 ≈ 33.9. Adding 0.5 and truncating gives 34.
                // Index 0 gives 255 and the last index gives 0.
                for (uint unI = 0; unI < m_ashFallOffGraphArray.Length; unI++)
                {
                    double dbVal = (m_Relief3DData.usFallOffArraySize - 1.0 - unI) / (m_Relief3DData.usFallOffArraySize - 1.0);
                    double dbX2Y2Val = Math.Sqrt(1 - dbVal * dbVal);
                    double dbDistVal = m_Relief3DData.usFallOffArraySize - 1.0 - dbX2Y2Val * (m_Relief3DData.usFallOffArraySize - 1.0);

                    m_ashFallOffGraphArray[unI] = (short)(dbDistVal + 0.5);
                }
                Marshal.Copy(m_ashFallOffGraphArray, 0, m_Relief3DData.pusFallOffArray, m_Relief3DData.usFallOffArraySize);
            }

            // Both managed lists get the same values, so right after conversion they compare equal
            // and the FallOffGraphData assignment below writes nothing back. For gravure they hold
            // 255 minus the stored value, so a stored 200 appears as 55.
            for (uint unI = 0; unI < m_ashFallOffGraphArray.Length; unI++)
            {
                if (m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure)
                {
                    m_dbFallOffGraphArray.Add(255 - m_ashFallOffGraphArray[unI]);
                    m_dbFallOffGraphArrayForCtrl.Add(255 - m_ashFallOffGraphArray[unI]);
                }
                else
                {
                    m_dbFallOffGraphArray.Add(m_ashFallOffGraphArray[unI]);
                    m_dbFallOffGraphArrayForCtrl.Add(m_ashFallOffGraphArray[unI]);
                }
            }
            // Spline points are read only in Curve mode and only when a point count is set. Each
            // point is two shorts, x then y, and in gravure only y is inverted.
            if (m_Relief3DData.usNrOfSplinePointsForGravure > 0 && m_Relief3DData.eFallOffMode == CAMInterOpLib._EFallOffMode.FallOffMode_Curve)
            {
                short[] ashSplinePoints = new short[m_Relief3DData.usNrOfSplinePointsForGravure * 2];
                System.Runtime.InteropServices.Marshal.Copy(m_Relief3DData.pusSplinePointsForGravure, ashSplinePoints, 0, ashSplinePoints.Length);
                for (uint unI = 0; unI < ashSplinePoints.Length; unI++)
                {
                    if (m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure)
                    {
                        if (unI % 2 == 0)
                        {
                            m_dbFallOffGraphArraySpline.Add(ashSplinePoints[unI]);
                            m_dbFallOffGraphArraySplineForCtrl.Add(ashSplinePoints[unI]);
                        }
                        else
                        {
                            m_dbFallOffGraphArraySpline.Add(255 - ashSplinePoints[unI]);
                            m_dbFallOffGraphArraySplineForCtrl.Add(255 - ashSplinePoints[unI]);
                        }
                    }
                    else
                    {
                        m_dbFallOffGraphArraySpline.Add(ashSplinePoints[unI]);
                        m_dbFallOffGraphArraySplineForCtrl.Add(ashSplinePoints[unI]);
                    }
                }
            }

            // The chart entry receives the control lists by reference, along with the current
            // FallOffGraphMode.
            ObservableCollection<ChartRequestInfo> temporaryGraph = new ObservableCollection<ChartRequestInfo>();

            temporaryGraph.Add(new ChartRequestInfo(Brushes.Blue, 1, 1, m_dbFallOffGraphArrayForCtrl, EGraphLineType.GraphLineType_Polyline,
                "", m_EngravableObjectViewRecord.GetOutputParameter.PrintingMethod == (int)CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure ? EGraphInputMode.GraphInputMode_AllAllowed : EGraphInputMode.GraphInputMode_AllAllowed,
                FallOffGraphMode, m_dbFallOffGraphArraySplineForCtrl));

            // Assigning through the property, not the field, raises FallOffGraphData and runs the
            // comparison and multi-selection logic in its setter.
            FallOffGraphData = temporaryGraph;
        }

        /// <summary>
        /// Rebuilds the chart only in the two dot-generating pre-processing modes; in other modes
        /// it does nothing.
        /// </summary>
        public void UpdateGraph()
        {
            if (m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_DotGenerate || m_EngravableObjectViewRecord.GetOutputParameter.ProductionPreProcessing == (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)
            {
                ConvertGraph();
            }
        }

        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, the usual guard against the last subscriber
        /// detaching between the null check and the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        /// <summary>
        /// The Conditional attribute removes calls to this method from builds without the DEBUG
        /// symbol. A name is invalid when TypeDescriptor finds no property of that name on this
        /// instance, and the method throws only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// Has a private setter and so stays at its default of false unless set inside this class.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion
        #endregion

        #region private variables
        private EngravableObjectViewRecord m_EngravableObjectViewRecord;
        /// <summary>
        /// The parameter record. Its pointer members reference the unmanaged fall-off array of
        /// usFallOffArraySize shorts and the spline memory of two shorts per point.
        /// </summary>
        private CAMInterOpLib._SimpleRelief3DParameterStruct m_Relief3DData;
        /// <summary>
        /// Cleared around the conversions in the constructor and SetParameter; while it is false,
        /// the FallOffGraphData setter skips both callbacks.
        /// </summary>
        private bool m_boUpdateOfGraphChangingAllowed = true;
        /// <summary>
        /// Committed spline values in displayed form, compared with the control copy in the next
        /// field to tell whether the chart was edited.
        /// </summary>
        private ObservableCollection<double> m_dbFallOffGraphArraySpline = new ObservableCollection<double>();
        /// <summary>
        /// Spline values handed to the chart entry by reference, as flat x, y pairs in displayed
        /// form.
        /// </summary>
        private ObservableCollection<double> m_dbFallOffGraphArraySplineForCtrl = new ObservableCollection<double>();
        /// <summary>
        /// Curve values handed to the chart entry by reference; for gravure they hold 255 minus the
        /// stored value.
        /// </summary>
        private ObservableCollection<double> m_dbFallOffGraphArrayForCtrl = new ObservableCollection<double>();
        /// <summary>
        /// Committed copy of the last converted or written curve, in the same displayed form as the
        /// control list.
        /// </summary>
        private ObservableCollection<double> m_dbFallOffGraphArray = new ObservableCollection<double>();
        /// <summary>
        /// Chart collection returned by FallOffGraphData; ConvertGraph replaces it each time with a
        /// new one-entry collection.
        /// </summary>
        private ObservableCollection<ChartRequestInfo> m_FallOffGraph = new ObservableCollection<ChartRequestInfo>();
        /// <summary>
        /// Stored-form copy of the unmanaged fall-off array, sized to usFallOffArraySize.
        /// </summary>
        private short[] m_ashFallOffGraphArray;
        /// <summary>
        /// Graph mode passed to the chart. The FallOffGraphData setter also takes it from the first
        /// entry of an assigned collection.
        /// </summary>
        private CAMInterOpLib._ERasterGraphMode m_eFallOffGraphMode = CAMInterOpLib._ERasterGraphMode.RasterGraphMode_Normal;
        private BasicCLRLib.RelayCommand m_EditUndercutSettingsCommand;

        Relief3DParameterChangedCB m_Relief3DParameterChangedCB;

        UpdateCanvasObjectCB m_UpdateCanvasObjectCB;
        #endregion
    }
}
