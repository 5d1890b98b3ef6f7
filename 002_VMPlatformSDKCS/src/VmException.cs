/*
 * Exception raised for native platform errors. It keeps the code and its message text in its own
 * properties, besides the base Message.
 */
using System;
using VMControls.BaseInterface;

namespace VM.PlatformSDKCS
{
    /// <summary>
    /// Vm平台Sdk错误信息处理
    /// </summary>
    [Serializable]
    public class VmException : ApplicationException, IVMException
    {

        #region IVMException 成员

        /// <summary>
        /// 错误码
        /// </summary>
        public int errorCode { get; internal set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string errorMessage { get; internal set; }

        #endregion

        #region 构造函数
        protected VmException()
        {
            errorCode = 0;
            errorMessage = "";
        }

        /// <summary>
        /// errorCode keeps its default of 0 here.
        /// </summary>
        public VmException(string message)
            : base(message)
        {
            errorMessage = message;
        }

        public VmException(int errCode, string message)
            : base(message)
        {
            errorCode = errCode;
            errorMessage = message;
        }

        /// <summary>
        /// The looked-up text goes only into errorMessage and is not passed to base, so Message
        /// holds the default text and callers should read errorMessage.
        /// </summary>
        public VmException(int errCode)
        {
            errorCode = errCode;
            errorMessage = ServerSDKAPI.IMVS_PF_GetErrorMsg_CS(errorCode);
        }

        public VmException(PlatformSDKRetCode errCode)
            : this(unchecked((int)errCode))
        {
        }

        #endregion
    }

}
