/*
 * Declares P/Invoke bindings to Windows kernel32 functions that create or open a file mapping, map
 * a view of it, flush that view and release views and handles, plus one gdi32 import. The class
 * holds no state. Each call passes its arguments straight to the native function.
 */
using System;
using System.Runtime.InteropServices;

namespace VM.PlatformSDKCS
{
    internal static class MemoryNativeMethods
    {
        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE (-1), not IntPtr.Zero, so callers must
        /// compare against -1.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFile(
            [MarshalAs(UnmanagedType.LPTStr)] string lpFileName,
            [MarshalAs(UnmanagedType.I4)] int dwDesiredAccess,
            [MarshalAs(UnmanagedType.I4)] int dwShareMode,
            IntPtr lpSecurityAttributes,
            [MarshalAs(UnmanagedType.I4)] int dwCreationDisposition,
            [MarshalAs(UnmanagedType.I4)] int dwFlagsAndAttributes,
            IntPtr hTemplateFile);
        /// <summary>
        /// Returns IntPtr.Zero on failure; because SetLastError is set, Marshal.GetLastWin32Error
        /// gives the reason.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFileMapping(
            /* HANDLE */ IntPtr hFile,
            /* LPSECURITY_ATTRIBUTES */ IntPtr lpAttributes,
            /* DWORD */ long /* DWORD */ flProtect,
            /* DWORD */ long /* DWORD */ dwMaximumSizeLow, 
            /* DWORD */ long /* DWORD */ dwMaximumSizeHigh, 
            /* LPCTSTR */ [MarshalAs(UnmanagedType.LPTStr)] string lpName);

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool FlushViewOfFile(
            /* LPCVOID */ IntPtr lpBaseAddress, 
            /* SIZE_T */ IntPtr dwNumBytesToFlush);

        /// <summary>
        /// Returns the view's base address, or IntPtr.Zero on failure; a byte count of zero maps
        /// from the offset to the end of the mapping.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        public static extern IntPtr MapViewOfFile(
            /* HANDLE */ IntPtr hFileMappingObject, 
            /* DWORD */ long /* DWORD */ dwDesiredAccess,
            /* DWORD */ long /* DWORD */ dwFileOffsetHigh, 
            /* DWORD */ long /* DWORD */ dwFileOffsetLow, 
            /* SIZE_T */ IntPtr dwNumBytesToMap);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr OpenFileMapping(
            /* DWORD */ long /* DWORD */ dwDesiredAccess,
            /* BOOL */ bool bInheritHandle,
            /* LPCTSTR */ [MarshalAs(UnmanagedType.LPTStr)] string lpName);

        /// <summary>
        /// Expects the base address exactly as MapViewOfFile returned it, not an offset into the
        /// view.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        public static extern bool UnmapViewOfFile(
            /* LPCVOID */ IntPtr lpBaseAddress);

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool CloseHandle(
            /* HANDLE */ IntPtr handle);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
