/*
 * Carries what a drop handler needs to reorder a list: the bound collection, the moved item, its
 * old and new positions, and the effects the drag source allows. The internal constructor fixes
 * all of these, and only Effects is writable so the handler can report what it did.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace WPF.ObneTia.ServiceProviders.UI
{
  /// <summary>
  /// The class constraint lets DataItem be null.
  /// </summary>
  public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
  {
    /// <summary>
    /// Initializes a new instance of ProcessDropEventArgs.
    /// </summary>
    internal ProcessDropEventArgs(
        ObservableCollection<ItemType> itemsSource,
        ItemType dataItem,
        int oldIndex,
        int newIndex,
        DragDropEffects allowedEffects)
    {
      this.itemsSource = itemsSource;
      this.dataItem = dataItem;
      // Both indexes are stored as given; nothing here checks that they fall within ItemsSource.
      this.oldIndex = oldIndex;
      this.newIndex = newIndex;
      this.allowedEffects = allowedEffects;
    }

    /// <summary>
    /// The ItemsSource property of the TListView,
    /// or null if the ItemsSource property is not set.
    /// </summary>
    public ObservableCollection<ItemType> ItemsSource
    {
      get { return itemsSource; }
    }
    ObservableCollection<ItemType> itemsSource;

    /// <summary>
    /// The data object being relocated within the view.
    /// </summary>
    public ItemType DataItem
    {
      get { return dataItem; }
    }
    ItemType dataItem;

    /// <summary>
    /// Where the item is being moved from.
    /// </summary>
    public int OldIndex
    {
      get { return oldIndex; }
    }
    int oldIndex;

    /// <summary>
    /// Where the item is being moved to.
    /// </summary>
    public int NewIndex
    {
      get { return newIndex; }
    }
    int newIndex;

    /// <summary>
    /// The values from the AllowedEffects enumeration that describes 
    /// the actions that can occur for each possible effect in the operation.
    /// </summary>
    public DragDropEffects AllowedEffects
    {
      get { return allowedEffects; }
    }
    DragDropEffects allowedEffects = DragDropEffects.None;

    /// <summary>
    /// Starts as None. The handler sets it to the effect it performed, and nothing here checks that
    /// value against AllowedEffects.
    /// </summary>
    public DragDropEffects Effects
    {
      get { return effects; }
      set { effects = value; }
    }
    DragDropEffects effects = DragDropEffects.None;
  }
}
