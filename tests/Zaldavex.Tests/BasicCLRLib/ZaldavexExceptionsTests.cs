using System;
using GALDEVIO.Zaldavex.BasicCLRLib;
using Xunit;

namespace Zaldavex.Tests.BasicCLRLib
{
	// Every part reports errors as "SPA:<nr>;..." exceptions (CreateException) and reads the number back
	// (GetSPAException/IsSPAException) to pick the error text or to tolerate one error.
	public class ZaldavexExceptionsTests
	{
		[Fact]
		public void ErrorNumberRoundTripsThroughTheCallForms()
		{
			int inError;
			Exception Plain = ZaldavexExceptions.CreateException(4165, 0, 1);
			Assert.True(ZaldavexExceptions.GetSPAException(Plain, out inError));
			Assert.Equal(4165, inError);

			// JobReportsDbAccessor.OpenDb's display-error form gives the same missing-file error as ConvertDB's.
			Exception Display = ZaldavexExceptions.CreateException(ZaldavexExceptions.cinSPADisplayErrorBase,
				ZaldavexExceptions.cuiARIONERROR_BITREPORT_NOFIL, (uint)EExceptionType.MB_BUTTON_OK);
			ZaldavexExceptions.AddLangIndepStringToException(ref Display, "/data/JobReports.db");
			Assert.True(ZaldavexExceptions.IsSPAException(Display, 4165));
			Assert.Contains("LI:/data/JobReports.db;", Display.Message);

			// The module-first form (CDeviceInfo): module base plus reason.
			Assert.True(ZaldavexExceptions.GetSPAException(
				ZaldavexExceptions.CreateException(EArionErrorModule.Program, (int)ProgramExceptionReason.WrongDataType_1), out inError));
			Assert.Equal(6, inError);

			// A plain exception is not an SPA one until converted.
			Assert.False(ZaldavexExceptions.GetSPAException(new InvalidOperationException("x"), out inError));
			Assert.True(ZaldavexExceptions.IsSPAException(ZaldavexExceptions.ExceptionToSPAException(new System.IO.FileNotFoundException("f")), 4165));
		}
	}
}
