// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace VMControls.RenderInterface
{
    public interface IRectangle
    {
    }
}
