/*
 * A user control that exposes a button style, popup content and horizontal and vertical popup
 * offsets as dependency properties, so they can be set, styled or bound from XAML; the constructor
 * only loads the markup.
 */
using System.Windows.Controls;
using System.Windows;
using Apps.PcUI;
using Apps.PcUI.View;
using Apps.PcUI.Common;
using Apps.Interface;
using System.Windows.Interop;
using DorderixPcUI.ImageView;
using Apps.XmlParser;
using Apps.Data;

namespace VM.ModuleControl
{
    /// <summary>
    /// ResultOverviewPopupButton.xaml 的交互逻辑
    /// </summary>
    public partial class ResultOverviewPopupButton : UserControl
    {
        #region Public Property

        #region ButtonStyle

        /// <summary>
        /// Registered without a default value, so ButtonStyle is null until set. The registered
        /// name must match the wrapper property for XAML and bindings to find it.
        /// </summary>
        public static readonly DependencyProperty ButtonStyleProperty =
            DependencyProperty.Register("ButtonStyle", typeof(Style), typeof(ResultOverviewPopupButton), new PropertyMetadata());
        /// <summary>
        /// 获取或设置按钮样式
        /// </summary>
        public Style ButtonStyle
        {
            get { return (Style)GetValue(ButtonStyleProperty); }
            set { SetValue(ButtonStyleProperty, value); }
        }

        #endregion

        #region SubContent

        /// <summary>
        /// Null until assigned; holds the content for the popup.
        /// </summary>
        public static readonly DependencyProperty SubContentProperty =
            DependencyProperty.Register("SubContent", typeof(ContentControl), typeof(ResultOverviewPopupButton), new PropertyMetadata());
        /// <summary>
        /// 获取或设置弹出界面内容
        /// </summary>
        public ContentControl SubContent
        {
            get { return (ContentControl)GetValue(SubContentProperty); }
            set { SetValue(SubContentProperty, value); }
        }

        #endregion

        #region HorizontalOffsetVal

        /// <summary>
        /// As a double registered without a default, the offset reads 0.0 until set.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetValProperty =
            DependencyProperty.Register("HorizontalOffsetVal", typeof(double), typeof(ResultOverviewPopupButton), new PropertyMetadata());
        /// <summary>
        /// 获取或设置弹出界面水平偏移
        /// </summary>
        public double HorizontalOffsetVal
        {
            get { return (double)GetValue(HorizontalOffsetValProperty); }
            set { SetValue(HorizontalOffsetValProperty, value); }
        }

        #endregion

        #region VerticalOffsetVal
        /// <summary>
        /// Same as the horizontal offset: 0.0 until set.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetValProperty =
            DependencyProperty.Register("VerticalOffsetVal", typeof(double), typeof(ResultOverviewPopupButton), new PropertyMetadata());
        /// <summary>
        /// 获取或设置弹出界面垂直偏移
        /// </summary>
        public double VerticalOffsetVal
        {
            get { return (double)GetValue(VerticalOffsetValProperty); }
            set { SetValue(VerticalOffsetValProperty, value); }
        }

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of <see cref="ResultOverviewPopupButton"/>.
        /// </summary>
        public ResultOverviewPopupButton()
        {
            // Builds the elements declared in the markup; it must run before any named element is
            // used.
            InitializeComponent();
        }
        #endregion

    }
}
