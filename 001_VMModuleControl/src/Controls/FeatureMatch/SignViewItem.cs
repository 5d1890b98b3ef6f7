/*
 * SignViewItem describes one mask entry: its kind (match, enhanced match or blind), display text,
 * ROI shape, a check flag, a background-image flag and the image paths for each combo-box state.
 * RoiSignView pairs such an item with visibility, selection, a real ROI and a display ROI. Each
 * RoiSignView setter goes through SetProperty, so PropertyChanged is raised only when the new
 * value differs from the stored one.
 */
using System.Collections.Generic;
using VM.Core;

namespace VM.ModuleControl.Controls.FeatureMatch
{
    using System.Collections.Generic;
    using System.Xml.XPath;
    using System.Xml.Serialization;
    using System;

    using VMControls.RenderInterface;
    using System.ComponentModel;
    using Dorderix.Xml;
    using System.Runtime.CompilerServices;

    public class SignViewItem
    {
        /// <summary>
        /// The explicit numbers fix each kind's integer value, so reordering the members leaves
        /// those values unchanged.
        /// </summary>
        public enum MaskType
        {
            Match = 0,
            EnhanceMatch = 1,
            Blind = 2,
        }
        public MaskType Mask { get; set; }
        public string DisplayValue { get; set; }
        public IROI DisplayObject { get; set; }
        public bool IsCheck { get; set; }
        public bool IsBackgroundImage { get; set; }
        public string ComboxImgNormal { get; set; }
        public string ComboxImgDisable { get; set; }
        public string ComboxImgSelect { get; set; }
        public string ComboxItemImgNormal { get; set; }
        public string ComboxItemImgDisable { get; set; }
        public string ComboxItemImgSelect { get; set; }
    }

    public class RoiSignView : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising when nobody is subscribed, since invoking a null event
        /// would throw.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// EqualityComparer&lt;T&gt;.Default decides whether the value changed, and
        /// CallerMemberName supplies the calling property's name. For example, setting IsSelected
        /// from false to true stores it and raises "IsSelected" once, while setting it to true
        /// again raises nothing.
        /// </summary>
        protected void SetProperty<T>(ref T prop, T value, [CallerMemberName] string propertyName = null)
        {
            if (!EqualityComparer<T>.Default.Equals(prop, value))
            {
                prop = value;
                NotifyPropertyChanged(propertyName);
            }
        }

        private SignViewItem _sign = default(SignViewItem);

        public SignViewItem Sign
        {
            get { return _sign; }
            set { this.SetProperty<SignViewItem>(ref _sign, value); }
        }
        /// <summary>
        /// Starts true, so a new view is visible until told otherwise.
        /// </summary>
        private bool _isVisible = true;
        /// <summary>
        /// 可见性
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { this.SetProperty<bool>(ref _isVisible, value); }
        }
        /// <summary>
        /// 选中
        /// </summary>
        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.SetProperty<bool>(ref _isSelected, value); }
        }

        IROI _roi;
        /// <summary>
        /// Whether a change is raised depends on the default equality of the ROI object assigned.
        /// </summary>
        public IROI RealRoi
        {
            get { return _roi; }
            set { this.SetProperty(ref _roi, value); }
        }
        IROI _displayRoi;
        public IROI DispalyRoi
        {
            get { return _displayRoi; }
            set { this.SetProperty(ref _displayRoi, value); }
        }
        public RoiSignView()
        {

            // Removing before adding keeps the handler attached at most once.
            PropertyChanged -= new PropertyChangedEventHandler(RoiSignView_PropertyChanged);
            PropertyChanged += new PropertyChangedEventHandler(RoiSignView_PropertyChanged);
        }
        private void RoiSignView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
