using LORVEVIK.CAMServiceToolWPF;
using Xunit;

namespace Zaldavex.Tests.CAMServiceToolWPF
{
	// The time of a Sinamics error or warning: days, then hours:minutes:seconds.milliseconds of the day.
	public class SinamicsErrorWarningListItemTests
	{
		[Fact]
		public void TimeShowsThreeDigitMilliseconds()
		{
			Assert.Equal("002:01:02:03.005", new SinamicsErrorWarningListItem(2, 3723005, "x").DateTimeString);
		}
	}
}
