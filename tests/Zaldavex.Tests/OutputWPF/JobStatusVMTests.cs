using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// JobStatusVM on the CAMHost stand-in of the native CAM application.
    /// </summary>
    public class JobStatusVMTests
    {
        /// <summary>
        /// A fact that runs only where WPF's dispatcher (WindowsBase) can load: JobStatusVM takes the
        /// dispatcher of its thread in the constructor and posts every state change through it.
        /// </summary>
        public sealed class WpfDispatcherFactAttribute : FactAttribute
        {
            public WpfDispatcherFactAttribute()
            {
                if (Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase") == null)
                {
                    Skip = "WPF's dispatcher (WindowsBase) has no run time here";
                }
            }
        }

        /// <summary>
        /// SetCAMOutputModule stores the module and then fetches the native progress manager (a COM
        /// object through ArionGlobals.dll), which cannot run here; the module is stored as it does.
        /// </summary>
        private static void SetOutputModule(JobStatusVM u_VM, HostOutputModule u_Host)
        {
            typeof(JobStatusVM).GetField("m_pOutputModule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_VM, u_Host);
        }

        // Start, pause and cancel buttons (JobStatusVM.Start/Pause/CancelJobCommand) reach the
        // host's output module. The commands need no dispatcher, so the view model is made without
        // its constructor, which takes the WPF dispatcher.
        [Theory]
        [InlineData("Start")]
        [InlineData("Pause")]
        [InlineData("Cancel")]
        public void JobCommand_ReachesHostOutputModule(string u_strCommand)
        {
            HostOutputModule host = new HostOutputModule();
            JobStatusVM vm = (JobStatusVM)RuntimeHelpers.GetUninitializedObject(typeof(JobStatusVM));
            GC.SuppressFinalize(vm);
            SetOutputModule(vm, host);

            System.Windows.Input.ICommand command = u_strCommand == "Start" ? vm.StartJobCommand
                : u_strCommand == "Pause" ? vm.PauseJobCommand : vm.CancelJobCommand;
            command.Execute(null);

            Assert.Equal(new[] { u_strCommand }, host.JobCommands);
        }

        // The host pushes the job state (IJobStatusVM.Update*) and JobStatusVM derives which
        // of start, pause and cancel are possible, and tells the other view models.
        [WpfDispatcherFact]
        public void HostJobStates_ChangeWhatIsPossible()
        {
            HostOutputModule host = new HostOutputModule();
            JobStatusVM vm = new JobStatusVM();
            SetOutputModule(vm, host);
            host.JobStatusVM = vm;
            bool? boEventActive = null;
            vm.JobActiveEvent += (sender, name, active, aborted) => boEventActive = active;

            host.LoadJob("Sleeve 1");
            Assert.True(vm.JobStartPossible);
            Assert.False(vm.JobPausePossible);

            vm.StartJobCommand.Execute(null);
            Assert.True(vm.JobActive);
            Assert.True(boEventActive);
            Assert.False(vm.JobStartPossible);
            Assert.True(vm.JobPausePossible);
            Assert.True(vm.JobCancelPossible);
            Assert.True(vm.DisplayPauseJob);

            // Paused and the pause state reached: start (continue) is possible again, pause is not.
            vm.PauseJobCommand.Execute(null);
            Assert.True(vm.JobPaused);
            Assert.True(vm.JobStartPossible);
            Assert.False(vm.JobPausePossible);
            Assert.True(vm.DisplayContinueJob);

            vm.CancelJobCommand.Execute(null);
            Assert.False(vm.JobActive);
            Assert.False(vm.JobAborting);
            Assert.False(vm.JobPaused);
            Assert.False(boEventActive);
            Assert.True(vm.JobStartPossible);
            Assert.False(vm.JobCancelPossible);
        }
    }
}
