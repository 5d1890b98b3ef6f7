/*
 * Custom character panel of the OCR filter: one toggle per character the OCR module knows, grouped
 * as digits, capitals, lowercase and specials. Its DataContext is the OCRFilerItem being edited;
 * toggling a character adds it to or removes it from that item's CustomString, and the toggles
 * follow CustomString when it changes elsewhere. The static sets are also the bit order of the
 * old hex custom-set format (digits, capitals, lowercase, specials).
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VM.ModuleControl
{
    public partial class CustomPanelConfigUI : UserControl
    {
        public static readonly string num = "0123456789";
        public static readonly string capital = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public static readonly string lower = "abcdefghijklmnopqrstuvwxyz";
        // ',' is left out: it separates the positions in the filter info OCRFilterUI writes.
        public static readonly string spe = "!\"#$%&'()*+-./:;<=>?@[\\]^_`{|}~";
        /// <summary>
        /// Every character the OCR module can read but ','.
        /// </summary>
        public static readonly string MVBI_OCR_DL_CHAR_TAB = num + capital + lower + spe;

        private readonly List<CustomPanelItem> items = new List<CustomPanelItem>();

        public CustomPanelConfigUI()
        {
            InitializeComponent();
            AddItems(num, "0-9");
            AddItems(capital, "A-Z");
            AddItems(lower, "a-z");
            AddItems(spe, "Special");
            ListCollectionView view = new ListCollectionView(items);
            view.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            itemsControl.ItemsSource = view;
            DataContextChanged += OnDataContextChanged;
        }

        private void AddItems(string chars, string groupName)
        {
            foreach (char c in chars)
            {
                items.Add(new CustomPanelItem { Text = c.ToString(), GroupName = groupName });
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is OCRFilerItem)
                PropertyChangedEventManager.RemoveHandler((OCRFilerItem)e.OldValue, OnCustomStringChanged, "CustomString");
            if (e.NewValue is OCRFilerItem)
                PropertyChangedEventManager.AddHandler((OCRFilerItem)e.NewValue, OnCustomStringChanged, "CustomString");
            OnCustomStringChanged(this, null);
        }

        private void OnCustomStringChanged(object sender, PropertyChangedEventArgs e)
        {
            OCRFilerItem filerItem = DataContext as OCRFilerItem;
            string customString = filerItem == null ? "" : filerItem.CustomString;
            foreach (CustomPanelItem item in items)
            {
                item.IsChecked = customString.Contains(item.Text);
            }
        }

        private void Toggle_Checked(object sender, RoutedEventArgs e)
        {
            ((CustomPanelItem)((FrameworkElement)sender).DataContext).CheckedCommand.Execute(DataContext);
        }

        private void Toggle_Unchecked(object sender, RoutedEventArgs e)
        {
            ((CustomPanelItem)((FrameworkElement)sender).DataContext).UnCheckedCommand.Execute(DataContext);
        }
    }
}
