/*
 * Contract for an exception that carries a numeric error code and its message.
 */
namespace VMControls.BaseInterface
{
    /// <summary>
    /// 带错误码的异常
    /// </summary>
    public interface IVMException
    {
        int errorCode { get; }

        string errorMessage { get; }
    }
}
