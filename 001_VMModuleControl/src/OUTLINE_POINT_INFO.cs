/*
 * Holds one outline point for native interop: a sub-pixel position with an integer score and
 * weight, laid out in sequence.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.ModuleControl
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct OUTLINE_POINT_INFO
	{
		// （fX,fY）：亚像素坐标值
		public float fX;
		public float fY;
		public UInt32 nScore;
		public UInt32 nWeight;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3),]
		public UInt32[] nReserved;
	}
}
