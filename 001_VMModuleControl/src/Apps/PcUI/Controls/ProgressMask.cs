/*
 * Builds the overlay in code as a white message centred above a 200-wide progress bar, both bound
 * to this control's own properties, on a half-transparent black background that covers whatever
 * lies under it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Apps.PcUI.Controls
{
    /// <summary>
    /// Translucent overlay that blocks input and shows a message over a progress bar (0 to 100).
    /// </summary>
    public class ProgressMask : UserControl
    {
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(string), typeof(ProgressMask));

        /// <summary>
        /// Defaults to 0, an empty bar; the bar keeps ProgressBar's default 0 to 100 range, so 50
        /// shows it half full.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ProgressMask), new PropertyMetadata(0d));

        public ProgressMask()
        {
            TextBlock text = new TextBlock { Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center };
            // Source = this binds to the control itself rather than to any inherited DataContext.
            text.SetBinding(TextBlock.TextProperty, new Binding("Message") { Source = this });
            ProgressBar bar = new ProgressBar { Width = 200, Height = 6, Margin = new Thickness(0, 8, 0, 0) };
            // The path is built from the DependencyProperty itself rather than from a property
            // name.
            bar.SetBinding(RangeBase.ValueProperty, new Binding { Path = new PropertyPath(ValueProperty), Source = this });
            StackPanel panel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(text);
            panel.Children.Add(bar);
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            Content = panel;
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
