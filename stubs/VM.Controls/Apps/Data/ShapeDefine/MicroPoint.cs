// Part of the replacement for the maker's VM.Controls assembly, which can't be had here.
using VMControls.RenderInterface;

namespace Apps.Data.ShapeDefine
{
    public class MicroPoint : IMicroPoint
    {
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        /// <summary>
        /// Colour text such as "#00FF00".
        /// </summary>
        public string Color { get; set; }
        public double Opacity { get; set; }
    }
}
