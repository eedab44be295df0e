/*
 * Helpers that treat typed buffer objects as raw memory and reach their fields at fixed byte
 * offsets: a data pointer at 24, an element count at 28, two 32-bit fields at 32 and 36, a flag
 * byte at 40 and, in the record types, one more byte at 48. For each element type there is a set
 * of four operations: an assign-like check, an equality check, a realloc-based resize and a
 * memmove-based copy, each scaled by that type's element size. The event and query reference
 * arrays are instead copied one slot at a time, calling GetObjectParent on the value already in a
 * slot and AcquireHandle on the value copied in. Every address is computed by casting the pointer
 * to Int32, so all offset arithmetic assumes 32-bit addresses.
 */
using System;
using PritaVia.Framework.Public;
using PritaVia.Drones.ImagingInterfaces;

internal partial class Module1
{
	/// <summary>
	/// Returns the address of the element count stored 28 bytes into the object, so callers can
	/// read or write the count in place.
	/// </summary>
	internal unsafe static uint* GetObjectBaseCountPointer(ImageQueryBuffer* LxObject)
	{
		// The pointer is cast to Int32 before the offset is added, so the 28 is counted in bytes,
		// not in ImageQueryBuffer-sized steps.
		return (uint*)((Int32)LxObject + 28);
	}
	/// <summary>
	/// Returns its argument unchanged. The As* helpers in this file only give a pointer a name and
	/// do no conversion.
	/// </summary>
	internal unsafe static PointBuffer* AsPointBuffer(PointBuffer* LxObject)
	{
		return LxObject;
	}
	/// <summary>
	/// Same 28-byte count offset as the other count getters, so the shown buffer types share one
	/// header layout up to that field.
	/// </summary>
	internal unsafe static uint* GetPointBufferCountPointer(PointBuffer* LxObject)
	{
		return (uint*)((Int32)LxObject + 28);
	}
	internal unsafe static SubImageBuffer* AsSubImageBuffer(SubImageBuffer* LxObject)
	{
		return (SubImageBuffer*)LxObject;
	}
	internal unsafe static uint* GetSubImageBufferCountPointer(SubImageBuffer* LxObject)
	{
		return (uint*)((Int32)LxObject + 28);
	}
	internal unsafe static BitmapBase* AsSizeRecord(BitmapBase* LxObject)
	{
		return LxObject;
	}
	/// <summary>
	/// The size record lies 48 bytes into a BitmapBase, past the 41 bytes of header fields used
	/// elsewhere in this file.
	/// </summary>
	internal unsafe static tagSIZE* GetSizeRecordSizePointer(BitmapBase* LxObject)
	{
		return (tagSIZE*)((Int32)LxObject + 48);
	}
	internal unsafe static BitmapArray* AsArrayBuffer(BitmapArray* LxObject)
	{
		return (BitmapArray*)LxObject;
	}
	internal unsafe static uint* GetArrayBufferCountPointer(BitmapArray* LxObject)
	{
		return (uint*)((Int32)LxObject + 28);
	}
	internal unsafe static BitmapLogicalArray* AsQueueBuffer(BitmapLogicalArray* LxObject)
	{
		return LxObject;
	}
	internal unsafe static uint* GetQueueBufferCountPointer(BitmapLogicalArray* LxObject)
	{
		return (uint*)((Int32)LxObject + 28);
	}
	internal unsafe static ImageFrameArray* AsStreamBuffer(ImageFrameArray* LxObject)
	{
		return LxObject;
	}
	internal unsafe static uint* GetStreamBufferCountPointer(ImageFrameArray* LxObject)
	{
		return (uint*)((Int32)LxObject + 28);
	}
	/// <summary>
	/// Reinterprets the byte as signed without range checking. For example, 0xFF becomes -1 and
	/// 0x7F stays 127.
	/// </summary>
	internal unsafe static SByte ReadSByte(byte* ucIndex)
	{
		return (SByte)(*ucIndex);
	}

	/// <summary>
	/// Takes the address of a pointer slot and returns the slot's value after the update. If the
	/// slot is zero, it is left alone and null is returned; otherwise the slot is overwritten with
	/// GetObjectParent of its old value, and that new value is returned.
	/// </summary>
	internal unsafe static CLxObject* ReleaseAndGetObject(CLxObject** ptThis)
	{
		uint lIndex;
		CLxObject* functionReturnValue = default(CLxObject*);
		// The pointer is read as a 32-bit uint, which matches the Int32 address arithmetic used
		// throughout the file.
		lIndex = (uint)(*ptThis);
		if ((int)lIndex != 0)
		{
			*ptThis = (CLxObject*)GetObjectParent((CLxObject*)lIndex);
		}
		functionReturnValue = *ptThis;
		return functionReturnValue;
	}
	/// <summary>
	/// Assign-like check for the SByte buffer type. Identical pointers return true at once and
	/// nothing is written. Otherwise, once ObjectsEqual accepts the pair, the field at 36 is copied
	/// from the source into this object before the overload is called.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantNode(BufferHolder* LxThis, BufferHolder* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		// The && short-circuits, so when the pointers are identical, ObjectsEqual is not called
		// and the write below does not happen.
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			// Hands the source's data pointer (offset 24), the address of its count (28), the
			// address of its field at 36 and its byte at 40 as a bool to the five-argument
			// overload. The result is true only if that overload returns true; the field at 36
			// stays copied even when it returns false.
			if (IsSameOrDescendantNode(LxThis, *(SByte**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality check: true for identical pointers. Otherwise every condition must hold, in order:
	/// ObjectsDiffer returns true, SearchBufferContainsTail returns true, and the fields at 32 and
	/// 36 match.
	/// </summary>
	internal unsafe static bool HasSameNodeAttributes(BufferHolder* LxThis, BufferHolder* lxClassName)
	{
		bool functionReturnValue = false;
		// Each condition runs only if the one before it passed, so the field comparisons never run
		// when either helper call returns false.
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && SearchBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes the data block at offset 24 to *ulLength elements, here one byte each. The return
	/// value is false when realloc fails for a nonzero length, and the old pointer is then kept.
	/// </summary>
	internal unsafe static bool ResizeNodeBuffer(BufferHolder* LxThis, uint* ulLength)
	{
		SByte* ptResizeResult;
		bool functionReturnValue = false;
		// The element size here is 1, so the byte count equals the requested length.
		uint lNewMemberSize = (uint)(*ulLength);
		// The block currently at offset 24 is handed to realloc, so the stored pointer must be
		// null or a block from the same allocator.
		ptResizeResult = (SByte*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		// The pointer is stored only on success or when the requested length is zero. On failure
		// for a nonzero length, the old block stays attached.
		if ((ptResizeResult != (SByte*)0L) || (*ulLength == 0))
		{
			*(SByte**)((Int32)LxThis + 24) = ptResizeResult;
			// True when the outcome matches the request. With length 0 and a null result, both
			// sides are false and the result is true; with length 0 and a non-null result, the
			// result is false although that pointer was stored.
			functionReturnValue = ((ptResizeResult != (SByte*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Copies *un64Length one-byte elements from pctData to ptData. memmove is used, so overlapping
	/// ranges copy correctly.
	/// </summary>
	internal unsafe static void CopyNodeBytes(BufferHolder* LxThis, SByte* pctData, SByte* ptData, ulong* un64Length)
	{
		// The 64-bit length is truncated to uint, so only its low 32 bits take effect.
		memmove(ptData, pctData, (uint)(*un64Length));
	}
	/// <summary>
	/// Same assign-like check as the SByte version, but for ArrayHeader buffers with byte data at
	/// offset 24.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantQueryNode(ArrayHeader* LxThis, ArrayHeader* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantQueryNode(LxThis, *(byte**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for ArrayHeader buffers: identical pointers, or ObjectsDiffer,
	/// ByteBufferContainsTail and matching fields at 32 and 36.
	/// </summary>
	internal unsafe static bool HasSameQueryNodeAttributes(ArrayHeader* LxThis, ArrayHeader* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && ByteBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Byte-element resize with the same store and return rules as ResizeNodeBuffer.
	/// </summary>
	internal unsafe static bool ResizeQueryNodeBuffer(ArrayHeader* LxThis, uint* ulLength)
	{
		byte* ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength);
		ptResizeResult = (byte*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (byte*)0L) || (*ulLength == 0))
		{
			*(byte**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (byte*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Byte copy. The direction and overlap handling are left to memmove.
	/// </summary>
	internal unsafe static void CopyQueryNodeBytes(ArrayHeader* LxThis, byte* pctData, byte* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length));
	}
	/// <summary>
	/// Assign-like check for Int32 buffers, passing the source's Int32 data pointer to the
	/// overload.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantIntBuffer(IntBuffer* LxThis, IntBuffer* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantIntBuffer(LxThis, *(Int32**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for Int32 buffers, using SurfaceContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSameIntBufferAttributes(IntBuffer* LxThis, IntBuffer* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && SurfaceContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength Int32 elements. For example, a length of 10 requests 40 bytes.
	/// </summary>
	internal unsafe static bool ResizeIntBuffer(IntBuffer* LxThis, uint* ulLength)
	{
		Int32* ptResizeResult;
		bool functionReturnValue = false;
		// The shift by 2 multiplies by the 4-byte Int32 size in 32-bit unsigned arithmetic, so the
		// result wraps modulo 2^32 when the length is at least 2^30.
		uint lNewMemberSize = (uint)(*ulLength << 2);
		ptResizeResult = (Int32*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (Int32*)0L) || (*ulLength == 0))
		{
			*(Int32**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (Int32*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Copies *un64Length Int32 elements as length*4 bytes, cut to 32 bits.
	/// </summary>
	internal unsafe static void CopyIntBufferItems(IntBuffer* LxThis, Int32* pctData, Int32* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 4uL));
	}
	/// <summary>
	/// Assign-like check for point buffers, passing the source's tagPOINT data pointer to the
	/// overload.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantPointBuffer(PointBuffer* LxThis, PointBuffer* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantPointBuffer(LxThis, *(tagPOINT**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for point buffers, using PointBufferContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSamePointBufferAttributes(PointBuffer* LxThis, PointBuffer* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && PointBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength tagPOINT elements of 8 bytes each. For example, a length of 3 becomes 3
	/// &lt;&lt; 3 = 24 bytes.
	/// </summary>
	internal unsafe static bool ResizePointBuffer(PointBuffer* LxThis, uint* ulLength)
	{
		tagPOINT* ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength << 3);
		ptResizeResult = (tagPOINT*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (tagPOINT*)0L) || (*ulLength == 0))
		{
			*(tagPOINT**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (tagPOINT*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Point copy: length*8 bytes through memmove.
	/// </summary>
	internal unsafe static void CopyPointBufferItems(PointBuffer* LxThis, tagPOINT* pctData, tagPOINT* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 8uL));
	}
	/// <summary>
	/// Assign-like check for rectangle buffers, passing the source's tagRECT data pointer to the
	/// overload.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantRectBuffer(RectBuffer* LxThis, RectBuffer* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantRectBuffer(LxThis, *(tagRECT**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for rectangle buffers, using RectBufferContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSameRectBufferAttributes(RectBuffer* LxThis, RectBuffer* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && RectBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength tagRECT elements of 16 bytes each. For example, a length of 5 becomes 5
	/// &lt;&lt; 4 = 80 bytes.
	/// </summary>
	internal unsafe static bool ResizeRectBuffer(RectBuffer* LxThis, uint* ulLength)
	{
		tagRECT* ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength << 4);
		ptResizeResult = (tagRECT*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (tagRECT*)0L) || (*ulLength == 0))
		{
			*(tagRECT**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (tagRECT*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Rectangle copy: length*16 bytes through memmove.
	/// </summary>
	internal unsafe static void CopyRectBufferItems(RectBuffer* LxThis, tagRECT* pctData, tagRECT* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 16uL));
	}
	/// <summary>
	/// Assign-like check for Curve objects, whose data at offset 24 is an array of tagRGBQUAD.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantQuadBuffer(Curve* LxThis, Curve* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantQuadBuffer(LxThis, *(tagRGBQUAD**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for Curve objects, using QuadBufferContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSameQuadBufferAttributes(Curve* LxThis, Curve* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && QuadBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength tagRGBQUAD elements of 4 bytes each. For example, a length of 256
	/// becomes 1024 bytes.
	/// </summary>
	internal unsafe static bool ResizeQuadBuffer(Curve* LxThis, uint* ulLength)
	{
		tagRGBQUAD* ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength << 2);
		ptResizeResult = (tagRGBQUAD*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (tagRGBQUAD*)0L) || (*ulLength == 0))
		{
			*(tagRGBQUAD**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (tagRGBQUAD*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Quad copy: length*4 bytes through memmove.
	/// </summary>
	internal unsafe static void CopyQuadBufferItems(Curve* LxThis, tagRGBQUAD* pctData, tagRGBQUAD* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 4uL));
	}
	/// <summary>
	/// Assign-like check for gray buffers, passing the source's tagSLxGray8 data pointer to the
	/// overload.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantGrayBuffer(GrayBuffer* LxThis, GrayBuffer* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantGrayBuffer(LxThis, *(tagSLxGray8**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for gray buffers, using GrayBufferContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSameGrayBufferAttributes(GrayBuffer* LxThis, GrayBuffer* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && GrayBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength gray elements, sized here at one byte each.
	/// </summary>
	internal unsafe static bool ResizeGrayBuffer(GrayBuffer* LxThis, uint* ulLength)
	{
		tagSLxGray8* ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength);
		ptResizeResult = (tagSLxGray8*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (tagSLxGray8*)0L) || (*ulLength == 0))
		{
			*(tagSLxGray8**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (tagSLxGray8*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Gray copy: the byte count equals the element count.
	/// </summary>
	internal unsafe static void CopyGrayBufferItems(GrayBuffer* LxThis, tagSLxGray8* pctData, tagSLxGray8* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length));
	}
	/// <summary>
	/// Assign-like check for sub-image buffers, passing the source's tagSLxSubImageInfo data
	/// pointer to the overload.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantSubImageBuffer(SubImageBuffer* LxThis, SubImageBuffer* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantSubImageBuffer(LxThis, *(tagSLxSubImageInfo**)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for sub-image buffers, using SubImageBufferContainsTail as the content check.
	/// </summary>
	internal unsafe static bool HasSameSubImageBufferAttributes(SubImageBuffer* LxThis, SubImageBuffer* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && SubImageBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength sub-image records of 25 bytes each.
	/// </summary>
	internal unsafe static bool ResizeSubImageBuffer(SubImageBuffer* LxThis, uint* ulLength)
	{
		tagSLxSubImageInfo* ptResizeResult;
		bool functionReturnValue = false;
		// The record size is 25, so this is a multiply rather than a shift. For example, 4 records
		// become 100 bytes.
		uint lNewMemberSize = (uint)(*ulLength * 25);
		ptResizeResult = (tagSLxSubImageInfo*)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (tagSLxSubImageInfo*)0L) || (*ulLength == 0))
		{
			*(tagSLxSubImageInfo**)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (tagSLxSubImageInfo*)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Sub-image copy: length*25 bytes, matching the element size used by ResizeSubImageBuffer.
	/// </summary>
	internal unsafe static void CopySubImageBufferItems(SubImageBuffer* LxThis, tagSLxSubImageInfo* pctData, tagSLxSubImageInfo* ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 25uL));
	}
	/// <summary>
	/// Assign-like check for FlagRecord. The base part is handled as an event buffer, and the byte
	/// at 48 is copied across only when that step returns true.
	/// </summary>
	internal unsafe static bool TryCopyFlagRecord(FlagRecord* LxThis, FlagRecord* lxClassName)
	{
		bool functionReturnValue = false;
		// The record is passed as its BitmapHeader base, which relies on the base fields sitting
		// at the same offsets.
		if (IsSameOrDescendantEventBuffer((BitmapHeader*)LxThis, (BitmapHeader*)lxClassName))
		{
			*(byte*)((Int32)LxThis + 48) = *(byte*)((Int32)lxClassName + 48);
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for FlagRecord: the base event-buffer attributes must match, and so must the byte
	/// at 48.
	/// </summary>
	internal unsafe static bool IsFlagRecordEqual(FlagRecord* LxThis, FlagRecord* lxClassName)
	{
		bool functionReturnValue = false;
		if (HasSameEventBufferAttributes((BitmapHeader*)LxThis, (BitmapHeader*)lxClassName) && (Convert.ToBoolean(*(byte*)((Int32)LxThis + 48) == *(byte*)((Int32)lxClassName + 48))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizing goes through the Bitmap record's event resize, with the record treated as a Bitmap.
	/// </summary>
	internal unsafe static bool ResizeFlagRecordBuffer(FlagRecord* LxThis, uint* ulLength)
	{
		return ResizeEventFlagRecordBuffer((Bitmap*)LxThis, ulLength);
	}
	/// <summary>
	/// Copies *un64Length event pointers from pctData to ptData one slot at a time. Before each
	/// slot is overwritten, GetObjectParent is called on its current value; after the copy,
	/// AcquireHandle is called on the new value. When the two addresses are equal, nothing is done.
	/// </summary>
	internal unsafe static void CopyFlagRecordEvents(FlagRecord* LxThis, CLxEvent** pctData, CLxEvent** ptData, ulong* un64Length)
	{
		ulong ulIndex;
		ulong nullIndex;
		CLxEvent** ptTarget;
		CLxEvent* lTargetIndex;
		int temp_41;
		int temp_26;
		CLxEvent* lTempObject;
		CLxEvent* lTempObject_1;

		// When the source lies below the destination, the slots are walked from last to first, so
		// overlapping source slots are read before they are overwritten. For example, with
		// src=0x1000, dst=0x1004 and n=2, slot 1 (0x1008) takes src[1] from 0x1004 before slot 0
		// writes over 0x1004.
		if ((uint)pctData < (uint)ptData)
		{
			ulIndex = (ulong)(*un64Length);
			if (ulIndex != 0L)
			{
				do
				{
					ulIndex--;
					// Slots are 4-byte pointers; the byte offset is cut to int, in line with the
					// 32-bit addressing.
					temp_41 = (int)(ulIndex * 4uL);
					ptTarget = (CLxEvent**)((Int32)ptData + temp_41);
					// If the slot is non-null, GetObjectParent is called on its old value and the
					// result is written into the slot, which the source element then replaces.
					lTargetIndex = *ptTarget;
					if (lTargetIndex != null)
					{
						*ptTarget = (CLxEvent*)GetObjectParent((CLxObject*)lTargetIndex);
					}
					*ptTarget = *((CLxEvent**)((Int32)pctData + temp_41));
					// The element just copied in is checked for null; when it is set,
					// AcquireHandle is called on it and the result is stored in the slot.
					lTempObject = *ptTarget;
					if (lTempObject != null)
					{
						*ptTarget = (CLxEvent*)AcquireHandle((CLxObject*)lTempObject);
					}
				} while (ulIndex != 0L);
			}
		}
		else if ((uint)pctData > (uint)ptData)
		{
			// The source lies above the destination, so the slots are walked from first to last;
			// each source slot is read before any write reaches it.
			nullIndex = 0L;
			if (0L < (ulong)(*un64Length))
			{
				do
				{
					temp_26 = (int)(nullIndex * 4uL);
					ptTarget = (CLxEvent**)((Int32)ptData + temp_26);
					lTargetIndex = *ptTarget;
					if (lTargetIndex != null)
					{
						*ptTarget = (CLxEvent*)GetObjectParent((CLxObject*)lTargetIndex);
					}
					*ptTarget = *((CLxEvent**)((Int32)pctData + temp_26));
					lTempObject_1 = *ptTarget;
					if (lTempObject_1 != null)
					{
						*ptTarget = (CLxEvent*)AcquireHandle((CLxObject*)lTempObject_1);
					}
					nullIndex++;
				} while (nullIndex < (ulong)(*un64Length));
			}
		}
	}
	/// <summary>
	/// Same effect as TryCopyFlagRecord, but for Bitmap: when the event-buffer step succeeds, the
	/// byte at 48 is copied.
	/// </summary>
	internal unsafe static bool TryCopyEventFlagRecord(Bitmap* LxThis, Bitmap* lxClassName)
	{
		bool functionReturnValue = false;
		if (IsSameOrDescendantEventBuffer((BitmapHeader*)LxThis, (BitmapHeader*)lxClassName))
		{
			functionReturnValue = true;
			*(byte*)((Int32)LxThis + 48) = *(byte*)((Int32)lxClassName + 48);
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for Bitmap: event-buffer attributes plus the byte at 48.
	/// </summary>
	internal unsafe static bool IsEventFlagRecordEqual(Bitmap* LxThis, Bitmap* lxClassName)
	{
		bool functionReturnValue = false;
		if (HasSameEventBufferAttributes((BitmapHeader*)LxThis, (BitmapHeader*)lxClassName) && (Convert.ToBoolean(*(byte*)((Int32)LxThis + 48) == *(byte*)((Int32)lxClassName + 48))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Bulk copy of length*4 bytes of event pointers through memmove, with no per-slot
	/// GetObjectParent or AcquireHandle calls, unlike CopyFlagRecordEvents.
	/// </summary>
	internal unsafe static void CopyEventFlagRecordItems(Bitmap* LxThis, CLxEvent** pctData, CLxEvent** ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 4uL));
	}
	/// <summary>
	/// Assign-like check for event buffers, used as the base step by both record types above.
	/// </summary>
	internal unsafe static bool IsSameOrDescendantEventBuffer(BitmapHeader* LxThis, BitmapHeader* lxClassName)
	{
		bool functionReturnValue = (LxThis == lxClassName);
		if (!functionReturnValue && ObjectsEqual((CLxObject*)LxThis, (CLxObject*)lxClassName))
		{
			*(uint*)((Int32)LxThis + 36) = *(uint*)((Int32)lxClassName + 36);
			if (IsSameOrDescendantEventBuffer(LxThis, *(CLxEvent***)((Int32)lxClassName + 24), (uint*)((Int32)lxClassName + 28), (uint*)((Int32)lxClassName + 36), *(byte*)((Int32)lxClassName + 40) != 0))
			{
				functionReturnValue = true;
			}
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for event buffers, using EventBufferContainsTail as the content check; both record
	/// equality checks build on it.
	/// </summary>
	internal unsafe static bool HasSameEventBufferAttributes(BitmapHeader* LxThis, BitmapHeader* lxClassName)
	{
		bool functionReturnValue = false;
		if ((LxThis == lxClassName) || ((ObjectsDiffer((CLxObject*)LxThis, (CLxObject*)lxClassName) && EventBufferContainsTail(LxThis, lxClassName) && (Convert.ToBoolean(*(uint*)((Int32)LxThis + 32) == *(uint*)((Int32)lxClassName + 32))) && Convert.ToBoolean(*(uint*)((Int32)LxThis + 36) == *(uint*)((Int32)lxClassName + 36)))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizes to *ulLength event pointers. The shift by 2 assumes 4-byte pointers, consistent with
	/// the Int32 address arithmetic.
	/// </summary>
	internal unsafe static bool ResizeEventBuffer(BitmapHeader* LxThis, uint* ulLength)
	{
		CLxEvent** ptResizeResult;
		bool functionReturnValue = false;
		uint lNewMemberSize = (uint)(*ulLength << 2);
		ptResizeResult = (CLxEvent**)realloc(*(void**)((Int32)LxThis + 24), lNewMemberSize);
		if ((ptResizeResult != (CLxEvent**)0L) || (*ulLength == 0))
		{
			*(CLxEvent***)((Int32)LxThis + 24) = ptResizeResult;
			functionReturnValue = ((ptResizeResult != (CLxEvent**)0L) == (*ulLength != 0));
		}
		else
		{
			functionReturnValue = false;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Raw copy of event pointer slots: length*4 bytes through memmove, with no per-slot calls.
	/// </summary>
	internal unsafe static void CopyEventBufferItems(BitmapHeader* LxThis, CLxEvent** pctData, CLxEvent** ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 4uL));
	}
	/// <summary>
	/// Assign-like check for Cursor records: QueryArrayMatches on the ImageQueryBuffer base must
	/// succeed before the byte at 48 is copied.
	/// </summary>
	internal unsafe static bool TryCopyQueryFlagRecord(Cursor* LxThis, Cursor* lxClassName)
	{
		bool functionReturnValue = false;
		if (QueryArrayMatches((ImageQueryBuffer*)LxThis, (ImageQueryBuffer*)lxClassName))
		{
			*(byte*)((Int32)LxThis + 48) = *(byte*)((Int32)lxClassName + 48);
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for Cursor: QueryItemIdentical on the base and a matching byte at 48.
	/// </summary>
	internal unsafe static bool IsQueryFlagRecordEqual(Cursor* LxThis, Cursor* lxClassName)
	{
		bool functionReturnValue = false;
		if (QueryItemIdentical((ImageQueryBuffer*)LxThis, (ImageQueryBuffer*)lxClassName) && (Convert.ToBoolean(*(byte*)((Int32)LxThis + 48) == *(byte*)((Int32)lxClassName + 48))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Resizing goes through the Outline record's resize, with the cursor treated as an Outline.
	/// </summary>
	internal unsafe static bool ResizeQueryFlagRecordBuffer(Cursor* LxThis, uint* ulLength)
	{
		return ResizeQueryRecordBuffer((Outline*)LxThis, ulLength);
	}
	/// <summary>
	/// Query-reference counterpart of CopyFlagRecordEvents, with the same direction choice by
	/// address, the same GetObjectParent call on each old slot value and the same AcquireHandle
	/// call on each new one.
	/// </summary>
	internal unsafe static void CopyQueryFlagRecordRefs(Cursor* LxThis, CLxQuery** pctData, CLxQuery** ptData, ulong* un64Length)
	{
		ulong ulIndex;
		ulong nullIndex;
		CLxQuery** ptTarget;
		CLxQuery* lTargetIndex;
		int temp_41;
		int temp_26;
		CLxQuery* lTempObject;
		CLxQuery* lTempObject_1;

		// Source below destination: the copy runs backward, so overlapping query pointers are read
		// before they are overwritten.
		if ((uint)pctData < (uint)ptData)
		{
			ulIndex = (ulong)(*un64Length);
			if (ulIndex != 0L)
			{
				do
				{
					ulIndex--;
					temp_41 = (int)(ulIndex * 4uL);
					ptTarget = (CLxQuery**)((Int32)ptData + temp_41);
					lTargetIndex = *ptTarget;
					if (lTargetIndex != null)
					{
						*ptTarget = (CLxQuery*)GetObjectParent((CLxObject*)lTargetIndex);
					}
					*ptTarget = *((CLxQuery**)((Int32)pctData + temp_41));
					lTempObject = *ptTarget;
					if (lTempObject != null)
					{
						*ptTarget = (CLxQuery*)AcquireHandle((CLxObject*)lTempObject);
					}
				} while (ulIndex != 0L);
			}
		}
		else if ((uint)pctData > (uint)ptData)
		{
			nullIndex = 0L;
			if (0L < (ulong)(*un64Length))
			{
				do
				{
					temp_26 = (int)(nullIndex * 4uL);
					ptTarget = (CLxQuery**)((Int32)ptData + temp_26);
					lTargetIndex = *ptTarget;
					if (lTargetIndex != null)
					{
						*ptTarget = (CLxQuery*)GetObjectParent((CLxObject*)lTargetIndex);
					}
					*ptTarget = *((CLxQuery**)((Int32)pctData + temp_26));
					lTempObject_1 = *ptTarget;
					if (lTempObject_1 != null)
					{
						*ptTarget = (CLxQuery*)AcquireHandle((CLxObject*)lTempObject_1);
					}
					nullIndex++;
				} while (nullIndex < (ulong)(*un64Length));
			}
		}
	}
	/// <summary>
	/// Like TryCopyQueryFlagRecord for Outline: the byte at 48 is copied only after
	/// QueryArrayMatches succeeds.
	/// </summary>
	internal unsafe static bool TryCopyQueryRecord(Outline* LxThis, Outline* lxClassName)
	{
		bool functionReturnValue = false;
		if (QueryArrayMatches((ImageQueryBuffer*)LxThis, (ImageQueryBuffer*)lxClassName))
		{
			functionReturnValue = true;
			*(byte*)((Int32)LxThis + 48) = *(byte*)((Int32)lxClassName + 48);
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Equality for Outline: QueryItemIdentical on the base plus a matching byte at 48.
	/// </summary>
	internal unsafe static bool IsQueryRecordEqual(Outline* LxThis, Outline* lxClassName)
	{
		bool functionReturnValue = false;
		if (QueryItemIdentical((ImageQueryBuffer*)LxThis, (ImageQueryBuffer*)lxClassName) && (Convert.ToBoolean(*(byte*)((Int32)LxThis + 48) == *(byte*)((Int32)lxClassName + 48))))
		{
			functionReturnValue = true;
		}
		return functionReturnValue;
	}
	/// <summary>
	/// Raw memmove of length*4 bytes of query pointers, with no per-slot calls, unlike
	/// CopyQueryFlagRecordRefs.
	/// </summary>
	internal unsafe static void CopyQueryBufferItems(Outline* LxThis, CLxQuery** pctData, CLxQuery** ptData, ulong* un64Length)
	{
		memmove(ptData, pctData, (uint)(*un64Length * 4uL));
	}
}
