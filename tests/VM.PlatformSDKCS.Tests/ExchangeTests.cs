/*
 * Tests export and import of processes and groups. They go through the collection, process and
 * module managers and also through the raw server API. They check new or reused ids, parameters,
 * subscriptions and bindings on the copies, and the error codes for missing files, wrong passwords
 * and wrong file kinds. The WinForms export and import dialogs are driven by AsUser, which answers
 * them from a timer on an STA thread. Each export goes to a fresh temporary folder from NewDir.
 * Modules are added with GlobalTests.AddModule.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VM.PlatformSDKCS.Tests
{
    /// <summary>
    /// Export and import of processes and groups, and the file dialogs that choose their files.
    /// </summary>
    public class ExchangeTests
    {
        private static ServerSDKManager Sdk => ServerSDKManager.serverSDKManager;
        private static CollectionManager Collection => Sdk.mCollectionManager;

        /// <summary>
        /// Runs a dialog call on an STA thread while a timer plays the user: for each new dialog on top it types
        /// "text" of the next "text|button" answer into the focused box and presses the button. Never waits forever.
        /// </summary>
        private static T AsUser<T>(Func<T> call, params string[] answers)
        {
            // Set on the worker thread and read only after Join returns.
            T result = default(T);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                int next = 0;
                Form answered = null;
                // A WinForms timer ticks through the message loop of the thread that created it.
                // The modal dialog's loop therefore fires the ticks while call() is blocked.
                using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // The last open form is taken as the dialog on top.
                        Form top = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
                        // Does nothing if there is no form, if the top form was already answered,
                        // or if all answers are used. Each form therefore gets at most one answer.
                        if (null == top || top == answered || next == answers.Length)
                        {
                            return;
                        }
                        // "a.prc|Save" types a.prc and clicks Save. "|Yes" clicks Yes without
                        // typing.
                        string[] answer = answers[next].Split('|');
                        Control box = Find(top, c => c.Focused);
                        // Ampersands are removed because they mark mnemonics, so a button
                        // captioned "&Save" matches "Save".
                        Button button = (Button)Find(top, c => c is Button && c.Text.Replace("&", "") == answer[1]);
                        // If the focused box or the button is not there yet, the answer is kept
                        // for a later tick.
                        if (null == box || null == button)
                        {
                            return;
                        }
                        answered = top;
                        next++;
                        // An empty text part leaves the box as it is.
                        if (answer[0].Length > 0)
                        {
                            box.Text = answer[0];
                        }
                        button.PerformClick();
                    };
                    timer.Start();
                    try
                    {
                        result = call();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
            });
            // A background thread cannot keep the test process alive if a dialog never closes.
            thread.IsBackground = true;
            // The file dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // After 20 seconds the test fails instead of waiting for a dialog that got no usable
            // answer.
            Assert.True(thread.Join(20000), "the dialog is still open");
            // An exception thrown by the call on the worker thread fails the test here.
            Assert.Null(error);
            return result;
        }

        /// <summary>
        /// Searches depth first, checking the root before its children, and returns the first match
        /// or null.
        /// </summary>
        private static Control Find(Control root, Func<Control, bool> match)
        {
            if (match(root))
            {
                return root;
            }
            foreach (Control child in root.Controls)
            {
                Control found = Find(child, match);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        private static string NewDir()
        {
            // The GUID makes each folder unique, so exports from different tests never collide.
            string dir = Path.Combine(Path.GetTempPath(), "hS6-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string Param(uint module, string name)
        {
            string value = null;
            Sdk.mModuleManager.GetParamValue(module, name, ref value);
            return value;
        }

        private static ImvsSdkDefine.IMVS_MODULE_INFO[] Modules(uint process)
        {
            // Value throws if the call returned no list.
            return Sdk.mProcessManager.GetModuleListInProcess(process).Value.astModuleInfo;
        }

        [Fact]
        public void ExportedProcessImportsBackWithItsModulesUnderIdsAsAsked()
        {
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Exported").nProcessID;
            // The Blob module is added first and the camera second, so copies[0] and copies[1]
            // below follow that order.
            uint module = GlobalTests.AddModule(process, "Blob", "Finder"), source = GlobalTests.AddModule(process, "Camera", "Source");
            Sdk.mModuleManager.SetParamValue(module, "Threshold", "42");
            // Links the finder's input image to the camera's output. The copy's link is checked
            // below.
            Sdk.mModuleManager.SubscribeResult(new ImvsSdkDefine.IMVS_SUBSCRIBE_BASIC_INFO { nSubModuleID = module, strParamName = "InImage" },
                new ImvsSdkDefine.IMVS_PUBLISH_BASIC_INFO { nPubModuleID = source, strParamName = "OutImage", strIndexContent = "" });
            string file = Path.Combine(NewDir(), "a.prc");
            Collection.SyncExportProcess(process, file, "pw");
            // The exported file's version can be read back with the same password.
            Assert.Equal("4.3.0", Sdk.mProcessManager.GetPrcVersion(file, "pw"));
            ImvsSdkDefine.IMVS_PROCESS_INFO copy = Collection.SyncImportProcess(file, "pw", 0, 0).Value;
            Assert.NotEqual(process, copy.nProcessID);
            Assert.Equal("Exported", copy.strProcessName);
            ImvsSdkDefine.IMVS_MODULE_INFO[] copies = Modules(copy.nProcessID);
            // Modules keep their order in the copy, so the first one is the copied finder.
            ImvsSdkDefine.IMVS_MODULE_INFO copied = copies[0];
            Assert.True("Finder" == copied.strDisplayName && module != copied.nModuleID);
            Assert.Equal("42", Param(copied.nModuleID, "Threshold"));
            // The copied subscription points at the copied camera, not the original, so links are
            // remapped to the new ids.
            Assert.Equal(copies[1].nModuleID, Sdk.mModuleManager.GetMultiModuleSubscribe(ModuleTests.Ids(copied.nModuleID)).astSubscribeInfo.Single().nPubModuleID);
            // Importing with a last argument of 2 gives yet another process id.
            Assert.NotEqual(copy.nProcessID, Sdk.mProcessManager.SyncImportProcess(file, "pw", false, 2).Value.nProcID);
            // A last argument of 1 gives back the original process id. The next line shows that
            // its module ids and order are unchanged.
            Assert.Equal(process, Sdk.mProcessManager.SyncImportProcess(file, "pw", false, 1).Value.nProcID);
            Assert.Equal(new[] { module, source }, Modules(process).Select(m => m.nModuleID));
        }

        [Fact]
        public void ExportedGroupImportsBackWithItsMembers()
        {
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Grouped").nProcessID, target = Sdk.mProcessManager.SyncAddOneProcess("Target").nProcessID;
            uint group = GlobalTests.AddModule(process, "Group", "Group1"), member = GlobalTests.AddModule(process, "Blob", "Member");
            // The member must be inside the group so that exporting the group takes it along.
            Sdk.mModuleManager.MoveToGroup(group, member);
            Sdk.mModuleManager.SetParamValue(member, "Threshold", "7");
            var binding = new ImvsSdkDefine.IMVS_BIND_MODULE_PARAM_INFO { nModuleId = member, strParamName = "Threshold", nBindModuleId = group, strBindParamName = "Area" };
            // Binds the member's Threshold to the group's Area. nNum matches the single entry.
            Sdk.mModuleManager.SetModuleParamBinding(new ImvsSdkDefine.IMVS_BIND_MODULE_PARAM_INFO_LIST { nNum = 1, astBindModuVarList = new[] { binding } });
            string file = Path.Combine(NewDir(), "g.gro");
            Sdk.mModuleManager.SyncExportGroupModule(group, 3, file, "");
            Assert.Equal("4.3.0", Sdk.mModuleManager.GetGroVersion(file, ""));
            ImvsSdkDefine.IMVS_MODULE_INFO copy = Collection.ImportIndependentGroup(target, file, "", 0);
            // The imported group gets a new id in the target process and keeps its display name.
            Assert.True(group != copy.nModuleID && target == copy.nProcessID && "Group1" == copy.strDisplayName);
            // The copied group has exactly one member at its first layer.
            ImvsSdkDefine.IMVS_MODULE_INFO copiedMember = Assert.Single(Sdk.mProcessManager.GetFirstLayerModuleTree(copy.nModuleID, 1).Value.astNodeInfo);
            Assert.Equal("7", Param(copiedMember.nModuleID, "Threshold"));
            // The copied binding points at the copied group, not the original group.
            Assert.Equal(copy.nModuleID, Sdk.mModuleManager.GetModuleParamBindingList(copiedMember.nModuleID, 0, 10).Value.astBindModuVarList[0].nBindModuleId);
            // Importing the file again into the copied group leaves it with two first-layer nodes.
            Collection.ImportGroup(target, copy.nModuleID, file, "", 2);
            Assert.Equal(2, Sdk.mProcessManager.GetFirstLayerModuleTree(copy.nModuleID, 1).Value.astNodeInfo.Length);
            // Exporting with 2 instead of 3 as the second argument throws.
            Assert.Throws<VmException>(() => Collection.ExportGroup(group, 2, file, ""));
        }

        [Fact]
        public void ImportRefusesMissingFilesWrongPasswordsAndOtherKinds()
        {
            // 0xE0000009 marks file errors and 0xE0000008 marks a wrong password.
            const int fileError = unchecked((int)0xE0000009), passwordError = unchecked((int)0xE0000008);
            string missing = Path.Combine(NewDir(), "missing.prc"), file = Path.Combine(NewDir(), "b.prc");
            // Every import path reports a missing file with the same code.
            Assert.Equal(fileError, Assert.Throws<VmException>(() => Collection.SyncImportProcess(missing, "", 0, 0)).errorCode);
            Assert.Equal(fileError, Assert.Throws<VmException>(() => Sdk.mProcessManager.SyncImportProcess(missing, "", false, 0)).errorCode);
            Assert.Equal(fileError, Assert.Throws<VmException>(() => Sdk.mModuleManager.SyncImportGroupModule(Sdk.mProcessManager.SyncAddOneProcess("Into").nProcessID, 0, missing, "", 0)).errorCode);
            Collection.SyncExportProcess(Sdk.mProcessManager.SyncAddOneProcess("Locked").nProcessID, file, "pw");
            Assert.Equal(passwordError, Assert.Throws<VmException>(() => Collection.ImportProcess(file, "other", 0, 2)).errorCode);
            // Reading a group version from a process file counts as a file error, even with the
            // right password.
            Assert.Equal(fileError, Assert.Throws<VmException>(() => Sdk.mModuleManager.GetGroVersion(file, "pw")).errorCode);
        }

        [Fact]
        public void ExportDialogsGiveTheChosenPathAndOpenOnlyOnAnStaThread()
        {
            string dir = NewDir();
            // Called on the test thread rather than through AsUser, no dialog opens and null comes
            // back.
            Assert.Null(Collection.OpenExportDialog("Process", "|*.prc", dir));
            // The typed name is returned joined to the starting folder.
            Assert.Equal(Path.Combine(dir, "a.prc"), AsUser(() => Collection.OpenExportDialog("Process", "|*.prc", dir), "a.prc|Save"));
            bool exportFlag = false;
            // This overload asks a second question. Answering Yes sets exportFlag.
            Assert.Equal(Path.Combine(dir, "b.prc"), AsUser(() => Collection.OpenExportDialog("Process", "*.prc", out exportFlag, dir), "b.prc|Save", "|Yes"));
            Assert.True(exportFlag);
            // Cancelling gives null.
            Assert.Null(AsUser(() => Collection.OpenExportDialogNotifyError("Process", "|*.prc", dir), "|Cancel"));
        }

        [Fact]
        public void ImportDialogGivesTheChosenFile()
        {
            string dir = NewDir();
            // The file has to exist before the Open dialog can accept it.
            File.WriteAllText(Path.Combine(dir, "c.prc"), "");
            Assert.Equal(Path.Combine(dir, "c.prc"), AsUser(() => Collection.OpenImportDialog("Process", "|*.prc", dir), "c.prc|Open"));
        }

        [Fact]
        public void ServerApiExportsAProcessSynchronouslyAndImportsItBack()
        {
            IntPtr handle = CVmObjectBase.mhandle;
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Synced").nProcessID;
            Sdk.mModuleManager.SetParamValue(GlobalTests.AddModule(process, "Blob", "Finder"), "Threshold", "8");
            string file = Path.Combine(NewDir(), "s.prc");
            // The raw API returns 0 on success.
            Assert.Equal(0, ServerSDKAPI.IMVS_SyncExportProcess(handle, process, file, "pw"));
            var info = new ImvsSdkDefine.IMVS_SYNC_IMPORT_PROCESS_INFO();
            // Mode 2 imports as a new process and fills info with its id and name.
            Assert.Equal(0, ServerSDKAPI.IMVS_PF_ImportProcess(handle, file, "pw", false, 2, ref info));
            Assert.True(process != info.nProcID && "Synced" == info.strProcName);
            Assert.Equal("8", Param(Assert.Single(Modules(info.nProcID)).nModuleID, "Threshold"));
            // A wrong password gives the same code as through the managers.
            Assert.Equal(unchecked((int)0xE0000008), ServerSDKAPI.IMVS_PF_ImportProcess(handle, file, "other", false, 2, ref info));
            Assert.Equal(0, ServerSDKAPI.IMVS_NotifyLoadSolutionEnd(handle, 0x10, 0));
        }

        [Fact]
        public void ServerApiExportsTheModulesLastResultsIntoTheCallersBuffer()
        {
            IntPtr handle = CVmObjectBase.mhandle;
            uint process = Sdk.mProcessManager.SyncAddOneProcess("Pasted").nProcessID, module = GlobalTests.AddModule(process, "Blob", "Finder");
            Sdk.mModuleManager.SetParamValue(module, "Threshold", "8");
            // Runs the process once, so the module has last results to export.
            Sdk.mProcessManager.SyncExecuteOnce(process);
            uint length = 0;
            string text;
            // The using block disposes what CoverToExList returned once the native calls have used
            // ids.
            using (new ImvsSdkDefine.IMVS_MODULE_ID_LIST { nNum = 1, anModuleId = new[] { module } }.CoverToExList(out var ids))
            {
                // A call with no buffer fails with 0xE0000012 and sets length to the size needed.
                Assert.Equal(unchecked((int)0xE0000012), ServerSDKAPI.IMVS_GetDataForExportOperator(handle, ref ids, IntPtr.Zero, 0, ref length));
                // A buffer of the reported length is allocated and freed right after the text is
                // copied out.
                IntPtr buffer = Marshal.AllocHGlobal((int)length);
                Assert.Equal(0, ServerSDKAPI.IMVS_GetDataForExportOperator(handle, ref ids, buffer, length, ref length));
                text = Marshal.PtrToStringAnsi(buffer, (int)length);
                Marshal.FreeHGlobal(buffer);
            }
            // The exported text has one result line per module, followed by one value line for
            // Threshold.
            Assert.Equal("result " + module + "\nvalue R 3 1 0 0 0 3800 Threshold\n", text);
            // Empty export and import requests still return 0.
            Assert.Equal(0, ServerSDKAPI.IMVS_ExportModuleData(handle, new ImvsSdkDefine.IMVS_PF_EXPORT_MODULE_DATA_LIST()));
            Assert.Equal(0, ServerSDKAPI.IMVS_ImportModuleData(handle, new ImvsSdkDefine.IMVS_IMPORT_MODULE_DATA_INPUT()));
        }
    }
}
