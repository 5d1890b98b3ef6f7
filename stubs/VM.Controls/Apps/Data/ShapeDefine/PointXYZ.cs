// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace Apps.Data.ShapeDefine
{
    public class PointXYZ
    {
    }
}
