/*
 * Holds a point-cloud template for 3D matching: surface and edge points, their normals and colour
 * values, plus separate capacity and valid-count figures for each. The constructor creates empty
 * lists and colour holders, so these members are not null on a new object, though every setter can
 * replace them. The class derives from CompressMaskData and raises change notices for bindings
 * through NotifyPropertyChanged or the SetProperty helper. PointF32, VEC3F32, NormalF32, PointRgb
 * and PointRgba are plain value holders whose fields default to zero.
 */
using Dorderix.Xml;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Xml.Serialization;
using Dorderix.GenICam;
using Dorderix.Communication;
using System.Windows;
using VMControls.Interface;
using VMControls.BaseInterface;
using VM.Utility.SingleInstance;
using VM.Util.Format;
using Apps.Log;
using VM.ExternalCall;
using DorderixSystemControlCLR;
using VM.Util.String;

namespace VM.ModuleControl
{
    #region 绑定数据
    /// <summary>
    /// 点云模板匹配类
    /// </summary>
    public class PointCloudMatch3DDialogDataBase : CompressMaskData, INotifyPropertyChanged
    {
        /// <summary>
        /// Surface and edge members are created the same way, so code reading either set can
        /// enumerate them without a null check.
        /// </summary>
        public PointCloudMatch3DDialogDataBase()
        {
            // Counts such as SurfacePntNum and SurfaceCapacity are separate properties; nothing in
            // this class ties them to the Count of these lists.
            SurfacePoints = new List<PointF32>();
            SurfaceNormals = new List<VEC3F32>();
            // Each colour member is a single B/G/R triple, not one per point.
            SurfaceColors = new PointRgb();

            EdgePoints = new List<PointF32>();
            EdgeNormals = new List<VEC3F32>();
            EdgeColors = new PointRgb();
        }
        /// <summary>
        /// Module and parameter object are plain settable references with no change notice; nothing
        /// in this class assigns them.
        /// </summary>
        public IVmModule OwnerModule { get; set; }    //当前属于的module

        public VMControls.BaseInterface.IParamsConfig OwnerModuleParam { get; set; }    //当前属于的module

        /// <summary>
        /// 表面点云成员总空间大小
        /// </summary>
        public int SurfaceCapacity { get; set; }

        /// <summary>
        /// 表面点云中有效点个数
        /// </summary>
        public int SurfacePntNum { get; set; }

        /// <summary>
        /// surface_normals法向量成员总空间大小
        /// </summary>
        public int SurfaceNormalCapacity { get; set; }

        /// <summary>
        /// surface_normals法向量中有效法向量个数
        /// </summary>
        public int SurfaceNormalPntNum { get; set; }

        /// <summary>
        /// 边缘点云成员总空间大小
        /// </summary>
        public int EdgeCapacity { get; set; }

        /// <summary>
        /// 边缘点云中有效点个数
        /// </summary>
        public int EdgePntNum { get; set; }

        /// <summary>
        /// edge_normals法向量成员总空间大小
        /// </summary>
        public int EdgeNormalCapacity { get; set; }

        /// <summary>
        /// edge_normals法向量中有效法向量个数
        /// </summary>
        public int EdgeNormalPntNum { get; set; }

        /// <summary>
        /// 存放表面点云的坐标
        /// </summary>
        public List<PointF32> SurfacePoints { get; set; }

        /// <summary>
        /// 存放表面点云法向量
        /// </summary>
        public List<VEC3F32> SurfaceNormals { get; set; }

        /// <summary>
        /// 存放表面法向量中的颜色通道值
        /// </summary>
        public PointRgb SurfaceColors { get; set; }

        /// <summary>
        /// 存放边缘点云坐标
        /// </summary>
        public List<PointF32> EdgePoints { get; set; }
        
        /// <summary>
        /// 存放边缘点云法向量
        /// </summary>
        public List<VEC3F32> EdgeNormals { get; set; }

        /// <summary>
        /// 存放edge_normals法向量中的颜色通道值
        /// </summary>
        public PointRgb EdgeColors { get; set; }

        /// <summary>
        /// 存储模板数据详细信息
        /// </summary>
        public object SurfaceExtinfo { get; set; }

        /// <summary>
        /// Raised with the property name so WPF bindings re-read that value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs under the type's
        /// default equality. The name comes from the calling property through CallerMemberName. For
        /// a float property holding 1.5, setting 1.5 again raises nothing, while setting 2.0
        /// assigns and notifies.
        /// </summary>
        protected void SetProperty<T>(ref T prop, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(prop, value))
            {
                prop = value;
                NotifyPropertyChanged(propertyName);
            }
        }
        #endregion 绑定数据
    }

    /// <summary>
    /// 32位浮点点坐标
    /// </summary>
    public class PointF32
    {
        /// <summary>
        /// A new point lies at the origin (0, 0, 0).
        /// </summary>
        public PointF32()
        {
            this.X = 0.0f;
            this.Y = 0.0f;
            this.Z = 0.0f;
        }

        /// <summary>
        /// X坐标
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Z坐标
        /// </summary>
        public float Z { get; set; }
    }

    /// <summary>
    /// 32位浮点点坐标
    /// </summary>
    public class NormalF32
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Z坐标
        /// </summary>
        public float Z { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public float C { get; set; }
    }

    /// <summary>
    /// 32位浮点点坐标
    /// </summary>
    public class VEC3F32
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Z坐标
        /// </summary>
        public float Z { get; set; }
    }

    /// <summary>
    /// 颜色点坐标
    /// </summary>
    public class PointRgb
    {
        /// <summary>
        /// B
        /// </summary>
        public byte B { get; set; }

        /// <summary>
        /// G
        /// </summary>
        public byte G { get; set; }

        /// <summary>
        /// R
        /// </summary>
        public byte R { get; set; }
    }

    /// <summary>
    /// 颜色点坐标
    /// </summary>
    public class PointRgba
    {
        /// <summary>
        /// B
        /// </summary>
        public byte B { get; set; }

        /// <summary>
        /// G
        /// </summary>
        public byte G { get; set; }

        /// <summary>
        /// R
        /// </summary>
        public byte R { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public byte A { get; set; }
    }
 }
