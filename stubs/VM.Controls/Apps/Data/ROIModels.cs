// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using VMControls.RenderInterface;

namespace Apps.Data
{
    // ROI kinds the tree names only through typeof (ImageViewBox.PrepareRawRoi).
    public class RectROIModel : ROIModelBase, IRectangle { }
    public class RoundedRectROIModel : ROIModelBase, IRectangle { }
    public class PolygonROIModel : ROIModelBase { }
    public class CircleROIModel : ROIModelBase { }
    public class CircleMesROIModel : ROIModelBase { }
    public class EllipseROIModel : ROIModelBase { }
    public class LineROIModel : ROIModelBase { }
    public class PolylineROIModel : ROIModelBase { }
    public class SinglePathPointROIModel : ROIModelBase { }
}
