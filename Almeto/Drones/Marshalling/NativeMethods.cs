/*
 * Declares P/Invoke entry points for the kernel32 global-memory functions and gdi32 CreatePalette,
 * plus the flag values given to GlobalAlloc.
 */
using System;
using System.Runtime.InteropServices;

namespace Almeto.Drones.Marshalling
{
    /// <summary>
    /// GPTR and GMEM_ZEROINIT share 0x0040, and GHND equals GMEM_MOVEABLE | GMEM_ZEROINIT.
    /// </summary>
    [Flags]
    internal enum AllocationTypes : uint
    {
        GMEM_MOVEABLE = 0x0002,
        GMEM_ZEROINIT = 0x0040,
        GPTR = 0x0040,
        GHND = 0x0042
    }

    internal static class NativeMethods
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalAlloc(uint uFlags, uint dwBytes);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr GlobalFree(IntPtr hMem);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr CreatePalette(IntPtr lplgpl);
    }
}
