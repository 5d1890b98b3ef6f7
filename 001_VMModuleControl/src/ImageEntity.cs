/*
 * Holds one image in a calibration or check list, with its raw bytes, boxes and status flags. It
 * raises PropertyChanged so a bound view refreshes when the source, flags, score, label or
 * visibility change. Setters compare first and notify only on a real change, except IsVisible.
 * Width, height, size, path and the public byte and box fields raise no notification, so a view
 * bound to them will not see later changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using VMControls.Interface.XLogicDesign;

namespace VM.ModuleControl
{
    /// <summary>
    /// <height> <width> <pixelbyte> <colorChannel> <format> <imgStride> <imagedata>
    /// </summary>
    public class ImageEntity : INotifyPropertyChanged
    {
        private BitmapImage _ImageSource;

        public byte[] Buffer;
        public MVBI_BOX_F MatchBox;

        private bool _IsCalibrated = false;

        private bool _IsOKCalibrated = false;

        private bool _IsVerify = false;

        private bool _IsOKVerify = false;

        private int _ImageScore;

        private string _ImageLabel;

        /// <summary>
        /// Starts true, so a new entry is shown until it is hidden.
        /// </summary>
        private bool _IsVisible = true;
        /// <summary>
        /// 图像数据
        /// </summary>
        public byte[] ImageBuffer;
        /// <summary>
        /// 特征框
        /// </summary>
        public MVBI_BOX_F[] Boxes = null;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 图像源
        /// </summary>
        public BitmapImage ImageSource
        {
            get
            {
                return _ImageSource;
            }
            set
            {
                // Reference comparison: assigning the same BitmapImage again raises nothing, while
                // a different object with equal pixels does raise the event.
                if (_ImageSource != value)
                {
                    _ImageSource = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("ImageSource"));
                    }
                }
            }
        }
        /// <summary>
        /// 图像路径
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 图像名字
        /// </summary>
        public string ImageName
        {
            // Derived from ImagePath on every read, so a null ImagePath gives a null name; the
            // setter discards whatever is assigned.
            get { return Path.GetFileName(ImagePath); }
            set { }
        }
        /// <summary>
        /// 标定状态标记
        /// </summary>
        public bool IsCalibrated
        {
            get { return _IsCalibrated; }
            set
            {
                // The two calibration flags are independent, and setting one never changes the
                // other; the same holds for the two check flags.
                if (_IsCalibrated != value)
                {
                    _IsCalibrated = value;
                    NotifyPropertyChanged("IsCalibrated");
                }
            }
        }
        /// <summary>
        /// 标定成功状态标记
        /// </summary>
        public bool IsOKCalibrated
        {
            get { return _IsOKCalibrated; }
            set
            {
                if (_IsOKCalibrated != value)
                {
                    _IsOKCalibrated = value;
                    NotifyPropertyChanged("IsOKCalibrated");
                }
            }
        }
        /// <summary>
        /// 等待检测状态标记
        /// </summary>
        public bool IsVerify
        {
            get { return _IsVerify; }
            set
            {
                if (value != _IsVerify)
                {
                    _IsVerify = value;
                    NotifyPropertyChanged("IsVerify");
                }
            }
        }

        /// <summary>
        /// 检测成功状态标记
        /// </summary>
        public bool IsOKVerify
        {
            get { return _IsOKVerify; }
            set
            {
                if (value != _IsOKVerify)
                {
                    _IsOKVerify = value;
                    NotifyPropertyChanged("IsOKVerify");
                }
            }
        }
        /// <summary>
        /// 图像分数
        /// </summary>
        public int ImageScore
        {
            get { return _ImageScore; }
            set
            {
                if (value != _ImageScore)
                {
                    _ImageScore = value;
                    NotifyPropertyChanged("ImageScore");
                }
            }
        }
        /// <summary>
        /// 图像标签
        /// </summary>
        public string ImageLabel
        {
            get { return _ImageLabel; }
            set
            {
                // Strings are compared by value, so assigning an equal label raises nothing.
                if (value != _ImageLabel)
                {
                    _ImageLabel = value;
                    NotifyPropertyChanged("ImageLabel");
                }
            }
        }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                // Unlike the other setters, this one notifies even when the value is unchanged.
                _IsVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// 图像宽
        /// </summary>
        public int ImageWidth { get; set; }
        /// <summary>
        /// 图像高
        /// </summary>
        public int ImageHeight { get; set; }
        /// <summary>
        /// 图像大小（字节）
        /// </summary>
        public int ImageSize { get; set; }

        /// <summary>
        /// Public so outside code can raise a notification, for example after changing a field that
        /// has no notifying setter.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
