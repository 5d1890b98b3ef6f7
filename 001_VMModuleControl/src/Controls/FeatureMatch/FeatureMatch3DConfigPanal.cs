/*
 * Hosts the 3D feature-matching template for a module and lets the user create, edit, clear,
 * import and export it. On load it walks from the parent node to the owning module, attaches that
 * module to DialogData and reads any stored template, then shows either its thumbnail or a default
 * image. Create and edit open a dialog on a DeepthClone of DialogData and take the result only
 * when the user confirms. Import and export go through file dialogs and are refused while the
 * owning module is running. HasModel and the imgModel thumbnail are updated after each successful
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using VMControls.Interface.XLogicDesign;
using Apps.XmlParser.ParamTab;
using System.ComponentModel.Design;
using VMControls.Interface;
using System.Runtime.CompilerServices;
using VMControls.BaseInterface.RunTime.Inspection.Interface;
using VM.Controls;
using Apps.Localization;
using Apps.Log;
using Apps.PcUI.Controls;

namespace VM.ModuleControl.Controls.FeatureMatch
{
    /// <summary>
    /// FeatureMatch3DConfigPanal.xaml 的交互逻辑
    /// </summary>
    public partial class FeatureMatch3DConfigPanal : UserControl
    {
        /// <summary>
        /// Tree node this panel sits under. The Loaded handler walks from it to the top node to
        /// find the owning module, and does nothing unless it is a NameValueItem.
        /// </summary>
        public static readonly DependencyProperty ParentNodeProperty = DependencyProperty.Register(
            "ParentNode", typeof(object), typeof(FeatureMatch3DConfigPanal),
            new PropertyMetadata(default(object)));
        public object ParentNode
        {
            get { return GetValue(ParentNodeProperty); }
            set { SetValue(ParentNodeProperty, value); }
        }

        /// <summary>
        /// Starts false; it is set by load, by create, by import and by the clear-then-reload path.
        /// </summary>
        public static readonly DependencyProperty HasModelProperty =
            DependencyProperty.Register("HasModel", typeof(bool), typeof(FeatureMatch3DConfigPanal),
                new PropertyMetadata(false));

        /// <summary>
        /// 是否有模型
        /// </summary>
        public bool HasModel
        {
            get { return (bool)GetValue(HasModelProperty); }
            set { SetValue(HasModelProperty, value); }
        }

        /// <summary>
        /// Every read, save, clear, import and export goes through this object, so it must be
        /// non-null before the panel loads or any button is clicked.
        /// </summary>
        public static readonly DependencyProperty DialogDataProperty =
            DependencyProperty.Register("DialogData", typeof(FeaturepatMatch3DDialogDataBase), typeof(FeatureMatch3DConfigPanal),
                new PropertyMetadata(default(FeaturepatMatch3DDialogDataBase)));

        public FeaturepatMatch3DDialogDataBase DialogData
        {
            get { return (FeaturepatMatch3DDialogDataBase)GetValue(DialogDataProperty); }
            set { SetValue(DialogDataProperty, value); }
        }

        /// <summary>
        /// These four are passed unchanged to the dialog that PopModelDialog opens.
        /// </summary>
        public ContentControl ParamContent { get; set; }
        public IEnumerable<string> RoiTypeList { get; set; }
        public bool IsUsedImageView { get; set; }
        public bool IsUsedProfileImage { get; set; }

        public FeatureMatch3DConfigPanal()
        {
            this.InitializeComponent();
            Loaded += FeatureMatch3DConfigPanal_Loaded;
        }


        #region Event

        /// <summary>
        /// Also rerun by BtnClear_Click to refresh the view after clearing. If the parent is not a
        /// NameValueItem, or the top node is not an AlgorithmTabRoot, nothing is attached and the
        /// thumbnail and HasModel keep their current values.
        /// </summary>
        private void FeatureMatch3DConfigPanal_Loaded(object sender, RoutedEventArgs e)
        {
            if (ParentNode is NameValueItem)
            {
                var param = (ParentNode as NameValueItem).GetTopBaseNode() as AlgorithmTabRoot;
                if (param != null)
                {
                    // The as-cast leaves OwnerModule null when the tab owner is not an IVmModule.
                    DialogData.OwnerModule = param.Owner as IVmModule;
                    DialogData.OwnerModuleParam = param.UserStringData;

                    if (this.DialogData.ReadModelData())
                    {
                        imgModel.Source = DialogData.ThumbnailImage;
                        HasModel = true;
                    }
                    else
                    {
                        HasModel = false;

                        //显示默认图像
                        imgModel.Source =
                            new BitmapImage(new Uri("/Apps.XmlUI;component/Resources/图像运行_图片.png", UriKind.RelativeOrAbsolute));
                    }
                }
            }
        }

        #region Operation

        /// <summary>
        /// Returns true only when the user confirms the dialog.
        /// </summary>
        private bool PopModelDialog()
        {
            // The dialog works on the value from DeepthClone rather than on DialogData itself, and
            // DialogData is only reassigned on OK, so cancelling leaves the panel as it was.
            var temp = DialogData.DeepthClone();
            // The image view row takes all remaining space when IsUsedImageView is true and
            // shrinks to its content size otherwise.
            var dlg = new FeatureMatch3DDialogUI()
            {
                DialogData = temp,
                ParamContent = ParamContent,
                RoiTypeList = RoiTypeList,
                IsUsedImageView = this.IsUsedImageView,
                IsUsedProfileImage = this.IsUsedProfileImage,
                ImageViewHeight = IsUsedImageView ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Auto)
            };

            if (dlg.ShowDialog() == true)
            {
                DialogData = dlg.DialogData.DeepthClone();
                //缩略图
                imgModel.Source = DialogData.ThumbnailImage;
                HasModel = true;
                LogHelper.Info("Creat new model succeed.");
                return true;
            }
            else
            {
                LogHelper.Info("Create model end.");
                return false;
            }
        }

        #endregion Operation
        #region Button

        /// <summary>
        /// Any exception from the dialog is shown to the user and its stack trace is logged, so a
        /// failure does not escape the click handler.
        /// </summary>
        private void BtnNewModel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (PopModelDialog())
                {
                    this.HasModel = true;
                }
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.MessageBoxIconError, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Works like creating, but the result is ignored, because PopModelDialog already updates
        /// the thumbnail and HasModel on OK.
        /// </summary>
        private void BtnEditModel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PopModelDialog();
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.MessageBoxIconError, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Clearing is skipped when no module parameter data was attached on load.
        /// </summary>
        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //清除模型数据
                if (DialogData.OwnerModuleParam != null)
                {
                    // Because && short-circuits, the SDK parameters are cleared only after the
                    // model data was cleared, and the view is reloaded only when both succeed.
                    if (DialogData.ClearModelData() && DialogData.ClearSdkParam())
                    {
                        // Reruns the load logic so that HasModel and the thumbnail match whatever
                        // ReadModelData now finds.
                        FeatureMatch3DConfigPanal_Loaded(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.MessageBoxIconError, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Import runs in this order: stop if the owner module is running, pick a file, show the
        /// mask, import, save, then send the SDK parameters. A false result from any of the last
        /// three steps falls through to the error message.
        /// </summary>
        private void Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    if (this.DialogData.OwnerModule is IVMRun)
                    {
                        var run = this.DialogData.OwnerModule as IVMRun;
                        if (run.IsRunning)
                        {
                            DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.MessageBoxIconError);
                            return;
                        }
                    }

                    var openDialog = new Microsoft.Win32.OpenFileDialog();
                    openDialog.Filter = DialogData.ModelFilter;
                    openDialog.RestoreDirectory = true;
                    if (openDialog.ShowDialog() == true)
                    {
                        AddMask();
                        if (DialogData.ImportModelData(openDialog.FileName))
                        {
                            // The thumbnail and HasModel are updated as soon as the import
                            // succeeds, even if the save or send that follows returns false.
                            imgModel.Source = DialogData.ThumbnailImage;
                            HasModel = true;
                            if (DialogData.SaveModelData(out string outputInfo))
                            {
                                if (DialogData.SendSdkParam())
                                {
                                    RemoveMask();
                                    DorderixMessageBox.Show(AppLocalizationService.GetLang("加载模板文件成功"), MessageIcons.MessageBoxIconInform);
                                    return;
                                }
                            }
                        }
                        // Reached when any of the three steps returns false; the finally block
                        // removes the mask.
                        DorderixMessageBox.Show(AppLocalizationService.GetLang("加载模板文件错误"), MessageIcons.MessageBoxIconError);
                    }
                }
                catch (Exception ex)
                {
                    RemoveMask();
                    DorderixMessageBox.Show($"{AppLocalizationService.GetLang("加载模板文件错误")}", MessageIcons.MessageBoxIconError, true);
                    LogHelper.Error(ex.StackTrace);
                }
            }
            finally
            {
                // Runs on every exit, including the returns and the catch path, so the mask is
                // removed however the import ends.
                RemoveMask();
            }
        }

        private ProgressMask progressMask;
        private void AddMask()
        {
            progressMask = new ProgressMask();
            progressMask.SetBinding(ProgressMask.MessageProperty, new Binding("MaskMessage") { Source = Window.GetWindow(this) });
            progressMask.SetBinding(ProgressMask.ValueProperty, new Binding("Progress") { Source = Window.GetWindow(this) });
            // Spanning both rows and both columns of mainGrid lays the mask over the button bar
            // and the thumbnail while the import runs.
            progressMask.SetValue(Grid.ColumnSpanProperty, 2);
            progressMask.SetValue(Grid.RowSpanProperty, 2);
            progressMask.Message = AppLocalizationService.GetLang("导入中");
            this.mainGrid.Children.Add(progressMask);
        }

        private void RemoveMask()
        {
            // Removes the mask only if it is still a child of mainGrid, then drops the reference.
            if (this.mainGrid.Children.Contains(this.progressMask))
            {
                this.mainGrid.Children.Remove(this.progressMask);
            }
            this.progressMask = null;
        }

        /// <summary>
        /// Unlike import, export shows no mask. A false result from ExportModelData is logged and
        /// reported, while an exception's message is appended to the error text.
        /// </summary>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.DialogData.OwnerModule is IVMRun)
                {
                    var run = this.DialogData.OwnerModule as IVMRun;
                    if (run.IsRunning)
                    {
                        DorderixMessageBox.Show(AppLocalizationService.GetLang("Lang_PlzLoopStop"), MessageIcons.MessageBoxIconError);
                        return;
                    }
                }

                var saveDialog = new Microsoft.Win32.SaveFileDialog();
                saveDialog.Filter = DialogData.ModelFilter;
                saveDialog.RestoreDirectory = true;
                if (saveDialog.ShowDialog() == true)
                {
                    if (DialogData.ExportModelData(saveDialog.FileName))
                    {
                        DorderixMessageBox.Show(AppLocalizationService.GetLang("导出模板文件成功"), MessageIcons.MessageBoxIconInform);
                    }
                    else
                    {
                        LogHelper.Error("模板保存失败");
                        DorderixMessageBox.Show(AppLocalizationService.GetLang("导出模板文件错误"), MessageIcons.MessageBoxIconError, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show($"{AppLocalizationService.GetLang("导出模板文件错误")}，{ex.Message}", MessageIcons.MessageBoxIconError, true);
                LogHelper.Error(ex.StackTrace);
            }
        }

        #endregion Button

        #endregion Event
    }
}
