/*
 * Reads and writes unmanaged imaging objects, handle slots, events, queries and list nodes by byte
 * offset from raw pointers, storing addresses and lengths in 4-byte int slots. Buffer setters fill
 * one block layout at offsets 24 to 40, which CheckLengthBound later reads back at offset 28.
 * Handle slots follow two paths: clearing or replacing a slot first swaps a non-zero value for
 * GetObjectParent's result, while Resolve* methods swap it for AcquireHandle's result and return
 * the slot. List helpers model an iterator as an owner-list word followed by a node word, and a
 * node as two link words followed by its value at offset 8. Equality checks report through
 * _invalid_parameter_noinfo when the iterators' owners differ.
 */
using System.Runtime.InteropServices;

using Almeto.Drones.ImagingMarshalling;

internal partial class Module1
{
    /// <summary>
    /// Fills the block at offsets 24 to 40 of the header: the address held in pctData itself (not
    /// the pointer it points to) goes to 24, the three lengths are copied bit for bit through int
    /// casts to 28, 32 and 36, and bIndirect takes one byte at 40, matching the U1 marshalling of
    /// the parameter.
    /// </summary>
    internal unsafe static void SetEventBuffer(BitmapHeader* self, CLxEvent** pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
    {
        *(int*)((byte*)self + 24) = (int)pctData;
        *(int*)((byte*)self + 28) = *(int*)ulLengthData;
        *(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
        *(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
        *(bool*)((byte*)self + 40) = bIndirect;
    }

    /// <summary>
    /// Uses the same offsets as SetEventBuffer, applied to a query buffer, so both structs share
    /// one layout for this block.
    /// </summary>
    internal unsafe static void SetQueryBuffer(ImageQueryBuffer* self, CLxQuery** pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
    {
        *(int*)((byte*)self + 24) = (int)pctData;
        *(int*)((byte*)self + 28) = *(int*)ulLengthData;
        *(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
        *(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
        *(bool*)((byte*)self + 40) = bIndirect;
    }

    /// <summary>
    /// Clears two handle slots, at 32 and then at 40, and reports true only when both end up zero.
    /// The slot at 40 is visited only when the slot at 32 resolved to zero, so a non-zero first
    /// slot leaves the second untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ReleaseAndCheckEmpty(HandleRef* self)
    {
        bool bResult = false;

        int* pFirst = (int*)((byte*)self + 32);
        if (*pFirst != 0x0)
        {
            *pFirst = (int)GetObjectParent((CLxObject*)*pFirst);
        }

        // The value is captured after the GetObjectParent swap and before the slot is zeroed. For
        // example, if GetObjectParent returns 0, first is 0 and the second slot is examined next.
        int first = *pFirst;
        *pFirst = 0x0;

        if (first == 0x0)
        {
            int* pSecond = (int*)((byte*)self + 40);
            if (*pSecond != 0x0)
            {
                *pSecond = (int)GetObjectParent((CLxObject*)*pSecond);
            }

            int second = *pSecond;
            *pSecond = 0x0;

            if (second == 0x0)
            {
                bResult = true;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Stores an incoming handle into the slot at offset 4 according to a copy method held as an
    /// int. A zero incoming handle does not overwrite the slot. In that case a non-zero old value
    /// is only swapped for its GetObjectParent result, and the method returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AssignByCopyMethod(AutoPointer* self, HandleRef** tData, AutoPointer.tagELxCopyMethod* eLxCopyMethod)
    {
        bool bResult = (*(int*)tData == 0x0);
        int* pData = (int*)((byte*)self + 4);

        if (bResult)
        {
            if (*pData != 0x0)
            {
                *pData = (int)GetObjectParent((CLxObject*)*pData);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
            case 0:
                {
                    if (*pData != 0x0)
                    {
                        *pData = (int)GetObjectParent((CLxObject*)*pData);
                    }

                    // Case 0 behaves exactly like AssignIfEmpty: the old value, after the
                    // GetObjectParent swap, decides the result, and the new handle overwrites the
                    // slot regardless.
                    int previous = *pData;
                    *pData = *(int*)tData;
                    bResult = (previous == 0x0);
                }
                break;
            case 1:
                bResult = gsq(self, tData);
                break;
            case 2:
                bResult = SyncAutoPointer(self, tData);
                break;
            // An unknown method value leaves the slot as it is and returns false.
            default:
                bResult = false;
                break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Treats the uint at 48 as the width limit and the uint at 52 as the height limit. An axis
    /// passes either by a direct &lt;= comparison or, only when that fails, by gre. For example,
    /// with a width of 100 and ulDx of 120, gre(self, 120, height) decides the x axis. Both axes
    /// must pass, and both are evaluated even when x fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsWithinBounds(BitmapBase* self, uint* ulDx, uint* ulDy)
    {
        uint* pWidth = (uint*)((byte*)self + 48);
        uint* pHeight = (uint*)((byte*)self + 52);

        bool bFitsX = (*ulDx <= *pWidth);
        if (!bFitsX && gre(self, ulDx, pHeight))
        {
            bFitsX = true;
        }

        bool bFitsY = (*ulDy <= *pHeight);
        if (!bFitsY && gre(self, pWidth, ulDy))
        {
            bFitsY = true;
        }

        return bFitsX && bFitsY;
    }

    /// <summary>
    /// ulLengthData lands at offset 28, the value CheckLengthBound later compares lengths against.
    /// </summary>
    internal unsafe static void SetBitmapBuffer(BitmapArray* self, CLxBitmap** pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
    {
        *(int*)((byte*)self + 24) = (int)pctData;
        *(int*)((byte*)self + 28) = *(int*)ulLengthData;
        *(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
        *(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
        *(bool*)((byte*)self + 40) = bIndirect;
    }

    internal unsafe static void SetLogicalBitmapBuffer(BitmapLogicalArray* self, CLxBitmapLogical** pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
    {
        *(int*)((byte*)self + 24) = (int)pctData;
        *(int*)((byte*)self + 28) = *(int*)ulLengthData;
        *(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
        *(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
        *(bool*)((byte*)self + 40) = bIndirect;
    }

    /// <summary>
    /// Writes the same 24 to 40 block layout into an image frame array.
    /// </summary>
    internal unsafe static void SetImageFrameBuffer(ImageFrameArray* self, CLxImageFrame** pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
    {
        *(int*)((byte*)self + 24) = (int)pctData;
        *(int*)((byte*)self + 28) = *(int*)ulLengthData;
        *(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
        *(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
        *(bool*)((byte*)self + 40) = bIndirect;
    }

    /// <summary>
    /// Reads the slot as an unsigned word. When it is non-zero, the slot is overwritten in place
    /// with AcquireHandle's result and that value is returned. A zero slot stays zero and the
    /// method returns null without calling AcquireHandle.
    /// </summary>
    internal unsafe static CLxObject* ResolveObject(CLxObject** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    /// <summary>
    /// Follows ResolveObject's pattern. AcquireHandle's result is written back as a 4-byte int and
    /// reinterpreted as the typed pointer, so every typed Resolve* variant shares one CLxObject
    /// call.
    /// </summary>
    internal unsafe static CLxColorSpace* ResolveColorSpace2(CLxColorSpace** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxDither* ResolveDither2(CLxDither** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxChannelDepth* ResolveChannelDepth2(CLxChannelDepth** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxCompression* ResolveCompression2(CLxCompression** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxEndian* ResolveEndian2(CLxEndian** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxBi* ResolveBi2(CLxBi** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxColor* ResolveColor2(CLxColor** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxConcurrentMode* ResolveConcurrentMode2(CLxConcurrentMode** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxScale* ResolveScale2(CLxScale** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxMlResample* ResolveMlResample2(CLxMlResample** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxPixelFormatOptions* ResolvePixelFormatOptions2(CLxPixelFormatOptions** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxThumbnailRules* ResolveThumbnailRules2(CLxThumbnailRules** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxThumbnailOptions* ResolveThumbnailOptions2(CLxThumbnailOptions** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxConvertOptions* ResolveConvertOptions2(CLxConvertOptions** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxResource* ResolveResource2(CLxResource** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxStream* ResolveStream2(CLxStream** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxLut* ResolveLut2(CLxLut** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxPrivateData* ResolvePrivateData2(CLxPrivateData** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxTileInfo* ResolveTileInfo2(CLxTileInfo** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxProgress* ResolveProgress2(CLxProgress** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxEventCopy* ResolveEventCopy2(CLxEventCopy** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxEventScale* ResolveEventScale2(CLxEventScale** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    /// <summary>
    /// Works on RectBuffer slots even though the value is passed to AcquireHandle as a CLxObject,
    /// so the slot must hold something AcquireHandle accepts.
    /// </summary>
    internal unsafe static RectBuffer* ResolveNodeRef(RectBuffer** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static PointBuffer* ResolveValueRef(PointBuffer** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxDib* ResolveDib2(CLxDib** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxStreamRaster* ResolveStreamRaster2(CLxStreamRaster** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    internal unsafe static CLxImageInfo* ResolveImageInfo2(CLxImageInfo** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    /// <summary>
    /// The pointer returned after resolution is the same value now stored in *ptThis, so callers
    /// and the slot stay in agreement.
    /// </summary>
    internal unsafe static HandleRef* ResolveReleasableHandle(HandleRef** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    /// <summary>
    /// Returns the field's address rather than its value, so callers can both read and write the
    /// uint at offset 64.
    /// </summary>
    internal unsafe static uint* GetValueAt64(BitmapBase* self)
    {
        return (uint*)((byte*)self + 64);
    }

    internal unsafe static uint* GetValueAt68(BitmapBase* self)
    {
        return (uint*)((byte*)self + 68);
    }

    internal unsafe static uint* GetValueAt60(BitmapBase* self)
    {
        return (uint*)((byte*)self + 60);
    }

    /// <summary>
    /// Always overwrites the slot at offset 4 with the incoming handle, including zero. It returns
    /// true when the old value, after its GetObjectParent swap, was zero. For example, if the old
    /// slot was already 0, no swap occurs and the result is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AssignIfEmpty(AutoPointer* self, HandleRef** tData)
    {
        int* pData = (int*)((byte*)self + 4);

        if (*pData != 0x0)
        {
            *pData = (int)GetObjectParent((CLxObject*)*pData);
        }

        int previous = *pData;
        *pData = *(int*)tData;

        return (previous == 0x0);
    }

    /// <summary>
    /// Uses the x-axis half of IsWithinBounds on its own: a direct compare against the width at 48,
    /// then gre with the height at 52 only when that compare fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckDxBound(BitmapBase* self, uint* ulDx)
    {
        bool bResult = (*ulDx <= *(uint*)((byte*)self + 48));

        if (!bResult && gre(self, ulDx, (uint*)((byte*)self + 52)))
        {
            bResult = true;
        }

        return bResult;
    }

    /// <summary>
    /// Uses the y-axis half: gre receives the stored width at 48 paired with ulDy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckDyBound(BitmapBase* self, uint* ulDy)
    {
        bool bResult = (*ulDy <= *(uint*)((byte*)self + 52));

        if (!bResult && gre(self, (uint*)((byte*)self + 48), ulDy))
        {
            bResult = true;
        }

        return bResult;
    }

    /// <summary>
    /// Widens the 32-bit length at offset 28 to 64 bits before comparing, so a length above that
    /// word's range always falls through to gcf.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckLengthBound(BitmapArray* self, ulong* un64Length)
    {
        bool bResult = (*un64Length <= *(uint*)((byte*)self + 28));

        if (!bResult && gcf(self, un64Length))
        {
            bResult = true;
        }

        return bResult;
    }

    internal unsafe static CLxPixelFormat* ResolvePixelFormat2(CLxPixelFormat** ptThis)
    {
        uint handle = *(uint *)ptThis;

        if (handle != 0x0)
        {
            *(int *)ptThis = (int)AcquireHandle((CLxObject *)handle);
        }

        return *ptThis;
    }

    /// <summary>
    /// GetExtentAt48 and GetOriginAt48 return the same address, as do the two offset-52 getters. A
    /// write through either one changes the width or height that the bound checks read.
    /// </summary>
    internal unsafe static uint* GetExtentAt48(BitmapBase* self)
    {
        return (uint*)((byte*)self + 48);
    }

    internal unsafe static uint* GetExtentAt52(BitmapBase* self)
    {
        return (uint*)((byte*)self + 52);
    }

    internal unsafe static uint* GetOriginAt48(BitmapBase* self)
    {
        return (uint*)((byte*)self + 48);
    }

    internal unsafe static uint* GetOriginAt52(BitmapBase* self)
    {
        return (uint*)((byte*)self + 52);
    }

    /// <summary>
    /// Unlike CheckDxBound, there is no direct comparison here; gre alone decides the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckDxInRange(BitmapBase* self, uint* ulDx)
    {
        return gre(self, ulDx, (uint*)((byte*)self + 52));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CheckDyInRange(BitmapBase* self, uint* ulDy)
    {
        return gre(self, (uint*)((byte*)self + 48), ulDy);
    }

    internal static void ResetDxCursor()
    {
        dxp = dxr;
    }

    internal static void ResetDyCursor()
    {
        dyc = dyd;
    }

    /// <summary>
    /// Both ResetLink overloads have empty bodies, so calling them changes nothing.
    /// </summary>
    internal unsafe static void ResetLink(IImageQueryLink* self, std.RectangleList* lst)
    {
    }

    internal unsafe static void ResetLink(IImageQueryLink* self, std.nc* lst)
    {
    }

    internal static void ResetDyoCursor()
    {
        dyo = dyr;
    }

    /// <summary>
    /// Returns the address 8 bytes into the object, treated as an embedded CLxEvent. The event is
    /// not copied and is valid only while self is.
    /// </summary>
    internal unsafe static CLxEvent* GetBrightnessEvent(ImageAdjustBrightnessEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    /// <summary>
    /// Empty body: disposing this event touches no memory.
    /// </summary>
    internal unsafe static void DisposeBrightnessEvent(ImageAdjustBrightnessEvent* self)
    {
    }

    internal static void ResetContrastCursor()
    {
        dzc = dzd;
    }

    internal unsafe static CLxEvent* GetContrastEvent(ImageAdjustContrastEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeContrastEvent(ImageAdjustContrastEvent* self)
    {
    }

    internal static void ResetExposureCursor()
    {
        dzo = dzq;
    }

    internal unsafe static CLxEvent* GetExposureEvent(ImageAdjustExposureEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeExposureEvent(ImageAdjustExposureEvent* self)
    {
    }

    internal static void ResetLevelCursor()
    {
        ead = eae;
    }

    internal unsafe static CLxEvent* GetHistogramEvent(ImageAdjustHistogramEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeHistogramEvent(ImageAdjustHistogramEvent* self)
    {
    }

    internal static void ResetHistogramCursor()
    {
        eao = ear;
    }

    internal unsafe static CLxEvent* GetSharpnessEvent(ImageAdjustSharpnessEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeSharpnessEvent(ImageAdjustSharpnessEvent* self)
    {
    }

    internal static void ResetEdgeCursor()
    {
        ebl = ebq;
    }

    /// <summary>
    /// Zeroes only the first 4-byte word and returns the same pointer, so calls can be chained.
    /// </summary>
    internal unsafe static std._Iterator_base* InitIterator(std._Iterator_base* self)
    {
        *(int *)(self) = 0x0;

        return self;
    }

    /// <summary>
    /// Ignores size and allocates nothing; the caller's storage at _Where is handed back unchanged.
    /// </summary>
    internal unsafe static void* PlacementNew(uint size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Passes the address 12 bytes into the error object to GetStdStringData and returns that
    /// call's result.
    /// </summary>
    internal unsafe static sbyte* GetErrorMessage(std.logic_error* self)
    {
        return GetStdStringData((std.SizedValueBlock *)((byte*)self + 12));
    }

    /// <summary>
    /// The query is embedded at offset 8, like the event getters; GetAutoCropRectQuery uses offset
    /// 16 instead.
    /// </summary>
    internal unsafe static CLxQuery* GetAnalysisQuery(ImageAnalysisQuery* self)
    {
        return (CLxQuery *)((byte*)self + 8);
    }

    internal unsafe static void DisposeAnalysisQuery(ImageAnalysisQuery* self)
    {
    }

    /// <summary>
    /// Builds an iterator from the list's word at offset 4, the same word InitList sets from gvh,
    /// with the list's own address as the owner word at offset 0.
    /// </summary>
    internal unsafe static std.nc.uz* InitListIterator(std.nc* self, std.nc.uz* iterator)
    {
        *(int *)((byte*)iterator + 4) = *(int *)((byte*)self + 4);

        *(int *)iterator = (int)self;

        return iterator;
    }

    /// <summary>
    /// A node's first word and the word at offset 4 are its two link slots; GetNodeValuePtr's
    /// offset 8 follows them.
    /// </summary>
    internal unsafe static std.wa._Node** GetNodeLink(std.wa._Node* _Pnode)
    {
        return (std.wa._Node **)_Pnode;
    }

    internal unsafe static std.wa._Node** GetNodeNext(std.wa._Node* _Pnode)
    {
        return (std.wa._Node **)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Writes the owner word twice: first as zero, then as _Plist after the null check. Once
    /// _invalid_parameter_noinfo returns, the owner receives _Plist even when it is null.
    /// </summary>
    internal unsafe static std.nc.uz* InitListNode(std.nc.uz* self, std.wa._Node* _Pnode, std.nc* _Plist)
    {
        *(int *)(self) = 0x0;

        *(int *)((byte*)self + 4) = (int)_Pnode;

        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int *)(self) = (int)_Plist;

        return self;
    }

    internal unsafe static std.wa._Node* GetIteratorNode(std.nc.uy* self)
    {
        return *(std.wa._Node **)((byte*)self + 4);
    }

    /// <summary>
    /// Returns the address of the int payload at offset 8, so the caller can write it in place.
    /// </summary>
    internal unsafe static int* GetNodeValuePtr(std.wa._Node* _Pnode)
    {
        return (int *)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Returns a fixed constant without reading self, so every list reports the same limit.
    /// </summary>
    internal unsafe static uint GetListMaxSize(std.nc* self)
    {
        return 0x3fffffff;
    }

    /// <summary>
    /// Writes only when _Ptr is non-null. _Val is dereferenced only in that case, so a null target
    /// makes a null _Val harmless.
    /// </summary>
    internal unsafe static void AssignIntIfNotNull(std.PlainValueHolder* self, int* _Ptr, int* _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// Deletes the single node at _Ptr and does not use count.
    /// </summary>
    internal unsafe static void FreeNode(std.wf* self, std.wa._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies one 4-byte node address from _Val into _Ptr, guarded by the same null check as
    /// AssignIntIfNotNull.
    /// </summary>
    internal unsafe static void AssignNodePtr(std.wg* self, std.wa._Node** _Ptr, std.wa._Node** _Val)
    {
        if (_Ptr != null)
        {
            *(int *)(_Ptr) = *(int *)(_Val);
        }
    }

    internal unsafe static void DestroyNodePtr(std.wg* self, std.wa._Node** _Ptr)
    {
    }

    /// <summary>
    /// Same two-word setup and null check as InitListNode, applied to the other iterator type that
    /// IsEqual and IsNotEqual compare.
    /// </summary>
    internal unsafe static std.nc.uy* InitListEndIterator(std.nc.uy* self, std.wa._Node* _Pnode, std.nc* _Plist)
    {
        *(int *)(self) = 0x0;

        *(int *)((byte*)self + 4) = (int)_Pnode;

        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int *)(self) = (int)_Plist;

        return self;
    }

    /// <summary>
    /// Clears the first word and returns self; nothing else in the struct is written.
    /// </summary>
    internal unsafe static std.wh* ResetHandle(std.wh* self)
    {
        *(int *)(self) = 0x0;

        return self;
    }

    internal unsafe static uint GetMaxAllocSize(std.PlainValueHolder* self)
    {
        return 0x3fffffff;
    }

    internal unsafe static void AssignInt(int* _Ptr, int* _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal unsafe static void AssignNodePointer(std.wa._Node** _Ptr, std.wa._Node** _Val)
    {
        if (_Ptr != null)
        {
            *(int *)(_Ptr) = *(int *)(_Val);
        }
    }

    internal unsafe static void DestroyNodeSlot(std.wa._Node** _Ptr)
    {
    }

    internal static void ResetEndCursor()
    {
        ech = eci;
    }

    /// <summary>
    /// Sets the word at offset 4, which InitListIterator later copies into new iterators, to gvh's
    /// result and zeroes the word at 8. Other fields are not written here.
    /// </summary>
    internal unsafe static std.nc* InitList(std.nc* self)
    {
        *(int *)((byte*)self + 4) = (int)gvh(self);

        *(int *)((byte*)self + 8) = 0x0;

        return self;
    }

    /// <summary>
    /// Delegates entirely to gwg; no list words are changed directly here.
    /// </summary>
    internal unsafe static void ClearList(std.nc* self)
    {
        gwg(self);
    }

    /// <summary>
    /// Both iterators must have the same non-zero owner; otherwise _invalid_parameter_noinfo is
    /// called before the node words are compared. For example, owners 0x10 and 0x10 with nodes 0x20
    /// and 0x24 give true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsNotEqual(std.nc.uy* self, std.nc.uy* _Right)
    {
        int container = *(int *)self;

        if (container == 0x0 || container != *(int *)_Right)
        {
            _invalid_parameter_noinfo();
        }

        return *(int *)((byte*)self + 4) != *(int *)((byte*)_Right + 4);
    }

    /// <summary>
    /// These Init and allocator helpers return self and ignore the allocator argument, so they have
    /// no effect on memory.
    /// </summary>
    internal unsafe static std.xw* InitStringAllocator(std.xw* self, std.PlainValueHolder* _Al)
    {
        return self;
    }

    internal unsafe static std.PlainValueHolder* GetAllocator(std.PlainValueHolder* self)
    {
        return self;
    }

    internal unsafe static std.PlainValueHolder* AssignAllocator(std.PlainValueHolder* self, std.PlainValueHolder* other)
    {
        return self;
    }

    /// <summary>
    /// Uses the same owner check as IsNotEqual and returns the opposite node comparison, so for
    /// valid iterators exactly one of the two is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsEqual(std.nc.uy* self, std.nc.uy* _Right)
    {
        int container = *(int *)self;

        if (container == 0x0 || container != *(int *)_Right)
        {
            _invalid_parameter_noinfo();
        }

        return *(int *)((byte*)self + 4) == *(int *)((byte*)_Right + 4);
    }

    internal unsafe static std.xx* InitVectorBase(std.xx* self, std.PlainValueHolder* _Al)
    {
        return self;
    }

    internal unsafe static std.wa* InitVector(std.wa* self, std.PlainValueHolder* _Al)
    {
        return self;
    }

    /// <summary>
    /// ReleaseNode and DeallocateNode have empty bodies; only FreeNode and FreeRectNode delete
    /// memory.
    /// </summary>
    internal unsafe static void ReleaseNode(std.wf* self, std.wa._Node* _Ptr)
    {
    }

    internal unsafe static std.wg* InitNodeAllocator(std.wg* self, std.PlainValueHolder* other)
    {
        return self;
    }

    internal unsafe static std.wf* InitAllocatorRef(std.wf* self, std.PlainValueHolder* other)
    {
        return self;
    }

    internal unsafe static void DeallocateNode(std.wa._Node* _Ptr)
    {
    }

    internal static void ResetRangeCursor()
    {
        ecr = ecs;
    }

    internal unsafe static CLxEvent* GetAntiqueEvent(ImageAntiqueEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeAntiqueEvent(ImageAntiqueEvent* self)
    {
    }

    internal static void ResetAntiqueCursor()
    {
        edf = edh;
    }

    /// <summary>
    /// Reinterprets the gray event as an ImageAntiqueEvent and passes it to gwx. The white variant
    /// does the same, so all three rely on a shared base layout.
    /// </summary>
    internal unsafe static void DisposeAntiqueGrayEvent(ImageAntiqueGrayEvent* self)
    {
        gwx((ImageAntiqueEvent *)self);
    }

    internal static void ResetAntiqueGrayCursor()
    {
        eds = edt;
    }

    internal unsafe static void DisposeAntiqueWhiteEvent(ImageAntiqueWhiteEvent* self)
    {
        gwx((ImageAntiqueEvent *)self);
    }

    internal static void ResetAntiqueWhiteCursor()
    {
        eef = eeg;
    }

    internal unsafe static CLxEvent* GetAutoBlackLevelEvent(ImageAutoBlackLevelAdjustEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeAutoBlackLevelEvent(ImageAutoBlackLevelAdjustEvent* self)
    {
    }

    internal static void ResetAutoBlackLevelCursor()
    {
        eeu = eex;
    }

    internal unsafe static CLxEvent* GetAutoCropEvent(ImageAutoCropEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeAutoCropEvent(ImageAutoCropEvent* self)
    {
    }

    /// <summary>
    /// Same decision path as AssignByCopyMethod for color slots at offset 4. Case 1 and case 2 are
    /// delegated to gxu and gha, and a zero incoming color only swaps the old slot through
    /// GetObjectParent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AssignColorByMethod(ColorCopyTarget* self, CLxColor** tData, ColorCopyTarget.tagELxCopyMethod* eLxCopyMethod)
    {
        bool bResult = (*(int*)tData == 0x0);
        int* pData = (int*)((byte*)self + 4);

        if (bResult)
        {
            if (*pData != 0x0)
            {
                *pData = (int)GetObjectParent((CLxObject*)*pData);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
            case 0:
                {
                    if (*pData != 0x0)
                    {
                        *pData = (int)GetObjectParent((CLxObject*)*pData);
                    }

                    int previous = *pData;
                    *pData = *(int*)tData;
                    bResult = (previous == 0x0);
                }
                break;
            case 1:
                bResult = gxu(self, tData);
                break;
            case 2:
                bResult = gha(self, tData);
                break;
            default:
                bResult = false;
                break;
            }
        }

        return bResult;
    }

    /// <summary>
    /// Matches AssignIfEmpty: the new color always replaces the slot, and true means the swapped
    /// old value was zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool AssignColorIfEmpty(ColorCopyTarget* self, CLxColor** tData)
    {
        int* pData = (int*)((byte*)self + 4);

        if (*pData != 0x0)
        {
            *pData = (int)GetObjectParent((CLxObject*)*pData);
        }

        int previous = *pData;
        *pData = *(int*)tData;

        return (previous == 0x0);
    }

    internal static void ResetColorCursor()
    {
        efk = efn;
    }

    /// <summary>
    /// Unlike the other query and event getters, this query sits at offset 16, not 8.
    /// </summary>
    internal unsafe static CLxQuery* GetAutoCropRectQuery(ImageAutoCropQueryRect* self)
    {
        return (CLxQuery *)((byte*)self + 16);
    }

    internal unsafe static void DisposeAutoCropRectQuery(ImageAutoCropQueryRect* self)
    {
    }

    /// <summary>
    /// Rectangle-list counterpart of InitListIterator: the node comes from the list's word at
    /// offset 4, and the list address becomes the owner word.
    /// </summary>
    internal unsafe static std.RectangleList.agd* InitRectListIterator(std.RectangleList* self, std.RectangleList.agd* iterator)
    {
        *(int *)((byte*)iterator + 4) = *(int *)((byte*)self + 4);

        *(int *)iterator = (int)self;

        return iterator;
    }

    internal unsafe static std.ahd._Node** GetRectNodeLink(std.ahd._Node* _Pnode)
    {
        return (std.ahd._Node **)_Pnode;
    }

    internal unsafe static std.ahd._Node** GetRectNodeNext(std.ahd._Node* _Pnode)
    {
        return (std.ahd._Node **)((byte*)_Pnode + 4);
    }

    /// <summary>
    /// Same order as InitListNode: zero the owner, store the node, check _Plist, then store _Plist
    /// as the owner.
    /// </summary>
    internal unsafe static std.RectangleList.agd* InitRectNode(std.RectangleList.agd* self, std.ahd._Node* _Pnode, std.RectangleList* _Plist)
    {
        *(int *)(self) = 0x0;

        *(int *)((byte*)self + 4) = (int)_Pnode;

        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int *)(self) = (int)_Plist;

        return self;
    }

    internal unsafe static std.ahd._Node* GetRectIteratorNode(std.RectangleList.HandlePair* self)
    {
        return *(std.ahd._Node **)((byte*)self + 4);
    }

    /// <summary>
    /// Rectangle nodes use the same two-link layout, with the tagRECT payload starting at offset 8.
    /// </summary>
    internal unsafe static tagRECT* GetRectValuePtr(std.ahd._Node* _Pnode)
    {
        return (tagRECT *)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Fixed constant, distinct from the int list's limit; it does not depend on the list contents.
    /// </summary>
    internal unsafe static uint GetRectMaxSize(std.RectangleList* self)
    {
        return 0xfffffff;
    }

    /// <summary>
    /// Deletes one rectangle node; count is not used.
    /// </summary>
    internal unsafe static void FreeRectNode(std.ahi* self, std.ahd._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal unsafe static void AssignRectNodePtr(std.ahj* self, std.ahd._Node** _Ptr, std.ahd._Node** _Val)
    {
        if (_Ptr != null)
        {
            *(int *)(_Ptr) = *(int *)(_Val);
        }
    }

    internal unsafe static void DestroyRectNodePtr(std.ahj* self, std.ahd._Node** _Ptr)
    {
    }

    /// <summary>
    /// Initialises the other rectangle-list iterator type with the same two-word layout and null
    /// check as InitRectNode.
    /// </summary>
    internal unsafe static std.RectangleList.HandlePair* InitRectEndIterator(std.RectangleList.HandlePair* self, std.ahd._Node* _Pnode, std.RectangleList* _Plist)
    {
        *(int *)(self) = 0x0;

        *(int *)((byte*)self + 4) = (int)_Pnode;

        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int *)(self) = (int)_Plist;

        return self;
    }

    internal unsafe static std.ahk* ResetRectHandle(std.ahk* self)
    {
        *(int *)(self) = 0x0;

        return self;
    }

    /// <summary>
    /// Returns the same constant as GetRectMaxSize, without reading self.
    /// </summary>
    internal unsafe static uint GetRectMaxAllocSize(std.MarkerValue* self)
    {
        return 0xfffffff;
    }

    internal unsafe static void AssignRectNodePointer(std.ahd._Node** _Ptr, std.ahd._Node** _Val)
    {
        if (_Ptr != null)
        {
            *(int *)(_Ptr) = *(int *)(_Val);
        }
    }

    internal unsafe static void DestroyRectNodeSlot(std.ahd._Node** _Ptr)
    {
    }

    internal static void ResetRectCursor()
    {
        efv = efy;
    }

    internal unsafe static CLxEvent* GetAutoRedEyeEvent(ImageAutoRedEyeEvent* self)
    {
        return (CLxEvent *)((byte*)self + 8);
    }

    internal unsafe static void DisposeAutoRedEyeEvent(ImageAutoRedEyeEvent* self)
    {
    }

    /// <summary>
    /// Unlike the event getters, this dereferences: it returns the RectBuffer pointer stored in the
    /// word at offset 4, not the address of that word.
    /// </summary>
    internal unsafe static RectBuffer* GetChildNodeRef(BbHolder* self)
    {
        return *(RectBuffer **)((byte*)self + 4);
    }
}
