/*
 * The screen a window is on, with its working area in WPF device-independent units.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace VM.ModuleControl
{
    public class WpfScreen
    {
        private readonly System.Windows.Forms.Screen screen;

        private WpfScreen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// A window without a handle (or null) gets the primary screen, which is nearest to no window.
        /// </summary>
        public static WpfScreen GetScreenFrom(Window window)
        {
            IntPtr handle = window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
            return new WpfScreen(System.Windows.Forms.Screen.FromHandle(handle));
        }

        public Rect WorkingArea
        {
            get
            {
                // Pixels to device-independent units by the ratio of the primary screen's sizes.
                double scale = SystemParameters.PrimaryScreenWidth / System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                System.Drawing.Rectangle area = screen.WorkingArea;
                return new Rect(area.X * scale, area.Y * scale, area.Width * scale, area.Height * scale);
            }
        }
    }
}
