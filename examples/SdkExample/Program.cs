/*
 * Drives one session through the managers of the ServerSDKManager singleton. The solution manager
 * loads the file and later saves it, and the process manager lists processes and modules and runs
 * one. The module manager raises the result of each module. The steps run in that order, with the
 * result and status handlers attached just before the single run, and the exit code reports the
 * outcome.
 */
using System;
using System.IO;
using System.Linq;
using VM.PlatformSDKCS;

namespace SdkExample
{
    /// <summary>
    /// The SDK's example: connects to the platform, loads the solution given on the command line, lists its
    /// processes and modules, runs the first process once, prints what came back and saves the solution to a new
    /// path (the second argument, else beside the system's temporary files).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: SdkExample.exe <solution file> [new solution path]");
                // Exit codes are 1 for a missing argument, 2 for a VmException, and 0 otherwise,
                // including a solution with no processes.
                return 1;
            }
            try
            {
                ServerSDKManager sdk = ServerSDKManager.serverSDKManager;
                Console.WriteLine("Connected to the platform.");
                sdk.mSolutionManager.SyncLoadSolution(args[0], "");
                Console.WriteLine("Loaded " + args[0]);

                ImvsSdkDefine.IMVS_PROCESS_INFO_LIST processes = sdk.mSolutionManager.GetAllProcessList().Value;
                // Bounded by nNum rather than the array length, so entries past the reported count
                // are never read.
                for (int i = 0; i < processes.nNum; i++)
                {
                    ImvsSdkDefine.IMVS_PROCESS_INFO process = processes.astProcessInfo[i];
                    Console.WriteLine("Process {0} \"{1}\"", process.nProcessID, process.strProcessName);
                    foreach (ImvsSdkDefine.IMVS_MODULE_INFO module in sdk.mProcessManager.GetModuleListInProcess(process.nProcessID).Value.astModuleInfo)
                    {
                        Console.WriteLine("  module {0} \"{1}\" ({2})", module.nModuleID, module.strDisplayName, module.strModuleName);
                    }
                }
                // With no processes the program stops here, before any handler is attached or the
                // solution is saved.
                if (processes.nNum == 0)
                {
                    return 0;
                }

                uint processId = processes.astProcessInfo[0].nProcessID;
                Console.WriteLine("Running process {0} once...", processId);
                // Attached before SyncExecuteOnce so that results raised by that run are printed.
                sdk.mModuleManager.OnModuleResultCallBack += PrintResult;
                sdk.mProcessManager.OnWorkStatusCallBack += status =>
                    Console.WriteLine("Process {0} finished: {1}", status.nProcessID, status.nIsExecuteNormal == 1 ? "ok" : "failed");
                sdk.mProcessManager.SyncExecuteOnce(processId);

                // For example, an args[0] of line.sol with no second argument saves to
                // line-saved.sol in the temporary directory.
                string saved = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(args[0]) + "-saved.sol");
                sdk.mSolutionManager.SyncSaveSolution(saved, "", IntPtr.Zero, 0);
                Console.WriteLine("Saved the solution to " + saved);
                sdk.mVmInterfaceManager.DestoryHandle();
                return 0;
            }
            catch (VmException ex)
            {
                // X8 pads the code to eight hex digits, so 31 prints as 0x0000001F.
                Console.WriteLine("Platform error 0x{0:X8}: {1}", ex.errorCode, ex.errorMessage);
                return 2;
            }
        }

        /// <summary>
        /// Prints one header line for the module, then one line per value; a null pInfo leaves only
        /// the header.
        /// </summary>
        private static void PrintResult(ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data result)
        {
            Console.WriteLine("  module {0}: status {1}, run {2}", result.nModuleID, result.nStatus, result.nExecuteCount);
            foreach (ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data value in result.pInfo ?? new ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX_Data[0])
            {
                // nParamType picks the array to join: 1 for ints, 2 for floats, 3 for the strValue
                // of each string and 7 for doubles. Any other type prints only the count
                // nValueNum.
                string text = value.nParamType switch
                {
                    1 => string.Join(", ", value.pIntValue),
                    2 => string.Join(", ", value.pFloatValue),
                    3 => string.Join(", ", value.pStringValue.Select(s => s.strValue)),
                    7 => string.Join(", ", value.pDoubleValue),
                    _ => value.nValueNum + " binary value(s)",
                };
                Console.WriteLine("    {0} = {1}", value.strParamName, text);
            }
        }
    }
}
