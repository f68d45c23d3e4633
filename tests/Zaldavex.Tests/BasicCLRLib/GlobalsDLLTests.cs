using GALDEVIO.Zaldavex.BasicCLRLib;
using Xunit;

namespace Zaldavex.Tests.BasicCLRLib
{
	// AutoReset puts a variable back to its reset value when the using block that guards it ends.
	public class GlobalsDLLTests
	{
		[Fact]
		public void AutoReset_ResetsTheCallersVariableOnDispose_OnlyOnce()
		{
			bool boBusy = true;
			AutoReset<bool> Guard = new AutoReset<bool>(v => boBusy = v, false);
			using (Guard)
			{
				Assert.True(boBusy);
			}
			Assert.False(boBusy);

			// A second dispose does not reset again.
			boBusy = true;
			Guard.Dispose();
			Assert.True(boBusy);
		}
	}
}
