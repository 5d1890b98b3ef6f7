// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.Collections.ObjectModel;
using System.Windows;

namespace VMControls.RenderInterface
{
    public interface IPolygonROI
    {
        ObservableCollection<Point> PolygonPoints { get; set; }
    }
}
