/*
 * Copies a managed string to unmanaged memory as an ANSI C string pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Almeto.Drones.ImagingMarshalling
{
    //See example http://support.microsoft.com/?kbid=311259
    public class StringUtils
    {
        public static unsafe sbyte* asCharPtr(string str)
        {
            // The caller owns this allocation and must release it with Marshal.FreeHGlobal.
            IntPtr p = Marshal.StringToHGlobalAnsi(str);
            return (sbyte*)p.ToPointer();
        }
    }
}
