/*
 * Edits the per-position character filters of a text-reading tool, using the parameters
 * FontFilterEnable, FontFilterNum and FontFilterInfo, which are looked up by name in the parameter
 * tree reached through the parent node. On load, FontFilterInfo's comma-separated tokens are
 * decoded into OCRFilerItem positions in myOCRFilerUIData.Collection, which the list view shows
 * and the drag-drop manager reorders. The type buttons set the selected position's FilerData code
 * and move on to the next position, while changes to FontFilterNum grow or shrink the list. OK
 * encodes every position back into FontFilterInfo, copies the enable flag and applies both; Cancel
 * closes without writing either.
 */
using Apps.Interface;
using Apps.Localization;
using Apps.Log;
using Apps.XmlParser.ParamTab;
using Dorderix.Xml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Boolean = Apps.XmlParser.ParamTab.Boolean;
using String = Apps.XmlParser.ParamTab.String;

namespace VM.ModuleControl
{

    /// <summary>
    /// OCRFilterUI.xaml 的交互逻辑
    /// </summary>
    public partial class OCRFilterUI : UserControl, IFixSize, IOwner, IParentNode, INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// Set through SetParentNode; Root can only be found when this is a NameValueItem.
        /// </summary>
        private object ParentNode;
        private AlgorithmTabRoot _Root;
        private string _myLanguage;
        /// <summary>
        /// Parameter nodes found lazily by name and cached once found; they stay null while Root is
        /// null.
        /// </summary>
        private Boolean _FontFilterEnable;
        /// <summary>
        /// Working copy of the enable flag, edited by the checkbox and written back to
        /// FontFilterEnable only in OK_Click, so Cancel discards it.
        /// </summary>
        private Boolean _FontFilterEnableCopy;
        private Integer _FontFilterNum;
        private String _FontFilterInfo;

        /// <summary>
        /// Matches the Width and Height declared on the control itself.
        /// </summary>
        private Size _FixSize = new Size(504, 420);
        public Size FixSize
        {
            get
            {
                return _FixSize;
            }
        }

        /// <summary>
        /// Expected to be the hosting Window; OK_Click sets its DialogResult and Cancel_Click
        /// closes it.
        /// </summary>
        public object Owner { get; set; }
        public object GetParentNode()
        {
            return ParentNode;
        }

        public void SetParentNode(object parentNode)
        {
            ParentNode = parentNode;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            //创建事件实例，并检查是否有客户端注册使用了该事件     

            if (PropertyChanged != null) //有客户端注册该事件   
            {
                //激发事件，调用该事件的委托，实际上是调用订阅者的事件处理方法     
                //对象为自身，传递信息为属性名称     
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private AlgorithmTabRoot Root
        {
            get
            {
                // A null result isn't cached, so every get retries the lookup until a
                // NameValueItem parent has been set.
                if (_Root == null)
                {
                    if (ParentNode != null && ParentNode is NameValueItem)
                    {
                        _Root = (ParentNode as NameValueItem).GetTopBaseNode() as AlgorithmTabRoot;
                    }
                }
                return _Root;
            }

        }

        public string MyLanguage
        {
            get
            {
                // Asks the localization service on each read; the _myLanguage field isn't used.
                return AppLocalizationService.GetLang("Language");
            }
        }

        public Boolean FontFilterEnable
        {
            get
            {
                if (_FontFilterEnable == null)
                {
                    if (Root != null)
                    {
                        // If the found node isn't a Boolean, the as cast leaves the field null and
                        // the next get searches again.
                        _FontFilterEnable = Root.FindBaseNodeByName("FontFilterEnable") as Boolean;
                    }
                }
                return _FontFilterEnable;
            }
        }

        public Boolean FontFilterEnableCopy
        {
            get
            {
                if(_FontFilterEnableCopy == null)
                {
                    if (FontFilterEnable != null)
                    {
                        // Built once from FontFilterEnable through Clone, with AccessMode cleared
                        // on the clone only; the checkbox binds to this object rather than to
                        // FontFilterEnable.
                        _FontFilterEnableCopy = FontFilterEnable.Clone<Boolean>();
                        _FontFilterEnableCopy.AccessMode = null;
                    }
                }
                return _FontFilterEnableCopy;
            }
        }

        public Integer FontFilterNum
        {
            get
            {
                if (_FontFilterNum == null)
                {
                    if (Root != null)
                    {
                        _FontFilterNum = Root.FindBaseNodeByName("FontFilterNum") as Integer;
                    }
                }
                return _FontFilterNum;
            }
        }

        public String FontFilterInfo
        {
            get
            {
                if (_FontFilterInfo == null)
                {
                    if (Root != null)
                    {
                        _FontFilterInfo = Root.FindBaseNodeByName("FontFilterInfo") as String;
                    }
                }
                return _FontFilterInfo;
            }
        }
        #endregion
        public OCRFilterUI()
        {
            InitializeComponent();
            Init();
        }

        public OCRFilterUI(string version)
        {
            InitializeComponent();
            // Version must be set before Init and Loaded, since it selects how FontFilterInfo
            // tokens are decoded on load and how GetMsg encodes them on OK.
            Version = version;
            Init();
        }

        void Init()
        {
            // myOCRFilerUIData comes from a field initializer, so it exists before this body runs;
            // the list view's Collection and curSelectedItem bindings resolve against it.
            this.DataContext = myOCRFilerUIData;
            // Attaches the drag-drop manager to listView so positions can be reordered by dragging
            // within the list.
            dragMgr = new WPF.ObneTia.ServiceProviders.UI.ListViewDragDropManager<OCRFilerItem>(listView);
        }

        void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            // Offers a move for every drag that enters the list.
            e.Effects = DragDropEffects.Move;
        }

        void OnListViewDrop(object sender, DragEventArgs e)
        {
            if (e.Effects == DragDropEffects.None)
                return;
            // While the manager's own drag runs, it handles the reorder, so nothing is removed
            // here.
            if (this.dragMgr.IsDragInProgress)
                return;

            if (e.Data != null)
            {
                // A drop arriving outside a managed drag removes the dropped item from the
                // collection when it is there; otherwise Remove returns false and nothing changes.
                OCRFilerItem droppedItem = e.Data.GetData(typeof(OCRFilerItem)) as OCRFilerItem;
                if (
                    (this.listView.ItemsSource as ObservableCollection<OCRFilerItem>).Remove(droppedItem))
                    return;
            }
        }

        private OCRFilerUIData myOCRFilerUIData = new OCRFilerUIData();
        private WPF.ObneTia.ServiceProviders.UI.ListViewDragDropManager<OCRFilerItem> dragMgr;

        private void myControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Needs both parameters and the clone; otherwise the list stays empty and no count
            // listener is attached.
            if (!(FontFilterNum != null && FontFilterEnable != null) || FontFilterEnableCopy == null)
                return;

            // Refreshes the working copy from the live flag each time the control loads.
            FontFilterEnableCopy.CurValue = FontFilterEnable.CurValue;
            OnPropertyChanged("");

            if (FontFilterInfo == null)
                return;

            string str = FontFilterInfo.CurValueA;

            // Character order for the old bit-mask format: num, then capital, lower and spe from
            // CustomPanelConfigUI, so bit i stands for allc[i].
            List<char> allc = new List<char>();
            allc.AddRange(CustomPanelConfigUI.num);
            allc.AddRange(CustomPanelConfigUI.capital);
            allc.AddRange(CustomPanelConfigUI.lower);
            allc.AddRange(CustomPanelConfigUI.spe);

            if (!string.IsNullOrEmpty(str))
            {
                // Each comma-separated token describes one position, in list order.
                string[] ss = str.Split(',');
                foreach (string s in ss)
                {
                    OCRFilerItem item = null;

                    if (s.Length == 1)
                    {
                        // A one-character token is a FilerData code; only 0 to 5 and 7 are taken
                        // here, and any other single character leaves item null.
                        if (s == "0" || s == "1" || s == "2" || s == "3" || s == "4" || s == "5" || s == "7")
                        {
                            item = new OCRFilerItem { parent = myOCRFilerUIData };
                            item.FilerData = byte.Parse(s);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Longer tokens are custom sets: the first two characters are dropped
                            // and the rest is the payload, so a two-character token gives an empty
                            // custom set.
                            if (s.Length > 2)
                            {
                                string hexString = s.Substring(2);

                                StringBuilder stringBuilder = new StringBuilder();


                                // OldVersion stores the set as a hex bit mask over allc; any other
                                // Version keeps the payload text as the literal set.
                                if (Version == OldVersionString)
                                {
                                    // Splits the hex into a high and a low 64-bit word, with the
                                    // high word zero for 16 digits or fewer; e.g. 18 digits put
                                    // the first 2 in h1 and the last 16 in h2.
                                    string h1 = "0000000000000000";
                                    string h2 = hexString;
                                    if (hexString.Length > 16)
                                    {
                                        h1 = hexString.Substring(0, hexString.Length - 16);
                                        h2 = hexString.Substring(hexString.Length - 16, 16);
                                    }
                                    // Parse throws on a non-hex digit or a word too large for 64
                                    // bits; the catch logs it and leaves item null, which empties
                                    // the list.
                                    ulong hh1 = UInt64.Parse(h1, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    ulong hh2 = UInt64.Parse(h2, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    ulong lit = 0x01;
                                    // Low word: bit i selects allc[i], for at most 64 characters;
                                    // e.g. a low word of 5 (bits 0 and 2) appends allc[0] then
                                    // allc[2].
                                    for (int i = 0; i < 64 && i < allc.Count; i++)
                                    {
                                        if ((hh2 & lit) != 0)
                                        {
                                            char ss1 = allc[i];
                                            stringBuilder.Append(ss1);
                                        }
                                        lit <<= 1;
                                    }

                                    lit = 0x01;
                                    // High word: bit i selects allc[i + 64], and only while allc
                                    // has characters beyond the first 64.
                                    for (int i = 0; i < 64 && i < allc.Count - 64; i++)
                                    {
                                        if ((hh1 & lit) != 0)
                                        {
                                            char ss1 = allc[i + 64];
                                            stringBuilder.Append(ss1);
                                        }
                                        lit <<= 1;
                                    }
                                }
                                else
                                    stringBuilder.Append(hexString);

                                // Both formats give a custom position, FilerData 6, holding the
                                // decoded or literal set.
                                item = new OCRFilerItem { parent = myOCRFilerUIData };
                                item.FilerData = 6;
                                item.CustomString = stringBuilder.ToString();
                                
                            }
                            else
                            {
                                item = new OCRFilerItem { parent = myOCRFilerUIData };
                                item.FilerData = 6;
                                item.CustomString = "";

                            }
                        }
                        catch(Exception ex)
                        {
                            LogHelper.Error(ex);
                        }
                    }

                    // A token that couldn't be used empties the whole list and stops parsing, so a
                    // partly valid string loads as zero positions.
                    if (item == null)
                    {
                        myOCRFilerUIData.Collection.Clear();
                        break;
                    }
                    else
                        myOCRFilerUIData.Collection.Add(item);
                }
            }

            // The count is written before the listener below is attached, so this assignment
            // doesn't run FontFilterNum_PropertyChanged.
            FontFilterNum.CurValueA = myOCRFilerUIData._Collection.Count;
            myOCRFilerUIData.OnPropertyChanged("Collection");

            if (myOCRFilerUIData._Collection.Count > 0)
            {
                // Selects the first position so the type buttons have a target right away.
                myOCRFilerUIData.curSelectedItem = myOCRFilerUIData._Collection[0];
            }

            //OCR数量事件监听
            if (FontFilterNum != null)
                System.ComponentModel.PropertyChangedEventManager.AddHandler(FontFilterNum, FontFilterNum_PropertyChanged, "CurValueA");
        }

        /// <summary>
        /// Keeps the list length equal to FontFilterNum.CurValue: e.g. with 5 positions, a value of
        /// 3 drops the last two and a value of 7 appends two new items with their defaults.
        /// </summary>
        private void FontFilterNum_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (FontFilterNum == null)
                return;
            int val = FontFilterNum.CurValue;
            //去掉
            while (myOCRFilerUIData.Collection.Count > val)
            {
                myOCRFilerUIData.Collection.Remove(myOCRFilerUIData.Collection.Last());
            }
            //补全
            while (myOCRFilerUIData.Collection.Count < val)
            {
                myOCRFilerUIData.Collection.Add(new OCRFilerItem { parent = myOCRFilerUIData });
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing until a position is selected.
            if (myOCRFilerUIData.curSelectedItem == null)
                return;
            Button btn = sender as Button;
            if (btn != null)
            {
                string name = btn.Name;
                // Maps the button Name to a FilerData code: all 0, num 1, en 2, cap 3, lower 4,
                // spe 5, cus 6, spa 7; any other name returns with nothing changed.
                switch (name)
                {
                    case "all":
                        myOCRFilerUIData.curSelectedItem.FilerData = 0;
                        break;
                    case "num":
                        myOCRFilerUIData.curSelectedItem.FilerData = 1;
                        break;
                    case "en":
                        myOCRFilerUIData.curSelectedItem.FilerData = 2;
                        break;
                    case "cap":
                        myOCRFilerUIData.curSelectedItem.FilerData = 3;
                        break;
                    case "lower":
                        myOCRFilerUIData.curSelectedItem.FilerData = 4;
                        break;
                    case "spe":
                        myOCRFilerUIData.curSelectedItem.FilerData = 5;
                        break;
                    case "cus":
                        myOCRFilerUIData.curSelectedItem.FilerData = 6;
                        break;
                    case "spa":
                        myOCRFilerUIData.curSelectedItem.FilerData = 7;
                        break;
                    default:
                        return;
                }

                // Custom keeps the selection and opens the item's popup; the listener waits for
                // the popup flag to change before moving on.
                if (name == "cus")
                {
                    myOCRFilerUIData.curSelectedItem.IsConfigPanalDropDownOpen = true;
                    System.ComponentModel.PropertyChangedEventManager.AddHandler(myOCRFilerUIData.curSelectedItem, DropDownOpen_PropertyChanged, "IsConfigPanalDropDownOpen");
                }
                else
                {
                    // Fixed types clear any custom set and advance straight to the next position,
                    // so repeated clicks fill positions left to right.
                    myOCRFilerUIData.curSelectedItem.CustomString = "";
                    Chosenext();
                }
            }
        }

        void Chosenext()
        {
            // Stays on the last position; if the selected item isn't in the collection, IndexOf
            // gives -1 and the first position is selected.
            int index = myOCRFilerUIData.Collection.IndexOf(myOCRFilerUIData.curSelectedItem);
            if (index < myOCRFilerUIData.Collection.Count - 1)
            {
                myOCRFilerUIData.curSelectedItem = myOCRFilerUIData.Collection[index + 1];
            }
        }

        private void DropDownOpen_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (myOCRFilerUIData.curSelectedItem == null)
                return;
            // Runs once: the handler is removed from the currently selected item on the first
            // change of the popup flag.
            System.ComponentModel.PropertyChangedEventManager.RemoveHandler(myOCRFilerUIData.curSelectedItem, DropDownOpen_PropertyChanged, "IsConfigPanalDropDownOpen");
            // Advances only when a custom set was entered, so closing an empty popup leaves the
            // same position selected.
            if (!string.IsNullOrEmpty(myOCRFilerUIData.curSelectedItem.CustomString))
            {
                Chosenext();
            }
        }
        #region 确定和取消
        /// <summary>
        /// Values for Version; only OldVersionString changes the decoding in myControl_Loaded, and
        /// either value is passed on to GetMsg.
        /// </summary>
        public const string NewVersionString = "NewVersion";
        public const string OldVersionString = "OldVersion";

        private string Version = NewVersionString;

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach(OCRFilerItem ocrFilerItem in myOCRFilerUIData.Collection)
                {
                    // Each position encodes itself with the enable state and Version; a missing
                    // copy counts as disabled.
                    stringBuilder.Append(ocrFilerItem.GetMsg(FontFilterEnableCopy?.CurValueA??false, Version)).Append(',');
                }
                // Drops the trailing comma; with no positions the result is an empty string.
                string newValue = stringBuilder.ToString(0, Math.Max(0, stringBuilder.Length - 1));

                int count = 0;
                if (FontFilterInfo != null)
                {
                    // Info is written and applied first; a non-zero SetParamUnit result throws
                    // before the enable flag is written.
                    FontFilterInfo.CurValueA = newValue;
                    if (FontFilterInfo.SetParamUnit() !=0 )
                    {
                        throw new Exception(AppLocalizationService.GetLang("设置") + AppLocalizationService.GetLang("失败"));
                    }
                    ++count;
                }
                if (FontFilterEnable != null && FontFilterEnableCopy != null)
                {
                    FontFilterEnable.CurValueA = FontFilterEnableCopy.CurValueA;
                    if (FontFilterEnable.SetParamUnit() != 0)
                    {
                        throw new Exception(AppLocalizationService.GetLang("设置") + AppLocalizationService.GetLang("失败"));
                    }
                    ++count;

                }
                // PreExecuteRun is called once, after every write has succeeded, on the info
                // parameter when it exists; otherwise the enable flag was the one written, so it
                // isn't null there.
                if (count > 0)
                {
                    if (FontFilterInfo != null)
                        FontFilterInfo.PreExecuteRun();
                    else
                        FontFilterEnable.PreExecuteRun();
                }
                //关闭对话框
                (Owner as Window).DialogResult = true;
            }
            catch(Exception ex)
            {
                // Any failure, including the thrown set errors, is shown as a warning and the
                // dialog stays open.
                VM.Controls.DorderixMessageBox.Show(AppLocalizationService.GetLang("OcR"), ex.Message, VM.Controls.MessageIcons.Warn);
            }
        }

        /// <summary>
        /// Closes without writing, so the positions and the enable copy never reach FontFilterInfo
        /// or FontFilterEnable.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            (Owner as Window).Close();
        }



        #endregion

        /// <summary>
        /// OCR特殊字符设置
        /// </summary>
        private void bd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {            
            //显示自定义
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // Queued through the dispatcher, so this check runs after the click's own handling
                // has finished; it reopens the popup only for custom positions, FilerData 6.
                if (myOCRFilerUIData.curSelectedItem != null&& myOCRFilerUIData.curSelectedItem.FilerData == 6)
                {
                    myOCRFilerUIData.curSelectedItem.IsConfigPanalDropDownOpen = true;
                }
            }));
        }
    }
}
