using System.Collections.Generic;
using System.Linq;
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
            return list.astProcessInfo.Take(list.nNum).Select(p => p.nProcessID + " " + p.strProcessName).ToArray();
        }

        [Fact]
        public void AddRenameAndDeleteAProcess()
        {
            ProcessManager processes = Sdk.mProcessManager;
            var registered = new List<string>();
            ProcessRegisterCallBack onRegister = info => registered.Add(info.nProcessID + " " + info.strProcessName);
            processes.OnProcessRegisterCallBack += onRegister;
            var added = processes.SyncAddOneProcess("Temp");
            processes.OnProcessRegisterCallBack -= onRegister;
            Assert.Equal(new[] { added.nProcessID + " Temp" }, registered);

            processes.SetProcessName(added.nProcessID, "Renamed");
            Assert.Contains(added.nProcessID + " Renamed", ProcessNames());
            processes.DeleteOneProcess(added.nProcessID);
            Assert.DoesNotContain(ProcessNames(), name => name.StartsWith(added.nProcessID + " "));

            int notFound = unchecked((int)0xE0000007);
            Assert.Equal(notFound, ErrorOf(() => processes.DeleteOneProcess(added.nProcessID)));
            Assert.Equal(notFound, ErrorOf(() => processes.SetProcessName(added.nProcessID, "x")));
        }

        [Fact]
        public void ModuleListsOfAProcessAndItsFirstLayer()
        {
            ProcessManager processes = Sdk.mProcessManager;
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution(), "");
            Assert.Equal(new uint[] { 1, 2, 3, 4 }, processes.GetModuleListInProcess(10001).Value.astModuleInfo.Select(m => m.nModuleID));
            Assert.Equal(0, processes.GetModuleListInProcess(10002).Value.nNum);
            Assert.Equal(new uint[] { 1, 2, 3 }, processes.GetFirstLayerModuleTree(10001, 1).Value.astNodeInfo.Select(m => m.nModuleID));
            var group = processes.GetFirstLayerModuleTreeEx(3).Value.astNodeInfo.Single();
            Assert.Equal(new object[] { 4u, 10001u, "IMVSLineFindModu", "Line" }, new object[] { group.nModuleID, group.nProcessID, group.strModuleName, group.strDisplayName });
            int notFound = unchecked((int)0xE0000007);
            Assert.Equal(notFound, ErrorOf(() => processes.GetModuleListInProcess(10998)));
            Assert.Equal(notFound, ErrorOf(() => processes.GetFirstLayerModuleTree(10998, 1)));
        }
    }
}
