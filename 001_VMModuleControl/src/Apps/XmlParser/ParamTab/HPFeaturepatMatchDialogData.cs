/*
 * Holds the parameters and model buffers for a feature pattern-match dialog. These are pyramid
 * layer counts, edge thresholds, chain-length filtering, a pen-painted mask, ROIs and a fix point.
 * Parameter setters check bounds and raise change notifications. In the manual modes they fire
 * MatchCommand to rerun matching, and IsMatching stops nested reruns. Models are built by reading
 * the static Instance of PatCreateCSharp.PatCreateManagerCSharp from Assembly and calling it
 * dynamically. Saving turns otherMask2 into compressed maskForwardPaint and restores it
 * afterwards, and loading decompresses it. DeepCopyModelData and CopyModel build detached copies
 * in which the numeric parameters are set before the modes, so the copy does not start a match.
 */
using DorderixPcUI.ImageView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using Apps.Data;
using Apps.ErrorCode;
using DorderixPcUI.ImageView.Enum;
using VMControls.Interface;
using VMControls.RenderInterface;
using Apps.Log;
using VM.Utility;
using Point = System.Windows.Point;
using System.Windows;
using Mvvm.Commands;
using VM.ModuleControl.Controls.FeatureMatch;
using Environment = System.Environment;
using VMControls.BaseInterface;
using Apps.Localization;
using VM.ModuleControl;
using VM.ExternalCall;
using VM.PlatformSDKCS;

namespace Apps.XmlParser.ParamTab
{
    public class HPFeaturepatMatchDialogData : FeaturepatMatchDialogDataBase
    {
        /// <summary>
        /// Mask painted with the pen, treated as one byte per pixel of CurImageDataA:
        /// DeepCopyModelData copies Height*Width bytes of it. During a save it is parked in
        /// MaskForwardPaintTemp and replaced by maskForwardPaint.
        /// </summary>
        public byte[] otherMask2;


        /// <summary>
        /// True only while OnMatchCommand is invoking handlers, so parameter setters called from a
        /// handler do not start another match.
        /// </summary>
        protected bool IsMatching { get; set; }

        /// <summary>
        /// PyramidscaleModeSel exposes the inverse of this value. The two layer-count setters rerun
        /// matching only while this is 0.
        /// </summary>
        public int _PyramidScaleMode = 1;            //金字塔层数模式默认为高级，0->普通，1->高级;

        public float _RoughPyramidScale = 3;      //粗定位层数

        /// <summary>
        /// Kept no greater than floor(_RoughPyramidScale) whenever the rough count is set. Its own
        /// setter checks only the lower bound.
        /// </summary>
        public float _FinePyramidScale = 3;                 //精定位层数
        public int _ThresholdMode = 1;//中间阈值模式默认为高级模式，0->普通，1->高级
        /// <summary>
        /// HighThreshold checks bounds from ModuleDefine and reruns matching in manual mode.
        /// LowThreshold does neither.
        /// </summary>
        public int _HighThreshold = 20;
        public int _LowThreshold = 10;

        public int _chainFlag = 1;//结果筛选标志，0->不启用，1->启用
        /// <summary>
        /// A change to MinChainLen reruns matching only while _chainFlag is 1.
        /// </summary>
        public int _minChainLen = 4;//筛选阈值
        #region 笔刷绘制前景
        public bool _IsUsePen = false;
        /// <summary>
        /// Compressed form of otherMask2. It is written in BeforSaveBaseNode and decompressed back
        /// into otherMask2 by Init(XmlNode).
        /// </summary>
        public byte[] maskForwardPaint;
        #endregion

        /// <summary>
        /// While true, AutoSetFixPoint leaves FixPointX and FixPointY unchanged.
        /// </summary>
        private bool _MatchPointLock = false;

        #region Save/Load
        /// <summary>
        /// Holds the raw mask between BeforSaveBaseNode and AfterSaveBaseNode, so the two must run
        /// as a pair.
        /// </summary>
        private byte[] MaskForwardPaintTemp;
        #endregion
        public HPFeaturepatMatchDialogData()
        {
            // Init is virtual, so an override in a derived class runs here before that class's
            // constructor body.
            Init();
            version = curVersion;
        }

        /// <summary>
        /// 二次定位
        /// </summary>
        public event Action MatchCommand;

        protected virtual void OnMatchCommand()
        {
            // The flag brackets the event, so setters that handlers call see IsMatching set and
            // skip their own OnMatchCommand.
            IsMatching = true;
            MatchCommand?.Invoke();
            IsMatching = false;
        }

        protected virtual void Init()
        {
            FeatureMatchName = "IMVSHPFeatureMatchModu";
        }

        #region 金字塔层数
        /// <summary>
        /// 金字塔层数
        /// </summary>
        public int PyramidscaleModeSel
        {
            get
            {
                // Inverse mapping for the UI: stored mode 1 is shown as index 0, and stored mode 0
                // as index 1.
                return _PyramidScaleMode == 1 ? 0 : 1;
            }
            set
            {
                // Any value other than 1 stores mode 1. For example, value 1 stores 0 (manual
                // layer input) and value 0 or 5 stores 1.
                int pscalemode = value == 1 ? 0 : 1;

                if (_PyramidScaleMode != pscalemode)
                {
                    _PyramidScaleMode = pscalemode;

                    NotifyPropertyChanged("PyramidscaleMode");
                    // PyramidscaleEnable is derived from the field, so it is notified with it.
                    NotifyPropertyChanged("PyramidscaleEnable");
                }
            }
        }

        /// <summary>
        /// 是否可以输入金字塔层数
        /// </summary>
        public bool PyramidscaleEnable
        {
            get
            {
                // Layer counts can be edited only in mode 0.
                if (_PyramidScaleMode == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public virtual float RoughPyramidscale
        {
            get
            {
                // Values are exposed rounded to one decimal, so 3.04 reads as 3.0.
                return (float)Math.Round(_RoughPyramidScale, 1);
            }
            set
            {
                var tempValue = (float)Math.Round(value, 1);

                // Rounding happens before the comparison. Setting 3.04 when 3 is stored changes
                // nothing, and a value outside the ModuleDefine rough range is dropped without
                // notice.
                if ((float)Math.Round(_RoughPyramidScale, 1) != tempValue && tempValue >= ModuleDefine.MIN_ROUGH_PYRAMID_SCALE && tempValue <= ModuleDefine.MAX_ROUGH_PYRAMID_SCALE)
                {

                    _RoughPyramidScale = tempValue;
                    // The fine count is held at or below the whole part of the rough count. For
                    // example, rough 2.6 with fine 3 floors to 2, so fine becomes 2, while rough
                    // 4.6 leaves fine 3 alone.
                    float tmp = (float)Math.Floor(_RoughPyramidScale);
                    if (tmp < _FinePyramidScale)
                    {
                        _FinePyramidScale = tmp;
                    }

                    // FinePyramidscale is notified even when the clamp above did not change it.
                    NotifyPropertyChanged("FinePyramidscale");
                    NotifyPropertyChanged("RoughPyramidscale");

                    //粗定位层参数变更重新匹配
                    if (_PyramidScaleMode == 0 && !IsMatching)
                    {
                        OnMatchCommand();
                    }
                }
            }
        }

        public float FinePyramidscale
        {
            get
            {
                return (float)Math.Round(_FinePyramidScale, 1);
            }
            set
            {
                var tempValue = (float)Math.Round(value, 1);

                // Only the lower bound is checked here. The relation to the rough count is
                // enforced only when the rough value is set.
                if ((float)Math.Round(_FinePyramidScale, 1) != tempValue && tempValue >= ModuleDefine.MIN_FINE_PYRAMID_SCALE)
                {
                    _FinePyramidScale = tempValue;


                    NotifyPropertyChanged("FinePyramidscale");

                    //精定位层参数变更重新匹配
                    if (_PyramidScaleMode == 0 && !IsMatching)
                    {
                        OnMatchCommand();
                    }

                }
            }
        }
        #endregion

        #region 阈值模式
        /// <summary>
        /// 阈值模式
        /// </summary>
        public int ThresholdModeSel
        {
            get
            {
                // Same inverse mapping as PyramidscaleModeSel: stored 1 is shown as index 0.
                return _ThresholdMode == 1 ? 0 : 1;
            }
            set
            {
                int tmode = value == 1 ? 0 : 1;

                if (_ThresholdMode != tmode)
                {
                    _ThresholdMode = tmode;

                    // Both thresholds are notified so bound editors refresh when manual entry is
                    // switched on or off.
                    NotifyPropertyChanged("ThresholdMode");
                    NotifyPropertyChanged("ThresholdEnable");
                    NotifyPropertyChanged("HighThreshold");
                    NotifyPropertyChanged("LowThreshold");
                }
            }
        }

        /// <summary>
        /// 是否可以手动设置阈值
        /// </summary>
        public bool ThresholdEnable
        {
            get
            {
                if (_ThresholdMode == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        public int HighThreshold
        {
            get
            {
                return _HighThreshold;
            }
            set
            {
                // Values outside the ModuleDefine range are ignored, and matching reruns only in
                // threshold mode 0.
                if (_HighThreshold != value && value >= ModuleDefine.MIN_HIGH_THRESHOLD && value <= ModuleDefine.MAX_HIGH_THRESHOLD)
                {
                    _HighThreshold = value;
                    NotifyPropertyChanged("HighThreshold");

                    //阈值参数变更重新匹配
                    if (_ThresholdMode == 0 && !IsMatching)
                    {
                        OnMatchCommand();
                    }
                }
            }
        }

        public int LowThreshold
        {
            get
            {
                return _LowThreshold;
            }
            set
            {
                // No range check and no rerun: a new low threshold takes effect only at the next
                // match started elsewhere.
                if (_LowThreshold != value)
                {
                    _LowThreshold = value;
                    NotifyPropertyChanged("LowThreshold");
                }
            }
        }
        #endregion

        #region 结果筛选参数
        public int ChainFlag
        {
            get
            {
                return _chainFlag;
            }
            set
            {
                // Changing the flag itself never starts a match. It only gates the rerun in
                // MinChainLen.
                SetProperty(ref _chainFlag, value, "ChainFlag");
            }
        }

        public int MinChainLen
        {
            get
            {
                return _minChainLen;
            }
            set
            {
                // No range check is made on the minimum chain length.
                if (_minChainLen != value)
                {
                    _minChainLen = value;
                    NotifyPropertyChanged("MinChainLen");

                    //参数变更重新匹配
                    if (_chainFlag == 1 && !IsMatching)
                    {
                        OnMatchCommand();
                    }
                }
            }
        }

        #endregion

        #region UsePen喷笔开关
        public bool IsUsePen
        {
            get
            {
                return _IsUsePen;
            }

            set
            {
                if (_IsUsePen != value)
                {
                    _IsUsePen = value;

                    NotifyPropertyChanged("IsUsePen");
                }
            }
        }
        #endregion
        /// <summary>
        /// Produces a detached copy. It copies the image header, then the big buffers and pen mask
        /// unless excludeBigData is set, then the parameters and deep-copied ROIs. The fresh object
        /// starts in the default modes (1), so assigning thresholds and rough layers there triggers
        /// no match, and the modes are copied afterwards.
        /// </summary>
        public override FeaturepatMatchDialogDataBase DeepCopyModelData(bool excludeBigData = false, bool isSaveImage = false)
        {
            var tempModel = this;

            // GetTempData is virtual, so a derived class gets a copy of its own type.
            var tempData = GetTempData();
            if (tempModel.CurImageDataA != null)
            {
                tempData.CurImageDataA = new ImageData();
                tempData.CurImageDataA.Height = tempModel.CurImageDataA.Height;
                tempData.CurImageDataA.Width = tempModel.CurImageDataA.Width;
                tempData.CurImageDataA.PixelFormat = tempModel.CurImageDataA.PixelFormat;

                // With excludeBigData only the image dimensions and pixel format are copied, and
                // no buffers.
                if (!excludeBigData)
                {
                    FeatureMatchHelper.DeepCopyModelBigData(tempModel, tempData);

                    #region 笔刷绘制前景
                    if (tempModel.otherMask2 != null)
                    {
                        // The mask length is taken from the current image size, not from
                        // otherMask2.Length.
                        var length = tempModel.CurImageDataA.Height * tempModel.CurImageDataA.Width;
                        tempData.otherMask2 = new byte[length];
                        Buffer.BlockCopy(tempModel.otherMask2, 0, tempData.otherMask2, 0, length);
                    }
                    #endregion
                }
            }
            tempData.PatVersion = tempModel.PatVersion;
            tempData.version = tempModel.version;
            #region 新增参数UsePen
            tempData.IsUsePen = tempModel.IsUsePen;
            #endregion
            tempData.ItemsData = new ObservableCollection<object>();
            foreach (var item in tempModel.ItemsData)
            {
                // The result is cast with `as`, so a copied item that is not an IROI is added as
                // null.
                var roi = MemoryHelper.DeepCopyObject(item) as IROI;
                tempData.ItemsData.Add(roi);
            }
            tempData.HighThreshold = tempModel.HighThreshold;
            tempData.LowThreshold = tempModel.LowThreshold;
            tempData.FixPointX = tempModel.FixPointX;
            tempData.FixPointY = tempModel.FixPointY;
            // Rough is assigned before CopyParam copies the fine count, so the floor clamp in the
            // rough setter cannot overwrite the copied fine value.
            tempData.RoughPyramidscale = tempModel.RoughPyramidscale;
            tempData.PyramidscaleModeSel = tempModel.PyramidscaleModeSel;
            tempData.ThresholdModeSel = tempModel.ThresholdModeSel;
            // MinChainLen is copied through its field before ChainFlag, so no match is started.
            tempData._minChainLen = tempModel.MinChainLen;
            tempData.ChainFlag = tempModel.ChainFlag;
            CopyParam(tempData, tempModel);

            // isSaveImage drops the image from the copy after the mask and big data have already
            // been copied from it.
            if (isSaveImage)
            {
                tempData.CurImageDataA = null;
            }

            return tempData;
        }

        /// <summary>
        /// Hook for derived classes to copy their extra parameters. It runs after the rough count
        /// is set.
        /// </summary>
        protected virtual void CopyParam(HPFeaturepatMatchDialogData data, HPFeaturepatMatchDialogData curData)
        {
            data.FinePyramidscale = curData.FinePyramidscale;
        }

        protected virtual HPFeaturepatMatchDialogData GetTempData()
        {
            return new HPFeaturepatMatchDialogData();
        }

        /// <summary>
        /// Returns -1 when no model is built. A missing image, missing ROIs or any thrown error is
        /// logged, not rethrown. If the manager type is not found, -1 comes back with no log entry.
        /// </summary>
        public override int GetOutLinePoints()
        {
            int retValue = -1;
            try
            {
                if (CurImageDataA != null)
                {
                    if (ItemsData == null || ItemsData.Count == 0)
                    {
                        throw new Exception(AppLocalizationService.GetLang("Lang_NoROIRegion"));
                    }

                    // The manager type is looked up by name in Assembly, and its static Instance
                    // property is read with reflection. Calls are then bound at runtime through
                    // dynamic.
                    var type = Assembly?.GetType("PatCreateCSharp.PatCreateManagerCSharp");
                    if (type != null)
                    {
                        var property = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                        // A missing Instance property makes property null, and the resulting
                        // exception is caught and logged below.
                        dynamic obj = property.GetValue(null, null);


                        retValue = CreatePatE(obj);
                        // The model image is refreshed whatever code CreatePatE returned.
                        FeatureMatchHelper.RefreshModelImageData(this, false);
                    }
                }
                else
                {
                    throw new Exception(AppLocalizationService.GetLang("Lang_NoImageErr"));
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($@"Creat Model Err:{e.Message}");
            }
            return retValue;
        }

        /// <summary>
        /// Override point for the creation call. The base version passes this whole object to
        /// CreateDipolePatE and returns its code.
        /// </summary>
        protected virtual int CreatePatE(dynamic dynamicObject)
        {
            return dynamicObject.CreateDipolePatE(this);
        }

        #region Save/Load

        protected override void BeforSaveBaseNode()
        {
            base.BeforSaveBaseNode();

            //笔刷绘制前景
            if (otherMask2 != null)
            {
                // The raw mask is compressed and the field is nulled, so only the compressed form
                // is present while the base node is saved. AfterSaveBaseNode puts it back.
                maskForwardPaint = NormalToCompressMask(otherMask2, 1);
                MaskForwardPaintTemp = otherMask2;
                otherMask2 = null;
            }
            else
            {
                // Clears compressed data left from an earlier save, so a removed mask is not saved
                // again.
                maskForwardPaint = null;
            }
        }

        protected override void AfterSaveBaseNode()
        {
            base.AfterSaveBaseNode();
            // When BeforSaveBaseNode found no mask, the temp is null and the mask stays null.
            otherMask2 = MaskForwardPaintTemp;
            MaskForwardPaintTemp = null;
        }

        /// <summary>
        /// base.Init fills the fields from the XML node first, and the compressed mask is then
        /// expanded. With no saved mask, otherMask2 keeps its current value.
        /// </summary>
        public override Dorderix.Xml.BaseNode Init(System.Xml.XmlNode node)
        {
            base.Init(node);

            //笔刷绘制前景
            if (maskForwardPaint != null)
            {
                otherMask2 = CompressToNormalMask(maskForwardPaint, 1);
            }

            return this;
        }

        #endregion

        #region ROILists
        /// <summary>
        /// Built lazily. It holds _ItemsData followed by SpecialRoiList, so views can bind both
        /// lists at once.
        /// </summary>
        private List<IList> _ROILists;

        //直接访问这个
        public object ROILists
        {
            get
            {
                // Stays null until _ItemsData exists.
                if (_ROILists == null)
                {
                    //说明已经构造了
                    if (_ItemsData != null)
                    {
                        RebuildROILists();
                    }
                }
                return _ROILists;
            }
        }

        private void RebuildROILists()
        {
            _ROILists = new List<IList>();
            _ROILists.Add(_ItemsData);
            _ROILists.Add(SpecialRoiList);
        }

        protected override void DoItemsDataChanged()
        {
            // Rebuilt here because the list must point at the new items collection before bound
            // views are told to reread it.
            RebuildROILists();
            NotifyPropertyChanged("ROILists");
        }
        #endregion


        #region DrawROIType
        private Type _DrawROIType;

        public Type DrawROIType
        {
            get
            {
                return _DrawROIType;
            }
            set
            {
                if (_DrawROIType != value)
                {
                    _DrawROIType = value;
                    NotifyPropertyChanged("DrawROIType");
                }
            }
        }
        #endregion

        #region IsStateForDrawROI
        private bool _IsStateForDrawROI;

        public bool IsStateForDrawROI
        {
            get
            {
                return _IsStateForDrawROI;
            }
            set
            {
                if (_IsStateForDrawROI != value)
                {
                    _IsStateForDrawROI = value;
                    NotifyPropertyChanged("IsStateForDrawROI");
                }
            }
        }
        #endregion

        #region SelectedROIList
        private IList _SelectedROIList;

        public IList SelectedROIList
        {
            get
            {
                return _SelectedROIList;
            }
            set
            {
                if (_SelectedROIList != value)
                {
                    _SelectedROIList = value;
                    NotifyPropertyChanged("SelectedROIList");
                }
            }
        }
        #endregion

        #region AddROICommand
        private ICommand _AddROICommand;

        public ICommand AddROICommand
        {
            get { return _AddROICommand ?? (_AddROICommand = new DelegateCommand<object>(AddROICommandExecute)); }
        }

        /// <summary>
        /// Leaves drawing state first. A cross ROI removes every other cross from SpecialRoiList,
        /// marks the fix point as set by hand and moves it to the cross centre. Any other ROI is
        /// only wired to recompute the fix point on change, and it is not added to a list here.
        /// </summary>
        protected virtual void AddROICommandExecute(object roi)
        {
            IsStateForDrawROI = false;

            if (roi is ICrossROI)
            {
                //根据是否设置了特殊ROI控制添加
                var templist = SpecialRoiList.Where(p => p is ICrossROI).ToList();
                foreach (var temp in templist)
                {
                    if (temp == roi)
                    {
                        continue;
                    }
                    SpecialRoiList.Remove(temp);
                }
                IsSetCrossByManual = true;
                FixPointX = ((ICrossROI)roi).CenterPoint.X;
                FixPointY = ((ICrossROI)roi).CenterPoint.Y;
            }
            else
            {
                AddRoiDelegate(roi as IROI);
            }
        }

        /// <summary>
        /// Runs through each ROI's DataChangedCommand, so moving or resizing an ROI moves the fix
        /// point, unless it is locked.
        /// </summary>
        protected virtual void RoiParamChange(IROI obj)
        {
            AutoSetFixPoint();
        }

        #endregion

        #region 特征匹配点

        public bool MatchPointLock
        {
            get { return _MatchPointLock; }
            set
            {
                if (_MatchPointLock != value)
                {
                    _MatchPointLock = value;
                    NotifyPropertyChanged("MatchPointLock");
                }
            }
        }

        /// <summary>
        /// 自动设置固定点
        /// </summary>
        public void AutoSetFixPoint()
        {
            // The lock wins over every ROI change.
            if (_MatchPointLock) return;
            if (ItemsData.Count > 0)
            {
                if (IsSetCrossByManual && _MatchPointLock)
                    return;

                // The fix point becomes the mean of each ROI centre. For example, a rectangle at
                // origin (0,0) of size 100x50 gives (50,25), and a circle centred at (150,75)
                // gives the average (100,50).
                var p = new PointCollection();
                foreach (var item in ItemsData)
                {
                    var point = new Point();
                    if (item is DorderixCoverRoiParameter roiItem)
                    {
                        point.X = roiItem.OriginPoint.X + (roiItem.Width / 2);
                        point.Y = roiItem.OriginPoint.Y + (roiItem.Height / 2);
                    }
                    if (item is DorderixPolygonRoiParameter polygonItem)
                    {
                        // For a polygon the bounding-box centre is used, not the mean of its
                        // vertices.
                        var minX = polygonItem.PolygonPoints.Min(r => r.X);
                        var minY = polygonItem.PolygonPoints.Min(r => r.Y);
                        var maxX = polygonItem.PolygonPoints.Max(r => r.X);
                        var maxY = polygonItem.PolygonPoints.Max(r => r.Y);
                        point.X = (minX + maxX) / 2;
                        point.Y = (minY + maxY) / 2;
                    }
                    if (item is DorderixCoverCircleRoiParameter circleItem)
                    {
                        point.X = circleItem.CenterPoint.X;
                        point.Y = circleItem.CenterPoint.Y;
                    }

                    if (item is FeatureMathSectorROIModel sectorModel)
                    {
                        point = sectorModel.CenterPoint;
                    }
                    // An item of none of these types still adds (0,0) and counts toward the
                    // average.
                    p.Add(point);
                }

                FixPointX = p.Sum(r => r.X) / p.Count;
                FixPointY = p.Sum(r => r.Y) / p.Count;
            }
            else
            {
                // With no ROIs the manual flag is cleared and the fix point resets to (0,0).
                IsSetCrossByManual = false;
                FixPointX = 0;
                FixPointY = 0;
            }
        }

        protected override void AddRoiDelegate(IROI roi)
        {
            // Each ROI change then calls RoiParamChange. Notifying on both possible base types
            // lets bound views pick up the new command.
            roi.DataChangedCommand = new DelegateCommand<IROI>(RoiParamChange);
            (roi as RoiBaseParameter)?.NotifyPropertyChanged("DataChangedCommand");
            (roi as RoiParameter)?.NotifyPropertyChanged("DataChangedCommand");
        }

        #endregion

        #region 模块对接方法
        /// <summary>
        /// Empty hook that derived classes override to move settings into a module.
        /// </summary>
        public virtual void UpdateModuleModel(IUserData module, IParamsConfig param,string moduleTypeName)
        {
        }
        #endregion

        /// <summary>
        /// Compares the stored PatVersion with the version the manager reports. It returns false
        /// when the manager instance cannot be obtained.
        /// </summary>
        public bool IsSameVersion()
        {
            var type = Assembly?.GetType("PatCreateCSharp.PatCreateManagerCSharp");
            var property = type?.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            dynamic obj = property?.GetValue(null, null);
            if (obj != null)
            {
                var patVersion = (int)obj.GetPatAlgorithmVersionE(0);
                return PatVersion == patVersion;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetOutLinePoints, this throws. It needs CurImageData rather than CurImageDataA,
        /// and when the manager cannot be found it returns without building anything.
        /// </summary>
        public void CreateModel()
        {
            if (CurImageData == null)
            {
                throw new Exception(AppLocalizationService.GetLang("Lang_NoImageErr"));
            }

            if (ItemsData == null || ItemsData.Count == 0)
            {
                throw new Exception(AppLocalizationService.GetLang("Lang_NoROIRegion"));
            }


            var type = Assembly?.GetType("PatCreateCSharp.PatCreateManagerCSharp");
            var property = type?.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            dynamic obj = property?.GetValue(null, null);
            if (obj != null)
            {
                int retValue = obj.CreateDipolePatE(this);
                FeatureMatchHelper.RefreshModelImageData(this, false);
                if (retValue != 0)
                {
                    // A nonzero code is shown in hex with its description. For example, 255
                    // appears as FF.
                    throw new Exception($"{AppLocalizationService.GetLang("errCode:")}{string.Format("{0:X}", retValue)}{Environment.NewLine}{AppLocalizationService.GetLang("errInfo:")}{ErrorCodeInfo.GetErrorInfo(retValue)}");
                }
            }
        }

        /// <summary>
        /// Same checks and error handling as CreateModel, but it calls CreateDipolePyramid.
        /// </summary>
        public void CreateDipoleModel()
        {
            if (CurImageData == null)
            {
                throw new Exception(AppLocalizationService.GetLang("Lang_NoImageErr"));
            }

            if (ItemsData == null || ItemsData.Count == 0)
            {
                throw new Exception(AppLocalizationService.GetLang("Lang_NoROIRegion"));
            }
            var type = Assembly?.GetType("PatCreateCSharp.PatCreateManagerCSharp");
            var property = type?.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            dynamic obj = property?.GetValue(null, null);
            if (obj != null)
            {
                int retValue = obj.CreateDipolePyramid(this);
                FeatureMatchHelper.RefreshModelImageData(this, false);
                if (retValue != 0)
                {
                    throw new Exception($"{AppLocalizationService.GetLang("errCode:")}{string.Format("{0:X}", retValue)}{Environment.NewLine}{AppLocalizationService.GetLang("errInfo:")}{ErrorCodeInfo.GetErrorInfo(retValue)}");
                }
            }
        }

        /// <summary>
        /// A second copy path. It always creates this exact type and works from CurImageData. It
        /// does not copy the chain settings, the pen flag or otherMask2.
        /// </summary>
        public HPFeaturepatMatchDialogData CopyModel(bool excludeBigData = false)
        {
            var tempData = new HPFeaturepatMatchDialogData();
            if (CurImageData != null)
            {
                tempData.CurImageData = new ImageData();
                tempData.CurImageData.Height = CurImageData.Height;
                tempData.CurImageData.Width = CurImageData.Width;
                tempData.CurImageData.PixelFormat = CurImageData.PixelFormat;

                if (!excludeBigData)
                {
                    // Overload resolution picks the private
                    // DeepCopyModelData(HPFeaturepatMatchDialogData) below, not the override.
                    DeepCopyModelData(tempData);
                }
            }

            tempData.PatVersion = PatVersion;
            tempData.version = version;
            tempData.ItemsData = new ObservableCollection<object>();
            foreach (var t in ItemsData)
            {
                var roi = MemoryHelper.DeepCopyObject(t);
                tempData.ItemsData.Add(roi);
            }

            tempData.LowThreshold = LowThreshold;
            tempData.HighThreshold = HighThreshold;
            tempData.FixPointX = FixPointX;
            tempData.FixPointY = FixPointY;
            // Numeric values go in before the mode selectors while the fresh object is in its
            // default modes, so none of these setters starts a match. Rough precedes fine so the
            // clamp cannot undo the fine value.
            tempData.RoughPyramidscale = RoughPyramidscale;
            tempData.FinePyramidscale = FinePyramidscale;
            tempData.PyramidscaleModeSel = PyramidscaleModeSel;
            tempData.ThresholdModeSel = ThresholdModeSel;

            return tempData;
        }

        /// <summary>
        /// Called only when CurImageData is set. It copies the image buffer as Height*Width bytes,
        /// the model image as three bytes per pixel, otherMask at image size, ModelData at its full
        /// length, and the edge points item by item.
        /// </summary>
        private void DeepCopyModelData(HPFeaturepatMatchDialogData tempData)
        {
            if (tempData == null)
                return;

            var imageLength = CurImageData.Height * CurImageData.Width;
            if (CurImageData.ImageBuffer != null)
            {
                tempData.CurImageData.ImageBuffer = new byte[imageLength];
                Buffer.BlockCopy(CurImageData.ImageBuffer, 0, tempData.CurImageData.ImageBuffer, 0, imageLength);
            }

            if (ModelImageData != null)
            {
                tempData.ModelImageData = new ImageData();
                // Three bytes per pixel, so a 100x50 model image copies 15000 bytes.
                var length = ModelImageData.Height * ModelImageData.Width * 3;
                tempData.ModelImageData.ImageBuffer = new byte[length];
                Buffer.BlockCopy(ModelImageData.ImageBuffer, 0, tempData.ModelImageData.ImageBuffer, 0, length);
                tempData.ModelImageData.Height = ModelImageData.Height;
                tempData.ModelImageData.Width = ModelImageData.Width;
                tempData.ModelImageData.PixelFormat = ModelImageData.PixelFormat;
            }

            if (otherMask != null)
            {
                tempData.otherMask = new byte[imageLength];
                Buffer.BlockCopy(otherMask, 0, tempData.otherMask, 0, imageLength);
            }

            if (ModelData != null)
            {
                tempData.ModelData = new byte[ModelData.Length];
                Buffer.BlockCopy(ModelData, 0, tempData.ModelData, 0, ModelData.Length);
            }

            tempData.PointsData = new ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT>();
            foreach (var item in PointsData)
            {
                tempData.PointsData.Add(item);
            }
        }
    }
}
