// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace VMControls.RenderInterface
{
    /// <summary>
    /// A region marked as include (true), exclude (false) or enhance (null).
    /// </summary>
    public interface IROISign
    {
        bool? Sign { get; set; }
    }
}
