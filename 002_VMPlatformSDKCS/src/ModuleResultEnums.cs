/*
 * Numeric codes for the kind of value a module result holds and for 3D image generation modes;
 * each enum uses only 1, 2 and 4, and each of these is a single bit.
 */
namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 模块结果值类型（nParamType）；图像按块数据由pImageValue给出
    /// </summary>
    public enum EnumModuleResultType
    {
        IMVS_MODULE_RESULT_TYPE_INT = 1,
        IMVS_MODULE_RESULT_TYPE_FLOAT = 2,
        IMVS_MODULE_RESULT_TYPE_CHUNK = 4,
    }

    /// <summary>
    /// 3D图像生成模式（位值，ImageBaseData3D_Base的默认值7为三者之和）
    /// </summary>
    public enum ImageModeEnum
    {
        IMVS_MODULE_IMAGE_MODE_RANGE = 1,
        IMVS_MODULE_IMAGE_MODE_ORIGIN = 2,
        IMVS_MODULE_IMAGE_MODE_POINTCLOUD = 4,
    }
}
