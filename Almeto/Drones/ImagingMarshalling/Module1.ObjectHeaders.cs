/*
 * Static helpers that work on native object layouts through raw pointers, reading and writing
 * fields at fixed byte offsets rather than through declared members. For most buffer-like kinds,
 * the payload address is a 32-bit value at offset 24 and the length a 32-bit value at offset 28,
 * while owner wrappers keep their owner's address at offset 4. Each IsSameOrDerived helper returns
 * true for the same address and otherwise asks a kind-specific comparer. The CanAssignFromObject
 * and CopyFrom helpers forward to kind-specific routines, and some kinds also copy one extra byte.
 * The Create helpers allocate a fixed-size block and copy-construct into it, releasing the block
 * only if construction throws, while LxLengthPadded rounds a length up to a multiple of a padding
 * size.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Assigns sourceValue to targetValue; both are class-level state, so code that reads
    /// targetValue afterwards sees whatever sourceValue held at the moment of this call.
    /// </summary>
    internal static void SyncDpgFromDso()
    {
        targetValue = sourceValue;
    }

    /// <summary>
    /// Padded length.
    /// </summary>
    internal static uint LxLengthPadded(uint* ulLength, uint* ulPadding)
    {
        uint return_value_;
        uint ulPad;
        // Both arguments are read through int pointers and reinterpreted as unsigned, so the
        // caller must pass the addresses of 32-bit values; neither value is written back.
        ulPad = (uint)(*(int*)ulPadding);
        // A padding of zero means no alignment: the length comes back unchanged, and the division
        // below is never reached with a zero divisor.
        if ((ulPad != 0))
        {
            // Rounds up to the next multiple of the padding, because adding pad - 1 before the
            // integer division carries any remainder into one more block. Example: length 10 with
            // pad 4 gives 13 / 4 = 3, times 4 = 12. Length 12 stays 12, since 15 / 4 = 3, and
            // length 0 stays 0, since 3 / 4 = 0. The sum is formed as int and only then treated as
            // unsigned for the division and multiplication.
            return_value_ = (uint)((((*(int*)ulLength) + (int)ulPad) - 1)) / ulPad * ulPad;
        }
        else
        {
            return_value_ = (uint)(*(int*)ulLength);
        }

        return return_value_;
    }

    /// <summary>
    /// Answers assignability by handing both pointers to IsSameOrDescendantQueryNode. The incoming
    /// object is reinterpreted as an ArrayHeader with no type check here, so the result is entirely
    /// that helper's decision.
    /// </summary>
    internal static bool ObjectHeaderCanAssignFromObject(ArrayHeader* self, CLxObject* lxObject)
    {
        return IsSameOrDescendantQueryNode(self, (ArrayHeader*)lxObject);
    }

    internal static bool ObjectHeaderIsSameOrDerived(ArrayHeader* self, ArrayHeader* pLxClassName)
    {
        bool return_value_;
        // Identity shortcut: equal addresses count as the same object without reading any field,
        // and this includes the case where both pointers are null.
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        // The comparer is consulted only when the addresses differ and both pointers are non-null.
        // A null on one side with a non-null other side therefore yields false and dereferences
        // nothing.
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct headers still count as the same when the query-node attribute comparison
            // succeeds; this is the only way a non-identical pair returns true.
            if ((byte)(((HasSameQueryNodeAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static byte* ObjectHeaderGetData(ArrayHeader* self)
    {
        byte* ptr;
        // The field at offset 24 holds the payload address as a 32-bit value. It is loaded as an
        // int and turned into a byte pointer, so the caller gets the live buffer rather than a
        // copy.
        ptr = (byte*)(*(int*)((nint)(self) + 24));
        return ptr;
    }

    internal static uint ObjectHeaderGetLength(ArrayHeader* self)
    {
        uint* ptr;
        // The length sits at offset 28. The field address is formed from the integer value of self
        // plus 28, and the stored int is then reinterpreted as uint, so a stored -1 reads back as
        // 4294967295.
        ptr = (uint*)((int)self + 28);
        return (uint)(*(int*)ptr);
    }

    internal static bool ObjectHeaderTryGetLength64(ArrayHeader* self, ulong* un64Length)
    {
        // The 64-bit length query is delegated outright: both the bool result and whatever is
        // written into un64Length come from GetQueryNodeLength64.
        return GetQueryNodeLength64(self, un64Length);
    }

    internal static bool ListHeaderCanAssignFromObject(ListHeader* self, CLxObject* lxObject)
    {
        // The list header and the incoming object are both reinterpreted as BufferHolder, so the
        // generic node helper judges assignability for lists.
        return IsSameOrDescendantNode((BufferHolder*)self, (BufferHolder*)lxObject);
    }

    internal static bool ListHeaderIsSameOrDerived(ListHeader* self, ListHeader* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Unlike most comparers in this class, the match is made by CompareNames on the 32-bit
            // name values at offset 24 of both headers, and a zero result means the names are
            // equal.
            if ((byte)(((((int)CompareNames(*(int*)(((nint)self) + 24), *(int*)(((nint)pLxClassName) + 24))) == 0)) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static Shape* ShapeCreate(Shape* self)
    {
        Shape* asIClone_;
        Shape* return_value_;
        // The clone block is 48 bytes, so CopyConstructShape must fill no more than that;
        // AllocateMemory may return null, which is handled below.
        asIClone_ = (Shape*)AllocateMemory(48u);
        // isAllocHandler records whether the try body finished normally. Both branches set it to
        // true, so the finally block frees the block only when CopyConstructShape throws.
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                // The result is whatever CopyConstructShape returns after building a copy of self
                // inside the freshly allocated block.
                return_value_ = CopyConstructShape(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                // A failed allocation produces a null result instead of an exception, and there is
                // no block to free.
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            // isAllocHandler can still be false here only if an exception left the try early. In
            // that case the partly built clone is deleted and the exception continues to the
            // caller, so the block is not leaked.
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool ShapeCanAssignFromObject(Shape* self, CLxObject* lxObject)
    {
        // Shape assignability reuses the generic node check, with both pointers reinterpreted as
        // BufferHolder.
        return IsSameOrDescendantNode((BufferHolder*)self, (BufferHolder*)lxObject);
    }

    internal static bool ShapeIsSameOrDerived(Shape* self, Shape* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            sbyte* pLxLocalName;
            // The other shape's name is read as a 32-bit address at offset 24 and compared with
            // self's name at the same offset.
            pLxLocalName = (sbyte*)(*(int*)(((nint)pLxClassName) + 24));
            // A zero from CompareNames makes two distinct shapes count as the same.
            if ((byte)(((((int)CompareNames(*(int*)(((nint)self) + 24), pLxLocalName)) == 0)) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint ShapeGetLength(Shape* self)
    {
        ulong length;
        // The stored 32-bit length at offset 28 is reinterpreted as unsigned and widened to ulong
        // before the comparison.
        length = (uint)(*(int*)(((nint)self) + 28));
        // Stored lengths of 0 and 1 both report 0, so the subtraction below can never wrap below
        // zero.
        if ((length > 1))
        {
            // Adding ulong.MaxValue wraps modulo 2^64, which is the same as subtracting one. A
            // stored 5 returns 4, and a stored 2 returns 1.
            return (uint)(length + ulong.MaxValue);
        }
        return default;
    }

    internal static bool TextCanAssignFromObject(BufferHolder* self, CLxObject* lxObject)
    {
        // Text objects are already BufferHolder, so the incoming object is reinterpreted as one
        // and checked with the same node helper.
        return IsSameOrDescendantNode(self, (BufferHolder*)lxObject);
    }

    internal static bool TextIsSameOrDerived(BufferHolder* self, BufferHolder* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Equal node attributes make two distinct text holders count as the same.
            if ((byte)(((HasSameNodeAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static sbyte* TextGetData(BufferHolder* self)
    {
        sbyte* ps;
        // Same layout as the object header: the text payload is the 32-bit address at offset 24,
        // returned as a signed-byte pointer into the live buffer.
        ps = (sbyte*)(*(int*)((nint)(self) + 24));
        return ps;
    }

    internal static uint TextGetLength(BufferHolder* self)
    {
        uint* pul32Length;
        // The text length is the 32-bit value at offset 28, returned as unsigned.
        pul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)pul32Length);
    }

    internal static bool TextTryGetLength64(BufferHolder* self, ulong* un64Length)
    {
        // The 64-bit length, and whether one is available, come entirely from GetNodeLength64.
        return GetNodeLength64(self, un64Length);
    }

    internal static bool CurveCanAssignFromObject(Curve* self, CLxObject* lxObject)
    {
        // The incoming object is reinterpreted as a Curve, and the quad-buffer helper decides
        // whether it can be assigned.
        return IsSameOrDescendantQuadBuffer(self, (Curve*)lxObject);
    }

    internal static bool CurveIsSameOrDerived(Curve* self, Curve* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct curves count as the same when their quad-buffer attributes match.
            if ((byte)(((HasSameQuadBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint CurveGetLength(Curve* self)
    {
        uint* ul32Length;
        // Curve length is the 32-bit slot at offset 28, reinterpreted as unsigned.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool CurveTryGetLength64(Curve* self, ulong* un64Length)
    {
        // The 64-bit curve length is produced by GetQuadBufferLength64.
        return GetQuadBufferLength64(self, un64Length);
    }

    internal static bool FrameCanAssignFromObject(GrayBuffer* self, CLxObject* lxObject)
    {
        // Frame assignability is decided by the gray-buffer helper, with the incoming object
        // reinterpreted as a GrayBuffer.
        return IsSameOrDescendantGrayBuffer(self, (GrayBuffer*)lxObject);
    }

    internal static bool FrameIsSameOrDerived(GrayBuffer* self, GrayBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // The gray-buffer attribute comparison is the only route to true for two different
            // frames.
            if ((byte)(((HasSameGrayBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint FrameGetLength(GrayBuffer* self)
    {
        uint* pul32Length;
        // The frame length uses the same offset-28 slot as the other buffer kinds.
        pul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)pul32Length);
    }

    internal static bool FrameTryGetLength64(GrayBuffer* self, ulong* un64Length)
    {
        // The 64-bit frame length comes from GetGrayBufferLength64.
        return GetGrayBufferLength64(self, un64Length);
    }

    internal static bool TileCanAssignFromObject(IntBuffer* self, CLxObject* lxObject)
    {
        // Tile assignability goes through the int-buffer helper after reinterpreting the incoming
        // object as an IntBuffer.
        return IsSameOrDescendantIntBuffer(self, (IntBuffer*)lxObject);
    }

    internal static bool TileIsSameOrDerived(IntBuffer* self, IntBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct tiles match when the int-buffer attributes are equal.
            if ((byte)(((HasSameIntBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint TileGetLength(IntBuffer* self)
    {
        uint* size;
        // The tile size is the stored 32-bit value at offset 28, read as unsigned.
        size = (uint*)((int)self + 28);
        return (uint)(*(int*)size);
    }

    internal static bool TileTryGetLength64(IntBuffer* self, ulong* un64Length)
    {
        // The 64-bit tile length comes from GetIntBufferLength64.
        return GetIntBufferLength64(self, un64Length);
    }

    internal static bool LayerCanAssignFromObject(FlagRecord* self, CLxObject* lxObject)
    {
        // Layer assignability is reported by TryCopyFlagRecord, with the incoming object
        // reinterpreted as a FlagRecord; the result is whatever that call returns.
        return TryCopyFlagRecord(self, (FlagRecord*)lxObject);
    }

    internal static bool LayerIsSameOrDerived(FlagRecord* self, FlagRecord* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Two different layers count as the same when IsFlagRecordEqual reports equal records.
            if ((byte)(((IsFlagRecordEqual(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static Bitmap* BitmapCreate(Bitmap* self)
    {
        Bitmap* asIClone_;
        Bitmap* return_value_;
        // The clone block is 56 bytes, eight more than the Shape and Stroke clones, and it covers
        // the extra byte at offset 48 that BitmapCopyFrom and BitmapIsSameOrDerived use.
        // Allocation failure, success and exceptions are handled as in ShapeCreate.
        asIClone_ = (Bitmap*)AllocateMemory(56u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructBitmap(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool BitmapCopyFrom(Bitmap* self, CLxObject* lxObject)
    {
        bool return_value_;
        return_value_ = false;
        // The header-level helper runs first on both objects viewed as BitmapHeader. Only when it
        // returns true is the byte at offset 48 copied, so on a false result this method writes
        // nothing to self.
        if ((byte)(((IsSameOrDescendantEventBuffer((BitmapHeader*)self, (BitmapHeader*)lxObject))) ? 1 : 0) != 0)
        {
            // The result is set before the byte copy; if lxObject is unreadable at offset 48, the
            // copy faults after the decision has already been made.
            return_value_ = true;
            *(byte*)(((nint)self) + 48) = (byte)(*(byte*)(((nint)lxObject) + 48));
        }

        return return_value_;
    }

    internal static bool BitmapIsSameOrDerived(Bitmap* self, Bitmap* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // The event-buffer attributes must match first, and then the extra byte at offset 48
            // as well.
            if ((byte)(((HasSameEventBufferAttributes((BitmapHeader*)self, (BitmapHeader*)pLxClassName))) ? 1 : 0) != 0)
            {
                // Equal attributes with different bytes at offset 48 still give false, so this is
                // stricter than BitmapHeaderIsSameOrDerived.
                if ((*(byte*)(((nint)self) + 48) == *(byte*)(((nint)pLxClassName) + 48)))
                {
                    return_value_ = true;
                }
            }
        }

        return return_value_;
    }

    internal static bool BitmapHeaderCanAssignFromObject(BitmapHeader* self, CLxObject* lxObject)
    {
        // Bitmap headers are checked with the same event-buffer helper that BitmapCopyFrom relies
        // on.
        return IsSameOrDescendantEventBuffer(self, (BitmapHeader*)lxObject);
    }

    internal static bool BitmapHeaderIsSameOrDerived(BitmapHeader* self, BitmapHeader* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // For the header, equal event-buffer attributes alone are enough; the byte at offset
            // 48 is not consulted.
            if ((byte)(((HasSameEventBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint BitmapHeaderGetLength(BitmapHeader* self)
    {
        uint* ul32Length;
        // The bitmap header length is the 32-bit value at offset 28.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool BitmapHeaderTryGetLength64(BitmapHeader* self, ulong* un64Length)
    {
        // The 64-bit length comes from GetEventBufferLength64.
        return GetEventBufferLength64(self, un64Length);
    }

    internal static bool BrushCanAssignFromObject(RectBuffer* self, CLxObject* lxObject)
    {
        // Brush assignability is decided by the rect-buffer helper, with the incoming object
        // reinterpreted as a RectBuffer.
        return IsSameOrDescendantRectBuffer(self, (RectBuffer*)lxObject);
    }

    internal static bool BrushIsSameOrDerived(RectBuffer* self, RectBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct brushes match when the rect-buffer attributes are equal.
            if ((byte)(((HasSameRectBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint BrushGetLength(RectBuffer* self)
    {
        uint* ul32Length;
        // The brush length is read from offset 28 as unsigned.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool BrushTryGetLength64(RectBuffer* self, ulong* un64Length)
    {
        // The 64-bit brush length comes from GetRectBufferLength64.
        return GetRectBufferLength64(self, un64Length);
    }

    internal static bool CursorCanAssignFromObject(Cursor* self, CLxObject* lxObject)
    {
        // Cursor assignability is whatever TryCopyQueryFlagRecord returns for the two cursors.
        return TryCopyQueryFlagRecord(self, (Cursor*)lxObject);
    }

    internal static bool CursorIsSameOrDerived(Cursor* self, Cursor* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // IsQueryFlagRecordEqual decides whether two different cursors count as the same.
            if ((byte)(((IsQueryFlagRecordEqual(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static Outline* OutlineCreate(Outline* self)
    {
        Outline* asIClone_;
        Outline* return_value_;
        // The outline clone also takes 56 bytes, which covers the extra byte at offset 48 handled
        // by OutlineCopyFrom. Its failure and exception behaviour matches the other Create
        // helpers.
        asIClone_ = (Outline*)AllocateMemory(56u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructOutline(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool OutlineCopyFrom(Outline* self, CLxObject* lxObject)
    {
        bool return_value_;
        return_value_ = false;
        // QueryArrayMatches on the two objects, viewed as ImageQueryBuffer, gates the copy. The
        // byte at offset 48 moves only when that check returns true.
        if ((byte)(((QueryArrayMatches((ImageQueryBuffer*)self, (ImageQueryBuffer*)lxObject))) ? 1 : 0) != 0)
        {
            return_value_ = true;
            *(byte*)(((nint)self) + 48) = (byte)(*(byte*)(((nint)lxObject) + 48));
        }

        return return_value_;
    }

    internal static bool OutlineIsSameOrDerived(Outline* self, Outline* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // The outline must pass QueryItemIdentical and then also match the byte at offset 48.
            if ((byte)(((QueryItemIdentical((ImageQueryBuffer*)self, (ImageQueryBuffer*)pLxClassName))) ? 1 : 0) != 0)
            {
                // This byte comparison separates two outlines that are identical at the
                // query-buffer level.
                if ((*(byte*)(((nint)self) + 48) == *(byte*)(((nint)pLxClassName) + 48)))
                {
                    return_value_ = true;
                }
            }
        }

        return return_value_;
    }

    internal static bool OutlineHeaderCanAssignFromObject(ImageQueryBuffer* self, CLxObject* lxObject)
    {
        // The outline header uses the same QueryArrayMatches check that gates OutlineCopyFrom.
        return QueryArrayMatches(self, (ImageQueryBuffer*)lxObject);
    }

    internal static bool OutlineHeaderIsSameOrDerived(ImageQueryBuffer* self, ImageQueryBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // For headers, QueryItemIdentical alone decides; there is no extra byte to compare.
            if ((byte)(((QueryItemIdentical(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint OutlineHeaderGetLength(ImageQueryBuffer* self)
    {
        uint* ul32Length;
        // The outline header length is read from the slot at offset 28.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool OutlineHeaderTryGetLength64(ImageQueryBuffer* self, ulong* un64Length)
    {
        // The 64-bit length comes from GetQueryArrayLength64.
        return GetQueryArrayLength64(self, un64Length);
    }

    internal static bool GradientCanAssignFromObject(PointBuffer* self, CLxObject* lxObject)
    {
        // Gradient assignability is decided by the point-buffer helper.
        return IsSameOrDescendantPointBuffer(self, (PointBuffer*)lxObject);
    }

    internal static bool GradientIsSameOrDerived(PointBuffer* self, PointBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct gradients match when HasSamePointBufferAttributes reports equal attributes.
            if ((byte)(((HasSamePointBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint GradientGetLength(PointBuffer* self)
    {
        uint* pul32Length;
        // The gradient length is the 32-bit value at offset 28.
        pul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)pul32Length);
    }

    internal static bool GradientTryGetLength64(PointBuffer* self, ulong* un64Length)
    {
        // The 64-bit gradient length comes from GetPointBufferLength64.
        return GetPointBufferLength64(self, un64Length);
    }

    internal static bool PaletteCanAssignFromObject(SubImageBuffer* self, CLxObject* lxObject)
    {
        // Palette assignability goes through the sub-image buffer helper.
        return IsSameOrDescendantSubImageBuffer(self, (SubImageBuffer*)lxObject);
    }

    internal static bool PaletteIsSameOrDerived(SubImageBuffer* self, SubImageBuffer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Distinct palettes match when their sub-image buffer attributes are equal.
            if ((byte)(((HasSameSubImageBufferAttributes(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint PaletteGetLength(SubImageBuffer* self)
    {
        uint* ul32Length;
        // The palette length is read from offset 28 as unsigned.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool PaletteTryGetLength64(SubImageBuffer* self, ulong* un64Length)
    {
        // The 64-bit palette length comes from GetSubImageBufferLength64.
        return GetSubImageBufferLength64(self, un64Length);
    }

    internal static HandleRef* StrokeCreate(HandleRef* self)
    {
        HandleRef* asIClone_;
        HandleRef* return_value_;
        // The stroke clone takes 48 bytes, like the shape clone, and goes through
        // CopyConstructStroke with the same free-only-on-exception rule.
        asIClone_ = (HandleRef*)AllocateMemory(48u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructStroke(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool StrokeCanAssignFromObject(HandleRef* self, CLxObject* lxObject)
    {
        // Stroke assignability is the result of AssignQueryRecord on both pointers, with the
        // incoming object reinterpreted as a HandleRef.
        return AssignQueryRecord(self, (HandleRef*)lxObject);
    }

    internal static bool StrokeIsSameOrDerived(HandleRef* self, HandleRef* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // QueryRecordMatches decides equality for two different strokes.
            if ((byte)(((QueryRecordMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static bool PathCopyFlagsFrom(BitmapContainer* self, CLxObject* lxObject)
    {
        *(byte*)(((nint)self) + 72) = (byte)(*(byte*)(((nint)lxObject) + 72));
        // The byte at offset 72 has already been copied before AssignBitmapBase runs, and it is
        // copied regardless of the result, so self takes that byte even when this method returns
        // false. lxObject must be readable at offset 72, because it is dereferenced before any
        // check.
        return AssignBitmapBase((BitmapBase*)self, (BitmapBase*)lxObject);
    }

    internal static bool PathIsSameOrDerived(BitmapContainer* self, BitmapContainer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // BitmapContainerMatches decides whether two distinct paths count as the same.
            if ((byte)(((BitmapContainerMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static bool PathTryGetLength32(BitmapContainer* self, uint* ulLength)
    {
        // The container is reinterpreted as a BitmapItem, so its 32-bit length query shares
        // PathHeaderTryGetLength32 and its result.
        return PathHeaderTryGetLength32((BitmapItem*)self, ulLength);
    }

    internal static bool PathHeaderCopyFlagsFrom(BitmapItem* self, CLxObject* lxObject)
    {
        *(byte*)(((nint)self) + 72) = (byte)(*(byte*)(((nint)lxObject) + 72));
        // Same order as PathCopyFlagsFrom: the byte at offset 72 is taken unconditionally, and the
        // base bitmap assignment alone decides the returned value.
        return AssignBitmapBase((BitmapBase*)self, (BitmapBase*)lxObject);
    }

    internal static bool PathHeaderIsSameOrDerived(BitmapItem* self, BitmapItem* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // BitmapItemMatches decides equality for two different path headers.
            if ((byte)(((BitmapItemMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static BitmapBase* RegionCreate(BitmapBase* self)
    {
        BitmapBase* asIClone_;
        BitmapBase* return_value_;
        // The region clone takes 72 bytes, which includes the tagSIZE stored at offset 48 that
        // RegionGetSize points into. Its null and exception handling follows the other Create
        // helpers.
        asIClone_ = (BitmapBase*)AllocateMemory(72u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructRegion(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool RegionCanAssignFromObject(BitmapBase* self, CLxObject* lxObject)
    {
        // Region assignability is the result of AssignBitmapBase, the same routine the path
        // helpers finish with.
        return AssignBitmapBase(self, (BitmapBase*)lxObject);
    }

    internal static bool RegionIsSameOrDerived(BitmapBase* self, BitmapBase* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // BitmapBaseMatches decides whether two distinct regions count as the same.
            if ((byte)(((BitmapBaseMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static bool MaskCanAssignFromObject(BitmapArray* self, CLxObject* lxObject)
    {
        // Mask assignability is decided by BitmapArrayMatches.
        return BitmapArrayMatches(self, (BitmapArray*)lxObject);
    }

    internal static bool MaskIsSameOrDerived(BitmapArray* self, BitmapArray* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // BitmapArrayIdentical decides equality for two different masks.
            if ((byte)(((BitmapArrayIdentical(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint MaskGetLength(BitmapArray* self)
    {
        uint* ul32Length;
        // The mask length is read from the slot at offset 28.
        ul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)ul32Length);
    }

    internal static bool MaskTryGetLength64(BitmapArray* self, ulong* un64Length)
    {
        // The 64-bit mask length comes from GetBitmapArrayLength64.
        return GetBitmapArrayLength64(self, un64Length);
    }

    internal static bool MatrixCanAssignFromObject(LogicalBitmapContainer* self, CLxObject* lxObject)
    {
        // Matrix assignability is the result of AssignLogicalBitmapContainer.
        return AssignLogicalBitmapContainer(self, (LogicalBitmapContainer*)lxObject);
    }

    internal static bool MatrixIsSameOrDerived(LogicalBitmapContainer* self, LogicalBitmapContainer* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // LogicalBitmapContainerMatches decides equality for two different matrices.
            if ((byte)(((LogicalBitmapContainerMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static LogicalBitmapItem* SurfaceCreate(LogicalBitmapItem* self)
    {
        LogicalBitmapItem* asIClone_;
        LogicalBitmapItem* return_value_;
        // The surface clone takes 56 bytes, with room for the byte at offset 48 handled by
        // SurfaceCopyFrom.
        asIClone_ = (LogicalBitmapItem*)AllocateMemory(56u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructSurface(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool SurfaceCopyFrom(LogicalBitmapItem* self, CLxObject* lxObject)
    {
        bool return_value_;
        return_value_ = false;
        // The logical-array match, with both objects viewed as BitmapLogicalArray, gates the copy
        // of the byte at offset 48, so a false result leaves that byte unchanged.
        if ((byte)(((LogicalBitmapArrayMatches((BitmapLogicalArray*)self, (BitmapLogicalArray*)lxObject))) ? 1 : 0) != 0)
        {
            return_value_ = true;
            *(byte*)(((nint)self) + 48) = (byte)(*(byte*)(((nint)lxObject) + 48));
        }

        return return_value_;
    }

    internal static bool SurfaceIsSameOrDerived(LogicalBitmapItem* self, LogicalBitmapItem* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // The surfaces must be identical at the logical-array level and also agree on the byte
            // at offset 48.
            if ((byte)(((LogicalBitmapArrayIdentical((BitmapLogicalArray*)self, (BitmapLogicalArray*)pLxClassName))) ? 1 : 0) != 0)
            {
                if ((*(byte*)(((nint)self) + 48) == *(byte*)(((nint)pLxClassName) + 48)))
                {
                    return_value_ = true;
                }
            }
        }

        return return_value_;
    }

    internal static bool SurfaceHeaderCanAssignFromObject(BitmapLogicalArray* self, CLxObject* lxObject)
    {
        // The surface header shares the LogicalBitmapArrayMatches check that gates
        // SurfaceCopyFrom.
        return LogicalBitmapArrayMatches(self, (BitmapLogicalArray*)lxObject);
    }

    internal static bool SurfaceHeaderIsSameOrDerived(BitmapLogicalArray* self, BitmapLogicalArray* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // For headers, LogicalBitmapArrayIdentical alone decides equality.
            if ((byte)(((LogicalBitmapArrayIdentical(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint SurfaceHeaderGetLength(BitmapLogicalArray* self)
    {
        uint* ulLength;
        // The surface header length is the 32-bit value at offset 28.
        ulLength = (uint*)((int)self + 28);
        return (uint)(*(int*)ulLength);
    }

    internal static bool SurfaceHeaderTryGetLength64(BitmapLogicalArray* self, ulong* un64Length)
    {
        // The 64-bit length comes from GetLogicalBitmapArrayLength64.
        return GetLogicalBitmapArrayLength64(self, un64Length);
    }

    internal static bool FilterCanAssignFromObject(Filter* self, CLxObject* lxObject)
    {
        // Filter assignability is the result of AssignImageFrameContainer.
        return AssignImageFrameContainer(self, (Filter*)lxObject);
    }

    internal static bool FilterIsSameOrDerived(Filter* self, Filter* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // ImageFrameContainerMatches decides equality for two different filters.
            if ((byte)(((ImageFrameContainerMatches(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static Canvas* CanvasCreate(Canvas* self)
    {
        Canvas* asIClone_;
        Canvas* return_value_;
        // The canvas clone takes 56 bytes, with room for the byte at offset 48 that the canvas
        // copy and compare helpers use.
        asIClone_ = (Canvas*)AllocateMemory(56u);
        bool isAllocHandler = false;
        try
        {
            if ((byte)(((asIClone_ != null)) ? 1 : 0) != 0)
            {
                return_value_ = CopyConstructCanvas(asIClone_, self);
                isAllocHandler = true;
            }
            else
            {
                return_value_ = default;
                isAllocHandler = true;
            }
        }
        finally
        {
            if ((!isAllocHandler))
            {
                delete(asIClone_);
            }
        }

        return return_value_;
    }

    internal static bool CanvasCopyFrom(Canvas* self, CLxObject* lxObject)
    {
        bool return_value_;
        return_value_ = false;
        // ImageFrameArrayMatches gates the copy, and the byte at offset 48 is taken only when it
        // returns true.
        if ((byte)(((ImageFrameArrayMatches((ImageFrameArray*)self, (ImageFrameArray*)lxObject))) ? 1 : 0) != 0)
        {
            return_value_ = true;
            *(byte*)(((nint)self) + 48) = (byte)(*(byte*)(((nint)lxObject) + 48));
        }

        return return_value_;
    }

    internal static bool CanvasIsSameOrDerived(Canvas* self, Canvas* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // Identity at the image-frame-array level plus an equal byte at offset 48 is required
            // for two canvases to match.
            if ((byte)(((ImageFrameArrayIdentical((ImageFrameArray*)self, (ImageFrameArray*)pLxClassName))) ? 1 : 0) != 0)
            {
                if ((*(byte*)(((nint)self) + 48) == *(byte*)(((nint)pLxClassName) + 48)))
                {
                    return_value_ = true;
                }
            }
        }

        return return_value_;
    }

    internal static bool CanvasHeaderCanAssignFromObject(ImageFrameArray* self, CLxObject* lxObject)
    {
        // The canvas header uses the same ImageFrameArrayMatches check as CanvasCopyFrom.
        return ImageFrameArrayMatches(self, (ImageFrameArray*)lxObject);
    }

    internal static bool CanvasHeaderIsSameOrDerived(ImageFrameArray* self, ImageFrameArray* pLxClassName)
    {
        bool return_value_;
        return_value_ = (byte)((((nint)self == (nint)pLxClassName)) ? 1 : 0) != 0;
        if (((!(return_value_) && ((self != null) && ((pLxClassName != null))))))
        {
            // For headers, ImageFrameArrayIdentical alone decides equality.
            if ((byte)(((ImageFrameArrayIdentical(self, pLxClassName))) ? 1 : 0) != 0)
            {
                return_value_ = true;
            }
        }

        return return_value_;
    }

    internal static uint CanvasHeaderGetLength(ImageFrameArray* self)
    {
        uint* pul32Length;
        // The canvas header length is read from offset 28.
        pul32Length = (uint*)((int)self + 28);
        return (uint)(*(int*)pul32Length);
    }

    internal static bool CanvasHeaderTryGetLength64(ImageFrameArray* self, ulong* un64Length)
    {
        // The 64-bit length comes from GetImageFrameArrayLength64.
        return GetImageFrameArrayLength64(self, un64Length);
    }

    internal static CLxObject* HandleGetOwner(Handle* self)
    {
        CLxObject* poObject;
        // Owner wrappers keep the owner's address as a 32-bit value at offset 4. The stored value
        // is loaded and returned as a pointer, not the address of the field itself.
        poObject = (CLxObject*)((int)self + 4);
        return (CLxObject*)(*(int*)poObject);
    }

    internal static CLxPixelFormat* BindingGetOwner(Binding* self)
    {
        CLxPixelFormat* poFormat;
        // This is the same offset-4 owner read, typed as a pixel format.
        poFormat = (CLxPixelFormat*)((int)self + 4);
        return (CLxPixelFormat*)(*(int*)poFormat);
    }

    internal static uint* ObjectHeaderGetLengthPointer(ArrayHeader* self)
    {
        uint* pul32Length;
        // Returns the address of the length field rather than its value, so a caller can update
        // the stored length in place; ObjectHeaderGetLength reads the same slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static CLxBi* ProfileGetOwner(BiHolder* self)
    {
        CLxBi* poBI;
        // The owner address is read from offset 4 and typed as CLxBi.
        poBI = (CLxBi*)((int)self + 4);
        return (CLxBi*)(*(int*)poBI);
    }

    internal static CLxScale* TicketGetOwner(MeshHandle* self)
    {
        CLxScale* poScale;
        // The offset-4 owner is typed as CLxScale.
        poScale = (CLxScale*)((int)self + 4);
        return (CLxScale*)(*(int*)poScale);
    }

    internal static CLxPixelFormatOptions* QueueGetOwner(ActionHandle* self)
    {
        CLxPixelFormatOptions* poPFO;
        // The offset-4 owner is typed as pixel-format options.
        poPFO = (CLxPixelFormatOptions*)((int)self + 4);
        return (CLxPixelFormatOptions*)(*(int*)poPFO);
    }

    internal static CLxThumbnailOptions* SlotGetOwner(PointHandle* self)
    {
        CLxThumbnailOptions* poTNO;
        // The offset-4 owner is typed as thumbnail options.
        poTNO = (CLxThumbnailOptions*)((int)self + 4);
        return (CLxThumbnailOptions*)(*(int*)poTNO);
    }

    internal static CLxConvertOptions* CacheGetOwner(Cache* self)
    {
        CLxConvertOptions* poCO;
        // The offset-4 owner is typed as convert options.
        poCO = (CLxConvertOptions*)((int)self + 4);
        return (CLxConvertOptions*)(*(int*)poCO);
    }

    internal static CLxResource* PoolGetOwner(ImageHandle* self)
    {
        CLxResource* poResource;
        // The offset-4 owner is typed as a resource.
        poResource = (CLxResource*)((int)self + 4);
        return (CLxResource*)(*(int*)poResource);
    }

    internal static sbyte* TextGetBuffer(BufferHolder* self)
    {
        sbyte* ps;
        // Reads the same offset-24 address as TextGetData, so both return the same pointer for the
        // same holder.
        ps = (sbyte*)(*(int*)((nint)(self) + 24));
        return ps;
    }

    internal static uint* TextGetLengthPointer(BufferHolder* self)
    {
        uint* pul32Length;
        // This is the writable counterpart of TextGetLength and points at the same offset-28 slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static CLxStream* SinkGetOwner(FontHandle* self)
    {
        CLxStream* poStream;
        // The offset-4 owner is typed as a stream.
        poStream = (CLxStream*)((int)self + 4);
        return (CLxStream*)(*(int*)poStream);
    }

    internal static uint* CurveGetLengthPointer(Curve* self)
    {
        uint* ul32Length;
        // Returns the address of the curve length slot, so writes through the result change what
        // CurveGetLength reports.
        ul32Length = (uint*)((int)self + 28);
        return ul32Length;
    }

    internal static uint* FrameGetLengthPointer(GrayBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the frame length slot read by FrameGetLength.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static IntBuffer* TileSelf(IntBuffer* self)
    {
        // Identity accessor that returns the pointer it was given, unchanged.
        return self;
    }

    internal static uint* TileGetLengthPointer(IntBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the tile size slot that TileGetLength reads.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static uint* BitmapHeaderGetLengthPointer(BitmapHeader* self)
    {
        uint* pul32Length;
        // Returns the address of the bitmap header length slot at offset 28.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static CLxEventCopy* EventBoxGetOwner(EventBox* self)
    {
        CLxEventCopy* poEventCopy;
        // The offset-4 owner is typed as an event copy.
        poEventCopy = (CLxEventCopy*)((int)self + 4);
        return (CLxEventCopy*)(*(int*)poEventCopy);
    }

    internal static uint* BrushGetLengthPointer(RectBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the brush length slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static uint* OutlineHeaderGetLengthPointer(ImageQueryBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the outline header length slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static uint* GradientGetLengthPointer(PointBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the gradient length slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static uint* PaletteGetLengthPointer(SubImageBuffer* self)
    {
        uint* pul32Length;
        // Returns the address of the palette length slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static CLxDib* RectGetOwner(DibHandle* self)
    {
        CLxDib* poDib;
        // The offset-4 owner is typed as a DIB.
        poDib = (CLxDib*)((int)self + 4);
        return (CLxDib*)(*(int*)poDib);
    }

    internal static CLxStreamRaster* RopeGetOwner(Rope* self)
    {
        CLxStreamRaster* poStreamRaster;
        // The offset-4 owner is typed as a stream raster.
        poStreamRaster = (CLxStreamRaster*)((int)self + 4);
        return (CLxStreamRaster*)(*(int*)poStreamRaster);
    }

    internal static CLxImageInfo* SpriteGetOwner(ImageInfoHolder* self)
    {
        CLxImageInfo* poImageInfo;
        // The offset-4 owner is typed as image info.
        poImageInfo = (CLxImageInfo*)((int)self + 4);
        return (CLxImageInfo*)(*(int*)poImageInfo);
    }

    internal static tagSIZE* RegionGetSize(BitmapBase* self)
    {
        tagSIZE* psize;
        // Unlike the owner readers, this returns the address of a tagSIZE stored inline at offset
        // 48, not a loaded pointer. Writes through the result change the region's own size, which
        // lies inside the 72-byte block that RegionCreate allocates.
        psize = (tagSIZE*)((int)self + 48);
        return psize;
    }

    internal static uint* MaskGetLengthPointer(BitmapArray* self)
    {
        uint* ul32Length;
        // Returns the address of the mask length slot read by MaskGetLength.
        ul32Length = (uint*)((int)self + 28);
        return ul32Length;
    }

    internal static uint* SurfaceHeaderGetLengthPointer(BitmapLogicalArray* self)
    {
        uint* pulLength;
        // Returns the address of the surface header length slot.
        pulLength = (uint*)((int)self + 28);
        return pulLength;
    }

    internal static uint* CanvasHeaderGetLengthPointer(ImageFrameArray* self)
    {
        uint* pul32Length;
        // Returns the address of the canvas header length slot.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static ArrayHeader* ObjectHeaderSelf(ArrayHeader* self)
    {
        // Identity accessor for the object header.
        return self;
    }

    internal static uint* ObjectHeaderGetLengthRef(ArrayHeader* self)
    {
        uint* pul32Length;
        // Returns the same offset-28 address as ObjectHeaderGetLengthPointer.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static sbyte GetDefaultSbyte()
    {
        // Always returns zero.
        return 0;
    }

    internal static BufferHolder* TextSelf(BufferHolder* self)
    {
        // Identity accessor for text holders.
        return self;
    }

    internal static uint* TextGetLengthRef(BufferHolder* self)
    {
        uint* pul32Length;
        // Returns the same address as TextGetLengthPointer.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static Curve* CurveSelf(Curve* self)
    {
        // Identity accessor for curves.
        return self;
    }

    internal static uint* CurveGetLengthRef(Curve* self)
    {
        uint* ul32Length;
        // Returns the same address as CurveGetLengthPointer.
        ul32Length = (uint*)((int)self + 28);
        return ul32Length;
    }

    internal static GrayBuffer* FrameSelf(GrayBuffer* self)
    {
        // Identity accessor for frames.
        return self;
    }

    internal static uint* FrameGetLengthRef(GrayBuffer* self)
    {
        uint* pul32Length;
        // Returns the same address as FrameGetLengthPointer.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static int* TileGetData(IntBuffer* self)
    {
        int* pi;
        // The tile payload is the 32-bit address at offset 24, typed here as a pointer to int
        // elements rather than bytes.
        pi = (int*)(*(int*)((nint)(self) + 24));
        return pi;
    }

    internal static uint* TileGetLengthRef(IntBuffer* self)
    {
        uint* size;
        // Returns the same address as TileGetLengthPointer.
        size = (uint*)((int)self + 28);
        return size;
    }

    internal static BitmapHeader* BitmapHeaderSelf(BitmapHeader* self)
    {
        // Identity accessor for bitmap headers.
        return self;
    }

    internal static uint* BitmapHeaderGetLengthRef(BitmapHeader* self)
    {
        uint* ul32Length;
        // Returns the same address as BitmapHeaderGetLengthPointer.
        ul32Length = (uint*)((int)self + 28);
        return ul32Length;
    }

    internal static RectBuffer* BrushSelf(RectBuffer* self)
    {
        // Identity accessor for brushes.
        return self;
    }

    internal static uint* BrushGetLengthRef(RectBuffer* self)
    {
        uint* pul32Length;
        // Returns the same address as BrushGetLengthPointer.
        pul32Length = (uint*)((int)self + 28);
        return pul32Length;
    }

    internal static ImageQueryBuffer* OutlineHeaderSelf(ImageQueryBuffer* self)
    {
        // Identity accessor for outline headers.
        return self;
    }
}
