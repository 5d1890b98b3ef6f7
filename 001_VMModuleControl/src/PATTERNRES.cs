/*
 * Declares the template-matching result as native code lays it out: a center point, eight corner
 * points and eight reserved words, all stored inline.
 */
using System.Runtime.InteropServices;

namespace VM.ModuleControl
{
    #region 模板匹配

    /// <summary>
    /// 识别件模板匹配的结果
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PATTERNRES
    {
        /// <summary>
        /// 匹配到物体中心点
        /// </summary>
        public POINTF MatchPoint;

        /// <summary>
        /// 匹配到物体角点
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8), ]
        public POINTF[] OutputLine;

        /// <summary>
        /// With 8-byte points and no padding, the struct spans 8 + 8×8 + 8×4 = 104 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8), ]
        public uint[] nReserved;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct POINTF
    {
        public float fX;
        public float fY;
    }

    #endregion
}
