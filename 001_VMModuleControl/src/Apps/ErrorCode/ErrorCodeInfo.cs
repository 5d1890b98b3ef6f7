using System;
using VM.PlatformSDKCS;

namespace Apps.ErrorCode
{
    public static class ErrorCodeInfo
    {
        /// <summary>
        /// The platform's text for an error code; empty when the platform library cannot be reached.
        /// </summary>
        public static string GetErrorInfo(int errorCode)
        {
            try
            {
                return ServerSDKAPI.IMVS_PF_GetErrorMsg_CS(errorCode);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
