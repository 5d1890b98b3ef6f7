/*
 * Adds, renames and deletes processes, reads module lists of the solution from WriteSolution, and
 * drives run settings, shielding and one-shot execution with commands. ProcessNames reads the
 * whole list through SolutionManager and keeps only the first nNum entries. Later steps depend on
 * earlier ones in each test: shielding decides which execution fails, and the work-status handler
 * records only the runs that happened.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Processes and their module lists through ProcessManager and SolutionManager.
    /// </summary>
    public class ProcessTests
    {
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;

        private static string[] ProcessNames()
        {
            var list = Sdk.mSolutionManager.GetAllProcessList().Value;
            // Entries past nNum are unused slots, so Take cuts them off before they become "id
            // name" strings.
            return list.astProcessInfo.Take(list.nNum).Select(p => p.nProcessID + " " + p.strProcessName).ToArray();
        }

        [Fact]
        public void AddRenameAndDeleteAProcess()
        {
            ProcessManager processes = Sdk.mProcessManager;
            var registered = new List<string>();
            // Records id and name so the check ties the callback to the process just added.
            ProcessRegisterCallBack onRegister = info => registered.Add(info.nProcessID + " " + info.strProcessName);
            processes.OnProcessRegisterCallBack += onRegister;
            var added = processes.SyncAddOneProcess("Temp");
            processes.OnProcessRegisterCallBack -= onRegister;
            Assert.Equal(new[] { added.nProcessID + " Temp" }, registered);

            processes.SetProcessName(added.nProcessID, "Renamed");
            Assert.Contains(added.nProcessID + " Renamed", ProcessNames());
            processes.DeleteOneProcess(added.nProcessID);
            // Checks by id prefix, since the name alone could be reused.
            Assert.DoesNotContain(ProcessNames(), name => name.StartsWith(added.nProcessID + " "));

            int notFound = unchecked((int)0xE0000007);
            // Deleting or renaming an id that is already deleted fails with the not-found code.
            Assert.Equal(notFound, ErrorOf(() => processes.DeleteOneProcess(added.nProcessID)));
            Assert.Equal(notFound, ErrorOf(() => processes.SetProcessName(added.nProcessID, "x")));
        }

        [Fact]
        public void ModuleListsOfAProcessAndItsFirstLayer()
        {
            ProcessManager processes = Sdk.mProcessManager;
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution(), "");
            // Process 10001 of the loaded solution holds modules 1 to 4, while process 10002 holds
            // none.
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, processes.GetModuleListInProcess(10001).Value.astModuleInfo.Select(m => m.nModuleID));
            Assert.Equal(0, processes.GetModuleListInProcess(10002).Value.nNum);
            // Its first layer holds only 1 to 3, because module 3 is a group.
            Assert.Equal(new uint[] { 1, 2, 3 }, processes.GetFirstLayerModuleTree(10001, 1).Value.astNodeInfo.Select(m => m.nModuleID));
            // Module 4 is the single child of group 3 and reports the process it belongs to.
            var group = processes.GetFirstLayerModuleTreeEx(3).Value.astNodeInfo.Single();
            Assert.Equal(new object[] { 4u, 10001u, "IMVSLineFindModu", "Line" }, new object[] { group.nModuleID, group.nProcessID, group.strModuleName, group.strDisplayName });
            int notFound = unchecked((int)0xE0000007);
            Assert.Equal(notFound, ErrorOf(() => processes.GetModuleListInProcess(10998)));
            Assert.Equal(notFound, ErrorOf(() => processes.GetFirstLayerModuleTree(10998, 1)));
        }
    

        [Fact]
        public void RunSettingsShieldAndRunsWithACommand()
        {
            ProcessManager processes = Sdk.mProcessManager;
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution(), "");
            // Every out value starts at 9 so a read that really writes shows up.
            uint action = 9, shield = 9, all = 9, count = 9;
            processes.SetProcRunParam(10001, 1);
            processes.GetProcRunParam(10001, ref action);
            processes.SetProcedureWaitTime(10002, 500);
            Assert.Equal(new uint[] { 1, 500 }, new[] { action, processes.GetProcedureWaitTime(10002) });
            // Gets an empty list; the test only requires no exception.
            processes.SetGroupIO(new ImvsSdkDefine.IMVS_PROCEDURE_IO_INFO_LIST());

            var commands = new List<string>();
            // strReCommand is a fixed byte field, so trailing NUL bytes are trimmed before
            // comparing.
            WorkStatusCallBack onWork = info => commands.Add(info.nProcessID + " " + Encoding.UTF8.GetString(info.strReCommand).TrimEnd('\0'));
            processes.OnWorkStatusCallBack += onWork;
            processes.ShieldProcess(10001, 1);
            processes.GetProcedureShieldGlobalCtrl(10001, ref shield);
            processes.GetAllProcedureShieldState(ref all);
            // Shielding 10001 sets its own flag to 1 while the all-process state stays 0.
            Assert.Equal(new uint[] { 1, 0 }, new[] { shield, all });
            var executable = new ImvsSdkDefine.IMVS_PROCESS_INFO_LIST();
            Sdk.mSolutionManager.GetAllExecutableProcedure(ref executable);
            // The shielded 10001 is no longer executable, leaving 10002.
            Assert.Equal(new uint[] { 10002 }, executable.astProcessInfo.Take(executable.nNum).Select(p => p.nProcessID));
            // Running the shielded process fails with this code, so no "first" command is
            // recorded.
            Assert.Equal(unchecked((int)0xE0000004), ErrorOf(() => processes.ExecuteOnceEX(10001, "first", ref count)));
            processes.SyncExecuteOnceEX(10002, "second", ref count);
            // Id 0 applies to all processes: the state read next becomes 1.
            processes.ShieldProcess(0, 1);
            processes.GetAllProcedureShieldState(ref all);
            processes.ShieldProcess(0, 0);
            // After ShieldProcess(0, 0) the earlier shielded 10001 runs again and reports "third".
            processes.ExecuteOnceEX(10001, "third", ref count);
            processes.OnWorkStatusCallBack -= onWork;
            Assert.Equal(new[] { "10002 second", "10001 third" }, commands);
            Assert.Equal(new uint[] { 1, 0 }, new[] { all, count });

            var relation = new ImvsSdkDefine.IMVS_CONTAINER_RELATE_MODULE_INFO();
            uint container = 9;
            int type = 9;
            Assert.Equal(0, processes.AddContainerRelateModule(ref relation));
            Assert.Equal(0, processes.GetContainerRelateModule(ref relation));
            Assert.Equal(0, processes.GetContainerModuInfoByRelateModuID(1, ref container, ref type));
            // Both outs move from 9 to 0.
            Assert.Equal(new object[] { 0u, 0 }, new object[] { container, type });
            Assert.Equal(unchecked((int)0xE0000007), ErrorOf(() => processes.GetProcRunParam(10998, ref action)));
        }
    }
}
