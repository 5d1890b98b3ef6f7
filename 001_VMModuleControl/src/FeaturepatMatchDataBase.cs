/*
 * Base data for feature template matching: template bytes, images, list items, edge points and a
 * fixed point shown as a cross marker. Whenever the fixed-point coordinates change, they are
 * pushed into the first cross marker in SpecialRoiList. For persistence, the editable mask
 * otherMask is converted to and from the inherited compressMask. Init decompresses it after
 * loading, and the save hooks compress it and hide the raw mask for the length of the save,
 * restoring it afterwards. Several virtual members are placeholders here (returning null or -1, or
 * doing nothing) that derived tools can override.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using System.ComponentModel;
using Apps.Data;
using DorderixPcUI.Core;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Linq;
using System.Reflection;
using Dorderix.Xml;
using VM.Util.String;
using VM.Util.Format;
using Apps.Log;
using DorderixPcUI.ImageView;
using DorderixPcUI;
using VMControls.RenderInterface;
using System.Drawing;
using VMBaseControls;
using VM.ExternalCall;
using Dorderix.DorderixSystemControlWrapper;
using DorderixSystemControlCLR;
using VM.Utility.SingleInstance;
using VM.PlatformSDKCS;
using System.IO;
using VM.PcUI;
using VMControls.Interface;
using VMControls.BaseInterface;
using VM.Util.Collection;
using Apps.XmlParser.Serialize;
using VmFlow.Param;
using DorderixMvvmApp;

namespace VM.ModuleControl
{
    /// <summary>
    /// 特征模板匹配工具
    /// </summary>
    public class FeaturepatMatchDataBase : CompressMaskData, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string version;
        /// <summary>
        /// V1:4.2之前 V2:4.2 V3:4.3_20210727
        /// </summary>
        public int PatVersion;

        //图像源
        public ImageData CurImageData;  //当前输入相机图像
        public ImageData ModelImageData;   //模板创建图像
        public byte[] otherMask;    //另外的Mask图
        public byte[] ModelData;    //模板数据

        /// <summary>
        /// Holds the raw mask only between BeforSaveBaseNode and AfterSaveBaseNode.
        /// </summary>
        private byte[] MaskTemp;
        //Sdk数据
        public SDKFeatureMatchData SDKImportData;


        //界面显示绑定数据
        public string FeatureMatchName = string.Empty;
        /// <summary>
        /// Public field: replacing it directly bypasses the ItemsData setter, so there is no notice
        /// and no DoItemsDataChanged call.
        /// </summary>
        public ObservableCollection<object> _ItemsData = new ObservableCollection<object>();
        
        /// <summary>
        /// 中心有+号标识的roi,key=CrossROIModel
        /// </summary>
        public ObservableCollection<IROI> SpecialRoiList { get; set; } = new ObservableCollection<IROI>() { new CrossROIModel { CenterPoint = new System.Windows.Point() } };

        /// <summary>
        /// 特征点
        /// </summary>
        private ObservableCollection<DorderixPcUI.ImageView.MVBPATMATCH_EDGEPOINT_OUT> _PointsData = new ObservableCollection<DorderixPcUI.ImageView.MVBPATMATCH_EDGEPOINT_OUT>();

        //自定义想要显示修改的数据
        public double _FixPointX = 0;
        public double _FixPointY = 0;

        /// <summary>
        /// Filled lazily by the Assembly property and stays null until a load succeeds.
        /// </summary>
        private System.Reflection.Assembly assembly = null;

        /// <summary>
        /// 是否需要保存模板数据
        /// </summary>
        bool needSaveModelData = false;

        public FeaturepatMatchDataBase()
        {
        }

        public ObservableCollection<object> ItemsData
        {
            get { return _ItemsData; }
            set
            {
                // Only a new collection reference notifies and calls DoItemsDataChanged; adding or
                // removing items in the existing collection does neither.
                if (_ItemsData != value)
                {
                    _ItemsData = value;
                    NotifyPropertyChanged("ItemsData");
                    DoItemsDataChanged();
                }
            }
        }

        public ObservableCollection<DorderixPcUI.ImageView.MVBPATMATCH_EDGEPOINT_OUT> PointsData
        {
            get { return _PointsData; }
            set
            {
                if (_PointsData != value)
                {
                    _PointsData = value;
                }
                // Notifies even when the same collection is assigned again, so reassigning it
                // makes bindings re-read the points and EditOutlinePointsEnable.
                NotifyPropertyChanged("PointsData");
                NotifyPropertyChanged("EditOutlinePointsEnable");
            }
        }

        public bool EditOutlinePointsEnable
        {
            get
            {
                // True only when there is at least one point; a null collection counts as empty.
                return this.PointsData != null && this.PointsData.Count > 0;
            }
        }

        public double FixPointX
        {
            get { return _FixPointX; }
            set
            {
                if (_FixPointX != value)
                {
                    _FixPointX = value;
                    NotifyPropertyChanged("FixPointX");
                    CrossROIModel currect;
                    // Moves the first entry of SpecialRoiList when it is a cross marker. If the
                    // list is empty or starts with another kind of entry, only the stored value
                    // changes. For FixPointX 120.5, the marker's CenterX becomes 120.5.
                    if (SpecialRoiList.Count > 0 && (currect = SpecialRoiList.First() as CrossROIModel) != null)
                    {
                        currect.CenterX = _FixPointX;
                    }
                }
            }
        }

        public double FixPointY
        {
            get { return _FixPointY; }
            set
            {
                if (_FixPointY != value)
                {
                    _FixPointY = value;
                    NotifyPropertyChanged("FixPointY");
                    CrossROIModel currect;
                    // Same rule as FixPointX, for the vertical coordinate.
                    if (SpecialRoiList.Count > 0 && (currect = SpecialRoiList.First() as CrossROIModel) != null)
                    {
                        currect.CenterY = _FixPointY;
                    }
                }
            }
        }

        #region 读写xml
        //读出xml数据
        public override BaseNode Init(XmlNode node)
        {
            // The base reads the node first, so compressMask is filled before it is expanded; with
            // no stored mask, otherMask keeps its current value.
            base.Init(node);
            if (this.compressMask != null)
            {
                otherMask = CompressToNormalMask(this.compressMask, 1);
            }
            return this;
        }

        protected override void BeforSaveBaseNode()
        {
            if (otherMask != null)
            {
                // The compressed copy is what gets saved. The raw mask is parked in MaskTemp and
                // cleared, so only compressMask holds mask data during the save.
                this.compressMask = NormalToCompressMask(otherMask, 1);
                this.MaskTemp = this.otherMask;
                this.otherMask = null;
            }
            else
            {
                // With no mask, any earlier compressed mask is dropped so it is not kept.
                this.compressMask = null;
            }
        }

        protected override void AfterSaveBaseNode()
        {
            // Puts back the raw mask parked by BeforSaveBaseNode; when no mask existed, both stay
            // null. This must follow BeforSaveBaseNode, or it sets otherMask to null.
            this.otherMask = this.MaskTemp;
            this.MaskTemp = null;
        }
        #endregion

        protected virtual void DoItemsDataChanged()
        {
        }
        public virtual void DoClear()
        {
            // Clears the existing collection in place, so DoItemsDataChanged is not called.
            ItemsData.Clear();
            otherMask = null;
        }

        public virtual FeaturepatMatchDialogDataBase DeepCopyModelData(bool excludeBigData = false, bool isSaveImage = false)
        {
            // Base version returns null, and callers must handle that result.
            return null;
        }

        /// <summary>
        /// 绝对路径获取DLL并赋给Assembly
        /// </summary>
        public System.Reflection.Assembly Assembly
        {
            get
            {
                if (assembly == null)
                {
                    // The relative DLL path is appended to the current path with no separator
                    // added.
                    string Path = CurrentPathHelper.Instance.GetCurrentPath();
                    Path += @"Module(sp)\x64\.CommonControl\PatCreateCSharp.dll";
                    try
                    {
                        // On failure the error is logged and null is returned. Because the field
                        // stays null, the next read tries the load again.
                        assembly = Assembly.UnsafeLoadFrom(Path);
                    }
                    catch (Exception e)
                    {
                        LogHelper.Error(string.Format("Get assembly error:{0},assembly path={1}",e,Path));
                    }
                }
                return assembly;
            }
        }

        /// <summary>
        /// 获取轮廓点数
        /// </summary>
        /// <returns>返回-1表示算法库未加载成功</returns>
        public virtual int GetOutLinePoints()
        {
            // Callers must handle -1 from this base version.
            return -1;
        }

        public static string curVersion = "V3.0.0 build0927";

        public bool NeedSaveModelData
        {
            get => needSaveModelData;
            set
            {
                // Notifies only on an actual change; setting true twice raises one notice.
                if (this.needSaveModelData != value)
                {
                    this.needSaveModelData = value;
                    this.NotifyPropertyChanged(nameof(NeedSaveModelData));
                }
            }
        }
    }
}
