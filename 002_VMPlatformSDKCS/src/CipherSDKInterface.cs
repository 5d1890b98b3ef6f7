/*
 * Wraps image buffers, classifier result names, module parameters and module inputs so they can be
 * handed to the platform SDK. ParamItem reads and writes one named parameter of a module through
 * ServerSDKAPI, using the shared CVmObjectBase.mhandle and the module's ID, and throws VmException
 * on any non-success code; its typed getters and setters all convert through the string Value
 * property. InputItem first checks that its declared InputType and the count of its Names fit the
 * value being set. It then splits a structured value into one array per field and pushes each
 * array to its CModuleParamBase under the matching name, in a fixed order. Image inputs travel as
 * an InputImageData whose ImageName carries the names under which data, width, height and pixel
 * format are delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using VM.PlatformSDKCS;
using DorderixExternalCall.Common;

namespace VM.PlatformSDKCS
{
    #region 图像结构封装定义
    /// <summary>
    /// 图像的属性名定义
    /// </summary>
    public class ImageName
    {
        /// <summary>
        /// When marshaled, each name is laid out as an inline buffer of 128 characters, so a longer
        /// name is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DataName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string WidthName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string HeightName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string PixelFormatName;

        /// <summary>
        /// These defaults apply only when no other ImageName is supplied; SetInputImageValue
        /// replaces all four with the item's own Names.
        /// </summary>
        public ImageName()
        {
            DataName = "InImage";
            WidthName = "InImageWidth";
            HeightName = "InImageHeight";
            PixelFormatName = "InImagePixelFormat";
        }
    }

    /// <summary>
    /// 输入图像数据
    /// </summary>
    public class InputImageData
    {
        /// <summary>
        /// Only the pointer is held here; the bytes it points to are neither copied nor freed by
        /// this class.
        /// </summary>
        public IntPtr Data;
        public UInt32 DataLen;
        public int Width;
        public int Height;
        public ImagePixelFormat Pixelformat;
        public ImageName Names;

        /// <summary>
        /// Empty image with a null pixel format and default names, to be filled field by field as
        /// SetInputImageValue does.
        /// </summary>
        public InputImageData()
        {
            Data = IntPtr.Zero;
            DataLen = 0;
            Width = 0;
            Height = 0;
            Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_NULL;
            Names = new ImageName();
        }

        /// <summary>
        /// Same as the next constructor, but with the default input names.
        /// </summary>
        public InputImageData(ImageBaseData imageData)
        {
            InitImageData(imageData);
            Names = new ImageName();
        }

        public InputImageData(ImageBaseData imageData, ImageName imageName)
        {
            InitImageData(imageData);
            Names = imageName;
        }

        /// <summary>
        /// Copies the pointer, length and size and maps the pixel format. Only RGB24_C3 and
        /// RGB24_P3 have their own mapping; every other value, including an unknown one, ends up as
        /// MONO8.
        /// </summary>
        private void InitImageData(ImageBaseData imageData)
        {
            Data = imageData.ImageDataPtr;
            DataLen = imageData.DataLen;
            Width = imageData.Width;
            Height = imageData.Height;
            Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_MONO8;
            if ((int)VMPixelFormat.VM_PIXEL_RGB24_C3 == imageData.Pixelformat)
            {
                Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24;
            }
            else if ((int)VMPixelFormat.VM_PIXEL_RGB24_P3 == imageData.Pixelformat)
            {
                Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24_P3;
            }
        }
    }

    /// <summary>
    /// 分类器分类结果
    /// </summary>
    public class ClassInfoName
    {
        /// <summary>
        /// Same fixed 128-character inline layout as the image name fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ClassName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string GrayValueName;

        /// <summary>
        /// Default names under which class name and gray value are exchanged.
        /// </summary>
        public ClassInfoName()
        {
            ClassName = "ClassName";
            GrayValueName = "GrayValue";
        }
    }

    /// <summary>
    /// 分类器分类结果
    /// </summary>
    public class ClassInfo
    {
        public string Name;
        public int GrayValue;
        /// <summary>
        /// Empty name and zero gray value until a result is filled in.
        /// </summary>
        public ClassInfo()
        {
            Name = "";
            GrayValue = 0;
        }
    }

    /// <summary>
    /// Holds the four image names and the two class-info names together, with the same defaults as
    /// ImageName and ClassInfoName.
    /// </summary>
    public class PixelImageName
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DataName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string WidthName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string HeightName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string PixelFormatName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ClassName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string GrayValueName;
        public PixelImageName()
        {
            DataName = "InImage";
            WidthName = "InImageWidth";
            HeightName = "InImageHeight";
            PixelFormatName = "InImagePixelFormat";
            ClassName = "ClassName";
            GrayValueName = "GrayValue";
        }
    }

    /// <summary>
    /// 图像分割图像数据
    /// </summary>
    public class PixelImage
    {
        /// <summary>
        /// Segmentation image paired with the list of classes found in it; both start empty rather
        /// than null.
        /// </summary>
        public ImageBaseData Image;
        public List<ClassInfo> Info;

        public PixelImage()
        {
            Image = new ImageBaseData();
            Info = new List<ClassInfo>();
        }
    }
	
	/// <summary>
    /// 参数变量
    /// </summary>
    public class ParamItem
    {
        /// <summary>
        /// 算子参数
        /// </summary>
        public CModuleParamBase RefModuParams { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public string Value
        {
            // No value is cached, so every read makes a fresh SDK call keyed by the shared handle,
            // the module ID and Name. A failed read throws instead of returning the empty string.
            get
            {
                // The start value is always overwritten by the call below; unchecked permits the
                // cast even if the enum constant lies outside int range.
                int nRet = unchecked((int)PlatformSDKRetCode.SDK_SYSTEM_ERROR_UNDEFINED);
                string value = "";
                nRet = ServerSDKAPI.IMVS_GetParamValue(CVmObjectBase.mhandle, RefModuParams.ModuleID, this.Name, ref value);
                if (nRet != (int)PlatformSDKRetCode.SDK_SUCCESS)
                {
                    throw (new VmException((PlatformSDKRetCode)nRet));
                }
                return value;
            }
            // Every write goes straight to the SDK, and any non-success code is thrown as
            // VmException. The typed setters range-check their value before they reach this point.
            set
            {
                int nRet = unchecked((int)PlatformSDKRetCode.SDK_SYSTEM_ERROR_UNDEFINED);
                nRet = ServerSDKAPI.IMVS_SetParamValue(CVmObjectBase.mhandle, RefModuParams.ModuleID, this.Name, value);
                if (nRet != (int)PlatformSDKRetCode.SDK_SUCCESS)
                {
                    throw (new VmException((PlatformSDKRetCode)nRet));
                }
            }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public double MaxValue;

        /// <summary>
        /// 最小值
        /// </summary>
        public double MinValue;

        /// <summary>
        /// Returns the member name when the lambda body is a member access, otherwise the type name
        /// of the body. For the constructor's () =&gt; this the body is the instance itself rather
        /// than a member access, so the result is "ParamItem".
        /// </summary>
        private static string GetObjectName<T>(System.Linq.Expressions.Expression<Func<T>> expression)
        {
            var me = expression.Body as System.Linq.Expressions.MemberExpression;
            return me?.Member.Name ?? expression.Body.Type.Name;
        }

        /// <summary>
        /// With the defaults below, Name is "ParamItem" and both bounds are 0.
        /// </summary>
        public ParamItem()
        {
            RefModuParams = new CModuleParamBase();
            Name = GetObjectName<ParamItem>(() => this);
            // With both bounds at 0, SetIntValue and SetDoubleValue reject any value other than 0.
            MaxValue = 0;
            MinValue = 0;
        }

        /// <summary>
        /// The bounds also default to 0, so callers who use the numeric setters must pass a real
        /// range.
        /// </summary>
        public ParamItem(CModuleParamBase moduParams, string paramName, double maxValue = 0, double minValue = 0)
        {
            RefModuParams = moduParams;
            Name = paramName;
            MaxValue = maxValue;
            MinValue = minValue;
        }

        /// <summary>
        /// Compares case-insensitively against "true"; any other text, such as "1" or "yes", gives
        /// false.
        /// </summary>
        public Boolean GetBoolValue()
        {
            var temp = Value.ToLower();
			return (temp == "true"? true : false);
        }
        public void SetBoolValue(Boolean value)
        {
            // Writes capitalized text, which GetBoolValue still reads back correctly because it
            // lower-cases before comparing.
            Value = value ? "True" : "False";
        }

        /// <summary>
        /// Int32.Parse throws on text that is not a whole number in range, for example "3.5".
        /// </summary>
        public Int32 GetIntValue()
        {
            return Int32.Parse(Value);
        }

        /// <summary>
        /// Bounds are inclusive and checked before the write. With MinValue 0 and MaxValue 10, 10
        /// is stored, while 11 throws OUT_RANGE and nothing reaches the SDK.
        /// </summary>
        public void SetIntValue(Int32 value)
        {
            if (value > MaxValue || value < MinValue)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_OUT_RANGE));
            }
            Value = value.ToString();
        }

        /// <summary>
        /// double.Parse and the matching ToString use the current culture, so the text round-trips
        /// only under the same culture settings.
        /// </summary>
        public double GetDoubleValue()
        {
            return double.Parse(Value);
        }

        public void SetDoubleValue(double value)
        {
            if (value > MaxValue || value < MinValue)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_OUT_RANGE));
            }
            Value = value.ToString();
        }

        /// <summary>
        /// Raw text access with no range check.
        /// </summary>
        public string GetStringValue()
        {
            return Value;
        }

        public void SetStringValue(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Enum values are stored as integer text, and unlike SetIntValue no range check is made.
        /// </summary>
        public Int32 GetEnumValue()
        {
            return Int32.Parse(Value);
        }

        public void SetEnumValue(Int32 value)
        {
            Value = value.ToString();
        }

    }

    /// <summary>
    /// 输入变量
    /// </summary>
    public class InputItem
    {
        /// <summary>
        /// 算子参数
        /// </summary>
        public CModuleParamBase RefModuParams { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string[] Names { get; set; }

        /// <summary>
        /// 输入类型
        /// </summary>
        public InputType Type { get; set; }
        
        /// <summary>
        /// Same lookup as in ParamItem; for () =&gt; this it yields "InputItem".
        /// </summary>
        private static string GetObjectName<T>(System.Linq.Expressions.Expression<Func<T>> expression)
        {
            var me = expression.Body as System.Linq.Expressions.MemberExpression;
            return me?.Member.Name ?? expression.Body.Type.Name;
        }

        /// <summary>
        /// The default item has a single name, "InputItem", and type NULL, which every
        /// SetInputValue overload rejects.
        /// </summary>
        public InputItem()
        {
            RefModuParams = new CModuleParamBase();
            Names = new string[] { GetObjectName<InputItem>(() => this) };
            Type = InputType.INPUT_TYPE_NULL;
        }

        /// <summary>
        /// The array reference is kept as passed. Each overload reads its names by position, so
        /// both their count and their order must match the field order of that overload.
        /// </summary>
        public InputItem(CModuleParamBase moduParams, InputType inputType, string[] inputNames)
        {
            RefModuParams = moduParams;
            Names = inputNames;
            Type = inputType;
        }

        /// <summary>
        /// Checks run in a fixed order: null or empty input first, then type, then name count. An
        /// empty list on an item of the wrong type therefore reports INPUT_INVALID, not
        /// NOT_SUPPORTED.
        /// </summary>
        public void SetInputValue(List<int> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_INT != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (1 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            this.RefModuParams.SetInputInt(this.Names[0], inputValue.ToArray());
        }

        public void SetInputValue(List<float> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_FLOAT != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (1 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            this.RefModuParams.SetInputFloat(this.Names[0], inputValue.ToArray());
        }

        /// <summary>
        /// Requires type STRING and exactly one name.
        /// </summary>
        public void SetInputValue(List<string> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_STRING != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (1 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            // The whole list is checked and converted before the single SDK call, so a reserved
            // string at any position throws and nothing is sent.
            InputStringData[] value = new InputStringData[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                // The two literal trigger strings are refused as values; any other text, including
                // an empty string, is accepted.
                if ("TRIGGER_STRING" == inputValue[i]
                    || "TRIGGER_STRING[]" == inputValue[i])
                {
                    throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
                }
                value[i].strValue = inputValue[i];
            }

            this.RefModuParams.SetInputString(this.Names[0], value);
        }

        /// <summary>
        /// Requires type POINT and two names: Names[0] receives all X values and Names[1] all Y
        /// values.
        /// </summary>
        public void SetInputValue(List<PointF> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_POINT != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (2 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            // One buffer is refilled for each field. For points (1,2) and (3,4), [1,3] is sent
            // under Names[0], then the same array holding [2,4] under Names[1].
            float[] value = new float[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].X;
            }
            this.RefModuParams.SetInputFloat(this.Names[0], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[1], value);
        }

        /// <summary>
        /// Requires type LINE and four names, in this order: start X, start Y, end X, end Y.
        /// </summary>
        public void SetInputValue(List<Line> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_LINE != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (4 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            float[] value = new float[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].StartPoint.X;
            }
            this.RefModuParams.SetInputFloat(this.Names[0], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].StartPoint.Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[1], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].EndPoint.X;
            }
            this.RefModuParams.SetInputFloat(this.Names[2], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].EndPoint.Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[3], value);

        }


        /// <summary>
        /// Requires type BOX and five names, in this order: center X, center Y, width, height,
        /// angle.
        /// </summary>
        public void SetInputValue(List<RectBox> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_BOX != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (5 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            float[] value = new float[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.X;
            }
            this.RefModuParams.SetInputFloat(this.Names[0], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[1], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].BoxWidth;
            }
            this.RefModuParams.SetInputFloat(this.Names[2], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].BoxHeight;
            }
            this.RefModuParams.SetInputFloat(this.Names[3], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].Angle;
            }
            this.RefModuParams.SetInputFloat(this.Names[4], value);
        }


        /// <summary>
        /// Requires type ANNULUS and six names, in this order: center X, center Y, inner radius,
        /// outer radius, start angle, angle extent.
        /// </summary>
        public void SetInputValue(List<Annulus> inputValue)
        {
            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_ANNULUS != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (6 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            float[] value = new float[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.X;
            }
            this.RefModuParams.SetInputFloat(this.Names[0], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[1], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].InnerRadius;
            }
            this.RefModuParams.SetInputFloat(this.Names[2], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].OuterRadius;
            }
            this.RefModuParams.SetInputFloat(this.Names[3], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].StartAngle;
            }
            this.RefModuParams.SetInputFloat(this.Names[4], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].AngleExtend;
            }
            this.RefModuParams.SetInputFloat(this.Names[5], value);
        }

        /// <summary>
        /// Requires type CIRCLE and three names. Here the radius comes first, then center X and
        /// center Y, unlike the shapes above, which start with their point.
        /// </summary>
        public void SetInputValue(List<Circle> inputValue)
        {

            if (inputValue == null || inputValue.Count == 0)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_CIRCLE != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (3 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            float[] value = new float[inputValue.Count];
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].Radius;
            }
            this.RefModuParams.SetInputFloat(this.Names[0], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.X;
            }
            this.RefModuParams.SetInputFloat(this.Names[1], value);
            for (int i = 0; i < inputValue.Count; ++i)
            {
                value[i] = inputValue[i].CenterPoint.Y;
            }
            this.RefModuParams.SetInputFloat(this.Names[2], value);
        }

        /// <summary>
        /// Requires type FIXTURE and ten names. Each field is sent as its own one-element array:
        /// the five initial values (point X, point Y, angle, scale X, scale Y), then the five run
        /// values in the same order.
        /// </summary>
        public void SetInputValue(Fixture inputValue)
        {

            if (inputValue == null)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_FIXTURE != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (10 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }

            this.RefModuParams.SetInputFloat(this.Names[0], new float[] { inputValue.stInitPoint.X }); //float
            this.RefModuParams.SetInputFloat(this.Names[1], new float[] { inputValue.stInitPoint.Y }); //float
            this.RefModuParams.SetInputFloat(this.Names[2], new float[] { inputValue.fInitAngle });        //float
            this.RefModuParams.SetInputFloat(this.Names[3], new float[] { inputValue.fInitScaleX });        //float
            this.RefModuParams.SetInputFloat(this.Names[4], new float[] { inputValue.fInitScaleY });        //float
            this.RefModuParams.SetInputFloat(this.Names[5], new float[] { inputValue.stRunPoint.X }); //float
            this.RefModuParams.SetInputFloat(this.Names[6], new float[] { inputValue.stRunPoint.Y }); //float
            this.RefModuParams.SetInputFloat(this.Names[7], new float[] { inputValue.fRunAngle });        //float
            this.RefModuParams.SetInputFloat(this.Names[8], new float[] { inputValue.fRunScaleX });        //float
            this.RefModuParams.SetInputFloat(this.Names[9], new float[] { inputValue.fRunScaleY });        //float
        }

        /// <summary>
        /// Checks that the buffer is large enough for the stated format. A 640x480 MONO_08 image
        /// needs DataLen of at least 307200, and an RGB24 image, C3 or P3, needs at least 921600.
        /// Other format values skip the length check, and the mapping below turns them into MONO8.
        /// </summary>
        private void SetInputImageValue(ImageBaseData_Base inputValue, int pixelformat, System.IntPtr imageData)
        {
            if (inputValue == null
                || ((int)VMPixelFormat.VM_PIXEL_MONO_08 == pixelformat && inputValue.DataLen < inputValue.Width * inputValue.Height)
                || (((int)VMPixelFormat.VM_PIXEL_RGB24_C3 == pixelformat
                || (int)VMPixelFormat.VM_PIXEL_RGB24_P3 == pixelformat)
                && inputValue.DataLen < inputValue.Width * inputValue.Height * 3))
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            // Requires type IMAGE and four names; the pointer is passed on as given, without
            // copying the bytes.
            if (InputType.INPUT_TYPE_IMAGE != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (4 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            // The default names are replaced positionally: Names[0] data, Names[1] width, Names[2]
            // height, Names[3] pixel format.
            InputImageData img = new InputImageData();
            img.Data = imageData;
            img.DataLen = inputValue.DataLen;

            img.Names.DataName = this.Names[0];
            img.Width = inputValue.Width;
            img.Names.WidthName = this.Names[1];
            img.Height = inputValue.Height;
            img.Names.HeightName = this.Names[2];
            img.Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_MONO8;
            if ((int)VMPixelFormat.VM_PIXEL_RGB24_C3 == pixelformat)
            {
                img.Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24;
            }
            else if ((int)VMPixelFormat.VM_PIXEL_RGB24_P3 == pixelformat)
            {
                img.Pixelformat = ImagePixelFormat.IMAGE_PIXEL_FORMAT_RGB24_P3;
            }

            img.Names.PixelFormatName = this.Names[3];
            this.RefModuParams.SetInputImage(img);
        }

        /// <summary>
        /// The null check must come first, because the arguments below read Pixelformat and
        /// ImageData before SetInputImageValue can run its own check.
        /// </summary>
        public void SetInputValue(ImageBaseData_V2 inputValue)
        {
            if (inputValue == null)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            this.SetInputImageValue(inputValue, (Int32)inputValue.Pixelformat, inputValue.ImageData);
        }

        /// <summary>
        /// Same reason for the early null check as in the overload above; this one passes
        /// ImageDataPtr as the pixel pointer.
        /// </summary>
        public void SetInputValue(ImageBaseData inputValue)
        {
            if (inputValue == null)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            try
            {
                this.SetInputImageValue(inputValue, inputValue.Pixelformat, inputValue.ImageDataPtr);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Requires type IMAGE3D and exactly fourteen names, consumed strictly in the call order
        /// below.
        /// </summary>
        public void SetInputValue(RangeImageBaseData inputValue)
        {

            if (inputValue == null)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_INPUT_INVALID));
            }
            if (InputType.INPUT_TYPE_IMAGE3D != this.Type)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            if (14 != this.Names.Length)
            {
                throw (new VmException(PlatformSDKRetCode.SDK_SYSTEM_ERROR_NOT_SUPPORTED));
            }
            // exMemberCnt walks the names in order: 0 range data, 1 intensity data, 2 to 4
            // intensity width, height and format, 5 and 6 width and height, 7 format, 8 to 10 X, Y
            // and Z offsets, 11 to 13 X, Y and Z scales. That makes fourteen in all.
            int exMemberCnt = 0;
            BytesData imageData = new BytesData();
            BytesData intensityImageData = new BytesData();

            // The managed bytes go through a helper that returns an IntPtr, which is handed back
            // to FreeBytesIntPtr at the end of this method.
            imageData.pData = ExternalCallHelper.Bytes2IntPtr(inputValue.ImageData);
            imageData.nDataLen = inputValue.DataLen;
            this.RefModuParams.SetInputBytes(this.Names[exMemberCnt++], imageData);

            // The intensity image is optional. When it is null, its bytes are null, and its
            // length, width, height and format are all sent as 0.
            byte[] bytes = inputValue.IntensityImageData?.ImageData;
            intensityImageData.pData = ExternalCallHelper.Bytes2IntPtr(bytes);
            intensityImageData.nDataLen = inputValue.IntensityImageData?.DataLen ?? 0;
            this.RefModuParams.SetInputBytes(this.Names[exMemberCnt++], intensityImageData);

            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.IntensityImageData?.Width ?? 0 }); //int
            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.IntensityImageData?.Height ?? 0 }); //int 
            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.IntensityImageData?.Pixelformat ?? 0 }); //int

            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Width });        //int
            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Height });       //int 

            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Pixelformat });    //int
            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Xoffset });      //int

            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Yoffset });      //int
            this.RefModuParams.SetInputInt(this.Names[exMemberCnt++], new int[] { inputValue.Zoffset });      //int
            this.RefModuParams.SetInputFloat(this.Names[exMemberCnt++], new float[] { inputValue.Xscale });     //float
            this.RefModuParams.SetInputFloat(this.Names[exMemberCnt++], new float[] { inputValue.Yscale });     //float
            this.RefModuParams.SetInputFloat(this.Names[exMemberCnt++], new float[] { inputValue.Zscale });     //float
            // Both pointers are handed back only after every input has been set, so they stay
            // valid for all fourteen calls.
            ExternalCallHelper.FreeBytesIntPtr(imageData.pData);
            ExternalCallHelper.FreeBytesIntPtr(intensityImageData.pData);
        }

        /// <summary>
        /// Each SetInputValue overload accepts exactly one of these types, with IMAGE shared by the
        /// two 2D image overloads; NULL, the default, is accepted by none of them.
        /// </summary>
        public enum InputType
        {
            INPUT_TYPE_NULL = 0,
            INPUT_TYPE_INT = 1,
            INPUT_TYPE_FLOAT = 2,
            INPUT_TYPE_STRING = 3,
            INPUT_TYPE_POINT = 4,
            INPUT_TYPE_LINE = 5,
            INPUT_TYPE_BOX = 6,
            INPUT_TYPE_ANNULUS = 7,
            INPUT_TYPE_CIRCLE = 8,
            INPUT_TYPE_FIXTURE = 9,
            INPUT_TYPE_IMAGE = 10,
            INPUT_TYPE_IMAGE3D = 11,
        }
    }

    #endregion
}
