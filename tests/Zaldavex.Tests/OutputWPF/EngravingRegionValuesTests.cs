using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    public class EngravingRegionValuesTests
    {
        // A region entered in ModifyEngravingRegionsDlg (EngravingRegionsVM.DoAdd/DoModify) is
        // listed with the values entered, in the order a region file holds them; the dialog edits
        // a copy, so the listed region changes only when the change is applied.
        [Fact]
        public void Region_AddedWithItsValues_ChangedOnlyWhenApplied()
        {
            EngravingRegionList list = new EngravingRegionList(new CAMHost.HostOutputModule(), new EngravingRegionItem[0]);
            list.Add(new EngravingRegionItem { StartX = 10, StartY = 5, Width = 200, Height = 80, SnappingMode = _ESnapCanvas.SnapCanvas_Center, DisplaySnapX = 100 });
            Assert.Equal(new double[] { 10, 5, 200, 80, (double)_ESnapCanvas.SnapCanvas_Center, 100, 0 }, list.Regions[0].GetValues());

            EngravingRegionItem edited = new EngravingRegionItem(list.Regions[0]) { Width = 150 };
            Assert.Equal(200.0, list.Regions[0].Width);

            list.Modify(list.Regions[0], edited);
            Assert.Equal(150.0, list.Regions[0].Width);
            Assert.Equal(10.0, list.Regions[0].StartX);
        }
    }
}
