using System;
using System.IO;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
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

        internal static ArrangerVM CreateEndlessArranger(out HostOutputModule u_Module)
        {
            u_Module = new HostOutputModule();
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(u_Module, u_Module.Arranger);
            u_Module.ArrangerVM = arrangerVM;
            arrangerVM.SetEndlessMode(1);
            return arrangerVM;
        }

        // Add object: the add command reaches the host's arranger, which keeps the new text
        // object, and the object comes back in ArrangerVM's list.
        [WpfRuntimeFact]
        public void AddTextObject_ReachesArrangerAndIsListed()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = CreateEndlessArranger(out module);

            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);

            Assert.Equal(_EEngravableObjectType.EngravableObjectType_Text, Assert.Single(module.Arranger.Objects).Type);
            Assert.Single(arrangerVM.EngrObjList);
            Assert.Equal(0u, arrangerVM.EngrObjList[0].ArrangerIdx);
        }

        // Add file, by the detail page's drop: the host opens the file into its arranger and
        // the file object is listed with the file's name.
        [WpfRuntimeFact]
        public void AddFile_OpenedByHostAndListed()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = CreateEndlessArranger(out module);
            string strFile = Path.Combine(Path.GetTempPath(), "zaldavex_pattern.tif");

            arrangerVM.AddFile(strFile);

            Assert.Equal(strFile, Assert.Single(module.Arranger.Objects).FileName);
            Assert.Equal(strFile, Assert.Single(arrangerVM.EngrObjList).ObjectFileNameAndPath);
        }

        // Duplicate and remove: the duplicate the host's arranger makes is listed beside
        // its source; removing one takes it out of the arranger and of the list.
        [WpfRuntimeFact]
        public void DuplicateAndRemoveObject_FollowTheArranger()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);

            arrangerVM.DuplicateObjectFromArrangerIndex(0);
            Assert.Equal(2, module.Arranger.Objects.Count);
            Assert.Equal(2, arrangerVM.EngrObjList.Count);
            Assert.Equal(module.Arranger.Objects[1].Output.dbStartX, arrangerVM.EngrObjList[1].X);

            arrangerVM.RemoveObjectByUser(1);
            Assert.Single(module.Arranger.Objects);
            Assert.Single(arrangerVM.EngrObjList);
        }

        // Start through the job preparation: the host may start a job only when a valid,
        // conflict-free job is arranged.
        [WpfRuntimeFact]
        public void IsJobStartPossible_OnlyWithObjects()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = CreateEndlessArranger(out module);
            sbyte possible;

            arrangerVM.IsJobStartPossible(out possible);
            Assert.Equal(0, possible);

            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            arrangerVM.IsJobStartPossible(out possible);
            Assert.Equal(1, possible);
        }
    }
}
