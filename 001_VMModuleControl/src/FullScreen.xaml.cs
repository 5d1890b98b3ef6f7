/*
 * A topmost borderless window that hosts views in its grid and fills a screen. Escape, or a
 * double-click that is not on a captured element, clears the grid and the DataContext and hides
 * the window without closing it, so it can be shown again after SetChild. Closing runs the same
 * cleanup through Dispose.
 */
using System;

using System.ComponentModel;
using System.Windows;

namespace VM.ModuleControl
{
    public partial class FullScreen : Window, IDisposable
    {

        public FullScreen()
        {
            InitializeComponent();


            this.ShowInTaskbar = false;
            this.Topmost = true;

            this.KeyDown += FullScreen_KeyDown;

            this.PreviewMouseDoubleClick += FullScreen_PreviewMouseDoubleClick;


            this.Closing += FullScreen_Closing;

            // Owner is still unset inside the constructor; if no screen comes back, the window
            // keeps its border and normal state.
            var here = WpfScreen.GetScreenFrom(this.Owner);
            if (here == null) return;
            this.Left = here.WorkingArea.Left;
            this.Top = here.WorkingArea.Top;

            this.WindowStyle = WindowStyle.None;
            this.WindowState = WindowState.Maximized;
            this.UpdateLayout();

        }


        private void FullScreen_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.RemoveChild();

                this.DataContext = null;
                this.Hide();
            }
        }

        private void FullScreen_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The window ignores the double-click while the clicked element holds mouse capture.
            // Otherwise it marks the click handled, so the hosted view never receives it.
            if (!(e.OriginalSource as FrameworkElement).IsMouseCaptured)
            {
                this.RemoveChild();
                this.DataContext = null;
                this.Hide();
                e.Handled = true;
            }
        }

        private void FullScreen_Closing(object sender, CancelEventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Adds without clearing, so two calls before RemoveChild stack both views in the grid.
        /// </summary>
        public void SetChild(UIElement uiElm)
        {
            this.m_Grid.Children.Add(uiElm);
        }


        public void RemoveChild()
        {
            this.m_Grid.Children.Clear();
        }

        public void Dispose()
        {
            this.RemoveChild();
            
            this.DataContext = null;
            this.m_Grid.Children.Clear();
            this.m_Grid.UpdateLayout();
        }
    }
}
