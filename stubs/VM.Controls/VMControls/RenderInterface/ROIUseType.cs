// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace VMControls.RenderInterface
{
    /// <summary>
    /// How a prepared ROI tool is used; MultipleCreate keeps it armed after each ROI.
    /// </summary>
    public enum ROIUseType
    {
        MultipleCreate,
    }
}
