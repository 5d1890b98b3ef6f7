/*
 * RoiManager writes region-of-interest settings into the module parameter object it holds. The
 * type-string constructor decides which ROI shapes are allowed. Each SetDrawRoi overload checks
 * that list, scales pixel geometry by the image size, and copies a native struct into unmanaged
 * memory. It then passes that struct to SetBinaryData under RoiName and frees the memory before
 * any failure code is thrown as VmException. The SetInherit and SetMaskImage methods first set
 * "ROIAreaType" ("0" for inherited ROI or blind areas, "1" for a mask image), then bind values to
 * named parameters through an InputItem.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace VM.PlatformSDKCS
{
    public class RoiManager
    {
        /// <summary>
        /// Parameter object that receives every ROI write; both construction paths set it, and all
        /// methods call into it.
        /// </summary>
        public CModuleParamBase RefModuParams { get; internal set; }
        /// <summary>
        /// Key passed to SetBinaryData, so each drawn ROI replaces the value stored under this one
        /// name.
        /// </summary>
        public string RoiName { get; internal set; }
        /// <summary>
        /// Whitelist consulted by every SetDrawRoi overload; a shape missing here makes that
        /// overload throw ERR_ROI_UNALLOWED.
        /// </summary>
        public RoiType[] RoiTypeAllowed { get; internal set; }

        /// <summary>
        /// Defaults to a fresh parameter object, the name "RoiType" and box-only drawing.
        /// </summary>
        public RoiManager()
        {
            RefModuParams = new CModuleParamBase();
            RoiName = "RoiType";
            RoiTypeAllowed = new RoiType[] { RoiType.ROI_TYPE_BOX };
        }

        /// <summary>
        /// roiType is matched by substring, so it must be non-null and may name several shapes. For
        /// example "Box,Polygon" yields [BOX, POLYGON]. A string with no known keyword yields an
        /// empty array, and every SetDrawRoi call then throws ERR_ROI_UNALLOWED.
        /// </summary>
        public RoiManager(CModuleParamBase moduParams, string roiName, string roiType)
        {
            RefModuParams = moduParams;
            RoiName = roiName;

            List<RoiType> roiTypes = new List<RoiType>();
            if (roiType.Contains("Full"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_IMAGE);
            }
            if (roiType.Contains("Box"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_BOX);
            }
            if (roiType.Contains("SectorRing"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_ANNULUS);
            }
            if (roiType.Contains("Polygon"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_POLYGON);
            }
            if (roiType.Contains("LineCaliper"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_LINECALIPER);
            }
            if (roiType.Contains("CircleCaliper"))
            {
                roiTypes.Add(RoiType.ROI_TYPE_CIRCLECALIPER);
            }
            RoiTypeAllowed = roiTypes.ToArray();
        }

        /// <summary>
        /// Writes a whole-image ROI in normalized units: center (0.5, 0.5) with width and height
        /// 1.0 spans the full frame whatever its pixel size.
        /// </summary>
        public void SetDrawRoi()
        {
            if (RoiTypeAllowed.Contains(RoiType.ROI_TYPE_IMAGE))
            {
                RoiBox roiValue = new RoiBox();
                roiValue.bRoiType = (byte)RoiType.ROI_TYPE_IMAGE;
                roiValue.fCenterX = 0.5f;
                roiValue.fCenterY = 0.5f;
                roiValue.fWidth = 1.0f;
                roiValue.fHeight = 1.0f;
                roiValue.fAngle = 0;

                // The struct is marshaled into unmanaged memory because SetBinaryData takes a
                // pointer and a byte count.
                IntPtr valuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(roiValue));
                if (IntPtr.Zero == valuePtr)
                {
                    throw new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);
                }
                Marshal.StructureToPtr(roiValue, valuePtr, true);
                int ret = RefModuParams.SetBinaryData(RoiName, valuePtr, (uint)(Marshal.SizeOf(roiValue)));
                // Memory is freed before the return code is checked, so it is released on both the
                // success and the throw path.
                if (IntPtr.Zero != valuePtr)
                {
                    Marshal.FreeHGlobal(valuePtr);
                    valuePtr = IntPtr.Zero;
                }
                if (ret != (int)ErrorCode.ERR_SUCCESS)
                {
                    throw new VmException(ret);
                }
            }
            else
            {
                throw new VmException((int)ErrorCode.ERR_ROI_UNALLOWED);
            }
        }

        /// <summary>
        /// Converts a pixel-space box into fractions of the image. Zero dimensions are rejected
        /// first because they are used as divisors.
        /// </summary>
        public void SetDrawRoi(RectBox roiValue, uint imgWidth, uint imgHeight)
        {
            if (null == roiValue || 0 == imgWidth || 0 == imgHeight)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            if (RoiTypeAllowed.Contains(RoiType.ROI_TYPE_BOX))
            {
                RoiBox stRoiValue = new RoiBox();
                stRoiValue.bRoiType = (byte)RoiType.ROI_TYPE_BOX;
                // Center and size are each divided by the matching image dimension, so a box as
                // wide as imgWidth stores fWidth 1. The angle is copied unscaled.
                stRoiValue.fCenterX = roiValue.CenterPoint.X / imgWidth;
                stRoiValue.fCenterY = roiValue.CenterPoint.Y / imgHeight;
                stRoiValue.fWidth = roiValue.BoxWidth / imgWidth;
                stRoiValue.fHeight = roiValue.BoxHeight / imgHeight;
                stRoiValue.fAngle = roiValue.Angle;

                IntPtr valuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(stRoiValue));
                if (IntPtr.Zero == valuePtr)
                {
                    throw new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);
                }
                Marshal.StructureToPtr(stRoiValue, valuePtr, true);
                int ret = RefModuParams.SetBinaryData(RoiName, valuePtr, (uint)(Marshal.SizeOf(stRoiValue)));
                if (IntPtr.Zero != valuePtr)
                {
                    Marshal.FreeHGlobal(valuePtr);
                    valuePtr = IntPtr.Zero;
                }
                if (ret != (int)ErrorCode.ERR_SUCCESS)
                {
                    throw new VmException(ret);
                }
            }
            else
            {
                throw new VmException((int)ErrorCode.ERR_ROI_UNALLOWED);
            }
        }

        /// <summary>
        /// Writes a sector ring scaled by the image size; the same null and zero-dimension checks
        /// guard the divisions.
        /// </summary>
        public void SetDrawRoi(Annulus roiValue, uint imgWidth, uint imgHeight)
        {
            if (null == roiValue || 0 == imgWidth || 0 == imgHeight)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            if (RoiTypeAllowed.Contains(RoiType.ROI_TYPE_ANNULUS))
            {
                RoiAnnulus stRoiValue = new RoiAnnulus();
                stRoiValue.bRoiType = (byte)RoiType.ROI_TYPE_ANNULUS;
                stRoiValue.stCenterPoint.fX = roiValue.CenterPoint.X / imgWidth;
                stRoiValue.stCenterPoint.fY = roiValue.CenterPoint.Y / imgHeight;
                // Both radii are divided by imgWidth only, so they are fractions of the image
                // width, not of the height.
                stRoiValue.fInnerRadius = roiValue.InnerRadius / imgWidth;
                stRoiValue.fOuterRadius = roiValue.OuterRadius / imgWidth;
                stRoiValue.fStartAngle = roiValue.StartAngle;
                // The native struct stores an end angle rather than an extent, for example start
                // 30 with extend 90 gives end 120.
                stRoiValue.fEndAngle = roiValue.StartAngle + roiValue.AngleExtend;

                IntPtr valuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(stRoiValue));
                if (IntPtr.Zero == valuePtr)
                {
                    throw new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);
                }
                Marshal.StructureToPtr(stRoiValue, valuePtr, true);
                int ret = RefModuParams.SetBinaryData(RoiName, valuePtr, (uint)(Marshal.SizeOf(stRoiValue)));
                if (IntPtr.Zero != valuePtr)
                {
                    Marshal.FreeHGlobal(valuePtr);
                    valuePtr = IntPtr.Zero;
                }
                if (ret != (int)ErrorCode.ERR_SUCCESS)
                {
                    throw new VmException(ret);
                }
            }
            else
            {
                throw new VmException((int)ErrorCode.ERR_ROI_UNALLOWED);
            }
        }

        /// <summary>
        /// Accepts 1 to 128 vertices; an empty array, a null array or more than 128 points throws
        /// ERR_INVALID_PARAM before any write.
        /// </summary>
        public void SetDrawRoi(Polygon roiValue, uint imgWidth, uint imgHeight)
        {
            if (null == roiValue || 0 == imgWidth || 0 == imgHeight)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }
            if (null == roiValue.VertexPoints)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }
            int ptSize = roiValue.VertexPoints.Length;
            if (0 == ptSize || 128 < ptSize)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            if (RoiTypeAllowed.Contains(RoiType.ROI_TYPE_POLYGON))
            {
                RoiPolygon stRoiValue = new RoiPolygon();
                uint roiSize = (uint)(Marshal.SizeOf(stRoiValue));
                stRoiValue.bRoiType = (byte)RoiType.ROI_TYPE_POLYGON;
                // The vertex array is always created with 128 slots for the fixed-size native
                // layout; slots past ptSize stay zero.
                stRoiValue.stVertexPoints = new RoiPoint[128];
                for (int i = 0; i < ptSize; i++)
                {
                    stRoiValue.stVertexPoints[i].fX = roiValue.VertexPoints[i].X / imgWidth;
                    stRoiValue.stVertexPoints[i].fY = roiValue.VertexPoints[i].Y / imgHeight;
                }
                stRoiValue.nVertexNum = (uint)ptSize;
                // Trims the byte count so only used vertices are sent. With 4 vertices, 124 times
                // the size of one RoiPoint is subtracted from the full struct size.
                roiSize -= (128 - stRoiValue.nVertexNum) * ((uint)Marshal.SizeOf(stRoiValue.stVertexPoints[0]));

                // The buffer keeps the full struct size because StructureToPtr writes all 128
                // slots, even though only roiSize bytes are passed on.
                IntPtr valuePtr = Marshal.AllocHGlobal(Marshal.SizeOf(stRoiValue));
                if (IntPtr.Zero == valuePtr)
                {
                    throw new VmException((int)ErrorCode.ERR_MEMORY_ALLOC);
                }
                Marshal.StructureToPtr(stRoiValue, valuePtr, true);
                int ret = RefModuParams.SetBinaryData(RoiName, valuePtr, roiSize);
                if (IntPtr.Zero != valuePtr)
                {
                    Marshal.FreeHGlobal(valuePtr);
                    valuePtr = IntPtr.Zero;
                }
                if (ret != (int)ErrorCode.ERR_SUCCESS)
                {
                    throw new VmException(ret);
                }
            }
            else
            {
                throw new VmException((int)ErrorCode.ERR_ROI_UNALLOWED);
            }
        }

        /// <summary>
        /// Switches the area type to "0" before binding, so a failed switch throws before any box
        /// value is written.
        /// </summary>
        public void SetInheritRoi(RectBox roiValue)
        {
            if (null == roiValue)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            int ret = RefModuParams.SetParamValue("ROIAreaType", "0");
            if (ret != (int)ErrorCode.ERR_SUCCESS)
            {
                throw new VmException(ret);
            }

            // The five names are bound in this order to the box's center X, center Y, width,
            // height and angle.
            InputItem itemRoi = new InputItem(RefModuParams, InputItem.InputType.INPUT_TYPE_BOX, new string[] {"roicenterx", "roicentery", "roiwidth", "roiheight", "roiangle"});
            itemRoi.SetInputValue(new List<RectBox>{roiValue});
        }

        /// <summary>
        /// Same sequence as the box overload, but binds six annulus parameters, including the start
        /// angle and angle extent.
        /// </summary>
        public void SetInheritRoi(Annulus roiValue)
        {
            if (null == roiValue)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            int ret = RefModuParams.SetParamValue("ROIAreaType", "0");
            if (ret != (int)ErrorCode.ERR_SUCCESS)
            {
                throw new VmException(ret);
            }

            InputItem itemRoi = new InputItem(RefModuParams, InputItem.InputType.INPUT_TYPE_ANNULUS, new string[] { "roiAnnulusCenterX", "roiAnnulusCenterY", "roiAnnulusInnerRadius", "roiAnnulusOuterRadius", "roiAnnulusStartAngle", "roiAnnulusAngleExtend"});
            itemRoi.SetInputValue(new List<Annulus> { roiValue });
        }

        /// <summary>
        /// Only null is rejected; an empty list is still passed through as the blind-area polygon
        /// strings.
        /// </summary>
        public void SetInheritBlind(List<string> blindValue)
        {
            if (null == blindValue)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            int ret = RefModuParams.SetParamValue("ROIAreaType", "0");
            if (ret != (int)ErrorCode.ERR_SUCCESS)
            {
                throw new VmException(ret);
            }

            InputItem itemRoi = new InputItem(RefModuParams, InputItem.InputType.INPUT_TYPE_STRING, new string[] { "InputBlindPolygonString" });
            itemRoi.SetInputValue(blindValue);
        }

        /// <summary>
        /// Selects area type "1" before binding, so the mask replaces the "0" setting used by the
        /// inherited-ROI methods.
        /// </summary>
        public void SetMaskImage(ImageBaseData maskImage)
        {
            if (null == maskImage)
            {
                throw new VmException((int)ErrorCode.ERR_INVALID_PARAM);
            }

            int ret = RefModuParams.SetParamValue("ROIAreaType", "1");
            if (ret != (int)ErrorCode.ERR_SUCCESS)
            {
                throw new VmException(ret);
            }

            // The image is bound to four parameters, which carry its data, width, height and pixel
            // format.
            InputItem itemImage = new InputItem(RefModuParams, InputItem.InputType.INPUT_TYPE_IMAGE, new string[] { "InMask", "InMaskWidth", "InMaskHeight", "InMaskPixelFormat" });
            itemImage.SetInputValue(maskImage);
        }
    }
}
