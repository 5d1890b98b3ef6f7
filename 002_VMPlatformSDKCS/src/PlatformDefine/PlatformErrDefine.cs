/*
 * Holds the platform error codes; 0 (IMVS_ERR_NONE) is the success value.
 */
namespace PlatformDefine
{
    public enum PlatformErrDefine
    {
        IMVS_ERR_NONE = 0,
    }
}
