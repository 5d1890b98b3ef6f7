// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// ROI mode of the image view; the tree only stores and hands on its default value.
    /// </summary>
    public enum ROITypeUIEnum
    {
    }
}
