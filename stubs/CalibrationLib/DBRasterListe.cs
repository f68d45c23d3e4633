// Stands in for the coclass DBRasterListe of the native calibration library (COM type library CalibrationLib;
// the interface IDBRasterListe is declared in InterOpLibs). There is no COM here, so `new DBRasterListe()`
// creates this managed class. It keeps the raster list of each device and screen in memory for the process;
// export writes the rasters of one device to a JSON file, import adds the rasters of such a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace CalibrationLib
{
	public class DBRasterListe : IDBRasterListe
	{
		/// <summary>
		/// One raster with every field the interface passes; two rasters are the same when all fields are.
		/// </summary>
		public class RasterEntry
		{
			public string DeviceName { get; set; }
			public string ScreenName { get; set; }
			public string ScreenMesh { get; set; }
			public double Angle { get; set; }
			public double LinesPerCM { get; set; }
			public double ResX { get; set; }
			public double ResY { get; set; }
			public double FormFactor { get; set; }
			public int Mode { get; set; }
			public int Correction { get; set; }
			public double XMLevel { get; set; }
			public _SimpleNoiseParameterStruct Noise { get; set; }
			public _SimpleJitterParameterStruct Jitter { get; set; }
			public uint Priority { get; set; }
			public int PrintingMethod { get; set; }
			public int FMDotShape { get; set; }
			public int FMDotDrop { get; set; }
			public double FMDotFreeSpace { get; set; }
			public int SmallDotOptimizeMode { get; set; }
			public double SmallDotOptimizeValuePercent { get; set; }

			public bool SameValues(RasterEntry u_other, bool u_boWithPriority)
			{
				return DeviceName == u_other.DeviceName && ScreenMesh == u_other.ScreenMesh && Angle == u_other.Angle
					&& LinesPerCM == u_other.LinesPerCM && ResX == u_other.ResX && ResY == u_other.ResY
					&& FormFactor == u_other.FormFactor && Mode == u_other.Mode && Correction == u_other.Correction
					&& XMLevel == u_other.XMLevel && Noise.Equals(u_other.Noise) && Jitter.Equals(u_other.Jitter)
					&& (!u_boWithPriority || Priority == u_other.Priority) && PrintingMethod == u_other.PrintingMethod
					&& FMDotShape == u_other.FMDotShape && FMDotDrop == u_other.FMDotDrop && FMDotFreeSpace == u_other.FMDotFreeSpace
					&& SmallDotOptimizeMode == u_other.SmallDotOptimizeMode && SmallDotOptimizeValuePercent == u_other.SmallDotOptimizeValuePercent;
			}
		}

		private static readonly List<RasterEntry> s_lstRasters = new List<RasterEntry>();
		private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		private static RasterEntry MakeEntry(string u_strDeviceName, string u_strScreenName, double u_dbAngle, double u_dbLinesPerCM, double u_dbResX, double u_dbResY, double u_dbFormFactor, int u_inMode, int u_inCorrection, string u_bstrScreenMesh, double u_dbXMLevel, _SimpleNoiseParameterStruct u_struct, _SimpleJitterParameterStruct u_JitterStruct, uint u_uiPriority, int u_inPrintingMethod, int u_eFMDotShape, int u_eFMDotDrop, double u_dbFMDotFreeSpace, int u_eSmallDotOptimizeMode, double u_dbSmallDotOptimizeValuePercent)
		{
			return new RasterEntry
			{
				DeviceName = u_strDeviceName, ScreenName = u_strScreenName, ScreenMesh = u_bstrScreenMesh, Angle = u_dbAngle,
				LinesPerCM = u_dbLinesPerCM, ResX = u_dbResX, ResY = u_dbResY, FormFactor = u_dbFormFactor, Mode = u_inMode,
				Correction = u_inCorrection, XMLevel = u_dbXMLevel, Noise = u_struct, Jitter = u_JitterStruct, Priority = u_uiPriority,
				PrintingMethod = u_inPrintingMethod, FMDotShape = u_eFMDotShape, FMDotDrop = u_eFMDotDrop, FMDotFreeSpace = u_dbFMDotFreeSpace,
				SmallDotOptimizeMode = u_eSmallDotOptimizeMode, SmallDotOptimizeValuePercent = u_dbSmallDotOptimizeValuePercent
			};
		}

		private static List<RasterEntry> RastersOf(string u_strDeviceName, string u_strScreenName)
		{
			return s_lstRasters.Where(r => r.DeviceName == u_strDeviceName && r.ScreenName == u_strScreenName).ToList();
		}

		public void GetNrOfRasters(string u_strDeviceName, string u_strScreenName, out uint u_puiNrOfRasters)
		{
			u_puiNrOfRasters = (uint)RastersOf(u_strDeviceName, u_strScreenName).Count;
		}

		public void GetRasterDetails(string u_strDeviceName, string u_strScreenName, uint u_uiRasterNr, out double u_pdbAngle, out double u_pdbLinesPerCM, out double u_pdbResX, out double u_pdbResY, out double u_pdbFormFactor, out int u_pinMode, out int u_pinCorrection, out string u_pstrScreenName, out string u_pstrDeviceName, out double u_pdbXMLevel, out _SimpleNoiseParameterStruct u_pStruct, out _SimpleJitterParameterStruct u_pJitterStruct, out uint u_inPrioity, out int u_pinPrintingMethod, out int u_peFMDotShape, out int u_peFMDotDrop, out double u_pdbFMDotFreeSpace, out int u_peSmallDotOptimizeMode, out double u_pdbSmallDotOptimizeValuePercent)
		{
			RasterEntry entry = RastersOf(u_strDeviceName, u_strScreenName)[(int)u_uiRasterNr];
			u_pdbAngle = entry.Angle; u_pdbLinesPerCM = entry.LinesPerCM; u_pdbResX = entry.ResX; u_pdbResY = entry.ResY;
			u_pdbFormFactor = entry.FormFactor; u_pinMode = entry.Mode; u_pinCorrection = entry.Correction;
			u_pstrScreenName = entry.ScreenMesh; u_pstrDeviceName = entry.DeviceName; u_pdbXMLevel = entry.XMLevel;
			u_pStruct = entry.Noise; u_pJitterStruct = entry.Jitter; u_inPrioity = entry.Priority; u_pinPrintingMethod = entry.PrintingMethod;
			u_peFMDotShape = entry.FMDotShape; u_peFMDotDrop = entry.FMDotDrop; u_pdbFMDotFreeSpace = entry.FMDotFreeSpace;
			u_peSmallDotOptimizeMode = entry.SmallDotOptimizeMode; u_pdbSmallDotOptimizeValuePercent = entry.SmallDotOptimizeValuePercent;
		}

		public void AddRasterDetails(string u_strDeviceName, string u_strScreenName, double u_dbAngle, double u_dbLinesPerCM, double u_dbResX, double u_dbResY, double u_dbFormFactor, int u_inMode, int u_inCorrection, string u_bstrScreenMesh, double u_dbXMLevel, _SimpleNoiseParameterStruct u_struct, _SimpleJitterParameterStruct u_JitterStruct, uint u_uiPriority, int u_inPrintingMethod, int u_eFMDotShape, int u_eFMDotDrop, double u_dbFMDotFreeSpace, int u_eSmallDotOptimizeMode, double u_dbSmallDotOptimizeValuePercent)
		{
			s_lstRasters.Add(MakeEntry(u_strDeviceName, u_strScreenName, u_dbAngle, u_dbLinesPerCM, u_dbResX, u_dbResY, u_dbFormFactor, u_inMode, u_inCorrection, u_bstrScreenMesh, u_dbXMLevel, u_struct, u_JitterStruct, u_uiPriority, u_inPrintingMethod, u_eFMDotShape, u_eFMDotDrop, u_dbFMDotFreeSpace, u_eSmallDotOptimizeMode, u_dbSmallDotOptimizeValuePercent));
		}

		public void ModifyRasterDetails(string u_strDeviceName, string u_strScreenName, double u_dbOldAngle, double u_dbOldLinesPerCM, double u_dbOldResX, double u_dbOldResY, double u_dbOldFormFactor, int u_inOldMode, int u_inOldCorrection, string u_bstrOldScreenMesh, double u_dbOldXMLevel, _SimpleNoiseParameterStruct u_OldStruct, _SimpleJitterParameterStruct u_OldJitterStruct, uint u_uiOldPriority, int u_inOldPrintingMethod, int u_eOldFMDotShape, int u_eOldFMDotDrop, double u_dbOldFMDotFreeSpace, int u_eOldSmallDotOptimizeMode, double u_dbOldSmallDotOptimizeValuePercent, double u_dbNewAngle, double u_dbNewLinesPerCM, double u_dbNewResX, double u_dbNewResY, double u_dbNewFormFactor, int u_inNewMode, int u_inNewCorrection, string u_bstrNewScreenMesh, double u_dbNewXMLevel, _SimpleNoiseParameterStruct u_NewStruct, _SimpleJitterParameterStruct u_NewJitterStruct, uint u_uiNewPriority, int u_inNewPrintingMethod, int u_eNewFMDotShape, int u_eNewFMDotDrop, double u_dbNewFMDotFreeSpace, int u_eNewSmallDotOptimizeMode, double u_dbNewSmallDotOptimizeValuePercent)
		{
			RasterEntry oldEntry = MakeEntry(u_strDeviceName, u_strScreenName, u_dbOldAngle, u_dbOldLinesPerCM, u_dbOldResX, u_dbOldResY, u_dbOldFormFactor, u_inOldMode, u_inOldCorrection, u_bstrOldScreenMesh, u_dbOldXMLevel, u_OldStruct, u_OldJitterStruct, u_uiOldPriority, u_inOldPrintingMethod, u_eOldFMDotShape, u_eOldFMDotDrop, u_dbOldFMDotFreeSpace, u_eOldSmallDotOptimizeMode, u_dbOldSmallDotOptimizeValuePercent);
			int index = s_lstRasters.FindIndex(r => r.ScreenName == u_strScreenName && r.SameValues(oldEntry, true));
			if (index >= 0)
			{
				s_lstRasters[index] = MakeEntry(u_strDeviceName, u_strScreenName, u_dbNewAngle, u_dbNewLinesPerCM, u_dbNewResX, u_dbNewResY, u_dbNewFormFactor, u_inNewMode, u_inNewCorrection, u_bstrNewScreenMesh, u_dbNewXMLevel, u_NewStruct, u_NewJitterStruct, u_uiNewPriority, u_inNewPrintingMethod, u_eNewFMDotShape, u_eNewFMDotDrop, u_dbNewFMDotFreeSpace, u_eNewSmallDotOptimizeMode, u_dbNewSmallDotOptimizeValuePercent);
			}
		}

		public void DeleteRasterDetails(string u_strDeviceName, string u_strScreenName, double u_dbAngle, double u_dbLinesPerCM, double u_dbResX, double u_dbResY, double u_dbFormFactor, int u_inMode, int u_inCorrection, string u_bstrScreenMesh, double u_dbXMLevel, _SimpleNoiseParameterStruct u_struct, _SimpleJitterParameterStruct u_JitterStruct, uint u_uiPriority, int u_inPrintingMethod, int u_eFMDotShape, int u_eFMDotDrop, double u_dbFMDotFreeSpace, int u_eSmallDotOptimizeMode, double u_dbSmallDotOptimizeValuePercent)
		{
			RasterEntry entry = MakeEntry(u_strDeviceName, u_strScreenName, u_dbAngle, u_dbLinesPerCM, u_dbResX, u_dbResY, u_dbFormFactor, u_inMode, u_inCorrection, u_bstrScreenMesh, u_dbXMLevel, u_struct, u_JitterStruct, u_uiPriority, u_inPrintingMethod, u_eFMDotShape, u_eFMDotDrop, u_dbFMDotFreeSpace, u_eSmallDotOptimizeMode, u_dbSmallDotOptimizeValuePercent);
			s_lstRasters.RemoveAll(r => r.ScreenName == u_strScreenName && r.SameValues(entry, true));
		}

		public void ExistRasterInList(string u_strDeviceName, string u_bstrScreenMesh, double u_dbAngle, double u_dbLinesPerCM, double u_dbResX, double u_dbResY, double u_dbFormFactor, int u_inMode, int u_inCorrection, double u_dbXMLevel, _SimpleNoiseParameterStruct u_struct, _SimpleJitterParameterStruct u_JitterStruct, uint u_uiPriority, sbyte u_boUsePriorityForCompair, int u_inPrintingMethod, int u_eFMDotShape, int u_eFMDotDrop, double u_dbFMDotFreeSpace, int u_eSmallDotOptimizeMode, double u_dbSmallDotOptimizeValuePercent, out sbyte u_pboExist)
		{
			RasterEntry entry = MakeEntry(u_strDeviceName, null, u_dbAngle, u_dbLinesPerCM, u_dbResX, u_dbResY, u_dbFormFactor, u_inMode, u_inCorrection, u_bstrScreenMesh, u_dbXMLevel, u_struct, u_JitterStruct, u_uiPriority, u_inPrintingMethod, u_eFMDotShape, u_eFMDotDrop, u_dbFMDotFreeSpace, u_eSmallDotOptimizeMode, u_dbSmallDotOptimizeValuePercent);
			u_pboExist = (sbyte)(s_lstRasters.Any(r => r.SameValues(entry, u_boUsePriorityForCompair != 0)) ? 1 : 0);
		}

		public void ExportRasterList(string u_strFileName, string u_bstrDeviceName)
		{
			File.WriteAllText(u_strFileName, JsonSerializer.Serialize(s_lstRasters.Where(r => r.DeviceName == u_bstrDeviceName).ToList(), s_jsonOptions));
		}

		public void ImportRasterList(string u_strFileName)
		{
			s_lstRasters.AddRange(JsonSerializer.Deserialize<List<RasterEntry>>(File.ReadAllText(u_strFileName), s_jsonOptions));
		}
	}
}
