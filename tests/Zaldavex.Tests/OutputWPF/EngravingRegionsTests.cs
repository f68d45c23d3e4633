using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The output module of the host, recording the region calls it gets.
    /// </summary>
    public class RegionRecordingModule : DispatchProxy
    {
        public List<string> Calls = new List<string>();
        public List<_CCanvasRegion> Regions = new List<_CCanvasRegion>();

        protected override object Invoke(MethodInfo u_Method, object[] u_Args)
        {
            Calls.Add(u_Method.Name);
            if (u_Method.Name == "RemoveAllRegions")
                Regions.Clear();
            else if (u_Method.Name == "AddRegion")
                Regions.Add((_CCanvasRegion)u_Args[0]);
            return null;
        }
    }

    public class EngravingRegionsTests
    {
        // Job: engraving regions (EngravingRegionsDlg through EngravingRegionsVM): a region added,
        // changed and removed; the output module holds exactly the listed regions each time.
        [Fact]
        public void Region_AddedChangedAndRemoved_ReachesOutputModule()
        {
            ICAMOutputModule module = DispatchProxy.Create<ICAMOutputModule, RegionRecordingModule>();
            RegionRecordingModule recorder = (RegionRecordingModule)(object)module;
            EngravingRegionList list = new EngravingRegionList(module, new EngravingRegionItem[0]);

            EngravingRegionItem region = new EngravingRegionItem { StartX = 10, StartY = 5, Width = 200, Height = 80 };
            list.Add(region);
            Assert.Single(list.Regions);
            Assert.Equal(200.0, recorder.Regions.Single().dbWidth);

            EngravingRegionItem changed = new EngravingRegionItem(list.Regions[0]) { Width = 150, SnappingMode = _ESnapCanvas.SnapCanvas_Center };
            list.Modify(list.Regions[0], changed);
            Assert.Equal(150.0, recorder.Regions.Single().dbWidth);
            Assert.Equal(_ESnapCanvas.SnapCanvas_Center, recorder.Regions.Single().eSnapMode);
            Assert.Equal(10.0, recorder.Regions.Single().dbStartX);

            list.Remove(new List<EngravingRegionItem> { list.Regions[0] });
            Assert.Empty(list.Regions);
            Assert.Empty(recorder.Regions);
            Assert.Equal("RemoveAllRegions", recorder.Calls.Last());
        }
    }
}
