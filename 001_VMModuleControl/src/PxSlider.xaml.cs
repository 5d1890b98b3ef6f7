/*
 * A slider with a paired digits-only text box, shown in pixels through StringConverter. Value
 * defaults to 0. Moving the slider recomputes RectMargin from a fixed 60-unit width. Text is
 * filtered as typed text, by the space key and by the text that lands. Text that becomes blank is
 * replaced with the text held when the box got focus. When focus leaves, the text is parsed into
 * Value. Thumb mouse events are passed on to outside subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace VM.ModuleControl
{
    /// <summary>
    /// PxSlider.xaml 的交互逻辑
    /// </summary>
    public partial class PxSlider : UserControl
    {
        public PxSlider()
        {
            this.InitializeComponent();
        }

        //依赖属性
        public static readonly DependencyProperty RectMarginProperty =
            DependencyProperty.Register("RectMargin",
            typeof(Thickness),
            typeof(PxSlider),
            new PropertyMetadata(_RectMargin));

        private static Thickness _RectMargin = new Thickness(0);




        public Thickness RectMargin
        {
            get { return (Thickness)GetValue(RectMarginProperty); }
            set { SetValue(RectMarginProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty=
            DependencyProperty.Register("Value",
            typeof(double),
            typeof(PxSlider),
            new PropertyMetadata(0.0));

        //依赖属性
        public static readonly DependencyProperty RecColorProperty =
            DependencyProperty.Register("RecColor",
            typeof(Brush),
            typeof(PxSlider),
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
        /// Accepts only all-digit strings, including empty, so no sign or decimal point can be
        /// typed.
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
            // Value 10 gives (60-10)/2 = 25. Any value above 60 gives a negative result, which is
            // clamped to 0.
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
        /// Raised only when a handler is subscribed, so outside code can react to the thumb being
        /// pressed.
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
            // Text input with any non-digit is marked handled and never inserted.
            e.Handled = !re.IsMatch(e.Text);
        }

        private void text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the space key, in addition to the digit check on typed text.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The text box content captured on focus, used to undo an edit that leaves the box blank.
        /// </summary>
        string tempText = string.Empty;
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            // Only the first change is checked. Its added characters are removed and the caret is
            // put back when the full text stops matching digits.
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

            // A blank result, for example after deleting every digit, is replaced with the
            // focus-time text, so the box never stays empty while editing.
            if (string.IsNullOrWhiteSpace(textbox.Text))
            {
                textbox.Text= this.tempText;
            }
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                var text = textbox.Text;
                int value = 0;
                // Digits that parse as an int become the new Value. Text too long for an int, such
                // as "99999999999", fails the parse and leaves Value unchanged.
                if (int.TryParse(text, out value))
                {
                    Value = value;
                }
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Saves the starting text so text_TextChanged can restore it if the box is cleared.
            this.tempText =(sender as TextBox)?.Text;
        }

    }

    //frame改为像素
    class StringConverter : System.Windows.Data.IValueConverter
    {
        public double Indent { get; set; }

        //获取单位
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Appends a pixel suffix to the value's text, so 12 is shown as "12px".
            return value.ToString() + "px";
        }
        //修改单位
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one direction is supported, so a two-way binding through this converter throws
            // when writing back.
            throw new NotSupportedException();
        }
    }
}
