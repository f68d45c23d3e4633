// The output module's part of the arrangement (stand-in, see HostOutputModule.cs): opening files into
// the arranger, moving objects, the objects placed in the engraving area, the engraving regions (kept
// here and handed to the arranger view model as positioning areas), the data-set checks, job options
// and saving the job (the Save page's file types: complete job, archive, template, smart template).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule
    {
        /// <summary>The arranger of the job this output module outputs.</summary>
        public HostArranger Arranger { get; set; } = new HostArranger();

        /// <summary>The filter the other file dialogs get, entries "text|*.ext;*.ext" separated by '#'.</summary>
        public string FileSelectFilter { get; set; } = "All files (*.*)|*.*";
        /// <summary>
        /// The Save page's filter (FileSelectFilter_OnlyJobSave), in the order of its save modes: complete
        /// job, archive, template, smart template (the wizard lists *.job files as smart templates).
        /// </summary>
        public string JobSaveFilter { get; set; } = "Engraving jobs (*.ejb)|*.ejb#Archived jobs (*.cjb)|*.cjb#Job templates (*.ejt)|*.ejt#Smart templates (*.job)|*.job";
        public _EPDFLicenseMode PDFLicenseMode { get; set; } = _EPDFLicenseMode.PDFLicenseMode_NoPDF;

        /// <summary>Arranger indices of the objects placed in the engraving area.</summary>
        public HashSet<int> ObjectsInArea { get; } = new HashSet<int>();
        public List<_CCanvasRegion> Regions { get; } = new List<_CCanvasRegion>();
        public int CanvasAreaChanges { get; private set; }

        /// <summary>Warnings of the whole job that the check after loading reports.</summary>
        public List<_SimpleObjectInconsistenceInfo> JobWarnings { get; } = new List<_SimpleObjectInconsistenceInfo>();

        public bool TestOutput { get; set; }
        public bool TestOutputAllowed { get; set; }
        public bool InflatePrintform { get; set; }
        public _EBlowUpMode InflateMode { get; set; }
        public bool OutputPassesAllowed { get; set; }
        public int NrOfOutputs { get; set; } = 1;
        public bool MultiLayerOutput { get; set; }
        public int MultiLayerBeginAt { get; set; }

        public int SaveAllFilesInViewCalls { get; private set; }
        public string OutputPreviewRequest { get; private set; }

        #region files
        /// <summary>Each file of the '|'-separated list becomes an object of the arranger.</summary>
        public void OpenSelectedFiles(string u_bstrSelectedFiles, sbyte u_boInverted, _ERotateMode u_eRotated, int inPDFPage, sbyte[] u_pboSeparationsToOpen, double u_dbPDFFlattenRes, IArrangerInconsistencyCB u_pArrangerInconsistencyCB, out sbyte u_boLoadingAborted)
        {
            foreach (string strFile in (u_bstrSelectedFiles ?? string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string strExt = Path.GetExtension(strFile).ToLowerInvariant();
                _EEngravableObjectType eType = strExt == ".pdf" ? _EEngravableObjectType.EngravableObjectType_PDF
                    : (strExt == ".tif" || strExt == ".tiff") ? _EEngravableObjectType.EngravableObjectType_TIFF
                    : _EEngravableObjectType.EngravableObjectType_Pattern;
                uint uiNr = Arranger.AddObject(eType, strFile, -1, -1, -1, -1, -1);
                Arranger.Objects[(int)uiNr].Invert = u_boInverted;
                Arranger.Objects[(int)uiNr].Rotate = u_eRotated;
            }
            u_boLoadingAborted = 0;
        }

        /// <summary>A file is valid when it exists; it has screens when separations are known for it.</summary>
        public void IsJobFileValid(string u_bstrFileName, out sbyte u_pboValidFileName, out sbyte u_pboHasScreens, out sbyte u_pboHasAlphaMask)
        {
            u_pboValidFileName = Convert.ToSByte(File.Exists(u_bstrFileName));
            u_pboHasScreens = Convert.ToSByte(Arranger.GetSeparations(u_bstrFileName).Count > 0);
            u_pboHasAlphaMask = 0;
        }

        public void GetSeparationPropertiesOfPattern(string u_bstrName, ushort u_usPackageNr, int u_inPDFPageNr, out ushort u_pusNrOfScreens, out uint[] u_ppScreenNrs, out uint[] u_ppNrOfShades, out uint[] u_ppModelNrs, out uint[] u_ppPrintSequenceNrs, out string[] u_ppScreenNames, out uint[] u_ppBaseColors)
        {
            List<HostSeparation> separations = Arranger.GetSeparations(u_bstrName);
            u_pusNrOfScreens = (ushort)separations.Count;
            HostArranger.SeparationArrays(separations, out u_ppScreenNrs, out u_ppNrOfShades, out u_ppModelNrs, out u_ppPrintSequenceNrs, out u_ppScreenNames, out u_ppBaseColors);
        }

        public void GetFileSelectFilter(_EFileSelectFilter u_eFilterMode, out string u_pbstrFilterString, out _EPDFLicenseMode u_pePDFLicMode)
        {
            u_pbstrFilterString = u_eFilterMode == _EFileSelectFilter.FileSelectFilter_OnlyJobSave ? JobSaveFilter : FileSelectFilter;
            u_pePDFLicMode = PDFLicenseMode;
        }

        /// <summary>The stand-in's pattern files are not changed in the view: nothing to write.</summary>
        public void SaveAllFilesInView(sbyte u_boSaveBackupArrangerInfo)
        {
            SaveAllFilesInViewCalls++;
        }

        /// <summary>The arrangement is written to u_bstrJobPath; an existing file only with u_boOverwrite.</summary>
        public void SaveJob(string u_bstrJobPath, ref string u_pbstrSavedJobPath, sbyte u_boCreateCompleteJob, sbyte u_boEmbedFonts, _EEngravingJobSaveMode u_eSaveMode, sbyte u_boOverwrite)
        {
            if (File.Exists(u_bstrJobPath) && u_boOverwrite == 0)
            {
                u_pbstrSavedJobPath = string.Empty;
                return;
            }
            Arranger.WriteJob(u_bstrJobPath);
            u_pbstrSavedJobPath = u_bstrJobPath;
        }
        #endregion

        #region objects in the engraving area
        /// <summary>
        /// The object gets the wanted position and size; a locked width or height stays as it is.
        /// </summary>
        public void MoveObjectTo(int u_inObjNr, double u_dbObjectStartX, double u_dbObjectStartY, double u_dbObjectWidth, double u_dbObjectHeight, sbyte u_boObjectWidthLocked, sbyte u_boObjectHeightLocked, sbyte u_boApprovedEngravingPosition, double u_dbBorderSizeX, double u_dbBorderSizeY, sbyte u_boForcePosition, sbyte u_boAutoDock, sbyte u_boShowWarnings, sbyte u_boCancelAllowed, out double u_pdbNewObjectStartX, out double u_pdbNewObjectStartY, out double u_pdbNewObjectWidth, out double u_pdbNewObjectHeight, out _EObjectPlacement u_pePossibleObjectPlacement)
        {
            HostArrangerObject obj = Arranger.Objects[u_inObjNr];
            obj.Output.dbStartX = u_dbObjectStartX;
            obj.Output.dbStartY = u_dbObjectStartY;
            if (u_boObjectWidthLocked == 0)
            {
                obj.Output.dbWidth = u_dbObjectWidth;
            }
            if (u_boObjectHeightLocked == 0)
            {
                obj.Output.dbHeight = u_dbObjectHeight;
            }
            u_pdbNewObjectStartX = obj.Output.dbStartX;
            u_pdbNewObjectStartY = obj.Output.dbStartY;
            u_pdbNewObjectWidth = obj.Output.dbWidth;
            u_pdbNewObjectHeight = obj.Output.dbHeight;
            u_pePossibleObjectPlacement = (obj.Output.dbWidth == u_dbObjectWidth && obj.Output.dbHeight == u_dbObjectHeight)
                ? _EObjectPlacement.ObjectPlacement_WantedPositionWantedSize : _EObjectPlacement.ObjectPlacement_WantedPositionOtherSize;
        }

        public void AddObjectToArea(int u_inObjNr, double u_dbBorderSizeX, double u_dbBorderSizeY)
        {
            ObjectsInArea.Add(u_inObjNr);
        }

        public void RemoveObjectFromArea(int u_inObjNr, double u_dbBorderSizeX, double u_dbBorderSizeY)
        {
            ObjectsInArea.Remove(u_inObjNr);
        }

        public void RemoveAllObjectsFromArea()
        {
            ObjectsInArea.Clear();
        }

        /// <summary>
        /// Without regions the object may stay where it is; otherwise it is moved into the region that
        /// holds its start (or the first one), as far as it fits.
        /// </summary>
        public void CheckObjectInsideAreas(int u_inObjNr, double u_dbCheckPosX, double u_dbCheckWidth, double u_dbCheckPosY, double u_dbCheckHeight, out double u_pdbFreePosX, out double u_pdbAvailableWidth, out double u_pdbFreePosY, out double u_pdbAvailableHeight, double u_dbBorderSizeX, double u_dbBorderSizeY, sbyte u_boApprovedEngravingPosition, IArrangerPreviewCB u_pICallback)
        {
            u_pdbFreePosX = u_dbCheckPosX;
            u_pdbFreePosY = u_dbCheckPosY;
            u_pdbAvailableWidth = u_dbCheckWidth;
            u_pdbAvailableHeight = u_dbCheckHeight;
            if (Regions.Count == 0)
            {
                return;
            }
            _CCanvasRegion region = Regions.FirstOrDefault(r => u_dbCheckPosX >= r.dbStartX && u_dbCheckPosX < r.dbStartX + r.dbWidth
                && u_dbCheckPosY >= r.dbStartY && u_dbCheckPosY < r.dbStartY + r.dbHeight);
            if (region.dbWidth == 0)
            {
                region = Regions[0];
            }
            u_pdbAvailableWidth = region.dbWidth;
            u_pdbAvailableHeight = region.dbHeight;
            u_pdbFreePosX = Math.Max(region.dbStartX, Math.Min(u_dbCheckPosX, region.dbStartX + region.dbWidth - u_dbCheckWidth));
            u_pdbFreePosY = Math.Max(region.dbStartY, Math.Min(u_dbCheckPosY, region.dbStartY + region.dbHeight - u_dbCheckHeight));
        }

        public void CanvasAreaChanged()
        {
            CanvasAreaChanges++;
        }

        public void AbortOutputPreviewThread()
        {
            OutputPreviewRequest = null;
        }
        #endregion

        #region engraving regions
        /// <summary>A region is kept and handed to the arranger view model as a positioning area.</summary>
        public void AddRegion(ref _CCanvasRegion u_pRegions)
        {
            Regions.Add(u_pRegions);
            ArrangerVM?.AddPositioningArea(ref u_pRegions);
        }

        public void RemoveAllRegions()
        {
            Regions.Clear();
            ArrangerVM?.RemoveAllPositioningAreas();
        }

        /// <summary>Region file: one region a line, its values separated by ';'.</summary>
        public void SaveRegions(string u_bstrFileName, uint u_uiNrOfEntries, uint u_uiSizeOfOneEntry, double[] u_pRegions)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < u_uiNrOfEntries; ++i)
            {
                lines.Add(string.Join(";", u_pRegions.Skip(i * (int)u_uiSizeOfOneEntry).Take((int)u_uiSizeOfOneEntry).Select(db => db.ToString("R", CultureInfo.InvariantCulture))));
            }
            File.WriteAllLines(u_bstrFileName, lines);
        }

        /// <summary>The regions of the file (StartX, StartY, Width, Height, SnapMode, SnapX, SnapY) replace the kept ones.</summary>
        public void LoadRegions(string u_bstrFileName)
        {
            RemoveAllRegions();
            foreach (string strLine in File.ReadAllLines(u_bstrFileName).Where(line => line.Trim().Length > 0))
            {
                double[] adbValues = strLine.Split(';').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                _CCanvasRegion region = new _CCanvasRegion();
                region.dbStartX = adbValues[0];
                region.dbStartY = adbValues[1];
                region.dbWidth = adbValues[2];
                region.dbHeight = adbValues[3];
                region.eSnapMode = (_ESnapCanvas)(int)adbValues[4];
                region.dbSnapX = adbValues[5];
                region.dbSnapY = adbValues[6];
                AddRegion(ref region);
            }
        }
        #endregion

        #region data-set checks
        /// <summary>The object's warnings are reported; its data set is set when it names a customer and calibration.</summary>
        public void CheckForDataInconsistenciesDuringLoading(uint u_uiArrangerIdx, IArrangerInconsistencyCB u_pArrangerInconsistencyCB, out _EDataSetState u_peState)
        {
            HostArrangerObject obj = Arranger.Objects[(int)u_uiArrangerIdx];
            foreach (_SimpleObjectInconsistenceInfo info in obj.Warnings)
            {
                u_pArrangerInconsistencyCB?.AddWarningToObjectList(u_uiArrangerIdx, info);
            }
            u_peState = (string.IsNullOrEmpty(obj.Customer) || string.IsNullOrEmpty(obj.Calibration)) ? _EDataSetState.DataSetState_NotSet : _EDataSetState.DataSetState_Synchron;
        }

        public void CheckForDataInconsistenciesAfterLoading(double u_dbJobStartX, double u_dbJobWidthTotal, double u_dbBorderSizeX, double u_dbBorderSizeY, IArrangerInconsistencyCB u_pArrangerInconsistencyCB)
        {
            foreach (_SimpleObjectInconsistenceInfo info in JobWarnings)
            {
                u_pArrangerInconsistencyCB?.AddWarningToList(info);
            }
        }

        /// <summary>The parameters a separation gets by default: those of its object.</summary>
        public void GetOutputStructOfSeparation(uint u_uiArrangerIdx, ushort u_usScreenNr, out string u_pbstrCustomer, out string u_pbstrCalibration, out _SimpleOutputParameterStruct u_pOutputParam, out _SimpleRasterParameterStruct u_pRasterParam, out _SimpleRelief3DParameterStruct u_pRelief3DParam)
        {
            HostArrangerObject obj = Arranger.Objects[(int)u_uiArrangerIdx];
            u_pbstrCustomer = obj.Customer;
            u_pbstrCalibration = obj.Calibration;
            u_pOutputParam = obj.Output;
            u_pRasterParam = obj.Raster;
            u_pRelief3DParam = obj.Relief3D;
        }

        /// <summary>Width and height of the arrangement (the extent of its objects).</summary>
        public void GetCurrentJobSize(out double u_pdbWidth, out double u_pdbHeight)
        {
            u_pdbWidth = Arranger.Objects.Count == 0 ? 0 : Arranger.Objects.Max(o => o.Output.dbStartX + o.Output.dbWidth);
            u_pdbHeight = Arranger.Objects.Count == 0 ? 0 : Arranger.Objects.Max(o => o.Output.dbStartY + o.Output.dbHeight);
        }
        #endregion

        #region job options
        public void GetOptionsTestOutput(out sbyte u_pboTestOutput, out sbyte u_pboTestOutputAllowed)
        {
            u_pboTestOutput = Convert.ToSByte(TestOutput);
            u_pboTestOutputAllowed = Convert.ToSByte(TestOutputAllowed);
        }

        public void SetOptionsTestOutput(sbyte u_boTestOutput)
        {
            TestOutput = u_boTestOutput != 0;
        }

        public void GetOptionsInflatePrintform(out sbyte u_pboInflate, out _EBlowUpMode u_peInflateMode)
        {
            u_pboInflate = Convert.ToSByte(InflatePrintform);
            u_peInflateMode = InflateMode;
        }

        public void SetOptionsInflatePrintform(sbyte u_boInflate)
        {
            InflatePrintform = u_boInflate != 0;
        }

        public void GetOptionsNrOfOutputs(out sbyte u_pboOutputPassesAllowed, out int u_pinNrOfOutputs, out sbyte u_pboMultiLayerOutput, out int u_pinMultiLayerBeginAt)
        {
            u_pboOutputPassesAllowed = Convert.ToSByte(OutputPassesAllowed);
            u_pinNrOfOutputs = NrOfOutputs;
            u_pboMultiLayerOutput = Convert.ToSByte(MultiLayerOutput);
            u_pinMultiLayerBeginAt = MultiLayerBeginAt;
        }

        public void SetOptionsNrOfOutputs(int u_inNrOfOutputs, sbyte u_boMultiLayerOutput, int u_inMultiLayerBeginAt)
        {
            NrOfOutputs = u_inNrOfOutputs;
            MultiLayerOutput = u_boMultiLayerOutput != 0;
            MultiLayerBeginAt = u_inMultiLayerBeginAt;
        }
        #endregion
    }
}
