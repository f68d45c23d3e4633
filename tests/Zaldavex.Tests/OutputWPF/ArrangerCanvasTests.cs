using System;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;
using WpfRuntimeFact = Zaldavex.Tests.OutputWPF.ArrangerVMTests.WpfRuntimeFactAttribute;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// What the positioning control hands ArrangerVM: a dragged object, the output
    /// preview's selection and the rectangle of a text object to place, to the CAMHost stand-in.
    /// </summary>
    public class ArrangerCanvasTests
    {
        /// <summary>
        /// The rectangle the control hands over (System.Windows.Rect): the test project has no WPF
        /// reference, so it is made from WindowsBase at run time.
        /// </summary>
        internal static void SetSelectionRect(ArrangerVM u_ArrangerVM, double u_dbX, double u_dbY, double u_dbWidth, double u_dbHeight)
        {
            object rect = Activator.CreateInstance(Type.GetType("System.Windows.Rect, WindowsBase"), u_dbX, u_dbY, u_dbWidth, u_dbHeight);
            typeof(ArrangerVM).GetProperty("OutputPreviewSelectionRect").SetValue(u_ArrangerVM, rect);
        }

        // Dragging and resizing an object on the canvas: the place dropped (EngravableObjectChanged)
        // goes to the arranger's move; the host holds it and the object's record reads it back.
        [WpfRuntimeFact]
        public void DraggedObject_HostHoldsNewPlace()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            EngravableObjectViewRecord record = arrangerVM.EngrObjList[0];

            arrangerVM.EngravableObjectChanged = new ObjectChangedStruct(0, 120.0, record.Y, 60.0, record.Height);

            Assert.Equal(120.0, module.Arranger.Objects[0].Output.dbStartX);
            Assert.Equal(60.0, module.Arranger.Objects[0].Output.dbWidth);
            Assert.Equal(120.0, record.X);
            Assert.Equal(60.0, record.Width);
        }

        // Output preview: while it is on the canvas fetches; the object the selection began on,
        // then the rectangle drawn, make the host render that area at the preview's size, and the
        // rendered picture comes back as ArrangerVM's OutputPreview (through its dispatcher).
        [WpfRuntimeFact]
        public void PreviewSelection_HostRendersSelectedArea()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            arrangerVM.OutputPreviewActive = true;
            arrangerVM.OutputPreviewHeight = 64;
            Assert.True(arrangerVM.FetchingEnabled);

            arrangerVM.OutputPreviewSelObj = 0;
            SetSelectionRect(arrangerVM, 10.0, 5.0, 20.0, 20.0);
            Type priority = Type.GetType("System.Windows.Threading.DispatcherPriority, WindowsBase");
            ((dynamic)Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase").GetProperty("CurrentDispatcher").GetValue(null))
                .Invoke(new Action(() => { }), (dynamic)Enum.Parse(priority, "Background"));

            Assert.Contains(": 10,5 20x20 -> 64x64", module.OutputPreviewRequest);
            Assert.True(arrangerVM.PreviewBitmapValid);
            Assert.False(arrangerVM.PreviewBitmapRendering);
            Assert.Equal(64, ((dynamic)typeof(ArrangerVM).GetProperty("OutputPreview").GetValue(arrangerVM)).PixelWidth);
        }

        // Add text in a job that is not endless: the add waits for the rectangle the user draws
        // (the canvas fetches for it); the rectangle places the new text object in the host's arranger.
        [WpfRuntimeFact]
        public void AddTextInFiniteJob_PlacedAtDrawnRectangle()
        {
            HostOutputModule module = new HostOutputModule();
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);
            module.ArrangerVM = arrangerVM;

            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            Assert.True(arrangerVM.FetchingForTextOrMarkingObject && arrangerVM.FetchingEnabled);
            Assert.Empty(module.Arranger.Objects);
            SetSelectionRect(arrangerVM, 30.0, 12.0, 50.0, 8.0);

            HostArrangerObject obj = Assert.Single(module.Arranger.Objects);
            Assert.Equal(_EEngravableObjectType.EngravableObjectType_Text, obj.Type);
            Assert.Equal(new[] { 30.0, 12.0, 50.0, 8.0 }, new[] { obj.Output.dbStartX, obj.Output.dbStartY, obj.Output.dbWidth, obj.Output.dbHeight });
            Assert.Single(arrangerVM.EngrObjList);
            Assert.False(arrangerVM.FetchingEnabled);
        }
    }
}
