/*
 * Holds the editable state of a feature-match setup dialog: the base image, drawn ROI items,
 * contour points, a mask, a fixed cross point and model bytes, and raises change notifications for
 * binding. Loading goes through Init, which expands the stored compressed mask into otherMask and
 * places the cross. Saving is bracketed by BeforSaveBaseNode and AfterSaveBaseNode, which compress
 * the mask and turn polygon points into text around the base save. The base image buffer is
 * fetched lazily from ItemOwner on the first read of CurImageDataA. SetCompareSit, CheckChanged
 * and ClearCompareSit keep a cloned snapshot for detecting recipe edits.
 */
using Apps.Data;
using Apps.Log;
using Apps.XmlParser.ParamTab;
using DorderixPcUI.ImageView;
using Dorderix.Xml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using VM.Utility.SingleInstance;
using VMControls.RenderInterface;
using System.Collections.ObjectModel;

namespace VM.ModuleControl
{
    public class FeaturepatMatchDialogDataBase : CompressMaskData, INotifyPropertyChanged
    {
        public string FeatureMatchName = string.Empty;

        public static string curVersion ="V3.0.0 build0927";

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变化通知
        /// </summary>
        /// <param name="propertyName"></param>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Assigns and notifies only when the default equality comparer sees a different value. The
        /// compiler fills propertyName with the calling member's name, so callers pass only the
        /// field and the new value.
        /// </summary>
        protected void SetProperty<T>(ref T prop, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(prop, value))
            {
                prop = value;
                NotifyPropertyChanged(propertyName);
            }
        }
        /// <summary>
        /// 底图数据
        /// </summary>
        public string CurImageDataKeyStr { get; set; }

        /// <summary>
        /// Source of the image bytes for CurImageDataA; it is dropped after the one lazy read.
        /// </summary>
        public Apps.XmlParser.ParamTab.NameValueItem ItemOwner { get; set; }

        [CloneExclude]
        public Apps.Data.ImageData CurImageData;

        public string version;
        public int PatVersion;

        /// <summary>
        /// Loads the image buffer on demand. When CurImageData has no buffer but a key is set, the
        /// bytes are read from ItemOwner by that key, then the key and owner are cleared, so later
        /// reads return the cached object without another lookup. ItemOwner must be set whenever a
        /// key is present and the buffer is missing. The lock on this keeps two readers from
        /// loading at once. The setter replaces the object without touching the key.
        /// </summary>
        public Apps.Data.ImageData CurImageDataA
        {
            get
            {
                lock (this)
                {
                    if (CurImageData != null && CurImageData.ImageBuffer == null && !string.IsNullOrEmpty(CurImageDataKeyStr))
                    {
                        CurImageData.ImageBuffer = ItemOwner.InnerGetByteUserDataValue(CurImageDataKeyStr);
                        CurImageDataKeyStr = null;
                        ItemOwner = null;
                    }
                    return CurImageData;
                }
            }
            set
            {
                CurImageData = value;
            }
        }

        /// <summary>
        /// 底图数据
        /// </summary>
        [CloneExclude]
        public Apps.Data.ImageData ModelImageData;


        /// <summary>
        /// 设置时绘制的图形数据
        /// </summary>
        public ObservableCollection<object> _ItemsData = new ObservableCollection<object>();

        public ObservableCollection<object> ItemsData
        {
            get
            {
                return _ItemsData;
            }
            set
            {
                // Compared by reference, so setting the same collection again raises nothing. A
                // new collection raises the notification first and then the DoItemsDataChanged
                // hook.
                if (_ItemsData != value)
                {
                    _ItemsData = value;
                    NotifyPropertyChanged("ItemsData");
                    DoItemsDataChanged();
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing with the ROI.
        /// </summary>
        protected virtual void AddRoiDelegate(IROI roi)
        {

        }

        public void ReFreshData()
        {
            // Items that are not IROI are passed on as null, so overrides must accept a null
            // argument.
            foreach (var item in _ItemsData)
            {

                AddRoiDelegate(item as IROI);
            }
        }

        protected virtual void DoItemsDataChanged()
        {
        }
        public bool _isUpdate = false;

        public bool IsUpdate
        {
            get
            {
                return _isUpdate;
            }
            set
            {
                if (_isUpdate != value)
                {
                    _isUpdate = value;
                    NotifyPropertyChanged("IsUpdate");
                }
            }
        }



        /// <summary>
        /// 轮廓点数据
        /// </summary>
        private ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT> _PointsData = new ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>();

        public ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT> PointsData
        {
            get
            {
                return _PointsData;
            }
            set
            {
                if (_PointsData != value)
                {
                    _PointsData = value;
                }
                // Both notifications are raised even when the same collection is assigned again,
                // which lets bound views re-read EditOutlinePointsEnable after the points were
                // changed in place.
                NotifyPropertyChanged("PointsData");
                NotifyPropertyChanged("EditOutlinePointsEnable");
            }
        }


        private ObservableCollection<object> shapeList = new ObservableCollection<object>();

        public ObservableCollection<object> ShapeList
        {
            get { return shapeList; }
        }

        /// <summary>
        /// 编辑轮廓点按钮是否可用
        /// </summary>
        public bool EditOutlinePointsEnable
        {
            // True only when at least one contour point exists; a null collection counts as empty.
            get { return PointsData != null && PointsData.Count > 0; }
        }


        /// <summary>
        /// Starts with one cross ROI at (0,0); the FixPointX and FixPointY setters move it only
        /// while the first element is a CrossROIModel.
        /// </summary>
        public ObservableCollection<IROI> SpecialRoiList { get; set; } = new ObservableCollection<IROI>() { new CrossROIModel() { CenterPoint = default(System.Windows.Point) } };

        public bool IsSetCrossByManual{get;set;}=false;

        public double _FixPointX = 0d;
        public double FixPointX
        {
            get { return _FixPointX; }
            set
            {
                if (_FixPointX != value)
                {
                    _FixPointX = value;
                    NotifyPropertyChanged("FixPointX");
                    // If the list is empty or starts with another ROI type, only the stored value
                    // changes.
                    if (SpecialRoiList.Count > 0 && SpecialRoiList.First() is CrossROIModel)
                    { 
                        var cross = SpecialRoiList.First() as CrossROIModel;
                        cross.CenterX = _FixPointX;
                    }
                }
            }
        }

        public double _FixPointY = 0d;
        public double FixPointY
        {
            get { return _FixPointY; }
            set
            {
                if (_FixPointY != value)
                {
                    _FixPointY = value;
                    NotifyPropertyChanged("FixPointY");
                    if (SpecialRoiList.Count > 0 && SpecialRoiList.First() is CrossROIModel)
                    {
                        var cross = SpecialRoiList.First() as CrossROIModel;
                        cross.CenterY = _FixPointY;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the base has read the XML into the fields, so compressMask and
        /// FixPointX/FixPointY already hold the stored values. The mask is expanded into otherMask
        /// and the cross is placed at the fixed point. Without a stored compressed mask, otherMask
        /// keeps whatever it held.
        /// </summary>
        public override BaseNode Init(XmlNode node)
        {
            base.Init(node);
            if (compressMask != null)
            {
                otherMask = base.CompressToNormalMask(compressMask, 1);
            }
            (SpecialRoiList[0] as CrossROIModel).CenterPoint = new System.Windows.Point(FixPointX, FixPointY);
            return this;
        }

        byte[] MaskTemp;
        /// <summary>
        /// Prepares the fields for the base save. The full mask is compressed into compressMask and
        /// parked in MaskTemp while otherMask is null, so AfterSaveBaseNode must run afterwards to
        /// put it back. With no mask, compressMask is cleared so an earlier compressed mask is not
        /// written again.
        /// </summary>
        protected override void BeforSaveBaseNode()
        {
            if (otherMask != null)
            {
                compressMask = base.NormalToCompressMask(otherMask, 1);
                MaskTemp = otherMask;
                otherMask = null;
            }
            else 
            {
                compressMask = null;
            }
            // Polygon points are written as X,Y pairs, each ending in ';', with '-' after each
            // polygon; for example, one polygon with points (10,20) and (30,40) gives
            // 10,20;30,40;-
            var polygonList = ItemsData.Where(p => p is IPolygonROI)?.ToList();
            if (polygonList?.Count != 0)
            {
                var strBuilder = new StringBuilder();
                foreach (var item in polygonList)
                {
                    var Points= (item as IPolygonROI).PolygonPoints;
                    foreach (var point in Points)
                    {
                        strBuilder.Append(point.X).Append(',').Append(point.Y).Append(';');
                    }
                    strBuilder.Append('-');
                }
                // The text replaces PolygonROIPoints only when it is longer than 12 characters;
                // otherwise the earlier value stays. The example above is 13 characters long and
                // is kept.
                if (strBuilder.Length > 12)
                {
                    PolygonROIPoints = strBuilder.ToString();
                }
            }
            else
            {
                PolygonROIPoints = null;
            }
        }

        protected override void AfterSaveBaseNode()
        {
            // Restores the full mask parked by BeforSaveBaseNode; if no mask was present, MaskTemp
            // is null and otherMask stays null.
            otherMask = MaskTemp;
            MaskTemp = null;
        }

        /// <summary>
        /// Clears only the drawn items and the mask; contour points, images and model data remain.
        /// </summary>
        public virtual void DoClear()
        {
            ItemsData.Clear();
            otherMask = null;
        }



        /// <summary>
        /// The base returns null; subclasses supply the copy.
        /// </summary>
        public virtual FeaturepatMatchDialogDataBase DeepCopyModelData(bool excludeBigData = false, bool isSaveImage = false)
        {
            return null;
        }



        private Assembly assembly = null;

        /// <summary>
        /// Loads the assembly from a fixed path under the current directory on first access. A
        /// failed load is logged and null is returned. Because the field stays null, the load is
        /// tried again on the next access.
        /// </summary>
        public Assembly Assembly
        {
            get
            {
                if (assembly == null)
                {
                    string filePath = CurrentPathHelper.Instance.GetCurrentPath();
                    filePath += @"Module(sp)\x64\.CommonControl\PatCreateCSharp.dll";
                    try
                    {
                        assembly = Assembly.UnsafeLoadFrom(filePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(string.Format("Get assembly error:{0},assembly path={1}", ex, filePath));
                    }
                }
                return assembly;
            }
        }

        /// <summary>
        /// The base returns -1 and does nothing else.
        /// </summary>
        public virtual int GetOutLinePoints()
        {
            return -1;
        }
        public string PolygonROIPoints;
        public byte[] otherMask;
        [CloneExclude]
        public byte[] ModelData;

        public SDKFeatureMatchData SDKImportData;

        private bool needSaveModelData = false;
        public bool NeedSaveModelData
        {
            get
            {
                return needSaveModelData;
            }
            set
            {
                if (needSaveModelData != value)
                {
                    needSaveModelData = value;
                    NotifyPropertyChanged("NeedSaveModelData");
                }
            }
        }

        /// <summary>
        /// 配方脏实现
        /// </summary>
        private BaseNode CloneCompareObj = null;

        /// <summary>
        /// Stores a deep clone as the reference for change checks. A failing clone is ignored, and
        /// the previous snapshot, possibly null, is kept.
        /// </summary>
        public void SetCompareSit()
        {
            try
            {
                CloneCompareObj = this.Clone<BaseNode>(true);
            }
            catch { }
        }

        /// <summary>
        /// With no snapshot this returns false; otherwise it returns what base.CompareValues
        /// reports against the snapshot.
        /// </summary>
        public bool CheckChanged()
        {
            if (CloneCompareObj == null) return false;
            bool bRet = base.CompareValues(CloneCompareObj, true);
            return bRet;
        }

        public void ClearCompareSit()
        {
            CloneCompareObj = null;
        }
    }
}
