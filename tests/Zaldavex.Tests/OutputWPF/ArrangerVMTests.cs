using System;
using System.Collections.Generic;
using System.Reflection;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// An arranger of the host that keeps a count of its objects and records the calls it gets
    /// (the CAMHost arranger answers every call with defaults).
    /// </summary>
    public class RecordingArranger : DispatchProxy
    {
        public List<string> Calls = new List<string>();
        public uint NrOfObjects;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add(targetMethod.Name);
            switch (targetMethod.Name)
            {
                case "AddEngraveableObject":
                case "DuplicateEngraveableObject":
                    NrOfObjects++;
                    break;
                case "RemoveObject":
                    NrOfObjects--;
                    break;
                case "GetNrOfObjects":
                    args[0] = NrOfObjects;
                    break;
                case "GetObjectDetails":
                    // every object has a size, so RemoveUnusedObjects keeps it
                    _SimpleOutputParameterStruct outputParams = (_SimpleOutputParameterStruct)args[1];
                    outputParams.dbWidth = 10.0;
                    outputParams.dbHeight = 10.0;
                    args[1] = outputParams;
                    break;
            }
            ParameterInfo[] parameters = targetMethod.GetParameters();
            for (int i = 0; i < parameters.Length; ++i)
            {
                if (parameters[i].IsOut && args[i] == null && parameters[i].ParameterType.GetElementType().IsValueType)
                {
                    args[i] = Activator.CreateInstance(parameters[i].ParameterType.GetElementType());
                }
            }
            return null;
        }
    }

    /// <summary>
    /// ArrangerVM on the CAMHost stand-in of the native CAM application.
    /// </summary>
    public class ArrangerVMTests
    {
        /// <summary>
        /// A fact that runs only where WPF's base assembly (WindowsBase) can load: ArrangerVM holds a
        /// System.Windows.Rect (output preview selection) and takes WPF's dispatcher in its constructor.
        /// </summary>
        public sealed class WpfRuntimeFactAttribute : FactAttribute
        {
            public WpfRuntimeFactAttribute()
            {
                if (Type.GetType("System.Windows.Rect, WindowsBase") == null)
                {
                    Skip = "ArrangerVM needs WPF's run time (WindowsBase), which this machine has not";
                }
            }
        }

        private static ArrangerVM CreateEndlessArranger(out RecordingArranger u_Arranger)
        {
            IArranger arranger = DispatchProxy.Create<IArranger, RecordingArranger>();
            u_Arranger = (RecordingArranger)(object)arranger;
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(new CAMHost.HostOutputModule(), arranger);
            arrangerVM.SetEndlessMode(1);
            return arrangerVM;
        }

        // Job 17 (add object): the add command reaches IArranger.AddEngraveableObject and the new
        // object is listed.
        [WpfRuntimeFact]
        public void AddTextObject_ReachesArrangerAndIsListed()
        {
            RecordingArranger arranger;
            ArrangerVM arrangerVM = CreateEndlessArranger(out arranger);

            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);

            Assert.Contains("AddEngraveableObject", arranger.Calls);
            Assert.Single(arrangerVM.EngrObjList);
            Assert.Equal(0u, arrangerVM.EngrObjList[0].ArrangerIdx);
        }

        // Jobs 17/19 (remove and duplicate): removing asks the arranger to remove the object and
        // takes it out of the list; duplicating asks the arranger for the copy and lists it.
        [WpfRuntimeFact]
        public void RemoveAndDuplicateObject_FollowTheArranger()
        {
            RecordingArranger arranger;
            ArrangerVM arrangerVM = CreateEndlessArranger(out arranger);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);

            arrangerVM.DuplicateObjectFromArrangerIndex(0);
            Assert.Contains("DuplicateEngraveableObject", arranger.Calls);
            Assert.Equal(2, arrangerVM.EngrObjList.Count);

            arrangerVM.RemoveObjectByUser(1);
            Assert.Contains("RemoveObject", arranger.Calls);
            Assert.Single(arrangerVM.EngrObjList);
        }

        // Job 13 (start through the job preparation): the host may start a job only when a valid,
        // conflict-free job is arranged.
        [WpfRuntimeFact]
        public void IsJobStartPossible_OnlyWithObjects()
        {
            RecordingArranger arranger;
            ArrangerVM arrangerVM = CreateEndlessArranger(out arranger);
            sbyte possible;

            arrangerVM.IsJobStartPossible(out possible);
            Assert.Equal(0, possible);

            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            arrangerVM.IsJobStartPossible(out possible);
            Assert.Equal(1, possible);
        }
    }
}
