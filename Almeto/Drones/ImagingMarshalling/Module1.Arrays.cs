/*
 * Copies, compares, resizes and moves native array headers through fixed byte offsets. Each header
 * keeps a 32-bit data pointer at +24, an int at +28 whose address goes to the Set...Data calls, an
 * int at +32, a length at +36 and a flag byte at +40, and every element slot is 4 bytes wide. The
 * assign-style methods copy the length and hand the source's buffer, +28 address, length and flag
 * to a Set...Data routine. The compare-style methods chain ObjectsDiffer, an element comparer and
 * the +32 and +36 ints, and the item and container wrappers add one byte at +48 or +72, or three
 * tagSIZE fields for bitmaps. Resize methods realloc the slot buffer, Copy methods memmove it, and
 * the RefCounted move methods pass slots through AcquireHandle and GetObjectParent, while the
 * remaining helpers read or write single header fields.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns true without touching memory when both pointers are the same header. Otherwise it
    /// writes only after ObjectsEqual accepts the pair. It then calls SetQueryArrayData with the
    /// source's buffer pointer, the address of its +28 int, the address of its length and its +40
    /// byte as a bool, and returns that call's result. If ObjectsEqual returns false, nothing is
    /// written and the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryArrayMatches(ImageQueryBuffer* b, ImageQueryBuffer* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsEqual((CLxObject*)b, (CLxObject*)lxClassName))
        {
            // The length is copied into b before SetQueryArrayData runs, so b's +36 already holds
            // the source length even when that call then reports failure.
            var lengthPtr = (uint*)((nint)lxClassName + 36);
            *(int*)((nint)b + 36) = *(int*)lengthPtr;
            var data = (CLxQuery**)*(int*)((nint)lxClassName + 24);
            if (SetQueryArrayData(b, data, (uint*)((nint)lxClassName + 28), lengthPtr,
                    *(byte*)((nint)lxClassName + 40) != 0))
                flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Returns true for the same pointer. Otherwise all four tests must pass in order:
    /// ObjectsDiffer returns true, ObjectArrayEquals accepts the pair, and the ints at +32 and at
    /// +36 are equal. The &amp;&amp; chain stops at the first failing test, so ObjectArrayEquals is
    /// never reached when ObjectsDiffer returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryItemIdentical(ImageQueryBuffer* b, ImageQueryBuffer* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsDiffer((CLxObject*)b, (CLxObject*)lxClassName) && ObjectArrayEquals(b, lxClassName) &&
            (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxClassName + 32) ? 1 : 0) != 0 &&
            (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxClassName + 36) ? 1 : 0) != 0)
            flag = true;
        return flag;
    }

    /// <summary>
    /// Resizes b's slot buffer, whose pointer sits at +24, to length × 4 bytes, so a length of 5
    /// asks realloc for 20 bytes. When realloc returns null for a nonzero length, the method
    /// returns false before the store, so +24 still holds the old block, which realloc leaves
    /// intact on failure. Neither the +32 nor the +36 field is updated here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeQueryArray(ImageQueryBuffer* b, uint* ulLength)
    {
        var length = *(int*)ulLength;
        // The shift runs in 32-bit int arithmetic, so lengths of 2^30 or more wrap; for example,
        // 2^30 << 2 yields a byte count of 0.
        var byteCount = (uint)(length << 2);
        // Pointers are stored and read back as 32-bit ints at +24, which matches the 4-byte slot
        // stride used by every size calculation here.
        var data = (CLxQuery**)realloc((void*)*(int*)((nint)b + 24), byteCount);
        if (data == null && *(int*)ulLength != 0)
            return false;
        *(int*)((nint)b + 24) = (int)data;
        // The result is true when the pointer's nullness agrees with the length. A non-null block
        // for a nonzero length gives true, and null for length 0 gives true. A non-null block
        // returned for length 0 gives false, even though it has already been stored.
        return (data != null) != (*(int*)ulLength == 0);
    }

    /// <summary>
    /// Moves length × 4 bytes from pctData to ptData with memmove, so the two ranges may overlap.
    /// Only the raw slot bits move: no AcquireHandle or GetObjectParent call is made. The 64-bit
    /// length is multiplied as a long and truncated to uint, so a length of 3 moves 12 bytes.
    /// </summary>
    internal static void CopyQueryArray(ImageQueryBuffer* b, CLxQuery** pctData, CLxQuery** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Returns true for the same pointer, because the first term is then false and every field
    /// comparison reads the same memory. Since &amp;&amp; binds tighter than ||, distinct headers
    /// give false when ObjectsDiffer returns false, or when any of the ints at +24, +32 or +40
    /// differ. They give true only when ObjectsDiffer returns true and all three ints match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryRecordMatches(HandleRef* b, HandleRef* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && !ObjectsDiffer((CLxObject*)b, (CLxObject*)lxClassName) ||
            *(int*)((nint)b + 24) != *(int*)((nint)lxClassName + 24) ||
            (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxClassName + 32) ? 1 : 0) == 0 ||
            (byte)(*(int*)((nint)b + 40) == *(int*)((nint)lxClassName + 40) ? 1 : 0) == 0)
            return flag;
        return true;
    }

    /// <summary>
    /// Returns true for the same pointer. Otherwise it needs the bytes at +72 to match and
    /// BitmapBaseMatches to accept both headers viewed as BitmapBase. The one-byte test runs first
    /// and short-circuits the heavier comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BitmapItemMatches(BitmapItem* b, BitmapItem* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && *(byte*)((nint)b + 72) == *(byte*)((nint)lxClassName + 72) &&
            BitmapBaseMatches((BitmapBase*)b, (BitmapBase*)lxClassName))
            flag = true;
        return flag;
    }

    /// <summary>
    /// Same raw memmove as CopyQueryArray, here for CLxBitmap slots; the handles are moved bit for
    /// bit without any reference call.
    /// </summary>
    internal static void CopyBitmapItems(BitmapItem* b, CLxBitmap** pctData, CLxBitmap** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Uses the same test as BitmapItemMatches on the container type, with the extra byte also at
    /// +72.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BitmapContainerMatches(BitmapContainer* b, BitmapContainer* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && *(byte*)((nint)b + 72) == *(byte*)((nint)lxClassName + 72) &&
            BitmapBaseMatches((BitmapBase*)b, (BitmapBase*)lxClassName))
            flag = true;
        return flag;
    }

    /// <summary>
    /// Reads the slot at row-major index width × y + x. The width is the int at +56, the first half
    /// of the tagSIZE that BitmapBaseMatches compares there, and the buffer pointer is at +24. For
    /// example, width 10, x 3 and y 2 give index 23, which is byte offset 92. Callers must keep x
    /// below the width and the index below the array length, because the slot is addressed
    /// directly.
    /// </summary>
    internal static CLxBitmap* GetBitmapAt(BitmapContainer* b, uint* ulX, uint* ulY)
    {
        var width = *(int*)((nint)b + 56);
        var y = *(int*)ulY;
        var x = *(int*)ulX;
        var index = (uint)(width * y + x);
        // The byte offset index × 4 is cast to int and added to the 32-bit buffer pointer, so all
        // address arithmetic stays in 32 bits.
        var slot = (CLxBitmap**)((int)(index * 4U) + *(int*)((nint)b + 24));
        CLxBitmap* stored;
        // The slot address is null only when the buffer pointer plus the offset is zero, for
        // example a null buffer with index 0; null is then returned without a read.
        if (slot != null)
            stored = (CLxBitmap*)*(int*)slot;
        else
            stored = (CLxBitmap*)0;
        var bitmap = stored;
        // A nonzero stored handle is passed through AcquireHandle and that result is returned. An
        // empty slot returns null without any call.
        if (stored != null) bitmap = (CLxBitmap*)AcquireHandle((CLxObject*)stored);
        return bitmap;
    }

    /// <summary>
    /// Moves length handle slots from pctData to ptData, choosing the direction from the addresses
    /// as memmove does. When the source lies below the destination it walks from the last slot
    /// down; otherwise, including equal addresses, it walks from slot 0 up, so an overlapping
    /// source slot is read before a destination write can reach it. For each slot, a nonzero source
    /// handle is first replaced in the source array by AcquireHandle's result. A nonzero
    /// destination handle is then replaced by GetObjectParent's result, and finally the source
    /// value is written over the destination slot.
    /// </summary>
    internal static void MoveBitmapsRefCounted(BitmapContainer* b, CLxBitmap** pctData, CLxBitmap** ptData, ulong* un64Length)
    {
        if ((nuint)(UIntPtr)pctData < (nuint)(UIntPtr)ptData)
        {
            var remaining = (ulong)(*(long*)un64Length);
            if (remaining != 0UL)
                do
                {
                    // Adding ulong.MaxValue wraps to remaining − 1, which turns the count into the
                    // current index. For length 3 the loop visits indices 2, 1 and 0, at byte
                    // offsets 8, 4 and 0, and stops once remaining reaches 0.
                    var index = remaining + ulong.MaxValue;
                    var offset = (int)(index * 4UL);
                    // The source slot is rewritten in place before it is copied, so after the call
                    // the source array also holds the AcquireHandle results.
                    var source = (uint)(*(int*)(offset + (nint)pctData));
                    if (source != 0U)
                        *(int*)(offset + (nint)pctData) = (int)AcquireHandle((CLxObject*)source);
                    var value = *(int*)(offset + (nint)pctData);
                    var target = (uint*)(offset + (nint)ptData);
                    var previous = (uint)(*(int*)target);
                    if (previous != 0U)
                        *(int*)target = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = value;
                    remaining = index;
                } while (remaining != 0UL);
        }
        else
        {
            // Forward walk from index 0. The guard skips the do-while for length 0, and the bound
            // is re-read from *un64Length on every pass.
            ulong index = 0;
            if (0UL < (ulong)(*(long*)un64Length))
                do
                {
                    var offset = (int)(index * 4UL);
                    var source = (uint)(*(int*)(offset + (nint)pctData));
                    if (source != 0U)
                        *(int*)(offset + (nint)pctData) = (int)AcquireHandle((CLxObject*)source);
                    var value = *(int*)(offset + (nint)pctData);
                    var target = (uint*)(offset + (nint)ptData);
                    var previous = (uint)(*(int*)target);
                    if (previous != 0U)
                        *(int*)target = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = value;
                    ++index;
                } while (index < (ulong)(*(long*)un64Length));
        }
    }

    /// <summary>
    /// Returns true for the same pointer. Otherwise BitmapArrayIdentical must accept the array part
    /// at the start of the header, and the tagSIZE fields at +48, +56 and +64 must each pass
    /// SizesEqual, checked in that order with short-circuit.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BitmapBaseMatches(BitmapBase* b, BitmapBase* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && BitmapArrayIdentical((BitmapArray*)b, (BitmapArray*)lxClassName) &&
            SizesEqual((tagSIZE*)((nint)b + 48), (tagSIZE*)((nint)lxClassName + 48)) &&
            SizesEqual((tagSIZE*)((nint)b + 56), (tagSIZE*)((nint)lxClassName + 56)) &&
            SizesEqual((tagSIZE*)((nint)b + 64), (tagSIZE*)((nint)lxClassName + 64)))
            flag = true;
        return flag;
    }

    /// <summary>
    /// The BitmapBase pointer is reinterpreted as a BitmapArray, so the resize acts on the same
    /// slot buffer pointer at +24.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeBitmapBase(BitmapBase* b, uint* ulLength)
    {
        return ResizeBitmapArray((BitmapArray*)b, ulLength);
    }

    /// <summary>
    /// Follows the same copy sequence as QueryArrayMatches for CLxBitmap slots: the length is
    /// copied to +36 first, then SetBitmapArrayData decides the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BitmapArrayMatches(BitmapArray* b, BitmapArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsEqual((CLxObject*)b, (CLxObject*)lxClassName))
        {
            var lengthPtr = (uint*)((nint)lxClassName + 36);
            *(int*)((nint)b + 36) = *(int*)lengthPtr;
            var data = (CLxBitmap**)*(int*)((nint)lxClassName + 24);
            if (SetBitmapArrayData(b, data, (uint*)((nint)lxClassName + 28), lengthPtr,
                    *(byte*)((nint)lxClassName + 40) != 0))
                flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Uses the same four-part test as QueryItemIdentical, with BitmapArrayEquals as the element
    /// comparer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BitmapArrayIdentical(BitmapArray* b, BitmapArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsDiffer((CLxObject*)b, (CLxObject*)lxClassName) &&
            BitmapArrayEquals(b, lxClassName) &&
            (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxClassName + 32) ? 1 : 0) != 0 &&
            (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxClassName + 36) ? 1 : 0) != 0)
            flag = true;
        return flag;
    }

    /// <summary>
    /// Follows the same realloc rule as ResizeQueryArray: length × 4 bytes, false with the old
    /// buffer kept when realloc fails for a nonzero length, and false when a non-null block comes
    /// back for length 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeBitmapArray(BitmapArray* b, uint* ulLength)
    {
        var length = *(int*)ulLength;
        var byteCount = (uint)(length << 2);
        var data = (CLxBitmap**)realloc((void*)*(int*)((nint)b + 24), byteCount);
        if (data == null && *(int*)ulLength != 0)
            return false;
        *(int*)((nint)b + 24) = (int)data;
        return (data != null) != (*(int*)ulLength == 0);
    }

    internal static void CopyBitmapArray(BitmapArray* b, CLxBitmap** pctData, CLxBitmap** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Runs LogicalBitmapArrayMatches on the array part and copies the +48 byte only when it
    /// succeeds. If SetLogicalBitmapArrayData fails, b can end up with the source's length but
    /// still its own +48 byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AssignLogicalBitmapItem(LogicalBitmapItem* b, LogicalBitmapItem* lxClassName)
    {
        var flag = false;
        if (LogicalBitmapArrayMatches((BitmapLogicalArray*)b, (BitmapLogicalArray*)lxClassName))
        {
            flag = true;
            *(byte*)((nint)b + 48) = *(byte*)((nint)lxClassName + 48);
        }

        return flag;
    }

    /// <summary>
    /// Returns true only when LogicalBitmapArrayIdentical accepts the array parts and the +48 bytes
    /// match. Equal pointers still give true, because LogicalBitmapArrayIdentical returns true for
    /// them and the byte is compared with itself.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LogicalBitmapItemMatches(LogicalBitmapItem* b, LogicalBitmapItem* lxClassName)
    {
        var flag = false;
        if (LogicalBitmapArrayIdentical((BitmapLogicalArray*)b, (BitmapLogicalArray*)lxClassName) &&
            *(byte*)((nint)b + 48) == *(byte*)((nint)lxClassName + 48)) flag = true;
        return flag;
    }

    internal static void CopyLogicalBitmapItems(LogicalBitmapItem* b, CLxBitmapLogical** pctData, CLxBitmapLogical** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Same steps as AssignLogicalBitmapItem on the container type. Writing the +48 byte before
    /// setting flag has the same effect as the reverse order.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AssignLogicalBitmapContainer(LogicalBitmapContainer* b, LogicalBitmapContainer* lxClassName)
    {
        var flag = false;
        if (LogicalBitmapArrayMatches((BitmapLogicalArray*)b, (BitmapLogicalArray*)lxClassName))
        {
            *(byte*)((nint)b + 48) = *(byte*)((nint)lxClassName + 48);
            flag = true;
        }

        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LogicalBitmapContainerMatches(LogicalBitmapContainer* b, LogicalBitmapContainer* lxClassName)
    {
        var flag = false;
        if (LogicalBitmapArrayIdentical((BitmapLogicalArray*)b, (BitmapLogicalArray*)lxClassName) &&
            *(byte*)((nint)b + 48) == *(byte*)((nint)lxClassName + 48)) flag = true;
        return flag;
    }

    /// <summary>
    /// Forwards to ResizeLogicalBitmapItem, with the container pointer reinterpreted as the item
    /// type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeLogicalBitmapContainer(LogicalBitmapContainer* b, uint* ulLength)
    {
        return ResizeLogicalBitmapItem((LogicalBitmapItem*)b, ulLength);
    }

    /// <summary>
    /// Unlike MoveBitmapsRefCounted, this leaves the source slots unchanged and does nothing when
    /// both addresses are equal. For each slot, a nonzero destination handle is first replaced by
    /// GetObjectParent's result and then overwritten with the source handle. A nonzero copied
    /// handle is then replaced in the destination by AcquireHandle's result. The walk runs
    /// backwards from the last slot when the source lies below the destination, and forwards when
    /// it lies above.
    /// </summary>
    internal static void MoveLogicalBitmapsRefCounted(LogicalBitmapContainer* b, CLxBitmapLogical** pctData, CLxBitmapLogical** ptData, ulong* un64Length)
    {
        if ((nuint)(UIntPtr)pctData < (nuint)(UIntPtr)ptData)
        {
            var remaining = (ulong)(*(long*)un64Length);
            if (remaining != 0UL)
                do
                {
                    // Wrap-around decrement: for length 2, index runs 1 and then 0, at byte
                    // offsets 4 and 0.
                    var index = remaining + ulong.MaxValue;
                    var offset = (int)(index * 4UL);
                    var previous = (uint)(*(int*)(offset + (nint)ptData));
                    if (previous != 0U)
                        *(int*)(offset + (nint)ptData) = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = *(int*)(offset + (nint)pctData);
                    var current = (uint)(*(int*)(offset + (nint)ptData));
                    // Only the destination slot receives the AcquireHandle result; the source slot
                    // keeps the raw handle it had.
                    if (current != 0U)
                        *(int*)(offset + (nint)ptData) = (int)AcquireHandle((CLxObject*)current);
                    remaining = index;
                } while (remaining != 0UL);
        }
        else if ((nuint)(UIntPtr)pctData > (nuint)(UIntPtr)ptData)
        {
            // Forward walk; a zero length skips the loop, and the bound is re-read from
            // *un64Length on each pass.
            ulong index = 0;
            if (0UL < (ulong)(*(long*)un64Length))
                do
                {
                    var offset = (int)(index * 4UL);
                    var previous = (uint)(*(int*)(offset + (nint)ptData));
                    if (previous != 0U)
                        *(int*)(offset + (nint)ptData) = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = *(int*)(offset + (nint)pctData);
                    var current = (uint)(*(int*)(offset + (nint)ptData));
                    if (current != 0U)
                        *(int*)(offset + (nint)ptData) = (int)AcquireHandle((CLxObject*)current);
                    ++index;
                } while (index < (ulong)(*(long*)un64Length));
        }
    }

    /// <summary>
    /// Same copy sequence as QueryArrayMatches; the length goes to +36 and
    /// SetLogicalBitmapArrayData decides the result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LogicalBitmapArrayMatches(BitmapLogicalArray* b, BitmapLogicalArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsEqual((CLxObject*)b, (CLxObject*)lxClassName))
        {
            var lengthPtr = (uint*)((nint)lxClassName + 36);
            *(int*)((nint)b + 36) = *(int*)lengthPtr;
            var data = (CLxBitmapLogical**)*(int*)((nint)lxClassName + 24);
            if (SetLogicalBitmapArrayData(b, data, (uint*)((nint)lxClassName + 28), lengthPtr,
                    *(byte*)((nint)lxClassName + 40) != 0))
                flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Same four-part test as QueryItemIdentical, with BitmapLogicalArrayEquals as the element
    /// comparer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LogicalBitmapArrayIdentical(BitmapLogicalArray* b, BitmapLogicalArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsDiffer((CLxObject*)b, (CLxObject*)lxClassName) &&
            BitmapLogicalArrayEquals(b, lxClassName) &&
            (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxClassName + 32) ? 1 : 0) != 0 &&
            (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxClassName + 36) ? 1 : 0) != 0)
            flag = true;
        return flag;
    }

    /// <summary>
    /// Same realloc and return rule as ResizeQueryArray, for CLxBitmapLogical slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeLogicalBitmapArray(BitmapLogicalArray* b, uint* ulLength)
    {
        var length = *(int*)ulLength;
        var byteCount = (uint)(length << 2);
        var data = (CLxBitmapLogical**)realloc((void*)*(int*)((nint)b + 24), byteCount);
        if (data == null && *(int*)ulLength != 0)
            return false;
        *(int*)((nint)b + 24) = (int)data;
        return (data != null) != (*(int*)ulLength == 0);
    }

    internal static void CopyLogicalBitmapArray(BitmapLogicalArray* b, CLxBitmapLogical** pctData, CLxBitmapLogical** ptData,
        ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Treats the Canvas as an ImageFrameArray for the array part. The +48 byte is copied only
    /// after ImageFrameArrayMatches succeeds, so a failed assignment leaves b's +48 byte as it was.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AssignImageFrameItem(Canvas* b, Canvas* lxClassName)
    {
        var flag = false;
        if (ImageFrameArrayMatches((ImageFrameArray*)b, (ImageFrameArray*)lxClassName))
        {
            flag = true;
            *(byte*)((nint)b + 48) = *(byte*)((nint)lxClassName + 48);
        }

        return flag;
    }

    /// <summary>
    /// Returns true only when ImageFrameArrayIdentical accepts the array parts and the +48 bytes
    /// are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ImageFrameItemMatches(Canvas* b, Canvas* lxClassName)
    {
        var flag = false;
        if (ImageFrameArrayIdentical((ImageFrameArray*)b, (ImageFrameArray*)lxClassName) &&
            *(byte*)((nint)b + 48) == *(byte*)((nint)lxClassName + 48)) flag = true;
        return flag;
    }

    internal static void CopyImageFrameItems(Canvas* b, CLxImageFrame** pctData, CLxImageFrame** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Same steps as AssignImageFrameItem, with a Filter viewed as an ImageFrameArray.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AssignImageFrameContainer(Filter* b, Filter* lxClassName)
    {
        var flag = false;
        if (ImageFrameArrayMatches((ImageFrameArray*)b, (ImageFrameArray*)lxClassName))
        {
            *(byte*)((nint)b + 48) = *(byte*)((nint)lxClassName + 48);
            flag = true;
        }

        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ImageFrameContainerMatches(Filter* b, Filter* lxClassName)
    {
        var flag = false;
        if (ImageFrameArrayIdentical((ImageFrameArray*)b, (ImageFrameArray*)lxClassName) &&
            *(byte*)((nint)b + 48) == *(byte*)((nint)lxClassName + 48)) flag = true;
        return flag;
    }

    /// <summary>
    /// Forwards to ResizeImageFrameItem, with the Filter reinterpreted as a Canvas, so both types
    /// share the buffer pointer at +24.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeImageFrameContainer(Filter* b, uint* ulLength)
    {
        return ResizeImageFrameItem((Canvas*)b, ulLength);
    }

    /// <summary>
    /// Same per-slot order and direction rule as MoveLogicalBitmapsRefCounted, here for
    /// CLxImageFrame slots. The source is left untouched, and equal addresses do nothing.
    /// </summary>
    internal static void MoveImageFramesRefCounted(Filter* b, CLxImageFrame** pctData, CLxImageFrame** ptData, ulong* un64Length)
    {
        if ((nuint)(UIntPtr)pctData < (nuint)(UIntPtr)ptData)
        {
            var remaining = (ulong)(*(long*)un64Length);
            if (remaining != 0UL)
                do
                {
                    // Wrap-around decrement: remaining 3 gives index 2 at byte offset 8.
                    var index = remaining + ulong.MaxValue;
                    var offset = (int)(index * 4UL);
                    var previous = (uint)(*(int*)(offset + (nint)ptData));
                    if (previous != 0U)
                        *(int*)(offset + (nint)ptData) = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = *(int*)(offset + (nint)pctData);
                    var current = (uint)(*(int*)(offset + (nint)ptData));
                    if (current != 0U)
                        *(int*)(offset + (nint)ptData) = (int)AcquireHandle((CLxObject*)current);
                    remaining = index;
                } while (remaining != 0UL);
        }
        else if ((nuint)(UIntPtr)pctData > (nuint)(UIntPtr)ptData)
        {
            ulong index = 0;
            if (0UL < (ulong)(*(long*)un64Length))
                do
                {
                    var offset = (int)(index * 4UL);
                    var previous = (uint)(*(int*)(offset + (nint)ptData));
                    if (previous != 0U)
                        *(int*)(offset + (nint)ptData) = (int)GetObjectParent((CLxObject*)previous);
                    *(int*)(offset + (nint)ptData) = *(int*)(offset + (nint)pctData);
                    var current = (uint)(*(int*)(offset + (nint)ptData));
                    if (current != 0U)
                        *(int*)(offset + (nint)ptData) = (int)AcquireHandle((CLxObject*)current);
                    ++index;
                } while (index < (ulong)(*(long*)un64Length));
        }
    }

    /// <summary>
    /// Same copy sequence as QueryArrayMatches, finishing with SetImageFrameArrayData.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ImageFrameArrayMatches(ImageFrameArray* b, ImageFrameArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsEqual((CLxObject*)b, (CLxObject*)lxClassName))
        {
            var lengthPtr = (uint*)((nint)lxClassName + 36);
            *(int*)((nint)b + 36) = *(int*)lengthPtr;
            var data = (CLxImageFrame**)*(int*)((nint)lxClassName + 24);
            if (SetImageFrameArrayData(b, data, (uint*)((nint)lxClassName + 28), lengthPtr,
                    *(byte*)((nint)lxClassName + 40) != 0))
                flag = true;
        }

        return flag;
    }

    /// <summary>
    /// Same four-part test as QueryItemIdentical, with ImageFrameArrayEquals as the element
    /// comparer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ImageFrameArrayIdentical(ImageFrameArray* b, ImageFrameArray* lxClassName)
    {
        var flag = (byte)((nint)b == (nint)lxClassName ? 1 : 0) != 0;
        if (!flag && ObjectsDiffer((CLxObject*)b, (CLxObject*)lxClassName) &&
            ImageFrameArrayEquals(b, lxClassName) &&
            (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxClassName + 32) ? 1 : 0) != 0 &&
            (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxClassName + 36) ? 1 : 0) != 0)
            flag = true;
        return flag;
    }

    /// <summary>
    /// Same realloc and return rule as ResizeQueryArray, for CLxImageFrame slots.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResizeImageFrameArray(ImageFrameArray* b, uint* ulLength)
    {
        var length = *(int*)ulLength;
        var byteCount = (uint)(length << 2);
        var data = (CLxImageFrame**)realloc((void*)*(int*)((nint)b + 24), byteCount);
        if (data == null && *(int*)ulLength != 0)
            return false;
        *(int*)((nint)b + 24) = (int)data;
        return (data != null) != (*(int*)ulLength == 0);
    }

    internal static void CopyImageFrameArray(ImageFrameArray* b, CLxImageFrame** pctData, CLxImageFrame** ptData, ulong* un64Length)
    {
        memmove((void*)ptData, (void*)pctData, (uint)(*(long*)un64Length * 4L));
    }

    /// <summary>
    /// Reads the 32-bit handle at +4. When it is nonzero, the slot is overwritten with
    /// GetObjectParent's result for it; a zero slot is left as is. Returns b itself so the call can
    /// be chained.
    /// </summary>
    internal static Handle* RetainTextureHandle(Handle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    /// <summary>
    /// Same +4 rule as RetainTextureHandle, on a ColorSpaceHandle.
    /// </summary>
    internal static ColorSpaceHandle* RetainShaderHandle(ColorSpaceHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static DitherHandle* RetainMaterialHandle(DitherHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static ChannelDepthHandle* RetainLightHandle(ChannelDepthHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static CameraHandle* RetainCameraHandle(CameraHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static EndianHandle* RetainItemHandle(EndianHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static Binding* RetainChannelHandle(Binding* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    /// <summary>
    /// Reads the buffer pointer stored as a 32-bit int at +24, the same field the Resize methods
    /// write.
    /// </summary>
    internal static byte* GetArrayData(ArrayHeader* b)
    {
        return (byte*)*(int*)((nint)b + 24);
    }

    /// <summary>
    /// Both GetArrayLengthPointer and GetArrayLengthSlot return the address of the length at +36,
    /// so writes through either change the header directly.
    /// </summary>
    internal static uint* GetArrayLengthPointer(ArrayHeader* b)
    {
        return (uint*)((nint)b + 36);
    }

    internal static uint* GetArrayLengthSlot(ArrayHeader* b)
    {
        return (uint*)((nint)b + 36);
    }

    /// <summary>
    /// The new length must fit the buffer at +24, because this only stores the value and never
    /// reallocates.
    /// </summary>
    internal static void SetArrayLength(ArrayHeader* b, uint* ulLengthPadding)
    {
        *(int*)((nint)b + 36) = *(int*)ulLengthPadding;
    }

    /// <summary>
    /// Returns the +40 byte as a bool*; the Matches methods pass this byte to the Set...Data calls
    /// as a bool.
    /// </summary>
    internal static bool* GetArrayFlagPointer(ArrayHeader* b)
    {
        return (bool*)((nint)b + 40);
    }

    internal static bool* GetArrayFlagSlot(ArrayHeader* b)
    {
        return (bool*)((nint)b + 40);
    }

    /// <summary>
    /// Compares only the +32 ints, the same test the Identical methods make after their element
    /// comparison.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ArrayCapacityMatches(ArrayHeader* b, ArrayHeader* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxArray1T + 32) ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ArrayLengthMatches(ArrayHeader* b, ArrayHeader* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxArray1T + 36) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns the address of the +32 int. The Resize methods never write +32 or +36, so keeping
    /// these counts in step with the buffer size is left to the caller.
    /// </summary>
    internal static uint* GetArrayCapacityPointer(ArrayHeader* b)
    {
        return (uint*)((nint)b + 32);
    }

    internal static void SetArrayCapacity(ArrayHeader* b, uint* ulLengthAlloc)
    {
        *(int*)((nint)b + 32) = *(int*)ulLengthAlloc;
    }

    /// <summary>
    /// Same +4 rule as RetainTextureHandle, applied to a BiHolder; the Retain methods that follow
    /// repeat it on their own types.
    /// </summary>
    internal static BiHolder* RetainClipHandle(BiHolder* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static ColorCopyTarget* RetainSurfaceHandle(ColorCopyTarget* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static ConcurrentModeSlot* RetainModelHandle(ConcurrentModeSlot* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static MeshHandle* RetainMeshHandle(MeshHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static MlResampleHandle* RetainSceneHandle(MlResampleHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static ActionHandle* RetainActionHandle(ActionHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static PolygonHandle* RetainPolygonHandle(PolygonHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static PointHandle* RetainPointHandle(PointHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static Cache* RetainEnvelopeHandle(Cache* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    internal static ImageHandle* RetainImageHandle(ImageHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    /// <summary>
    /// BufferHolder uses the same +32, +36 and +40 layout as ArrayHeader, and these accessors
    /// mirror the ArrayHeader ones offset for offset.
    /// </summary>
    internal static uint* GetPooledArrayLengthPointer(BufferHolder* b)
    {
        return (uint*)((nint)b + 36);
    }

    internal static uint* GetPooledArrayLengthSlot(BufferHolder* b)
    {
        return (uint*)((nint)b + 36);
    }

    /// <summary>
    /// Stores the pointed-at value as the length at +36 without touching any buffer.
    /// </summary>
    internal static void SetPooledArrayLength(BufferHolder* b, uint* ulLengthPadding)
    {
        *(int*)((nint)b + 36) = *(int*)ulLengthPadding;
    }

    internal static bool* GetPooledArrayFlagPointer(BufferHolder* b)
    {
        return (bool*)((nint)b + 40);
    }

    internal static bool* GetPooledArrayFlagSlot(BufferHolder* b)
    {
        return (bool*)((nint)b + 40);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool PooledArrayCapacityMatches(BufferHolder* b, BufferHolder* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxArray1T + 32) ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool PooledArrayLengthMatches(BufferHolder* b, BufferHolder* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxArray1T + 36) ? 1 : 0) != 0;
    }

    internal static uint* GetPooledArrayCapacityPointer(BufferHolder* b)
    {
        return (uint*)((nint)b + 32);
    }

    internal static void SetPooledArrayCapacity(BufferHolder* b, uint* ulLengthAlloc)
    {
        *(int*)((nint)b + 32) = *(int*)ulLengthAlloc;
    }

    /// <summary>
    /// Same +4 rule as RetainTextureHandle, on a FontHandle.
    /// </summary>
    internal static FontHandle* RetainFontHandle(FontHandle* b)
    {
        var handle = (uint)(*(int*)((nint)b + 4));
        if (handle != 0U) *(int*)((nint)b + 4) = (int)GetObjectParent((CLxObject*)handle);
        return b;
    }

    /// <summary>
    /// Curve shares the header layout: the buffer pointer at +24, here typed as tagRGBQUAD
    /// elements, with the same +32, +36 and +40 fields as ArrayHeader.
    /// </summary>
    internal static tagRGBQUAD* GetSizedArrayData(Curve* b)
    {
        return (tagRGBQUAD*)*(int*)((nint)b + 24);
    }

    internal static uint* GetSizedArrayLengthPointer(Curve* b)
    {
        return (uint*)((nint)b + 36);
    }

    internal static uint* GetSizedArrayLengthSlot(Curve* b)
    {
        return (uint*)((nint)b + 36);
    }

    /// <summary>
    /// Writes the length at +36 only; the tagRGBQUAD buffer is not resized to match.
    /// </summary>
    internal static void SetSizedArrayLength(Curve* b, uint* ulLengthPadding)
    {
        *(int*)((nint)b + 36) = *(int*)ulLengthPadding;
    }

    internal static bool* GetSizedArrayFlagPointer(Curve* b)
    {
        return (bool*)((nint)b + 40);
    }

    internal static bool* GetSizedArrayFlagSlot(Curve* b)
    {
        return (bool*)((nint)b + 40);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SizedArrayCapacityMatches(Curve* b, Curve* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 32) == *(int*)((nint)lxArray1T + 32) ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SizedArrayLengthMatches(Curve* b, Curve* lxArray1T)
    {
        return (byte)(*(int*)((nint)b + 36) == *(int*)((nint)lxArray1T + 36) ? 1 : 0) != 0;
    }

    internal static uint* GetSizedArrayCapacityPointer(Curve* b)
    {
        return (uint*)((nint)b + 32);
    }

    internal static void SetSizedArrayCapacity(Curve* b, uint* ulLengthAlloc)
    {
        *(int*)((nint)b + 32) = *(int*)ulLengthAlloc;
    }

    /// <summary>
    /// GrayBuffer also keeps its buffer pointer at +24, typed as tagSLxGray8 elements, and its
    /// length at +36.
    /// </summary>
    internal static tagSLxGray8* GetBufferData(GrayBuffer* b)
    {
        return (tagSLxGray8*)*(int*)((nint)b + 24);
    }

    internal static uint* GetBufferLengthPointer(GrayBuffer* b)
    {
        return (uint*)((nint)b + 36);
    }
}
