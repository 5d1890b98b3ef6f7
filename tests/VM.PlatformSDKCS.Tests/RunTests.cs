/*
 * Loads a two-process solution (10001 and 10002) for each test and records process start, stop and
 * work-status callbacks in one shared list, in the order they arrive. The tests run processes
 * once, continuously and through module self runs, then compare the recorded sequence, or the
 * number of starts of process 10001, with what each run mode should produce. The start and stop
 * events are static on CVmObjectBase, so each test calls Unsubscribe before it asserts; otherwise
 * a later test instance's runs would also reach this instance's handlers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Runs once, continuous and self runs through SolutionManager, ProcessManager and ModuleManager.
    /// </summary>
    public class RunTests
    {
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;
        private readonly List<string> seen = new List<string>();
        /// <summary>
        /// Written from callback threads through Interlocked and read through Volatile while
        /// continuous runs go on.
        /// </summary>
        private int starts10001;

        public RunTests()
        {
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution(), "");
            CVmObjectBase.OnModuleStartRunStatusCallBack += OnStart;
            CVmObjectBase.OnModuleStopRunStatusCallBack += OnStop;
            Sdk.mProcessManager.OnWorkStatusCallBack += OnWorkStatus;
        }

        private void OnStart(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO info)
        {
            if (info.nProcessID == 10001)
            {
                Interlocked.Increment(ref starts10001);
            }
            // Callbacks can arrive on other threads, so every access to seen takes a lock on it.
            lock (seen) seen.Add("start " + info.nProcessID);
        }

        private void OnStop(ImvsSdkDefine.IMVS_STATUS_START_RUN_INFO info)
        {
            lock (seen) seen.Add("stop " + info.nProcessID);
        }

        private void OnWorkStatus(ImvsSdkDefine.IMVS_MODULE_WORK_STAUS info)
        {
            lock (seen) seen.Add("work " + info.nProcessID + " " + info.nWorkStatus);
        }

        private void Unsubscribe()
        {
            CVmObjectBase.OnModuleStartRunStatusCallBack -= OnStart;
            CVmObjectBase.OnModuleStopRunStatusCallBack -= OnStop;
            Sdk.mProcessManager.OnWorkStatusCallBack -= OnWorkStatus;
        }

        [Fact]
        public void ProcessRunsOnceAndSyncExecuteOnceReturnsWhenTheRunEnded()
        {
            Sdk.mProcessManager.SyncExecuteOnce(10001);
            Sdk.mProcessManager.ExecuteOnce(10002);
            Unsubscribe();
            // Each process reports start, work status 0 and stop, and the two runs do not
            // interleave.
            Assert.Equal(new[] { "start 10001", "work 10001 0", "stop 10001", "start 10002", "work 10002 0", "stop 10002" }, seen);
        }

        [Fact]
        public void ContinuousRunRepeatsAtItsIntervalUntilStopped()
        {
            ProcessManager processes = Sdk.mProcessManager;
            uint interval = 0;
            // The interval is set and read back as 20.
            processes.SetContinousRunInterval(10001, 20);
            processes.GetContinousRunInterval(10001, ref interval);
            Assert.Equal(20u, interval);
            processes.ContinousRunStart(10001);
            // Starting a continuous run that is already running fails with 0xE000000D.
            Assert.Equal(unchecked((int)0xE000000D), ErrorOf(() => processes.ContinousRunStart(10001)));
            // Waits up to 5000 ms for at least three starts of the continuous run.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref starts10001) >= 3, 5000));
            processes.StopExecute(10001);
            int runs = Volatile.Read(ref starts10001);
            // After StopExecute the start count is taken, and 100 ms later it must not have grown.
            Thread.Sleep(100);
            Unsubscribe();
            Assert.Equal(runs, starts10001);
            // Work status 1 is recorded while the process runs continuously.
            Assert.Contains("work 10001 1", seen);
        }

        [Fact]
        public void SolutionRunsEachProcessOnceOrContinuously()
        {
            SolutionManager solution = Sdk.mSolutionManager;
            int ends = 0;
            SolutionRunEndCallBack onEnd = () => ends++;
            solution.OnSolutionRunEndCallBack += onEnd;
            solution.ExecuteOnce();
            solution.OnSolutionRunEndCallBack -= onEnd;
            Assert.Equal(1, ends);
            // A solution run starts 10001 before 10002 and raises the end event once.
            Assert.Equal(new[] { "start 10001", "start 10002" }, seen.FindAll(s => s.StartsWith("start")));

            solution.SetcontinousRunInterval(10);
            solution.ContinousRunStart();
            // ExecuteOnce already gave one start each, so these counts need at least three
            // continuous starts of 10001 and two of 10002.
            Assert.True(SpinWait.SpinUntil(() => { lock (seen) return starts10001 >= 4 && seen.FindAll(s => s == "start 10002").Count >= 3; }, 5000));
            solution.StopExecute();
            int runs = Volatile.Read(ref starts10001);
            Thread.Sleep(100);
            Unsubscribe();
            Assert.Equal(runs, starts10001);
        }

        [Fact]
        public void SelfRunReportsTheModuleAndSyncSelfRunWaitsForIt()
        {
            ModuleManager modules = Sdk.mModuleManager;
            var selfRuns = new List<uint>();
            ReportModuleStatusCallBack onStatus = list => selfRuns.Add(list.pstModuleStatuInfo[0].nModuleID);
            modules.OnReportModuleStatusCallBack += onStatus;
            // Modules 1 and 4 and process 10001 are each reported by id through the status
            // callback.
            modules.SyncSelfRun(1);
            modules.SelfRun(4);
            modules.SyncSelfRun(10001);
            // -536870905 is 0xE0000007 written as a signed int.
            Assert.Equal(-536870905, ErrorOf(() => modules.SyncSelfRun(2)));
            modules.OnReportModuleStatusCallBack -= onStatus;
            Unsubscribe();
            Assert.Equal(new uint[] { 1, 4, 10001 }, selfRuns);
            // Both history entries of module 1 carry the self-execute flag.
            Assert.Equal(new uint[] { 1, 1 }, modules.QueryModuleHistoryResultData(1, 0, 10).Select(r => r.bIsSelfExecute));
            // Of the three self runs, only the process 10001 run raises start, work and stop
            // events.
            Assert.Equal(new[] { "start 10001", "work 10001 0", "stop 10001" }, seen);
        }

        [Fact]
        public void UnknownProcessIdFails()
        {
            ProcessManager processes = Sdk.mProcessManager;
            int notFound = unchecked((int)0xE0000007);
            // Unsubscribing first keeps the handlers out of this test, which checks only error
            // codes.
            Unsubscribe();
            Assert.Equal(notFound, ErrorOf(() => processes.SyncExecuteOnce(10999)));
            Assert.Equal(notFound, ErrorOf(() => processes.ContinousRunStart(10999)));
            Assert.Equal(notFound, ErrorOf(() => processes.StopExecute(10999)));
            Assert.Equal(notFound, ErrorOf(() => Sdk.mModuleManager.SelfRun(4000)));
            // Id 5 fails with a different code, -536870911, than the unknown ids above.
            Assert.Equal(-536870911, ErrorOf(() => processes.SyncExecuteOnce(5)));
        }
    }
}
