/*
 * Wraps the native server SDK calls for global modules: listing modules, binding and unbinding
 * global variables to module parameters, and controlling the global script. Each wrapper passes
 * CVmObjectBase.mhandle and throws VmException for a non-success return code. List queries that
 * receive a native pointer copy the structure into managed form before asking the SDK to release
 * that memory. Binding reads are split into pages, and unbinds into batches, of 128 entries. Both
 * bulk operations call ServerSDKManager.serverSDKManager.mGlobalModuleManager rather than this
 * instance, so they depend on that shared manager being set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DorderixExternalCall.Common;

namespace VM.PlatformSDKCS
{
    public class GlobalModuleManager
    {
        public GlobalModuleManager()
        {

        }
        /// <summary>
        /// 按类型获取模块列表
        /// </summary>
        public ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST? GetModuleListByType(uint nModuleType)
        {
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST stProcessBasicInfo = new ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST();
            IntPtr hobject = IntPtr.Zero;
            // The SDK hands back a pointer to memory it allocated. A zero pointer with a success
            // code leaves the result as an empty, default-constructed list.
            nRet = ServerSDKAPI.IMVS_GetModuleListByType(CVmObjectBase.mhandle, nModuleType, ref hobject);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }

            if (IntPtr.Zero != hobject)
            {  
                ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST_EX stIntPrt = new ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST_EX();
                // The contents are copied out first and the pointer is released afterwards.
                // Reversing the order would read memory the SDK has already freed. The release
                // type passed names the module basic info list returned by this call.
                ExternalCallHelper.PtrToStructureWithoutFree(hobject, ref stIntPrt);
                stProcessBasicInfo = new ImvsSdkDefine.IMVS_MODULE_BASIC_INFO_LIST(stIntPrt);
                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_BASIC_INFO_LIST, hobject);
                // A failed release throws even though the list was already copied, so the caller
                // gets no result in that case.
                if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
                {
                    VmException vmException = new VmException(nRet);
                    throw vmException;
                }

                hobject = IntPtr.Zero;
            }

            return stProcessBasicInfo;
        }
        /// <summary>
        /// 表达式绑定全局变量
        /// 接口可以输入语言或者表达式
        /// </summary>
        /// <param name="stGlobalVarInfo"></param>
        public void BindGlobalVarParam(ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo)
        {
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_BindGlobalVarParam(CVmObjectBase.mhandle, stGlobalVarInfo);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }
        /// <summary>
        /// 解绑全局变量
        /// </summary>
        /// <param name="stGlobalVarInfo"></param>
        public void UnBindGlobalVarParam(ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST stGlobalVarInfo)
        {
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;

            nRet = ServerSDKAPI.IMVS_UnBindGlobalVarParam(CVmObjectBase.mhandle, stGlobalVarInfo);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }
        }
        /// <summary>
        /// 获取全局变量绑定的全局参数
        /// </summary>
        /// <param name="nModuleId"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO[] GetBindGlobalVarParam(uint nModuleId)
        {
            List<ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO> arrParamInfo = new List<ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO>();
            ImvsSdkDefine.IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST stReturnBindParams = new ImvsSdkDefine.IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST();
            try
            {
                // Reads all bindings in pages of up to 128, each page starting at the number of
                // entries collected so far. For example, with nTotalNum 300 the requests start at
                // 0, 128 and 256 and return 128, 128 and 44 entries. The paged overload throws on
                // failure, so Value always has a value here, and a total of 0 yields an empty
                // array.
                stReturnBindParams = ServerSDKManager.serverSDKManager.mGlobalModuleManager.GetBindGlobalVarParam(nModuleId, 0, 128).Value;
                int nCount = 0;
                while (nCount < stReturnBindParams.nTotalNum)
                {
                    for (int i = 0; i < stReturnBindParams.nNum; i++)
                    {


                        // Only the first nNum entries of the current page are taken, and nCount
                        // advances by one for each.
                        arrParamInfo.Add(stReturnBindParams.astBindGlobalVarList[i]);
                        ++nCount;

                    }
                    if (nCount < stReturnBindParams.nTotalNum)
                    {
                        try
                        {
                            stReturnBindParams = ServerSDKManager.serverSDKManager.mGlobalModuleManager.GetBindGlobalVarParam(nModuleId, nCount, 128).Value;
                        }
                        catch (VmException e)
                        {

                            throw e;
                        }

                    }
                }
            }
            catch (VmException e)
            {

                throw e;
            }
            return arrParamInfo.ToArray();
        }
        /// <summary>
        /// 分页获取模块中的绑定参数
        /// </summary>
        /// <param name="nModuleId"></param>
        /// <param name="nIndex"></param>
        /// <param name="nQueNum"></param>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST? GetBindGlobalVarParam(uint nModuleId, int nIndex, int nQueNum)
        {
            // nIndex is the offset of the first binding and nQueNum the number requested. The SDK
            // fills stParamInfo, including the nNum and nTotalNum that the bulk overload pages
            // with.
            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;
            ImvsSdkDefine.IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST stParamInfo = new ImvsSdkDefine.IMVS_GET_BIND_GLOBALVAR_PARAM_INFO_LIST();
            nRet = ServerSDKAPI.IMVS_GetBindGlobalVarParam(CVmObjectBase.mhandle, nModuleId, nIndex, nQueNum, ref stParamInfo);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }

            return stParamInfo;
        }


        /// <summary>
        /// 获取所有全局模块信息
        /// </summary>
        /// <returns></returns>
        public ImvsSdkDefine.IMVS_MODULE_INFO_LIST? GetAllGlobalModule()
        {

            int nRet = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_INTERNAL_ERROR;
            ImvsSdkDefine.IMVS_MODULE_INFO_LIST stModuleInfoList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST();
            IntPtr hobject = IntPtr.Zero;
            nRet = ServerSDKAPI.IMVS_GetAllGlobalModule(CVmObjectBase.mhandle, ref hobject);

            if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(nRet);
                throw vmException;
            }

            if (hobject != IntPtr.Zero)
            {
                ImvsSdkDefine.IMVS_MODULE_INFO_LIST_EX stIntPrt = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST_EX();
                // Uses the same copy-then-release order as GetModuleListByType, with the release
                // type for the full module info list.
                ExternalCallHelper.PtrToStructureWithoutFree(hobject, ref stIntPrt);
                stModuleInfoList = new ImvsSdkDefine.IMVS_MODULE_INFO_LIST(stIntPrt);
                nRet = ServerSDKAPI.IMVS_ReleaseDynamicMemory(CVmObjectBase.mhandle, ImvsSdkDefine.IMVS_RELEASE_MEMORY_TYPE.RELEASE_MEMORY_STRUCT_MODU_INFO_LIST, hobject);
                if (nRet != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
                {
                    VmException vmException = new VmException(nRet);
                    throw vmException;
                }

                hobject = IntPtr.Zero;
            }

            return stModuleInfoList;
        }
        /// <summary>
        /// 解绑绑定变量参数
        /// </summary>
        /// <param name="nVarModuleId"></param>
        /// <param name="nModuleId"></param>
        public void UnBindAllVarParam(uint nVarModuleId, List<uint?> nModuleId)
        {
            // Collects every binding of the global-variable module nVarModuleId and keeps only
            // those whose bound parameter belongs to a module listed in nModuleId. With a null
            // list every binding is skipped, and UnBindVarArray receives an empty list and makes
            // no call.
            ImvsSdkDefine.IMVS_BIND_GLOBALVAR_PARAM_INFO[] stBindParam = GetBindGlobalVarParam(nVarModuleId);
            List<ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO> listParamUnBind = new List<ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO>();
            for (int i = 0; i < stBindParam.Length; i++)
            {
                int nModuleIdBindValue = stBindParam[i].stBindValue.stVariableValue.stModuleParam.nModuleId;
                if (null == nModuleId)
                {
                    continue;
                }
                // The int module id is cast to uint and compared against the nullable entries, so
                // null entries never match.
                if (!nModuleId.Contains((uint)nModuleIdBindValue))
                {
                    continue;
                }
                ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO stUnBindInfo = new ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO();
                stUnBindInfo.nModuleId = nVarModuleId;
                stUnBindInfo.strParamName = stBindParam[i].strParamName;
                stUnBindInfo.stBindValue.eVarType = ImvsSdkDefine.IMVS_ENUM_SUBSCRIBE_VAR_TYPE.SUBSCRIBE_VAR_VARIABLE;
                stUnBindInfo.stBindValue.stVariableValue.eIndexType = ImvsSdkDefine.IMVS_ENUM_SUBSCRIBE_INDEX_TYPE.SUBSCRIBE_INDEX_ALL;
                // Each record targets a variable binding over all indexes, with "All" written into
                // a fixed 256-byte UTF-8 buffer. The module id, parameter names and global
                // variable type are copied unchanged from the binding being removed.
                stUnBindInfo.stBindValue.stVariableValue.strIndexConstant = StringUtil.UTF8GetFixLenBytes("All", 256);
                stUnBindInfo.stBindValue.stVariableValue.stModuleParam.nModuleId = nModuleIdBindValue;
                stUnBindInfo.stBindValue.stVariableValue.stModuleParam.byParamName = stBindParam[i].stBindValue.stVariableValue.stModuleParam.byParamName;
                stUnBindInfo.eGlobalVarType = stBindParam[i].eGlobalVarType;
                listParamUnBind.Add(stUnBindInfo);

            }
            UnBindVarArray(listParamUnBind);
        }

        public void UnBindVarArray(List<ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO> stUnBindList)
        {
            // A null or empty list returns without any SDK call.
            if (null == stUnBindList || !(stUnBindList.Count > 0))
            {
                return;
            }
            ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST stArrayParam = new ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO_LIST();
            stArrayParam.astBindGlobalVarList = new ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO[128];  // 128 单次SDK调用最大绑定参数个数
            int nSdkInvokeCounts = 0;
            uint nArrCounts = 0;
            for (int i = 0; i < stUnBindList.Count; i++)
            {
                nArrCounts++;
                int nArrPos = i - nSdkInvokeCounts * 128;   // i%128
                stArrayParam.astBindGlobalVarList[nArrPos] = stUnBindList[i];
                // When the 128th slot of a batch is filled, the batch is sent with nNum 128 and a
                // fresh array starts. For 300 records, batches go out at i = 127 and 255, and the
                // remaining 44 are sent after the loop with nNum 44. Exactly 256 records leave
                // nArrCounts at 0 and make no extra call.
                if (nArrPos + 1 == 128)
                {
                    stArrayParam.nNum = 128;
                    // If a batch fails, the exception ends the loop: earlier batches are already
                    // unbound and later ones are never sent.
                    ServerSDKManager.serverSDKManager.mGlobalModuleManager.UnBindGlobalVarParam(stArrayParam);
                    // A new array is allocated rather than reusing the old one, so the unused
                    // slots of a short final batch hold defaults, not entries from the previous
                    // batch.
                    stArrayParam.astBindGlobalVarList = new ImvsSdkDefine.IMVS_UNBIND_GLOBALVAR_PARAM_INFO[128];
                    ++nSdkInvokeCounts;
                    nArrCounts = 0;
                }
            }
            if (0 != nArrCounts)
            {
                stArrayParam.nNum = nArrCounts;
                ServerSDKManager.serverSDKManager.mGlobalModuleManager.UnBindGlobalVarParam(stArrayParam);
            }
        }

        /// <summary>
        /// Each global script control returns the SDK code, which is always success when the method
        /// returns, since any other code throws.
        /// </summary>
        public int GlobalScriptOpen()
        {
            int retError = NativeMethods.IMVS_OpenGlobalScriptInteface(CVmObjectBase.mhandle);
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(retError);
                throw vmException;
               
            }

            return retError;
        }
        public int GlobalScriptStartRunOnce()
        {
            int retError = NativeMethods.IMVS_ExecuteOnce4GlobalScript(CVmObjectBase.mhandle); ;
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(retError);
                throw vmException;

            }
            return retError;
        }
        public int GlobalScriptStartContinueRun()
        {
            int retError = NativeMethods.IMVS_ContinousRunStart4GlobalScript(CVmObjectBase.mhandle); ;
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(retError);
                throw vmException;

            }
            return retError;
        }
        public int GlobalScriptStopRun()
        {
            int retError = NativeMethods.IMVS_StopExecute4GlobalScript(CVmObjectBase.mhandle); ;
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(retError);
                throw vmException;

            }
            return retError;
        }

        public int GlobalSetParams(string paramters)
        {
            int retError = NativeMethods.IMVS_SetParamValue4GlobalScript(CVmObjectBase.mhandle, paramters);
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                VmException vmException = new VmException(retError);
                throw vmException;

            }
            return retError;
        }

        public int GlobalGetParams(string reqParamters, ref string respParamters)
        {
            // The first attempt uses a 4096-byte buffer. nLegth is filled by the SDK and, on the
            // code checked below, becomes the size of the second buffer.
            IntPtr cookie = Marshal.AllocHGlobal(4096);
            int nLegth = 0;
            int retError = NativeMethods.IMVS_GetParamValue4GlobalScript(CVmObjectBase.mhandle, reqParamters, (uint)4096, cookie, ref nLegth);
            if (retError == (int)(ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS))
            {
                respParamters = (string)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(cookie);
            }
            else if (retError == -536870894) // 缓冲区不足
            {
                // The first buffer is freed before a new one of nLegth bytes is allocated and the
                // call is repeated with that size. A second failure of any kind falls through to
                // the throw below.
                Marshal.FreeHGlobal(cookie);
                cookie = IntPtr.Zero;
                cookie = Marshal.AllocHGlobal(nLegth);

                retError = NativeMethods.IMVS_GetParamValue4GlobalScript(CVmObjectBase.mhandle, reqParamters, (uint) nLegth, cookie, ref nLegth);
                if (retError == (int)(ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS))
                {
                    respParamters = (string)UTF8Marshaler.GetInstance("cookie").MarshalNativeToManaged(cookie);
                }
            }
            // The buffer is freed on both the failure and success paths before leaving.
            // respParamters is assigned only when a call succeeds.
            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                Marshal.FreeHGlobal(cookie);
                cookie = IntPtr.Zero;
                VmException vmException = new VmException(retError);
                throw vmException;
            }
            Marshal.FreeHGlobal(cookie);
            cookie = IntPtr.Zero;
            return retError;
        }

        public int StartGlobalScript()
        {
            int retError = (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS;
            // A 2048-byte buffer, with its size passed alongside it, is handed to the SDK. Its
            // contents are not read here, and it is freed whether the call succeeds or fails.
            IntPtr pFailList = Marshal.AllocHGlobal(2048);
            retError = NativeMethods.IMVS_StartGlobalScript(CVmObjectBase.mhandle, 2048, pFailList);

            if (retError != (int)ImvsSdkDefine.IMVS_SDK_ERR_CODE.IMVS_SDK_SUCCESS)
            {
                

                Marshal.FreeHGlobal(pFailList);
                pFailList = IntPtr.Zero;
                VmException vmException = new VmException(retError);
                throw vmException;
            }
            Marshal.FreeHGlobal(pFailList);
            pFailList = IntPtr.Zero;
            return retError;
        }
    }
}
