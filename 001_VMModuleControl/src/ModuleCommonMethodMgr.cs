/*
 * Shared helper singleton for processing modules. It reads parameter items from a tab and category
 * of the parameter config, and loads the current image, or the images of upstream
 * ImageBufferModule modules, from each module's Display XML. It converts between image files,
 * unmanaged grey buffers and ImageData, tests whether a rotated box leaves the image, and packs
 * boxes into shape objects or raw bytes. GetItemSource needs Param to be set first, and that
 * property is shared by every caller of Instance. GetImagePtr writes the same width, height and
 * grey-byte layout that GetMono8ImageData reads, and GetRoiBuffer and GetOneRoiBuffer both build
 * their box through GetRectRoi.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Apps.XmlParser;
using Apps.XmlParser.ParamTab;
using Apps.Data;
using Apps.PcUI.View;
using System.Windows;
using System.Runtime.InteropServices;
using VMControls.BaseInterface;
using DorderixPcUI.ImageView;
using System.Windows.Media.Imaging;
using VM.Utility;
using System.Windows.Media;
using VM.Controls;
using VM.Model;
using System.Windows.Controls;


namespace VM.ModuleControl
{
    public class ModuleCommonMethodMgr
    {
        /// <summary>
        /// Created once by the static constructor, and the private constructor blocks further
        /// instances, so Param is one setting shared by all users of Instance.
        /// </summary>
        private static readonly ModuleCommonMethodMgr instance = null;

        public static ModuleCommonMethodMgr Instance { get { return instance; } }

        static ModuleCommonMethodMgr()
        {
            instance = new ModuleCommonMethodMgr();
        }

        private ModuleCommonMethodMgr()
        { }

        /// <summary>
        /// One converter shared by all callers through ImageTool.
        /// </summary>
        private static DorderixPcUI.ImageView.Byte2ImageSource _imageTool = new Byte2ImageSource();
        public IParamsConfig Param { get; set; }

        public static DorderixPcUI.ImageView.Byte2ImageSource ImageTool { get { return _imageTool; } }

        /// <summary>
        /// Returns the items of the category named categoryname inside the tab whose NameA equals
        /// tabname, after calling GetParamUnit on every NameValueItem in it. Returns null when
        /// Param is unset or either name has no match. If names repeat, the first match wins.
        /// </summary>
        public IEnumerable GetItemSource(string tabname, string categoryname)
        {
            if (Param == null) return null;

            AlgorithmTabRoot root = new AlgorithmTabRoot(Param);
            Tab tab = root.Tabs.OfType<Tab>().FirstOrDefault(p => p.NameA == tabname);
            if (tab != null)
            {
                Category cate = tab.Categorys.OfType<Category>().FirstOrDefault(p => p.Name == categoryname);
                if (cate != null)
                {

                    foreach (var item in cate.ItemsA.OfType<NameValueItem>())
                    {
                        item.GetParamUnit();
                    }
                    return cate.ItemsA;
                       
                }
            }
            return null;
        }

        public Apps.Data.ImageData GetCurImage(VMControls.Interface.IVmModule module)
        {
            if (module == null) return null;
            // The display description sits beside the module's parameter XML and is named after
            // the module type, e.g. a module of type Blob whose XmlPath is cfg\m.xml reads
            // cfg\BlobDisplay.xml.
            string path = Path.GetDirectoryName(module.Params.XmlPath) + string.Format("\\{0}Display.xml", module.ModuleTypeName);

            ParamRoot root = new ParamRoot(path);
            root.Owner = module;
            IList<object> displaylist = root.GetDisplayList();
            ImageData ImageDataData = null;
            // Only the first item of type image or pixelinfoimage is used, and the loop breaks
            // after it whether or not an image was obtained.
            foreach (Apps.XmlParser.Object item in displaylist)
            {
                if (item.TypeA == "image" || item.TypeA == "pixelinfoimage")
                {
                    ImageDataData = (ImageData)item.GetValue(UInt32.MaxValue, -1, null);
                    if (ImageDataData != null)
                    {
                        // When the item carries no pixel bytes, they are loaded from MemoryAddress
                        // with the stored size and format. If that also yields nothing, the method
                        // returns null rather than an image without a buffer.
                        if (ImageDataData.ImageBuffer == null)
                        {
                            ImageDataData.ImageBuffer = Byte2ImageSource.GetImageBufferByFileName(ImageDataData.MemoryAddress, ImageDataData.Width, ImageDataData.Height, ImageDataData.PixelFormat);
                            if (ImageDataData.ImageBuffer == null)
                            {
                                ImageDataData = null;
                            }
                        }
                    }
                    break;
                }
            }
            return ImageDataData;
        }


        /// <summary>
        /// Reads a block laid out as a 4-byte width, a 4-byte height and then width*height grey
        /// bytes, which is the layout GetImagePtr writes. E.g. 640 x 480 gives 307200 bytes copied
        /// from offset 8 into a new Gray8 ImageData. A product of zero or less returns null, and so
        /// does any exception while reading.
        /// </summary>
        public Apps.Data.ImageData GetMono8ImageData(IntPtr dataPtr)
        {
            if (dataPtr == IntPtr.Zero) return null;

            Apps.Data.ImageData imageData = null;
            try
            {
                unsafe
                {
                    byte* ptrOuter = (byte*)dataPtr.ToPointer();
                    int Ptroffset = 0;

                    int width = *((int*)(ptrOuter + Ptroffset));
                    Ptroffset += 4;

                    int height = *((int*)(ptrOuter + Ptroffset));
                    Ptroffset += 4;

                    int lenImage = width * height;
                    if (lenImage > 0)
                    {
                        imageData = new ImageData();
                        imageData.ImageBuffer = new byte[lenImage];
                        // The bytes are copied into a managed array, so the caller still owns the
                        // unmanaged block afterwards.
                        Marshal.Copy(dataPtr + Ptroffset, imageData.ImageBuffer, 0, lenImage);

                        imageData.Height = height;
                        imageData.Width = width;
                        imageData.PixelFormat = PixelFormats.Gray8;
                    }

                }
            }
            catch { return null; }
            return imageData;
        }

        /// <summary>
        /// 获取参数项
        /// </summary>
        /// <param name="itemsSource"></param>
        /// <param name="paramname"></param>
        /// <returns></returns>
        public NameValueItem GetParamItem(IEnumerable itemsSource, string paramname)
        {
            // Finds the first NameValueItem whose Name equals paramname, typically in a list
            // returned by GetItemSource. Returns null for a null list or no match.
            if (itemsSource == null) return null;

            return itemsSource.OfType<NameValueItem>().FirstOrDefault(p => p.Name == paramname);
        }

        /// <summary>
        /// 获取前置图像缓存模块的图像列表
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        public List<ImageData> GetCacheImageList(VMControls.Interface.IVmModule module)
        {
            // Collects images from every ImageBufferModule among the module's FrontModules,
            // reading each one's Display XML the same way GetCurImage does. Returns null only for
            // a null module; otherwise a list, empty when no image is found.
            if (module == null) return null;
            List<ImageData> imageData = new List<ImageData>();
            //先找图像源缓存模块
            foreach (var itemBack in module.FrontModules)
            {
                VMControls.Interface.IVmModule backmodule;
                if ((backmodule = itemBack as VMControls.Interface.IVmModule) != null)
                {
                    if (backmodule.ModuleTypeName == "ImageBufferModule")
                    {
                        string path = Path.GetDirectoryName(backmodule.Params.XmlPath) + string.Format("\\{0}Display.xml", backmodule.ModuleTypeName);

                        ParamRoot root = new ParamRoot(path);
                        root.Owner = backmodule;
                        if (root != null)
                        {
                            IList<object> displaylist = root.GetDisplayList();
                            ImageData ImageDataData = null;
                            foreach (Apps.XmlParser.Object item in displaylist)
                            {
                                // Every image item except the one named InImage is taken, so one
                                // buffer module may add several images. Items whose pixels cannot
                                // be loaded are skipped.
                                if (item.TypeA == "image" && item.Name != "InImage")
                                {
                                    ImageDataData = (ImageData)item.GetValue(UInt32.MaxValue, -1, null);
                                    if (ImageDataData != null)
                                    {
                                        if (ImageDataData.ImageBuffer == null)
                                        {
                                            ImageDataData.ImageBuffer = Byte2ImageSource.GetImageBufferByFileName(ImageDataData.MemoryAddress, ImageDataData.Width, ImageDataData.Height, ImageDataData.PixelFormat);
                                            if (ImageDataData.ImageBuffer == null)
                                            {
                                                ImageDataData = null;
                                            }
                                        }
                                    }
                                    if (ImageDataData != null)
                                    {
                                        imageData.Add(ImageDataData);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return imageData;

        }

        /// <summary>
        /// Loads the file through CreateThumbnail and writes an unmanaged block holding the width,
        /// the height and then one byte per pixel. len receives the block size, e.g. 8 + 640*480 =
        /// 307208. An empty path or a failed load returns IntPtr.Zero with len 0. The block comes
        /// from AllocHGlobal and is never freed here, so the caller must release it with
        /// Marshal.FreeHGlobal.
        /// </summary>
        public IntPtr GetImagePtr(string path, out int len)
        {
            len = 0;
            if (!string.IsNullOrEmpty(path))
            {
                BitmapImage image = Apps.Data.ImageData.CreateThumbnail(path, 0, 0);
                if (image == null)
                {
                    return IntPtr.Zero;
                }
                if (image.PixelWidth > 0)
                {
                    WriteableBitmap writeableBitmap = new WriteableBitmap(image);
                    int Offset = 8;
                    len = Offset + (writeableBitmap.PixelWidth * writeableBitmap.PixelHeight);
                    IntPtr ptr = Marshal.AllocHGlobal(len);

                    unsafe
                    {

                        byte* ptrSrc = (byte*)writeableBitmap.BackBuffer.ToPointer();

                        // Rows are addressed by the stride because the back buffer can pad each
                        // row beyond width times bytes per pixel.
                        int num = writeableBitmap.BackBufferStride;
                        int num2 = writeableBitmap.Format.BitsPerPixel / 8;

                        void* ptrOuter = ptr.ToPointer();
                        (*(int*)ptrOuter) = writeableBitmap.PixelWidth;
                        *(int*)(((byte*)ptrOuter) + 4) = writeableBitmap.PixelHeight;

                        byte* ptrDst = ((byte*)ptrOuter) + Offset;
                        int height = writeableBitmap.PixelHeight;
                        int width = writeableBitmap.PixelWidth;
                        for (int i = 0; i < height; i++)
                        {
                            byte* ptr3 = ptrSrc + (i * num);
                            {
                                // Only the first byte of each source pixel is kept, so multi-byte
                                // formats are reduced to one channel.
                                for (int j = 0; j < width; j++)
                                {
                                    *ptrDst = ptr3[j * num2];
                                    ptrDst++;
                                }
                            }
                        }
                    }
                    return ptr;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Reports whether any point that UIHelper.RectToPoints returns for the rotated bounds,
        /// rounded to whole pixels, lies outside 0..Width-1 by 0..Height-1. E.g. for a
        /// 100-pixel-wide image, X 99.4 rounds to 99 and passes, while 99.6 rounds to 100 and
        /// counts as overstepping. A null image returns false.
        /// </summary>
        public bool IsOverstep(ImageData image, MVBI_BOX_F box)
        {
            if(image == null)
            {
                return false;
            }

            //图像是否超范围
            Rect imageRect = new Rect(0, 0, image.Width - 1, image.Height - 1);
            bool isOverstep = false;
            DorderixCoverRoiParameter rectRoi = new DorderixCoverRoiParameter()
            {
                Width = box.width,
                Height = box.height,
                Angle = box.angle,
                CenterX = box.center_x,
                CenterY = box.center_y,
                ForceShowSelected = true,
            };
            Rect roiRect = new Rect(rectRoi.OriginPoint.X, rectRoi.OriginPoint.Y, rectRoi.Width, rectRoi.Height);
            Matrix mat = new Matrix();
            // Matrix.RotateAt takes degrees and turns about the box centre. Rect.Transform then
            // replaces roiRect with the axis-aligned bounds of the rotated rectangle.
            mat.RotateAt(rectRoi.Angle, rectRoi.CenterX, rectRoi.CenterY);
            roiRect.Transform(mat);
            Point[] ptsRoi = UIHelper.RectToPoints(roiRect);

            foreach (Point pnt in ptsRoi)
            {
                if (Math.Round(pnt.X) < imageRect.Left)
                {
                    isOverstep = true;
                    break;
                }
                else if (Math.Round(pnt.X) > imageRect.Right)
                {
                    isOverstep = true;
                    break;
                }
                else if (Math.Round(pnt.Y) < imageRect.Top)
                {
                    isOverstep = true;
                    break;
                }
                else if (Math.Round(pnt.Y) > imageRect.Bottom)
                {
                    isOverstep = true;
                    break;
                }
            }
            return isOverstep;
        }

        //rect->shape
        public Apps.Data.ShapeDefine.Rect RoiToRect(DorderixCoverRoiParameter rectRoi, string nColor)
        {
            // Copies size, centre and angle into a shape, narrowing each double to float, and tags
            // it with the given colour string. A null roi gives null.
            if (rectRoi == null) return null;

            Apps.Data.ShapeDefine.Rect mshape1 = new Apps.Data.ShapeDefine.Rect();
            mshape1.WidthA = (float)rectRoi.Width;
            mshape1.HeightA = (float)rectRoi.Height;
            mshape1.CenterXA = (float)rectRoi.CenterX;
            mshape1.CenterYA = (float)rectRoi.CenterY;
            mshape1.AngleA = (float)rectRoi.Angle;
            mshape1.ColorA = nColor;
            return mshape1;
        }

        //box->rectshape
        public Apps.Data.ShapeDefine.Rect BoxToRect(MVBI_BOX_F box,string nColor)
        {
            // Same mapping for a box whose fields are already float; a struct argument needs no
            // null check.
            Apps.Data.ShapeDefine.Rect mshape2 = new Apps.Data.ShapeDefine.Rect();
            mshape2.WidthA = box.width;
            mshape2.HeightA = box.height;
            mshape2.CenterXA = box.center_x;
            mshape2.CenterYA = box.center_y;
            mshape2.AngleA = box.angle;
            mshape2.ColorA = nColor;
            return mshape2;
        }

        /// <summary>
        /// 生成指定位数序列，数字和字母
        /// </summary>
        /// <param name="num">需要生成的序列位数</param>
        /// <returns></returns>
        public string GenerateUniqueText(int num=8)
        {
            // Each character is picked by adding two bytes of a new GUID and taking the sum modulo
            // 36 as an index into prime, e.g. bytes 10 and 30 give 40 % 36 = 4, which selects '4'.
            // Byte i pairs with byte num + i, both wrapping within the 16 GUID bytes, so the
            // default of 8 uses all 16 GUID bytes.
            string uniqueText = string.Empty;
            string prime = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            char[] uniqueidchars = new char[num];
            Guid g = Guid.NewGuid();
            byte[] id = g.ToByteArray();
            for (int i= 0; i< num; i++)
            {
                uniqueidchars[i] = prime[(id[i % id.Length] + id[(num + i) % id.Length]) % prime.Length];
            }
            foreach (char c in uniqueidchars)
            {
                uniqueText += c.ToString();
            }
            return uniqueText;
        }

        /// <summary>
        /// Returns a 4-byte integer 1 followed by the RECT_ROI_SIZE bytes of the marshalled box, so
        /// the array is 4 + RECT_ROI_SIZE long. GetOneRoiBuffer returns the same box bytes without
        /// that prefix. A null roi packs a box covering the whole image.
        /// </summary>
        public byte[] GetRoiBuffer(DorderixCoverRoiParameter roi, float imageWidth = 0, float imageHeight = 0)
        {
            MVBI_BOX_F box = GetRectRoi(roi, imageWidth, imageHeight);
            byte[] reslutbuffer = new byte[ModuleDefine.RECT_ROI_SIZE];
            IntPtr ptr = Marshal.AllocHGlobal(ModuleDefine.RECT_ROI_SIZE);
            try
            {
                List<byte> msgbytes = new List<byte>();
                msgbytes.AddRange(BitConverter.GetBytes(1));
                Marshal.StructureToPtr(box, ptr, false);
                Marshal.Copy(ptr, reslutbuffer, 0, ModuleDefine.RECT_ROI_SIZE);
                msgbytes.AddRange(reslutbuffer);
                return msgbytes.ToArray();
            }
            catch (Exception e)
            {
                // Any marshalling failure is rethrown with the method name in the message; the
                // original exception type is not kept.
                throw new Exception("Error in GetRoiBuffer! " + e.Message);
            }
            finally
            {
                // Runs on success and on error, so the temporary unmanaged copy is always
                // released.
                Marshal.FreeHGlobal(ptr);
            }
        }

        public byte[] GetOneRoiBuffer(DorderixCoverRoiParameter roi, float imageWidth = 0, float imageHeight = 0)
        {
            MVBI_BOX_F box = GetRectRoi(roi, imageWidth, imageHeight);
            byte[] reslutbuffer = new byte[ModuleDefine.RECT_ROI_SIZE];
            IntPtr ptr = Marshal.AllocHGlobal(ModuleDefine.RECT_ROI_SIZE);
            try
            {
                Marshal.StructureToPtr(box, ptr, false);
                Marshal.Copy(ptr, reslutbuffer, 0, ModuleDefine.RECT_ROI_SIZE);
                return reslutbuffer;
            }
            catch (Exception e)
            {
                throw new Exception("Error in GetOneRoiBuffer! " + e.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }
        /// <summary>
        /// With a null roi the box covers the full image: for 640 x 480 the centre is (320, 240),
        /// the size is 640 x 480 and the angle is 0. With the default sizes of 0, every field is 0.
        /// </summary>
        private MVBI_BOX_F GetRectRoi(DorderixCoverRoiParameter roi, float imageWidth, float imageHeight)
        {
            float x = 0;
            float y = 0;
            float width = 0;
            float height = 0;
            float angle = 0;
            if (roi != null)
            {
                x = (float)roi.CenterX;
                y = (float)roi.CenterY;
                width = (float)roi.Width;
                height = (float)roi.Height;
                angle = (float)roi.Angle;
            }
            else
            {
                x = imageWidth/2;
                y = imageHeight/2;
                width = imageWidth;
                height = imageHeight;
                angle = 0;
            }

            MVBI_BOX_F box = new MVBI_BOX_F()
            {
                angle = angle,
                center_x = x,
                center_y = y,
                height = height,
                width = width,
            };
            return box;
        }

    }
}
