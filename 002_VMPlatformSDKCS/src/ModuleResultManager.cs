/*
 * Copies one module execution result into the properties of a CModuleResultBase by reflection; the
 * result arrives as a native list of named, typed value entries. SetModuleResult marshals the
 * entry array and decodes the entry names once. It then routes each property, by its IBaseData
 * type tag or by its runtime type, to a setter. The setter turns the property name into one or
 * more entry names and reads the matching native values. All setters except the 3D one share an
 * index permutation and an offset passed by ref, and they move consumed entries toward the
 * permutation's tail. Image and outline data are either copied out or kept as shared-memory or
 * native references.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using DorderixExternalCall.Common;



namespace VM.PlatformSDKCS
{
    /// <summary>
    /// 结果管理（主要用于解析结果给成员变量赋值）
    /// </summary>
    public class ModuleResultManager
    {
        /// <summary>
        /// Holds no fields, so all working state lives in the arrays and the offset that each
        /// SetModuleResult call builds for itself and hands down by ref to the setters.
        /// </summary>
        public ModuleResultManager()
        {

        }
        /// <summary>
        /// 设置模块结果
        /// </summary>
        /// <param name="stModuleResult">[in]设置算法结果</param>
        /// <param name="stModuBase">[out]算法结果数据 继承CModuleResultBase</param>
        /// <param name="nMemType">[in]图像内存方式 Memory_Shallow_Copy 内存共享方式 Memory_Deep_Copy 拷贝数据方式</param>
        /// <returns></returns>
        public void SetModuleResult(ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX stModuleResult
            , ref CModuleResultBase stModuBase
            , ModuResultMemoryTypeEnum nMemType = ModuResultMemoryTypeEnum.Memory_Deep_Copy)
        {
            // The header values are copied before any entry is looked at, so the error code,
            // execute count and run time are set even when the list holds no entries or no
            // property finds its data.
            stModuBase.ErrorCode = stModuleResult.nErrorCode;
            stModuBase.ExecuteCount = stModuleResult.nExecuteCount;
            stModuBase.ModuRunTime = stModuleResult.fModuleTime;
            // nResCount is the shared nIndexOffset: it starts at the last entry position, and
            // setters decrement it each time they consume an entry, so slots above it in
            // arrResIndex hold consumed entries. The cast happens before the subtraction, so an
            // nResultNum of 0 gives -1 together with empty arrays.
            int nResCount = (int)stModuleResult.nResultNum - 1;

            // arrResIndex starts as the identity permutation 0..n-1. Setters reorder it but never
            // add or drop values, so every entry stays reachable by a full scan. arrResName and
            // arrRes, by contrast, stay indexed by entry position and are never reordered.
            uint[] arrResIndex = new uint[stModuleResult.nResultNum];
            string[] arrResName = new string[stModuleResult.nResultNum];
            // One managed struct per native entry. The setters later turn pointer fields such as
            // pIntValue and pFloatValue into raw pointers and read through them, so that native
            // memory must stay valid until this method returns.
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] arrRes = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX>(stModuleResult.pInfo, stModuleResult.nResultNum);

            for (uint i = 0; i < stModuleResult.nResultNum; i++)
            {
                // Identity start: slot i refers to entry i until a setter swaps slots.
                arrResIndex[i] = i;
                // Names are decoded from UTF-8 once here, so every setter compares plain strings.
                // The name array is indexed by entry position, which is why the setters look names
                // up through the Index taken from arrResIndex and not through the slot number.
                arrResName[i] = StringUtil.UTF8GetString(arrRes[i].strParamName);
            }
            // The shallow flag matters only to the image and outline setters. Every other setter
            // copies values into managed objects whatever was requested.
            bool isShallowCopy = (ModuResultMemoryTypeEnum.Memory_Shallow_Copy == nMemType);
            //通过反射依次设置算法结果输出至结构体成员变量中
            PropertyInfo[] propertys = stModuBase.GetType().GetProperties();
            // Properties are visited in the order GetProperties returns them. That order decides
            // which setter moves which entries to the tail of arrResIndex first, and so how the
            // permutation looks to the setters that run later.
            foreach (PropertyInfo property in propertys)
            {
                //获取结构体成员变量类型
                object obj = property.GetValue(stModuBase, null);
                //目前ModuleResult定义的变量成员类型都继承自IBaseData
                if (obj is IBaseData)
                {
                    //获取对象数据类型 枚举类型 
                    switch (((IBaseData)obj).BaseDataType)
                    {
                        // The image setter also gets the shallow flag and the execute count, which
                        // it hands to SharedMemoryItemVM when an image entry refers to shared
                        // memory.
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_BASE_TYPE_IMAGE_DATA:
                            SetImageResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, isShallowCopy, stModuleResult.nExecuteCount);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_POINT_F:
                            // Scalar geometry setters run with bMultiRes false, so they read only
                            // element 0 of each matched column even when the columns hold several
                            // values.
                            SetPointFResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_RECT_I:
                            SetRectIResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_RECT_BOX:
                            SetRectBoxResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_LINE:
                            SetLineResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_CIRCLE:
                            SetCircleResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_ANNULUS:
                            SetAnnulusResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_DEFECT_FIXTURE:
                            SetDefectFixtureResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_MATCHOUTLINE:
                            // The outline setter takes the same shallow flag and execute count as
                            // the image setter, but it chooses its entry by type alone, as its own
                            // code shows.
                            SetOutLineResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, isShallowCopy, stModuleResult.nExecuteCount);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_GRAP_TYPE_ELLIPSE:
                            SetEllipseResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                            break;
                        case IMVS_MODULE_BASE_DATA_TYPE.IMVS_BASE_TYPE_IMAGE3D_DATA:
                            // The 3D setter ignores the shared permutation and offset and re-reads
                            // the whole native list itself, so it neither depends on nor changes
                            // the bookkeeping of the other setters.
                            SetImageResultData3D(property, ref stModuleResult, ref stModuBase);
                            break;
                        default:
                            break;
                    }
                }
                else if (obj is List<Annulus>)
                {
                    // The list form of each geometry setter is the same routine with bMultiRes
                    // true: every index up to the shortest matched column becomes one list
                    // element, and the new list replaces the old one in the property.
                    SetAnnulusResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<Circle>)
                {
                    SetCircleResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<DefectFixture>)
                {
                    SetDefectFixtureResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<Line>)
                {
                    SetLineResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<PointF>)
                {
                    SetPointFResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<RectBox>)
                {
                    SetRectBoxResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<RectI>)
                {
                    SetRectIResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<Ellipse>)
                {
                    SetEllipseResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is int)
                {
                    // Plain int, float and string properties are matched by their own property
                    // name with no renaming, unlike the geometry setters, which map property names
                    // to entry names.
                    SetIntResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                }
                else if (obj is float)
                {
                    SetFloatResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                }
                else if (obj is string)
                {
                    SetStringResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase);
                }
                else if (obj is List<int>)
                {
                    // List<int>, List<float> and List<string> properties receive every value of
                    // the matched entry as a new list rather than just the first.
                    SetIntResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<float>)
                {
                    SetFloatResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
                else if (obj is List<string>)
                {
                    SetStringResultData(property, ref nResCount, ref arrResIndex, ref arrResName, ref arrRes, ref stModuBase, true);
                }
            }

        }

        /// <summary>
        /// Returns the entry position whose type equals nResType, which holds at least one value
        /// and whose name equals strResName, scanning slots in arrResIndex order; it returns -1
        /// when there is none. A hit at slot i with i &lt;= nIndexOffset swaps slot i with slot
        /// nIndexOffset and decrements the offset. Example: slots [0,1,2,3] with offset 3 and a hit
        /// at slot 1 become [0,3,2,1] with offset 2.
        /// </summary>
        private int GetIndexByName(int nResType, string strResName, ref int nIndexOffset, ref uint[] anResIndex, ref string[] astrResName, ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes)
        {
            // Index is an entry position read from the permutation, so it is the value used to
            // index the name and entry arrays.
            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; i++)
            {
                Index = anResIndex[i];
                // An entry with nValueNum 0 is passed over even when its name matches, so an empty
                // result never counts as found.
                if (nResType == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (strResName == astrResName[Index])
                    {
                        //算法结果是有序的，此处用于加速
                        if (!(i > nIndexOffset))
                        {
                            // When i equals nIndexOffset the slot swaps with itself and only the
                            // offset moves. When i is above the offset, the entry was consumed
                            // earlier and the permutation is left as it is.
                            anResIndex[i] = anResIndex[nIndexOffset];
                            anResIndex[nIndexOffset] = Index; nIndexOffset--;
                        }
                        // The entry position is returned, not the slot, so callers can index
                        // arrRes and the names with it.
                        return (int)Index;
                    }
                }

            }
            // -1 covers both a missing name and a name whose entries are all of another type or
            // empty.
            return -1;
        }

        /// <summary>
        /// Looks for the first type-1 entry, read through pIntValue, whose name equals the property
        /// name. A list property gets every value; a scalar property gets only the first value even
        /// if the entry holds more. If nothing matches, the property keeps whatever value it had
        /// before the call.
        /// </summary>
        private void SetIntResultData(PropertyInfo propInfo
                        , ref int nIndexOffset
                        , ref uint[] anResIndex
                        , ref string[] astrResName
                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; i++)
            {
                Index = anResIndex[i];
                // The type is tested before the name, so an int property never picks up a float or
                // string entry that happens to share its name.
                if (1 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (astrResName[Index] == propInfo.Name)
                    {
                        if (bMultiRes)
                        {
                            // Marshal.Copy copies nValueNum ints into a managed array, so the
                            // resulting List<int> doesn't reference the native buffer. An entry
                            // with values [4, 8, 15] yields a three-element list.
                            int[] intArr = new int[astModuRes[Index].nValueNum];
                            Marshal.Copy(astModuRes[Index].pIntValue, intArr, 0, astModuRes[Index].nValueNum);
                            List<int> valueList = new List<int>(intArr);
                            propInfo.SetValue(stModuBase, valueList, null);
                        }
                        else
                        {
                            unsafe
                            {
                                // Only the first element is read through the pointer. For an entry
                                // with values [7, 9] the property becomes 7.
                                int* valuess = (int*)astModuRes[Index].pIntValue.ToPointer();
                                propInfo.SetValue(stModuBase, *valuess, null);
                            }
                        }


                        //算法结果是有序的，此处用于加速
                        if (!(i > nIndexOffset))
                        {
                            anResIndex[i] = anResIndex[nIndexOffset];
                            anResIndex[nIndexOffset] = Index; nIndexOffset--;
                        }
                        // The scan ends at the first match, so a second entry with the same name
                        // and type is never read for this property.
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Mirrors the int setter for type-2 entries read through pFloatValue. The list form copies
        /// all nValueNum floats; the scalar form takes the first, so an entry holding [0.5, 1.25]
        /// sets a float property to 0.5.
        /// </summary>
        private void SetFloatResultData(PropertyInfo propInfo
                                , ref int nIndexOffset
                                , ref uint[] anResIndex
                                , ref string[] astrResName
                                , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                , ref CModuleResultBase stModuBase,
            bool bMultiRes = false)
        {
            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; i++)
            {
                Index = anResIndex[i];
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (astrResName[Index] == propInfo.Name)
                    {
                        if (bMultiRes)
                        {
                            float[] fFloat = new float[astModuRes[Index].nValueNum];
                            Marshal.Copy(astModuRes[Index].pFloatValue, fFloat, 0, astModuRes[Index].nValueNum);
                            List<float> values = new List<float>(fFloat);
                            propInfo.SetValue(stModuBase, values, null);
                        }
                        else
                        {
                            unsafe
                            {
                                // The float pointer is dereferenced once for the first value;
                                // nValueNum > 0 was checked above, so at least that element
                                // exists.
                                float* pvalues = (float*)astModuRes[Index].pFloatValue.ToPointer();
                                propInfo.SetValue(stModuBase, *pvalues, null);

                            }
                        }


                        //算法结果是有序的，此处用于加速
                        if (!(i > nIndexOffset))
                        {
                            anResIndex[i] = anResIndex[nIndexOffset];
                            anResIndex[nIndexOffset] = Index; nIndexOffset--;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles type-3 entries, whose pStringValue points to an array of string structs. Every
        /// value is decoded from UTF-8 into a list before the list-or-scalar choice, so the scalar
        /// form decodes values it then discards.
        /// </summary>
        private void SetStringResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; i++)
            {
                Index = anResIndex[i];
                if (3 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (astrResName[Index] == propInfo.Name)
                    {
                        // The struct array is marshaled from pStringValue with nValueNum elements,
                        // one per string value in the entry.
                        ImvsSdkDefine.IMVS_MODULE_STRING_VALUE[] strValues = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_STRING_VALUE>(astModuRes[Index].pStringValue, astModuRes[Index].nValueNum);
                        List<string> values = new List<string>(strValues.Length);
                        for (int j = 0; j < strValues.Length; j++)
                        {
                            values.Add(StringUtil.UTF8GetString(strValues[j].strValue));
                        }
                        if (bMultiRes)
                        {
                            propInfo.SetValue(stModuBase, values, null);
                        }
                        else
                        {
                            // The scalar property takes only the first decoded string; an entry
                            // holding ["A", "B"] sets it to "A".
                            propInfo.SetValue(stModuBase, values[0], null);
                        }


                        //算法结果是有序的，此处用于加速
                        if (!(i > nIndexOffset))
                        {
                            anResIndex[i] = anResIndex[nIndexOffset];
                            anResIndex[nIndexOffset] = Index; nIndexOffset--;
                        }
                        break;
                    }
                }
            }
        }
   
        /// <summary>
        /// 配置图像对象的共享内存指针
        /// </summary>
        /// <param name="imgObj"></param>
        /// <param name="strMemAddress"></param>
        /// <param name="nExeCount"></param>
        public void InitImageObjBySharedMem(ref ImageBaseData imgObj, string strMemAddress, UInt32 nExeCount)
        {
            // Replaces only the shared-memory handle, built from the memory name and execute
            // count; width, height, pixel format and data on imgObj are left as they were.
            imgObj.SharedMemObj = new SharedMemoryItemVM(strMemAddress, nExeCount);
        }

        /// <summary>
        /// Builds an ImageBaseData from four entries: width, height and pixel format (type 1, first
        /// value each) and the image itself (type 4). The property name chooses the four entry
        /// names. The object is assigned even when none of them is found, so a missing image shows
        /// up as an object with default fields rather than as an unchanged property.
        /// </summary>
        private void SetImageResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase
                                        , bool bIsShallowCopy
                                        , uint nExecuteCount)
        {
            string strImgKeyName = "";
            string strImgWidthKeyName = "";
            string strImgHeightKeyName = "";
            string strImgPixelFormatName = "";
            // Fixed mappings come first, and several property names share one key set. For
            // example, OutputImage and OutImageComb both read OutImage, OutImageWidth,
            // OutImageHeight and OutImagePixelFormat, and ImageData reads the bare Image, Width,
            // Height and PixelFormat.
            switch (propInfo.Name)
            {
                case "ImageData":
                    strImgKeyName = "Image";
                    strImgWidthKeyName = "Width";
                    strImgHeightKeyName = "Height";
                    strImgPixelFormatName = "PixelFormat";
                    break;
                case "ImageDataMono8":
                    strImgKeyName = "ImageMono8";
                    strImgWidthKeyName = "WidthMono8";
                    strImgHeightKeyName = "HeightMono8";
                    strImgPixelFormatName = "PixelFormatMono8";
                    break;
                case "OutputImage":
                case "OutImageComb":
                    strImgKeyName = "OutImage";
                    strImgWidthKeyName = "OutImageWidth";
                    strImgHeightKeyName = "OutImageHeight";
                    strImgPixelFormatName = "OutImagePixelFormat";
                    break;
                case "OutputMask":
                    strImgKeyName = "OutMask";
                    strImgWidthKeyName = "OutMaskWidth";
                    strImgHeightKeyName = "OutMaskHeight";
                    strImgPixelFormatName = "OutMaskPixelFormat";
                    break;
                case "BinaryImageComb":
                case "BlobBinImage":
                    strImgKeyName = "BinaryImage";
                    strImgWidthKeyName = "BinaryImageWidth";
                    strImgHeightKeyName = "BinaryImageHeight";
                    strImgPixelFormatName = "BinaryImagePixelFormat";
                    break;
                case "BlobImageComb":
                case "BlobBlockImage":
                    strImgKeyName = "BlobImage";
                    strImgWidthKeyName = "BlobImageWidth";
                    strImgHeightKeyName = "BlobImageHeight";
                    strImgPixelFormatName = "BlobImagePixelFormat";
                    break;
                case "PImage":
                    strImgKeyName = "ProcImage";
                    strImgWidthKeyName = "ProcImageWidth";
                    strImgHeightKeyName = "ProcImageHeight";
                    strImgPixelFormatName = "ProcImagePixelFormat";
                    break;
                case "StitchImageComb":
                    strImgKeyName = "StitchImage";
                    strImgWidthKeyName = "StitchImageWidth";
                    strImgHeightKeyName = "StitchImageHeight";
                    strImgPixelFormatName = "StitchImagePixelFormat";
                    break;
                case "AlbedoImageCom":
                    strImgKeyName = "AlbedoImage";
                    strImgWidthKeyName = "AlbedoImageWidth";
                    strImgHeightKeyName = "AlbedoImageHeight";
                    strImgPixelFormatName = "AlbedoImagePixelFormat";
                    break;
                    
                case "OutResidualImage":
                    strImgKeyName = "ResidualImage";
                    strImgWidthKeyName = "ResidualImageWidth";
                    strImgHeightKeyName = "ResidualImageHeight";
                    strImgPixelFormatName = "ResidualImagePixelFormat";
                    break;
                case "MarkFlawImage":
                    strImgKeyName = "FlawImage";
                    strImgWidthKeyName = "FlawImageWidth";
                    strImgHeightKeyName = "FlawImageHeight";
                    strImgPixelFormatName = "FlawImagePixelFormat";
                    break;
                case "ScoreImageData":
                    strImgKeyName = "ScoreImage";
                    strImgWidthKeyName = "ScoreImageWidth";
                    strImgHeightKeyName = "ScoreImageHeight";
                    strImgPixelFormatName = "ScoreImagePixelFormat";
                    break;
                case "ClassImageData":
                    strImgKeyName = "ClassImage";
                    strImgWidthKeyName = "ClassImageWidth";
                    strImgHeightKeyName = "ClassImageHeight";
                    strImgPixelFormatName = "ClassImagePixelFormat";
                    break;
                case "OutMaskImage":
                    strImgKeyName = "MaskImage";
                    strImgWidthKeyName = "MaskImageWidth";
                    strImgHeightKeyName = "MaskImageHeight";
                    strImgPixelFormatName = "MaskImagePixelFormat";
                    break;
                case "ProbabilityImageData":
                    strImgKeyName = "ProbabilityImage";
                    strImgWidthKeyName = "ProbabilityImageWidth";
                    strImgHeightKeyName = "ProbabilityImageHeight";
                    strImgPixelFormatName = "ProbabilityImagePixelFormat";
                    break;
                    case "OutRenderImage":
                    strImgKeyName = "RenderImage";
                    strImgWidthKeyName = "RenderImageWidth";
                    strImgHeightKeyName = "RenderImageHeight";
                    strImgPixelFormatName = "RenderImagePixelFormat";
                    break;
                // Unlisted names derive their keys by rule. strImgPre first holds the last three
                // characters of the name, or stays empty when the name has three characters or
                // fewer.
                default:
                    {
                        string strImgPre = "";
                        if(propInfo.Name.Length > 3)
                        {
                            strImgPre = propInfo.Name.Substring(propInfo.Name.Length - 3, 3);
                        }
                        // A name ending in Com drops that suffix and uses the rest as the image
                        // key. StitchImageCom gives StitchImage, StitchImageWidth,
                        // StitchImageHeight and StitchImagePixelFormat.
                        if (strImgPre == "Com") //  OutImageComb BinaryImageComb BlobImageComb StitchImageComb AlbedoImageComb
                        {
                            strImgPre = propInfo.Name.Substring(0, propInfo.Name.Length - 3);

                            strImgKeyName = strImgPre;
                            strImgWidthKeyName = strImgPre + "Width";
                            strImgHeightKeyName = strImgPre + "Height";
                            strImgPixelFormatName = strImgPre + "PixelFormat";
                        }
                        else if (HasNumber(strImgPre) && propInfo.Name.Contains("OutImage"))
                        {
                            strImgKeyName = propInfo.Name + "Image";
                            strImgWidthKeyName = propInfo.Name + "Width";
                            strImgHeightKeyName = propInfo.Name + "Height";
                            strImgPixelFormatName = propInfo.Name + "PixelFormat";
                        }
                        else if (HasNumber(propInfo.Name) && propInfo.Name.Contains("ScoreImage"))
                        {
                            // For names with a digit that contain ScoreImage, the last four
                            // characters are cut. ScoreImage3Data gives ScoreImage3,
                            // ScoreImage3Width and so on. The length test always passes here,
                            // since such a name contains the ten-character ScoreImage.
                            if(propInfo.Name.Length > 4)
                            {
                                strImgPre = propInfo.Name.Substring(0, propInfo.Name.Length - 4);
                            }
                            strImgKeyName = strImgPre;
                            strImgWidthKeyName = strImgPre + "Width";
                            strImgHeightKeyName = strImgPre + "Height";
                            strImgPixelFormatName = strImgPre + "PixelFormat";
                        }
                        else
                        {
                            // The fallback appends suffixes to the whole name. MaskOut, which has
                            // no Com ending and no digit, gives MaskOutData, MaskOutWidth,
                            // MaskOutHeight and MaskOutPixelFormat.
                            strImgKeyName = propInfo.Name + "Data";
                            strImgWidthKeyName = propInfo.Name + "Width"; ;
                            strImgHeightKeyName = propInfo.Name + "Height";
                            strImgPixelFormatName = propInfo.Name + "PixelFormat";
                        }
                    }

                    break;
            }

            // Declared as the base type but created as ImageBaseData. The as casts below rely on
            // that to reach Pixelformat, ImageData and SharedMemObj, which the base type doesn't
            // expose here.
            ImageBaseData_Base resultModuleParam = new ImageBaseData();

            string strResourceKeyValue0 = strImgWidthKeyName;
            string strResourceKeyValue1 = strImgHeightKeyName;
            string strResourceKeyValue2 = strImgPixelFormatName;
            string strResourceKeyValue3 = strImgKeyName;

            // One flag per key makes each key match only once. It also lets the loop revisit a
            // slot without counting the same entry twice.
            bool is1 = true;
            bool is2 = true;
            bool is3 = true;
            bool is4 = true;

            bool isFound = false;
            // nSumCount counts distinct keys found; at four, all parts of the image are known and
            // the scan can stop.
            uint nSumCount = 0;

            uint Index = 0;
            // i advances only when the slot yields nothing new or sits at the offset. After a swap
            // the slot holds an entry brought from the tail, which must be examined before moving
            // on. Example: slots [0,1,2,3] with offset 3 and the width found at slot 1 become
            // [0,3,2,1] with offset 2, and slot 1 is checked again.
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                // Width, height and pixel format are all type-1 entries, told apart only by name,
                // so the three else-if tests share this one type check.
                if (1 == astModuRes[(int)Index].nParamType && astModuRes[(int)Index].nValueNum > 0)
                {
                    if (is1 && astrResName[Index] == strResourceKeyValue0)
                    {
                        unsafe
                        {
                            // Only the first int of each size entry is read; for an entry with
                            // values [640, 480] the width becomes 640.
                            int* pvalues = (int*)astModuRes[(int)Index].pIntValue.ToPointer();

                            resultModuleParam.Width = *pvalues;
                        }
                        is1 = false;
                        isFound = true;
                        nSumCount++;
                    }
                    else if (is2 && astrResName[Index] == strResourceKeyValue1)
                    {
                        unsafe
                        {
                            int* pvalues = (int*)astModuRes[(int)Index].pIntValue.ToPointer();

                            resultModuleParam.Height = *pvalues;
                        }
                        is2 = false;
                        isFound = true;
                        nSumCount++;
                    }
                    else if (is3 && astrResName[Index] == strResourceKeyValue2)
                    {
                        unsafe
                        {
                            int* pvalues = (int*)astModuRes[(int)Index].pIntValue.ToPointer();

                            (resultModuleParam as ImageBaseData).Pixelformat = *pvalues;
                        }
                        is3 = false;
                        isFound = true;
                        nSumCount++;
                    }

                }
                else if (4 == astModuRes[(int)Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    // Only the first image entry whose name matches is used; after that, is4
                    // blocks further matches.
                    if (is4 && astrResName[Index] == strResourceKeyValue3)
                    {
                        // The chunk array is marshaled from pImageValue, but only element 0 is
                        // used below, whatever nValueNum is.
                        ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] imageValue = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(astModuRes[Index].pImageValue, astModuRes[Index].nValueNum);

                        // A shallow copy is honored only when nUseRealData is 0 or 2. For other
                        // values the code falls through to the copy path even when a shallow copy
                        // was requested.
                        if (bIsShallowCopy && (imageValue[0].nUseRealData == 0 || 2 == imageValue[0].nUseRealData))
                        {
                            (resultModuleParam as ImageBaseData).SharedMemObj = new SharedMemoryItemVM(imageValue[0].strValue, nExecuteCount);
                        }
                        else
                        {
                            bool bUseLargeImage = false;
                            ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data imageValueEx = new ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX_Data();
                            // LargeObject fills imageValueEx from the first chunk, and
                            // GetData(false) returns the bytes stored in ImageData.
                            ServerSDKManager.serverSDKManager.mModuleManager.LargeObject(ref imageValue[0], imageValueEx, ref bUseLargeImage);
                            byte[] byImage = imageValueEx.GetData(false);
                            (resultModuleParam as ImageBaseData).ImageData = byImage;
                            // DataLen mirrors the array length, with 0 when GetData returns null,
                            // so readers can trust DataLen without a separate null check.
                            resultModuleParam.DataLen = (UInt32)( (null == byImage) ? 0 : byImage.Length);
                        }

                        is4 = false;
                        isFound = true;
                        nSumCount++;
                    }
                }

                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    // With i below the offset, the found entry is swapped behind the unconsumed
                    // region and slot i is re-examined. With i equal, the entry already sits at
                    // the boundary, so the region shrinks and the loop moves on. With i above, the
                    // entry was consumed earlier; the flags make the next pass find nothing, and i
                    // then advances.
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Four hits cover width, height, format and image, so the rest of the list is
                    // not scanned.
                    if (nSumCount >= 4)
                        break;
                }
                else
                {
                    // A slot that produced no new key is left in place for later setters.
                    i++;
                }

            }

            // Assigned unconditionally, so a property whose keys matched nothing ends up holding a
            // new ImageBaseData with only default values.
            propInfo.SetValue(stModuBase, resultModuleParam, null);
        }

        /// <summary>
        /// Builds an Annulus, or a list of them, from six type-2 float columns taken in the order
        /// of the six key variables: centre X, centre Y, inner radius, outer radius, start angle
        /// and angle extent. All six must be found or the property is left unchanged. With
        /// bMultiRes, each index across the six columns forms one annulus.
        /// </summary>
        private unsafe void SetAnnulusResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            // These defaults serve any property name not listed in the switch below.
            string strMaxGrayValue = "DetectAnnulusCenterX";
            string strMaxDistance = "DetectAnnulusCenterY";
            string strMinDistance = "DetectAnnulusInnerRadius";
            string strMinGrayValue = "DetectAnnulusOuterRadius";
            string strSumDistance = "DetectAnnulusStartAngle";
            string strSumDifferenceValue = "DetectAnnulusAngleExtend";
            switch (propInfo.Name)
            {
                case "OutputAnnulus":
                    strMaxGrayValue = "OutputAnnulusCenterX";
                    strMaxDistance = "OutputAnnulusCenterY";
                    strMinDistance = "OutputAnnulusInnerRadius";
                    strMinGrayValue = "OutputAnnulusOuterRadius";
                    strSumDistance = "OutputAnnulusStartAngle";
                    strSumDifferenceValue = "OutputAnnulusAngleExtend";
                    break;
                // ListOutputResultCircle reads its outer radius from ListRadius, and the
                // MeasureCircleAnnulus cases read theirs from names ending in Radius rather than
                // OuterRadius.
                case "ListOutputResultCircle":
                    strMaxGrayValue = "ListCircleCenterX";
                    strMaxDistance = "ListCircleCenterY";
                    strMinDistance = "ListCircleInnerRadius";
                    strMinGrayValue = "ListRadius";
                    strSumDistance = "ListCircleStartAngle";
                    strSumDifferenceValue = "ListCircleAngleExtend";
                    break;
                case "OutputCircleAnnulus":
                    strMaxGrayValue = "CircleCenterX";
                    strMaxDistance = "CircleCenterY";
                    strMinDistance = "CircleInnerRadius";
                    strMinGrayValue = "CircleRadius";
                    strSumDistance = "CircleStartAngle";
                    strSumDifferenceValue = "CircleAngleExtend";
                    break;
                case "ROIAnnuluss":
                    strMaxGrayValue = "MultiDetectAnnulusCenterX";
                    strMaxDistance = "MultiDetectAnnulusCenterY";
                    strMinDistance = "MultiDetectAnnulusInnerRadius";
                    strMinGrayValue = "MultiDetectAnnulusOuterRadius";
                    strSumDistance = "MultiDetectAnnulusStartAngle";
                    strSumDifferenceValue = "MultiDetectAnnulusAngleExtend";
                    break;
                case "MeasureCircleAnnulus1":
                    strMaxGrayValue = "CircleAnnulus1CenterX";
                    strMaxDistance = "CircleAnnulus1CenterY";
                    strMinDistance = "CircleAnnulus1InnerRadius";
                    strMinGrayValue = "CircleAnnulus1Radius";
                    strSumDistance = "CircleAnnulus1StartAngle";
                    strSumDifferenceValue = "CircleAnnulus1AngleExtend";
                    break;
                case "MeasureCircleAnnulus2":
                    strMaxGrayValue = "CircleAnnulus2CenterX";
                    strMaxDistance = "CircleAnnulus2CenterY";
                    strMinDistance = "CircleAnnulus2InnerRadius";
                    strMinGrayValue = "CircleAnnulus2Radius";
                    strSumDistance = "CircleAnnulus2StartAngle";
                    strSumDifferenceValue = "CircleAnnulus2AngleExtend";
                    break;
                case "MeasureCircleAnnulus":
                    strMaxGrayValue = "InputCircleAnnulusCenterPointX";
                    strMaxDistance = "InputCircleAnnulusCenterPointY";
                    strMinDistance = "InputCircleAnnulusInnerRadius";
                    strMinGrayValue = "InputCircleAnnulusRadius";
                    strSumDistance = "InputCircleAnnulusStartAngle";
                    strSumDifferenceValue = "InputCircleAnnulusAngleExtend";
                    break;
                case "StandardAnnulus":
                    strMaxGrayValue = "StandardAnnulusCenterX";
                    strMaxDistance = "StandardAnnulusCenterY";
                    strMinDistance = "StandardAnnulusInnerRadius";
                    strMinGrayValue = "StandardAnnulusOuterRadius";
                    strSumDistance = "StandardAnnulusStartAngle";
                    strSumDifferenceValue = "StandardAnnulusAngleExtend";
                    break;
                default:
                    break;
            }

            // A pointer that is still zero marks a key not yet found; the same test acts as the
            // first-match guard in the scan.
            IntPtr ptrMaxGrayValue = IntPtr.Zero;
            IntPtr ptrMaxDistance = IntPtr.Zero;
            IntPtr ptrMinDistance = IntPtr.Zero;
            IntPtr ptrMinGrayValue = IntPtr.Zero;
            IntPtr ptrSumDistance = IntPtr.Zero;
            IntPtr ptrSumDifferenceValue = IntPtr.Zero;
            // nSumDataCount becomes the smallest nValueNum among the matched columns, so the list
            // never reads past the shortest column; int.MaxValue means nothing matched. Example:
            // centre columns with 4 values and the other four columns with 3 values give 3 annuli.
            int nSumDataCount = int.MaxValue;

            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                // Only float entries with at least one value take part; an int entry with a
                // matching name is ignored.
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrMaxGrayValue && astrResName[Index] == strMaxGrayValue)
                    {
                        ptrMaxGrayValue = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrMaxDistance && astrResName[Index] == strMaxDistance)
                    {
                        ptrMaxDistance = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrMinDistance && astrResName[Index] == strMinDistance)
                    {
                        ptrMinDistance = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrMinGrayValue && astrResName[Index] == strMinGrayValue)
                    {
                        ptrMinGrayValue = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrSumDistance && astrResName[Index] == strSumDistance)
                    {
                        ptrSumDistance = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrSumDifferenceValue && astrResName[Index] == strSumDifferenceValue)
                    {
                        ptrSumDifferenceValue = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                }

                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    // Same slot bookkeeping as in the image setter: swap and re-examine below the
                    // offset, shrink and advance at it, and rely on the pointer guards to advance
                    // past an already-consumed slot above it.
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Six hits complete the shape and stop the scan.
                    if (nSumCount >= 6)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Missing any column aborts without touching the property, so a partial annulus is
            // never assigned.
            if (IntPtr.Zero == ptrMaxGrayValue || IntPtr.Zero == ptrMaxDistance || IntPtr.Zero == ptrMinDistance || IntPtr.Zero == ptrMinGrayValue || IntPtr.Zero == ptrSumDistance || IntPtr.Zero == ptrSumDifferenceValue || int.MaxValue == nSumDataCount)
                return;
            unsafe
            {
                float* fMaxGrayValue = (float*)ptrMaxGrayValue.ToPointer();
                float* fMaxDistance = (float*)ptrMaxDistance.ToPointer();
                float* fMinDistance = (float*)ptrMinDistance.ToPointer();
                float* fMinGrayValue = (float*)ptrMinGrayValue.ToPointer();
                float* fSumDistance = (float*)ptrSumDistance.ToPointer();
                float* fSumDifferenceValue = (float*)ptrSumDifferenceValue.ToPointer();


                Annulus resultAnnulus = new Annulus();
                if (!bMultiRes)
                {
                    // The scalar form reads element 0 of each column.
                    resultAnnulus.CenterPoint.X = *fMaxGrayValue;
                    resultAnnulus.CenterPoint.Y = *fMaxDistance;
                    resultAnnulus.InnerRadius = *fMinDistance;
                    resultAnnulus.OuterRadius = *fMinGrayValue;
                    resultAnnulus.StartAngle = *fSumDistance;
                    resultAnnulus.AngleExtend = *fSumDifferenceValue;
                    propInfo.SetValue(stModuBase, resultAnnulus, null);
                }
                else
                {
                    // Capacity is set to the element count, and each index builds one new Annulus
                    // from the six columns at that index.
                    List<Annulus> listResultAnnulus = new List<Annulus>(nSumDataCount);
                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultAnnulus = new Annulus();
                        resultAnnulus.CenterPoint.X = fMaxGrayValue[i];
                        resultAnnulus.CenterPoint.Y = fMaxDistance[i];
                        resultAnnulus.InnerRadius = fMinDistance[i];
                        resultAnnulus.OuterRadius = fMinGrayValue[i];
                        resultAnnulus.StartAngle = fSumDistance[i];
                        resultAnnulus.AngleExtend = fSumDifferenceValue[i];
                        listResultAnnulus.Add(resultAnnulus);
                    }
                    // The list replaces the property's previous value, including the list instance
                    // that let SetModuleResult pick this setter.
                    propInfo.SetValue(stModuBase, listResultAnnulus, null);
                }
            }
        }

        /// <summary>
        /// Same scheme with three float columns: radius, centre X and centre Y, keyed by the
        /// property name and falling back to Radius, CenterX and CenterY. All three must be
        /// present; otherwise the property is left unchanged.
        /// </summary>
        private unsafe void SetCircleResultData(PropertyInfo propInfo
                                , ref int nIndexOffset
                                , ref uint[] anResIndex
                                , ref string[] astrResName
                                , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            string strResourceKeyValue0 = "";
            string strResourceKeyValue1 = "";
            string strResourceKeyValue2 = "";
            switch (propInfo.Name)
            {
                case "StandardCircle":
                    strResourceKeyValue0 = "StandardCircleRadius";
                    strResourceKeyValue1 = "StandardCircleCenterX";
                    strResourceKeyValue2 = "StandardCircleCenterY";
                    break;
                case "MeasureCircle":
                    strResourceKeyValue0 = "InputCircleRadius";
                    strResourceKeyValue1 = "InputCircleCenterPointX";
                    strResourceKeyValue2 = "InputCircleCenterPointY";
                    break;
                case "MeasureCircle1":
                    strResourceKeyValue0 = "Circle1Radius";
                    strResourceKeyValue1 = "Circle1CenterX";
                    strResourceKeyValue2 = "Circle1CenterY";
                    break;
                case "MeasureCircle2":
                    strResourceKeyValue0 = "Circle2Radius";
                    strResourceKeyValue1 = "Circle2CenterX";
                    strResourceKeyValue2 = "Circle2CenterY";
                    break;
                // OutputResultCircle uses the bare Radius key but prefixes its centre keys with
                // Circle.
                case "OutputResultCircle":
                    strResourceKeyValue0 = "Radius";
                    strResourceKeyValue1 = "CircleCenterX";
                    strResourceKeyValue2 = "CircleCenterY";
                    break;
                default:
                    strResourceKeyValue0 = "Radius";
                    strResourceKeyValue1 = "CenterX";
                    strResourceKeyValue2 = "CenterY";
                    break;
            }

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            // Example: a radius column with 2 values and centre columns with 5 values each give a
            // list of 2 circles.
            int nSumDataCount = int.MaxValue;
            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                // Only float entries count; the loop ends on three hits or at the end of the list.
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                    {
                        ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                    {
                        ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                    {
                        ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                }

                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Three hits stop the scan.
                    if (nSumCount >= 3)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Any of the three columns missing leaves the property as it was.
            if (IntPtr.Zero == ptrResourceKeyValue0 || IntPtr.Zero == ptrResourceKeyValue1 || IntPtr.Zero == ptrResourceKeyValue2 || int.MaxValue == nSumDataCount)
                return;
            unsafe
            {
                float* fMaxGrayValue = (float*)ptrResourceKeyValue0.ToPointer();
                float* fMaxDistance = (float*)ptrResourceKeyValue1.ToPointer();
                float* fMinDistance = (float*)ptrResourceKeyValue2.ToPointer();
                
                Circle resultAnnulus = new Circle();
                if (!bMultiRes)
                {
                    // The first key's column sets Radius, the second CenterPoint.X and the third
                    // CenterPoint.Y.
                    resultAnnulus.Radius = *fMaxGrayValue;
                    resultAnnulus.CenterPoint.X = *fMaxDistance;
                    resultAnnulus.CenterPoint.Y = *fMinDistance;
                  
                    propInfo.SetValue(stModuBase, resultAnnulus, null);
                }
                else
                {
                    // One Circle is built per index up to the shortest column.
                    List<Circle> listResultCircle = new List<Circle>(nSumDataCount);
                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultAnnulus = new Circle();
                        resultAnnulus.Radius = fMaxGrayValue[i];
                        resultAnnulus.CenterPoint.X = fMaxDistance[i];
                        resultAnnulus.CenterPoint.Y = fMinDistance[i];
                      
                        listResultCircle.Add(resultAnnulus);
                    }
                    propInfo.SetValue(stModuBase, listResultCircle, null);
                }
            }
        }

        /// <summary>
        /// Reads four float columns with the fixed names MinWidth, MaxWidth, AverageWidth and
        /// ApproximateArea, whatever the property is called. Consumed entries stay reachable, so
        /// two DefectFixture properties on one result receive the same data. All four columns must
        /// be found.
        /// </summary>
        private unsafe void SetDefectFixtureResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            string strResourceKeyValue0 = "MinWidth";
            string strResourceKeyValue1 = "MaxWidth";
            string strResourceKeyValue2 = "AverageWidth";
            string strResourceKeyValue3 = "ApproximateArea";

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3 = IntPtr.Zero;
            // int.MaxValue stays only if no column matched; otherwise it is the shortest matched
            // column's length.
            int nSumDataCount = int.MaxValue;
            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                    {
                        ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                    {
                        ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                    {
                        ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue3 && astrResName[Index] == strResourceKeyValue3)
                    {
                        ptrResourceKeyValue3 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                }

                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Four hits stop the scan.
                    if (nSumCount >= 4)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // One missing column and the property keeps its previous value.
            if (IntPtr.Zero == ptrResourceKeyValue0 || IntPtr.Zero == ptrResourceKeyValue1 || IntPtr.Zero == ptrResourceKeyValue2 || IntPtr.Zero == ptrResourceKeyValue3 || int.MaxValue == nSumDataCount)
                return;
            unsafe
            {
                float* fresourceKeyValue0 = (float*)ptrResourceKeyValue0.ToPointer();
                float* fresourceKeyValue1 = (float*)ptrResourceKeyValue1.ToPointer();
                float* fresourceKeyValue2 = (float*)ptrResourceKeyValue2.ToPointer();
                float* fresourceKeyValue3 = (float*)ptrResourceKeyValue3.ToPointer();

                DefectFixture resultModuleParam = new DefectFixture();
                if (!bMultiRes)
                {
                    // The scalar form copies element 0 of each of the four columns.
                    resultModuleParam.MinWidth = *fresourceKeyValue0;
                    resultModuleParam.MaxWidth = *fresourceKeyValue1;
                    resultModuleParam.AverageWidth = *fresourceKeyValue2;
                    resultModuleParam.ApproximateArea = *fresourceKeyValue3;
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }
                else
                {
                    // Example: MinWidth and MaxWidth with 6 values and the other two columns with
                    // 4 values give 4 DefectFixture items.
                    List<DefectFixture> listresultModuleParam = new List<DefectFixture>(nSumDataCount);
                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new DefectFixture();
                        resultModuleParam.MinWidth = fresourceKeyValue0[i];
                        resultModuleParam.MaxWidth = fresourceKeyValue1[i];
                        resultModuleParam.AverageWidth = fresourceKeyValue2[i];
                        resultModuleParam.ApproximateArea = fresourceKeyValue3[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }
            }
        }

        /// <summary>
        /// Builds a Line from start X and Y, end X and Y, and an angle column, all type-2 floats.
        /// The four coordinate columns are required. The angle is optional, and a missing angle
        /// leaves Angle at its default.
        /// </summary>
        private unsafe void SetLineResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            // The default keys prefix the property name, so a property named Foo reads
            // FooStartPointX through FooAngle unless a case below overrides them.
            string strResourceKeyValue0 = propInfo.Name + "StartPointX";
            string strResourceKeyValue1 = propInfo.Name + "StartPointY";
            string strResourceKeyValue2 = propInfo.Name + "EndPointX";
            string strResourceKeyValue3 = propInfo.Name + "EndPointY";
            string strResourceKeyValue4 = propInfo.Name + "Angle";
            string strResourceNamePre = "";
            switch (propInfo.Name)
            {
                case "OutputLine":
                    strResourceKeyValue0 = "LineStartPointX";
                    strResourceKeyValue1 = "LineStartPointY";
                    strResourceKeyValue2 = "LineEndPointX";
                    strResourceKeyValue3 = "LineEndPointY";
                    strResourceKeyValue4 = "LineAngle";
                    break;
                // The MeasureLine cases swap the prefix for InputLine, InputLine1 or InputLine2
                // and keep the same suffixes.
                case "MeasureLine":
                    strResourceNamePre = "InputLine";
                    strResourceKeyValue0 = strResourceNamePre + "StartPointX";
                    strResourceKeyValue1 = strResourceNamePre + "StartPointY";
                    strResourceKeyValue2 = strResourceNamePre + "EndPointX";
                    strResourceKeyValue3 = strResourceNamePre + "EndPointY";
                    strResourceKeyValue4 = strResourceNamePre + "Angle";
                    break;
                case "MeasureLine1":
                    strResourceNamePre = "InputLine1";
                    strResourceKeyValue0 = strResourceNamePre + "StartPointX";
                    strResourceKeyValue1 = strResourceNamePre + "StartPointY";
                    strResourceKeyValue2 = strResourceNamePre + "EndPointX";
                    strResourceKeyValue3 = strResourceNamePre + "EndPointY";
                    strResourceKeyValue4 = strResourceNamePre + "Angle";
                    break;
                case "MeasureLine2":
                    strResourceNamePre = "InputLine2";
                    strResourceKeyValue0 = strResourceNamePre + "StartPointX";
                    strResourceKeyValue1 = strResourceNamePre + "StartPointY";
                    strResourceKeyValue2 = strResourceNamePre + "EndPointX";
                    strResourceKeyValue3 = strResourceNamePre + "EndPointY";
                    strResourceKeyValue4 = strResourceNamePre + "Angle";
                    break;
                case "OutputResultLine":
                    strResourceKeyValue0 = "StartX";
                    strResourceKeyValue1 = "StartY";
                    strResourceKeyValue2 = "EndX";
                    strResourceKeyValue3 = "EndY";
                    strResourceKeyValue4 = "LineAngle";
                    break;
                case "EdgeMidLine":
                    strResourceKeyValue0 = "LineMidStartPointX";
                    strResourceKeyValue1 = "LineMidStartPointY";
                    strResourceKeyValue2 = "LineMidEndPointX";
                    strResourceKeyValue3 = "LineMidEndPointY";
                    strResourceKeyValue4 = "LineMidAngle";
                    break;
                case "LinesInfo":
                    strResourceKeyValue0 = "StartPointX";
                    strResourceKeyValue1 = "StartPointY";
                    strResourceKeyValue2 = "EndPointX";
                    strResourceKeyValue3 = "EndPointY";
                    strResourceKeyValue4 = "LineAngle";
                    break;
                case "StandardLine":
                    strResourceKeyValue0 = "StandardLinePointStartX";
                    strResourceKeyValue1 = "StandardLinePointStartY";
                    strResourceKeyValue2 = "StandardLinePointEndX";
                    strResourceKeyValue3 = "StandardLinePointEndY";
                    strResourceKeyValue4 = "StandardLineAngle";
                    break;
                // InputOutLine sets no angle key, so it keeps the default InputOutLineAngle built
                // from its own name.
                case "InputOutLine":
                    strResourceKeyValue0 = "InOutLinePointStartX";
                    strResourceKeyValue1 = "InOutLinePointStartY";
                    strResourceKeyValue2 = "InOutLinePointEndX";
                    strResourceKeyValue3 = "InOutLinePointEndY";
                    break;
                case "MedianLine":
                    strResourceKeyValue0 = "LineMidStartPointX";
                    strResourceKeyValue1 = "LineMidStartPointY";
                    strResourceKeyValue2 = "LineMidEndPointX";
                    strResourceKeyValue3 = "LineMidEndPointY";
                    strResourceKeyValue4 = "LineAngle";
                    break;
                // These cases replace only the angle key; the coordinates keep the name-prefixed
                // defaults. For example, ParallelLine1 reads ParallelLine1StartPointX but
                // InputLineAngle.
                case "AngleBisector":
                    strResourceKeyValue4 = "AngleBisectorLineAngle";
                    break;
                case "ParallelLine":
                case "ParallelLine1":
                case "ParallelLine2":
                    strResourceKeyValue4 = "InputLineAngle";
                    break;
                case "VerticalLine":
                    strResourceKeyValue4 = "OutputLineAngle";
                    break;
                // The two distance lines read their endpoints from the point-0 and point-1 columns
                // and share the bare Angle key.
                case "MinDistMatchedLine":
                    strResourceKeyValue0 = "MinDistPoint0X";
                    strResourceKeyValue1 = "MinDistPoint0Y";
                    strResourceKeyValue2 = "MinDistPoint1X";
                    strResourceKeyValue3 = "MinDistPoint1Y";
                    strResourceKeyValue4 = "Angle";
                    break;
                case "MaxDistMatchedLine":
                    strResourceKeyValue0 = "MaxDistPoint0X";
                    strResourceKeyValue1 = "MaxDistPoint0Y";
                    strResourceKeyValue2 = "MaxDistPoint1X";
                    strResourceKeyValue3 = "MaxDistPoint1Y";
                    strResourceKeyValue4 = "Angle";
                    break;
                case "ListOutputResultLine":
                    strResourceKeyValue0 = "ListStartX";
                    strResourceKeyValue1 = "ListStartY";
                    strResourceKeyValue2 = "ListEndX";
                    strResourceKeyValue3 = "ListEndY";
                    strResourceKeyValue4 = "ListLineAngle";
                    break;
                default:
                    // Unlisted names containing EdgeLine take their last character as an index.
                    // EdgeLine2 reads Line2StartPointX, Line2StartPointY, Line2EndPointX,
                    // Line2EndPointY and Line2Angle. Other unlisted names keep the name-prefixed
                    // defaults.
                    if (propInfo.Name.Contains("EdgeLine"))
                    {
                        strResourceNamePre = propInfo.Name.Substring(propInfo.Name.Length - 1);
                        strResourceKeyValue0 = "Line" + strResourceNamePre + "StartPointX";
                        strResourceKeyValue1 = "Line" + strResourceNamePre + "StartPointY";
                        strResourceKeyValue2 = "Line" + strResourceNamePre + "EndPointX";
                        strResourceKeyValue3 = "Line" + strResourceNamePre + "EndPointY";
                        strResourceKeyValue4 = "Line" + strResourceNamePre + "Angle";
                    }

                    break;
            }

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue4 = IntPtr.Zero;
            // The count includes the angle column when it is found. Example: coordinates with 3
            // values and an angle with 2 values give 2 lines.
            int nSumDataCount = int.MaxValue;

            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                    {
                        ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                    {
                        ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                    {
                        ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue3 && astrResName[Index] == strResourceKeyValue3)
                    {
                        ptrResourceKeyValue3 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue4 && astrResName[Index] == strResourceKeyValue4)
                    {
                        ptrResourceKeyValue4 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                }

                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Five hits stop the scan; without an angle entry the loop runs to the end of
                    // the list.
                    if (nSumCount >= 5)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // The angle pointer is absent from this check, which is what makes the angle optional.
            if (IntPtr.Zero == ptrResourceKeyValue0 || IntPtr.Zero == ptrResourceKeyValue1 || IntPtr.Zero == ptrResourceKeyValue2 || IntPtr.Zero == ptrResourceKeyValue3 || int.MaxValue == nSumDataCount)
                return;
            unsafe
            {
                float* fresourceKeyValue0 = (float*)ptrResourceKeyValue0.ToPointer();
                float* fresourceKeyValue1 = (float*)ptrResourceKeyValue1.ToPointer();
                float* fresourceKeyValue2 = (float*)ptrResourceKeyValue2.ToPointer();
                float* fresourceKeyValue3 = (float*)ptrResourceKeyValue3.ToPointer();
                // IntPtr.Zero converts to a null pointer, so the null tests below detect a missing
                // angle column.
                float* fresourceKeyValue4 = (float*)ptrResourceKeyValue4.ToPointer();


                Line resultModuleParam = new Line();
                if (!bMultiRes)
                {
                    resultModuleParam.StartPoint.X = *fresourceKeyValue0;
                    resultModuleParam.StartPoint.Y = *fresourceKeyValue1;
                    resultModuleParam.EndPoint.X = *fresourceKeyValue2;
                    resultModuleParam.EndPoint.Y = *fresourceKeyValue3;
                    if(null != fresourceKeyValue4)
                    {
                        resultModuleParam.Angle = *fresourceKeyValue4;
                    }
                    
                    // The line is assigned with or without an angle.
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }
                else
                {
                    List<Line> listresultModuleParam = new List<Line>(nSumDataCount);
                    // The angle test is made once outside the loop; the two loops otherwise build
                    // identical lines.
                    if(null != fresourceKeyValue4)
                    {
                        for (int i = 0; i < nSumDataCount; i++)
                        {
                            resultModuleParam = new Line();
                            resultModuleParam.StartPoint.X = fresourceKeyValue0[i];
                            resultModuleParam.StartPoint.Y = fresourceKeyValue1[i];
                            resultModuleParam.EndPoint.X = fresourceKeyValue2[i];
                            resultModuleParam.EndPoint.Y = fresourceKeyValue3[i];
                            resultModuleParam.Angle = fresourceKeyValue4[i];
                            listresultModuleParam.Add(resultModuleParam);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < nSumDataCount; i++)
                        {
                            resultModuleParam = new Line();
                            resultModuleParam.StartPoint.X = fresourceKeyValue0[i];
                            resultModuleParam.StartPoint.Y = fresourceKeyValue1[i];
                            resultModuleParam.EndPoint.X = fresourceKeyValue2[i];
                            resultModuleParam.EndPoint.Y = fresourceKeyValue3[i];
                            listresultModuleParam.Add(resultModuleParam);
                        }
                    }
                    
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }
            }
        }

        /// <summary>
        /// Builds a MatchOutline from the first type-5 entry with at least one value, chosen by
        /// type only and not by name, and uses only its first chunk. Depending on nUseRealData and
        /// the shallow flag, it keeps a shared-memory handle, keeps the native pointer and length,
        /// or copies the points into MatchOutlinePoints. It returns after that entry and assigns
        /// nothing when none exists.
        /// </summary>
        private static unsafe void SetOutLineResultData(PropertyInfo propInfo
                                , ref int nIndexOffset
                                , ref uint[] anResIndex
                                , ref string[] astrResName
                                , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                , ref CModuleResultBase stModuBase
                                , bool bIsShallowCopy
                                , uint nExecuteCount)
        {
            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; i++)
            {
                Index = anResIndex[i];
                // The property name is never compared, so which type-5 entry is used depends only
                // on its slot in arrResIndex.
                if (5 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    MatchOutline resultModuleParam = new MatchOutline();

                    // Chunks are marshaled from pChunkValue, but only element 0 decides the
                    // result.
                    ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX[] chunkValues = ExternalCallHelper.PtrToStructurs<ImvsSdkDefine.IMVS_MODULE_CHUNK_VALUE_EX>(astModuRes[Index].pChunkValue, astModuRes[Index].nValueNum);

                    // For nUseRealData 0 or 2, strValue is handed to SharedMemoryItemVM with the
                    // execute count. A value of 1 uses pData and nLen instead. Any other value
                    // sets neither and leaves an empty MatchOutline.
                    if (chunkValues[0].nUseRealData == 0 || 2 == chunkValues[0].nUseRealData)
                    {
                        SharedMemoryItemVM sharedMemObj = new SharedMemoryItemVM(chunkValues[0].strValue, nExecuteCount);
                        // Shallow mode stores the handle itself and copies no points.
                        if (bIsShallowCopy)
                        {
                            resultModuleParam.sharedMemObj = sharedMemObj;
                        }
                        else
                        {
                            IntPtr pData = sharedMemObj.GetDataPtr();
                            if (IntPtr.Zero != pData)
                            {
                                int nPointSize = Marshal.SizeOf(typeof(MatchPoint));
                                // The point count is the byte length divided by the marshaled
                                // MatchPoint size, rounded down. For example, 100 bytes of 12-byte
                                // points yield 8 points, and the last 4 bytes are ignored.
                                int nDatalen = (int)sharedMemObj.DataLen / nPointSize;
                                MatchPoint* point = (MatchPoint*)pData.ToPointer();
                                // A zero pData skips this block, so MatchOutlinePoints keeps
                                // whatever a new MatchOutline starts with.
                                resultModuleParam.MatchOutlinePoints = new List<MatchPoint>(nDatalen);
                                for (int j = 0; j < nDatalen; j++)
                                {
                                    resultModuleParam.MatchOutlinePoints.Add(point[j]);
                                }
                            }
                            // KeepAlive keeps sharedMemObj reachable until the copy loop has
                            // finished reading through pData.
                            System.GC.KeepAlive(sharedMemObj);
                        }
                    }

                    if (1 == chunkValues[0].nUseRealData)
                    {
                        if (bIsShallowCopy)
                        {
                            // Shallow mode stores the raw pointer and length, so the outline
                            // depends on that native memory staying valid after this call.
                            resultModuleParam.dataPtr = chunkValues[0].pData;
                            resultModuleParam.dataLen = chunkValues[0].nLen;
                        }
                        else
                        {
                            if (IntPtr.Zero != chunkValues[0].pData)
                            {
                                int nPointSize = Marshal.SizeOf(typeof(MatchPoint));
                                // Same division as for shared memory: nLen bytes over the
                                // MatchPoint size, remainder dropped.
                                int nDatalen = (int)chunkValues[0].nLen / nPointSize;
                                MatchPoint* point = (MatchPoint*)chunkValues[0].pData.ToPointer();
                                resultModuleParam.MatchOutlinePoints = new List<MatchPoint>(nDatalen);
                                for (int j = 0; j < nDatalen; j++)
                                {
                                    resultModuleParam.MatchOutlinePoints.Add(point[j]);
                                }
                            }
                        }
                    }



                    // Assigned once the entry is found, even if neither data path produced points.
                    propInfo.SetValue(stModuBase, resultModuleParam, null);


                    //算法结果是有序的，此处用于加速
                    if (!(i > nIndexOffset))
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when any character satisfies char.IsNumber, which also accepts Unicode
        /// numeric characters beyond 0 to 9. An empty string returns false.
        /// </summary>
        bool HasNumber(string strInput)
        {
          
            foreach (char c in strInput)
            {
                if (char.IsNumber(c))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a point, or a list of points, from an X and a Y column that may be either float
        /// (type 2) or int (type 1). Each type has its own pointers and counter, and the scan stops
        /// as soon as either type has both columns. The matched pair is then read, with int values
        /// widened to float.
        /// </summary>
        private unsafe void SetPointFResultData(PropertyInfo propInfo
                                , ref int nIndexOffset
                                , ref uint[] anResIndex
                                , ref string[] astrResName
                                , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {

            // The default keys append X and Y to the property name, so an unlisted Foo reads FooX
            // and FooY.
            string strResourceKeyValue0 = propInfo.Name + "X";
            string strResourceKeyValue1 = propInfo.Name + "Y";
            switch (propInfo.Name)
            {
                case "PointsAssemble":
                case "OutputPoint":
                    strResourceKeyValue0 = "PointX";
                    strResourceKeyValue1 = "PointY";
                    break;
                case "Midpoint":
                    strResourceKeyValue0 = "PointMidX";
                    strResourceKeyValue1 = "PointMidY";
                    break;
                case "MeasurePoint":
                    strResourceKeyValue0 = "InputPointX";
                    strResourceKeyValue1 = "InputPointY";
                    break;
                case "MeasurePoint1":
                    strResourceKeyValue0 = "InputPoint1X";
                    strResourceKeyValue1 = "InputPoint1Y";
                    break;
                case "MeasurePoint2":
                    strResourceKeyValue0 = "InputPoint2X";
                    strResourceKeyValue1 = "InputPoint2Y";
                    break;
                // FootPoint and the Intersection1/Intersection2 keys end in lowercase x and y; the
                // string comparison is exact, so case matters.
                case "FootPoint":
                    strResourceKeyValue0 = "PointProjx";
                    strResourceKeyValue1 = "PointProjy";
                    break;
                case "OutputFittingPoint":
                    strResourceKeyValue0 = "FitPointX";
                    strResourceKeyValue1 = "FitPointY";
                    break;
                case "CaliperPoint":
                    strResourceKeyValue0 = "CalipIdeaPointX";
                    strResourceKeyValue1 = "CalipIdeaPointY";
                    break;
                case "ContourPoint":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "Line0ContourPoint":
                    strResourceKeyValue0 = "Edge0PointX";
                    strResourceKeyValue1 = "Edge0PointY";
                    break;
                case "Line1ContourPoint":
                    strResourceKeyValue0 = "Edge1PointX";
                    strResourceKeyValue1 = "Edge1PointY";
                    break;
                case "Line2ContourPoint":
                    strResourceKeyValue0 = "Edge2PointX";
                    strResourceKeyValue1 = "Edge2PointY";
                    break;
                case "Line3ContourPoint":
                    strResourceKeyValue0 = "Edge3PointX";
                    strResourceKeyValue1 = "Edge3PointY";
                    break;
                case "Line4ContourPoint":
                    strResourceKeyValue0 = "Edge4PointX";
                    strResourceKeyValue1 = "Edge4PointY";
                    break;
                case "EdgePoints":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "EdgePoint":
                    strResourceKeyValue0 = "CaliperEdgePointX";
                    strResourceKeyValue1 = "CaliperEdgePointY";
                    break;
                case "TopPoint":
                    strResourceKeyValue0 = "PeakPointX";
                    strResourceKeyValue1 = "PeakPointY";
                    break;
                case "EdgesInfo":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "EdgePoint0":
                    strResourceKeyValue0 = "CaliperEdge0PointX";
                    strResourceKeyValue1 = "CaliperEdge0PointY";
                    break;
                case "EdgePoint1":
                    strResourceKeyValue0 = "CaliperEdge1PointX";
                    strResourceKeyValue1 = "CaliperEdge1PointY";
                    break;
                case "CaliperCorner":
                    strResourceKeyValue0 = "CornerPointX";
                    strResourceKeyValue1 = "CornerPointY";
                    break;
                case "RotAxisPoint":
                    strResourceKeyValue0 = "RotCenterImageX";
                    strResourceKeyValue1 = "RotCenterImageY";
                    break;
                case "RotPhysicalPoint":
                    strResourceKeyValue0 = "RotCenterWorldX";
                    strResourceKeyValue1 = "RotCenterWorldY";
                    break;
                case "CalibImagePoint":
                    strResourceKeyValue0 = "OutImagePointX";
                    strResourceKeyValue1 = "OutImagePointY";
                    break;
                case "CalibPhysicalPoint":
                    strResourceKeyValue0 = "WorldPointX";
                    strResourceKeyValue1 = "WorldPointY";
                    break;
                case "CalibrationPoint":
                    strResourceKeyValue0 = "CalibPointX";
                    strResourceKeyValue1 = "CalibPointY";
                    break;
                case "Intersection":
                    strResourceKeyValue0 = "L2LPointInterX";
                    strResourceKeyValue1 = "L2LPointInterY";
                    break;
                case "Intersection1":
                    strResourceKeyValue0 = "PointInter1x";
                    strResourceKeyValue1 = "PointInter1y";
                    break;
                case "Intersection2":
                    strResourceKeyValue0 = "PointInter2x";
                    strResourceKeyValue1 = "PointInter2y";
                    break;
                case "CornerPoint":
                    strResourceKeyValue0 = "CodePosX";
                    strResourceKeyValue1 = "CodePosY";
                    break;
                case "CaliperIdeaPoint":
                    strResourceKeyValue0 = "CalipIdeaPointX";
                    strResourceKeyValue1 = "CalipIdeaPointY";
                    break;
                case "CurrentCornersPoint":
                    strResourceKeyValue0 = "CornersCurPointX";
                    strResourceKeyValue1 = "CornersCurPointY";
                    break;
                case "ObjectCornersPoint":
                    strResourceKeyValue0 = "CornersObjPointX";
                    strResourceKeyValue1 = "CornersObjPointY";
                    break;
                case "ProjectionCornersPoint":
                    strResourceKeyValue0 = "CornersProPointX";
                    strResourceKeyValue1 = "CornersProPointY";
                    break;
                case "CircleCoutourPoint":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "CentroidPoint":
                    strResourceKeyValue0 = "CentroidX";
                    strResourceKeyValue1 = "CentroidY";
                    break;
                case "MidLineCoutourPoint":
                    strResourceKeyValue0 = "EdgeMidPointX";
                    strResourceKeyValue1 = "EdgeMidPointY";
                    break;
                case "LinearContourPoint":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "TransPoint":
                    strResourceKeyValue0 = "WorldPointX";
                    strResourceKeyValue1 = "WorldPointY";
                    break;
                case "PosXVector":
                    strResourceKeyValue0 = "CalibOriPointXVecX";
                    strResourceKeyValue1 = "CalibOriPointXVecY";
                    break;
                case "PosYVector":
                    strResourceKeyValue0 = "CalibOriPointYVecX";
                    strResourceKeyValue1 = "CalibOriPointYVecY";
                    break;
                case "InOutRotateCenter":
                    strResourceKeyValue0 = "InOutRotatePointX";
                    strResourceKeyValue1 = "InOutRotatePointY";
                    break;
                case "InputOutPoint":
                    strResourceKeyValue0 = "InOutPointX";
                    strResourceKeyValue1 = "InOutPointY";
                    break;
                case "OutputFittingPoint1":
                    strResourceKeyValue0 = "FitPoint1X";
                    strResourceKeyValue1 = "FitPoint1Y";
                    break;
                case "OutputFittingPoint2":
                    strResourceKeyValue0 = "FitPoint2X";
                    strResourceKeyValue1 = "FitPoint2Y";
                    break;
                case "PolyonContourPoint":
                    strResourceKeyValue0 = "EdgePointX";
                    strResourceKeyValue1 = "EdgePointY";
                    break;
                case "RotCenterImagePoint":
                    strResourceKeyValue0 = "RotCenterImagePointX";
                    strResourceKeyValue1 = "RotCenterImagePointY";
                    break;
                case "RotCenterWorldPoint":
                    strResourceKeyValue0 = "RotCenterWorldPointX";
                    strResourceKeyValue1 = "RotCenterWorldPointY";
                    break;
                case "SnapImagePoint":
                    strResourceKeyValue0 = "SnapImagePointX";
                    strResourceKeyValue1 = "SnapImagePointY";
                    break;
                case "SnapWorldPoint":
                    strResourceKeyValue0 = "SnapWorldPointX";
                    strResourceKeyValue1 = "SnapWorldPointY";
                    break;
                case "TeachWorldPoint":
                    strResourceKeyValue0 = "TeachWorldPointX";
                    strResourceKeyValue1 = "TeachWorldPointY";
                    break;
                case "SnapWorldCurPoint":
                    strResourceKeyValue0 = "SnapWorldCurPointX";
                    strResourceKeyValue1 = "SnapWorldCurPointY";
                    break;
                case "SnapWorldObjPoint":
                    strResourceKeyValue0 = "SnapWorldObjPointX";
                    strResourceKeyValue1 = "SnapWorldObjPointY";
                    break;
                case "GluePathAll":
                    strResourceKeyValue0 = "GluePointX";
                    strResourceKeyValue1 = "GluePointY";
                    break;
                case "DstOutputPoint":
                    strResourceKeyValue0 = "DstPointX";
                    strResourceKeyValue1 = "DstPointY";
                    break;
                case "RunParam_EdgePoint":
                    strResourceKeyValue0 = "CaliperEdgePointX";
                    strResourceKeyValue1 = "CaliperEdgePointY";
                    break;
                case "RunParam_EdgePoint0":
                    strResourceKeyValue0 = "CaliperEdge0PointX";
                    strResourceKeyValue1 = "CaliperEdge0PointY";
                    break;
                case "RunParam_EdgePoint1":
                    strResourceKeyValue0 = "CaliperEdge1PointX";
                    strResourceKeyValue1 = "CaliperEdge1PointY";
                    break;
                case "EdgePosMinDistIndexPoint":
                    strResourceKeyValue0 = "MinDistPointX";
                    strResourceKeyValue1 = "MinDistPointY";
                    break;
                case "EdgePosMaxDistIndexPoint":
                    strResourceKeyValue0 = "MaxDistPointX";
                    strResourceKeyValue1 = "MaxDistPointY";
                    break;
                case "ListOutputPoint":
                    strResourceKeyValue0 = "ListPointX";
                    strResourceKeyValue1 = "ListPointY";
                    break;
                case "EllipseCoutourPoint":
                    strResourceKeyValue0 = "EllipseCoutourPointX";
                    strResourceKeyValue1 = "EllipseCoutourPointY";
                    break;
                case "ObjIdPosition":
                    strResourceKeyValue0 = "ObjIdPointX";
                    strResourceKeyValue1 = "ObjIdPointY";
                    break;
                default:
                    // Unlisted names containing Vertex append PointX and PointY: Vertex3 reads
                    // Vertex3PointX and Vertex3PointY.
                    if (propInfo.Name.Contains("Vertex"))
                    {
                        strResourceKeyValue0 = propInfo.Name + "PointX" ;
                        strResourceKeyValue1 = propInfo.Name + "PointY";

                    }
                    else if (HasNumber(propInfo.Name) && propInfo.Name.Contains("GluePath"))
                    {
                        // GluePath names with a digit move the text after GluePath to the end of
                        // the key: GluePath2 reads GluePointX2 and GluePointY2.
                        string strKeyName = "GluePath";
                        int nPos = propInfo.Name.IndexOf(strKeyName);
                        string strKeyName2 = propInfo.Name.Substring(nPos + strKeyName.Length);

                        strResourceKeyValue0 = "GluePointX"+ strKeyName2;
                        strResourceKeyValue1 = "GluePointY" + strKeyName2;
                    }
                    break;
            }


            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue0_int = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1_int = IntPtr.Zero;
            // nSumDataCount is the minimum over every matched column of either type, including a
            // column from a pair that never completed. Example: a float X with 3 values, then int
            // X and int Y with 5 values each, give 3 points taken from the int columns.
            int nSumDataCount = int.MaxValue;

            bool isFound = false;
            uint nSumCount = 0;
            uint nSumCount_int = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                // The value-count test comes first, and the type then selects which pointer set
                // the name is checked against.
                if (astModuRes[Index].nValueNum > 0)
                {

                    if (2 == astModuRes[Index].nParamType)
                    {
                        if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                        {
                            ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                        {
                            ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                    }
                    else if (1 == astModuRes[Index].nParamType)
                    {
                        // The same two key names are tried against int entries, so a result may
                        // supply coordinates of either type under identical names.
                        if (IntPtr.Zero == ptrResourceKeyValue0_int && astrResName[Index] == strResourceKeyValue0)
                        {
                            ptrResourceKeyValue0_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue1_int && astrResName[Index] == strResourceKeyValue1)
                        {
                            ptrResourceKeyValue1_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                    }
                }


                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Stopping at the first complete pair means at most one pair is complete
                    // afterwards, so at most one of the assignments below runs.
                    if (nSumCount >= 2 || nSumCount_int >= 2)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Matching nothing returns early. A single column or an incomplete mixed pair gets
            // past this check but assigns nothing below, leaving the property unchanged.
            if (int.MaxValue == nSumDataCount)
                return;
            PointF resultModuleParam = new PointF();

            if (!bMultiRes)
            {
                // The scalar form reads element 0 of the float pair.
                if (IntPtr.Zero != ptrResourceKeyValue0 && IntPtr.Zero != ptrResourceKeyValue1)
                {
                    float* pvalues = (float*)ptrResourceKeyValue0.ToPointer();
                    float* pmoduvalues = (float*)ptrResourceKeyValue1.ToPointer();
                    resultModuleParam.X = *pvalues;
                    resultModuleParam.Y = *pmoduvalues;
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }

                if (IntPtr.Zero != ptrResourceKeyValue0_int && IntPtr.Zero != ptrResourceKeyValue1_int)
                {
                    int* pvalues = (int*)ptrResourceKeyValue0_int.ToPointer();
                    int* pmoduvalues = (int*)ptrResourceKeyValue1_int.ToPointer();
                    // int values are widened to float on assignment, so 7 becomes 7.0.
                    resultModuleParam.X = *pvalues;
                    resultModuleParam.Y = *pmoduvalues;
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }

            }
            else
            {
                // The list is allocated before it is known whether a complete pair exists; without
                // one it is never assigned.
                List<PointF> listresultModuleParam = new List<PointF>(nSumDataCount);
                if (IntPtr.Zero != ptrResourceKeyValue0 && IntPtr.Zero != ptrResourceKeyValue1)
                {
                    float* pfvalues = (float*)ptrResourceKeyValue0.ToPointer();
                    float* pfmoduvalues = (float*)ptrResourceKeyValue1.ToPointer();
                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new PointF();
                        resultModuleParam.X = pfvalues[i];
                        resultModuleParam.Y = pfmoduvalues[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }

                if (IntPtr.Zero != ptrResourceKeyValue0_int && IntPtr.Zero != ptrResourceKeyValue1_int)
                {
                    int* pvalues = (int*)ptrResourceKeyValue0_int.ToPointer();
                    int* pmoduvalues = (int*)ptrResourceKeyValue1_int.ToPointer();

                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new PointF();
                        resultModuleParam.X = pvalues[i];
                        resultModuleParam.Y = pmoduvalues[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }

            }
        }

        /// <summary>
        /// Builds a RectBox from five float columns: centre X, centre Y, width, height and angle.
        /// All five are required; otherwise the property is left unchanged.
        /// </summary>
        private unsafe void SetRectBoxResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            string strResourceKeyValue0 = "CenterX";
            string strResourceKeyValue1 = "CenterY";
            string strResourceKeyValue2 = "Width";
            string strResourceKeyValue3 = "Height";
            string strResourceKeyValue4 = "Angle";
            switch (propInfo.Name)
            {
                case "ROI":
                    strResourceKeyValue0 = "DetectCenterX";
                    strResourceKeyValue1 = "DetectCenterY";
                    strResourceKeyValue2 = "DetectWidth";
                    strResourceKeyValue3 = "DetectHeight";
                    strResourceKeyValue4 = "DetectAngle";
                    break;
                case "MatchRect":
                    strResourceKeyValue0 = "MatchBoxCenterX";
                    strResourceKeyValue1 = "MatchBoxCenterY";
                    strResourceKeyValue2 = "MatchBoxWidth";
                    strResourceKeyValue3 = "MatchBoxHeight";
                    strResourceKeyValue4 = "MatchBoxAngle";
                    break;
                case "CaliperBox":
                    strResourceKeyValue0 = "CaliperCenterX";
                    strResourceKeyValue1 = "CaliperCenterY";
                    strResourceKeyValue2 = "CaliperWidth";
                    strResourceKeyValue3 = "CaliperHeight";
                    strResourceKeyValue4 = "CaliperAngle";
                    break;
                case "CharRect":
                    strResourceKeyValue0 = "CharCenterX";
                    strResourceKeyValue1 = "CharCenterY";
                    strResourceKeyValue2 = "CharBoxWidth";
                    strResourceKeyValue3 = "CharBoxHeight";
                    strResourceKeyValue4 = "CharBoxAngle";
                    break;
                // Rect and MinBoudingRect keep the default CenterX and CenterY keys and change
                // only the size and angle keys.
                case "Rect":
                    strResourceKeyValue2 = "BoxWidth";
                    strResourceKeyValue3 = "BoxHeight";
                    strResourceKeyValue4 = "BoxAngle";
                    break;
                case "MinBoudingRect":
                    strResourceKeyValue2 = "BoxWidth";
                    strResourceKeyValue3 = "BoxHeight";
                    strResourceKeyValue4 = "Angle";
                    break;
                // TextBox and IdeaTrajCaliper prefix their own name, reading TextBoxCenterX
                // through TextBoxAngle, for example.
                case "TextBox":
                case "IdeaTrajCaliper":
                    strResourceKeyValue0 = propInfo.Name + strResourceKeyValue0;
                    strResourceKeyValue1 = propInfo.Name + strResourceKeyValue1;
                    strResourceKeyValue2 = propInfo.Name + strResourceKeyValue2;
                    strResourceKeyValue3 = propInfo.Name + strResourceKeyValue3;
                    strResourceKeyValue4 = propInfo.Name + strResourceKeyValue4;
                    break;
                case "CharInfoRect":
                    strResourceKeyValue0 = "StringCenterX";
                    strResourceKeyValue1 = "StringCenterY";
                    strResourceKeyValue2 = "StringBoxWidth";
                    strResourceKeyValue3 = "StringBoxHeight";
                    strResourceKeyValue4 = "StringBoxAngle";
                    break;
                case "_RectBox":
                    strResourceKeyValue0 = "RectCenterX";
                    strResourceKeyValue1 = "RectCenterY";
                    strResourceKeyValue2 = "RectWidth";
                    strResourceKeyValue3 = "RectHeight";
                    strResourceKeyValue4 = "RectAngle";
                    break;
                case "TargetInfoRect":
                    strResourceKeyValue0 = "ObjCenterX";
                    strResourceKeyValue1 = "ObjCenterY";
                    strResourceKeyValue2 = "ObjBoxWidth";
                    strResourceKeyValue3 = "ObjBoxHeight";
                    strResourceKeyValue4 = "ObjBoxAngle";
                    break;
                case "FlawRect":
                    strResourceKeyValue0 = "FlawCenterX";
                    strResourceKeyValue1 = "FlawCenterY";
                    strResourceKeyValue2 = "FlawWidth";
                    strResourceKeyValue3 = "FlawHeight";
                    strResourceKeyValue4 = "FlawAngle";
                    break;
                case "FlawBox":
                    strResourceKeyValue0 = "FlawBoxCenterX";
                    strResourceKeyValue1 = "FlawBoxCenterY";
                    strResourceKeyValue2 = "FlawBoxWidth";
                    strResourceKeyValue3 = "FlawBoxHeight";
                    strResourceKeyValue4 = "FlawBoxAngle";
                    break;
                case "MarkBox":
                    strResourceKeyValue0 = "MarkBoxCenterX";
                    strResourceKeyValue1 = "MarkBoxCenterY";
                    strResourceKeyValue2 = "MarkBoxWidth";
                    strResourceKeyValue3 = "MarkBoxHeight";
                    strResourceKeyValue4 = "MarkBoxAngle";
                    break;
                case "InspROI":
                    strResourceKeyValue0 = "InspDetectCenterX";
                    strResourceKeyValue1 = "InspDetectCenterY";
                    strResourceKeyValue2 = "InspDetectWidth";
                    strResourceKeyValue3 = "InspDetectHeight";
                    strResourceKeyValue4 = "InspDetectAngle";
                    break;
                case "OutputResultBox":
                    strResourceKeyValue0 = "BoxCenterX";
                    strResourceKeyValue1 = "BoxCenterY";
                    strResourceKeyValue2 = "BoxWidth";
                    strResourceKeyValue3 = "BoxHeight";
                    strResourceKeyValue4 = "BoxAngle";
                    break;
                case "MergeBox":
                    strResourceKeyValue0 = "MergeBoxCenterX";
                    strResourceKeyValue1 = "MergeBoxCenterY";
                    strResourceKeyValue2 = "MergeBoxWidth";
                    strResourceKeyValue3 = "MergeBoxHeight";
                    strResourceKeyValue4 = "MergeBoxAngle";
                    break;
                case "DivideRect":
                    strResourceKeyValue0 = "DivideRectCenterX";
                    strResourceKeyValue1 = "DivideRectCenterY";
                    strResourceKeyValue2 = "DivideRectWidth";
                    strResourceKeyValue3 = "DivideRectHeight";
                    strResourceKeyValue4 = "DivideRectAngle";
                    break;
                case "TrackRect":
                    strResourceKeyValue0 = "TrackRectCenterX";
                    strResourceKeyValue1 = "TrackRectCenterY";
                    strResourceKeyValue2 = "TrackRectWidth";
                    strResourceKeyValue3 = "TrackRectHeight";
                    strResourceKeyValue4 = "TrackRectAngle";
                    break;
                case "MinRowRect":
                    strResourceKeyValue0 = "MinRowRectCenterX";
                    strResourceKeyValue1 = "MinRowRectCenterY";
                    strResourceKeyValue2 = "MinRowRectBoxWidth";
                    strResourceKeyValue3 = "MinRowRectBoxHeight";
                    strResourceKeyValue4 = "MinRowRectAngle";
                    break;
                case "FixRect":
                    strResourceKeyValue0 = "FixRectCenterX";
                    strResourceKeyValue1 = "FixRectCenterY";
                    strResourceKeyValue2 = "FixRectBoxWidth";
                    strResourceKeyValue3 = "FixRectBoxHeight";
                    strResourceKeyValue4 = "FixRectAngle";
                    break;
                case "ListOutputResultBox":
                    strResourceKeyValue0 = "ListBoxCenterX";
                    strResourceKeyValue1 = "ListBoxCenterY";
                    strResourceKeyValue2 = "ListBoxWidth";
                    strResourceKeyValue3 = "ListBoxHeight";
                    strResourceKeyValue4 = "ListBoxAngle";
                    break;
                case "DetectROIs":
                    strResourceKeyValue0 = "DetectROIsCenterX";
                    strResourceKeyValue1 = "DetectROIsCenterY";
                    strResourceKeyValue2 = "DetectROIsWidth";
                    strResourceKeyValue3 = "DetectROIsHeight";
                    strResourceKeyValue4 = "DetectROIsAngle";
                    break;
                    case "MaxAreaInnerRect":
                    strResourceKeyValue0 = "MaxAreaInnerRectCenterX";
                    strResourceKeyValue1 = "MaxAreaInnerRectCenterY";
                    strResourceKeyValue2 = "MaxAreaInnerRectWidth";
                    strResourceKeyValue3 = "MaxAreaInnerRectHeight";
                    strResourceKeyValue4 = "MaxAreaInnerRectAngle";
                    break;
                default:
                    {
                        // A name with a digit that contains ROI uses its last character as the
                        // index: ROI2 reads Detect2CenterX, Detect2CenterY, Detect2Width,
                        // Detect2Height and Detect2Angle. Only the last character is taken, so
                        // ROI12 also reads Detect2 keys.
                        if (HasNumber(propInfo.Name))
                        {
                            if (propInfo.Name.Contains("ROI"))
                            {
                                string strResourceNamePre = propInfo.Name.Substring(propInfo.Name.Length - 1, 1);
                                strResourceKeyValue0 = "Detect" + strResourceNamePre + "CenterX";
                                strResourceKeyValue1 = "Detect" + strResourceNamePre + "CenterY";
                                strResourceKeyValue2 = "Detect" + strResourceNamePre + "Width";
                                strResourceKeyValue3 = "Detect" + strResourceNamePre + "Height";
                                strResourceKeyValue4 = "Detect" + strResourceNamePre + "Angle";
                            }
                            else
                            {
                                // Other numbered names put the text before Box in front and the
                                // last character at the end: MatchBox1 reads MatchCenterX1,
                                // MatchWidth1 and so on. Without Box the prefix is empty, so Rect3
                                // reads CenterX3.
                                string strResourceNamePre = propInfo.Name.Substring(propInfo.Name.Length - 1, 1);
                                int nBoxPos = propInfo.Name.IndexOf("Box");
                                string strPre = "";
                                if(nBoxPos >= 0)
                                {
                                    strPre = propInfo.Name.Remove(nBoxPos);
                                }
                                strResourceKeyValue0 = strPre + strResourceKeyValue0 + strResourceNamePre;
                                strResourceKeyValue1 = strPre + strResourceKeyValue1 + strResourceNamePre;
                                strResourceKeyValue2 = strPre + strResourceKeyValue2 + strResourceNamePre;
                                strResourceKeyValue3 = strPre + strResourceKeyValue3 + strResourceNamePre;
                                strResourceKeyValue4 = strPre + strResourceKeyValue4 + strResourceNamePre;
                            }
                        }
                        else
                        {
                            // Unnumbered names keep only the text before Box: SearchBox reads
                            // SearchCenterX, SearchWidth and SearchAngle. A name without Box falls
                            // back to the bare CenterX through Angle.
                            int nBoxPos = propInfo.Name.IndexOf("Box");
                            string strPre = "";
                            if (nBoxPos >= 0)
                            {
                                strPre = propInfo.Name.Remove(nBoxPos);
                            }
                            strResourceKeyValue0 = strPre + strResourceKeyValue0;
                            strResourceKeyValue1 = strPre + strResourceKeyValue1;
                            strResourceKeyValue2 = strPre + strResourceKeyValue2;
                            strResourceKeyValue3 = strPre + strResourceKeyValue3;
                            strResourceKeyValue4 = strPre + strResourceKeyValue4;
                        }


                        
                    }
                    break;
            }

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue4 = IntPtr.Zero;
            // The list length is the shortest of the five matched columns.
            int nSumDataCount = int.MaxValue;

            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                    {
                        ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                    {
                        ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                    {
                        ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue3 && astrResName[Index] == strResourceKeyValue3)
                    {
                        ptrResourceKeyValue3 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue4 && astrResName[Index] == strResourceKeyValue4)
                    {
                        ptrResourceKeyValue4 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }


                }


                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Five hits stop the scan.
                    if (nSumCount >= 5)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Unlike Line, the angle column is required here.
            if (IntPtr.Zero == ptrResourceKeyValue0 || IntPtr.Zero == ptrResourceKeyValue1 || IntPtr.Zero == ptrResourceKeyValue2 || IntPtr.Zero == ptrResourceKeyValue3 ||IntPtr.Zero == ptrResourceKeyValue4 || int.MaxValue == nSumDataCount)
                return;
            unsafe
            {
                float* fresourceKeyValue0 = (float*)ptrResourceKeyValue0.ToPointer();
                float* fresourceKeyValue1 = (float*)ptrResourceKeyValue1.ToPointer();
                float* fresourceKeyValue2 = (float*)ptrResourceKeyValue2.ToPointer();
                float* fresourceKeyValue3 = (float*)ptrResourceKeyValue3.ToPointer();
                float* fresourceKeyValue4 = (float*)ptrResourceKeyValue4.ToPointer();

                RectBox resultModuleParam = new RectBox();
                if (!bMultiRes)
                {
                    // The scalar form copies element 0 of each column.
                    resultModuleParam.CenterPoint.X = *fresourceKeyValue0;
                    resultModuleParam.CenterPoint.Y = *fresourceKeyValue1;
                    resultModuleParam.BoxWidth = *fresourceKeyValue2;
                    resultModuleParam.BoxHeight = *fresourceKeyValue3;
                    resultModuleParam.Angle = *fresourceKeyValue4;
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }
                else
                {
                    List<RectBox> listresultModuleParam = new List<RectBox>(nSumDataCount);
                    // One RectBox is built per index; with widths of 4 values and the other
                    // columns of 6, the list has 4 boxes.
                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new RectBox();
                        resultModuleParam.CenterPoint.X = fresourceKeyValue0[i];
                        resultModuleParam.CenterPoint.Y = fresourceKeyValue1[i];
                        resultModuleParam.BoxWidth = fresourceKeyValue2[i];
                        resultModuleParam.BoxHeight = fresourceKeyValue3[i];
                        resultModuleParam.Angle = fresourceKeyValue4[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }
            }
        }

        /// <summary>
        /// Builds an integer rectangle from X, Y, Width and Height columns, with BlobRect prefixing
        /// its own name, and accepts either int or float columns. Each type is tracked separately,
        /// and the scan stops once either type has all four. Float values are truncated toward zero
        /// by the int cast, so 12.7 becomes 12 and -3.6 becomes -3.
        /// </summary>
        private unsafe void SetRectIResultData(PropertyInfo propInfo
                                        , ref int nIndexOffset
                                        , ref uint[] anResIndex
                                        , ref string[] astrResName
                                        , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                        , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            string strResourceKeyValue0 = "X";
            string strResourceKeyValue1 = "Y";
            string strResourceKeyValue2 = "Width";
            string strResourceKeyValue3 = "Height";
            if (propInfo.Name == "BlobRect")
            {
                strResourceKeyValue0 = propInfo.Name + strResourceKeyValue0;
                strResourceKeyValue1 = propInfo.Name + strResourceKeyValue1;
                strResourceKeyValue2 = propInfo.Name + strResourceKeyValue2;
                strResourceKeyValue3 = propInfo.Name + strResourceKeyValue3;
            }

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue0_int = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1_int = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2_int = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3_int = IntPtr.Zero;
            int nSumDataCount = int.MaxValue;
            bool isFound = false;
            uint nSumCount = 0;
            uint nSumCount_int = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                // The value-count test comes first; the type then picks the int or the float
                // pointer set for the same four names.
                if (astModuRes[Index].nValueNum > 0)
                {
                    if (1 == astModuRes[Index].nParamType)
                    {
                        if (IntPtr.Zero == ptrResourceKeyValue0_int && astrResName[Index] == strResourceKeyValue0)
                        {
                            ptrResourceKeyValue0_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue1_int && astrResName[Index] == strResourceKeyValue1)
                        {
                            ptrResourceKeyValue1_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue2_int && astrResName[Index] == strResourceKeyValue2)
                        {
                            ptrResourceKeyValue2_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue3_int && astrResName[Index] == strResourceKeyValue3)
                        {
                            ptrResourceKeyValue3_int = astModuRes[Index].pIntValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount++;
                        }
                    }
                    else if (2 == astModuRes[Index].nParamType)
                    {
                        if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                        {
                            ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                        {
                            ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                        {
                            ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                        else if (IntPtr.Zero == ptrResourceKeyValue3 && astrResName[Index] == strResourceKeyValue3)
                        {
                            ptrResourceKeyValue3 = astModuRes[Index].pFloatValue;
                            nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                            isFound = true;
                            nSumCount_int++;
                        }
                    }
                }


                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // At most one of the two groups can be complete after the scan, so at most one
                    // of the assignments below runs.
                    if (nSumCount >= 4 || nSumCount_int >= 4)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Returns only when nothing matched; partial groups reach the checks below and assign
            // nothing.
            if (int.MaxValue == nSumDataCount)
                return;
            RectI resultModuleParam = new RectI();

            if (!bMultiRes)
            {
                if (IntPtr.Zero != ptrResourceKeyValue0_int && IntPtr.Zero != ptrResourceKeyValue1_int && IntPtr.Zero != ptrResourceKeyValue2_int && IntPtr.Zero != ptrResourceKeyValue3_int)
                {
                    int* pvalues0 = (int*)ptrResourceKeyValue0_int.ToPointer();
                    int* pvalues1 = (int*)ptrResourceKeyValue1_int.ToPointer();
                    int* pvalues2 = (int*)ptrResourceKeyValue2_int.ToPointer();
                    int* pvalues3 = (int*)ptrResourceKeyValue3_int.ToPointer();
                    resultModuleParam.RectPoint.X = *pvalues0;
                    resultModuleParam.RectPoint.Y = *pvalues1;
                    resultModuleParam.RectWidth = *pvalues2;
                    resultModuleParam.RectHeight = *pvalues3;
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }
                if (IntPtr.Zero != ptrResourceKeyValue0 && IntPtr.Zero != ptrResourceKeyValue1 && IntPtr.Zero != ptrResourceKeyValue2 && IntPtr.Zero != ptrResourceKeyValue3)
                {
                    float* pvalues0 = (float*)ptrResourceKeyValue0.ToPointer();
                    float* pvalues1 = (float*)ptrResourceKeyValue1.ToPointer();
                    float* pvalues2 = (float*)ptrResourceKeyValue2.ToPointer();
                    float* pvalues3 = (float*)ptrResourceKeyValue3.ToPointer();
                    // Each float is cast separately, so a width of 99.9 becomes 99.
                    resultModuleParam.RectPoint.X = (int)(* pvalues0);
                    resultModuleParam.RectPoint.Y = (int)(*pvalues1);
                    resultModuleParam.RectWidth = (int)(*pvalues2);
                    resultModuleParam.RectHeight = (int)(*pvalues3);
                    propInfo.SetValue(stModuBase, resultModuleParam, null);
                }
                

            }
            else
            {
                // The list is assigned only from a complete group, with length equal to the
                // shortest column matched of either type.
                List<RectI> listresultModuleParam = new List<RectI>(nSumDataCount);
                if (IntPtr.Zero != ptrResourceKeyValue0_int && IntPtr.Zero != ptrResourceKeyValue1_int && IntPtr.Zero != ptrResourceKeyValue2_int && IntPtr.Zero != ptrResourceKeyValue3_int)
                {
                    int* pIntValues0 = (int*)ptrResourceKeyValue0_int.ToPointer();
                    int* pIntValues1 = (int*)ptrResourceKeyValue1_int.ToPointer();
                    int* pIntValues2 = (int*)ptrResourceKeyValue2_int.ToPointer();
                    int* pIntValues3 = (int*)ptrResourceKeyValue3_int.ToPointer();

                    for (int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new RectI();
                        resultModuleParam.RectPoint.X = pIntValues0[i];
                        resultModuleParam.RectPoint.Y = pIntValues1[i];
                        resultModuleParam.RectWidth = pIntValues2[i];
                        resultModuleParam.RectHeight = pIntValues3[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }

                if (IntPtr.Zero != ptrResourceKeyValue0 && IntPtr.Zero != ptrResourceKeyValue1 && IntPtr.Zero != ptrResourceKeyValue2 && IntPtr.Zero != ptrResourceKeyValue3)
                {
                    float* pFloatValues0 = (float*)ptrResourceKeyValue0.ToPointer();
                    float* pFloatValues1 = (float*)ptrResourceKeyValue1.ToPointer();
                    float* pFloatValues2 = (float*)ptrResourceKeyValue2.ToPointer();
                    float* pFloatValues3 = (float*)ptrResourceKeyValue3.ToPointer();
                   
                    for(int i = 0; i < nSumDataCount; i++)
                    {
                        resultModuleParam = new RectI();
                        resultModuleParam.RectPoint.X = (int)pFloatValues0[i];
                        resultModuleParam.RectPoint.Y = (int)pFloatValues1[i];
                        resultModuleParam.RectWidth = (int)pFloatValues2[i];
                        resultModuleParam.RectHeight = (int)pFloatValues3[i];

                        listresultModuleParam.Add(resultModuleParam);
                    }
                    propInfo.SetValue(stModuBase, listresultModuleParam, null);
                }
            }
        }

        /// <summary>
        /// Builds an ellipse from five float columns: centre X, centre Y, major radius, minor
        /// radius and angle. Only OutputEllipse and OutputEllipseRing are given key names; for any
        /// other property the keys stay empty strings. All five columns must be found, otherwise
        /// the property is left unchanged.
        /// </summary>
        private unsafe void SetEllipseResultData(PropertyInfo propInfo
                                , ref int nIndexOffset
                                , ref uint[] anResIndex
                                , ref string[] astrResName
                                , ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_EX[] astModuRes
                                , ref CModuleResultBase stModuBase, bool bMultiRes = false)
        {
            string strResourceKeyValue0 = "";
            string strResourceKeyValue1 = "";
            string strResourceKeyValue2 = "";
            string strResourceKeyValue3 = "";
            string strResourceKeyValue4 = "";

            if (propInfo.Name == "OutputEllipse")
            {
                strResourceKeyValue0 = "OutputEllipseCenterX";
                strResourceKeyValue1 = "OutputEllipseCenterY";
                strResourceKeyValue2 = "OutputEllipseMajorRadius";
                strResourceKeyValue3 = "OutputEllipseMinorRadius";
                strResourceKeyValue4 = "OutputEllipseAngle";
            }
            else if (propInfo.Name == "OutputEllipseRing")
            {
                strResourceKeyValue0 = "OutputEllipseRingCenterX";
                strResourceKeyValue1 = "OutputEllipseRingCenterY";
                strResourceKeyValue2 = "OutputEllipseRingMajorRadius";
                strResourceKeyValue3 = "OutputEllipseRingMinorRadius";
                strResourceKeyValue4 = "OutputEllipseRingAngle";
            }

            IntPtr ptrResourceKeyValue0 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue1 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue2 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue3 = IntPtr.Zero;
            IntPtr ptrResourceKeyValue4 = IntPtr.Zero;
            // Same shortest-column rule: an angle with 2 values and the other columns with 3 give
            // 2 ellipses.
            int nSumDataCount = int.MaxValue;

            bool isFound = false;
            uint nSumCount = 0;

            uint Index = 0;
            for (int i = 0; i < anResIndex.Length; )
            {
                isFound = false;
                Index = anResIndex[i];
                if (2 == astModuRes[Index].nParamType && astModuRes[Index].nValueNum > 0)
                {
                    if (IntPtr.Zero == ptrResourceKeyValue0 && astrResName[Index] == strResourceKeyValue0)
                    {
                        ptrResourceKeyValue0 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue1 && astrResName[Index] == strResourceKeyValue1)
                    {
                        ptrResourceKeyValue1 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue2 && astrResName[Index] == strResourceKeyValue2)
                    {
                        ptrResourceKeyValue2 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue3 && astrResName[Index] == strResourceKeyValue3)
                    {
                        ptrResourceKeyValue3 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                    else if (IntPtr.Zero == ptrResourceKeyValue4 && astrResName[Index] == strResourceKeyValue4)
                    {
                        ptrResourceKeyValue4 = astModuRes[Index].pFloatValue;
                        nSumDataCount = Math.Min((int)astModuRes[Index].nValueNum, nSumDataCount);
                        isFound = true;
                        nSumCount++;
                    }
                }


                //算法结果是有序的，此处用于加速
                if (isFound)
                {
                    if (i < nIndexOffset)
                    {
                        anResIndex[i] = anResIndex[nIndexOffset];
                        anResIndex[nIndexOffset] = Index; nIndexOffset--;
                    }
                    else if (i == nIndexOffset)
                    {
                        nIndexOffset--; i++;
                    }
                    // Five hits stop the scan.
                    if (nSumCount >= 5)
                        break;
                }
                else
                {
                    i++;
                }

            }
            // Any missing column returns before a pointer is dereferenced.
            if (IntPtr.Zero == ptrResourceKeyValue0 || IntPtr.Zero == ptrResourceKeyValue1 || IntPtr.Zero == ptrResourceKeyValue2 || IntPtr.Zero == ptrResourceKeyValue3 || IntPtr.Zero == ptrResourceKeyValue4 || int.MaxValue == nSumDataCount)
                return;
            float* fresourceKeyValue0 = (float*)ptrResourceKeyValue0.ToPointer();
            float* fresourceKeyValue1 = (float*)ptrResourceKeyValue1.ToPointer();
            float* fresourceKeyValue2 = (float*)ptrResourceKeyValue2.ToPointer();
            float* fresourceKeyValue3 = (float*)ptrResourceKeyValue3.ToPointer();
            float* fresourceKeyValue4 = (float*)ptrResourceKeyValue4.ToPointer();

            Ellipse resultModuleParam = new Ellipse();
            if (!bMultiRes)
            {
                resultModuleParam.CenterPoint.X = *fresourceKeyValue0;
                resultModuleParam.CenterPoint.Y = *fresourceKeyValue1;
                resultModuleParam.MajorRadius = *fresourceKeyValue2;
                resultModuleParam.MinorRadius = *fresourceKeyValue3;
                resultModuleParam.Angle = *fresourceKeyValue4;
                propInfo.SetValue(stModuBase, resultModuleParam, null);
            }
            else
            {
                List<Ellipse> listresultModuleParam = new List<Ellipse>(nSumDataCount);
                // One Ellipse is built per index up to the shortest column.
                for (int i = 0; i < nSumDataCount; i++)
                {
                    resultModuleParam = new Ellipse();
                    resultModuleParam.CenterPoint.X = fresourceKeyValue0[i];
                    resultModuleParam.CenterPoint.Y = fresourceKeyValue1[i];
                    resultModuleParam.MajorRadius = fresourceKeyValue2[i];
                    resultModuleParam.MinorRadius = fresourceKeyValue3[i];
                    resultModuleParam.Angle = fresourceKeyValue4[i];
                    listresultModuleParam.Add(resultModuleParam);
                }
                propInfo.SetValue(stModuBase, listresultModuleParam, null);
            }
        }

        /// <summary>
        /// Builds a 3D image object from a preprocessed copy of the whole result list rather than
        /// from the shared permutation. Entries are scanned in list order, and later matches
        /// overwrite earlier ones. SetModuleResult calls this without isOptimizeImage, so from
        /// there the result is always an ImageBaseData3D.
        /// </summary>
        private void SetImageResultData3D(PropertyInfo propInfo, ref ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX stModuleResultex, ref CModuleResultBase stModuBase, bool isOptimizeImage = false)
        {
            // PreProData turns the raw list into a form whose entries, names and values are
            // indexed directly, so this method needs no pointer arithmetic.
            ImvsSdkDefine.IMVS_MODULE_RESULT_INFO_LIST_EX_Data stModuleResult = ServerSDKManager.serverSDKManager.mModuleManager.PreProData(stModuleResultex, false);
            string mode = "";
            string pointImgKeyName = "";
            string pointImgWidthKeyName = "";
            string pointImgHeightKeyName = "";
            string pointImgPixelFormatName = "";
            string xOffsetKeyName = "";
            string yOffsetKeyName = "";
            string zOffsetKeyName = "";
            string xScaleKeyName = "";
            string yScaleKeyName = "";
            string zScaleKeyName = "";
            string intensityImgKeyName = "";
            string intensityWidthKeyName = "";
            string intensityHeightKeyName = "";
            string intensityPixelFormatKeyName = "";
            ImageBaseData3D_Base resultModuleParam = null;
            if (isOptimizeImage)
                resultModuleParam = new ImageBaseData3D_V2();
            else
                resultModuleParam = new ImageBaseData3D();

            // For ImageData3D, the ImageMode entry picks the image keys: origin, point cloud or
            // range. The offset and scale keys are the same for every mode, and only point-cloud
            // mode switches the intensity keys to the PC-prefixed names. An unrecognised mode or a
            // missing ImageMode entry leaves the image key empty, and then nothing is loaded.
            if (propInfo.Name == "ImageData3D")
            {
                mode = "ImageMode";

                xOffsetKeyName = "Xoffset";
                yOffsetKeyName = "Yoffset";
                zOffsetKeyName = "Zoffset";
                xScaleKeyName = "Xscale";
                yScaleKeyName = "Yscale";
                zScaleKeyName = "Zscale";

                intensityImgKeyName = "IntensityImage";
                intensityWidthKeyName = "IntensityWidth";
                intensityHeightKeyName = "IntensityHeight";
                intensityPixelFormatKeyName = "IntensityPixelFormat";

                for (int i = 0; i < stModuleResult.nResultNum; i++)
                {
                    int type = (int)stModuleResult.pInfo[i].nParamType;
                    if (type == (int)(EnumModuleResultType.IMVS_MODULE_RESULT_TYPE_INT))
                    {
                        if (stModuleResult.pInfo[i].strParamName == mode)
                        {
                            if (stModuleResult.pInfo[i].nValueNum > 0)
                            {
                                // ImageMode is stored before the key choice, so the object reports
                                // the mode even when the mode matches none of the three names.
                                resultModuleParam.ImageMode = stModuleResult.pInfo[i].pIntValue[0];
                                if ((int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_ORIGIN == resultModuleParam.ImageMode)
                                {
                                    pointImgKeyName = "OriginImage";
                                    pointImgWidthKeyName = "OriginWidth";
                                    pointImgHeightKeyName = "OriginHeight";
                                    pointImgPixelFormatName = "OriginPixelFormat";
                                }
                                if ((int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_POINTCLOUD == resultModuleParam.ImageMode)
                                {
                                    pointImgKeyName = "PointCloudImage";
                                    pointImgWidthKeyName = "PointCloudWidth";
                                    pointImgHeightKeyName = "PointCloudHeight";
                                    pointImgPixelFormatName = "PointCloudPixelFormat";

                                    intensityImgKeyName = "PCIntensityImage";
                                    intensityWidthKeyName = "PCIntensityWidth";
                                    intensityHeightKeyName = "PCIntensityHeight";
                                    intensityPixelFormatKeyName = "PCIntensityPixelFormat";
                                }
                                if ((int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_RANGE == resultModuleParam.ImageMode)
                                {
                                    pointImgKeyName = "RangeImage";
                                    pointImgWidthKeyName = "RangeWidth";
                                    pointImgHeightKeyName = "RangeHeight";
                                    pointImgPixelFormatName = "RangePixelFormat";
                                }
                                
                                
                            }
                        }
                    }
                }
            }

            // RangeImageDataOut fixes the mode to range and uses Out-suffixed keys without reading
            // any ImageMode entry. Any other property name leaves every key empty and gets a bare
            // object.
            if(propInfo.Name == "RangeImageDataOut")
            {
                resultModuleParam.ImageMode = (int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_RANGE;
                pointImgKeyName = "RangeImageOut";
                pointImgWidthKeyName = "RangeWidthOut";
                pointImgHeightKeyName = "RangeHeightOut";
                pointImgPixelFormatName = "RangePixelFormatOut";

                xOffsetKeyName = "XoffsetOut";
                yOffsetKeyName = "YoffsetOut";
                zOffsetKeyName = "ZoffsetOut";
                xScaleKeyName = "XscaleOut";
                yScaleKeyName = "YscaleOut";
                zScaleKeyName = "ZscaleOut";

                intensityImgKeyName = "IntensityImageOut";
                intensityWidthKeyName = "IntensityWidthOut";
                intensityHeightKeyName = "IntensityHeightOut";
                intensityPixelFormatKeyName = "IntensityPixelFormatOut";
            }
           
           
                // Everything below needs an image key. Without one, the property receives the
                // object with at most ImageMode set.
                if (pointImgKeyName != "")
                {
                    // The mode's image is read into RangeImageData; an origin or point-cloud image
                    // of ImageBaseData3D moves to its own member after the loop.
                    if (isOptimizeImage)
                        (resultModuleParam as ImageBaseData3D_V2).RangeImageData = new RangeImageBaseData_V2 { IntensityImageData = new ImageBaseData_V2() };
                    else
                        (resultModuleParam as ImageBaseData3D).RangeImageData = new RangeImageBaseData { IntensityImageData = new ImageBaseData() };
                    // Unlike the other setters, this loop has no first-match guard, so a repeated
                    // name leaves the value of its last entry.
                    for (int i = 0; i < stModuleResult.nResultNum; i++)
                    {
                        switch (stModuleResult.pInfo[i].nParamType)
                        {
                            // Int entries supply sizes, pixel formats and offsets; the first value
                            // of each is used.
                            case (int)EnumModuleResultType.IMVS_MODULE_RESULT_TYPE_INT:
                                if (stModuleResult.pInfo[i].strParamName == pointImgWidthKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Width = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Width = stModuleResult.pInfo[i].pIntValue[0];

                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == pointImgHeightKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Height = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Height = stModuleResult.pInfo[i].pIntValue[0];

                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == pointImgPixelFormatName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Pixelformat = (VMPixelFormat)(stModuleResult.pInfo[i].pIntValue[0]);
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Pixelformat = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == xOffsetKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Xoffset = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Xoffset = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == yOffsetKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Yoffset = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Yoffset = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == zOffsetKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Zoffset = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Zoffset = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == intensityWidthKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.IntensityImageData.Width = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.IntensityImageData.Width = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == intensityHeightKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.IntensityImageData.Height = stModuleResult.pInfo[i].pIntValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.IntensityImageData.Height = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == intensityPixelFormatKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.IntensityImageData.Pixelformat = (VMPixelFormat)(stModuleResult.pInfo[i].pIntValue[0]);
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.IntensityImageData.Pixelformat = stModuleResult.pInfo[i].pIntValue[0];
                                    }
                                }
                                break;
                            // Float entries supply the three scale factors, again first value
                            // only.
                            case (int)EnumModuleResultType.IMVS_MODULE_RESULT_TYPE_FLOAT:
                                if (stModuleResult.pInfo[i].strParamName == xScaleKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Xscale = stModuleResult.pInfo[i].pFloatValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Xscale = stModuleResult.pInfo[i].pFloatValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == yScaleKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Yscale = stModuleResult.pInfo[i].pFloatValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Yscale = stModuleResult.pInfo[i].pFloatValue[0];
                                    }
                                }
                                else if (stModuleResult.pInfo[i].strParamName == zScaleKeyName)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.Zscale = stModuleResult.pInfo[i].pFloatValue[0];
                                        else
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.Zscale = stModuleResult.pInfo[i].pFloatValue[0];
                                    }
                                }

                                break;
                            case (int)EnumModuleResultType.IMVS_MODULE_RESULT_TYPE_CHUNK:
                                // Image bytes come from the first chunk of each matching entry,
                                // and DataLen is the length of the array GetData produces.
                                if (string.Compare(stModuleResult.pInfo[i].strParamName, pointImgKeyName) == 0)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                        {
                                            int imglen = 0;
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.ImageData = stModuleResult.pInfo[i].pImageValue[0].GetData(out imglen);
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.DataLen = (uint)imglen;
                                        }
                                        else
                                        {
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.ImageData = stModuleResult.pInfo[i].pImageValue[0].GetData();
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.DataLen = (UInt32)(stModuleResult.pInfo[i].pImageValue[0].GetData().Length);
                                        }
                                    }
                                }
                                else if (string.Compare(stModuleResult.pInfo[i].strParamName, intensityImgKeyName) == 0)
                                {
                                    if (stModuleResult.pInfo[i].nValueNum > 0)
                                    {
                                        if (isOptimizeImage)
                                        {
                                            int imglen = 0;
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.IntensityImageData.ImageData = stModuleResult.pInfo[i].pImageValue[0].GetData(out imglen);
                                            (resultModuleParam as ImageBaseData3D_V2).RangeImageData.IntensityImageData.DataLen = (uint)imglen;
                                        }
                                        else
                                        {
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.IntensityImageData.ImageData = stModuleResult.pInfo[i].pImageValue[0].GetData();
                                            (resultModuleParam as ImageBaseData3D).RangeImageData.IntensityImageData.DataLen = (UInt32)(stModuleResult.pInfo[i].pImageValue[0].GetData().Length);
                                        }
                                        
                                    }
                                }
                                break;

                            default:
                                break;


                        }
                    }
                    // The move of origin and point-cloud data applies only to ImageBaseData3D; an
                    // ImageBaseData3D_V2 keeps everything in RangeImageData.
                    ImageBaseData3D data3D = resultModuleParam as ImageBaseData3D;
                    if (null != data3D && (int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_ORIGIN == data3D.ImageMode)
                    {
                        RangeImageBaseData origin = data3D.RangeImageData;
                        // Origin mode copies just the 2D fields into a new ImageBaseData. Offsets,
                        // scales and intensity data read into RangeImageData are dropped along
                        // with it.
                        data3D.OriginImageData = new ImageBaseData { ImageData = origin.ImageData, DataLen = origin.DataLen, Width = origin.Width, Height = origin.Height, Pixelformat = origin.Pixelformat };
                        data3D.RangeImageData = null;
                    }
                    else if (null != data3D && (int)ImageModeEnum.IMVS_MODULE_IMAGE_MODE_POINTCLOUD == data3D.ImageMode)
                    {
                        // Point-cloud mode moves the whole range object, intensity data included,
                        // so nothing read in the loop is lost.
                        data3D.PointCloudImageData = data3D.RangeImageData;
                        data3D.RangeImageData = null;
                    }
                }
         

            // Assigned even when no key matched, so the property always ends up holding a new 3D
            // object after this call.
            propInfo.SetValue(stModuBase, resultModuleParam, null);
        }
    }
}
