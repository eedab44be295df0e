using System.Runtime.InteropServices;
using Almeto.Drones.ImagingMarshalling;

internal partial class Module1
{
    /// <summary>
    /// Assigns *tData into the tile-info slot of b using the method in eLxCopyMethod. A null source
    /// only runs the release step and returns true. An unknown method returns false and leaves the
    /// slot untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignTileInfo(TileInfoHolder* b, CLxTileInfo** tData, TileInfoHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        // The slot is 4 bytes into the holder; every accessor for this holder type uses the same
        // offset, so it must stay in step with them.
        CLxTileInfo** ptThis = (CLxTileInfo**)((byte*)b + 4);
        CLxTileInfo* previous;
        // Seeding result with the null test is what makes a null source report true after the
        // release below.
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (CLxTileInfo*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            // The enum is read as a raw int, so any value outside 0 to 2 reaches the default
            // branch instead of failing.
            switch (*(int*)eLxCopyMethod)
            {
                // Method 0 repeats ReplaceTileInfoHandle inline: it releases the slot, then stores
                // the incoming pointer without acquiring it.
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (CLxTileInfo*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    // True only if the slot was null after the release step; for a held pointer
                    // this depends on what GetObjectParent returned.
                    result = previous == null;
                    break;
                case 1:
                    result = CloneTileInfo(b, tData);
                    break;
                case 2:
                    // Method 2 delegates to the slot-sync helper and returns its result as is.
                    result = SyncTileInfoSlot(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Writes *tData into the slot at offset 4 of b, after passing any held pointer through
    /// GetObjectParent. It returns true when the slot was null after that step, so an empty holder
    /// that takes a new object yields true. The new pointer is stored raw, with no AcquireHandle
    /// call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceObjectHandle(Handle* b, CLxObject** tData)
    {
        CLxObject** ptThis = (CLxObject**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxObject*)GetObjectParent(*ptThis);
        }
        // previous is read after the release step, so the return value reflects the slot after
        // release, not the original pointer.
        CLxObject* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Same release-then-store sequence as ReplaceObjectHandle, typed for the resample slot at
    /// offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceMlResampleHandle(MlResampleHandle* b, CLxMlResample** tData)
    {
        CLxMlResample** ptThis = (CLxMlResample**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxMlResample*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxMlResample* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Same replacement pattern for the pixel-format-options slot; only the offset-4 slot of the
    /// ActionHandle is touched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplacePixelFormatOptionsHandle(ActionHandle* b, CLxPixelFormatOptions** tData)
    {
        CLxPixelFormatOptions** ptThis = (CLxPixelFormatOptions**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxPixelFormatOptions*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxPixelFormatOptions* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Same replacement pattern for the thumbnail-rules slot, reached through a PolygonHandle at
    /// offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceThumbnailRulesHandle(PolygonHandle* b, CLxThumbnailRules** tData)
    {
        CLxThumbnailRules** ptThis = (CLxThumbnailRules**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxThumbnailRules*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxThumbnailRules* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Same replacement pattern for the thumbnail-options slot, reached through a PointHandle at
    /// offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceThumbnailOptionsHandle(PointHandle* b, CLxThumbnailOptions** tData)
    {
        CLxThumbnailOptions** ptThis = (CLxThumbnailOptions**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxThumbnailOptions*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxThumbnailOptions* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Same replacement pattern for the convert-options slot, reached through a Cache at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceConvertOptionsHandle(Cache* b, CLxConvertOptions** tData)
    {
        CLxConvertOptions** ptThis = (CLxConvertOptions**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxConvertOptions*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxConvertOptions* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Raw replacement for the tile-info slot; method 0 of CopyAssignTileInfo performs the same
    /// steps.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceTileInfoHandle(TileInfoHolder* b, CLxTileInfo** tData)
    {
        CLxTileInfo** ptThis = (CLxTileInfo**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxTileInfo*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxTileInfo* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Copies encodeState back from its initial value; the other Reset* methods use the same single
    /// assignment for their own fields.
    /// </summary>
    internal static void ResetEncodeState()
    {
        encodeState = encodeStateInitial;
    }

    /// <summary>
    /// Returns an interior pointer 8 bytes into the event, where its CLxEvent part is read from.
    /// </summary>
    internal static unsafe CLxEvent* GetDescreenEventBase(ImageDescreenEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    /// <summary>
    /// The body is empty, so this releases nothing; the Process* methods below dispose events
    /// through DestroyDescreenEvent.
    /// </summary>
    internal static unsafe void DisposeDescreenEvent(ImageDescreenEvent* b)
    {
    }

    internal static void ResetNoEnqueue()
    {
        noEnqueueState = noEnqueueInitial;
    }

    /// <summary>
    /// Casts the lithograph event to its base descreen event at the same address, with no pointer
    /// adjustment, and passes it to DestroyDescreenEvent.
    /// </summary>
    internal static unsafe void ProcessDescreenLithograph(ImageDescreenLithographEvent* b)
    {
        DestroyDescreenEvent((ImageDescreenEvent*)b);
    }

    internal static void ResetEocState()
    {
        eocState = eocInitial;
    }

    /// <summary>
    /// Same base-cast forwarding, for the magazine variant.
    /// </summary>
    internal static unsafe void ProcessDescreenMagazine(ImageDescreenMagazineEvent* b)
    {
        DestroyDescreenEvent((ImageDescreenEvent*)b);
    }

    internal static void ResetQueueState()
    {
        queueState = queueInitial;
    }

    /// <summary>
    /// Same base-cast forwarding, for the newspaper variant.
    /// </summary>
    internal static unsafe void ProcessDescreenNewspaper(ImageDescreenNewspaperEvent* b)
    {
        DestroyDescreenEvent((ImageDescreenEvent*)b);
    }

    internal static void ResetPendingState()
    {
        pendingState = pendingInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the deskew event, the same offset the other event types here use.
    /// </summary>
    internal static unsafe CLxEvent* GetDeskewEventBase(ImageDeskewEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    /// <summary>
    /// Empty body; calling it has no effect.
    /// </summary>
    internal static unsafe void DisposeDeskewEvent(ImageDeskewEvent* b)
    {
    }

    internal static void ResetDeskewState()
    {
        deskewState = deskewInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the despeckle event.
    /// </summary>
    internal static unsafe CLxEvent* GetDespeckleEventBase(ImageDespeckleEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    internal static unsafe void DisposeDespeckleEvent(ImageDespeckleEvent* b)
    {
    }

    /// <summary>
    /// Maps an integer filter size to the enum case by case; b is never read. Only 0 and 2 through
    /// 9 get their own members. The value 1 and any value out of range, such as -1 or 10, fall to
    /// eLxFilterSize0, so the result cannot tell 0 apart from an unsupported size.
    /// </summary>
    internal static unsafe CLxEventDespeckle.tagELxDepeckleFilterSize ToDespeckleFilterSize(ImageDespeckleEvent* b, int filterSize)
    {
        switch (filterSize)
        {
            case 0:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize0;
            case 2:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize2;
            case 3:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize3;
            case 4:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize4;
            case 5:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize5;
            case 6:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize6;
            case 7:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize7;
            case 8:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize8;
            case 9:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize9;
            // Fallback shared by 1 and every out-of-range size.
            default:
                return CLxEventDespeckle.tagELxDepeckleFilterSize.eLxFilterSize0;
        }
    }

    internal static void ResetDespeckleState()
    {
        despeckleState = despeckleInitial;
    }

    /// <summary>
    /// Forwards the RGB variant to DestroyDespeckleEvent by casting it to its base at the same
    /// address.
    /// </summary>
    internal static unsafe void ProcessDespeckleWithFilterRgb(ImageDespeckleWithFilterRGBEvent* b)
    {
        DestroyDespeckleEvent((ImageDespeckleEvent*)b);
    }

    internal static void ResetDespeckleRgbState()
    {
        despeckleRgbState = despeckleRgbInitial;
    }

    /// <summary>
    /// Same forwarding, for the Y-channel variant.
    /// </summary>
    internal static unsafe void ProcessDespeckleWithFilterY(ImageDespeckleWithFilterYEvent* b)
    {
        DestroyDespeckleEvent((ImageDespeckleEvent*)b);
    }

    internal static void ResetDespeckleYState()
    {
        despeckleYState = despeckleYInitial;
    }

    internal static void ResetDespeckleFilterState()
    {
        despeckleFilterState = despeckleFilterInitial;
    }

    /// <summary>
    /// Stores the result of CreateStringBufferHead(b) as an int at offset 4 and zeroes the int at
    /// offset 8. It then returns b so the call can be chained. ReleaseStringBuffer is the matching
    /// teardown.
    /// </summary>
    internal static unsafe std.RectangleList* InitializeStringBuffer(std.RectangleList* b)
    {
        *(int*)((byte*)b + 4) = (int)CreateStringBufferHead(b);
        *(int*)((byte*)b + 8) = 0;
        return b;
    }

    /// <summary>
    /// Teardown for InitializeStringBuffer; TidyStringBuffer does all the work.
    /// </summary>
    internal static unsafe void ReleaseStringBuffer(std.RectangleList* b)
    {
        TidyStringBuffer(b);
    }

    /// <summary>
    /// Returns b unchanged and ignores the allocator argument; the pass-through methods below have
    /// the same form and copy no allocator state.
    /// </summary>
    internal static unsafe std.AllocatorBlock* PassThroughAllocatorBlock(std.AllocatorBlock* b, std.MarkerValue* _Al)
    {
        return b;
    }

    internal static unsafe std.MarkerValue* IdentityAllocator(std.MarkerValue* b)
    {
        return b;
    }

    /// <summary>
    /// Copying returns the destination b and never reads c.
    /// </summary>
    internal static unsafe std.MarkerValue* CopyAllocator(std.MarkerValue* b, std.MarkerValue* c)
    {
        return b;
    }

    internal static unsafe std.NodeAllocator* PassThroughNodeAllocator(std.NodeAllocator* b, std.MarkerValue* _Al)
    {
        return b;
    }

    internal static unsafe std.NodeBase* PassThroughNodeBase(std.NodeBase* b, std.MarkerValue* _Al)
    {
        return b;
    }

    /// <summary>
    /// Empty body: nothing is freed for the node.
    /// </summary>
    internal static unsafe void DisposeNodeLink(std.TreeAllocator* b, std.NodeBase._Node* _Ptr)
    {
    }

    internal static unsafe std.HeadAllocator* PassThroughHeadAllocator(std.HeadAllocator* b, std.MarkerValue* c)
    {
        return b;
    }

    internal static unsafe std.TreeAllocator* PassThroughTreeAllocator(std.TreeAllocator* b, std.MarkerValue* c)
    {
        return b;
    }

    /// <summary>
    /// Empty body; the node is left as it is.
    /// </summary>
    internal static unsafe void DisposeNode(std.NodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Returns the character data of the std string stored 12 bytes into the runtime_error, as
    /// produced by GetStdStringData.
    /// </summary>
    internal static unsafe sbyte* GetExceptionMessage(std.runtime_error* b)
    {
        return GetStdStringData((std.SizedValueBlock*)((byte*)b + 12));
    }

    internal static void ResetSeState()
    {
        seState = seInitial;
    }

    /// <summary>
    /// Reads the flag byte at offset 28 of the EXIF link; any nonzero value counts as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasExifData(ImageExifDataLink* b)
    {
        return *((byte*)b + 28) != 0;
    }

    /// <summary>
    /// Returns the pointer stored 24 bytes into the holder; GetBufferPointer reads the same field,
    /// so the two always agree.
    /// </summary>
    internal static unsafe sbyte* GetBufferData(BufferHolder* b)
    {
        return *(sbyte**)((byte*)b + 24);
    }

    internal static unsafe sbyte* GetBufferPointer(BufferHolder* b)
    {
        return *(sbyte**)((byte*)b + 24);
    }

    /// <summary>
    /// Reads the image-info slot at offset 4 without release or acquire; GetImageInfoPointer is
    /// identical.
    /// </summary>
    internal static unsafe CLxImageInfo* GetImageInfoHandle(ImageInfoHolder* b)
    {
        return *(CLxImageInfo**)((byte*)b + 4);
    }

    /// <summary>
    /// Reads the image slot at offset 4; GetImagePointer and GetImageHandleValue read the same
    /// field.
    /// </summary>
    internal static unsafe CLxImage* GetImageHandle(ImageHolder* b)
    {
        return *(CLxImage**)((byte*)b + 4);
    }

    /// <summary>
    /// Adds one for a terminator only when the length is nonzero. A length of 5 gives 6, but 0
    /// gives 0 rather than 1.
    /// </summary>
    internal static unsafe ulong GetStringLengthWithTerminator(ulong* un64LengthString)
    {
        ulong num = *un64LengthString;
        ulong result;
        if (num != 0)
        {
            result = num + 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe CLxImageInfo* GetImageInfoPointer(ImageInfoHolder* b)
    {
        return *(CLxImageInfo**)((byte*)b + 4);
    }

    internal static unsafe CLxImage* GetImagePointer(ImageHolder* b)
    {
        return *(CLxImage**)((byte*)b + 4);
    }

    /// <summary>
    /// Release-then-store replacement for the image-info slot; it returns true when the slot was
    /// null after the release step.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceImageInfoHandle(ImageInfoHolder* b, CLxImageInfo** tData)
    {
        CLxImageInfo** ptThis = (CLxImageInfo**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxImageInfo*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxImageInfo* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Runs only the release step: the slot keeps whatever GetObjectParent returns, no new pointer
    /// is written, and b is returned for chaining.
    /// </summary>
    internal static unsafe ImageHolder* ReleaseImageHandle(ImageHolder* b)
    {
        CLxImage** ptThis = (CLxImage**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
        }
        return b;
    }

    /// <summary>
    /// Same three-way copy as CopyAssignTileInfo, for image info. A null source releases the slot
    /// and returns true; 0 swaps, 1 clones, 2 syncs, and any other value returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignImageInfo(ImageInfoHolder* b, CLxImageInfo** tData, ImageInfoHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        CLxImageInfo** ptThis = (CLxImageInfo**)((byte*)b + 4);
        CLxImageInfo* previous;
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (CLxImageInfo*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (CLxImageInfo*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    result = previous == null;
                    break;
                case 1:
                    result = CloneImageInfo(b, tData);
                    break;
                case 2:
                    result = SyncImageInfoSlot(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Three-way copy for the image slot. Here method 2 goes through ExchangeImageHandle, which
    /// acquires the incoming image.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignImage(ImageHolder* b, CLxImage** tData, ImageHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        CLxImage** ptThis = (CLxImage**)((byte*)b + 4);
        CLxImage* previous;
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
                // Method 0 stores the raw pointer without AcquireHandle, unlike method 2.
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    result = previous == null;
                    break;
                case 1:
                    result = CloneImage(b, tData);
                    break;
                case 2:
                    result = ExchangeImageHandle(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Works on a bare slot, not a holder: the slot is updated in place and its value after release
    /// is returned.
    /// </summary>
    internal static unsafe CLxImage* ReleaseImageRef(CLxImage** ptThis)
    {
        if (*ptThis != null)
        {
            *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
        }
        return *ptThis;
    }

    internal static unsafe CLxImage* GetImageHandleValue(ImageHolder* b)
    {
        return *(CLxImage**)((byte*)b + 4);
    }

    /// <summary>
    /// Raw replacement for the image slot; the pointer from tData is not acquired.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceImageHandle(ImageHolder* b, CLxImage** tData)
    {
        CLxImage** ptThis = (CLxImage**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxImage* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// After the release step, a non-null source is passed through AcquireHandle. The result is
    /// written both back to *tData and into the slot, so source and holder end up with the same
    /// pointer. A null source leaves the slot as the release step left it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExchangeImageHandle(ImageHolder* b, CLxImage** tData)
    {
        CLxImage** ptThis = (CLxImage**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxImage*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxImage* previous = *ptThis;
        if (*tData != null)
        {
            CLxImage* acquired = (CLxImage*)AcquireHandle((CLxObject*)*tData);
            *tData = acquired;
            *ptThis = acquired;
        }
        // With a non-null *tData both sides hold the same pointer, and with a null one the slot
        // still equals previous. Either way, the result reduces to previous == null.
        return previous == null && (*ptThis == null) == (*tData == null);
    }

    /// <summary>
    /// Passes a non-null slot through AcquireHandle and stores the result in place; a null slot
    /// stays null and null is returned.
    /// </summary>
    internal static unsafe CLxImage* AcquireImageRef(CLxImage** ptThis)
    {
        if (*ptThis != null)
        {
            *ptThis = (CLxImage*)AcquireHandle((CLxObject*)*ptThis);
        }
        return *ptThis;
    }

    internal static void ResetMaskState()
    {
        maskState = maskInitial;
    }

    /// <summary>
    /// Runs the EXIF link destructor, then frees the memory only when bit 0 of c is set: c = 1
    /// frees, c = 0 only destructs. b is returned either way, so after a freeing call the caller
    /// must not dereference it.
    /// </summary>
    internal static unsafe void* DestroyExifDataLink(ImageExifDataLink* b, uint c)
    {
        DestructExifDataLink(b);
        if ((c & 1u) != 0)
        {
            delete(b);
        }
        return b;
    }

    internal static void ResetFlipState()
    {
        flipState = flipInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the flip event.
    /// </summary>
    internal static unsafe CLxEvent* GetFlipEventBase(ImageFlipEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    /// <summary>
    /// Empty body; no cleanup is done.
    /// </summary>
    internal static unsafe void DisposeFlipEvent(ImageFlipEvent* b)
    {
    }

    /// <summary>
    /// Each flip-related static field has its own reset, so resetting one leaves the others
    /// unchanged.
    /// </summary>
    internal static void ResetFlipQueue()
    {
        flipQueue = flipQueueInitial;
    }

    internal static void ResetFlipDirection()
    {
        flipDirection = flipDirectionInitial;
    }

    internal static void ResetFlipBuffer()
    {
        flipBuffer = flipBufferInitial;
    }

    internal static void ResetFlipCache()
    {
        flipCache = flipCacheInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the gamma event.
    /// </summary>
    internal static unsafe CLxEvent* GetGammaEventBase(ImageGammaEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    internal static unsafe void DisposeGammaEvent(ImageGammaEvent* b)
    {
    }

    internal static void ResetGammaState()
    {
        gammaState = gammaInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the blur event.
    /// </summary>
    internal static unsafe CLxEvent* GetGaussianBlurEventBase(ImageGaussianBlurEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    internal static unsafe void DisposeGaussianBlurEvent(ImageGaussianBlurEvent* b)
    {
    }

    /// <summary>
    /// Blur state and blur queue are reset by separate calls.
    /// </summary>
    internal static void ResetBlurState()
    {
        blurState = blurInitial;
    }

    internal static void ResetBlurQueue()
    {
        blurQueue = blurQueueInitial;
    }

    /// <summary>
    /// CLxEvent view 8 bytes into the hue event.
    /// </summary>
    internal static unsafe CLxEvent* GetHueEventBase(ImageHueEvent* b)
    {
        return (CLxEvent*)((byte*)b + 8);
    }

    internal static unsafe void DisposeHueEvent(ImageHueEvent* b)
    {
    }

    /// <summary>
    /// Forwards the handle, size and output buffer to GetObjectA and returns its result unchanged.
    /// </summary>
    internal static unsafe int GetObject(void* h, int c, void* pv)
    {
        return GetObjectA(h, c, pv);
    }

    internal static void ResetHueState()
    {
        hueState = hueInitial;
    }

    /// <summary>
    /// Reads the byte at offset 13 of the link; any nonzero value counts as loaded.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLinkLoaded(ImageLink* b)
    {
        return *((byte*)b + 13) != 0;
    }

    /// <summary>
    /// Reads the byte at offset 12; GetLinkStatus tests the same byte to decide where its status
    /// comes from.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLinkReady(ImageLink* b)
    {
        return *((byte*)b + 12) != 0;
    }

    /// <summary>
    /// When the byte at offset 12 is set, the status is whatever GetImageFlags returns for the
    /// image pointer at offset 4. Otherwise the status is 1 if HasLinkSource reports a source and 0
    /// if not. A flag value can therefore equal one of those two fallback values.
    /// </summary>
    internal static unsafe int GetLinkStatus(ImageLink* b)
    {
        if (*((byte*)b + 12) != 0)
        {
            return (int)GetImageFlags(*(CLxImage**)((byte*)b + 4));
        }
        int result;
        if (!HasLinkSource(b))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Thin wrapper; the result is whatever IsStringValid decides for the path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ValidateFolderPath(sbyte* folderPath)
    {
        return IsStringValid(folderPath);
    }

    /// <summary>
    /// Thin wrapper over IsNativeValid for the cache size limit.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsCacheSizeValid(uint maxSizeInBytes)
    {
        return IsNativeValid(maxSizeInBytes);
    }

    /// <summary>
    /// Tests the 32-bit value at byte offset 4, the slot GetBiHandle reads, and returns true for
    /// any nonzero value; the byte temporaries only carry that result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasBiHandle(BiHolder* b)
    {
        byte b2;
        if (*((int*)b + 1) == 0)
        {
            b2 = 0;
        }
        else
        {
            b2 = 1;
        }
        byte b3 = b2;
        return b3 != 0;
    }

    /// <summary>
    /// Reads the slot at offset 4 without changing it; GetBiPointer is identical.
    /// </summary>
    internal static unsafe CLxBi* GetBiHandle(BiHolder* b)
    {
        return *(CLxBi**)((byte*)b + 4);
    }

    /// <summary>
    /// Nonzero test on the 32-bit value at offset 4, the slot the image-info getters read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasImageInfoHandle(ImageInfoHolder* b)
    {
        byte b2;
        if (*((int*)b + 1) == 0)
        {
            b2 = 0;
        }
        else
        {
            b2 = 1;
        }
        byte b3 = b2;
        return b3 != 0;
    }

    /// <summary>
    /// Nonzero test on the image slot at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasImageHandle(ImageHolder* b)
    {
        byte b2;
        if (*((int*)b + 1) == 0)
        {
            b2 = 0;
        }
        else
        {
            b2 = 1;
        }
        byte b3 = b2;
        return b3 != 0;
    }

    internal static unsafe CLxBi* GetBiPointer(BiHolder* b)
    {
        return *(CLxBi**)((byte*)b + 4);
    }

    /// <summary>
    /// Runs only the release step on the bitmap slot and returns b for chaining.
    /// </summary>
    internal static unsafe BitmapHolder* ReleaseBitmapHandle(BitmapHolder* b)
    {
        CLxBitmap** ptThis = (CLxBitmap**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
        }
        return b;
    }

    /// <summary>
    /// Three-way copy for the slot at offset 4 of b. A null source releases the slot and returns
    /// true; 0 swaps the raw pointer, 1 uses CloneBi, 2 uses SyncBiSlot, and any other value
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignBi(BiHolder* b, CLxBi** tData, BiHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        CLxBi** ptThis = (CLxBi**)((byte*)b + 4);
        CLxBi* previous;
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (CLxBi*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (CLxBi*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    result = previous == null;
                    break;
                case 1:
                    result = CloneBi(b, tData);
                    break;
                case 2:
                    result = SyncBiSlot(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Three-way copy for the bitmap slot; method 2 goes through ExchangeBitmapHandle, which
    /// acquires the incoming bitmap.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignBitmap(BitmapHolder* b, CLxBitmap** tData, BitmapHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        CLxBitmap** ptThis = (CLxBitmap**)((byte*)b + 4);
        CLxBitmap* previous;
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    result = previous == null;
                    break;
                case 1:
                    result = CloneBitmap(b, tData);
                    break;
                case 2:
                    result = ExchangeBitmapHandle(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Release step on a bare bitmap slot; returns the slot's value after release.
    /// </summary>
    internal static unsafe CLxBitmap* ReleaseBitmapRef(CLxBitmap** ptThis)
    {
        if (*ptThis != null)
        {
            *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
        }
        return *ptThis;
    }

    /// <summary>
    /// Acquire step on a bare bitmap slot; a null slot stays null.
    /// </summary>
    internal static unsafe CLxBitmap* AcquireBitmapRef(CLxBitmap** ptThis)
    {
        if (*ptThis != null)
        {
            *ptThis = (CLxBitmap*)AcquireHandle((CLxObject*)*ptThis);
        }
        return *ptThis;
    }

    /// <summary>
    /// Release-then-store replacement for the slot at offset 4; the new pointer is not acquired.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceBiHandle(BiHolder* b, CLxBi** tData)
    {
        CLxBi** ptThis = (CLxBi**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxBi*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxBi* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Raw release-then-store replacement for the bitmap slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReplaceBitmapHandle(BitmapHolder* b, CLxBitmap** tData)
    {
        CLxBitmap** ptThis = (CLxBitmap**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxBitmap* previous = *ptThis;
        *ptThis = *tData;
        return previous == null;
    }

    /// <summary>
    /// Bitmap counterpart of ExchangeImageHandle: a non-null source is acquired and written to both
    /// *tData and the slot. Its result likewise reduces to whether the slot was null after the
    /// release step.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ExchangeBitmapHandle(BitmapHolder* b, CLxBitmap** tData)
    {
        CLxBitmap** ptThis = (CLxBitmap**)((byte*)b + 4);
        if (*ptThis != null)
        {
            *ptThis = (CLxBitmap*)GetObjectParent((CLxObject*)*ptThis);
        }
        CLxBitmap* previous = *ptThis;
        if (*tData != null)
        {
            CLxBitmap* acquired = (CLxBitmap*)AcquireHandle((CLxObject*)*tData);
            *tData = acquired;
            *ptThis = acquired;
        }
        return previous == null && (*ptThis == null) == (*tData == null);
    }

    internal static void ResetBitmapState()
    {
        bitmapState = bitmapInitial;
    }

    /// <summary>
    /// Forwards unchanged to LoadImageLinkCore; statusCode is written on every path, so it must
    /// point to writable memory.
    /// </summary>
    internal static unsafe ImageLink* LoadImageLink(sbyte* fileName, int* statusCode)
    {
        return LoadImageLinkCore(fileName, statusCode);
    }

    /// <summary>
    /// Builds an ImageLink in a 16-byte allocation. A non-empty file name goes to the name
    /// constructor and succeeds only if IsLinkValid accepts the result. A null or empty name falls
    /// through to the default constructor. statusCode receives OP_SUCCESS or OP_IMAGE_LOAD_FAILURE,
    /// and the link or null is returned to match.
    /// </summary>
    internal static unsafe ImageLink* LoadImageLinkCore(sbyte* fileName, int* statusCode)
    {
        if (fileName != null)
        {
            // Scans to the terminating zero to measure the name. For "a.png", ptr stops 5
            // characters past fileName; an empty string leaves the difference at 0 and takes the
            // default-link path.
            sbyte* ptr = fileName;
            if (*fileName != 0)
            {
                do
                {
                    ptr++;
                } while (*ptr != 0);
            }
            if (ptr - fileName != 0)
            {
                // ConstructImageLink builds the object in place inside this 16-byte block.
                ImageLink* memory = (ImageLink*)AllocateMemory(16u);
                ImageLink* link = null;
                bool constructed = false;
                // The flag is set only after the constructor returns. If the constructor throws,
                // the finally block frees the raw block and the exception continues outward.
                try
                {
                    if (memory != null)
                    {
                        link = ConstructImageLink(memory, fileName);
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(memory);
                    }
                }
                // link stays null when allocation returned null; the outcome then depends on what
                // IsLinkValid reports for it.
                if (!IsLinkValid(link))
                {
                    *statusCode = ImagingMarshallingRetCode.OP_IMAGE_LOAD_FAILURE;
                    return null;
                }
                *statusCode = ReturnCodes.OP_SUCCESS;
                return link;
            }
        }
        // A null or empty name still tries a default-constructed link, so this path can report
        // success.
        ImageLink* emptyMemory = (ImageLink*)AllocateMemory(16u);
        ImageLink* emptyLink = null;
        bool emptyConstructed = false;
        try
        {
            if (emptyMemory != null)
            {
                emptyLink = ConstructImageLink(emptyMemory);
            }
            emptyConstructed = true;
        }
        finally
        {
            if (!emptyConstructed)
            {
                delete(emptyMemory);
            }
        }
        // A null result reports failure; unlike the named path, IsLinkValid is not consulted here.
        if (emptyLink != null)
        {
            *statusCode = ReturnCodes.OP_SUCCESS;
            return emptyLink;
        }
        *statusCode = ImagingMarshallingRetCode.OP_IMAGE_LOAD_FAILURE;
        return null;
    }

    internal static void ResetMagicChopState()
    {
        magicChopState = magicChopInitial;
    }

    /// <summary>
    /// Returns the CLxQuery part 16 bytes into the magic-chop query; the red-eye query uses offset
    /// 8, so the offset differs by type.
    /// </summary>
    internal static unsafe CLxQuery* GetMagicChopQuery(ImageMagicChopQueryRect* b)
    {
        return (CLxQuery*)((byte*)b + 16);
    }

    /// <summary>
    /// Empty body; no cleanup is done.
    /// </summary>
    internal static unsafe void DisposeMagicChopQuery(ImageMagicChopQueryRect* b)
    {
    }

    internal static void ResetMagicChopCache()
    {
        magicChopCache = magicChopCacheInitial;
    }

    internal static unsafe CLxQuery* GetRedEyeQuery(ImageManualRedEyeQueryRect* b)
    {
        return (CLxQuery*)((byte*)b + 8);
    }

    internal static unsafe void DisposeRedEyeQuery(ImageManualRedEyeQueryRect* b)
    {
    }

    /// <summary>
    /// Nonzero test on the 32-bit value at offset 4 of the holder.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasBbHandle(BbHolder* b)
    {
        byte b2;
        if (*((int*)b + 1) == 0)
        {
            b2 = 0;
        }
        else
        {
            b2 = 1;
        }
        byte b3 = b2;
        return b3 != 0;
    }

    /// <summary>
    /// Reads the PointBuffer pointer at offset 4; GetCkPointer returns the same field.
    /// </summary>
    internal static unsafe PointBuffer* GetCkHandle(CkHolder* b)
    {
        return *(PointBuffer**)((byte*)b + 4);
    }

    internal static unsafe PointBuffer* GetCkPointer(CkHolder* b)
    {
        return *(PointBuffer**)((byte*)b + 4);
    }

    /// <summary>
    /// Three-way copy for the PointBuffer slot at offset 4. A null source releases the slot and
    /// returns true; 0 swaps, 1 uses ClonePointBuffer, 2 uses SyncObjectSlot, and any other value
    /// returns false. The held buffer goes through the same GetObjectParent release as CLxObject
    /// slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CopyAssignCk(CkHolder* b, PointBuffer** tData, CkHolder.tagELxCopyMethod* eLxCopyMethod)
    {
        PointBuffer** ptThis = (PointBuffer**)((byte*)b + 4);
        PointBuffer* previous;
        bool result = *tData == null;

        if (result)
        {
            if (*ptThis != null)
            {
                *ptThis = (PointBuffer*)GetObjectParent((CLxObject*)*ptThis);
            }
        }
        else
        {
            switch (*(int*)eLxCopyMethod)
            {
                case 0:
                    if (*ptThis != null)
                    {
                        *ptThis = (PointBuffer*)GetObjectParent((CLxObject*)*ptThis);
                    }
                    previous = *ptThis;
                    *ptThis = *tData;
                    result = previous == null;
                    break;
                case 1:
                    result = ClonePointBuffer(b, tData);
                    break;
                case 2:
                    result = SyncObjectSlot(b, tData);
                    break;
                default:
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the point-array pointer at offset 24 and indexes it by *un64Offset elements, not
    /// bytes, so an offset of 3 yields the fourth point. The caller must keep the offset inside the
    /// array.
    /// </summary>
    internal static unsafe tagPOINT* GetTagPointAtOffset(PointBuffer* b, ulong* un64Offset)
    {
        return *(tagPOINT**)((byte*)b + 24) + *un64Offset;
    }
}
