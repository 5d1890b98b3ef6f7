// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using System.Collections.ObjectModel;
using VMControls.RenderInterface;

namespace Apps.Data.ShapeDefine
{
    /// <summary>
    /// A set of points drawn together as one shape.
    /// </summary>
    public class MultiPoint
    {
        public ObservableCollection<IMicroPoint> MicroPoints { get; set; }
    }
}
