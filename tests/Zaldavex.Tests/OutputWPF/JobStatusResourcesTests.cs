using GALDEVIO.Zaldavex.OutputWPF.Resources;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// OutputWPF's texts: the Designer classes read the embedded .resx under the base
    /// names their ResourceManagers ask for (SPA.Zaldavex.OutputWPF.Resources.Strings, ...).
    /// </summary>
    public class JobStatusResourcesTests
    {
        // The question OutputWPFDlg asks before closing while objects are loaded
        // (Window_Closing reads Strings.IDS_ABORTOUTPUT / IDS_ABORTINFO).
        [Fact]
        public void CloseQuestionTexts_AreFoundUnderTheDesignerBaseName()
        {
            Assert.Equal("The Job Output to the device has been aborted", Strings.IDS_ABORTOUTPUT);
            Assert.False(string.IsNullOrEmpty(Strings.IDS_ABORTINFO));
        }
    }
}
