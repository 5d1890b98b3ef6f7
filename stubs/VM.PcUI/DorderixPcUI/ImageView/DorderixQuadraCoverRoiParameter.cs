// Part of the replacement for the maker's VM.PcUI assembly, which can't be had here.
namespace DorderixPcUI.ImageView
{
    public class DorderixQuadraCoverRoiParameter : RoiParameter
    {
    }
}
