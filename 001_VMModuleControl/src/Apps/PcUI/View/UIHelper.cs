using System.Windows;

namespace Apps.PcUI.View
{
    public static class UIHelper
    {
        /// <summary>
        /// Corners clockwise from the top left.
        /// </summary>
        public static Point[] RectToPoints(Rect rect)
        {
            return new Point[] { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft };
        }
    }
}
