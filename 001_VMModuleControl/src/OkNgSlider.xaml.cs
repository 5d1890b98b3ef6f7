/*
 * A slider with a paired digits-only text box and a colored rectangle, for an OK/NG threshold.
 * Value defaults to 50. Moving the slider recomputes RectMargin from a fixed 60-unit width. Input
 * filtering works in three steps: typed text, the space key, and any change that still lands, such
 * as a paste. Thumb mouse events are passed on to outside subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace VM.ModuleControl
{
    /// <summary>
    /// OkNgSlider.xaml 的交互逻辑
    /// </summary>
    public partial class OkNgSlider : UserControl
    {
        public OkNgSlider()
        {
            this.InitializeComponent();
        }

        //依赖属性
        public static readonly DependencyProperty RectMarginProperty =
            DependencyProperty.Register("RectMargin",
            typeof(Thickness),
            typeof(OkNgSlider),
            new PropertyMetadata(_RectMargin));

        private static Thickness _RectMargin = new Thickness(0);




        public Thickness RectMargin
        {
            get { return (Thickness)GetValue(RectMarginProperty); }
            set { SetValue(RectMarginProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value",
            typeof(double),
            typeof(OkNgSlider),
            new PropertyMetadata(50.0));

        //依赖属性
        public static readonly DependencyProperty RecColorProperty =
            DependencyProperty.Register("RecColor",
            typeof(Brush),
            typeof(OkNgSlider),
            new PropertyMetadata((Brush)new BrushConverter().ConvertFromString("#FFF76900")));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public Brush RecColor
        {
            get { return (Brush)GetValue(RecColorProperty); }
            set { SetValue(RecColorProperty, value); }
        }
        /// <summary>
        /// Matches only strings made entirely of digits, including the empty string.
        /// </summary>
        Regex re = new Regex(@"^[0-9]*$");
        private int RecWidth
        {
            get
            {
                return 60;
            }
        }
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The margin shrinks as the value grows. Value 20 gives (60-20)/2 = 20. Value 15 gives
            // 45/2 = 22 after integer division. Value 70 gives -5, which is clamped to 0.
            int l = (RecWidth - (int)e.NewValue) / 2;
            if (l < 0)
                l = 0;
            RectMargin = new Thickness(l);
        }



        public delegate void ThumbMouseLeftButtonDown(object sender, MouseButtonEventArgs e);
        public event ThumbMouseLeftButtonDown OnThumbMouseLeftButtonDown;

        public delegate void ThumbMouseLeftButtonUp(object sender, MouseButtonEventArgs e);
        public event ThumbMouseLeftButtonUp OnThumbMouseLeftButtonUp;

        /// <summary>
        /// Forwards the press only when a handler is subscribed; with none, nothing happens.
        /// </summary>
        private void Thumb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnThumbMouseLeftButtonDown != null)
            {
                OnThumbMouseLeftButtonDown(sender, e);
            }
        }

        private void Thumb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnThumbMouseLeftButtonUp != null)
            {
                OnThumbMouseLeftButtonUp(sender, e);
            }
        }

        private void text_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any typed text with a non-digit is rejected before it reaches the box.
            e.Handled = !re.IsMatch(e.Text);
        }

        private void text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is suppressed at the key level, in addition to the digit-only check on text
            // input.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Catches changes that skip PreviewTextInput, such as a paste. If the whole text is no
        /// longer all digits, the characters added by the first change are removed and the caret
        /// goes back to where they started. Only the first change is examined.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                string all = textbox.Text;
                if (!re.IsMatch(all))
                {
                    textbox.Text = textbox.Text.Remove(offset, change[0].AddedLength);
                    textbox.Select(offset, 0);
                }
            }
        }
    }
}
