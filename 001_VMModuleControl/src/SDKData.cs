/*
 * Plain BaseNode containers for data exchanged with the SDK. SDKFeatureMatchData pairs model data,
 * typed as object, with SDKFeatureMatchUIData, which carries the dialog's base data, image, mask
 * and contour points as byte arrays. SDKFeaturetMatchModelData holds two fixed name strings and
 * spare model bytes, and SDKModelData keeps a version number with an untyped instance.
 */
using Dorderix.Xml;

namespace VM.ModuleControl
{
    /// <summary>
    /// 历史参数，兼容旧的
    /// </summary>
    public class SDKModelData : BaseNode
    {
        /// <summary>
        /// 版本
        /// </summary>
        public int version = 0;
        /// <summary>
        /// sdk传递的数据实例
        /// </summary>
        public object SDKImportData = null;
    }

    public class SDKFeatureMatchData : BaseNode
    {
        /// <summary>
        /// 模版信息
        /// </summary>
        public object ModuleModelData = null;
        /// <summary>
        /// 主窗体UI信息
        /// </summary>
        public SDKFeatureMatchUIData UserInterfaceData = null;
    }
    /// <summary>
    /// 模板模式数据
    /// </summary>
    public class SDKFeaturetMatchModelData : BaseNode
    {
        public string SDKClearModelData = "ClearCandidate";
        public string SDKSetModelName = "SpareModelName";

        public byte[] AddSpareModel_ByteArray = null;
    }

    /// <summary>
    /// 界面窗体信息
    /// </summary>
    public class SDKFeatureMatchUIData : BaseNode
    {
        public string SDKDataNameFormat = "SolModelFile_%u_%s";
        public byte[] BasicData_ByteArray = null;
        public byte[] CurImageData_ByteArray = null;
        public byte[] OtherMask_ByteArray = null;
        public byte[] PointsData_ByteArray = null;
    }
}
