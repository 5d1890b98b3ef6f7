/*
 * Return codes of the platform SDK. Success is 0; errors use the platform's 0xE00000xx range
 * (-536870911 bad parameter, -536870910 allocation failure, -536870657 not yet known).
 */
namespace VM.PlatformSDKCS
{
    public static class VmError
    {
        public const int IMVS_EC_OK = 0;
        public const int IMVS_ERR_UNKOWN = -536870657;
    }

    public static class VmDefine
    {
        public const int IMVS_OK = 0;
    }

    public static class CErrorDefine
    {
        public const int MVS_ERR_OK = 0;
    }

    public enum ErrorCode
    {
        ERR_SUCCESS = 0,
        ERR_INVALID_PARAM = -536870911,
        ERR_MEMORY_ALLOC = -536870910,
        ERR_ROI_UNALLOWED = -536870908,
    }

    public enum PlatformSDKRetCode : uint
    {
        SDK_SUCCESS = 0,
        SDK_SYSTEM_ERROR_INPUT_INVALID = 0xE0000001,
        SDK_SYSTEM_ERROR_NOT_SUPPORTED = 0xE0000004,
        SDK_SYSTEM_ERROR_OUT_RANGE = 0xE0000005,
        SDK_SYSTEM_ERROR_UNDEFINED = 0xE00000FF,
    }
}
