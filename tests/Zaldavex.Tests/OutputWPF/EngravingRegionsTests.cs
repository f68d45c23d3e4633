/*
 * Checks that EngravingRegionList keeps the output module's regions in step with its own list:
 * after each add, modify and remove, the test asserts on both the listed items and the module's
 * region entries (dbWidth, eSnapMode, dbStartX).
 */
using System.Collections.Generic;
using System.Linq;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    public class EngravingRegionsTests
    {
        // Engraving regions (EngravingRegionsDlg through EngravingRegionsVM): a region added,
        // changed and removed; the host's output module (CAMHost stand-in) holds exactly the listed
        // regions each time.
        [Fact]
        public void Region_AddedChangedAndRemoved_ReachesOutputModule()
        {
            HostOutputModule module = new HostOutputModule();
            EngravingRegionList list = new EngravingRegionList(module, new EngravingRegionItem[0]);

            EngravingRegionItem region = new EngravingRegionItem { StartX = 10, StartY = 5, Width = 200, Height = 80 };
            list.Add(region);
            Assert.Single(list.Regions);
            Assert.Equal(200.0, module.Regions.Single().dbWidth);

            // The copy starts from the listed region's values, so only Width and SnappingMode
            // differ; StartX 10 must still reach the module, as checked below.
            EngravingRegionItem changed = new EngravingRegionItem(list.Regions[0]) { Width = 150, SnappingMode = _ESnapCanvas.SnapCanvas_Center };
            list.Modify(list.Regions[0], changed);
            Assert.Equal(150.0, module.Regions.Single().dbWidth);
            Assert.Equal(_ESnapCanvas.SnapCanvas_Center, module.Regions.Single().eSnapMode);
            Assert.Equal(10.0, module.Regions.Single().dbStartX);

            // Remove takes a list of items; here it holds the single region.
            list.Remove(new List<EngravingRegionItem> { list.Regions[0] });
            Assert.Empty(list.Regions);
            Assert.Empty(module.Regions);
        }
    }
}
