/*
 * Labels the two point-cloud view choices, visual or full, numbered from 1.
 */
namespace VM.ModuleControl
{
    /// <summary>
    /// 点云类型
    /// </summary>
    public enum ClouldViewType
    {
        [EnumRemark("可视点云")] Visual = 1,
        [EnumRemark("全视点云")] All = 2
    }
}
