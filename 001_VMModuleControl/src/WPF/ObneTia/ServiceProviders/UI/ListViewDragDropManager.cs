/*
 * Lets the user reorder a ListView's items by dragging them. A left press on an item followed by a
 * move past the system drag distance starts a drag of that item; dropping it over another item
 * raises ProcessDrop, or, when nobody handles that event, moves the item to the drop position in
 * the ObservableCollection bound to ItemsSource. MouseUtilities gives the cursor position, since
 * Mouse.GetPosition is unreliable while a drag runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPF.ObneTia.Controls.Utilities;

namespace WPF.ObneTia.ServiceProviders.UI
{
    public class ListViewDragDropManager<ItemType> where ItemType : class
    {
        private readonly ListView listView;
        private int indexToDrag = -1;
        private Point startPoint;

        public ListViewDragDropManager(ListView listView)
        {
            this.listView = listView;
            listView.AllowDrop = true;
            listView.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            listView.PreviewMouseMove += OnPreviewMouseMove;
            listView.Drop += OnDrop;
        }

        /// <summary>
        /// True while a drag started by this manager is running.
        /// </summary>
        public bool IsDragInProgress { get; private set; }

        /// <summary>
        /// Raised on a drop; a handler replaces the default move and sets Effects.
        /// </summary>
        public event EventHandler<ProcessDropEventArgs<ItemType>> ProcessDrop;

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Presses inside popups of the items (not in the list's visual tree) never start a drag.
            Visual source = e.OriginalSource as Visual;
            indexToDrag = source != null && listView.IsAncestorOf(source) ? IndexUnderDragCursor() : -1;
            startPoint = e.GetPosition(listView);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (IsDragInProgress || indexToDrag < 0 || e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector moved = e.GetPosition(listView) - startPoint;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            ItemType item = listView.Items[indexToDrag] as ItemType;
            indexToDrag = -1;
            if (item == null)
                return;
            IsDragInProgress = true;
            try
            {
                DragDrop.DoDragDrop(listView, item, DragDropEffects.Move);
            }
            finally
            {
                IsDragInProgress = false;
            }
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            ObservableCollection<ItemType> itemsSource = listView.ItemsSource as ObservableCollection<ItemType>;
            ItemType data = e.Data.GetData(typeof(ItemType)) as ItemType;
            if (itemsSource == null || data == null)
                return;
            int oldIndex = itemsSource.IndexOf(data);
            int newIndex = IndexUnderDragCursor();
            // A drop on empty space after the items goes to the end.
            if (newIndex < 0)
                newIndex = itemsSource.Count - 1;
            if (ProcessDrop != null)
            {
                ProcessDropEventArgs<ItemType> args = new ProcessDropEventArgs<ItemType>(itemsSource, data, oldIndex, newIndex, e.AllowedEffects);
                ProcessDrop(this, args);
                e.Effects = args.Effects;
            }
            else if (oldIndex >= 0 && newIndex >= 0)
            {
                if (oldIndex != newIndex)
                    itemsSource.Move(oldIndex, newIndex);
                e.Effects = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Index of the item whose container is under the cursor, or -1.
        /// </summary>
        private int IndexUnderDragCursor()
        {
            for (int i = 0; i < listView.Items.Count; ++i)
            {
                ListViewItem item = listView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;
                if (item != null && item.IsVisible && new Rect(item.RenderSize).Contains(MouseUtilities.GetMousePosition(item)))
                    return i;
            }
            return -1;
        }
    }
}
