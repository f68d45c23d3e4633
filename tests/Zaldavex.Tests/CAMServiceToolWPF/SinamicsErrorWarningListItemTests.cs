using LORVEVIK.CAMServiceToolWPF;
using Xunit;

namespace Zaldavex.Tests.CAMServiceToolWPF
{
	// The Sinamics error and warning list of the drive pages shows when each entry came: days, then
	// hours:minutes:seconds.milliseconds of the day.
	public class SinamicsErrorWarningListItemTests
	{
		[Fact]
		public void TimeShowsThreeDigitMilliseconds()
		{
			Assert.Equal("002:01:02:03.005", new SinamicsErrorWarningListItem(2, 3723005, "x").DateTimeString);
		}
	}
}
