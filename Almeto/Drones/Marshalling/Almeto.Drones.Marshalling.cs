/*
 * Builds GDI palettes from a managed ColorPalette and converts bitmap bits into DIBs with them.
 * Each public method fills a LOGPALETTE in a zeroed global memory block, creates a palette handle
 * with CreatePalette, unlocks and frees the block, then passes the source bits and the handle to a
 * conversion routine and returns that routine's pointer. Every early failure path returns
 * IntPtr.Zero.
 */
using System;
using System.Drawing.Imaging;

namespace Almeto.Drones.Marshalling
{
    public class HalMarshalling
    {
    }

    public partial class ImagingUtilities
    {
        #region Bitmap Conversion Methods
        /// <summary>
        /// Converts 24-bit bits to an 8-bit DIB via DIB24ToDIB8. The palette must hold at least 256
        /// entries or the copy loop throws, and width, height and stride are passed on unchecked.
        /// </summary>
        public static unsafe IntPtr Dib24ToDib8(IntPtr ptrbbits, int width, int height, int stride, ColorPalette palette) 
        {
            // Stays IntPtr.Zero and is what every failure path returns.
            IntPtr returnvalue = new IntPtr();
            IntPtr pLogPalette;
            IntPtr hPalette;
            IntPtr pBYTE_bits;
            IntPtr pDIB_bits;
            unsafe
            {
                pBYTE_bits = ptrbbits;
            }

            byte* LogPalette;

            // Allocates 8 + 256*4 = 1032 bytes, a 4-byte header plus 256 four-byte entries. The
            // flags OR to 0x0042, a moveable zeroed block, so it must be locked to get an address.
            pLogPalette = NativeMethods.GlobalAlloc((uint)(AllocationTypes.GPTR |  AllocationTypes.GHND), (uint)(8 + (256 * 4)));
            if (pLogPalette == IntPtr.Zero)
            { 
                // uh no memory allocated
                //check the debugger for GetLastError information
                return returnvalue;
            }

            unsafe
            {
                LogPalette = (byte*)NativeMethods.GlobalLock(pLogPalette);
            }
            *(short*)(LogPalette + 2) = 256;
            *(short*)LogPalette = 768;
            // The header just written holds the version at offset 0 and the entry count at offset
            // 2; entries start at offset 4.
            int counter = 0;
            int NumberOfColors = 256;
            // TheColor points at each entry's green byte, so red goes at -1, blue at +1 and flags
            // at +2; for entry 1 it sits at offset 9, writing bytes 8, 9, 10 and 11.
            byte* TheColor = LogPalette + 5;
            do 
            {
                *(TheColor + 1) = palette.Entries[counter].B;

                *TheColor = palette.Entries[counter].G;

                *(TheColor - 1) = palette.Entries[counter].R;
                
                *(TheColor + 2) = 0;
                
                counter +=1;
                TheColor = TheColor + 4;
            }while(counter < NumberOfColors);

            // CreatePalette copies the entries, so the block can be unlocked and freed on both the
            // success and failure paths.
            hPalette = NativeMethods.CreatePalette((IntPtr)LogPalette);
            if (hPalette == IntPtr.Zero)
            {
                // uh no memory allocated. Clean up and get out
                NativeMethods.GlobalUnlock(pLogPalette);
                NativeMethods.GlobalFree(pLogPalette);
                return returnvalue;
            }

            NativeMethods.GlobalUnlock(pLogPalette);
            NativeMethods.GlobalFree(pLogPalette);

            pDIB_bits = (IntPtr)DIB24ToDIB8(pBYTE_bits.ToPointer(), width, height, stride, hPalette);
            return pDIB_bits;
        }

        /// <summary>
        /// Runs the same sequence with a 16-entry palette, but first rejects negative sizes,
        /// palettes under 16 entries and a null bits pointer; a zero width or height still passes.
        /// </summary>
        public static unsafe IntPtr Bitmap4bitToDib4bit(IntPtr ptrbbits, int width, int height, int stride, ColorPalette palette) 
        {
            IntPtr returnvalue = new IntPtr();
            IntPtr pMaxPalette;
            IntPtr hPalette;
            IntPtr pBYTE_bits;
            IntPtr pDIB_bits;

            if ((width < 0) || (height < 0))
                return returnvalue;

            if (palette.Entries.Length < 16)
                return returnvalue;

            unsafe
            {
                pBYTE_bits = ptrbbits;
                if (pBYTE_bits == IntPtr.Zero)
                    return returnvalue;
            }

            byte* MaxPalette;

            // 8 + 16*4 = 72 bytes for the header and 16 entries.
            pMaxPalette = NativeMethods.GlobalAlloc((uint)(AllocationTypes.GPTR |  AllocationTypes.GHND), (uint)(8 + (16 * 4)));
            if (pMaxPalette == IntPtr.Zero)
            { 
                // uh no memory allocated
                //check the debugger for GetLastError information
                return returnvalue;
            }

            unsafe
            {
                MaxPalette = (byte*)NativeMethods.GlobalLock(pMaxPalette);
            }
            *(short*)(MaxPalette + 2) = 16;
            *(short*)MaxPalette = 768;
            int counter = 0;
            int NumberOfColors = 16;
            // Same layout as the 256-colour case: entry i's red byte lands at offset 4 + 4i.
            byte* TheColor = MaxPalette + 5;
            do 
            {
                *(TheColor + 1) = palette.Entries[counter].B;

                *TheColor = palette.Entries[counter].G;

                *(TheColor - 1) = palette.Entries[counter].R;
                
                *(TheColor + 2) = 0;
                
                counter +=1;
                TheColor = TheColor + 4;
            }while(counter < NumberOfColors);

            hPalette = NativeMethods.CreatePalette((IntPtr)MaxPalette);
            if (hPalette == IntPtr.Zero)
            {
                // uh no memory allocated. Clean up and get out
                NativeMethods.GlobalUnlock(pMaxPalette);
                NativeMethods.GlobalFree(pMaxPalette);
                return returnvalue;
            }

            NativeMethods.GlobalUnlock(pMaxPalette);
            NativeMethods.GlobalFree(pMaxPalette);

            unsafe
            {
                // Hands the 16-colour palette handle to Bitmap4BitToDIB4Bit and returns its
                // pointer unchanged.
                pDIB_bits = (IntPtr)Bitmap4BitToDIB4Bit(pBYTE_bits.ToPointer(), width, height, stride, hPalette);
            }
                return pDIB_bits;
        }
        #endregion
    }
}
