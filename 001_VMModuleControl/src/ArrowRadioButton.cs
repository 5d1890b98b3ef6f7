/*
 * A RadioButton whose look comes from a default style keyed to its own type, and whose uncheck
 * handler only sets IsChecked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Apps.PcUI.Common;

namespace VM.ModuleControl
{
    /// <summary>
    /// Represents a RadioButton with its own default style.
    /// </summary>
    public class ArrowRadioButton : RadioButton
    {
        /// <summary>
        /// Initializes the static members of the <see cref="ArrowRadioButton"/> class.
        /// </summary>
        static ArrowRadioButton()
        {
            // Makes WPF look up the default theme style keyed to ArrowRadioButton instead of the
            // RadioButton one.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ArrowRadioButton), new FrameworkPropertyMetadata(typeof(ArrowRadioButton)));
        }

        /// <summary>
        /// Sets the button to checked.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnChecked(RoutedEventArgs e)
        {
            // The base handler updates the group siblings and raises the Checked routed event.
            base.OnChecked(e);
            this.IsChecked = true;
        }

        /// <summary>
        /// Sets the button to unchecked.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            // The base handler is not called, so the Unchecked routed event is not raised here.
            this.IsChecked = false;
        }
    }
}
