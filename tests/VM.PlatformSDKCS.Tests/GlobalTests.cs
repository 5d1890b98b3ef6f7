/*
 * Covers the global module manager. It checks which modules count as global and which ones each
 * type list holds. It checks that a dynamic parameter survives a save and reload of the solution.
 * It binds global variables to module outputs and unbinds them by source module or by name.
 * Finally it runs the global script once and continuously and stores and reads its parameters,
 * large values included. AddModule is internal because other test classes add modules through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Global modules, the bindings of global variables and the global script.
    /// </summary>
    public class GlobalTests
    {
        private static ServerSDKManager Sdk => ServerSDKManager.serverSDKManager;
        private static GlobalModuleManager Global => Sdk.mGlobalModuleManager;

        internal static uint AddModule(uint process, string type, string name)
        {
            // Returns the id the platform gives the new module.
            return Sdk.mModuleManager.SyncAddOneModule(new ImvsSdkDefine.IMVS_SYNC_ADD_ONE_MODULE_INFO { nProcessID = process, strModuleName = type, strDisplayName = name }).nModuleID;
        }

        private static ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO Bind(uint variables, string name, uint source, string output)
        {
            // Names are fixed 256-byte UTF-8 buffers, and they are read back with UTF8GetString.
            ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO bind = new ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO { nModuleId = variables, strParamName = StringUtil.UTF8GetFixLenBytes(name, 256) };
            // The variable takes its value from the named output of the source module.
            bind.stBindValue.stVariableValue.stModuleParam = new ImvsSdkDefine.IMVS_GLOBALVAR_MODULE_PARAM { nModuleId = (int)source, byParamName = StringUtil.UTF8GetFixLenBytes(output, 256) };
            return bind;
        }

        [Fact]
        public void GlobalModulesAreThoseInNoProcessAndListsGoByType()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sol");
            // Declares module 900, which is then expected among the global modules after loading.
            File.WriteAllText(path, "solution 4.3.0 \nmodule 900 0 0 1 GlobalVariable|Variables|Variables\n");
            Sdk.mSolutionManager.SyncLoadSolution(path, "");
            // The camera is added inside a process and must not appear among the global modules.
            uint camera = AddModule(Sdk.mProcessManager.SyncAddOneProcess("Typed").nProcessID, "CameraSource", "Camera");
            uint[] global = Global.GetAllGlobalModule().Value.astModuleInfo.Select(m => m.nModuleID).ToArray();
            Assert.Contains(900u, global);
            Assert.DoesNotContain(camera, global);
            // The type lists differ: type 1 holds the camera, type 3 does not, and type 0 holds
            // module 900.
            Assert.Contains(camera, Global.GetModuleListByType(1).Value.astModuleInfo.Select(m => m.nModuleID));
            Assert.DoesNotContain(camera, Global.GetModuleListByType(3).Value.astModuleInfo.Select(m => m.nModuleID));
            Assert.Contains(900u, Global.GetModuleListByType(0).Value.astModuleInfo.Select(m => m.nModuleID));

            // A dynamic parameter with its value is saved and reloaded, then expected back on
            // module 900.
            Sdk.mModuleManager.AddDynamicParam(900, "Speed");
            Sdk.mModuleManager.SetDynamicRunParamValue(900, "Speed", "5");
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sol");
            Sdk.mSolutionManager.SyncSaveSolution(saved, "", IntPtr.Zero, 0);
            Sdk.mSolutionManager.SyncLoadSolution(saved, "");
            Assert.Contains(900u, Global.GetAllGlobalModule().Value.astModuleInfo.Select(m => m.nModuleID));
            Assert.Equal("Speed=5", Sdk.mModuleManager.GetAllDynamicParam(900).Value.astParamInfo.Select(p => p.strParamName + "=" + p.strParamValue).First());
        }

        [Fact]
        public void BindingsListWhatWasBoundUntilUnbound()
        {
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Bound").nProcessID;
            uint variables = AddModule(process, "GlobalVariable", "Variables"), first = AddModule(process, "Blob", "First"), second = AddModule(process, "Blob", "Second");
            // nNum must match the two entries in the array.
            Global.BindGlobalVarParam(new ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST { nNum = 2, astBindGlobalVarList = new[] { Bind(variables, "A", first, "Count"), Bind(variables, "B", second, "Score") } });
            ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO[] bound = Global.GetBindGlobalVarParam(variables);
            // Bindings are listed in the order they were made.
            Assert.Equal(new[] { "A", "B" }, bound.Select(b => StringUtil.UTF8GetString(b.strParamName)));
            Assert.Equal("Score", StringUtil.UTF8GetString(bound[1].stBindValue.stVariableValue.stModuleParam.byParamName));
            // Unbinding by the first source module removes only the binding of A.
            Global.UnBindAllVarParam(variables, new List<uint?> { first });
            Assert.Equal(second, (uint)Assert.Single(Global.GetBindGlobalVarParam(variables)).stBindValue.stVariableValue.stModuleParam.nModuleId);
            ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO never = new ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO { nModuleId = variables, strParamName = StringUtil.UTF8GetFixLenBytes("A", 256) };
            // Unbinding A again, after it is already gone, throws.
            Assert.Throws<VmException>(() => Global.UnBindVarArray(new List<ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO> { never }));
            Sdk.mModuleManager.SetVarReportState(variables, 1);
            // Setting the report state on an unknown module id throws, while a real one is
            // accepted.
            Assert.Throws<VmException>(() => Sdk.mModuleManager.SetVarReportState(99999, 1));
        }

        [Fact]
        public void GlobalScriptRunsOnceRunsOnUntilStoppedAndKeepsItsParameters()
        {
            int reports = 0;
            GlobalScriptReportCallBack onReport = info => reports++;
            Sdk.mSolutionManager.OnGlobalScriptRecvDataCallBack += onReport;
            Global.GlobalScriptOpen();
            Global.GlobalScriptStartRunOnce();
            Sdk.mSolutionManager.GlobalScriptExecuteOnce();
            Sdk.mSolutionManager.OnGlobalScriptRecvDataCallBack -= onReport;
            // Each of the two run-once calls raised one report.
            Assert.Equal(2, reports);
            Global.GlobalScriptStartContinueRun();
            // While the global manager runs the script continuously, a start through the solution
            // manager is refused. After a stop it is accepted.
            Assert.Throws<VmException>(() => Sdk.mSolutionManager.GlobalScriptContinousRunStart());
            Global.GlobalScriptStopRun();
            Sdk.mSolutionManager.GlobalScriptContinousRunStart();
            Sdk.mSolutionManager.GlobalScriptStopExecute();
            string value = null, large = new string('x', 5000);
            Global.GlobalSetParams("Speed=12");
            // The 5000-character value checks that long values are read back whole.
            Global.GlobalSetParams("Text=" + large);
            Global.GlobalGetParams("Speed", ref value);
            Assert.Equal("12", value);
            Global.GlobalGetParams("Text", ref value);
            Assert.Equal(large, value);
            // Asking for a parameter that was never set throws.
            Assert.Throws<VmException>(() => Global.GlobalGetParams("Missing", ref value));
            const int started = unchecked((int)0xE000000D);
            // Both StartGlobalScript entry points fail with 0xE000000D at this point.
            Assert.Equal(started, Assert.Throws<VmException>(() => Global.StartGlobalScript()).errorCode);
            Assert.Equal(started, Assert.Throws<VmException>(() => Sdk.mSolutionManager.StartGlobalScript()).errorCode);
        }
    }
}
