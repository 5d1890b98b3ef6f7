/*
 * Exercises platform settings through VmInterfaceManager and solution settings through
 * SolutionManager, both reached from the shared ServerSDKManager singleton. Most tests set a value
 * and read it back, and a few restore the old value so later tests see it. Several tests add
 * processes to whatever solution is open, so counts are compared as differences rather than
 * absolutes. The last test expects each dongle call it makes to fail with one error code, either
 * thrown in a VmException or returned as an int.
 */
using System;
using System.Linq;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Platform and solution settings, and the licence dongle, which the stand-in doesn't have.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Each accessor reads through the same singleton, so processes and settings changed in one
        /// test stay visible to later tests.
        /// </summary>
        private static ServerSDKManager Sdk => ServerSDKManager.serverSDKManager;
        private static VmInterfaceManager Vm => Sdk.mVmInterfaceManager;
        private static SolutionManager Solution => Sdk.mSolutionManager;

        [Fact]
        public void PlatformInformationIsGiven()
        {
            uint year = 0, month = 0, day = 0;
            Vm.GetBuildVersion(ref year, ref month, ref day);
            // Each part of the build date is only range-checked: year from 2020, month 1 to 12,
            // day 1 to 31.
            Assert.True(year >= 2020 && month >= 1 && month <= 12 && day >= 1 && day <= 31);
            // The process count is read before adding a process so the assertion checks a
            // difference of one. An absolute count would depend on what earlier tests added.
            uint processes = Vm.GetPlatformDetailedInfo().Value.nProcessNum;
            Sdk.mProcessManager.SyncAddOneProcess("Counted");
            ImvsSdkDefine.IMVS_PLATFORM_DETAILED_INFO info = Vm.GetPlatformDetailedInfo().Value;
            Assert.Equal(processes + 1, info.nProcessNum);
            Assert.False(string.IsNullOrEmpty(info.strVersion));
            // The reported processor count must equal Environment.ProcessorCount on the machine
            // running the tests.
            Assert.Equal((uint)Environment.ProcessorCount, Vm.GetProcessOrInfo().Value.nProcessorNum);
        }

        [Fact]
        public void PlatformSettingsReadBack()
        {
            // The current maximum is kept so it can be raised by one and then restored further
            // down.
            uint maxModules = Vm.GetMaxModuleNum();
            Vm.SetMaxModuleNum(maxModules + 1);
            // The execute mode set through SetSlientExecuteMode is read back through
            // GetSilenceExecuteMode.
            Vm.SetSlientExecuteMode(2);
            Vm.SetSlientRunEnable(true);
            Assert.Equal(maxModules + 1, Vm.GetMaxModuleNum());
            Assert.Equal(2u, Vm.GetSilenceExecuteMode());
            Assert.True(Vm.GetSlientRunEnable());
            // Restored before the remaining settings, which this test leaves changed.
            Vm.SetMaxModuleNum(maxModules);
            Vm.SetAutoLoadSolution(new ImvsSdkDefine.IMVS_AUTO_LOAD_SOLUTION_INFO { nIsAutoLoad = 1, strSolutionPath = "/tmp/auto.sol" });
            Assert.Equal("/tmp/auto.sol", Vm.GetAutoLoadSolution().Value.strSolutionPath);
            Assert.Equal(1u, Vm.GetAutoLoadSolution().Value.nIsAutoLoad);
            // enabled and number are shared by both ref getters below, and each getter overwrites
            // them, so the second check doesn't depend on the first.
            bool enabled = false;
            uint number = 0;
            Vm.SetModuleResultBuffer(true, 8);
            Vm.GetModuleResultBuffer(ref enabled, ref number);
            Assert.True(enabled && 8 == number);
            Vm.SetSetProcedureReentrant(true, 3);
            Vm.GetSetProcedureReentrant(ref enabled, ref number);
            Assert.True(enabled && 3 == number);
            // The policy is stored per custom index: index 2 is set here and read back by passing
            // 2.
            Vm.SetProcedureRunPolicy(new ImvsSdkDefine.IMVS_PROCEDURE_RUN_POLICY { nCustomIndex = 2, nRunPolicy = 7 });
            Assert.Equal(7u, Vm.GetProcedureRunPolicy(2).Value.nRunPolicy);
            // Only checked for not throwing. No value is read back.
            Vm.SetFileSuffixVerify();
        }

        [Fact]
        public void LightSaveSolutionSavesTheOpenSolutionWhereItIs()
        {
            // A Guid name gives a fresh file. Saving first gives the open solution a path that
            // LightSaveSolution can write to.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sol");
            Solution.SyncSaveSolution(path, "", IntPtr.Zero, 0);
            Sdk.mProcessManager.SyncAddOneProcess("Kept");
            // The process is added after the explicit save, so finding it after the reload shows
            // that LightSaveSolution wrote to the saved path.
            Vm.LightSaveSolution(1000);
            Solution.SyncLoadSolution(path, "");
            ImvsSdkDefine.IMVS_PROCESS_INFO_LIST list = Solution.GetAllProcessList().Value;
            // Take(nNum) limits the search to the entries the list reports.
            Assert.Contains(list.astProcessInfo.Take(list.nNum), p => "Kept" == p.strProcessName);
            Solution.CloseSolution();
            // With no solution open, LightSaveSolution throws. The test pins this error code, the
            // same one GetSolutionPath gives after a close in SolutionTests.
            Assert.Equal(unchecked((int)0xE000000B), Assert.Throws<VmException>(() => Vm.LightSaveSolution(1000)).errorCode);
        }

        [Fact]
        public void CustomOutputSubscriptionsListWhatWasSetUntilCleared()
        {
            // A new process keeps these subscriptions apart from any made on other processes.
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Subscribed").nProcessID;
            Vm.SetCustomOutputSubscribeInfo(new ImvsSdkDefine.IMVS_CUSTOM_SUBSCRIBE_INFO { nProcessID = process, nModuleID = 3, strParamName = "Width" });
            Vm.SetCustomOutputSubscribeInfo(new ImvsSdkDefine.IMVS_CUSTOM_SUBSCRIBE_INFO { nProcessID = process, nModuleID = 4, strParamName = "Score" });
            // The second argument is a start index. From index 1 one entry comes back (Score,
            // module 4), while nTotalNum still counts both, so entries are kept in the order they
            // were set.
            ImvsSdkDefine.IMVS_GET_CUSTOM_SUBSCRIBE_INFO_LIST list = Vm.GetCustomOutputSubscribeInfo(process, 1).Value;
            Assert.Equal(2, list.nTotalNum);
            Assert.Equal(1, list.nNum);
            Assert.Equal("Score", list.astCustomSubInfo[0].strParamName);
            Assert.Equal(4u, list.astCustomSubInfo[0].nModuleID);
            Vm.ClearCustomOutputInfo(process);
            // After clearing, even a query from index 0 reports no entries.
            Assert.Equal(0, Vm.GetCustomOutputSubscribeInfo(process, 0).Value.nTotalNum);
            // A process ID that doesn't exist is rejected with a VmException.
            Assert.Throws<VmException>(() => Vm.SetCustomOutputSubscribeInfo(new ImvsSdkDefine.IMVS_CUSTOM_SUBSCRIBE_INFO { nProcessID = 99999 }));
        }

        [Fact]
        public void SolutionSettingsReadBack()
        {
            uint first = 0, second = 0, normal = 0, group = 0;
            // first is reused: it takes the node count here and the normal history maximum later.
            Solution.SetDefaultImageBufferNodeNum(12);
            Solution.GetDefaultImageBufferNodeNum(ref first);
            Assert.Equal(12u, first);
            // The current maxima are read, raised by one and two, read back, and restored before
            // the assertion, so a failed check doesn't leave the values changed.
            Solution.GetHistoryResultMaxNum(ref normal, ref group);
            Solution.SetHistoryResultMaxNum(normal + 1, group + 2);
            Solution.GetHistoryResultMaxNum(ref first, ref second);
            Solution.SetHistoryResultMaxNum(normal, group);
            Assert.True(normal + 1 == first && group + 2 == second);
            Solution.SetAutoSaveSolState(1);
            Assert.Equal(1u, Solution.GetAutoSaveSolState());
            Solution.SetAutoSaveSolState(0);
            // Only the setter runs here. The delay is never read back.
            Solution.SetExecuteDelayTime(20);
            string value = null;
            // These config calls report status as an int return, 0 on success, instead of
            // throwing.
            Assert.Equal(0, Solution.SetGlobalConfig(7, "Language", "English"));
            Assert.Equal(0, Solution.GetGlobalConfig(7, "Language", ref value));
            Assert.Equal("English", value);
            // The same name under another first argument isn't found, so the call returns
            // non-zero.
            Assert.NotEqual(0, Solution.GetGlobalConfig(8, "Language", ref value));
        }

        [Fact]
        public void ModuleSettingsFollowTheModuleAndItsFullName()
        {
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Named").nProcessID;
            // AddModule returns the new module IDs. The saver is then moved into the group, so the
            // group's name becomes part of the saver's full name.
            uint group = GlobalTests.AddModule(process, "Group", "Group1"), saver = GlobalTests.AddModule(process, "SaveImage", "Saver");
            Sdk.mModuleManager.MoveToGroup(group, saver);
            string path = null;
            bool bigFile = false;
            uint id = 0;
            Solution.SetSaveImageModuBigFile(saver, "/tmp/big", true);
            Solution.GetSaveImageModuBigFile(saver, ref path, ref bigFile);
            Assert.True("/tmp/big" == path && bigFile);
            // An unknown module ID throws.
            Assert.Throws<VmException>(() => Solution.SetSaveImageModuBigFile(99999, "/tmp/big", true));
            // The full name joins the process, group and module names with dots. With the flag
            // true, the bare group name alone is enough to find the group.
            Assert.Equal(0, Solution.GetModuleIDByFullName("Named.Group1.Saver", false, ref id));
            Assert.Equal(saver, id);
            Assert.Equal(0, Solution.GetModuleIDByFullName("Group1", true, ref id));
            Assert.Equal(group, id);
            // Leaving out the group segment fails, so the lookup follows the module's actual
            // nesting.
            Assert.NotEqual(0, Solution.GetModuleIDByFullName("Named.Saver", false, ref id));
        }

        [Fact]
        public void DongleRefusesEveryCall()
        {
            const int noDongle = unchecked((int)0xE000000A);
            bool flag = false;
            byte[] key = null, output = null;
            // GetDongleAuthority and GetDongleSeries throw the code, while the later calls return
            // it, so each call is checked in its own way.
            Assert.Equal(noDongle, Assert.Throws<VmException>(() => Solution.GetDongleAuthority()).errorCode);
            Assert.Equal(noDongle, Assert.Throws<VmException>(() => Solution.GetDongleSeries()).errorCode);
            // The test also checks that the ref arrays and flag come back filled with zeros and
            // false after each failing call.
            Assert.Equal(noDongle, Solution.CheckDataEncryptByDongle(new byte[100], ref flag));
            Assert.Equal(noDongle, Solution.GetEncryptionFromDongle(ref key, ref flag));
            Assert.False(flag);
            Assert.All(key, b => Assert.Equal(0, b));
            Assert.Equal(noDongle, Solution.DataEncryptByDongle(new byte[] { 1, 2, 3 }, new byte[16], ref output));
            Assert.All(output, b => Assert.Equal(0, b));
            Assert.Equal(noDongle, Solution.DataDecryptByDongle(new byte[100], new byte[16], ref output));
            Assert.All(output, b => Assert.Equal(0, b));
            ImvsSdkDefine.IMVS_DONGLE_INFO info = new ImvsSdkDefine.IMVS_DONGLE_INFO();
            Assert.Equal(noDongle, Solution.MakeServerReportDongleInfo(ref info));
            // GetDongleInfo also returns the code rather than throwing.
            Assert.Equal(noDongle, Vm.GetDongleInfo());
        }
    }
}
