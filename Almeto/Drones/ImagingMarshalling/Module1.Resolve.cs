/*
 * Static helpers that read and write fields of unmanaged buffer, array and holder structures by
 * fixed byte offsets. Buffer-style headers share one layout that the Init, Clear and
 * Set...Indirect methods and the array equality tests all use: a data pointer at offset 24, a data
 * length at 28, an allocated length at 32, a padding length at 36 and an indirect flag byte at 40.
 * Holder structures keep one object slot at offset 4. The Sync...Slot methods pass a filled slot
 * through GetObjectParent, then store AcquireHandle's result for a non-null incoming pointer in
 * both the slot and the caller's variable. The Resolve methods apply the GetObjectParent step to
 * one pointer variable and return it.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
	/// <summary>
	/// Compares two pointer arrays by identity. The counts at offset 28 must match, the storage
	/// pointers at offset 24 must be both null or both set, and each pair of element pointers must
	/// hold the same address. Elements are compared by address only; nothing they point to is
	/// examined.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ObjectArrayEquals(ImageQueryBuffer* self, ImageQueryBuffer* lxArray1T)
	{
		uint num = *(uint*)((byte*)self + 28);
		bool result = num == *(uint*)((byte*)lxArray1T + 28);
		if (result)
		{
			CLxQuery** ptr = *(CLxQuery***)((byte*)self + 24);
			CLxQuery** ptr2 = *(CLxQuery***)((byte*)lxArray1T + 24);
			// A count match alone is not enough. One array with storage and one without are
			// unequal, even when both counts are zero.
			if ((ptr == null) != (ptr2 == null))
			{
				return false;
			}
			// Walks from the last index down to zero and stops at the first mismatch; for a count
			// of 3 it checks indices 2, 1, then 0. If every pair matches, result stays true.
			while (num != 0U)
			{
				num -= 1U;
				if (ptr[num] != ptr2[num])
				{
					return false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Updates the holder's slot at offset 4 from tData and reports whether the slot was empty. A
	/// filled slot is first replaced by GetObjectParent's result. If *tData is non-null,
	/// AcquireHandle's result is written to both *tData and the slot, overwriting whatever the slot
	/// held. A null *tData leaves both untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncObjectSlot(CkHolder* self, PointBuffer** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		// Captured after the GetObjectParent step but before the incoming value is stored, so it
		// reflects the slot as it stood on entry, once resolved.
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		// A slot that was already filled always yields false, even though it may just have been
		// overwritten above.
		if (!flag2)
		{
			// True when slot and data are both null or both non-null. When flag2 is false this
			// holds on every path: with data set, both received the same value; with data null,
			// the slot stayed null. The method therefore returns true exactly when the slot was
			// empty before the update.
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same slot update and result as SyncObjectSlot, for a DibHandle slot at offset 4 and a CLxDib
	/// pointer passed in by reference.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncDibSlot(DibHandle* self, CLxDib** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		if (!flag2)
		{
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same slot update as SyncObjectSlot for a Rope holder. It returns true only when the slot at
	/// offset 4 was null after the GetObjectParent step.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncStreamRasterSlot(Rope* self, CLxStreamRaster** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		if (!flag2)
		{
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same slot update as SyncObjectSlot for an image info holder. A non-null *tData is rewritten
	/// in place with AcquireHandle's result, so the caller's pointer changes too.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncImageInfoSlot(ImageInfoHolder* self, CLxImageInfo** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		if (!flag2)
		{
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns ReleaseAndCheckEmpty's result for self unchanged; nothing else happens here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasHandle(HandleRef* self)
	{
		return Module1.ReleaseAndCheckEmpty(self);
	}

	/// <summary>
	/// Same slot update as SyncObjectSlot for an AutoPointer. The slot it writes at offset 4 is the
	/// value AutoPointersEqual compares.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncAutoPointer(AutoPointer* self, HandleRef** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		if (!flag2)
		{
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads the four bytes at offset 4 of each AutoPointer as an int and compares them. Equality
	/// means the same stored slot value, not equal contents of the objects.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AutoPointersEqual(AutoPointer* self, AutoPointer* lxAutoPointer1TT)
	{
		return *(int*)((byte*)self + 4) == *(int*)((byte*)lxAutoPointer1TT + 4);
	}

	/// <summary>
	/// Same test as ObjectArrayEquals for bitmap pointer arrays: counts at offset 28, storage
	/// pointers at offset 24, and elements compared by address from the last index down.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BitmapArrayEquals(BitmapArray* self, BitmapArray* lxArray1T)
	{
		uint num = *(uint*)((byte*)self + 28);
		bool result = num == *(uint*)((byte*)lxArray1T + 28);
		if (result)
		{
			CLxBitmap** ptr = *(CLxBitmap***)((byte*)self + 24);
			CLxBitmap** ptr2 = *(CLxBitmap***)((byte*)lxArray1T + 24);
			if ((ptr == null) != (ptr2 == null))
			{
				return false;
			}
			while (num != 0U)
			{
				num -= 1U;
				if (ptr[num] != ptr2[num])
				{
					return false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same identity comparison as BitmapArrayEquals for logical bitmap arrays. A count mismatch
	/// returns false before either storage pointer is read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool BitmapLogicalArrayEquals(BitmapLogicalArray* self, BitmapLogicalArray* lxArray1T)
	{
		uint num = *(uint*)((byte*)self + 28);
		bool result = num == *(uint*)((byte*)lxArray1T + 28);
		if (result)
		{
			CLxBitmapLogical** ptr = *(CLxBitmapLogical***)((byte*)self + 24);
			CLxBitmapLogical** ptr2 = *(CLxBitmapLogical***)((byte*)lxArray1T + 24);
			if ((ptr == null) != (ptr2 == null))
			{
				return false;
			}
			while (num != 0U)
			{
				num -= 1U;
				if (ptr[num] != ptr2[num])
				{
					return false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Same identity comparison for image frame arrays. Two arrays holding the same frames in a
	/// different order are unequal, because index i is compared only with index i.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ImageFrameArrayEquals(ImageFrameArray* self, ImageFrameArray* lxArray1T)
	{
		uint num = *(uint*)((byte*)self + 28);
		bool result = num == *(uint*)((byte*)lxArray1T + 28);
		if (result)
		{
			CLxImageFrame** ptr = *(CLxImageFrame***)((byte*)self + 24);
			CLxImageFrame** ptr2 = *(CLxImageFrame***)((byte*)lxArray1T + 24);
			if ((ptr == null) != (ptr2 == null))
			{
				return false;
			}
			while (num != 0U)
			{
				num -= 1U;
				if (ptr[num] != ptr2[num])
				{
					return false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Rewrites *ptThis in place with GetObjectParent's result when it is non-null, then returns
	/// the updated value. A null pointer is left as is and null is returned. Because the caller's
	/// variable is changed, later reads through ptThis see the resolved pointer.
	/// </summary>
	internal unsafe static CLxEvent* ResolveEvent(CLxEvent** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// Follows the ResolveEvent pattern, but passes the non-null pointer through AcquireHandle
	/// instead of GetObjectParent before writing it back and returning it.
	/// </summary>
	internal unsafe static CLxEvent* AcquireEvent(CLxEvent** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = AcquireHandle(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// Same in-place GetObjectParent step as ResolveEvent, for an image info pointer.
	/// </summary>
	internal unsafe static CLxImageInfo* ResolveImageInfo(CLxImageInfo** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// Every Resolve method from here through ResolveHandle repeats the ResolveEvent pattern for
	/// its own pointer type. Only a non-null value is rewritten, and the return value is read back
	/// from ptThis after the write.
	/// </summary>
	internal unsafe static CLxColorSpace* ResolveColorSpace(CLxColorSpace** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxDither* ResolveDither(CLxDither** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxChannelDepth* ResolveChannelDepth(CLxChannelDepth** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxCompression* ResolveCompression(CLxCompression** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxEndian* ResolveEndian(CLxEndian** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxPixelFormat* ResolvePixelFormat(CLxPixelFormat** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxBi* ResolveBi(CLxBi** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxColor* ResolveColor(CLxColor** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxConcurrentMode* ResolveConcurrentMode(CLxConcurrentMode** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxScale* ResolveScale(CLxScale** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxMlResample* ResolveMlResample(CLxMlResample** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxPixelFormatOptions* ResolvePixelFormatOptions(CLxPixelFormatOptions** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxThumbnailRules* ResolveThumbnailRules(CLxThumbnailRules** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxThumbnailOptions* ResolveThumbnailOptions(CLxThumbnailOptions** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxConvertOptions* ResolveConvertOptions(CLxConvertOptions** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxResource* ResolveResource(CLxResource** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxStream* ResolveStream(CLxStream** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxLut* ResolveLut(CLxLut** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxPrivateData* ResolvePrivateData(CLxPrivateData** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxTileInfo* ResolveTileInfo(CLxTileInfo** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxProgress* ResolveProgress(CLxProgress** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxEventCopy* ResolveEventCopy(CLxEventCopy** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxEventScale* ResolveEventScale(CLxEventScale** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// A RectBuffer pointer is treated as a CLxObject pointer for the GetObjectParent step, like
	/// the other resolved types.
	/// </summary>
	internal unsafe static RectBuffer* ResolveRectBuffer(RectBuffer** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static PointBuffer* ResolvePointBuffer(PointBuffer** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxDib* ResolveDib(CLxDib** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	internal unsafe static CLxStreamRaster* ResolveStreamRaster(CLxStreamRaster** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// Same pattern for a HandleRef pointer. The rewritten value stays in *ptThis after the call.
	/// </summary>
	internal unsafe static HandleRef* ResolveHandle(HandleRef** ptThis)
	{
		CLxObject** ptr = (CLxObject**)ptThis;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		return *ptThis;
	}

	/// <summary>
	/// Writes the indirect flag as one byte at offset 40. InitByteBuffer sets the same byte and
	/// ClearByteBuffer resets it to zero.
	/// </summary>
	internal unsafe static void SetByteBufferIndirect(ArrayHeader* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Zeroes the data pointer (24), data length (28), allocated length (32), padding length (36)
	/// and indirect flag (40). Only these header fields change; the memory the old pointer referred
	/// to is not touched here, and afterwards the header no longer references it.
	/// </summary>
	internal unsafe static void ClearByteBuffer(ArrayHeader* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	/// <summary>
	/// Returns the data pointer at offset 24 advanced by *un64Offset bytes. The 64-bit offset is
	/// narrowed to int before the add, and there is no check against the data length at offset 28,
	/// so the caller must keep the offset in range. For an offset of 5 the result is base + 5.
	/// </summary>
	internal unsafe static sbyte* GetCharBufferAt(BufferHolder* self, ulong* un64Offset)
	{
		return *(sbyte**)((byte*)self + 24) + (int)(*un64Offset);
	}

	/// <summary>
	/// Same single-byte flag write at offset 40 as SetByteBufferIndirect, for a char buffer header.
	/// </summary>
	internal unsafe static void SetCharBufferIndirect(BufferHolder* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Resets the char buffer header to all zeros, matching the fields InitCharBuffer fills.
	/// </summary>
	internal unsafe static void ClearCharBuffer(BufferHolder* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	/// <summary>
	/// The RGB quad, gray, int, generic, rect, object array, point, sub-image, bitmap, logical
	/// bitmap and image frame variants from here down each repeat this pair: set the flag at offset
	/// 40, or zero all five header fields.
	/// </summary>
	internal unsafe static void SetRgbQuadBufferIndirect(Curve* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearRgbQuadBuffer(Curve* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetGrayBufferIndirect(GrayBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearGrayBuffer(GrayBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetIntBufferIndirect(IntBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearIntBuffer(IntBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetGenericBufferIndirect(BitmapHeader* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearGenericBuffer(BitmapHeader* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetRectBufferIndirect(RectBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearRectBuffer(RectBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetObjectArrayIndirect(ImageQueryBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Clearing sets the count at offset 28 to zero, so ObjectArrayEquals then treats two cleared
	/// arrays as equal: both counts are 0 and both storage pointers are null.
	/// </summary>
	internal unsafe static void ClearObjectArray(ImageQueryBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetPointBufferIndirect(PointBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearPointBuffer(PointBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetSubImageBufferIndirect(SubImageBuffer* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearSubImageBuffer(SubImageBuffer* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetBitmapArrayIndirect(BitmapArray* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// After this clear, BitmapArrayEquals finds a count of zero and a null storage pointer, so the
	/// array compares equal to any other cleared bitmap array.
	/// </summary>
	internal unsafe static void ClearBitmapArray(BitmapArray* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetBitmapLogicalArrayIndirect(BitmapLogicalArray* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearBitmapLogicalArray(BitmapLogicalArray* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	internal unsafe static void SetImageFrameArrayIndirect(ImageFrameArray* self, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	internal unsafe static void ClearImageFrameArray(ImageFrameArray* self)
	{
		*(int*)((byte*)self + 24) = 0;
		*(int*)((byte*)self + 28) = 0;
		*(int*)((byte*)self + 32) = 0;
		*(int*)((byte*)self + 36) = 0;
		*(sbyte*)((byte*)self + 40) = 0;
	}

	/// <summary>
	/// Answers whether a request of *un64Length fits the char buffer. The data length at offset 28
	/// is widened to 64 bits and compared first. Only when the request is larger is Module1.fub
	/// called with the same arguments, and its result becomes the answer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CharBufferFits(BufferHolder* self, ulong* un64Length)
	{
		int num;
		// With a stored length of 100, a request of 80 returns true without calling fub, while a
		// request of 120 returns whatever fub returns. A request equal to the stored length also
		// fits.
		bool flag = *un64Length <= *(uint*)((byte*)self + 28);
		if (flag)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool flag2 = num != 0;
		bool flag3 = !flag2;
		if (flag3)
		{
			bool flag4 = Module1.fub(self, un64Length);
			if (flag4)
			{
				flag2 = true;
			}
		}
		return flag2;
	}

	/// <summary>
	/// Fills the header in the layout the other helpers read: data pointer at 24, stored as a
	/// 32-bit int; data length at 28; allocated length at 32; padding length at 36; indirect flag
	/// at 40. The lengths are read through pointers and copied, so later changes to those variables
	/// do not reach the header.
	/// </summary>
	internal unsafe static void InitCharBuffer(BufferHolder* self, sbyte* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same header layout as InitCharBuffer for a byte buffer. ClearByteBuffer resets every field
	/// written here.
	/// </summary>
	internal unsafe static void InitByteBuffer(ArrayHeader* self, byte* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for an int buffer. The data pointer is stored the same way regardless
	/// of element type.
	/// </summary>
	internal unsafe static void InitIntBuffer(IntBuffer* self, int* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for a point buffer. ClearPointBuffer resets the fields written here.
	/// </summary>
	internal unsafe static void InitPointBuffer(PointBuffer* self, tagPOINT* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for a rect buffer. ResolveRectBuffer works on a separate pointer
	/// variable, not on this header.
	/// </summary>
	internal unsafe static void InitRectBuffer(RectBuffer* self, tagRECT* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for an RGB quad buffer held in a Curve header, which ClearRgbQuadBuffer
	/// resets.
	/// </summary>
	internal unsafe static void InitRgbQuadBuffer(Curve* self, tagRGBQUAD* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for a gray buffer. The flag byte at offset 40 can later be changed on
	/// its own with SetGrayBufferIndirect.
	/// </summary>
	internal unsafe static void InitGrayBuffer(GrayBuffer* self, tagSLxGray8* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same five-field fill for a sub-image info buffer, matched by ClearSubImageBuffer and
	/// SetSubImageBufferIndirect.
	/// </summary>
	internal unsafe static void InitSubImageBuffer(SubImageBuffer* self, tagSLxSubImageInfo* pctData, uint* ulLengthData, uint* ulLengthAlloc, uint* ulLengthPadding, [MarshalAs(UnmanagedType.U1)] bool bIndirect)
	{
		*(int*)((byte*)self + 24) = (int)pctData;
		*(int*)((byte*)self + 28) = *(int*)ulLengthData;
		*(int*)((byte*)self + 32) = *(int*)ulLengthAlloc;
		*(int*)((byte*)self + 36) = *(int*)ulLengthPadding;
		*(bool*)((byte*)self + 40) = bIndirect;
	}

	/// <summary>
	/// Same slot update as SyncObjectSlot for a Binding holder. It returns true only when the slot
	/// at offset 4 was empty before a non-null *tData was acquired and stored.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SyncPixelFormatSlot(Binding* self, CLxPixelFormat** tData)
	{
		CLxObject** ptr = (CLxObject**)((byte*)self + 4);
		CLxObject** data = (CLxObject**)tData;
		bool flag = *ptr != null;
		if (flag)
		{
			*ptr = GetObjectParent(*ptr);
		}
		bool flag2 = *ptr != null;
		bool flag3 = *data != null;
		if (flag3)
		{
			CLxObject* value = AcquireHandle(*data);
			*data = value;
			*ptr = value;
		}
		if (!flag2)
		{
			bool flag4 = (*ptr == null || *data != null) && (*ptr != null || *data == null);
			if (flag4)
			{
				return true;
			}
		}
		return false;
	}
}
