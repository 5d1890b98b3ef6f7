// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.Windows.Input;

namespace VMControls.RenderInterface
{
    /// <summary>
    /// A region of interest; the view runs DataChangedCommand when the region is edited.
    /// </summary>
    public interface IROI
    {
        ICommand DataChangedCommand { get; set; }
    }
}
