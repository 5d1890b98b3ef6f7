/*
 * A status panel that shows the pixel coordinates under the cursor of an image view and the grey
 * value there. After construction it waits for HookOwner to be set. It then takes the image view
 * from a ModuleLayout, or uses the owner itself, and subscribes to its OnPixelChange event. Each
 * event writes the position into xyVal and the grey value into grayVal.
 */
using System;
using System.Threading;

using DorderixPcUI.ImageView;
using System.Windows;
using System.Windows.Media.Imaging;
using Apps.XmlParser;
using Apps.Data;
using Apps.XmlParser.ParamTab;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Apps.PcUI.Common;

namespace VM.ModuleControl
{
    /// <summary>
    /// ButtomPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ButtomPanel : Grid
    {
        public static readonly DependencyProperty HookOwnerProperty = DependencyProperty.Register("HookOwner", typeof(object), typeof(ButtomPanel), new PropertyMetadata());

        public static readonly DependencyProperty RightContentProperty = DependencyProperty.Register("RightContent", typeof(object), typeof(ButtomPanel), new PropertyMetadata());

        /// <summary>
        /// Set once by Init. It stays null if no view is found, and then pixel events are ignored.
        /// </summary>
        private DorderixImageView imageView = null;

        public ButtomPanel()
        {
            InitializeComponent();

            Init();
        }

        public object HookOwner
        {
            get { return this.GetValue(HookOwnerProperty); }
            set { this.SetValue(HookOwnerProperty, value); }
        }

        public object RightContent
        {
            get { return this.GetValue(RightContentProperty); }
            set { this.SetValue(RightContentProperty, value); }
        }

        private void Init()
        {
            // The thread waits for HookOwner and then queues the lookup onto the UI thread, so the
            // subscription runs there.
            Thread thread = new Thread(() =>
            {
                uint timeout = 0;//5秒超时
                // Checks HookOwner up to 50 times with 100 ms between checks, about 5
                // seconds, and gives up silently if it is still null.
                while (this.Dispatcher.Invoke(new Func<object>(() => this.HookOwner)) == null)
                {
                    if(timeout == 50)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                    timeout++;
                }
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.HookOwner == null)
                            return;

                        ModuleLayout owmerLayoutCtrl;
                        // A ModuleLayout supplies its ImageView; otherwise the owner itself may be
                        // the DorderixImageView.
                        if ((owmerLayoutCtrl = this.HookOwner as ModuleLayout) != null)
                        {
                            imageView = owmerLayoutCtrl.ImageView;
                            if (imageView != null)
                            {
                                imageView.OnPixelChange += imageView_OnPixelChange;
                            }
                        }
                        else
                        {
                            DorderixImageView dorderixImageView;
                            if ((dorderixImageView = this.HookOwner as DorderixImageView) != null)
                            {
                                imageView = dorderixImageView;
                                imageView.OnPixelChange += imageView_OnPixelChange;
                            }
                        }

                    }
                    catch
                    {

                    }
                }));
            })
            { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Negative coordinates are shown as --, e.g. (12, 7) becomes ( 12 , 7 ) and (-1, 7)
        /// becomes ( -- , 7 ).
        /// </summary>
        void imageView_OnPixelChange(int X, int Y)
        {
            if (imageView == null)
                return;

            string xval = "--";
            string yval = "--";

            if (X >= 0)
                xval = X.ToString();
            if (Y >= 0)
                yval = Y.ToString();

            this.xyVal.Content = "( "+ xval +" , "+ yval+ " )";

            byte gray = 0;

            WriteableBitmap writeableBitmap = imageView.Source as WriteableBitmap;
            // When the source is not a WriteableBitmap, the grey label keeps its previous text.
            if (writeableBitmap == null)
                return;

            unsafe
            {
                byte* ptrSrc = (byte*)writeableBitmap.BackBuffer.ToPointer();

                int num = writeableBitmap.BackBufferStride;
                int size = num * writeableBitmap.PixelHeight;

                int location = 0;

                // Only Gray8 images are read, one byte per pixel; other formats show 0. The offset
                // is row times stride plus column, e.g. stride 640 at (10, 2) gives 1290. Offsets
                // outside the buffer also leave 0.
                if (writeableBitmap.Format == PixelFormats.Gray8)
                {
                    location = Y * num + X;

                    if (X >= 0 && X < writeableBitmap.PixelWidth && location >= 0 && location < size)
                    {
                        gray = ptrSrc[location];
                    }
                }
            }

            this.grayVal.Content = gray.ToString();
        }
    }
}
