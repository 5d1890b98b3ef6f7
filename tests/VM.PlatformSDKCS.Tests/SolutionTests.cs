/*
 * Drives solution load, save, close and file checks through SolutionManager on the shared
 * ServerSDKManager singleton. The tests work on a small line-based text solution that
 * WriteSolution writes to the temp directory. Each test loads a fresh file before touching
 * processes or modules, so process IDs 10001 and 10002 and module IDs 1 to 4 are predictable.
 * ErrorOf turns an expected VmException into its error code, so failures can be compared against
 * the named codes. The tests also cover the modified flag, the order of load and save events,
 * password and version reads, and silent runs with their module-result callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Solution load, save, close, checks and path through SolutionManager.
    /// </summary>
    public class SolutionTests
    {
        /// <summary>
        /// The singleton is captured once and shared by every test in the class.
        /// </summary>
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;

        /// <summary>
        /// A solution in the stand-in's format: process 10001 "Inspect" with a circle finder (one parameter), a disabled
        /// blob finder and a group holding a line finder; process 10002 "Measure" without modules.
        /// </summary>
        internal static string WriteSolution(string password = "")
        {
            // A Guid file name gives each call its own file, so tests never load another test's
            // edits.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol");
            // The password, if given, follows the version on the first line, which CheckSolution,
            // CheckPassword and GetSolutionVersion read in later tests.
            File.WriteAllText(path, "solution 4.3.0 " + password + "\nprocess 10001 50 Inspect\n" +
                "module 1 10001 0 1 IMVSCircleFindModu|CircleFind1|Circle\nvalue P 1 1 0 0 0 05000000 Threshold\n" +
                "module 2 10001 0 0 IMVSBlobFindModu|Blob1|Blob\nmodule 3 10001 0 1 IMVSGroup|Group1|Group\n" +
                "module 4 10001 3 1 IMVSLineFindModu|Line1|Line\nprocess 10002 100 Measure\n");
            return path;
        }

        internal static int ErrorOf(Action action)
        {
            // Assert.Throws fails the test unless exactly a VmException is thrown. Otherwise its
            // error code is returned.
            return Assert.Throws<VmException>(action).errorCode;
        }

        [Fact]
        public void SyncSaveThenSyncLoadBringsBackProcessesModulesAndPath()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            solution.SyncLoadSolution(WriteSolution(), "");
            // Each edit after the load marks the solution as modified: a new process, a connection
            // from module 1 to module 2, and an integer input set through CModuleParamBase(10001).
            Sdk.mProcessManager.SyncAddOneProcess("Added");
            Sdk.mModuleManager.ConnectOneModule(1, 2);
            new CModuleParamBase(10001).SetInputInt("Count", new[] { 7 });
            Assert.True(solution.IsSolModifyInfo());
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol");
            // Saving with a password clears the modified flag. It writes the loaded Threshold
            // value and the new Count input as value lines.
            solution.SyncSaveSolution(saved, "pw", IntPtr.Zero, 0);
            Assert.False(solution.IsSolModifyInfo());
            Assert.Contains("value P 1 1 0 0 0 05000000 Threshold", File.ReadAllText(saved));
            Assert.Contains("value I 1 1 0 0 0 07000000 %Count%", File.ReadAllText(saved));
            solution.CloseSolution();
            // After closing there is no path, so GetSolutionPath throws instead of returning.
            Assert.Equal(unchecked((int)0xE000000B), ErrorOf(() => solution.GetSolutionPath(out string none)));

            solution.SyncLoadSolution(saved, "pw");
            var processes = solution.GetAllProcessList().Value;
            // Processes come back in file order with the added one last. Take(nNum) keeps only the
            // reported entries.
            Assert.Equal(new[] { "Inspect", "Measure", "Added" }, processes.astProcessInfo.Take(processes.nNum).Select(p => p.strProcessName));
            var modules = solution.GetAllModuleList().Value.astModuleInfo;
            Assert.Equal(new[] { "Circle", "Blob", "Group", "Line" }, modules.Select(m => m.strDisplayName));
            Assert.Equal("IMVSGroup", modules[2].strModuleName);
            // The connection made before saving survives the save and reload: Single() checks that
            // module 2 has exactly one input connection, and that it comes from module 1.
            Assert.Equal(1u, Sdk.mModuleManager.GetMultiModuleConnect(ModuleTests.Ids(2)).astConnectInfo.Single().nPreModuleID);
            // The reported path and password are those of the saved file, not the file first
            // loaded.
            Assert.Equal(saved, solution.GetSolutionPath(out string password));
            Assert.Equal("pw", password);
            solution.SetSolModifyFlag(1);
            Assert.True(solution.IsSolModifyInfo());
        }

        [Fact]
        public void LoadAndSaveReportBeginProgressAndEnd()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            var seen = new List<string>();
            var registered = new List<uint>();
            // These handlers record each event as text, so one list comparison checks both the
            // order and the values.
            solution.OnSolutionLoadBeginCallBack += info => seen.Add("load begin");
            solution.OnSolutionLoadProgressCallBack += info => seen.Add("load " + info.nProgress);
            solution.OnSolutionLoadEndCallBack += info => seen.Add("load end " + info.nStatus);
            solution.OnSolutionSaveBeginCallBack += info => seen.Add("save begin");
            solution.OnSolutionSaveProgressCallBack += info => seen.Add("save " + info.nProgress);
            solution.OnSolutionSaveEndCallBack += info => seen.Add("save end " + info.nStatus);
            Sdk.mProcessManager.OnProcessRegisterCallBack += info => registered.Add(info.nProcessID);
            Sdk.mModuleManager.OnModuleRegisterCallBack += info => registered.Add(info.nModuleID);

            // The assertions follow directly, so each begin, progress and end event has fired by
            // the time these calls return.
            solution.LoadSolution(WriteSolution(), "");
            solution.SaveSolution(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol"), "", IntPtr.Zero, 0);

            Assert.Equal(new[] { "load begin", "load 100", "load end 0", "save begin", "save 100", "save end 0" }, seen);
            // Only the first six registrations are checked: the load registers the two processes,
            // then the four modules, in file order.
            Assert.Equal(new uint[] { 10001, 10002, 1, 2, 3, 4 }, registered.Take(6));
        }

        [Fact]
        public void CheckSolutionPasswordAndVersionReadTheFile()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            string path = WriteSolution("secret");
            uint hasPassword = 9, valid = 9;
            solution.CheckSolution(path, ref hasPassword, ref valid);
            Assert.Equal(new uint[] { 0, 1 }, new[] { hasPassword, valid });
            solution.CheckSolution(WriteSolution(), ref hasPassword, ref valid);
            Assert.Equal(1u, hasPassword);
            // A file without the solution header line is reported as not valid.
            string other = Path.GetTempFileName();
            File.WriteAllText(other, "not a solution\n");
            solution.CheckSolution(other, ref hasPassword, ref valid);
            Assert.Equal(0u, valid);

            int correct = 9;
            // CheckPassword reports 1 for a match and 0 otherwise through its ref argument.
            solution.CheckPassword(path, "secret", ref correct);
            Assert.Equal(1, correct);
            solution.CheckPassword(path, "guess", ref correct);
            Assert.Equal(0, correct);
            // The version is the word after "solution" on the header line.
            Assert.Equal("4.3.0", solution.GetSolutionVersion(path, "secret"));
        }

        [Fact]
        public void WrongPasswordOrUnknownPathFails()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            string path = WriteSolution("secret");
            int wrongPassword = unchecked((int)0xE0000008), badFile = unchecked((int)0xE0000009);
            Assert.Equal(wrongPassword, ErrorOf(() => solution.SyncLoadSolution(path, "guess")));
            // GetSolutionVersion checks the password too, with the same error code.
            Assert.Equal(wrongPassword, ErrorOf(() => solution.GetSolutionVersion(path, "guess")));
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol");
            Assert.Equal(badFile, ErrorOf(() => solution.SyncLoadSolution(missing, "")));
            string notASolution = Path.GetTempFileName();
            File.WriteAllText(notASolution, "process 10001 50 Stray\n");
            // A file with no header still loads through LoadSolution, and its Stray process
            // becomes the first entry in the list.
            solution.LoadSolution(notASolution, "");
            Assert.Equal("Stray", solution.GetAllProcessList().Value.astProcessInfo[0].strProcessName);
            int correct = 9;
            // For a missing file CheckPassword throws, but it has already set correct to 2.
            Assert.Equal(badFile, ErrorOf(() => solution.CheckPassword(missing, "", ref correct)));
            Assert.Equal(2, correct);
        }
    

        [Fact]
        public void SilentExecuteRunsTheSolutionAndLightSaveExSavesIt()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            string path = WriteSolution();
            solution.SyncLoadSolution(path, "");
            var results = new List<uint>();
            int ends = 0;
            // The handlers are kept in locals so they can be removed after the runs, which keeps
            // them from firing in later tests on the shared manager.
            ModuleResultExDataCallBack onResult = r => results.Add(r.nModuleID);
            SolutionRunEndCallBack onEnd = () => ends++;
            Sdk.mModuleManager.OnModuleResultCallBack += onResult;
            solution.OnSolutionRunEndCallBack += onEnd;
            solution.SetServerReadyEvent();
            // Shielding is switched on through the raw API with the shared handle, so the first
            // SilentExecute starts shielded until ShieldModuleCbResult is called.
            ServerSDKAPI.IMVS_ShieldModuleCbResult(CVmObjectBase.mhandle, 1); // the manager only unshields
            solution.SilentExecute();
            solution.ShieldModuleCbResult();
            solution.SilentExecute(1);
            solution.SilentExecute();
            Sdk.mModuleManager.OnModuleResultCallBack -= onResult;
            solution.OnSolutionRunEndCallBack -= onEnd;
            // Across the three runs, results arrive only from modules 1, 3 and 4, each once, and
            // two of the runs report an end.
            Assert.Equal(new uint[] { 1, 3, 4 }, results);
            Assert.Equal(2, ends);
            Assert.False(solution.bIsThirdSoftwareRun());

            int takeover = 9;
            // The takeover status reads 0 after these runs.
            Sdk.mVmInterfaceManager.GetTakeoverStatus(ref takeover);
            Assert.Equal(0, takeover);
            Sdk.mProcessManager.SyncAddOneProcess("Added");
            // LightSaveSolutionEx writes back to the loaded path and clears the modified flag. The
            // added process's name then ends a line in that file.
            Sdk.mVmInterfaceManager.LightSaveSolutionEx();
            Assert.False(solution.IsSolModifyInfo());
            Assert.Contains(" Added\n", File.ReadAllText(path));
        }
    }
}
