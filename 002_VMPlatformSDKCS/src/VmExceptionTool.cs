/*
 * Walks an exception and its InnerException chain from the outside in and returns the first
 * VmException it meets. It returns null when none is found or the input is null.
 */
using System;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 异常工具
    /// </summary>
    public class VmExceptionTool
    {
        /// <summary>
        /// 获取上层异常
        /// </summary>
        public static VmException GetVmException(Exception ex)
        {
            VmException vmex = null;
            while (ex != null)
            {
                if (ex is VmException)
                {
                    vmex = (VmException)ex;
                    break;
                }
                else
                {
                    ex = ex.InnerException;
                }
            }

            return vmex;
        }
    }
}
