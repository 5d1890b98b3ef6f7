/*
 * Reads the cursor position in screen pixels through user32's GetCursorPos and turns it into
 * coordinates relative to a given visual.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace WPF.ObneTia.Controls.Utilities
{
  public class MouseUtilities
    {
        /// <summary>
        /// Sequential layout keeps X then Y as two 32-bit integers, the layout GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            // PointFromScreen throws when relativeTo is not connected to a presentation source.
            return relativeTo.PointFromScreen(new Point((double)mouse.X, (double)mouse.Y));
        }
    }
}
