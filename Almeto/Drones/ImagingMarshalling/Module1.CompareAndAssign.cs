/*
 * Compares pairs of native arrays element by element and exchanges native object references stored
 * in holder structures, all through raw byte offsets rather than typed fields. Each array comparer
 * reads a uint count and an items pointer from fixed offsets in both buffers. It returns false
 * when the counts differ or only one items pointer is null, then walks the elements from last to
 * first, using the hpv calls for value elements and address equality for the event array. Each
 * Assign method reads the pointer slot HandleSlotOffset bytes into its holder and passes a
 * non-null current value through GetObjectParent. If the incoming reference is non-null, it runs
 * it through AcquireHandle and stores the result in both the slot and the caller's variable. The
 * methods share no state beyond the memory they are handed.
 */
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming
// ReSharper disable UseIndexedProperty
// ReSharper disable PossibleNullReferenceException
// ReSharper disable EventExceptionNotDocumented
// ReSharper disable CheckForReferenceEqualityInstead.3
// ReSharper disable CheckForReferenceEqualityInstead.1
// ReSharper disable RedundantIfElseBlock

/// <summary>
/// Marshalling helpers that compare native arrays and exchange native object references held in handle slots.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Byte offset of the items pointer inside each array buffer the comparers read; the five value
    /// comparers and EventArraysEqual all depend on it, so a change to the native layout must be
    /// mirrored here.
    /// </summary>
    private const int ArrayItemsOffset = 24;
    /// <summary>
    /// Byte offset of the uint element count in the same buffers; the comparers read it before the
    /// items pointer and decide length equality from it alone.
    /// </summary>
    private const int ArrayCountOffset = 28;
    /// <summary>
    /// Byte offset of the object pointer slot inside each holder passed to the Assign methods;
    /// every Assign method reads and writes the slot at this position and nothing else in the
    /// holder.
    /// </summary>
    private const int HandleSlotOffset = 4;

    /// <summary>
    /// Returns true when both point buffers hold the same count and hpv accepts every pair of
    /// elements at the same index; the result is marshalled as a one-byte bool. Checks run in
    /// order: count, then null-ness of the two items pointers, then elements. A null items pointer
    /// opposite a non-null one is unequal even when the count is zero, while count zero with both
    /// pointers non-null is equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointArraysEqual(PointBuffer* b, PointBuffer* lxArray1T)
    {
        var rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        tagPOINT* cObj2;
        // rRes is the result on every path that does not return early; unequal counts skip all
        // further reads, e.g. counts 3 and 4 give false without touching either items pointer.
        var rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(tagPOINT**)((byte*)b + ArrayItemsOffset);
            var rOther = *(tagPOINT**)((byte*)lxArray1T + ArrayItemsOffset);
            // Exactly one null items pointer makes the buffers unequal, whatever their count.
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                // Byte distance from the first array to the second, so one moving pointer reaches
                // both. With items at A and B, element i of the second array sits at A + i plus (B
                // - A), which is B + i.
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                // Start one past the last element; each pass decrements count and pointer
                // together, so with count 3 the passes compare indexes 2, 1 and 0, and the loop
                // breaks when the count reaches zero.
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    if (hpv(cObj2, (tagPOINT*)((byte*)cObj2 + pointerOffset)))
                    {
                        if(rLngIndex != 0)
                            continue;
                        break;
                    }
                    // The first pair hpv rejects ends the comparison with false; lower-index
                    // elements are not read.
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// Same count check, null check and backward walk as PointArraysEqual, applied to rectangle
    /// elements; each pair is judged by the hpv call for tagRECT.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RectArraysEqual(RectBuffer* b, RectBuffer* lxArray1T)
    {
        uint rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        tagRECT* cObj2;
        bool rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(tagRECT**)((byte*)b + ArrayItemsOffset);
            var rOther = *(tagRECT**)((byte*)lxArray1T + ArrayItemsOffset);
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    if (hpv(cObj2, (tagRECT*)((byte*)cObj2 + pointerOffset)))
                    {
                        if(rLngIndex != 0)
                            continue;
                        // Reached only after hpv has accepted every rectangle pair down to index
                        // 0, so rRes, which is true here, is returned.
                        break;
                    }
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// RGB quad version of the same comparison: equal counts, matching null-ness of the items
    /// pointers, then hpv on each pair from the last element down.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RgbQuadArraysEqual(Curve* b, Curve* lxArray1T)
    {
        uint rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        tagRGBQUAD* cObj2;
        bool rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(tagRGBQUAD**)((byte*)b + ArrayItemsOffset);
            var rOther = *(tagRGBQUAD**)((byte*)lxArray1T + ArrayItemsOffset);
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    if (hpv(cObj2, (tagRGBQUAD*)((byte*)cObj2 + pointerOffset)))
                    {
                        if(rLngIndex != 0)
                            continue;
                        break;
                    }
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// Gray8 version of the same comparison; the byte offset between the two arrays is applied to
    /// each tagSLxGray8 element pointer before calling hpv.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Gray8ArraysEqual(GrayBuffer* b, GrayBuffer* lxArray1T)
    {
        uint rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        tagSLxGray8* cObj2;
        bool rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(tagSLxGray8**)((byte*)b + ArrayItemsOffset);
            var rOther = *(tagSLxGray8**)((byte*)lxArray1T + ArrayItemsOffset);
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    if (hpv(cObj2, (tagSLxGray8*)((byte*)cObj2 + pointerOffset)))
                    {
                        if(rLngIndex != 0)
                            continue;
                        break;
                    }
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// Sub-image info version of the same comparison; unequal counts or a single null items pointer
    /// give false before any element is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SubImageInfoArraysEqual(SubImageBuffer* b, SubImageBuffer* lxArray1T)
    {
        var rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        tagSLxSubImageInfo* cObj2;
        var rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(tagSLxSubImageInfo**)((byte*)b + ArrayItemsOffset);
            var rOther = *(tagSLxSubImageInfo**)((byte*)lxArray1T + ArrayItemsOffset);
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    if (hpv(cObj2, (tagSLxSubImageInfo*)((byte*)cObj2 + pointerOffset)))
                    {
                        if(rLngIndex != 0)
                            continue;
                        break;
                    }
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// Stores a color space reference into the holder's slot and reports whether that slot was
    /// empty once its old value had passed through GetObjectParent. tData is both input and output:
    /// when it points to a non-null object, AcquireHandle's result replaces both the caller's
    /// pointer and the slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignColorSpace(ColorSpaceHandle* b, CLxColorSpace** tData)
    {
        // The slot is addressed by byte offset, so the holder type only supplies a base address.
        var rPtr1 = (CLxColorSpace**)((byte*)b + HandleSlotOffset);
        // A non-null current value is replaced by what GetObjectParent returns for it; a null slot
        // is left alone and GetObjectParent is not called.
        if (*rPtr1 != null)
            *rPtr1 = (CLxColorSpace*)GetObjectParent((CLxObject*)*rPtr1);
        // pData captures emptiness after the parent step and before any new value is written; the
        // return value reflects this snapshot.
        bool pData = *rPtr1 == null;

        // With a null incoming pointer the slot keeps whatever the parent step left; with a
        // non-null one the slot is overwritten regardless of what it held.
        if (*tData != null)
        {
            // The acquired pointer goes to both the caller's variable and the slot, so afterwards
            // the two are equal, both null if AcquireHandle returns null.
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxColorSpace*)rCls1;
            *rPtr1 = (CLxColorSpace*)rCls1;
        }
        // Traced case by case, this test holds whenever pData does: if tData was null the slot
        // stayed null, otherwise slot and tData are equal. The method therefore returns pData. For
        // example, an empty slot given a new object gives true, while a slot whose parent step
        // left a non-null value gives false even though the new object was stored.
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same slot exchange for dither objects: the old value passes through GetObjectParent, a
    /// non-null incoming one through AcquireHandle, and the result is true only if the slot was
    /// empty after the parent step.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignDither(DitherHandle* b, CLxDither** tData)
    {
        var rPtr1 = (CLxDither**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxDither*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxDither*)rCls1;
            *rPtr1 = (CLxDither*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Exchanges the channel depth reference in the holder's slot, returns whether the slot was
    /// empty after GetObjectParent, and writes the acquired pointer back through tData.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignChannelDepth(ChannelDepthHandle* b, CLxChannelDepth** tData)
    {
        var rPtr1 = (CLxChannelDepth**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxChannelDepth*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxChannelDepth*)rCls1;
            *rPtr1 = (CLxChannelDepth*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The holder is typed CameraHandle, but only its address is used; the compression pointer
    /// lives HandleSlotOffset bytes in, as for the other Assign methods.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignCompression(CameraHandle* b, CLxCompression** tData)
    {
        var rPtr1 = (CLxCompression**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxCompression*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxCompression*)rCls1;
            *rPtr1 = (CLxCompression*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Endian reference exchange; a null incoming pointer leaves both the caller's variable and the
    /// slot's parent-step value as they are.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignEndian(EndianHandle* b, CLxEndian** tData)
    {
        var rPtr1 = (CLxEndian**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxEndian*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxEndian*)rCls1;
            *rPtr1 = (CLxEndian*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same exchange for CLxBi; rCls1 is declared with var but holds the CLxObject pointer that
    /// AcquireHandle returns.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignBi(BiHolder* b, CLxBi** tData)
    {
        var rPtr1 = (CLxBi**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxBi*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            var rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxBi*)rCls1;
            *rPtr1 = (CLxBi*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Color reference exchange into a ColorCopyTarget holder; when the parent step leaves a
    /// non-null value, the method still stores the new reference and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignColor(ColorCopyTarget* b, CLxColor** tData)
    {
        var rPtr1 = (CLxColor**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxColor*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            var rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxColor*)rCls1;
            *rPtr1 = (CLxColor*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Concurrent mode reference exchange; the two writes after AcquireHandle keep slot and caller
    /// pointer identical.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignConcurrentMode(ConcurrentModeSlot* b, CLxConcurrentMode** tData)
    {
        var rPtr1 = (CLxConcurrentMode**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxConcurrentMode*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            var rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxConcurrentMode*)rCls1;
            *rPtr1 = (CLxConcurrentMode*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Scale pointer kept in a MeshHandle holder at the shared slot offset; the result is true only
    /// when the slot was null or GetObjectParent returned null for it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignScale(MeshHandle* b, CLxScale** tData)
    {
        var rPtr1 = (CLxScale**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxScale*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxScale*)rCls1;
            *rPtr1 = (CLxScale*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Resampler reference exchange; with both the slot and the incoming pointer null, nothing is
    /// written and the method returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignMlResample(MlResampleHandle* b, CLxMlResample** tData)
    {
        var rPtr1 = (CLxMlResample**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxMlResample*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxMlResample*)rCls1;
            *rPtr1 = (CLxMlResample*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Pixel format options stored in an ActionHandle holder, which only provides the base address
    /// for the slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignPixelFormatOptions(ActionHandle* b, CLxPixelFormatOptions** tData)
    {
        var rPtr1 = (CLxPixelFormatOptions**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxPixelFormatOptions*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxPixelFormatOptions*)rCls1;
            *rPtr1 = (CLxPixelFormatOptions*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Thumbnail rules stored in a PolygonHandle holder using the same parent-then-acquire exchange
    /// and return rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignThumbnailRules(PolygonHandle* b, CLxThumbnailRules** tData)
    {
        var rPtr1 = (CLxThumbnailRules**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxThumbnailRules*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxThumbnailRules*)rCls1;
            *rPtr1 = (CLxThumbnailRules*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Thumbnail options stored in a PointHandle holder; tData is overwritten with the acquired
    /// pointer whenever it was non-null on entry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignThumbnailOptions(PointHandle* b, CLxThumbnailOptions** tData)
    {
        var rPtr1 = (CLxThumbnailOptions**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxThumbnailOptions*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxThumbnailOptions*)rCls1;
            *rPtr1 = (CLxThumbnailOptions*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Convert options stored in a Cache holder at HandleSlotOffset, following the same exchange
    /// and result as AssignColorSpace.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignConvertOptions(Cache* b, CLxConvertOptions** tData)
    {
        var rPtr1 = (CLxConvertOptions**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxConvertOptions*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxConvertOptions*)rCls1;
            *rPtr1 = (CLxConvertOptions*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Resource reference held in an ImageHandle holder; the result says whether the slot was empty
    /// after GetObjectParent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignResource(ImageHandle* b, CLxResource** tData)
    {
        var rPtr1 = (CLxResource**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxResource*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxResource*)rCls1;
            *rPtr1 = (CLxResource*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stream reference held in a FontHandle holder; the slot and tData end equal whenever tData
    /// was non-null on entry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignStream(FontHandle* b, CLxStream** tData)
    {
        var rPtr1 = (CLxStream**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxStream*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxStream*)rCls1;
            *rPtr1 = (CLxStream*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Lookup table reference exchange in a LutSlot holder.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignLut(LutSlot* b, CLxLut** tData)
    {
        var rPtr1 = (CLxLut**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxLut*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxLut*)rCls1;
            *rPtr1 = (CLxLut*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            // Reached only when pData is true, and then this check also holds, so the result
            // equals pData.
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Private data reference exchange; the old slot value is passed through GetObjectParent before
    /// pData is taken.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignPrivateData(PrivateDataSlot* b, CLxPrivateData** tData)
    {
        var rPtr1 = (CLxPrivateData**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxPrivateData*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxPrivateData*)rCls1;
            *rPtr1 = (CLxPrivateData*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Tile info reference exchange in a TileInfoHolder, with the same two writes after
    /// AcquireHandle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignTileInfo(TileInfoHolder* b, CLxTileInfo** tData)
    {
        var rPtr1 = (CLxTileInfo**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxTileInfo*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxTileInfo*)rCls1;
            *rPtr1 = (CLxTileInfo*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Progress reference exchange in a ProgressSlot holder.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignProgress(ProgressSlot* b, CLxProgress** tData)
    {
        var rPtr1 = (CLxProgress**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxProgress*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxProgress*)rCls1;
            *rPtr1 = (CLxProgress*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            // As in the other Assign methods, the nested checks return true exactly when the slot
            // was empty after the parent step.
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Event reference exchange; the same event type is compared by address in EventArraysEqual.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignEvent(EventSlot* b, CLxEvent** tData)
    {
        var rPtr1 = (CLxEvent**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxEvent*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxEvent*)rCls1;
            *rPtr1 = (CLxEvent*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Compares two arrays of event object pointers by address rather than through hpv. It requires
    /// equal counts, matching null-ness of the items pointers and the same pointer at every index,
    /// so two distinct event objects with equal content still count as different.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EventArraysEqual(BitmapHeader* b, BitmapHeader* lxArray1T)
    {
        var rLngIndex = *(uint*)((byte*)b + ArrayCountOffset);
        CLxEvent** cObj2;
        var rRes = rLngIndex == *(uint*)((byte*)lxArray1T + ArrayCountOffset);
        if (rRes)
        {
            cObj2 = *(CLxEvent***)((byte*)b + ArrayItemsOffset);
            var rOther = *(CLxEvent***)((byte*)lxArray1T + ArrayItemsOffset);
            if ((cObj2 == null) != (rOther == null))
            {
                return false;
            }
            if (rLngIndex != 0)
            {
                // Same byte-offset walk as the value comparers, stepping by pointer size because
                // cObj2 points at CLxEvent pointers.
                long pointerOffset = (byte*)rOther - (byte*)cObj2;
                cObj2 += rLngIndex;
                while (true)
                {
                    rLngIndex--;
                    cObj2 -= 1;
                    // Reads the pointer stored at each index of both arrays and compares the
                    // addresses.
                    if (*cObj2 == *(CLxEvent**)((byte*)cObj2 + pointerOffset))
                    {
                        if(rLngIndex != 0)
                            continue;
                        break;
                    }
                    return false;
                }
            }
        }
        return rRes;
    }

    /// <summary>
    /// Event copy reference exchange in an EventBox holder.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignEventCopy(EventBox* b, CLxEventCopy** tData)
    {
        var rPtr1 = (CLxEventCopy**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxEventCopy*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxEventCopy*)rCls1;
            *rPtr1 = (CLxEventCopy*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Event scale reference exchange in an EventScaleSlot holder.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignEventScale(EventScaleSlot* b, CLxEventScale** tData)
    {
        var rPtr1 = (CLxEventScale**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (CLxEventScale*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (CLxEventScale*)rCls1;
            *rPtr1 = (CLxEventScale*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stores a RectBuffer pointer, the buffer type RectArraysEqual compares, in a BbHolder slot;
    /// it is cast to and from CLxObject for GetObjectParent and AcquireHandle like the other
    /// references.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AssignRectBuffer(BbHolder* b, RectBuffer** tData)
    {
        RectBuffer** rPtr1 = (RectBuffer**)((byte*)b + HandleSlotOffset);
        if (*rPtr1 != null)
            *rPtr1 = (RectBuffer*)GetObjectParent((CLxObject*)*rPtr1);
        bool pData = *rPtr1 == null;

        if (*tData != null)
        {
            CLxObject* rCls1 = AcquireHandle((CLxObject*)*tData);
            *tData = (RectBuffer*)rCls1;
            *rPtr1 = (RectBuffer*)rCls1;
        }
        if (pData && (*rPtr1 == null || *tData != null))
        {
            if (*rPtr1 != null || *tData == null)
                return true;
        }
        return false;
    }
}
