/*
 * Attaches one handler to each of eleven events on ProcessManager, SolutionManager and the static
 * CVmObjectBase, each appending a text line to one list. A fixed series of calls then goes from
 * loading a solution through renaming, closing, running, stopping, clearing and deleting to saving
 * and closing. The handlers come off before the list is compared, so every event must fire before
 * its call returns, and the full expected list checks both which events fire and their order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static VM.PlatformSDKCS.Tests.SolutionTests;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Server notifications of the stand-in reach the events of the managers (or of CVmObjectBase, where no
    /// manager passes them on).
    /// </summary>
    public class NotificationTests
    {
        private static readonly ServerSDKManager Sdk = ServerSDKManager.serverSDKManager;

        [Fact]
        public void EachNotificationReachesItsEvent()
        {
            var seen = new List<string>();
            // Only the extension of the path is kept, because the save goes to a random temporary
            // file name.
            SolutionInfoCallBack onInfo = (path, password) => seen.Add("solution " + Path.GetExtension(path) + " " + password);
            SetNeedShowSaveNotice onSaveNotice = () => seen.Add("save notice");
            // Each status list becomes "id:status" pairs, so one line shows the state of every
            // process at once.
            ProcessExecuteStatusCallBack onContinuous = list => seen.Add("continuous " + string.Join(",", list.astProcExecuteInfo.Select(i => i.nProcessID + ":" + i.nExecuteStatus)));
            ClearHistoryResultCallBack onCleared = info => seen.Add("cleared " + info.nModuleID);
            ModuleRegisterCallBack onUpdate = info => seen.Add("update " + info.nModuleID + " " + info.strDisplayName);
            ModuleUnRegisterCallBack onUnregister = info => seen.Add("unregister " + info.nModuleID);
            ModuleStartContinuouslyProcessStatusCallBack onStart = info => seen.Add("start " + info.nProcessID);
            ModuleStopRunProcessStatusCallBack onStop = info => seen.Add("stop " + info.nProcessID);
            ModuleContinousRunStatusCallBack onStopped = info => seen.Add("stopped " + info.nProcessID);
            ProcedureUnRegisterCallBack onProcessGone = info => seen.Add("process unregister");
            CloseSolutionCallBack onClosed = info => seen.Add("closed");
            CVmObjectBase.OnSolutionInfoCallBack += onInfo;
            CVmObjectBase.OnSetNeedShowSaveNotice += onSaveNotice;
            Sdk.mProcessManager.OnProcessExecuteStatusCallBack += onContinuous;
            Sdk.mSolutionManager.OnClearHistoryResultCallBack += onCleared;
            CVmObjectBase.OnModuleUpDateCallBack += onUpdate;
            CVmObjectBase.OnModuleUnRegisterCallBack += onUnregister;
            Sdk.mProcessManager.OnModuleStartContinuouslyProcessStatusCallBack += onStart;
            Sdk.mProcessManager.OnModuleStopRunProcessStatusCallBack += onStop;
            Sdk.mSolutionManager.OnModuleContinousRunStatusCallBack += onStopped;
            Sdk.mSolutionManager.OnProcedureUnRegister += onProcessGone;
            Sdk.mSolutionManager.OnCloseSolutionCallBack += onClosed;

            // The password passed here, "pw", shows up in the first solution line.
            Sdk.mSolutionManager.SyncLoadSolution(WriteSolution("pw"), "pw");
            Sdk.mProcessManager.SyncAddOneProcess("Added");
            Sdk.mProcessManager.SyncAddOneProcess("Again");
            // Produces "update 1 Renamed" through the static module update event.
            Sdk.mModuleManager.SetModuDisplayName(1, "Renamed");
            Sdk.mModuleManager.CloseOneModule(2);
            // Gives "start 10002" and a status list with 10002 at 1. The list has four processes:
            // the two of the loaded solution and the two added above.
            Sdk.mProcessManager.ContinousRunStart(10002);
            // Gives stop and stopped for 10002, then a status list with every process at 0.
            Sdk.mProcessManager.StopExecute(10002);
            // The two clear calls produce only one "cleared 1" line.
            Sdk.mModuleManager.ClearModuleHistoryResult(1, true);
            Sdk.mModuleManager.ClearModuleHistoryResult(1);
            Sdk.mProcessManager.DeleteOneProcess(10004);
            // Saving under the new password "new" produces a second solution line.
            Sdk.mSolutionManager.SyncSaveSolution(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sol"), "new", IntPtr.Zero, 0);
            Sdk.mSolutionManager.CloseSolution();

            CVmObjectBase.OnSolutionInfoCallBack -= onInfo;
            CVmObjectBase.OnSetNeedShowSaveNotice -= onSaveNotice;
            Sdk.mProcessManager.OnProcessExecuteStatusCallBack -= onContinuous;
            Sdk.mSolutionManager.OnClearHistoryResultCallBack -= onCleared;
            CVmObjectBase.OnModuleUpDateCallBack -= onUpdate;
            CVmObjectBase.OnModuleUnRegisterCallBack -= onUnregister;
            Sdk.mProcessManager.OnModuleStartContinuouslyProcessStatusCallBack -= onStart;
            Sdk.mProcessManager.OnModuleStopRunProcessStatusCallBack -= onStop;
            Sdk.mSolutionManager.OnModuleContinousRunStatusCallBack -= onStopped;
            Sdk.mSolutionManager.OnProcedureUnRegister -= onProcessGone;
            Sdk.mSolutionManager.OnCloseSolutionCallBack -= onClosed;
            Assert.Equal(new[] { "solution .sol pw", "save notice", "update 1 Renamed", "unregister 2", "start 10002", "continuous 10001:0,10002:1,10003:0,10004:0",
                "stop 10002", "stopped 10002", "continuous 10001:0,10002:0,10003:0,10004:0", "cleared 1", "process unregister", "solution .sol new", "closed" }, seen);
        }
    }
}
