/*
 * Reads and writes fields of unmanaged structures by adding fixed byte offsets to a pointer that
 * is first cast to int, so every address is computed in 32 bits. Array-like structures share one
 * layout: a data pointer at 24, an element count at 28, an allocated length at 32, a padding value
 * at 36 and a flag byte at 40. Handle slots keep an object pointer at 4, and releasable objects
 * keep an auto-delete byte at 48. Getters return either a field's address, so callers can read or
 * write through it, or the value stored there. Beyond single-field access, the Release methods
 * pass a stored handle to GetObjectParent, ReleaseDataHandleAndCheck swaps one handle for an
 * acquired one, and the ContainsTail methods compare two buffers element by element; no method
 * keeps state of its own.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Returns the address of the padding field at byte offset 36 rather than its value, so a
	/// caller can read or overwrite it in place; SetImageBufferPadding writes the same four bytes.
	/// </summary>
	internal static unsafe uint* ImageBufferPaddingRef(GrayBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	/// <summary>
	/// Copies four bytes from the pointed-to value into offset 36; the source is read as int, so a
	/// uint above int.MaxValue keeps its bit pattern, for example 0xFFFFFFFF is stored unchanged.
	/// </summary>
	internal static unsafe void SetImageBufferPadding(GrayBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	/// <summary>
	/// ImageBufferFlag and ImageBufferFlagRef both yield the address of the single flag byte at
	/// offset 40, so a write through either is seen by the other.
	/// </summary>
	internal static unsafe bool* ImageBufferFlag(GrayBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* ImageBufferFlagRef(GrayBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	/// <summary>
	/// Compares only the 32-bit length fields at offset 32 of the two buffers; data pointers and
	/// contents are not read, so two buffers of equal length but different contents still compare
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ImageBufferLengthEquals(GrayBuffer* self, GrayBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	/// <summary>
	/// Same comparison as ImageBufferLengthEquals, but on the padding field at offset 36.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ImageBufferPaddingEquals(GrayBuffer* self, GrayBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	/// <summary>
	/// The length field at 32 is distinct from the element count at 28 that the ContainsTail
	/// methods compare.
	/// </summary>
	internal static unsafe uint* ImageBufferLengthRef(GrayBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Writes the allocated length the same way SetImageBufferPadding writes padding, by copying
	/// the pointed-to four bytes.
	/// </summary>
	internal static unsafe void SetImageBufferLength(GrayBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Reads the object pointer held at offset 4; when it is nonzero, the slot is overwritten with
	/// what GetObjectParent returns for it, and when it is zero nothing is called. Example: a slot
	/// holding zero is returned untouched. The same self pointer is returned in every case, so
	/// calls can be chained.
	/// </summary>
	internal static unsafe LutSlot* ReleaseLutHandle(LutSlot* self)
	{
		uint actually;
		// The assignment inside the condition both captures the handle and tests it, so this
		// method never passes a zero pointer to GetObjectParent.
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Same release step as ReleaseLutHandle, applied to the handle at offset 4 of a private-data
	/// slot.
	/// </summary>
	internal static unsafe PrivateDataSlot* ReleasePrivateDataHandle(PrivateDataSlot* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Tile-info variant of the same offset-4 release step.
	/// </summary>
	internal static unsafe TileInfoHolder* ReleaseTileHandle(TileInfoHolder* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Dereferences offset 24 and returns the stored int array pointer itself, not the field's
	/// address; compare SurfaceLengthRef, which returns an address.
	/// </summary>
	internal static unsafe int* SurfaceDataPtr(IntBuffer* self)
	{
		return *(int**)((int)self + 24);
	}

	/// <summary>
	/// SurfacePaddingRef and SurfacePaddingRef2 are interchangeable: both return the address of
	/// offset 36.
	/// </summary>
	internal static unsafe uint* SurfacePaddingRef(IntBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* SurfacePaddingRef2(IntBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	/// <summary>
	/// Integer-buffer counterpart of SetImageBufferPadding, with the same four-byte copy.
	/// </summary>
	internal static unsafe void SetSurfacePadding(IntBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* SurfaceFlag(IntBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* SurfaceFlagRef(IntBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	/// <summary>
	/// Equality here is decided by the length field at offset 32 alone, as in the gray-buffer
	/// version.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SurfaceLengthEquals(IntBuffer* self, IntBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SurfacePaddingEquals(IntBuffer* self, IntBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	/// <summary>
	/// Address of the length at offset 32; SurfaceLengthRef2 returns the same address.
	/// </summary>
	internal static unsafe uint* SurfaceLengthRef(IntBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetSurfaceLength(IntBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Progress-slot version of the offset-4 release step; a zero handle is left as zero.
	/// </summary>
	internal static unsafe ProgressSlot* ReleaseProgressHandle(ProgressSlot* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Event-slot version of the same release step.
	/// </summary>
	internal static unsafe EventSlot* ReleaseEventHandle(EventSlot* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// The auto-delete byte sits at offset 48; this getter and ReleasableAutoDeleteRef both return
	/// its address.
	/// </summary>
	internal static unsafe bool* ReleasableAutoDelete(Bitmap* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe bool* ReleasableAutoDeleteRef(Bitmap* self)
	{
		return (bool*)((int)self + 48);
	}

	/// <summary>
	/// Stores the bool directly as one byte at offset 48; the parameter is marked as a one-byte
	/// bool, the same width as the field written.
	/// </summary>
	internal static unsafe void SetReleasableAutoDelete(Bitmap* self, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
	{
		*(bool*)((int)self + 48) = bAutoDelete;
	}

	/// <summary>
	/// Returns the CLxEvent pointer array stored at offset 24, so indexing the result walks the
	/// event items directly.
	/// </summary>
	internal static unsafe CLxEvent** EventBufferItems(BitmapHeader* self)
	{
		return *(CLxEvent***)((int)self + 24);
	}

	internal static unsafe uint* EventBufferPaddingRef(BitmapHeader* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* EventBufferPaddingRef2(BitmapHeader* self)
	{
		return (uint*)((int)self + 36);
	}

	/// <summary>
	/// Copies four bytes into the padding at offset 36, as the other SetPadding methods do.
	/// </summary>
	internal static unsafe void SetEventBufferPadding(BitmapHeader* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* EventBufferFlag(BitmapHeader* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* EventBufferFlagRef(BitmapHeader* self)
	{
		return (bool*)((int)self + 40);
	}

	/// <summary>
	/// Header buffers use the same layout, so this compares the lengths at offset 32 exactly like
	/// the other LengthEquals methods.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EventBufferLengthEquals(BitmapHeader* self, BitmapHeader* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EventBufferPaddingEquals(BitmapHeader* self, BitmapHeader* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* EventBufferLengthRef(BitmapHeader* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetEventBufferLength(BitmapHeader* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Offset-4 release step for an event box.
	/// </summary>
	internal static unsafe EventBox* ReleaseListHandle(EventBox* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Offset-4 release step for an event-scale slot.
	/// </summary>
	internal static unsafe EventScaleSlot* ReleaseScaleHandle(EventScaleSlot* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Returns the tagRECT array pointer stored at offset 24; element i is at the returned pointer
	/// plus i.
	/// </summary>
	internal static unsafe tagRECT* RectBufferData(RectBuffer* self)
	{
		return *(tagRECT**)((int)self + 24);
	}

	internal static unsafe uint* RectBufferPaddingRef(RectBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* RectBufferPaddingRef2(RectBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetRectBufferPadding(RectBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* RectBufferFlag(RectBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* RectBufferFlagRef(RectBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	/// <summary>
	/// RectBuffer equality is by length only; the rectangles themselves are not compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RectBufferLengthEquals(RectBuffer* self, RectBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RectBufferPaddingEquals(RectBuffer* self, RectBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* RectBufferLengthRef(RectBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetRectBufferLength(RectBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Offset-4 release step; GrayHandleRef reads the same offset of a BbHolder back as a
	/// RectBuffer pointer.
	/// </summary>
	internal static unsafe BbHolder* ReleaseGrayHandle(BbHolder* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Query-side auto-delete byte at offset 48, the same position used for Bitmap.
	/// </summary>
	internal static unsafe bool* ReleasableQueryAutoDelete(Outline* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe bool* ReleasableQueryAutoDeleteRef(Outline* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe void SetReleasableQueryAutoDelete(Outline* self, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
	{
		*(bool*)((int)self + 48) = bAutoDelete;
	}

	/// <summary>
	/// Returns the CLxQuery pointer array held at offset 24.
	/// </summary>
	internal static unsafe CLxQuery** QueryBufferItems(ImageQueryBuffer* self)
	{
		return *(CLxQuery***)((int)self + 24);
	}

	internal static unsafe uint* QueryBufferPaddingRef(ImageQueryBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* QueryBufferPaddingRef2(ImageQueryBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetQueryBufferPadding(ImageQueryBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* QueryBufferFlag(ImageQueryBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* QueryBufferFlagRef(ImageQueryBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool QueryBufferLengthEquals(ImageQueryBuffer* self, ImageQueryBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool QueryBufferPaddingEquals(ImageQueryBuffer* self, ImageQueryBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* QueryBufferLengthRef(ImageQueryBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetQueryBufferLength(ImageQueryBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Returns the tagPOINT array pointer held at offset 24.
	/// </summary>
	internal static unsafe tagPOINT* PointBufferData(PointBuffer* self)
	{
		return *(tagPOINT**)((int)self + 24);
	}

	internal static unsafe uint* PointBufferPaddingRef(PointBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* PointBufferPaddingRef2(PointBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetPointBufferPadding(PointBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* PointBufferFlag(PointBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* PointBufferFlagRef(PointBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PointBufferLengthEquals(PointBuffer* self, PointBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PointBufferPaddingEquals(PointBuffer* self, PointBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* PointBufferLengthRef(PointBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetPointBufferLength(PointBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Offset-4 release step; ColorHandleRef reads the same offset back as a PointBuffer pointer.
	/// </summary>
	internal static unsafe CkHolder* ReleaseColorHandle(CkHolder* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Returns the tagSLxSubImageInfo array pointer at offset 24.
	/// </summary>
	internal static unsafe tagSLxSubImageInfo* SubImageBufferData(SubImageBuffer* self)
	{
		return *(tagSLxSubImageInfo**)((int)self + 24);
	}

	internal static unsafe uint* SubImageBufferPaddingRef(SubImageBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* SubImageBufferPaddingRef2(SubImageBuffer* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetSubImageBufferPadding(SubImageBuffer* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* SubImageBufferFlag(SubImageBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* SubImageBufferFlagRef(SubImageBuffer* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SubImageBufferLengthEquals(SubImageBuffer* self, SubImageBuffer* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SubImageBufferPaddingEquals(SubImageBuffer* self, SubImageBuffer* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* SubImageBufferLengthRef(SubImageBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetSubImageBufferLength(SubImageBuffer* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Offset-4 release step for a DibHandle.
	/// </summary>
	internal static unsafe DibHandle* ReleaseResampleHandle(DibHandle* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Offset-4 release step for a Rope.
	/// </summary>
	internal static unsafe Rope* ReleaseThumbHandle(Rope* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Offset-4 release step for an ImageInfoHolder.
	/// </summary>
	internal static unsafe ImageInfoHolder* ReleaseBitmapHandle(ImageInfoHolder* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// Unlike array getters such as RowBufferData, this returns the address of offset 24, not the
	/// pointer stored there; dereference the result once to get the CLxBitmap pointer.
	/// </summary>
	internal static unsafe CLxBitmap** BitmapBufferPtr(HandleRef* self)
	{
		return (CLxBitmap**)((int)self + 24);
	}

	/// <summary>
	/// Overwrites the four bytes at offset 24 with the value tData points to.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetBitmapBufferData(HandleRef* self, CLxBitmap** tData)
	{
		*(int*)((int)self + 24) = *(int*)tData;
		// No condition is checked, so the result is true for every call.
		return true;
	}

	/// <summary>
	/// Offset-4 release step; ConcurrentHandleRef reads that slot back as a HandleRef pointer.
	/// </summary>
	internal static unsafe AutoPointer* ReleaseConcurrentHandle(AutoPointer* self)
	{
		uint actually;
		if ((actually = (uint)(*(int*)((int)self + 4))) != 0u)
		{
			*(int*)((int)self + 4) = (int)GetObjectParent((CLxObject*)actually);
		}
		return self;
	}

	/// <summary>
	/// The flag byte of a BitmapItem is at offset 72; FlagBufferFlagRef returns the same address.
	/// </summary>
	internal static unsafe bool* FlagBufferFlag(BitmapItem* self)
	{
		return (bool*)((int)self + 72);
	}

	internal static unsafe bool* FlagBufferFlagRef(BitmapItem* self)
	{
		return (bool*)((int)self + 72);
	}

	/// <summary>
	/// Returns the address of the tagSIZE at offset 56 itself; SizeBufferIndex and
	/// SizeBufferRowOffset read the first four bytes of that same location as the row multiplier.
	/// </summary>
	internal static unsafe tagSIZE* SizeBufferWidth(BitmapBase* self)
	{
		return (tagSIZE*)((int)self + 56);
	}

	/// <summary>
	/// tagSIZE at offset 64; SizeBufferHeightRef returns the same address.
	/// </summary>
	internal static unsafe tagSIZE* SizeBufferHeight(BitmapBase* self)
	{
		return (tagSIZE*)((int)self + 64);
	}

	/// <summary>
	/// Returns the CLxBitmap pointer array held at offset 24; RowBufferOffsetPtr indexes into that
	/// array.
	/// </summary>
	internal static unsafe CLxBitmap** RowBufferData(BitmapArray* self)
	{
		return *(CLxBitmap***)((int)self + 24);
	}

	/// <summary>
	/// Computes the address of one entry of the array whose pointer is at offset 24, scaling the
	/// 64-bit index by 4, the pointer width the int arithmetic implies.
	/// </summary>
	internal static unsafe CLxBitmap** RowBufferOffsetPtr(BitmapArray* self, ulong* un64Offset)
	{
		// Example: an array at 0x1000 and offset 5 give 0x1000 + 5 * 4 = 0x1014, the sixth entry.
		return (CLxBitmap**)((int)((*(long*)un64Offset) * 4L) + *(int*)((int)self + 24));
	}

	internal static unsafe uint* RowBufferPaddingRef(BitmapArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* RowBufferPaddingRef2(BitmapArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetRowBufferPadding(BitmapArray* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* RowBufferFlag(BitmapArray* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* RowBufferFlagRef(BitmapArray* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RowBufferLengthEquals(BitmapArray* self, BitmapArray* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RowBufferPaddingEquals(BitmapArray* self, BitmapArray* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* RowBufferLengthRef(BitmapArray* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetRowBufferLength(BitmapArray* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Auto-delete byte at offset 48 for logical bitmap items.
	/// </summary>
	internal static unsafe bool* ReleasableBufferAutoDelete(LogicalBitmapItem* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe bool* ReleasableBufferAutoDeleteRef(LogicalBitmapItem* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe void SetReleasableBufferAutoDelete(LogicalBitmapItem* self, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
	{
		*(bool*)((int)self + 48) = bAutoDelete;
	}

	/// <summary>
	/// Returns the CLxBitmapLogical pointer array held at offset 24.
	/// </summary>
	internal static unsafe CLxBitmapLogical** LogicalBufferItems(BitmapLogicalArray* self)
	{
		return *(CLxBitmapLogical***)((int)self + 24);
	}

	internal static unsafe uint* LogicalBufferPaddingRef(BitmapLogicalArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* LogicalBufferPaddingRef2(BitmapLogicalArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetLogicalBufferPadding(BitmapLogicalArray* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* LogicalBufferFlag(BitmapLogicalArray* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* LogicalBufferFlagRef(BitmapLogicalArray* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LogicalBufferLengthEquals(BitmapLogicalArray* self, BitmapLogicalArray* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LogicalBufferPaddingEquals(BitmapLogicalArray* self, BitmapLogicalArray* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* LogicalBufferLengthRef(BitmapLogicalArray* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetLogicalBufferLength(BitmapLogicalArray* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Canvas auto-delete byte at offset 48.
	/// </summary>
	internal static unsafe bool* ReleasableFrameAutoDelete(Canvas* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe bool* ReleasableFrameAutoDeleteRef(Canvas* self)
	{
		return (bool*)((int)self + 48);
	}

	internal static unsafe void SetReleasableFrameAutoDelete(Canvas* self, [MarshalAs(UnmanagedType.U1)] bool bAutoDelete)
	{
		*(bool*)((int)self + 48) = bAutoDelete;
	}

	/// <summary>
	/// Returns the CLxImageFrame pointer array held at offset 24.
	/// </summary>
	internal static unsafe CLxImageFrame** FrameBufferItems(ImageFrameArray* self)
	{
		return *(CLxImageFrame***)((int)self + 24);
	}

	internal static unsafe uint* FrameBufferPaddingRef(ImageFrameArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe uint* FrameBufferPaddingRef2(ImageFrameArray* self)
	{
		return (uint*)((int)self + 36);
	}

	internal static unsafe void SetFrameBufferPadding(ImageFrameArray* self, uint* ulLengthPadding)
	{
		*(int*)((int)self + 36) = *(int*)ulLengthPadding;
	}

	internal static unsafe bool* FrameBufferFlag(ImageFrameArray* self)
	{
		return (bool*)((int)self + 40);
	}

	internal static unsafe bool* FrameBufferFlagRef(ImageFrameArray* self)
	{
		return (bool*)((int)self + 40);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FrameBufferLengthEquals(ImageFrameArray* self, ImageFrameArray* lxArray1T)
	{
		return *(int*)((int)self + 32) == *(int*)((int)lxArray1T + 32);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FrameBufferPaddingEquals(ImageFrameArray* self, ImageFrameArray* lxArray1T)
	{
		return *(int*)((int)self + 36) == *(int*)((int)lxArray1T + 36);
	}

	internal static unsafe uint* FrameBufferLengthRef(ImageFrameArray* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe void SetFrameBufferLength(ImageFrameArray* self, uint* ulLengthAlloc)
	{
		*(int*)((int)self + 32) = *(int*)ulLengthAlloc;
	}

	/// <summary>
	/// Handle getters from here on return the object pointer stored at offset 4, the same field the
	/// Release methods rewrite, so after a release they return the replaced value.
	/// </summary>
	internal static unsafe CLxColorSpace* ColorSpaceHandle(ColorSpaceHandle* self)
	{
		return *(CLxColorSpace**)((int)self + 4);
	}

	internal static unsafe CLxDither* DitherHandle(DitherHandle* self)
	{
		return *(CLxDither**)((int)self + 4);
	}

	internal static unsafe CLxChannelDepth* ChannelDepthHandle(ChannelDepthHandle* self)
	{
		return *(CLxChannelDepth**)((int)self + 4);
	}

	/// <summary>
	/// A CameraHandle's offset-4 field is read back as a CLxCompression pointer.
	/// </summary>
	internal static unsafe CLxCompression* CompressionHandle(CameraHandle* self)
	{
		return *(CLxCompression**)((int)self + 4);
	}

	internal static unsafe CLxEndian* EndianHandle(EndianHandle* self)
	{
		return *(CLxEndian**)((int)self + 4);
	}

	/// <summary>
	/// Address of the length at offset 32 of an ArrayHeader; ByteBufferContainsTail uses offset 28
	/// of the same header as its count.
	/// </summary>
	internal static unsafe uint* ByteBufferLengthRef(ArrayHeader* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe CLxColor* ColorHandle(ColorCopyTarget* self)
	{
		return *(CLxColor**)((int)self + 4);
	}

	internal static unsafe CLxConcurrentMode* ConcurrentModeHandle(ConcurrentModeSlot* self)
	{
		return *(CLxConcurrentMode**)((int)self + 4);
	}

	internal static unsafe CLxMlResample* MlResampleHandle(MlResampleHandle* self)
	{
		return *(CLxMlResample**)((int)self + 4);
	}

	/// <summary>
	/// The PolygonHandle offset-4 field is read as a CLxThumbnailRules pointer.
	/// </summary>
	internal static unsafe CLxThumbnailRules* ThumbnailRulesHandle(PolygonHandle* self)
	{
		return *(CLxThumbnailRules**)((int)self + 4);
	}

	/// <summary>
	/// BufferHolder length address; SearchBufferContainsTail uses offset 28 as its element count.
	/// </summary>
	internal static unsafe uint* SearchBufferLengthRef(BufferHolder* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Curve stores a tagRGBQUAD array pointer at offset 24 and its length at offset 32, following
	/// the buffer layout.
	/// </summary>
	internal static unsafe tagRGBQUAD* RgbQuadData(Curve* self)
	{
		return *(tagRGBQUAD**)((int)self + 24);
	}

	internal static unsafe uint* RgbQuadLengthRef(Curve* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Returns the tagSLxGray8 pixel pointer at offset 24 of a gray buffer.
	/// </summary>
	internal static unsafe tagSLxGray8* GrayBufferData(GrayBuffer* self)
	{
		return *(tagSLxGray8**)((int)self + 24);
	}

	/// <summary>
	/// Same address as ImageBufferLengthRef.
	/// </summary>
	internal static unsafe uint* ImageBufferLengthRef2(GrayBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe CLxLut* LutHandleRef(LutSlot* self)
	{
		return *(CLxLut**)((int)self + 4);
	}

	internal static unsafe CLxPrivateData* PrivateDataHandleRef(PrivateDataSlot* self)
	{
		return *(CLxPrivateData**)((int)self + 4);
	}

	internal static unsafe CLxTileInfo* TileHandleRef(TileInfoHolder* self)
	{
		return *(CLxTileInfo**)((int)self + 4);
	}

	internal static unsafe uint* SurfaceLengthRef2(IntBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe CLxProgress* ProgressHandleRef(ProgressSlot* self)
	{
		return *(CLxProgress**)((int)self + 4);
	}

	internal static unsafe CLxEvent* EventHandleRef(EventSlot* self)
	{
		return *(CLxEvent**)((int)self + 4);
	}

	/// <summary>
	/// Returns the argument unchanged; ReleasableQuerySelf, BitmapBufferSelf, FlagBufferSelf,
	/// ReleasableBufferSelf and ReleasableFrameSelf do the same for their types.
	/// </summary>
	internal static unsafe Bitmap* ReleasableBaseSelf(Bitmap* self)
	{
		return self;
	}

	internal static unsafe CLxEvent** EventBufferItemsRef(BitmapHeader* self)
	{
		return *(CLxEvent***)((int)self + 24);
	}

	internal static unsafe uint* EventBufferLengthRef2(BitmapHeader* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe CLxEventScale* ScaleHandleRef(EventScaleSlot* self)
	{
		return *(CLxEventScale**)((int)self + 4);
	}

	internal static unsafe tagRECT* RectBufferDataRef(RectBuffer* self)
	{
		return *(tagRECT**)((int)self + 24);
	}

	internal static unsafe uint* RectBufferLengthRef2(RectBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Reads offset 4 of a BbHolder as a RectBuffer pointer, the same slot ReleaseGrayHandle
	/// rewrites.
	/// </summary>
	internal static unsafe RectBuffer* GrayHandleRef(BbHolder* self)
	{
		return *(RectBuffer**)((int)self + 4);
	}

	internal static unsafe Outline* ReleasableQuerySelf(Outline* self)
	{
		return self;
	}

	internal static unsafe CLxQuery** QueryBufferItemsRef(ImageQueryBuffer* self)
	{
		return *(CLxQuery***)((int)self + 24);
	}

	internal static unsafe uint* QueryBufferLengthRef2(ImageQueryBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe tagPOINT* PointBufferDataRef(PointBuffer* self)
	{
		return *(tagPOINT**)((int)self + 24);
	}

	internal static unsafe uint* PointBufferLengthRef2(PointBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Reads offset 4 of a CkHolder as a PointBuffer pointer, the same slot ReleaseColorHandle
	/// rewrites.
	/// </summary>
	internal static unsafe PointBuffer* ColorHandleRef(CkHolder* self)
	{
		return *(PointBuffer**)((int)self + 4);
	}

	internal static unsafe tagSLxSubImageInfo* SubImageBufferDataRef(SubImageBuffer* self)
	{
		return *(tagSLxSubImageInfo**)((int)self + 24);
	}

	internal static unsafe uint* SubImageBufferLengthRef2(SubImageBuffer* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe HandleRef* BitmapBufferSelf(HandleRef* self)
	{
		return self;
	}

	internal static unsafe CLxBitmap** BitmapBufferPtrRef(HandleRef* self)
	{
		return (CLxBitmap**)((int)self + 24);
	}

	/// <summary>
	/// Reads offset 4 of an AutoPointer as a HandleRef pointer; BitmapBufferPtr on that result then
	/// reaches its CLxBitmap field at offset 24.
	/// </summary>
	internal static unsafe HandleRef* ConcurrentHandleRef(AutoPointer* self)
	{
		return *(HandleRef**)((int)self + 4);
	}

	internal static unsafe BitmapItem* FlagBufferSelf(BitmapItem* self)
	{
		return self;
	}

	/// <summary>
	/// Same address as SizeBufferHeight.
	/// </summary>
	internal static unsafe tagSIZE* SizeBufferHeightRef(BitmapBase* self)
	{
		return (tagSIZE*)((int)self + 64);
	}

	internal static unsafe CLxBitmap** RowBufferDataRef(BitmapArray* self)
	{
		return *(CLxBitmap***)((int)self + 24);
	}

	internal static unsafe uint* RowBufferLengthRef2(BitmapArray* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe LogicalBitmapItem* ReleasableBufferSelf(LogicalBitmapItem* self)
	{
		return self;
	}

	internal static unsafe CLxBitmapLogical** LogicalBufferItemsRef(BitmapLogicalArray* self)
	{
		return *(CLxBitmapLogical***)((int)self + 24);
	}

	internal static unsafe uint* LogicalBufferLengthRef2(BitmapLogicalArray* self)
	{
		return (uint*)((int)self + 32);
	}

	internal static unsafe Canvas* ReleasableFrameSelf(Canvas* self)
	{
		return self;
	}

	internal static unsafe CLxImageFrame** FrameBufferItemsRef(ImageFrameArray* self)
	{
		return *(CLxImageFrame***)((int)self + 24);
	}

	internal static unsafe uint* FrameBufferLengthRef2(ImageFrameArray* self)
	{
		return (uint*)((int)self + 32);
	}

	/// <summary>
	/// Linear index = row multiplier at offset 56 times y plus x, with both coordinates read as int
	/// and the result converted to uint.
	/// </summary>
	internal static unsafe uint SizeBufferIndex(BitmapBase* self, uint* ulX, uint* ulY)
	{
		// Example: multiplier 640, x 3 and y 2 give 640 * 2 + 3 = 1283.
		return (uint)((*(int*)((int)self + 56)) * (*(int*)ulY) + (*(int*)ulX));
	}

	/// <summary>
	/// Returns x unchanged; self is not read, so the column part of a linear index equals the x
	/// coordinate.
	/// </summary>
	internal static unsafe uint SizeBufferColumn(BitmapBase* self, uint* ulX)
	{
		return (uint)(*(int*)ulX);
	}

	/// <summary>
	/// Row start = multiplier at offset 56 times y; adding SizeBufferColumn gives the same value as
	/// SizeBufferIndex. Example: 640 and y 2 give 1280.
	/// </summary>
	internal static unsafe uint SizeBufferRowOffset(BitmapBase* self, uint* ulY)
	{
		return (uint)((*(int*)((int)self + 56)) * (*(int*)ulY));
	}

	/// <summary>
	/// Address of the row multiplier at 56; SizeBufferStrideRef2 returns the same address, which is
	/// also where SizeBufferWidth's tagSIZE begins.
	/// </summary>
	internal static unsafe uint* SizeBufferStrideRef(BitmapBase* self)
	{
		return (uint*)((int)self + 56);
	}

	internal static unsafe uint* SizeBufferStrideRef2(BitmapBase* self)
	{
		return (uint*)((int)self + 56);
	}

	/// <summary>
	/// Releases the handle at offset 4; then, if tData points to a nonzero object, stores what
	/// AcquireHandle returns for it both back into tData and into offset 4. Returns true only when
	/// the slot was zero after the release step and, after acquiring, the slot and tData are both
	/// zero or both nonzero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReleaseDataHandleAndCheck(Handle* self, CLxObject** tData)
	{
		// ptr is the address of the offset-4 slot, so the writes below change the handle in place.
		CLxObject** ptr = (CLxObject**)((int)self + 4);
		uint actually;
		if ((actually = (uint)(*(int*)ptr)) != 0u)
		{
			*(int*)ptr = (int)GetObjectParent((CLxObject*)actually);
		}
		// Captured before acquiring; a nonzero slot at this point makes the result false whatever
		// happens next.
		bool released = *(int*)ptr == 0;
		// A zero tData skips AcquireHandle, leaving the slot as the release step set it.
		if ((actually = (uint)(*(int*)tData)) != 0u)
		{
			// Example: tData holds object A and AcquireHandle returns B; tData and the slot both
			// end up holding B, so the final zero test sees matching values.
			CLxObject* acquired = AcquireHandle((CLxObject*)actually);
			*(int*)tData = (int)acquired;
			*(int*)ptr = (int)acquired;
		}
		// With a zero slot after release, a zero tData gives true; acquiring gives both fields the
		// same value, so that also gives true.
		return released && ((*(int*)ptr == 0) == (*(int*)tData == 0));
	}

	/// <summary>
	/// Compares two byte buffers element by element: the counts at offset 28 must match, and the
	/// data pointers at 24 must be both null or both set; then bytes are checked from the last
	/// index down to zero. Example: counts 3 and 3 compare indexes 2, 1, 0 and return false at the
	/// first mismatch, while counts 3 and 4 return false without reading any data.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SearchBufferContainsTail(BufferHolder* self, BufferHolder* lxArray1T)
	{
		// count doubles as the loop index, so the scan runs backward.
		uint count = (uint)(*(int*)((int)self + 28));
		bool equal = count == (uint)(*(int*)((int)lxArray1T + 28));
		if (equal)
		{
			// Elements are compared as sbyte; the signed view does not change whether two bytes
			// are equal.
			sbyte* left = (sbyte*)(*(int*)((int)self + 24));
			sbyte* right = (sbyte*)(*(int*)((int)lxArray1T + 24));
			// A null and a non-null pointer make the buffers unequal even when both counts are
			// zero.
			if ((left == null) != (right == null))
			{
				return false;
			}
			// Decrementing before indexing keeps reads between 0 and count - 1; a count of zero
			// skips the loop and returns true.
			while (count != 0u)
			{
				count--;
				if (left[count] != right[count])
				{
					return false;
				}
			}
		}
		// Reached only when every compared element matched or the counts differed, so equal is the
		// answer in both cases.
		return equal;
	}

	/// <summary>
	/// Same backward element comparison as SearchBufferContainsTail, over the unsigned bytes of an
	/// ArrayHeader.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ByteBufferContainsTail(ArrayHeader* self, ArrayHeader* lxArray1T)
	{
		uint count = (uint)(*(int*)((int)self + 28));
		bool equal = count == (uint)(*(int*)((int)lxArray1T + 28));
		if (equal)
		{
			byte* left = (byte*)(*(int*)((int)self + 24));
			byte* right = (byte*)(*(int*)((int)lxArray1T + 24));
			if ((left == null) != (right == null))
			{
				return false;
			}
			while (count != 0u)
			{
				count--;
				if (left[count] != right[count])
				{
					return false;
				}
			}
		}
		return equal;
	}

	/// <summary>
	/// Same comparison over int elements; count is in elements, so each index step advances four
	/// bytes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SurfaceContainsTail(IntBuffer* self, IntBuffer* lxArray1T)
	{
		uint count = (uint)(*(int*)((int)self + 28));
		bool equal = count == (uint)(*(int*)((int)lxArray1T + 28));
		if (equal)
		{
			// Unlike the byte versions, the pointers are read directly as int pointers from offset
			// 24.
			int* left = *(int**)((int)self + 24);
			int* right = *(int**)((int)lxArray1T + 24);
			if ((left == null) != (right == null))
			{
				return false;
			}
			while (count != 0u)
			{
				count--;
				if (left[count] != right[count])
				{
					return false;
				}
			}
		}
		return equal;
	}
}
