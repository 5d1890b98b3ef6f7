using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 平台信息输出回调（由原生库以StdCall调用）
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void delegateOutputCallBack(IntPtr pInputStruct, IntPtr pUser);
}
