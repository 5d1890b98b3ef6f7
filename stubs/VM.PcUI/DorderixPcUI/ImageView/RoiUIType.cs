// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
namespace DorderixPcUI.ImageView
{
    /// <summary>
    /// ROI drawing tools of the image view.
    /// </summary>
    public enum RoiUIType
    {
        RoiPath,
    }
}
