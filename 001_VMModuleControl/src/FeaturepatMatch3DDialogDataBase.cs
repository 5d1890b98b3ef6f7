/*
 * Holds the dialog-side state for a 3D feature pattern match: the ROIs the user draws, the current
 * 3D or 2D image, the profile row settings, and the model's pattern points and thumbnail.
 * IsUse3DImageData picks the image route. The 3D route reads range data from the owning module or
 * a file, builds a 3D image through a dynamic creator, and flattens it to an ImageData. The 2D
 * route reads a Gray8 image and caches it in CurImageData. Display ROIs are paired with real ROIs
 * in RoiSignView entries, and CreateModel asks UpdateRealRoiEvent subscribers to map each display
 * ROI to a real one. The model is kept in the module's UserData under fixed keys, or exported to
 * and imported from a FeaturepatMatch3DSdk XML file.
 */
using Apps.Data;
using DorderixExternalCall.Common;
using DorderixExternalCall.ImageProcess;
using DorderixUtil.Dorderix.Util;
using DorderixPcUI.ImageView;
using Apps.Localization;
using Apps.Log;
using Apps.XmlParser;
using VM.Controls;
using VM.Core;
using VM.ModuleControl.Controls.FeatureMatch;
using Mvvm.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VM.ModuleControl.Controls.FeatureMatch.ThreeDimension;
using VMControls.BaseInterface;
using VMControls.Interface;
using VMControls.RenderInterface;
using VM.Util;
using System.Xml;
using System.Xml.Serialization;

namespace VM.ModuleControl
{
    public class FeaturepatMatch3DDialogDataBase : FeaturepatMatchDialogDataBase
    {
        #region ShapeModel
        /// <summary>
        /// Names of the ROI shape model kinds, one constant per shape, each holding its own name as
        /// its value.
        /// </summary>
        public const string RectROIModel = "RectROIModel";
        public const string RoundedRectROIModel = "RoundedRectROIModel";
        public const string PolygonROIModel = "PolygonROIModel";
        public const string CircleROIModel = "CircleROIModel";
        public const string CircleMesROIModel = "CircleMesROIModel";
        public const string EllipseROIModel = "EllipseROIModel";
        public const string CrossROIModel = "CrossROIModel";
        public const string SectorROIModel = "SectorROIModel";
        public const string LineROIModel = "LineROIModel";
        public const string SinglePathPointROIModel = "SinglePathPointROIModel";
        public const string PolylineROIModel = "PolylineROIModel";
        //crete model path
        public List<object> CreteModelROIPaths { get; set; }
        //crete model path view begin
        private ObservableCollection<RoiSignView> _creteModelRois;
        /// <summary>
        /// One display/real ROI pair per AddRoiSignView call. ExecuteDeleteSignCommand and Clear
        /// remove entries, and CreateModel walks the pairs in order.
        /// </summary>
        public ObservableCollection<RoiSignView> CreteModelRois
        {
            get { return _creteModelRois; }
            set { this.SetProperty(ref _creteModelRois, value, "CreteModelRois"); }
        }
        private ObservableCollection<SignViewItem> _signList;
        /// <summary>
        /// Mask-kind choices offered for each ROI sign, built once by the constructor through
        /// AddSignViewItem.
        /// </summary>
        public ObservableCollection<SignViewItem> SignList
        {
            get { return _signList; }
            set { this.SetProperty(ref _signList, value, "SignList"); }
        }

        public ICommand DeleteSignCommand { get; set; }
        /// <summary>
        /// Removes a sign's parts from each list that holds them: the display ROI from RoiList and
        /// OShapeList, the pair from CreteModelRois, and the real ROI from SaveRealRoiList. Any
        /// argument that is not a RoiSignView is ignored.
        /// </summary>
        private void ExecuteDeleteSignCommand(object args)
        {
            RoiSignView roiSignView;
            if ((roiSignView = args as RoiSignView) != null)
            {
                RoiList.Remove(roiSignView.DispalyRoi);
                OShapeList.Remove(roiSignView.DispalyRoi);
                CreteModelRois.Remove(roiSignView);

                // SaveRealRoiList is a List<object>, so Remove drops only the first entry equal to
                // this real ROI.
                SaveRealRoiList.Remove(roiSignView.RealRoi);
            }
        }

        /// <summary>
        /// Builds the three mask options Match, EnhanceMatch and Blind, each with a localized label
        /// and resource image paths for the normal, disabled and selected states of the combo box
        /// and of its items.
        /// </summary>
        private void AddSignViewItem()
        {
            ObservableCollection<SignViewItem> signViewItems = new ObservableCollection<SignViewItem>();
            signViewItems.Add(new SignViewItem()
            {
                Mask = SignViewItem.MaskType.Match,
                DisplayValue = AppLocalizationService.GetLang("Lang_Match"),
                ComboxImgNormal = "/Apps.XmlUI;component/Resources/ic_yes_normal.png",
                ComboxImgDisable = "/Apps.XmlUI;component/Resources/ic_yes_disable.png",
                ComboxImgSelect = "/Apps.XmlUI;component/Resources/ic_yes_select.png",
                ComboxItemImgNormal = "/Apps.XmlUI;component/Resources/ic_yes_small_normal.png",
                ComboxItemImgDisable = "/Apps.XmlUI;component/Resources/ic_yes_small_disable.png",
                ComboxItemImgSelect = "/Apps.XmlUI;component/Resources/ic_yes_small_select.png",
            });

            signViewItems.Add(new SignViewItem()
            {
                Mask = SignViewItem.MaskType.EnhanceMatch,
                DisplayValue = AppLocalizationService.GetLang("Lang_EnhanceMatch"),
                ComboxImgNormal = "/Apps.XmlUI;component/Resources/ic_matching_normal.png",
                ComboxImgDisable = "/Apps.XmlUI;component/Resources/ic_matching_disable.png",
                ComboxImgSelect = "/Apps.XmlUI;component/Resources/ic_matching_select.png",
                ComboxItemImgNormal = "/Apps.XmlUI;component/Resources/ic_matching_small_normal.png",
                ComboxItemImgDisable = "/Apps.XmlUI;component/Resources/ic_matching_small_disable.png",
                ComboxItemImgSelect = "/Apps.XmlUI;component/Resources/ic_matching_small_select.png",
            });

            signViewItems.Add(new SignViewItem()
            {
                Mask = SignViewItem.MaskType.Blind,
                DisplayValue = AppLocalizationService.GetLang("Lang_Blind"),
                ComboxImgNormal = "/Apps.XmlUI;component/Resources/ic_shield_normal.png",
                ComboxImgDisable = "/Apps.XmlUI;component/Resources/ic_shield_disable.png",
                ComboxImgSelect = "/Apps.XmlUI;component/Resources/ic_shield_select.png",
                ComboxItemImgNormal = "/Apps.XmlUI;component/Resources/ic_shield_small_normal.png",
                ComboxItemImgDisable = "/Apps.XmlUI;component/Resources/ic_shield_small_disable.png",
                ComboxItemImgSelect = "/Apps.XmlUI;component/Resources/ic_shield_small_select.png",
            });

            // Ordered by the numeric MaskType value, so the list follows the enum order rather
            // than the order the items were added above.
            SignList = new ObservableCollection<SignViewItem>(signViewItems.OrderBy(s => s.Mask).ToArray());
        }

        /// <summary>
        /// A subscriber maps a display ROI to its real ROI. With no subscriber, the ?.Invoke calls
        /// here yield null. With several subscribers, a multicast Func returns only the last
        /// handler's result.
        /// </summary>
        public event Func<IROI, IROI> UpdateRealRoiEvent;
        /// <summary>
        /// Hooks the display ROI so each of its data changes raises UpdateRealRoiEvent, then stores
        /// the pair. The command's lambda discards the handler's returned ROI, so the stored
        /// RealRoi is not replaced here.
        /// </summary>
        public void AddRoiSignView(IROI displayRoi, IROI realRoi)
        {
            displayRoi.DataChangedCommand = new DelegateCommand<IROI>((roi) => 
            {
                UpdateRealRoiEvent?.Invoke(roi);
            });
            CreteModelRois.Add(new RoiSignView()
            {
                DispalyRoi = displayRoi,
                RealRoi = realRoi,
            });
        }

        /// <summary>
        /// Returns whatever the chosen route returns. On false, imageData is null.
        /// </summary>
        public bool GetcurImage(out ImageData imageData)
        {
            if (IsUse3DImageData)
            {
                return GetCurImageBy3DImage(out imageData);
            }
            else
            {
                return GetCurImageBy2DImage(out imageData);
            }
        }
        //get cur image from module
        public bool GetCurImageBy3DImage(out ImageData imageData)
        {
            // Set first so every early false return leaves the out value null.
            imageData = null;

            // The third test fails when the module exists but is not a VmModule, which the
            // range-image call below needs.
            if (OwnerModule == null || OwnerModuleParam == null || (OwnerModule as VmModule) == null)
            {
                return false;
            }

            // A cached 3D image short-circuits the module query, so the module is read again only
            // after CurrentImage3D is reset to null.
            if (CurrentImage3D != null)
            {
                imageData = FeaturepatMatch3DDialogDataBaseEx.Image3DToImage2D(this, CurrentImage3D);
                return true;
            }

            IVmRangeImageData rangeData = null;

            try
            {
                // The module output is looked up by the enum member's name. Only this call is
                // inside the try, so its exceptions become a logged false return.
                rangeData =  (OwnerModule as VmModule).GetVmIORangeImageValue(ImageSource3DModuleType.SourceImage.ToString());
            }
            catch (Exception ex)
            {                
                LogHelper.Error($"Get RangeImageData From Module Err:{ex.Message}");
                return false;
            }

            if (rangeData == null)
            {
                LogHelper.Error($"Get RangeImageData From Module Fail, Data Empty.");
                return false;
            }

            // The creator is dynamic, so its members bind at run time. Any binding or creation
            // error from here to the end of the method is not caught and reaches the caller.
            dynamic pat3DcreateCSharp = FeaturepatMatch3DDialogDataBaseEx.GetPatCreateCSharp(this);
            // Copies RangeDataLenth bytes from the native pointer into a managed array. The
            // intensity image is copied the same way below.
            var rangeDataBytes = ExternalCallHelper.IntPtr2Bytes(rangeData.RangeData, rangeData.RangeDataLenth);
            // Without an intensity image the method fails, although the range bytes have already
            // been copied.
            if(rangeData.IntensityImageData == null)
            {
                return false;
            }
            var iImageDataBytes = ExternalCallHelper.IntPtr2Bytes(rangeData.IntensityImageData.Data, rangeData.IntensityImageData.DataLenth);
            // Builds the 3D image from the three offsets, the three scales, the range width and
            // height, and both byte arrays. It is cached before conversion so later calls reuse it
            // at the cache check above.
            var image3D = pat3DcreateCSharp.Create3DImage(rangeData.Xoffset, rangeData.Yoffset, rangeData.Zoffset, rangeData.Xscale, rangeData.Yscale, rangeData.Zscale, rangeData.RangeWidth, rangeData.RangeHeight, rangeDataBytes, iImageDataBytes);
            CurrentImage3D = image3D;
            imageData = FeaturepatMatch3DDialogDataBaseEx.Image3DToImage2D(this, image3D);
            return true;
        }

        //get cur image from module
        public bool GetCurImageBy2DImage(out ImageData imageData)
        {
            imageData = null;

            if (OwnerModule == null || OwnerModuleParam == null || (OwnerModule as VmModule) == null)
            {
                return false;
            }

            // Same caching as the 3D route: once CurImageData is set, the module's display data is
            // not read again.
            if (this.CurImageData != null)
            {
                imageData = this.CurImageData;
                return true;
            }

            try
            {
                // Puts the display XML beside the module's parameter file. For example, XmlPath
                // "dir\\Param.xml" with ModuleTypeName "Match" gives "dir\\MatchDisplay.xml".
                string displayXmlPath = string.Format("{0}\\{1}Display.xml", Path.GetDirectoryName(OwnerModuleParam.XmlPath), OwnerModule.ModuleTypeName);
                ParamRoot root = new ParamRoot(displayXmlPath);
                root.Owner = OwnerModule;
                if (root != null)
                {
                    var displayList = root.GetDisplayList();
                    // Keeps objects whose TypeA is "image" or whose Type is "pixelinfoimage". The
                    // ?. comparisons drop null entries, because null never equals either string.
                    var tmpImageObjectList = displayList.Cast<Apps.XmlParser.Object>().Where(d => d?.TypeA == "image" || d?.Type == "pixelinfoimage");
                    // The loop body always returns, so only the first matching object is ever
                    // used.
                    foreach (var tmpImageObject in tmpImageObjectList)
                    {
                        var tmpImageData = (ImageData)tmpImageObject.GetValue();
                        if (tmpImageData != null)
                        {
                            // When no buffer is attached, the pixels are loaded from MemoryAddress
                            // with the stored size and format. If that still yields no buffer, the
                            // object is treated as null, and null is then cached and returned with
                            // a true result.
                            if (tmpImageData.ImageBuffer == null)
                            {
                                tmpImageData.ImageBuffer = Byte2ImageSource.GetImageBufferByFileName(tmpImageData.MemoryAddress, tmpImageData.Width, tmpImageData.Height, tmpImageData.PixelFormat);
                                tmpImageData = tmpImageData.ImageBuffer == null ? null : tmpImageData;
                            }
                        }
                        // Only Gray8 is accepted. Other formats throw a localized message, which
                        // the catch logs and turns into false, leaving CurImageData as it was.
                        if (tmpImageData != null && tmpImageData.PixelFormat != PixelFormats.Gray8)
                        {
                            throw new Exception(AppLocalizationService.GetLang("Lang_UnsupportFormatWarning"));
                        }

                        this.CurImageData = imageData = tmpImageData;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"Get ImageData From Module Err:{ex.Message}");
                return false;
            }
            // Reached when no display object matches, so the result is true while imageData is
            // still null. Callers need to check imageData as well as the flag.
            return true;
        }

        /// <summary>
        /// Gives no success flag, so callers tell failure only by a null imageData or an ImageData
        /// without a buffer.
        /// </summary>
        public void GetCurImageByImagePath(string imagePath, out ImageData imageData)
        {
            if (IsUse3DImageData)
            {
                GetCurImageByImage3DPath(imagePath, out imageData);
            }
            else
            {
                GetCurImageByImage2DPath(imagePath, out imageData);
            }
        }


        public void GetCurImageByImage3DPath(string imagePath, out ImageData imageData)
        {
            dynamic pat3DcreateCSharp = FeaturepatMatch3DDialogDataBaseEx.GetPatCreateCSharp(this);

            //direct get and set not use xml
            var image3D = pat3DcreateCSharp.Create3DImage(imagePath);

            // Looks only at the first data channel of the intensity image. An empty byte array
            // returns null and keeps any previous CurrentImage3D.
            var tempImage3D = image3D.IntensityImage.GetImageData().stDataChannel[0].arrDataBytes;
            if (tempImage3D.Length == 0)
            {
                imageData = null;
                return;
            }

            CurrentImage3D = image3D;
            imageData = FeaturepatMatch3DDialogDataBaseEx.Image3DToImage2D(this, image3D);
        }

        public void GetCurImageByImage2DPath(string imagePath, out ImageData imageData)
        {
            // A new ImageData is always handed back, even when loading fails. CurImageData is
            // updated only when ImageBuffer comes back non-null.
            imageData = new ImageData();
            imageData.PixelFormat = PixelFormats.Gray8;
            // Width, Height and ImageBuffer are passed by ref and filled by the loader.
            // PixelFormat is set to Gray8 beforehand to match the mono8 load.
            ImageProcessManager.GetMono8ImageData(imagePath, ref imageData.Width, ref imageData.Height, ref imageData.ImageBuffer);
            if (imageData.ImageBuffer != null)
            {
                this.CurImageData = imageData;
            }
        }

        #endregion
        #region default
        /// <summary>
        /// The setter notifies and calls DoItemsDataChanged only when a different collection
        /// instance is assigned. Adding to or removing from the current collection triggers
        /// neither.
        /// </summary>
        public ObservableCollection<object> _ItemsData = new ObservableCollection<object>();
        public ObservableCollection<object> ItemsData
        {
            get
            {
                return _ItemsData;
            }
            set
            {
                if (_ItemsData != value)
                {
                    _ItemsData = value;
                    NotifyPropertyChanged("ItemsData");
                    this.DoItemsDataChanged();
                }
            }
        }

        /// <summary>
        /// Serialized pattern points, stored in UserData as UTF-8 under "PatternPoints". On import
        /// it is either taken as is or rebuilt from "x,y;" pairs.
        /// </summary>
        public string PatternPointsString { get; set; }
        public string ModelFilter { get; set; }

        public string RoiPrefixName { get; set; }
        public int RoiMaxCount { get; set; }
        public IVmModule OwnerModule { get; set; }
        public IParamsConfig OwnerModuleParam { get; set; }

        /// <summary>
        /// Dynamic 3D image shared by both image getters as a cache. It is stored as bytes through
        /// the creator's Convert3DImage2Bytes on save and export.
        /// </summary>
        public dynamic CurrentImage3D { get; set; }

        public ImageData CurrentProfileImage { get; set; }
        public ImageSource ThumbnailImage { get; set; }

        /// <summary>
        /// Opaque pattern data carried into the exported model and restored from it on import.
        /// </summary>
        public byte[] SavePatternDataBytes { get; set; }
        public List<MVBPATMATCH_EDGEPOINT_OUT> MvbMacthPointsData { get; set; }

        public bool IsPofileImage = true;
        /// <summary>
        /// Defaults to true, so GetcurImage and GetCurImageByImagePath take the 3D route unless
        /// this is turned off.
        /// </summary>
        public bool IsUse3DImageData { get; set; } = true;

        public int _profileImageStartRow = 1;
        /// <summary>
        /// Starts at 1. It is exported as the model's RowNum and restored from it on import.
        /// </summary>
        public int ProfileImageStartRow
        {
            get { return _profileImageStartRow; }
            set { this.SetProperty(ref _profileImageStartRow, value, "ProfileImageStartRow"); }
        }


        public int _profileImageMaxRow = 1;
        /// <summary>
        /// Starts at 1; nothing in this class changes it.
        /// </summary>
        public int ProfileImageMaxRow
        {
            get { return _profileImageMaxRow; }
            set { this.SetProperty(ref _profileImageMaxRow, value, "ProfileImageMaxRow"); }
        }

        private ObservableCollection<IROI> _roiList;
        public ObservableCollection<IROI> RoiList
        {
            get { return _roiList; }
            set { this.SetProperty(ref _roiList, value, "RoiList"); }
        }
        #region note
        public ObservableCollection<object> _oshapeList;    //for ui
        public ObservableCollection<object> OShapeList    //for ui
        {
            get { return _oshapeList; }
            set { this.SetProperty(ref _oshapeList, value, "OShapeList"); }
        }
        public ObservableCollection<IROI> _realRoiList;    //for ui
        /// <summary>
        /// Not created by the constructor, so it stays null until assigned.
        /// </summary>
        public ObservableCollection<IROI> RealRoiList    //for ui
        {
            get { return _realRoiList; }
            set { this.SetProperty(ref _realRoiList, value, "RealRoiList"); }
        }
        /// <summary>
        /// Real ROIs carried into exports. Deleting a sign removes its entry, Clear empties the
        /// list, and import replaces it with the imported list instance.
        /// </summary>
        public List<object> SaveRealRoiList;
        public ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT> _pointsData;
        /// <summary>
        /// Edge points that ExportModelData turns into the pattern point string. The constructor
        /// does not create it, so exporting while it is null throws, and the export returns false.
        /// </summary>
        public ObservableCollection<MVBPATMATCH_EDGEPOINT_OUT> ProfilePointsData        //for caculate
        {
            get { return _pointsData; }
            set { this.SetProperty(ref _pointsData, value, "ProfilePointsData"); }
        }

        /// <summary>
        /// Reset by Clear; nothing else in this class sets it.
        /// </summary>
        public bool IsCreateModel = false;

        /// <summary>
        /// Creates the collections that the delete command, Clear and AddRoiSignView use.
        /// CreteModelROIPaths, RealRoiList and ProfilePointsData are left null.
        /// </summary>
        public FeaturepatMatch3DDialogDataBase()
        {
            ProfileImageStartRow = 1;
            RoiMaxCount = 10;
            RoiList = new ObservableCollection<IROI>();
            OShapeList = new ObservableCollection<object>();
            CreteModelRois = new ObservableCollection<RoiSignView>();
            DeleteSignCommand = new DelegateCommand<object>(ExecuteDeleteSignCommand);
            SaveRealRoiList = new List<object>();
            AddSignViewItem();
        }

        /// <summary>
        /// Appends the ROI, which may be null, to CreteModelROIPaths and returns true. The Where
        /// call throws if the list has not yet been created by CreateModel.
        /// </summary>
        public virtual bool SetCreteModelRoi(IROI roi)
        {
            var arrowRoiPrefixPath = CreteModelROIPaths.Where((r) => r is Apps.Data.RoundedRectROIModel).Cast<IRectangle>();

            CreteModelROIPaths.Add(roi);
            return true;
        }
        #endregion
        /// <summary>
        /// Empties the ROI collections and resets IsCreateModel. The null-conditional calls skip
        /// any collection still unset. Images, pattern points and CreteModelROIPaths are left as
        /// they are.
        /// </summary>
        public virtual  void Clear()
        {
            IsCreateModel = false;
            RoiList?.Clear();
            CreteModelRois?.Clear();
            OShapeList?.Clear();
            SaveRealRoiList?.Clear();
        }

        #region creste model
        /// <summary>
        /// Rebuilds CreteModelROIPaths on each call, adding one entry per CreteModelRois item in
        /// order, each being the mapped real ROI or null.
        /// </summary>
        public virtual bool CreateModel()
        {
            CreteModelROIPaths = new List<object>();
            foreach (var dispalyRoi in CreteModelRois)
            {
                var roi = UpdateRealRoiEvent?.Invoke(dispalyRoi.DispalyRoi); //update realroi
               SetCreteModelRoi(roi);
            }
            return false;
        }
        #endregion
        #region thumbnail image
        /// <summary>
        /// Forwards unchanged to CreateThumbnailImage. ImportModelData calls it with scale 1.0 and
        /// isRealCoordinate true.
        /// </summary>
        public virtual ImageSource GetThumbnailImage(List<MVBPATMATCH_EDGEPOINT_OUT> Points, double scale = 1.0, bool isRealCoordinate = false)
        {
            return this.CreateThumbnailImage(Points, scale, isRealCoordinate);
        }


        #endregion
        #region model
        /// <summary>
        /// Writes the UserData keys in the order PatternPoints, CurrentImage3D (only when an image
        /// exists), ThumbnailImage, and finally Model. Any failure shows an error box, logs the
        /// stack trace and returns false; keys already written keep their new values.
        /// </summary>
        public virtual bool SaveModelData(out string modelDataString)
        {
            modelDataString = null;
            try
            {
                LogHelper.Info("Save Model Data");

                dynamic pat3DcreateCSharp = this.GetPatCreateCSharp();
                // Encoding.UTF8.GetBytes throws on a null string, so PatternPointsString must be
                // set before saving.
                OwnerModule.UserData["PatternPoints"] = System.Text.Encoding.UTF8.GetBytes(PatternPointsString);

                if (CurrentImage3D != null)
                {
                    OwnerModule.UserData["CurrentImage3D"] = pat3DcreateCSharp.Convert3DImage2Bytes(CurrentImage3D);
                }

                var thumbnailImageBitmap = ImageUtil.ImageSourceToBitmap(ThumbnailImage);
                OwnerModule.UserData["ThumbnailImage"] = DorderixUtil.Dorderix.Util.ImageUtil.BitmapToByteArray(thumbnailImageBitmap);

                // The XML of this object, with its header, is written last under "Model".
                // ReadModelData uses that key to decide whether a stored model exists.
                modelDataString = this.ToXmlStringWithHead();
                OwnerModule.UserData["Model"] = System.Text.Encoding.UTF8.GetBytes(modelDataString);
                LogHelper.Info("Save Model Data Succeed");
                return true;
            }
            catch (Exception ex)
            {
                DorderixMessageBox.Show(ex.Message, MessageIcons.Error);
                LogHelper.Error(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// When no string is given, the text comes from UserData["Model"]. If no model text is
        /// found, it returns false and changes nothing. Otherwise it restores pattern points, this
        /// object's XML state, the 3D image and the thumbnail, then calls SendSdkParam. An
        /// exception is logged and yields false, and any values already restored stay set.
        /// </summary>
        public virtual bool ReadModelData(string modelDataString = null)
        {
            try
            {
                LogHelper.Info("Read Model Data");

                if (string.IsNullOrEmpty(modelDataString))
                {
                    var modelData = OwnerModule.UserData["Model"];
                    if (modelData != null && modelData.Count() > 0)
                    {
                        modelDataString = System.Text.Encoding.UTF8.GetString(modelData);
                    }
                }


                if (!string.IsNullOrEmpty(modelDataString))
                {
                    var patternPointData = OwnerModule.UserData["PatternPoints"];
                    // Pattern points are restored only when stored bytes exist; otherwise the
                    // current PatternPointsString is kept.
                    if (patternPointData != null && patternPointData.Count() > 0)
                    {
                        PatternPointsString = System.Text.Encoding.UTF8.GetString(patternPointData);
                    }
                     this.loadXmlByString(modelDataString, false);

                    var currentImageData = OwnerModule.UserData["CurrentImage3D"];
                    // An absent or empty entry keeps the current CurrentImage3D rather than
                    // clearing it.
                    if (currentImageData != null && currentImageData.Count() > 0)
                    {
                        CurrentImage3D = this.BytesToImage3D(currentImageData);
                    }

                    var thumbnailImageDataByte = OwnerModule.UserData["ThumbnailImage"];
                    if (thumbnailImageDataByte != null && thumbnailImageDataByte.Count() > 0)
                    {
                        var image = ImageUtil.ConvertByteArrayToBitmap(thumbnailImageDataByte);
                        // If the bytes do not convert to a bitmap, ThumbnailImage is set to null.
                        ThumbnailImage = image == null ? null : ImageUtil.BitmapToImageSource(image);
                    }
                    // Called after all stored state is in place; its result does not affect the
                    // return value.
                    SendSdkParam();
                    LogHelper.Info("Read Model Data Succeed");
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Packs pattern points, the 3D image bytes, the start row, the real ROIs and the pattern
        /// bytes into a FeaturepatMatch3DSdk and saves it to the given file. Any exception is
        /// logged and gives false.
        /// </summary>
        public virtual bool ExportModelData(string fileName)
        {
            try
            {
                LogHelper.Info("Export Model Data");

                var sdk = new FeaturepatMatch3DSdk();
                dynamic pat3DcreateCSharp = this.GetPatCreateCSharp();

                string strResult = "";
                foreach (MVBPATMATCH_EDGEPOINT_OUT point in ProfilePointsData)
                {
                    // Each point becomes "x,y;". For example, points (1.5, 2) and (3, 4) give
                    // "1.5,2;3,4;", which ImportModelData splits back into pairs.
                    strResult += string.Format("{0},{1};", point.x, point.y);
                }

                sdk.PatternPoints = strResult;
                if (CurrentImage3D != null)
                {
                    sdk.CurrentImage3D = pat3DcreateCSharp.Convert3DImage2Bytes(CurrentImage3D);
                }
                FeatureMatch3DModel model = new FeatureMatch3DModel
                {
                    RowNum = ProfileImageStartRow,
                    SaveRealRoiList = SaveRealRoiList.ToList(),
                    PatternDataBytes = SavePatternDataBytes
                };
                sdk.Model = model;
                sdk.Save(fileName);
                // The result is whether the file exists after Save returns.
                return File.Exists(fileName);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Loads the file as XML and acts only when the document's last child is named after the
        /// full FeaturepatMatch3DSdk type. For any other document nothing changes, yet the method
        /// still returns true. Read or parse errors are logged and give false.
        /// </summary>
        public virtual bool ImportModelData(string fileName)
        {
            try
            {
                LogHelper.Info("Read Model Data");
                XmlDocument xmlDoc = new XmlDocument();
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    xmlDoc.Load(fs);
                }
                if (xmlDoc.LastChild.Name == "VM.ModuleControl.Controls.FeatureMatch.FeaturepatMatch3DSdk")
                {
                    var sdk = new FeaturepatMatch3DSdk();
                    sdk.loadXmlByString(xmlDoc.OuterXml, false);

                    // The thumbnail is cleared first and rebuilt only on the point-pair branch
                    // below, so the "xml" branch leaves it null.
                    ThumbnailImage = null;
                    // The 3D image is replaced only when the file holds image bytes; otherwise the
                    // previous CurrentImage3D stays.
                    if (sdk.CurrentImage3D?.Count() > 0)
                    {
                        CurrentImage3D = this.BytesToImage3D(sdk.CurrentImage3D);
                    }
                    // Text containing "xml" is stored as it is; any other text is parsed as the
                    // "x,y;" pairs that ExportModelData writes.
                    if (sdk.PatternPoints.Contains("xml"))
                    {
                        PatternPointsString = sdk.PatternPoints;
                    }
                    else
                    {
                        List<MVBPATMATCH_EDGEPOINT_OUT> points = new List<MVBPATMATCH_EDGEPOINT_OUT>();
                        // "1.5,2;3,4;" splits into "1.5,2", "3,4" and a trailing empty part. The
                        // Length > 1 test skips the empty part and any entry without a comma.
                        // Convert.ToSingle parses with the current culture.
                        string[] array = sdk.PatternPoints.Split(';');
                        foreach (string info in array)
                        {
                            string[] arrayPoint = info.Split(',');
                            if (arrayPoint.Length > 1)
                            {
                                MVBPATMATCH_EDGEPOINT_OUT mVBPATMATCH_EDGEPOINT_OUT = new MVBPATMATCH_EDGEPOINT_OUT { x = Convert.ToSingle(arrayPoint[0]), y = Convert.ToSingle(arrayPoint[1]) };
                                points.Add(mVBPATMATCH_EDGEPOINT_OUT);
                            }
                        }
                        // The parsed points are serialized with XmlUtil3D and stored in
                        // PatternPointsString.
                        PatternPointsString = DorderixUtil.Dorderix.Util.XmlUtil3D.Serialize(points);

                        if (ThumbnailImage == null || true)
                        {
                            // The thumbnail is drawn from the parsed points in real coordinates at
                            // scale 1.0.
                            ThumbnailImage = GetThumbnailImage(points, 1.0, true);
                        }
                    }
                    // Only the saved real ROI list, start row and pattern bytes come from the
                    // model. RoiList and CreteModelRois are not rebuilt from them.
                    SaveRealRoiList = sdk.Model.SaveRealRoiList;
                    ProfileImageStartRow = sdk.Model.RowNum;
                    SavePatternDataBytes = sdk.Model.PatternDataBytes;
                }
                LogHelper.Info("Read Model Data Succeed");
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Only the "Model" key is cleared. The other keys stay, but ReadModelData without an
        /// argument then finds no model and returns false.
        /// </summary>
        public virtual bool ClearModelData()
        {
            try
            {
                OwnerModule.UserData["Model"] = null;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.StackTrace);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// The base version sends nothing and returns false. ReadModelData calls it after restoring
        /// state.
        /// </summary>
        public virtual bool SendSdkParam()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// The cast throws if OwnerModuleParam does not implement IUserStringData. That exception
        /// is not caught here.
        /// </summary>
        public virtual bool ClearSdkParam()
        {
            ((IUserStringData)OwnerModuleParam)["ClearCandidate"] = "";
            return true;
        }

        /// <summary>
        /// The base version returns null, so no copy is produced unless this method is overridden.
        /// </summary>
        public virtual FeaturepatMatch3DDialogDataBase DeepthClone()
        {
            return null;
        }
    }
}
