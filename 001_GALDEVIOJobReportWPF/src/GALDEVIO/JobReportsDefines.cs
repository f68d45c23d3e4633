/*
 * Enumerations shared by the job report WPF code: page and sub-page indices, field types, reset
 * flags, length units, job outcomes, time buckets and statistic kinds. Several values are defined
 * from other enums, so their numbers stay in step.
 */
using System;

namespace GALDEVIO
{
	namespace JobReportWPF
	{
		namespace JobReportsDefines
		{
			public enum EMainPageHelper : int
			{
				MainPage_Report = 0,
				MainPage_Statistics = 1,
			};

			public enum EDbFieldType : int
			{
				FieldType_Int = 0,
				FieldType_Text = 1,
			}

			public enum EJobSubPage : int
			{
				SubPage_NotDefined = -1,
				SubPage_Reports = (int)EMainPageHelper.MainPage_Report,
				SubPage_Statistics = (int)EMainPageHelper.MainPage_Statistics,
				/// <summary>
				/// Evaluates to 2, one past the last main page index.
				/// </summary>
				SubPage_LastMainMenuIndex = SubPage_Statistics + 1,

				SubPage_FirstReportsSubIndex = 10,
				SubPage_Search = SubPage_FirstReportsSubIndex,
				/// <summary>
				/// Implicitly 11, and ObjectDetails follows as 12.
				/// </summary>
				SubPage_ViewDetails,
				SubPage_ObjectDetails,

				SubPage_FirstStatisticSubIndex = 20,
				SubPage_Criteria = SubPage_FirstStatisticSubIndex,
				SubPage_Visualize,
			}

			[Flags]
			public enum EReset : uint
			{
				/// <summary>
				/// Sets every bit, so it includes Directories and any other flag.
				/// </summary>
				All = 0xffffffff,

				Directories = 0x0010,
			}
			public enum EGeneralLengthUnit : uint
			{
				UnitMode_Metric = 0,	// Default
				UnitMode_Inch,
			}

			public enum EJobReportStatus : int 
			{
				Started = -1,
				Failed = 0,
				Succeeded,
				Cancelled,
				Aborted,
				/// <summary>
				/// Equals 4, the number of statuses from Failed upward.
				/// </summary>
				Last,
			};

			public enum ETimeGranularity
			{
				Day = 0,
				WeekDay,
				Week,
				Month,
				Quarter,
				Year,
				Last,
			};

			public enum EJobStaticicType : int
			{
				None = -1,
				Failed = (int)EJobReportStatus.Failed,
				Succeeded = (int)EJobReportStatus.Succeeded,
				/// <summary>
				/// Implicit numbering gives 2 and 3, which matches EJobReportStatus for Cancelled
				/// and Aborted. Started becomes 4, unlike the -1 it has in EJobReportStatus.
				/// </summary>
				Cancelled,
				Aborted,
				Started,
				JobStatus,
				Length,
				Cicumference,
				Mesh,
				Last
			}
		}
	}
}
