/*
 * Two typed values for module-tree queries: a group object type and a group option.
 */
namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 查询模块树时的对象类型（与ProcessManager.GetFirstLayerModuleTreeEx所用值一致）
    /// </summary>
    public class CMtypeHelper
    {
        public enum MMoudleType : uint
        {
            Group = 1,
        }

        public enum CGroupOption : uint
        {
            GetAlgProInfo = 20,
        }
    }
}
