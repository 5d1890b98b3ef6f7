/*
 * A button that moves a given image view out of its grid into a modal full-screen window and puts
 * it back when that window closes.
 */
using DorderixPcUI.ImageView;
using System.Windows;
using System.Windows.Controls;

namespace VM.ModuleControl
{
    public class FullScreenButton : Button
    {
        public static readonly DependencyProperty HookDorderixImageViewProperty =
            DependencyProperty.Register("HookDorderixImageView", typeof(DorderixImageView), typeof(FullScreenButton),
            new PropertyMetadata(null));

        public static readonly DependencyProperty HookGridProperty =
            DependencyProperty.Register("HookGrid", typeof(Grid), typeof(FullScreenButton),
            new PropertyMetadata(null));

        static FullScreenButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FullScreenButton), new FrameworkPropertyMetadata(typeof(FullScreenButton)));
        }

        public DorderixImageView HookDorderixImageView
        {
            get { return (DorderixImageView)GetValue(HookDorderixImageViewProperty); }
            set { SetValue(HookDorderixImageViewProperty, value); }
        }

        public Grid HookGrid
        {
            get { return (Grid)GetValue(HookGridProperty); }
            set { SetValue(HookGridProperty, value); }
        }

        /// <summary>
        /// Does nothing unless both the view and the grid are set. The view is removed from the
        /// grid before SetChild because a WPF element can have only one parent. ShowDialog blocks
        /// until the window closes; the view is then detached and added back at the end of the
        /// grid's children, keeping its own attached grid settings.
        /// </summary>
        protected override void OnClick()
        {
            if (HookDorderixImageView == null || HookGrid == null)
                return;
            var fullScreen = new FullScreen();
            HookGrid.Children.Remove(HookDorderixImageView);
            fullScreen.SetChild(HookDorderixImageView);
            fullScreen.ShowDialog();
            fullScreen.RemoveChild();
            fullScreen.Close();
            HookGrid.Children.Add(HookDorderixImageView);
        }
    }
}
