/*
 * Shows the feature-template models stored with a matching step, previews the selected one, and
 * writes back only the model parts whose bytes changed. Setting ParentNode binds the panel to an
 * owning module and its parameter object. On Loaded, the list is rebuilt from indexed candidate
 * names and user-data blobs. Adding, removing or editing models sets needSaveModelData. A save
 * runs when the host window is about to close, when the panel unloads, when the parent node
 * changes in SDK mode, or when the parameter page's own save fires. Subclasses supply item
 * creation and the add, edit and load actions; this base class provides the shared storage
 * protocol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Mvvm.Commands;
using VMControls.Interface;
using VMControls.BaseInterface;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using DorderixPcUI;
using DorderixPcUI.ImageView;
using System.Threading.Tasks;
using VM.Controls;
using System.Reflection;
using Apps.Log;

namespace VM.ModuleControl
{
    public class FeatureMatchConfigPanal : UserControl, INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// 数据对象，用于关联右侧属性栏
        /// </summary>
        public static readonly DependencyProperty ParentNodeProperty =
        DependencyProperty.Register("ParentNode", typeof(object), typeof(FeatureMatchConfigPanal),
        new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure,
        new PropertyChangedCallback(OnParentNodeChanged)));

        #region INotifyPropertyChanged
        // Define the event.
        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event.
        public void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. An unsubscribe between the null check and
            // the call then cannot turn the invocation into a null call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public object ParentNode
        {
            get { return this.GetValue(ParentNodeProperty); }
            set { this.SetValue(ParentNodeProperty, value); }
        }




        /// <summary>
        /// 判断是否是SDK模式
        /// </summary>
        /// <returns></returns>
        protected static bool GetIsSDKMode()
        {
            // The check rests only on whether the "ServerSetting" entry exists. A missing entry
            // (null) counts as SDK mode; any value, even an empty one, counts as not SDK mode.
            string ConfigPar = VM.Utility.ConfigurationHelper.GetConfig("ServerSetting");


            if (ConfigPar == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 参数下传
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnParentNodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only when a previous node existed, and only in SDK mode, is the current list saved
            // before switching. Any save exception is swallowed so the rebind below still runs.
            if (e.OldValue != null)
            {
                if (GetIsSDKMode())
                {
                    try
                    {
                        (d as FeatureMatchConfigPanal)?.Win_BeforeClosing();
                    }
                    catch
                    {

                    }
                }

            }


            (d as FeatureMatchConfigPanal).ChangeModule(e.NewValue);
        }
        #endregion

        #region 方法
        public FeatureMatchConfigPanal()
        {
            // Starts clean. Loading the list adds items, which sets this flag through the
            // collection handler, and GetModuleList resets it once loading completes.
            needSaveModelData = false;

            this.Loaded += (s, e) =>
            {
                // Init re-registers the collection handler before any items are loaded, so the Id
                // numbering and the dirty flag track the load itself.
                Init();

                this.DataContext = this;

                // The host may be some other window or none. The progress mask and the closing
                // hook are used only when it is a ParamsTabControl4FeatureMatch.
                ParamsTabControl4FeatureMatch win = Window.GetWindow(this) as ParamsTabControl4FeatureMatch;

                if (win != null)
                {
                    win.MaskMessage = Apps.Localization.AppLocalizationService.GetLang("正在加载模型");
                    win.IsShowProgressMask = true;
                }

                // The work is queued and then marshalled straight back onto the dispatcher, so
                // GetModuleList starts on the UI thread after this Loaded handler has returned.
                Task.Run(() =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        GetModuleList();

                        if (win != null)
                        {
                            win.IsShowProgressMask = false;
                            // Subscribed only after loading finishes, so a close during the load
                            // does not trigger a save of a half-built list.
                            win.BeforeClosing += Win_BeforeClosing;
                        }
                    });
                });
            };

            this.Unloaded += (s, e) =>
            {
                Window window = Window.GetWindow(this);

                if (window != null)
                {
                    // With the feature-match host, saving is left to its BeforeClosing event and
                    // the handler is only detached. With any other host window, the data is saved
                    // here directly. With no window at all, nothing is saved.
                    ParamsTabControl4FeatureMatch paramsWin = window as ParamsTabControl4FeatureMatch;

                    if (paramsWin != null)
                    {
                        paramsWin.BeforeClosing -= Win_BeforeClosing;
                    }
                    else
                    {
                        Win_BeforeClosing();
                    }
                }

                // Clearing the list in DeInit happens after the save above, because SaveModuleList
                // reads a snapshot taken inside Win_BeforeClosing.
                DeInit();
            };
        }

        private void ChangeModule(object newParent)
        {
            // Only a NameValueItem leads to the owning module. Its top base node must be an
            // AlgorithmTabRoot, whose Owner supplies the module and whose UserStringData supplies
            // the parameter indexer used for every read and write in this class.
            if (newParent is Apps.XmlParser.ParamTab.NameValueItem)
            {
                try
                {
                    dynamic NameValueItem = newParent as Apps.XmlParser.ParamTab.NameValueItem;

                    Apps.XmlParser.ParamTab.AlgorithmTabRoot tempIXmlNode = NameValueItem?.GetTopBaseNode() as Apps.XmlParser.ParamTab.AlgorithmTabRoot;

                    if (tempIXmlNode != null)
                    {
                        OwnerModule = tempIXmlNode.Owner as IVmModule;
                        OwnerModuleParam = tempIXmlNode.UserStringData;

                        if (this.IsLoaded)
                        {
                            GetModuleList();
                        }
                    }


                    // Hooks the parameter page's save action, so saving the page also saves the
                    // model data through SaveUIData.
                    NameValueItem.OnSaveDataEvent = new Action(SaveUIData);

                }
                catch
                {

                }


            }
        }

        /// <summary>
        /// 窗口关闭前保存模型数据
        /// </summary>
        private void Win_BeforeClosing()
        {
            ParamsTabControl4FeatureMatch win = null;
            IList<object> items = null;

            // May be called from a worker thread (see SaveUIData). Window lookup, the mask and the
            // snapshot of ItemsData are therefore done on the dispatcher, and the snapshot lets
            // SaveModuleList run off the UI thread without touching the live collection.
            this.Dispatcher.Invoke(() =>
            {
                win = Window.GetWindow(this) as ParamsTabControl4FeatureMatch;

                if (win != null)
                {
                    win.MaskMessage = Apps.Localization.AppLocalizationService.GetLang("正在保存模型");
                    win.IsShowProgressMask = true;
                }

                items = ItemsData.ToList();
            });

            // Runs on the calling thread between the two dispatcher calls, so the mask stays
            // visible for the whole save.
            SaveModuleList(items);

            this.Dispatcher.Invoke(() =>
            {
                if (win != null)
                {
                    win.IsShowProgressMask = false;
                }
            });
        }




        /// <summary>
        /// 左上角保存数据按钮保存参数界面数据时 自动保存模型数据
        /// </summary>
        protected virtual async void SaveUIData()
        {

            // The save runs on a thread-pool thread, and that thread marshals back to the UI
            // thread only for window and list access.
            Task saveTask = Task.Factory.StartNew(() =>
            {
                Win_BeforeClosing();

                // Set only after the save returns. Until the next model change, SaveModuleList
                // returns early, so a later close or unload does not write the same data again.
                hasSavedUIData = true;

            });

            await saveTask;



        }

        /// <summary>
        /// 保存模型数据
        /// </summary>
        /// <param name="items"></param>
        /// hasSaveuiData 当保存完模型数据实际上是已经触发SaveUIData方法完成保存了，直接返回。
        protected virtual void SaveModuleList(IList<object> items)
        {
            // Three early exits: no snapshot, an earlier page save has already run, or nothing is
            // marked changed. Either the panel flag or any item's own NeedSaveModelData is enough
            // to proceed.
            if (items == null)
            {
                return;
            }
            if (hasSavedUIData)
            {
                return;
            }

            if (this.needSaveModelData == false && items.FirstOrDefault(a => { return (a is FeaturepatMatchDialogDataBase && (a as FeaturepatMatchDialogDataBase).NeedSaveModelData); }) == null)
            {
                return;
            }

            LogHelper.Info("Save userdata start.");

            // Without an owning module the method does nothing and does not even log an error.
            if (OwnerModule != null)
            {


                try
                {
                    LogHelper.Info(string.Format("Try get data. Current itemsdata count is:{0}.", items.Count));

                    // Each model is stored under the prefix "SolModelFile_" plus its position in
                    // the snapshot, with four suffixes: _BasicData, _CurImageData, _OtherMask and
                    // _PointsData. Non-ModelItem entries still take up an index position but write
                    // nothing.
                    foreach (var item in items)
                    {
                        if (item is ModelItem)
                        {

                            ModelItem temp = item as ModelItem;

                            if (temp == null)
                            {

                                LogHelper.Error(string.Format("Item type error. Item type is:{0}.", item.GetType()));

                                continue;
                            }

                            string modelName = "SolModelFile_" + items.IndexOf(temp);


                            LogHelper.Info(string.Format("Want to save data, commonName:{0}", modelName));




                            // tempModleNames starts as the prefixes found at load time. Removing
                            // each prefix that is written now leaves only the slots that no longer
                            // exist. For example, if models 0, 1 and 2 were loaded and one was
                            // deleted, saving writes slots 0 and 1 and leaves SolModelFile_2 for
                            // the cleanup loop.
                            if (tempModleNames.Contains(modelName))
                            {
                                tempModleNames.Remove(modelName);
                            }


                            //部分基本数据，几何指标
                            string tempName = modelName + "_BasicData";
                            // The basic data is serialized from a deep copy as UTF-8 XML with a
                            // header. It is compared byte-for-byte with the stored blob, and the
                            // module user data is written only when they differ.
                            var tempDataBase = temp.modelData.DeepCopyModelData(true, temp.modelData.CurImageData == null);
                            var basicDataBytes = System.Text.Encoding.UTF8.GetBytes(tempDataBase?.ToXmlStringWithHead(true));
                            if (basicDataBytes != null)
                            {
                                LogHelper.Info("Want to save basic data.");

                                var oldBasicDataBytes = OwnerModule.UserData[tempName];

                                if (!IsByteEquals(basicDataBytes, oldBasicDataBytes))
                                {
                                    LogHelper.Info(string.Format("Save basic data start.Length={0}.", basicDataBytes.Length));

                                    OwnerModule.UserData[tempName] = basicDataBytes;

                                    LogHelper.Info("Save basic data end.");


                                }
                                else
                                {
                                    LogHelper.Info("Basic data is same,skip.");
                                }
                            }
                            else
                            {
                                OwnerModule.UserData[tempName] = null;
                            }






                            //回显预览图的图像数据
                            if (temp.modelData.CurImageData?.ImageBuffer != null)
                            {
                                LogHelper.Info("Want to save image data.");


                                tempName = modelName + "_CurImageData";

                                var oldImageBytes = OwnerModule.UserData[tempName];

                                if (!IsByteEquals(temp.modelData.CurImageData.ImageBuffer, oldImageBytes))
                                {
                                    // The stored copy holds Height*Width bytes. For a 640x480
                                    // image that is 307200 bytes, copied from the start of the
                                    // live buffer into the deep copy's new buffer, and that new
                                    // array is what goes into user data.
                                    int length = temp.modelData.CurImageData.Height * temp.modelData.CurImageData.Width;
                                    //本地拷贝一份
                                    tempDataBase.CurImageData.ImageBuffer = new byte[length];
                                    Buffer.BlockCopy(temp.modelData.CurImageData.ImageBuffer, 0, tempDataBase.CurImageData.ImageBuffer, 0, length);

                                    LogHelper.Info(string.Format("Save image data start.Length={0}.", temp.modelData.CurImageData.ImageBuffer.Length));

                                    OwnerModule.UserData[tempName] = tempDataBase.CurImageData.ImageBuffer;

                                    LogHelper.Info("Save image data end.");


                                }
                                else
                                {
                                    LogHelper.Info("Image data is same,skip.");
                                }
                            }
                            else
                            {
                                // A model without an image buffer gets its image slot cleared, so
                                // a stale image from an earlier save of the same index is not
                                // loaded back later.
                                tempName = modelName + "_CurImageData";

                                OwnerModule.UserData[tempName] = null;


                            }


                            //新画的图形数据
                            if (temp.modelData.otherMask != null)
                            {
                                LogHelper.Info("Want to save otherMask data.");


                                tempName = modelName + "_OtherMask";

                                var oldOtherMaskBytes = OwnerModule.UserData[tempName];

                                if (!IsByteEquals(temp.modelData.otherMask, oldOtherMaskBytes))
                                {
                                    LogHelper.Info(string.Format("Save otherMask data start.Length={0}.", temp.modelData.otherMask.Length));

                                    OwnerModule.UserData[tempName] = temp.modelData.otherMask;

                                    LogHelper.Info("Save otherMask data end.");


                                }
                                else
                                {
                                    LogHelper.Info("OtherMask data is same,skip.");
                                }
                            }
                            else
                            {
                                tempName = modelName + "_OtherMask";

                                OwnerModule.UserData[tempName] = null;


                            }



                            //坐标数据
                            var serPoints = Dorderix.Util.Model.SerializationUnit.SerializeObject(temp.modelData.PointsData);

                            if (serPoints != null)
                            {
                                LogHelper.Info("Want to save points data.");


                                tempName = modelName + "_PointsData";

                                var oldPointsBytes = OwnerModule.UserData[tempName];

                                if (!IsByteEquals(serPoints, oldPointsBytes))
                                {
                                    LogHelper.Info(string.Format("Save points data start.Length={0}", serPoints.Length));

                                    OwnerModule.UserData[tempName] = serPoints;

                                    LogHelper.Info("Save points data end.");

                                }
                                else
                                {
                                    LogHelper.Info("Points data is same,skip.");
                                }
                            }
                            else
                            {

                                tempName = modelName + "_PointsData";

                                OwnerModule.UserData[tempName] = null;

                            }


                        }


                    }


                    // Clears every part of the slots left over from loading. After deleting all
                    // models, for example, the snapshot is empty, nothing is written above, and
                    // every loaded slot is cleared here.
                    LogHelper.Info("Try to clear old data.");
                    //清空原来的数据,在本次数据之外存在的数据，都清空
                    foreach (var name in tempModleNames)
                    {
                        string tempName = name + "_BasicData";
                        OwnerModule.UserData[tempName] = null;

                        tempName = name + "_CurImageData";
                        OwnerModule.UserData[tempName] = null;

                        tempName = name + "_OtherMask";
                        OwnerModule.UserData[tempName] = null;

                        tempName = name + "_PointsData";
                        OwnerModule.UserData[tempName] = null;
                    }

                    LogHelper.Info("Clear old data end.");

                }
                catch (Exception ex)
                {
                    // One exception stops the remaining models and skips the cleanup. Whatever was
                    // written before the failure stays written.
                    LogHelper.Error(string.Format("Save userdata error:{0}", ex.Message));

                }

                LogHelper.Info("Save userdata end.");


            }


        }


        /// <summary>
        /// 内存比较是否相同
        /// 替代memcmp
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        protected bool IsByteEquals(byte[] source, byte[] target)
        {
            // Both null count as equal, exactly one null as different, and different lengths as
            // different without scanning. Otherwise the arrays are compared element by element.
            // For example, {1,2} against {1,2} gives true, and {1,2} against null gives false.
            if (source == null && target == null)
                return true;
            else if (source == null || target == null)
                return false;
            else if (source.Length != target.Length)
                return false;
            else
                return source.SequenceEqual(target);
        }


        /// <summary>
        /// 创建模型数据
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        protected virtual ModelItem CreateItemData(string modelName)
        {
            // The base returns null, which makes GetModuleList stop at the first stored model. A
            // subclass must return a ModelItem with its modelData ready for loadXml.
            return null;
        }



        /// <summary>
        /// 获取模型列表
        /// </summary>
        protected virtual async void GetModuleList()
        {
            // Declared async void, so the caller cannot await it. Loaded hides the progress mask
            // as soon as this returns, possibly before the load task finishes.
            LogHelper.Info("Get userdata start.");


            Task loadDataTask = Task.Factory.StartNew(() =>
            {

                // The whole loop runs inside one dispatcher call, so clearing and filling
                // ItemsData happen on the UI thread. The 1 ms sleep each iteration runs on that
                // thread too.
                this.Dispatcher.Invoke(()=> {
                    // Stored prefixes, the selection and the list are reset together so the
                    // leftover-slot cleanup in SaveModuleList matches what is loaded now.
                    tempModleNames.Clear();

                    SelectedModel = null;

                    ItemsData.Clear();

                    int modelIndex = 0;

                    // Loads slot 0, 1, 2 and so on until the first gap. The loop ends on a missing
                    // CandidateName, a missing _BasicData blob, a null item from CreateItemData,
                    // failed UI data or any exception. For example, with names and blobs for
                    // indexes 0 and 1 only, two models load and index 2 ends the loop.
                    while (true)
                    {
                        //切换TAB时可能导致读数据失败
                        System.Threading.Thread.Sleep(1);
                        string modelName = string.Empty;
                        bool getModelName = GetModelNameByIndex(modelIndex, ref modelName);

                        if (!getModelName)
                        {
                            return;
                        }


                        string commonModelName = "SolModelFile_" + modelIndex;
                        string userdataName = commonModelName + "_BasicData";

                        try
                        {
                            LogHelper.Info("Get basic data start.");
                            byte[] basicModelFileData = OwnerModule.UserData[userdataName];
                            LogHelper.Info("Get basic data end.");


                            if (basicModelFileData != null)
                            {


                                // The prefix is recorded before the item is built. A slot whose UI
                                // data then fails to load is still listed, so a later save clears
                                // it unless a model is saved at that index.
                                tempModleNames.Add(commonModelName);

                                ModelItem newData = CreateItemData(modelName);

                                if (newData == null)
                                {
                                    LogHelper.Error("Model data empty.");

                                    return;
                                }


                                bool getUi = GetModelUIDataByModelName(basicModelFileData, newData, commonModelName);

                                if (!getUi)
                                {
                                    return;
                                }


                                // Loaded models already exist in the module's candidate list, so
                                // they go straight into ItemsData without rebuilding or
                                // registering them again.
                                LoadModelToList(newData, false);


                                modelIndex++;


                            }
                            else
                            {

                                return;
                            }




                        }

                        catch (Exception ex)
                        {
                            LogHelper.Error(string.Format("Get userdata error:{0}", ex.Message));

                            return;
                        }
                    }




                });

             

                
            });

            await loadDataTask;


            // Adding the loaded items raised CollectionChanged and set the flag. Resetting it here
            // marks the freshly loaded state as unchanged.
            needSaveModelData = false;
            RefreshPreviewPanel();











        }


        /// <summary>
        /// 根据索引获取模型名字
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool GetModelNameByIndex(int index, ref string modelName)
        {

            // Any failure gives false, which GetModuleList treats as the end of the list. The
            // cases are a missing owner or parameter object, an indexer exception for
            // "CandidateName" plus index, or a null or empty name.
            if (OwnerModuleParam == null || OwnerModule == null)
            {
                LogHelper.Error("Owenr empty.");

                return false;
            }

            try
            {
                modelName = OwnerModuleParam["CandidateName" + index];
            }
            catch
            {
                LogHelper.Info(string.Format("Get userdata:{0} fail,get end.", "CandidateName" + index));

                return false;
            }



            if (modelName == null || modelName == string.Empty)
            {
                LogHelper.Info(string.Format("ModelName:{0} error,get end.", modelName));

                return false;
            }


            return true;



        }


        /// <summary>
        /// 根据模型名字从自定义数据中获取界面数据
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="itemData"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        private bool GetModelUIDataByModelName(byte[] fileData, ModelItem itemData, string modelName)
        {
            try
            {
                LogHelper.Info(string.Format("Basic data Length={0}.", fileData.Length));

                // Loads the basic XML first. The three checks below then fetch the separately
                // stored parts only when the XML left them empty, using the same prefix as
                // SaveModuleList.
                itemData.modelData.loadXml(fileData,false);

                if (itemData.modelData.CurImageData != null && itemData.modelData.CurImageData.ImageBuffer == null)
                {
                    LogHelper.Info("Get image data start.");

                    string curImageDataName = modelName + "_CurImageData";
                    // The fetched buffer may be null when nothing was saved for this slot. That is
                    // logged only when present and is not treated as an error.
                    itemData.modelData.CurImageData.ImageBuffer = OwnerModule.UserData[curImageDataName];

                    if (itemData.modelData.CurImageData.ImageBuffer!=null)
                    {
                        LogHelper.Info(string.Format("Image data Length={0}.",itemData.modelData.CurImageData.ImageBuffer.Length));
                    }

                    LogHelper.Info("Get image data end.");

                }

                if (itemData.modelData.otherMask == null)
                {
                    LogHelper.Info("Get othermask data start.");

                    string otherMaskName = modelName + "_OtherMask";
                    itemData.modelData.otherMask = OwnerModule.UserData[otherMaskName];

                    if (itemData.modelData.otherMask != null)
                    {
                        LogHelper.Info(string.Format("Othermask data Length={0}.", itemData.modelData.otherMask.Length));

                    }

                    LogHelper.Info("Get othermask data end.");


                }


                if (itemData.modelData.PointsData == null || itemData.modelData.PointsData.Count == 0)
                {
                    LogHelper.Info("Get points data start.");

                    string pointsName = modelName + "_PointsData";

                    byte[] pointsData = OwnerModule.UserData[pointsName];

                    // Existing points are replaced with a new collection. Each deserialized
                    // element is converted by reading x, y, score_flag and weight_flag
                    // dynamically, so any element type with those members is accepted.
                    itemData.modelData.PointsData = new ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>();

                    var pointsList = Dorderix.Util.Model.SerializationUnit.DeserializeObject(pointsData);

                    var pointsEnum = pointsList as System.Collections.IEnumerable;

                    if (pointsEnum != null)
                    {
                        foreach (var item in pointsEnum)
                        {
                            dynamic temp = item;

                            var tempPoints = itemData.modelData.PointsData;

                            MVBPATMATCH_EDGEPOINT_OUT tempPoint = new MVBPATMATCH_EDGEPOINT_OUT() { x=temp.x,y=temp.y,score_flag=temp.score_flag,weight_flag=temp.weight_flag};

                            tempPoints.Add(tempPoint);
                        }
                    }

                    
                    




                    if (pointsData!=null)
                    {
                        LogHelper.Info(string.Format("Points data Length={0}.", pointsData.Length));

                    }


                    LogHelper.Info("Get points data end.");


                }



            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("Get userdata error:{0}", ex.Message));

                // Returning false stops GetModuleList for this model and all later ones.
                return false;

            }
            return true;
        }

        private void Init()
        {

            // Removes before adding, so repeated Loaded events do not register the weak handler
            // twice and renumber or mark dirty twice per change.
            CollectionChangedEventManager.RemoveHandler(ItemsData, ItemsData_CollectionChanged);
            CollectionChangedEventManager.AddHandler(ItemsData, ItemsData_CollectionChanged);



        }

        private void DeInit()
        {

            CollectionChangedEventManager.RemoveHandler(ItemsData, ItemsData_CollectionChanged);

            // Clearing happens after the handler is removed, so it neither marks the data dirty
            // nor changes SelectedModel through the handler.
            ItemsData.Clear();

            ImageSource = null;


        }

        private void ItemsData_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Renumbers every ModelItem from 1 after any change. Id is the position in ItemsData
            // plus one, so non-ModelItem entries still take up a position.
            foreach (object o in ItemsData)
            {
                if (o is ModelItem)
                {
                    (o as ModelItem).Id = ItemsData.IndexOf(o as ModelItem) + 1;
                    (o as ModelItem).NotifyPropertyChanged("Id");
                }
            }
            if (e.NewItems != null)
            {
                // After an add, the first added item becomes the selection, which also refreshes
                // the preview. Removals and Clear bring no new items and leave the selection as it
                // is.
                SelectedModel = e.NewItems[0] as ModelItem;
            }

            // Every add, remove, move or clear marks the list as needing a save, including the
            // adds made while loading.
            needSaveModelData = true;
            hasSavedUIData = false;
        }


        #endregion

        #region Member Variable
        

        

        /// <summary>
        /// 数据对象，用于关联列表
        /// </summary>
        public ObservableCollection<object> _ItemsData = new ObservableCollection<object>();

        /// <summary>
        /// 当前模型
        /// </summary>
        private ModelItem _SelectedModel = null;




        




        #region 保存模型数据时 是否需要deepCopy模型数据
        /// <summary>
        /// Panel-level dirty flag. It is set by collection changes and by ChangeModelCommandExcute,
        /// cleared after loading, and read by SaveModuleList together with each item's own flag.
        /// </summary>
        protected bool needSaveModelData = false;

        //已经被保存的
        protected bool hasSavedUIData = false;
        #endregion

        


        //控制UI
        private bool _EditEnable = false;
        private ImageSource _ImageSorce = new BitmapImage(new Uri("/Apps.XmlUI;component/Resources/特征模板_image.png", UriKind.RelativeOrAbsolute));
        private Byte2ImageSource b2SConvertor = new Byte2ImageSource();



        private Assembly assembly = null;
        /// <summary>
        /// The "SolModelFile_" plus index prefixes found at load time. SaveModuleList removes the
        /// ones it writes and clears user data for the rest.
        /// </summary>
        protected List<string> tempModleNames = new List<string>();


        #endregion

        #region Property

        /// <summary>
        /// Upper bound enforced by the add and load commands before calling the subclass hooks.
        /// Subclasses may override it.
        /// </summary>
        protected virtual int MaxModelNum { get; } = 16;




        /// <summary>
        /// 模块参数
        /// </summary>
        public virtual IParamsConfig OwnerModuleParam { get; protected set; }

        /// <summary>
        /// 模块
        /// </summary>
        public virtual IVmModule OwnerModule { get; protected set; }









        /// <summary>
        /// 模型列表
        /// </summary>
        public ObservableCollection<object> ItemsData
        {
            get
            {
                return _ItemsData;
            }
        }

        /// <summary>
        /// 选中的模型
        /// </summary>
        public ModelItem SelectedModel
        {
            get
            {
                return _SelectedModel;
            }
            set
            {

                // Only a real change notifies and refreshes the preview, so setting the same model
                // again does not rebuild the image.
                if (_SelectedModel != value)
                {
                    _SelectedModel = value;

                    NotifyPropertyChanged("SelectedModel");

                    RefreshPreviewPanel();
                }

            }
        }




        /// <summary>
        /// 页面初始化状态
        /// </summary>
        public bool EditEnable
        {
            get
            {
                return _EditEnable;
            }
            set
            {
                if (_EditEnable != value)
                {
                    _EditEnable = value;
                    NotifyPropertyChanged("EditEnable");
                }
            }
        }

        /// <summary>
        /// 显示的图片
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {

                return _ImageSorce;
            }
            set
            {
                if (_ImageSorce != value)
                {
                    _ImageSorce = value;
                    NotifyPropertyChanged("ImageSource");
                }
            }
        }



        public Assembly Assembly
        {
            get
            {
                // Loaded lazily from a fixed path under the current path. If loading fails, the
                // error is logged and null is returned, and the next access tries again because
                // the field stays null.
                if (assembly == null)
                {
                    string dllPath = VM.Utility.SingleInstance.CurrentPathHelper.Instance.GetCurrentPath();
                    dllPath += @"Module(sp)\x64\.CommonControl\PatCreateCSharp.dll";


                    try
                    {
                        assembly = Assembly.UnsafeLoadFrom(dllPath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(string.Format("Get assembly error:{0},assembly path={1}",ex,dllPath));
                    }
                }


                return assembly;
            }
        }
        #endregion

        #region Method


        /// <summary>
        /// 刷新当前模型训练预览图
        /// </summary>
        protected virtual void RefreshPreviewPanel()
        {
            // No selection disables editing and shows the default template image.
            if (SelectedModel == null)
            {
                EditEnable = false;
                ImageSource = new BitmapImage(new Uri("/Apps.XmlUI;component/Resources/特征模板_image.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                EditEnable = true;
                try
                {
                    var imageData = SelectedModel.modelData.ModelImageData;

                    // When the model has no preview data, the helper is asked to build it, and the
                    // value is read again afterwards. The default image is used when it is still
                    // null.
                    if (imageData == null)
                    {
                        FeatureMatchHelper.RefreshModelImageData(SelectedModel.modelData);
                        imageData = SelectedModel.modelData.ModelImageData;
                    }

                    if (imageData != null)
                    {

                        // The selected model's raw buffer, size and pixel format are turned into
                        // an ImageSource through the converter. Conversion errors are logged and
                        // the previous image stays.
                        ImageSource = b2SConvertor.BuiltImageSource(imageData.ImageBuffer, imageData.Width, imageData.Height, imageData.PixelFormat);
                    }
                    else
                    {
                        ImageSource = new BitmapImage(new Uri("/Apps.XmlUI;component/Resources/特征模板_image.png", UriKind.RelativeOrAbsolute));
                    }

                }

                catch (Exception ex)
                {
                    Apps.Log.LogHelper.Error(ex.Message);
                }
            }
        }


        /// <summary>
        /// Empty hooks that subclasses may override for the config window's activation changes.
        /// </summary>
        protected virtual void commomConfigWindow_Deactivated(object sender, EventArgs e)
        {
        }

        protected virtual void commomConfigWindow_Activated(object sender, EventArgs e)
        {
        }


        #endregion

        #region ModelOperate

        /// <summary>
        /// 将模型数据添加到列表
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        protected virtual void LoadModelToList(ModelItem itemData, bool needBuildModelData = true, bool needAddtoModule = false)
        {

            // With rebuilding requested, outline points are computed first. A non-zero result
            // shows an error and is logged, but the model is still registered and listed.
            if (needBuildModelData)
            {
                LogHelper.Info("Rebuild model");


                int resRebuild = FeatureMatchHelper.GetOutLinePoints(itemData.modelData);

                if (resRebuild != 0)
                {
                    DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_CPRebuidErr"), VM.Controls.MessageIcons.Error);

                    LogHelper.Error(string.Format("Create pat fail:errorcode={0}",resRebuild));
                }


                // The model appears in the list only if the module accepted it, so the list and
                // the module's candidates stay in step.
                if (AddModelToModule(itemData))
                {
                    ItemsData.Add(itemData);

                    LogHelper.Info("Add model to list succeed.");
                }
                else
                {
                    LogHelper.Info("Add model to list fail.");
                }




            }
            else
            {
                LogHelper.Info("Add model directly.");

                // Without rebuilding, registering with the module is optional. GetModuleList
                // passes false for both flags because stored models are already in the module.
                if (needAddtoModule)
                {
                    if (!AddModelToModule(itemData))
                    {
                        return;
                    }
                }
                //都向模块中添加了，再向左侧添加

                ItemsData.Add(itemData);

                LogHelper.Info("Add model to list succeed.");
            }

            

        }


        /// <summary>
        /// Registers a model through the parameter indexer in a fixed order. It reads the next
        /// index from "GetNextAddModelIndex", stores it in ModelIndex, writes the name to
        /// "SpareModelName" and then the data to "AddSpareModel". Any failed step returns false.
        /// </summary>
        protected virtual bool AddModelToModule(ModelItem itemData)
        {


            string addModelIndexString = string.Empty;

            try
            {
                addModelIndexString = OwnerModuleParam["GetNextAddModelIndex"];
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("Get next index error:{0}.", ex.Message));

                return false;

            }



            int addModelIndex = -1;

            // A value that does not parse as an integer, including an empty one, stops the add
            // before anything is written.
            if (int.TryParse(addModelIndexString, out addModelIndex))
            {

                itemData.ModelIndex = addModelIndex;


                LogHelper.Info(string.Format("Get index of mode={0}.", addModelIndex));



            }
            else
            {
                LogHelper.Error(string.Format("Get index of model error, value is {0}.", addModelIndexString));

                return false;

            }


            LogHelper.Info(string.Format("Want to set model name:{0}.", itemData.Name));
            //设置模型名
            try
            {
                // The name is written before the data. A name failure needs no rollback because no
                // model data has been sent yet.
                OwnerModuleParam["SpareModelName"] = itemData.Name;
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_Feature"), Apps.Localization.AppLocalizationService.GetLang("Lang_ModuErrtoAdd"), VM.Controls.MessageIcons.Warning);

                LogHelper.Error(string.Format("Set model name error:{0}",ex.Message));

                return false;
            }

            LogHelper.Info(string.Format("Want to set model data, Length={0}.", itemData.modelData.ModelData.Length));
            //设置模型数据
            try
            {
                OwnerModuleParam["AddSpareModel"] = itemData.modelData.ModelData;

            }

            catch (Exception ex)
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_Feature"), Apps.Localization.AppLocalizationService.GetLang("Lang_ModuErrtoAdd"), VM.Controls.MessageIcons.Warning);



                LogHelper.Error(string.Format("Set model data error:{0}", ex.Message));

                //如果设置数据失败，则删除候选区数据
                try
                {
                    LogHelper.Info(string.Format("Try clear current model,index={0}", addModelIndex));

                    // If the data write fails after the name was set, the candidate at the index
                    // just obtained is deleted. A failure of that deletion is only logged.
                    OwnerModuleParam["DeleteCandidateByIndex"] = addModelIndex.ToString();
                }
                catch (Exception ED)
                {
                    LogHelper.Error(string.Format("Clear fail:{0}", ED.Message));

                }

                return false;
            }

            return true;
        }
        #endregion

        #region Command
        public virtual ICommand AddModelCommand
        {
            get
            {
                // The command is created once on first access and reused afterwards. The other
                // command properties below follow the same pattern.
                if (_AddModelCommand == null)
                    _AddModelCommand = new DelegateCommand(AddModelCommandExecute);

                return _AddModelCommand;
            }
        }

        protected virtual void AddModelCommandExecute()
        {
            // Adding is refused while the owning module runs, and also once the list has reached
            // MaxModelNum (16 by default). Only then is the subclass AddModel hook called.
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_PlzLoopStop"), VM.Controls.MessageIcons.Warning);

                return;
            }

            if (ItemsData.Count >= MaxModelNum)
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_Feature"), Apps.Localization.AppLocalizationService.GetLang("Lang_FetNewErrtoSize"), VM.Controls.MessageIcons.Warning);

                return;
            }

            this.AddModel();
        }

        protected virtual bool GetIsBusy()
        {
            // Only modules that implement IVMRun can be busy. A missing module, or one without
            // that interface, never blocks the commands.
            if (OwnerModule == null || !(OwnerModule is IVMRun))
            {
                return false;
            }

            return (OwnerModule as IVMRun).IsRunning;


        }

        /// <summary>
        /// Empty in the base class. A subclass builds the model and typically passes it to
        /// LoadModelToList, whose list add selects it and marks the data dirty.
        /// </summary>
        protected virtual void AddModel()
        {

        }

        private DelegateCommand _AddModelCommand = null;
        #endregion

        #region ModelListSelectionChangedCommand
        public virtual ICommand ModelListSelectionChangedCommand
        {
            get
            {
                if (_ModelListSelectionChangedCommand == null)
                    _ModelListSelectionChangedCommand = new DelegateCommand<System.Windows.Controls.SelectionChangedEventArgs>(ModelListSelectionChangedCommandExcute);

                return _ModelListSelectionChangedCommand;
            }
        }

        /// <summary>
        /// The preview is rebuilt from SelectedModel, so the binding is expected to update
        /// SelectedModel before this command runs.
        /// </summary>
        protected virtual void ModelListSelectionChangedCommandExcute(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RefreshPreviewPanel();
        }


        private DelegateCommand<System.Windows.Controls.SelectionChangedEventArgs> _ModelListSelectionChangedCommand = null;

        #endregion

        #region ChangeModelCommand
        public virtual ICommand ChangeModelCommand
        {
            get
            {
                if (_ChangeModelCommand == null)
                    _ChangeModelCommand = new DelegateCommand(ChangeModelCommandExcute);

                return _ChangeModelCommand;
            }
        }

        protected virtual void ChangeModelCommandExcute()
        {

            if (GetIsBusy())
            {

                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_PlzLoopStop"), VM.Controls.MessageIcons.Warning);

                return;
            }

            // Editing needs a selection. With none, the command returns silently without showing a
            // message.
            if (SelectedModel == null)
            {
                return;
            }

            EditModel();

            // Editing in place does not change the collection, so the panel is marked dirty here
            // so the edit is saved on the next close or page save.
            needSaveModelData = true;
            hasSavedUIData = false;
        }



        private DelegateCommand _ChangeModelCommand = null;






        #endregion

        #region DeleteAllModelsCommand
        public virtual ICommand DeleteAllModelsCommand
        {
            get
            {
                if (_DeleteAllModelsCommand == null)
                    _DeleteAllModelsCommand = new DelegateCommand(DeleteAllModelsCommandExcute);

                return _DeleteAllModelsCommand;
            }
        }

        protected virtual void DeleteAllModelsCommandExcute()
        {
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_PlzLoopStop"), VM.Controls.MessageIcons.Warning);

                return;
            }

            this.DeleteAllModels();

        }

        protected virtual void DeleteAllModels()
        {
            // Nothing is deleted unless the user answers Yes to the confirmation.
            VM.Controls.DialogResult result = (DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_InfoTips"), Apps.Localization.AppLocalizationService.GetLang("Lang_ConfirmDeleteAll"), VM.Controls.MessageButtons.YesNo, VM.Controls.MessageIcons.Question, false, false));
            if (result != VM.Controls.DialogResult.Yes)
            {
                LogHelper.Info("User canceled.");

                return;
            }

            try
            {
                // The module's candidates are cleared by writing a one-byte array to
                // "ClearCandidate". If that throws, the list is left untouched so it keeps
                // matching the module.
                OwnerModuleParam["ClearCandidate"] = new byte[1];
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("Delete all models fail:{0}.",ex.Message));

                return;
            }





            // Clearing raises CollectionChanged, which marks the data dirty. The next save then
            // finds no items and clears every slot recorded at load time.
            ItemsData.Clear();
        }

        private DelegateCommand _DeleteAllModelsCommand = null;
        #endregion

        #region EditModelCommand
        protected virtual void EditModel()
        {

        }
        #endregion

        #region LoadModuleCommand
        public virtual ICommand LoadModuleCommand
        {
            get
            {
                if (_LoadModuleCommand == null)
                    _LoadModuleCommand = new DelegateCommand(LoadModuleCommandExcute);

                return _LoadModuleCommand;
            }
        }

        protected virtual void LoadModuleCommandExcute()
        {
            if (GetIsBusy())
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_PlzLoopStop"), VM.Controls.MessageIcons.Warning);

                return;
            }

            // Importing follows the same rules as adding: it is refused while running or at
            // MaxModelNum, and only then is the subclass LoadModel hook called.
            if (ItemsData.Count >= MaxModelNum)
            {
                DorderixMessageBox.Show(Apps.Localization.AppLocalizationService.GetLang("Lang_Feature"), Apps.Localization.AppLocalizationService.GetLang("Lang_FetNewErrtoSize"), VM.Controls.MessageIcons.Warning);
                
                return;
            }



            LoadModel();
        }

        protected virtual void LoadModel()
        {

        }

        private DelegateCommand _LoadModuleCommand = null;
        #endregion
    }
}
