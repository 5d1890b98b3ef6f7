// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
namespace Apps.Data.ShapeDefine
{
    /// <summary>
    /// Rotated rectangle shape: size, centre, angle in degrees and colour text.
    /// </summary>
    public class Rect
    {
        public float WidthA { get; set; }
        public float HeightA { get; set; }
        public float CenterXA { get; set; }
        public float CenterYA { get; set; }
        public float AngleA { get; set; }
        public string ColorA { get; set; }
    }
}
