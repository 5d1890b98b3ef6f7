/*
 * Wraps the native server SDK calls that export and import processes and group modules, plus the
 * file dialogs that pick paths for them. Every SDK wrapper passes the shared CVmObjectBase.mhandle
 * and turns a non-success return code into a VmException, so callers see either success or an
 * exception. SyncExportProcess is the only method that also waits: it clears a flag, starts the
 * export, and blocks until the export-end handler registered in the constructor records the final
 * error code and sets the flag. The dialog helpers return the chosen file path, or null when the
 * user cancels or reading the path fails; the export ones also return null on a non-STA thread.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Apps.Localization;
using Apps.Log;
using starshipxac.Windows.Shell.Dialogs;
using starshipxac.Windows.Shell.Dialogs.Controls;
using starshipxac.Shell;

namespace VM.PlatformSDKCS
{
    public class CollectionManager
    {
        /// <summary>
        /// 等待标志
        /// </summary>
        private Boolean mWaitSaveCollectionFlag;
        /// <summary>
        /// Error code from the last export-end callback. SyncExportProcess throws it as a
        /// VmException when it is not success, then resets it to success.
        /// </summary>
        private int mErrorCode;

        public CollectionManager()
        {
            // OnProcessExportEndCallBack is reached through the type name, so it is shared by all
            // instances. Each CollectionManager constructed here adds its own handler, and every
            // subscribed instance records the result of a process export that ends.
            CVmObjectBase.OnProcessExportEndCallBack += new ProcessExportEndCallBack(CVmObjectBase_OnProcessExportEndCallBack);
        }

        /// <summary>
        /// Handler for the shared export-end event. The flag it sets is the one SyncExportProcess
        /// clears before starting and waits on afterwards.
        /// </summary>
        void CVmObjectBase_OnProcessExportEndCallBack(ImvsSdkDefine.IMVS_EXPORT_PROCESS_END_INFO processExportEndInfo)
        {
            // The code is stored before the flag is set, so a waiter released by the flag reads
            // this export's code rather than an older one.
            mErrorCode = processExportEndInfo.nErrorCode;
            mWaitSaveCollectionFlag = true;
        }

        /// <summary>
        /// 集合管理-导出单个流程
        /// </summary>
        /// <param name="nProcessId">流程ID</param>
        /// <param name="strPath">文件路径</param>
        /// <param name="strPassword">密码</param>
        public void ExportProcess(uint nProcessId, string strPath, string strPassword)
        {
         
            int nRet = (int) ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            // Unlike SyncExportProcess, this method neither clears nor waits on the completion
            // flag. It reports only the return code of the start call.
            nRet = ServerSDKAPI.IMVS_ExportProcess(
                        CVmObjectBase.mhandle,
                        nProcessId,
                        strPath,
                        strPassword);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }

        /// <summary>
        /// Errors are checked in two stages: first the immediate return code of IMVS_ExportProcess,
        /// then the code delivered later through the export-end handler.
        /// </summary>
        public void SyncExportProcess(uint nProcessId, string strPath, string strPassword)
        {

            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;
            // The flag must be cleared before the SDK call. If it were cleared after, a callback
            // arriving in between would have its true overwritten, and the wait would not be
            // released by it.
            mWaitSaveCollectionFlag = false;
            nRet = ServerSDKAPI.IMVS_ExportProcess(
                        CVmObjectBase.mhandle,
                        nProcessId,
                        strPath,
                        strPassword);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
            // Clears the shared module manager's ParamSeted only once the export has been
            // accepted. On an immediate failure above, it is left as it was.
            ServerSDKManager.serverSDKManager.mModuleManager.ParamSeted = false;
            // The flag is passed by reference so the waiter sees the true assigned by the callback
            // handler.
            Dorderix.Util.SyncWaitor.Wait(ref mWaitSaveCollectionFlag);
            if (mErrorCode != (int) ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(mErrorCode);
                // Reset to success before throwing, so the stored failure does not outlive this
                // call.
                mErrorCode = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS;
                throw vmException;
            }
        }

        /// <summary>
        /// 集合管理-导入单个流程
        /// </summary>
        /// <param name="strPath">文件路径</param>
        /// <param name="strPassword">密码</param>
        /// <param name="nIsIgnoreGlobal">全局模块是否覆盖 0：覆盖；1：忽略</param>
        /// <param name="nIdAllocateWay">流程ID处理方式： 0：优先使用原ID (文件中id与现有ID有冲突，则系统重新分配) 1:强制优先使用原ID 2：重新分配 </param>
        public void ImportProcess(string strPath, string strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay)
        {
         
            int nRet = (int) ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_ImportProcess(
                        CVmObjectBase.mhandle,
                        strPath,
                        strPassword,
                        nIsIgnoreGlobal,
                        nIdAllocateWay);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }

        public ImvsSdkDefine.IMVS_PROCESS_INFO? SyncImportProcess(string strPath, string strPassword, uint nIsIgnoreGlobal, uint nIdAllocateWay)
        {
            ImvsSdkDefine.IMVS_PROCESS_INFO stProcessInfo = new ImvsSdkDefine.IMVS_PROCESS_INFO();
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;
            // The synchronous SDK import fills stProcessInfo through the ref parameter.
            nRet = ServerSDKAPI.IMVS_SyncImportProcess(
                        CVmObjectBase.mhandle,
                        strPath,
                        strPassword,
                        nIsIgnoreGlobal,
                        nIdAllocateWay,
                        ref stProcessInfo);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
            // The nullable return always carries a value when this method returns, because every
            // failure throws above.
            return stProcessInfo;
        }

        /// <summary>
        /// 集合管理-导出单个流程组模块
        /// </summary>
        /// <param name="nGroupId">流程组模块ID，nGroupLevel=3时为流程组模块ID，2时为流程ID</param>
        /// <param name="nGroupLevel">导出级别(2/3 只支持3了)</param>
        /// <param name="strPath">文件路径</param>
        /// <param name="strPassword">密码</param>
        public void ExportGroup(uint nGroupId, uint nGroupLevel, string strPath, string strPassword)
        {
         
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_ExportGroupModule
                     (CVmObjectBase.mhandle,
                       nGroupId,
                       nGroupLevel,
                       strPath,
                       strPassword);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }

        /// <summary>
        /// Calls the SDK's synchronous group export directly. Unlike SyncExportProcess, it touches
        /// neither the wait flag nor ParamSeted.
        /// </summary>
        public void SyncExportGroupModule(uint nGroupId, uint nGroupLevel, string strPath, string strPassword)
        {
         
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_SyncExportGroupModule
                     (CVmObjectBase.mhandle,
                       nGroupId,
                       nGroupLevel,
                       strPath,
                       strPassword);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }
        /// <summary>
        /// 集合管理-单个流程组模块导入
        /// </summary>
        /// <param name="nProcessID">单个流程ID</param>
        /// <param name="nGroupID">流程组模块ID</param>
        /// <param name="strPath">文件路径</param>
        /// <param name="strPassword">密码</param>
        /// <param name="nIdAllocateWay">流程ID处理方式： 0：优先使用原ID (文件中id与现有ID有冲突，则系统重新分配) 1:强制优先使用原ID 2：重新分配 </param>
        public void ImportGroup(uint nProcessID, uint nGroupID, string strPath, string strPassword, uint nIdAllocateWay)
        {
         
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_ImportGroupModule
                     (CVmObjectBase.mhandle,
                       nProcessID,
                       nGroupID,
                       strPath,
                       strPassword,
                       nIdAllocateWay);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }

        /// <summary>
        /// Imports a group file into process nProcessID and returns the module info the SDK writes
        /// into stModuleInfo. Parameters match ImportGroup except that there is no target group ID.
        /// </summary>
        public ImvsSdkDefine.IMVS_MODULE_INFO ImportIndependentGroup(uint nProcessID, string strPath, string strPassword, uint nIdAllocateWay)
        {
         
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;
            ImvsSdkDefine.IMVS_MODULE_INFO stModuleInfo = new ImvsSdkDefine.IMVS_MODULE_INFO();
            nRet = ServerSDKAPI.IMVS_ImportIndependentGroup(CVmObjectBase.mhandle,
                                                            nProcessID,
                                                            strPath,
                                                            strPassword,
                                                            nIdAllocateWay,
                                                            ref stModuleInfo);
            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }

            return stModuleInfo;
        }

        /// <summary>
        /// 打开对话框 弹出导出对话框 导出
        /// </summary>
        /// <returns></returns>
        public string OpenExportDialog(string fileDes, string filter, string initPath = null)
        {
            string path = initPath;
            // WinForms common dialogs need a single-threaded apartment and ShowDialog throws on
            // other threads, so the method returns null instead of opening the dialog.
            if ((int)System.Threading.Thread.CurrentThread.GetApartmentState() != (int)ApartmentState.STA)// 非STA线程不打开对话框
            {
                return null;
            }
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                string strTitle = AppLocalizationService.GetLang("导出");
                // Only the English UI gets a space between the localized verb and the description.
                // For example, "Export" + " " + the localized fileDes gives "Export Solution",
                // while other languages join the two parts directly.
                if (AppLocalizationService.GetLang("Language") == "English")
                {
                    strTitle += " ";
                }
                strTitle += AppLocalizationService.GetLang(fileDes);
                saveFileDialog.Title = strTitle;
                // WinForms expects description|pattern pairs, so filter must start with the
                // separator. For example, a localized description "Solution" and filter "|*.sol"
                // give "Solution|*.sol". A malformed result makes the setter throw
                // ArgumentException.
                saveFileDialog.Filter = AppLocalizationService.GetLang(fileDes) + filter;

                // initPath only seeds the starting folder, and only when that directory exists. It
                // is never returned: OK replaces it with the chosen file, and cancel returns null.
                if (path != null && Directory.Exists(path))
                {
                    saveFileDialog.InitialDirectory = path;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Reading the chosen name is wrapped so that a failure is logged and reported
                    // as null, the same as a cancel.
                    try
                    {
                        path = saveFileDialog.FileName;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error("Export error: " + e.Message);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            return path;
        }



        /// <summary>
        /// Variant built on the shell file dialog that adds a checkbox. exportFlag reports whether
        /// the box was ticked, and stays false on cancel, on a non-STA thread, or when reading the
        /// result fails.
        /// </summary>
        public string OpenExportDialog(string fileDes, string filter, out bool exportFlag, string initPath = null)
        {
            string path = initPath;
            exportFlag = false;
            if ((int)System.Threading.Thread.CurrentThread.GetApartmentState() != (int)ApartmentState.STA)// 非STA线程不打开对话框
            {
                return null;
            }
            using (FileSaveDialog saveFileDialog = new FileSaveDialog())
            {
                string strTitle = AppLocalizationService.GetLang("导出");
                if (AppLocalizationService.GetLang("Language") == "English")
                {
                    strTitle += " ";
                }
                strTitle += AppLocalizationService.GetLang(fileDes);
                saveFileDialog.Title = strTitle;
                // Here filter is passed on its own, without the description prefix used by the
                // SaveFileDialog overloads. It serves both as the pattern of the single file type
                // and as the default extension.
                saveFileDialog.FileTypeFilters = new FileTypeFilterCollection()
                {
                    new FileTypeFilter(AppLocalizationService.GetLang(fileDes), filter)
                };
                saveFileDialog.DefaultFileExtension = filter;
                if (path != null && Directory.Exists(path))
                {
                    saveFileDialog.InitialFolder = new ShellFolder(ShellItem.FromParsingName(path));
                }
                // The checkbox label is a fixed string that is not passed through
                // AppLocalizationService. Its state is read back only after the user confirms.
                FileDialogCheckBox fileDialogCheckBox = new FileDialogCheckBox("11", "导出模块文件", false);
                saveFileDialog.Controls.Add(fileDialogCheckBox);
                if (saveFileDialog.Show() == FileDialogResult.Ok)
                {
                    try
                    {
                        path = saveFileDialog.ShellFile.Path;
                        exportFlag = fileDialogCheckBox.IsChecked;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error("Export error: " + e.Message);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            return path;
        }

        /// <summary>
        /// 打开对话框 弹出导出对话框 导出 抛出路径异常
        /// </summary>
        /// <returns></returns>
        public string OpenExportDialogNotifyError(string fileDes, string filter, string initPath = null)
        {
            string path = initPath;
            if ((int)System.Threading.Thread.CurrentThread.GetApartmentState() != (int)ApartmentState.STA)// 非STA线程不打开对话框
            {
                return null;
            }
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                string strTitle = AppLocalizationService.GetLang("导出");
                if (AppLocalizationService.GetLang("Language") == "English")
                {
                    strTitle += " ";
                }
                strTitle += AppLocalizationService.GetLang(fileDes);
                saveFileDialog.Title = strTitle;
                saveFileDialog.Filter = AppLocalizationService.GetLang(fileDes) + filter;

                if (path != null && Directory.Exists(path))
                {
                    saveFileDialog.InitialDirectory = path;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        path = saveFileDialog.FileName;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error("Export error: " + e.Message);
                        // Unlike OpenExportDialog, a failure reading the chosen name is logged and
                        // then rethrown to the caller. A non-STA thread and cancel still return
                        // null.
                        throw e;
                    }
                }
                else
                {
                    return null;
                }
            }

            return path;
        }

        /// <summary>
        /// 打开对话框 弹出导入对话框 导入
        /// </summary>
        /// <returns></returns>
        public string OpenImportDialog(string fileDes, string filter, string initPath = null)
        {
            string path = initPath;
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // The dialog refuses names of files or folders that do not exist and allows only
                // one selection. A non-null result therefore names a single file that existed when
                // the user confirmed.
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Multiselect = false;

                if (path != null && Directory.Exists(path))
                    openFileDialog.InitialDirectory = path;

                string strTitle = AppLocalizationService.GetLang("导入");
                if (AppLocalizationService.GetLang("Language") == "English")
                {
                    strTitle += " ";
                }
                strTitle += AppLocalizationService.GetLang(fileDes);
                openFileDialog.Title = strTitle;
                // Uses the same description-plus-filter composition as the SaveFileDialog export
                // helpers, so filter must again carry the separator and the pattern.
                openFileDialog.Filter = AppLocalizationService.GetLang(fileDes) + filter;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        path = openFileDialog.FileName;
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error("Import error: " + e.Message);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }

            return path;
        }
    }
}
