/*
 * Owns the ordered list of OCRFilerItem entries and the selected entry. Any change to the list
 * makes every item re-announce IsInterval, since an insert or removal shifts positions.
 */
using System.Collections.ObjectModel;
using Apps.Localization;
using Apps.Data;
using System.Collections.Specialized;

namespace VM.ModuleControl
{
    public class OCRFilerUIData: NotifyPropertyChangedBase
    {
        public ObservableCollection<OCRFilerItem> _Collection=new ObservableCollection<OCRFilerItem>();

        public OCRFilerUIData()
        {
            // The handler is attached through the weak-event manager, so the collection does not
            // keep this object alive.
            CollectionChangedEventManager.AddHandler(Collection, CollectionChangedHander);
        }

        void CollectionChangedHander(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every item is notified, not only the changed ones, because one insert moves the
            // index of all later items.
            foreach (var item in Collection)
            {
                item.OnPropertyChanged("IsInterval");
            }
        }

        public ObservableCollection<OCRFilerItem> Collection
        {
            get
            {
                return _Collection;
            }
        }
        private OCRFilerItem _curSelectedItem;
        public OCRFilerItem curSelectedItem
        {
            get
            {
                return _curSelectedItem;
            }

            set
            {
                if (_curSelectedItem != value)
                {
                    _curSelectedItem = value;
                    OnPropertyChanged("curSelectedItem");
                }
            }
        }



    }

    

}
