/*
 * Dialog code-behind for building a model from ROIs drawn on an image, then saving it, and it runs
 * in one of two modes chosen by IsUsedProfileImage. In profile mode the source image goes to
 * imageView, a start row selects a line, and the profile image built from that line is shown in
 * imageViewBox; otherwise the image and its ROIs live in imageViewBox. Loaded wires control events
 * to handlers that keep DialogData's ROI lists, sign views and flags in step, and Unloaded
 * detaches them. Match_Click asks DialogData to create the model, and OK reruns it before saving,
 * sending parameters and closing.
 */
namespace VM.ModuleControl.Controls.FeatureMatch
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using VM.Controls;
    using VM.Core;
    using VM.ModuleControl.Controls.FeatureMatch.ThreeDimension;
    using Apps.Log;
    using Apps.Data;
    using Apps.Localization;
    using Microsoft.Win32;
    using VMBaseControls;
    using VMControls.RenderInterface;
    using DorderixPcUI.ImageView;
    using System.ComponentModel;
    using VMControls.Interface;

    /// <summary>
    /// FeatureMatch3DDialogUI.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureMatch3DDialogUI : BaseWindow
    {
        /// <summary>
        /// 对象参数
        /// </summary>
        public FeaturepatMatch3DDialogDataBase DialogData
        {
            get { return (FeaturepatMatch3DDialogDataBase)GetValue(DialogDataProperty); }
            set { SetValue(DialogDataProperty, value); }
        }

        /// <summary>
        /// Backing property for DialogData; nearly every handler dereferences it without a null
        /// check, so it must be set before the window loads.
        /// </summary>
        public static readonly DependencyProperty DialogDataProperty =
            DependencyProperty.Register("DialogData", typeof(FeaturepatMatch3DDialogDataBase), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(null));

        public ContentControl ParamContent
        {
            get { return (ContentControl)GetValue(ParamContentProperty); }
            set { SetValue(ParamContentProperty, value); }
        }

        public static readonly DependencyProperty ParamContentProperty =
            DependencyProperty.Register("ParamContent", typeof(ContentControl), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(null));

        /// <summary>
        /// Registered with a false default; it is not read anywhere in this class.
        /// </summary>
        public bool IsUsedImageView
        {
            get { return (bool)GetValue(IsUsedImageViewProperty); }
            set { SetValue(IsUsedImageViewProperty, value); }
        }

        public static readonly DependencyProperty IsUsedImageViewProperty =
            DependencyProperty.Register("IsUsedImageView", typeof(bool), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(false));

        /// <summary>
        /// ROI操作类型列表
        /// </summary>
        public IEnumerable<string> RoiTypeList
        {
            get { return (IEnumerable<string>)GetValue(RoiTypeListProperty); }
            set { SetValue(RoiTypeListProperty, value); }
        }

        public static readonly DependencyProperty RoiTypeListProperty =
            DependencyProperty.Register("RoiTypeList", typeof(IEnumerable<string>), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(null));

        /// <summary>
        /// 是否显示轮廓图窗体
        /// </summary>
        public bool IsUsedProfileImage
        {
            get { return (bool)GetValue(IsUsedProfileImageProperty); }
            set { SetValue(IsUsedProfileImageProperty, value); }
        }

        public static readonly DependencyProperty IsUsedProfileImageProperty =
            DependencyProperty.Register("IsUsedProfileImage", typeof(bool), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(false));

        public GridLength ImageViewHeight
        {
            get { return (GridLength)GetValue(ImageViewHeightProperty); }
            set { SetValue(ImageViewHeightProperty, value); }
        }

        /// <summary>
        /// Defaults to one star, so the view row shares the remaining height proportionally unless
        /// a caller sets a fixed or auto length.
        /// </summary>
        public static readonly DependencyProperty ImageViewHeightProperty =
            DependencyProperty.Register("ImageViewHeight", typeof(GridLength), typeof(FeatureMatch3DDialogUI), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        /// <summary>
        /// 参数更改
        /// </summary>
        private void DialogData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProfileImageStartRow")
            {
                // Without a loaded 3D image there is nothing to slice, so the row change is
                // ignored and the previous line and profile stay on screen.
                if (DialogData.CurrentImage3D != null)
                {
                    // The start row is treated as one-based: for ProfileImageStartRow 5 the line
                    // runs from (0, 4) to (image width, 5), and rows 4 and 5 are passed to
                    // Image3DToProfileImage.
                    int currentY = DialogData.ProfileImageStartRow - 1;
                    int currentY2 = DialogData.ProfileImageStartRow;
                    // Shapes tied to DialogData are cleared first so only the line for the current
                    // row is drawn.
                    imageView.ClearShapesByData(DialogData);
                    var image = imageView.ImageDataSource;
                    imageView.CreateLineE(0, currentY, image.Width, currentY2, "#f76900");
                    Apps.Data.ImageData profileImage = FeaturepatMatch3DDialogDataBaseEx.Image3DToProfileImage(DialogData, DialogData.CurrentImage3D, currentY, currentY2);
                    imageViewBox.ImageDataSource = profileImage;
                    // IsPofileImage turns false when no profile image came back or it has no
                    // ProfilePoints. Match_Click and the OK
                    // button both check this flag.
                    if (profileImage == null || profileImage.ProfilePoints == null)
                    { DialogData.IsPofileImage = false; }
                    else
                    {
                        DialogData.IsPofileImage = true;
                    }
                }
            }
        }

        /// <summary>
        /// 绘制轮廓图特征
        /// </summary>
        private void DrawProfilePoints()
        {
            if (IsUsedProfileImage)
            {
                if (DialogData.ProfilePointsData?.Count > 0)
                {
                    double[] xPointData = DialogData.ProfilePointsData.Select(p => p.x).ToArray();
                    double[] yPointData = DialogData.ProfilePointsData.Select(p => p.y).ToArray();
                    Color pointColor = Color.FromRgb(247, 105, 0);
                    imageViewBox.DrawPointData(xPointData, yPointData, pointColor);
                }
            }
        }

        /// <summary>
        /// 修改图像里的ROI
        /// </summary>
        /// <param name="displayRoi"></param>
        /// <returns></returns>
        private IROI UpdateRealRoi(IROI displayRoi)
        {
            IROI realRoi = displayRoi;
            return realRoi;
        }

        /// <summary>
        /// Records a newly drawn ROI in SaveRealRoiList, links it to a sign view, and re-checks
        /// Arrow so the drawing tool is released after each ROI.
        /// </summary>
        private void OnAddRoiChanged(object sender, RoiEventArgs e)
        {
            IROI addRoi = e.Roi;
            IROI realRoi = UpdateRealRoi(addRoi);
            DialogData.SaveRealRoiList.Add(realRoi);
            DialogData.AddRoiSignView(addRoi, realRoi);
            Arrow.IsChecked = true;
        }

        private void OnDeleteRoiChanged(object sender, RoiEventArgs e)
        {
            IROI deltRoi = e.Roi;
            // Signs are matched by reference on DispalyRoi; when no sign matches, FirstOrDefault
            // yields null and that null is what the command receives.
            DialogData.DeleteSignCommand.Execute(DialogData.CreteModelRois.FirstOrDefault(c => c.DispalyRoi == deltRoi));
        }

        /// <summary>
        /// 显示像素点
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        private void imageView_OnPixelChange(int X, int Y)
        {
            yNameText.Text = "Y";
            // Coordinates of zero or less leave the previous values displayed rather than clearing
            // them.
            if (X > 0 & Y > 0)
            {
                xVal.Text = X.ToString();
                yVal.Text = Y.ToString();
            }
        }

        /// <summary>
        /// Over the profile view the second field shows a value instead of a Y coordinate; if the
        /// addition objects are missing, the null-conditionals leave the text empty.
        /// </summary>
        private void ImageViewBox_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            yNameText.Text = "Value";
            var viewBox = sender as ImageViewBox;
            if (viewBox != null)
            {
                xVal.Text = viewBox.ImageBoxAddition?.InnerImageViewWAddition?.CurMovePointX.ToString();
                yVal.Text = viewBox.ImageBoxAddition?.InnerImageViewWAddition?.CurMovePointY.ToString();
            }
        }

        /// <summary>
        /// Keeps exactly one sign selected: every sign except the one whose DispalyRoi is the
        /// clicked ROI is deselected, and that one is selected.
        /// </summary>
        private void ImageViewBox_RoiSelectedEvent(object sender, RoiEventArgs e)
        {
            if (DialogData.CreteModelRois.Count > 0)
            {
                var selectedRoi = e.Roi;
                if (selectedRoi != null)
                {
                    var selectSign = DialogData.CreteModelRois.FirstOrDefault(c => c.DispalyRoi == selectedRoi);
                    foreach (var sign in DialogData.CreteModelRois)
                    {
                        if (selectSign != sign)
                        {
                            sign.IsSelected = false;
                        }
                    }
                    selectSign.IsSelected = true;
                }
            }
        }

        public FeatureMatch3DDialogUI()
        {
            InitializeComponent();
            Loaded += FeatureMatch3DDialogUI_Loaded;
            Unloaded += FeatureMatch3DDialogUI_Unloaded;
            // Init on imageViewBox waits for ContentRendered, so it runs only once the window has
            // first rendered.
            ContentRendered += FeatureMatch3DDialogUI_ContentRendered;
        }

        /// <summary>
        /// Detaches the handlers added in Loaded, the DialogData ones included, so a closed dialog
        /// neither stays alive through the module data nor redraws on its changes.
        /// </summary>
        private void FeatureMatch3DDialogUI_Unloaded(object sender, RoutedEventArgs e)
        {
            imageView.OnPixelChange -= imageView_OnPixelChange;
            imageViewBox.RoiAddEvent -= OnAddRoiChanged;
            imageViewBox.RoiDeleteEvent -= OnDeleteRoiChanged;
            imageViewBox.MouseMove -= ImageViewBox_MouseMove;
            imageViewBox.RoiSelectedEvent -= ImageViewBox_RoiSelectedEvent;
            DialogData.PropertyChanged -= DialogData_PropertyChanged;
            DialogData.UpdateRealRoiEvent -= UpdateRealRoi;
        }

        private void FeatureMatch3DDialogUI_ContentRendered(object sender, EventArgs e)
        {
            // The same Init is called by the zoom-origin button for this view.
            imageViewBox.Init();
        }

        private void FeatureMatch3DDialogUI_Loaded(object sender, RoutedEventArgs e)
        {
            imageView.DataContext = DialogData;
            // Each handler is removed before it is added, so a second Loaded does not subscribe it
            // twice.
            imageView.OnPixelChange -= imageView_OnPixelChange;
            imageView.OnPixelChange += imageView_OnPixelChange;
            imageViewBox.IsMulRolModule = true;
            imageViewBox.DataContext = DialogData;
            imageViewBox.RoiAddEvent -= OnAddRoiChanged;
            imageViewBox.RoiAddEvent += OnAddRoiChanged;
            imageViewBox.RoiDeleteEvent -= OnDeleteRoiChanged;
            imageViewBox.RoiDeleteEvent += OnDeleteRoiChanged;
            imageViewBox.MouseMove -= ImageViewBox_MouseMove;
            imageViewBox.MouseMove += ImageViewBox_MouseMove;
            imageViewBox.RoiSelectedEvent -= ImageViewBox_RoiSelectedEvent;
            imageViewBox.RoiSelectedEvent += ImageViewBox_RoiSelectedEvent;
            // In profile mode the depth image height becomes the upper bound for the start row,
            // and the source image goes to imageView; otherwise it is shown straight in
            // imageViewBox.
            if (DialogData.GetcurImage(out Apps.Data.ImageData imageData))
            {
                if (IsUsedProfileImage)
                {
                    DialogData.ProfileImageMaxRow = (int)DialogData.CurrentImage3D.DepthImage.Height;
                    imageView.ImageDataSource = imageData;
                }
                else
                {
                    imageViewBox.ImageDataSource = imageData;
                }
            }
            if (IsUsedProfileImage)
            {
                DialogData.PropertyChanged += DialogData_PropertyChanged;
                // Raising the notification for a row already set restores the row line and profile
                // image when a saved configuration is reopened.
                if (DialogData.ProfileImageStartRow > 0)
                {
                    DialogData.NotifyPropertyChanged("ProfileImageStartRow");
                }
            }
            if (IsUsedProfileImage)
            {
                DrawProfilePoints();
            }
            else
            {
                // In the non-profile mode a notification is raised instead, so anything bound to
                // PointsData refreshes.
                DialogData.NotifyPropertyChanged("PointsData");
            }
            // Previously matched edge points are converted to one multi-point shape and added to
            // the overlay list so earlier match results are visible again.
            if (DialogData.MvbMacthPointsData?.Count > 0)
            {
                var multiPoint = DialogData.PointToMultiPoint(DialogData.MvbMacthPointsData);
                DialogData.OShapeList.Add(multiPoint);
            }

            DialogData.UpdateRealRoiEvent += UpdateRealRoi;
            // RoiList is emptied and, outside profile mode, rebuilt from the saved ROIs, with each
            // ROI passed as both display and real ROI to its sign view.
            var roisSaved = DialogData.SaveRealRoiList.Cast<IROI>();
            DialogData.RoiList.Clear();
            if (!IsUsedProfileImage)
            {
                foreach (var roi in roisSaved)
                {
                    DialogData.RoiList.Add(roi);
                    DialogData.AddRoiSignView(roi, roi);
                }
            }
        }

        private void zoomOrgBtn_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Info("Zoom origin.");
            imageView.Init();
            LogHelper.Info("Zoom origin done.");
        }

        /// <summary>
        /// WPF allows one parent per element, so the view is removed from viewGrid before
        /// FullScreen hosts it and is added back after the modal window closes.
        /// </summary>
        private void zoomFullBtn_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Info("Zoom full.");
            FullScreen win = new FullScreen();
            // Grid attached properties stay on the element, so it returns to its cell, but it is
            // appended at the end of the children collection.
            viewGrid.Children.Remove(imageView);
            win.SetChild(imageView);
            win.ShowDialog();
            win.RemoveChild();
            viewGrid.Children.Add(imageView);
            LogHelper.Info("Zoom full done.");
        }

        private void zoomImageViewBoxOrgBtn_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Info("Zoom origin.");
            imageViewBox.Init();
            LogHelper.Info("Zoom origin done.");
        }

        /// <summary>
        /// Same hand-off as zoomFullBtn_Click, applied to imageViewBox and viewBoxGrid.
        /// </summary>
        private void zoomImageViewBoxFullBtn_Click(object sender, RoutedEventArgs e)
        {
            LogHelper.Info("Zoom full.");
            FullScreen win = new FullScreen();
            viewBoxGrid.Children.Remove(imageViewBox);
            win.SetChild(imageViewBox);
            win.ShowDialog();
            win.RemoveChild();
            viewBoxGrid.Children.Add(imageViewBox);
            LogHelper.Info("Zoom full done.");
        }

        /// <summary>
        /// 打开当前图像
        /// </summary>
        private void BtnCurImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.Info("CurImgButton click.");
                // Everything drawn is cleared first, and both cached images are nulled before
                // GetcurImage runs again; in profile mode that call must set CurrentImage3D,
                // because its DepthImage.Height is read next.
                clear_Click(sender, e);
                DialogData.CurImageData = null;
                DialogData.CurrentImage3D = null;
                if (DialogData.GetcurImage(out Apps.Data.ImageData imageData))
                {
                    if (IsUsedProfileImage)
                    {
                        DialogData.ProfileImageMaxRow = (int)DialogData.CurrentImage3D.DepthImage.Height;
                        imageView.ImageDataSource = imageData;
                        // A new image restarts at row 1; the explicit notify makes the profile
                        // redraw happen even if the setter raises nothing when the value is
                        // already 1.
                        DialogData.ProfileImageStartRow = 1;
                        DialogData.NotifyPropertyChanged("ProfileImageStartRow");
                    }
                    else
                    {
                        imageViewBox.ImageDataSource = imageData;
                    }
                    LogHelper.Info("CurImgButton done.");
                }

            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.Error, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 打开已有图像
        /// </summary>
        private void ButtonOtherImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loading a file is refused while the owning module reports it is running.
                var iVMRun = DialogData.OwnerModule as IVMRun;
                if (iVMRun != null && iVMRun.IsRunning)
                {
                    DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.Error, false);
                    return;
                }

                //打开已有图像加载到图像控件
                string filter = DialogData.IsUse3DImageData ? "raw files(*.raw)|*.raw" : $"{DorderixMessageBox.MsgFindResoure("图像文件")}|*.bmp;*.jpg;*.jpeg;*.tif;*.png;*.BMP;*.JPG;*.JPEG;*.TIF;*.PNG";
                OpenFileDialog dialog = new OpenFileDialog()
                {
                    Filter = filter,
                    RestoreDirectory = true
                };
                if (dialog.ShowDialog() == true)
                {
                    LogHelper.Info("OtherImgButton click.");
                    clear_Click(sender, e);

                    Apps.Data.ImageData imageData;
                    DialogData.GetCurImageByImagePath(dialog.FileName, out imageData);
                    if (IsUsedProfileImage)
                    {
                        // Only profile mode checks for a null image; in the other mode the null
                        // result is assigned to imageViewBox as is.
                        if (imageData == null)
                        {
                            // The graphic is invalid or unsupported
                            DorderixMessageBox.Show(Owner, AppLocalizationService.GetLang("Lang_Feature"), AppLocalizationService.GetLang("ImageInvalidOrNotSupport"), MessageIcons.Error);
                            return;
                        }
                        // The maximum row is read before DialogData.Clear, and the row is then
                        // reset to 1 and notified, as for the current-image button.
                        DialogData.ProfileImageMaxRow = (int)DialogData.CurrentImage3D.DepthImage.Height;
                        DialogData.Clear();
                        imageView.ImageDataSource = imageData;
                        DialogData.ProfileImageStartRow = 1;
                        DialogData.NotifyPropertyChanged("ProfileImageStartRow");
                    }
                    else
                    {
                        imageViewBox.ImageDataSource = imageData;
                    }
                }
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(AppLocalizationService.GetLang("设置图像异常"), MessageIcons.Error, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置模式按钮点击
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var toggleButton = sender as FrameworkElement;
            if (toggleButton != null)
            {
                // Once RoiList holds RoiMaxCount entries, any tool other than Arrow is refused:
                // with a maximum of 3 and 3 ROIs, Arrow is re-checked and a warning shown.
                if (toggleButton.Name != Arrow.Name && DialogData?.RoiList?.Count >= DialogData.RoiMaxCount)
                {
                    Arrow.IsChecked = true;
                    DorderixMessageBox.Show($"ROI数量最大允许{DialogData.RoiMaxCount}条！", MessageIcons.Warning, true);
                    return;
                }
                // Each tool name prepares imageViewBox to create one ROI model type in
                // multiple-create mode; names not listed prepare nothing.
                switch (toggleButton.Name)
                {
                    case "dorderixFrame":
                        imageViewBox.PrepareRawRoi(typeof(RectROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "roundedFrame":
                        imageViewBox.PrepareRawRoi(typeof(RoundedRectROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixPolygon":
                        imageViewBox.PrepareRawRoi(typeof(PolygonROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCoverSector":
                        imageViewBox.PrepareRawRoi(typeof(SectorROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCoverCircle":
                        imageViewBox.PrepareRawRoi(typeof(CircleROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCoverCircleMes":
                        imageViewBox.PrepareRawRoi(typeof(CircleMesROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCoverEllipseMes":
                        imageViewBox.PrepareRawRoi(typeof(EllipseROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCross":
                        imageViewBox.PrepareRawRoi(typeof(CrossROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixCoverLine":
                        imageViewBox.PrepareRawRoi(typeof(LineROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixPath":
                        imageViewBox.PrepareRawRoi(typeof(PolylineROIModel), ROIUseType.MultipleCreate);
                        break;
                    case "dorderixDottedLine":
                        imageViewBox.PrepareRawRoi(typeof(SinglePathPointROIModel), ROIUseType.MultipleCreate);
                        break;
                }
            }
        }

        /// <summary>
        /// Unchecking any tool cancels the pending ROI creation.
        /// </summary>
        private void RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            imageViewBox.UnPrepareRawRoi();
        }

        /// <summary>
        /// 创建模型
        /// </summary>
        private void Match_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The profile flag is checked before anything else and in every mode; the flag is
                // set by DialogData_PropertyChanged.
                if (!DialogData.IsPofileImage)
                {
                    DorderixMessageBox.Show(AppLocalizationService.GetLang("请选择正确的轮廓图行数"), MessageIcons.Error, true);
                    return;
                }
                if (DialogData.RoiList?.Count > 0)
                {
                    LogHelper.Info("CreateModel click.");
                    // A false result from CreateModel shows nothing here and leaves the previous
                    // drawing unchanged.
                    if (DialogData.CreateModel())
                    {
                        //  实时显示轮廓图
                        DrawProfilePoints();
                        LogHelper.Info("CreateModel Succeed.");
                        DorderixMessageBox.Show(AppLocalizationService.GetLang("创建模型成功"), MessageIcons.Info, true);
                    }
                }
                else
                {
                    // With no ROIs, everything is cleared before the error is shown.
                    clear_Click(sender, e);
                    DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_NoROIRegion"), MessageIcons.Error, true);
                }
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.Error, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        private void clear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LogHelper.Info("Delete click.");
                // Each step uses null-conditionals, so clearing can also run before the controls
                // or data are ready; it ends by selecting Arrow so no drawing tool is left armed.
                DialogData?.Clear();
                imageView?.PointsData?.Clear();
                imageViewBox?.UnPrepareRawRoi();
                imageViewBox?.ROIList?.Clear();
                imageViewBox?.ClearExternShapes();
                Arrow.IsChecked = true;
                LogHelper.Info("Delete done.");
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.Error, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        private void Button_Click_OK(object sender, RoutedEventArgs e)
        {
            try
            {
                // OK always rebuilds the model through Match_Click first; it continues only when
                // DialogData reports a created model and a valid profile image.
                Match_Click(sender, e);
                if (DialogData.IsCreateModel && DialogData.IsPofileImage)
                {
                    LogHelper.Info("Ok button click.");
                    List<MVBPATMATCH_EDGEPOINT_OUT> points = null;
                    // Outside profile mode the matched edge points are copied and a thumbnail is
                    // made from them; in profile mode the thumbnail is left unchanged.
                    if (!IsUsedProfileImage)
                    {
                        points = DialogData.MvbMacthPointsData.ToList();
                        DialogData.ThumbnailImage = DialogData.GetThumbnailImage(points);
                    }
                    var msg = string.Empty;
                    if (DialogData.SaveModelData(out msg))
                    {

                        // Parameters are sent and the dialog closes only when SaveModelData
                        // succeeds; on failure SaveModelData has already shown the error, and
                        // the dialog stays open.
                        DialogData.SendSdkParam();
                        DialogResult = true;
                        LogHelper.Info("Ok button done.");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from model creation, saving or sending are shown and logged here, and
                // the dialog stays open.
                DorderixMessageBox.Show(ex.Message, MessageIcons.Error, true);
                LogHelper.Error(ex.StackTrace);
            }
        }
    }
}
