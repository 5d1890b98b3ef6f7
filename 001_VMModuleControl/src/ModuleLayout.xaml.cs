/*
 * A templated layout control with slots for left, bottom-left, right and toolbar content, an image
 * source and drawn items, plus an image view taken from its template by name. Setting CurImage to
 * a non-null value calls Init, which starts a background thread that looks for the view and then
 * subscribes to its ROI, pixel and mouse events. Each event is relayed to the matching delegate
 * property, so consumers hook those properties rather than the view. DeInit unhooks the events and
 * disposes the view.
 */
using DorderixPcUI.ImageView;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VM.ModuleControl
{
    public class ModuleLayout : Control
    {
        private DorderixImageView dorderixImageView = null;
        bool isInit = false; //一次性，只初始化一次
        /// <summary>
        /// Kept so the value can be handed to the view when Init finds it later.
        /// </summary>
        public ROITypeUIEnum roiType = default(ROITypeUIEnum);

        public DrawRoi_MouseUpChange OnDrawRoi_MouseUpChange { get; set; }
        public delegate void DrawRoi_MouseUpChange(object sender, MouseEventArgs e);

        public RoiCountChanged OnRoiCountChanged;
        public delegate void RoiCountChanged(object Roi, EventArgs e = null);

        public MouseLeftUp OnMouseLeftUp;
        public delegate void MouseLeftUp(object sender, MouseButtonEventArgs e);

        public RoiParamChange OnRoiParamChange { get; set; }
        public delegate void RoiParamChange(object date);

        public PixelChange OnPixelChange { set; get; }
        public delegate void PixelChange(int X, int Y);

        public Roi_Click OnRoi_Click { set; get; }
        public delegate void Roi_Click(object sender, MouseEventArgs e);
        public static readonly DependencyProperty LeftButtomContentProperty =
             DependencyProperty.Register("LeftButtomContent", typeof(object), typeof(ModuleLayout),
             new PropertyMetadata(null));

        /// <summary>
        /// Starts collapsed; setting non-null content makes the right area visible through
        /// OnRightContentChanged.
        /// </summary>
        public static readonly DependencyProperty RightContentProperty =
                    DependencyProperty.Register("RightContent", typeof(object), typeof(ModuleLayout),
                    new PropertyMetadata(null, OnRightContentChanged));
        public static readonly DependencyProperty RightContentVisibilityProperty =
                DependencyProperty.Register("RightContentVisibility", typeof(Visibility), typeof(ModuleLayout), new PropertyMetadata(Visibility.Collapsed));


        public static readonly DependencyProperty ToolLeftProperty =
                       DependencyProperty.Register("ToolLeft", typeof(object), typeof(ModuleLayout),
                       new PropertyMetadata(null));

        public static readonly DependencyProperty ToolRightProperty =
                       DependencyProperty.Register("ToolRight", typeof(object), typeof(ModuleLayout),
                       new PropertyMetadata(null));


        public static readonly DependencyProperty CurImageProperty =
              DependencyProperty.Register("CurImage", typeof(ImageSource), typeof(ModuleLayout),
              new PropertyMetadata(null, OnCurImageChanged));

        public static readonly DependencyProperty ItemsDataProperty = DependencyProperty.Register(
          "ItemsData", typeof(ObservableCollection<object>), typeof(ModuleLayout),
          new PropertyMetadata(new ObservableCollection<object>()));

        static ModuleLayout()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModuleLayout), new FrameworkPropertyMetadata(typeof(ModuleLayout)));
        }

        /// <summary>
        /// Each layout gets its own ItemsData; the metadata default is one collection shared by all.
        /// </summary>
        public ModuleLayout()
        {
            SetValue(ItemsDataProperty, new ObservableCollection<object>());
        }
        public object LeftButtomContent
        {
            get { return GetValue(LeftButtomContentProperty); }
            set { SetValue(LeftButtomContentProperty, value); }
        }
        public object RightContent
        {
            get
            {
                return GetValue(RightContentProperty);
            }
            set
            {
                SetValue(RightContentProperty, value);
            }
        }

        public Visibility RightContentVisibility
        {
            get
            {
                return (Visibility)GetValue(RightContentVisibilityProperty);
            }
            set
            {
                SetValue(RightContentVisibilityProperty, value);

            }
        }

        public object ToolLeft
        {
            get { return GetValue(ToolLeftProperty); }
            set { SetValue(ToolLeftProperty, value); }
        }
        public object ToolRight
        {
            get { return GetValue(ToolRightProperty); }
            set { SetValue(ToolRightProperty, value); }
        }

        public ImageSource CurImage
        {
            get { return (ImageSource)GetValue(CurImageProperty); }
            set { SetValue(CurImageProperty, value); }
        }
        public ObservableCollection<object> ItemsData
        {
            get { return (ObservableCollection<object>)GetValue(ItemsDataProperty); }
            set { SetValue(ItemsDataProperty, value); }
        }

        public ROITypeUIEnum RoiType
        {
            get { return roiType; }
            // Pushed to the view at once if it has been found; otherwise Init applies it when the
            // view is hooked up.
            set
            {
                if (roiType != value)
                {
                    roiType = value;
                    if (dorderixImageView != null)
                    {
                        dorderixImageView.ROITypeUI = value;
                    }
                }
            }

        }

        /// <summary>
        /// Looks the view up from the template on first use if Init has not found it yet; it can
        /// still return null before the template is applied.
        /// </summary>
        public DorderixImageView ImageView
        {
            get
            {
                if (dorderixImageView == null)
                {
                    dorderixImageView = GetImageView();
                }
                return dorderixImageView;
            }
        }

        static void OnRightContentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only non-null content changes visibility; setting RightContent back to null leaves
            // the area visible.
            if (e.NewValue != null)
            {
                sender.SetValue(RightContentVisibilityProperty, Visibility.Visible);
            }
        }

        static void OnCurImageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Fires only when the image actually changes to a non-null value; Init ignores repeat
            // calls once it has succeeded or while it is in progress.
            if (e.NewValue != null)
            {
                (sender as ModuleLayout).Init();
            }
        }
        /// <summary>
        /// The event argument is dropped, so OnRoiCountChanged subscribers get null for e from this
        /// relay.
        /// </summary>
        private void imageView_OnRoiCountChanged(object Roi, EventArgs e = null)
        {
            if (OnRoiCountChanged != null)
            {
                OnRoiCountChanged(Roi);
            }
        }

        /// <summary>
        /// Relays to the consumer's delegate when one is set; the same null check guards each relay
        /// below.
        /// </summary>
        private void imageView_DrawRoi_MouseUpChange(object sender, MouseEventArgs e)
        {
            if (OnDrawRoi_MouseUpChange != null)
            {
                OnDrawRoi_MouseUpChange(sender, e);
            }

        }
        private void imageView_OnRoiParamChange(object date)
        {
            if (OnRoiParamChange != null)
            {
                OnRoiParamChange(date);
            }
        }
        private void imageView_OnPixelChange(int X, int Y)
        {
            if (OnPixelChange != null)
            {
                OnPixelChange(X, Y);
            }
        }
        private void imageView_ROIClick(object sender, MouseEventArgs e)
        {
            if (OnRoi_Click != null)
            {
                OnRoi_Click(sender, e);
            }
        }

        private void imageView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (OnMouseLeftUp != null)
            {
                OnMouseLeftUp(sender, e);
            }
        }

        /// <summary>
        /// Null is ignored, so this cannot clear the image; a changed image then starts Init
        /// through the CurImage change callback.
        /// </summary>
        public void SetImageSource(ImageSource imageSource)
        {
            if (imageSource == null)
                return;
            CurImage = imageSource;
        }

        public void Init()
        {
            // isInit is set before the thread starts, so a second call while the lookup is running
            // returns at once.
            if (isInit)
                return;
            isInit = true;
            if (ItemsData == null)
            {
                ItemsData = new ObservableCollection<object>();
            }
            // The view may not exist until the template is applied, so the thread retries: one
            // first try, then up to 50 more, each after a 100 ms sleep, about 5 seconds in all.
            Thread th = new Thread(() =>
            {
                try
                {
                    dorderixImageView = Dispatcher.Invoke(() => GetImageView());
                    uint time = 0;
                    while (dorderixImageView == null)
                    {
                        if (time == 50)
                        {
                            break;
                        }
                        Thread.Sleep(100);
                        dorderixImageView = Dispatcher.Invoke(() => GetImageView());
                        time++;
                    }
                    if (dorderixImageView != null)
                    {
                        Dispatcher.Invoke(() =>
                        {
                        // Reading RoiType here covers values set before the view was found.
                        dorderixImageView.ROITypeUI = RoiType;
                        dorderixImageView.OnRoiCountChanged += imageView_OnRoiCountChanged;
                        dorderixImageView.OnDrawRoi_MouseUpChange += imageView_DrawRoi_MouseUpChange;
                        dorderixImageView.OnRoiParamChange += imageView_OnRoiParamChange;
                        dorderixImageView.OnPixelChange += imageView_OnPixelChange;
                        dorderixImageView.OnRoi_Click += imageView_ROIClick;
                        dorderixImageView.MouseLeftButtonUp += imageView_MouseLeftButtonUp;
                        });
                    }
                    else
                    {
                        // Resetting the flag lets a later CurImage change start the lookup again.
                        isInit = false;
                    }
                }
                catch (Exception ex)
                {
                    // Errors on the thread are shown in a message box instead of escaping the
                    // thread.
                    MessageBox.Show(ex.Message);
                }
            });
            // A background thread does not keep the process alive at exit.
            th.IsBackground = true;
            th.Start();
        }
        /// <summary>
        /// Events are unhooked only while isInit is set; the view is disposed in any case. The
        /// field and isInit are left unchanged, so a later Init call returns at once.
        /// </summary>
        public void DeInit()
        {
            if (dorderixImageView == null)
                return;
            if (isInit)
            {
                dorderixImageView.OnRoiCountChanged -= imageView_OnRoiCountChanged;
                dorderixImageView.OnDrawRoi_MouseUpChange -= imageView_DrawRoi_MouseUpChange;
                dorderixImageView.OnRoiParamChange -= imageView_OnRoiParamChange;
                dorderixImageView.OnPixelChange -= imageView_OnPixelChange;
                dorderixImageView.OnRoi_Click -= imageView_ROIClick;
                dorderixImageView.MouseLeftButtonUp -= imageView_MouseLeftButtonUp;
            }
            dorderixImageView.Dispose();
            dorderixImageView.DataContext = null;
        }

        /// <summary>
        /// Returns the size in WPF device-independent units, not pixels, and 0 without an image;
        /// for example, a 1920-pixel-wide bitmap at 192 DPI reports 960.
        /// </summary>
        public float GetImageWidth()
        {
            if (CurImage == null)
                return 0f;
            return (float)CurImage.Width;
        }


        public float GetImageHeight()
        {
            if (CurImage == null)
                return 0f;
            return (float)CurImage.Height;
        }

        /// <summary>
        /// Finds the element named imageView in the applied template. Returns null when there is no
        /// template, or when the element is missing or is not a DorderixImageView.
        /// </summary>
        private DorderixImageView GetImageView()
        {
            if (Template == null)
                return null;
            else
            {
                var dorderixObj = Template.FindName("imageView", this) as DorderixImageView;
                if (dorderixObj != null)
                {
                    return dorderixObj;
                }
                
                return null;
            }
        }
    }
}
