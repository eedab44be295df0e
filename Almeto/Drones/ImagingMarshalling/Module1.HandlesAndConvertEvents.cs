internal unsafe partial class Module1 
{
	/// <summary>
	/// Checks that both pairs carry the same non-zero leading 32-bit word, and calls
	/// _invalid_parameter_noinfo when either pointer's word is zero or the two differ. Execution
	/// then continues to the comparison of the 32-bit int at byte offset 4, which makes up the rest
	/// of each pair. The result is true only when those second fields differ. For example, pairs
	/// (7, 10) and (7, 11) return true, and (7, 10) and (7, 10) return false.
	/// </summary>
	internal static bool CheckedPairEquals(HandlePair* b, HandlePair* _Right)
	{
		// The leading word is read through the raw pointer, so the layout assumed is a uint at
		// offset 0 followed by an int at offset 4.
		uint _States = *(uint*)b;
		if (_States == 0u || _States != *(uint*)_Right)
			Module1._invalid_parameter_noinfo();
		return *(int*)((byte*)b + 4) != *(int*)((byte*)_Right + 4);
	}
	/// <summary>
	/// The channel buffer pointer is stored at byte offset 4 of the holder, the same offset every
	/// handle type in this partial uses for its object slot. The raw pointer is returned without
	/// any null check.
	/// </summary>
	internal static RectBuffer* GetChannelPointer(BbHolder* b)
	{
		return *(RectBuffer**)((byte*)b + 4);
	}
	/// <summary>
	/// Runs the same leading-word validation as CheckedPairEquals and then returns true when the
	/// ints at offset 4 are equal. Both methods reject mismatched pairs in the same way and differ
	/// only in the final comparison.
	/// </summary>
	internal static bool PairEqualsUnchecked(HandlePair* b, HandlePair* _Right)
	{
		uint _States = *(uint*)b;
		if (_States == 0u || _States != *(uint*)_Right)
			Module1._invalid_parameter_noinfo();
		return *(int*)((byte*)b + 4) == *(int*)((byte*)_Right + 4);
	}
	/// <summary>
	/// Stores a new buffer pointer in the holder's slot at offset 4, following the copy method the
	/// caller chooses. Every Assign*ByMethod below repeats this shape for another handle type and
	/// differs only in the helpers called for the shared-owner and never-free cases.
	/// </summary>
	internal static bool AssignChannelByMethod(BbHolder* b, RectBuffer** tData, BbHolder.tagELxCopyMethod* eLxCopyMethod)
	{
		RectBuffer** slot = (RectBuffer**)((byte*)b + 4);
		// A null source takes the early branch and always returns true. In that branch the slot is
		// not cleared: it only gets whatever GetObjectParent returns for the current object.
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			// The slot is only passed to GetObjectParent when it is non-null, so an empty slot
			// stays null.
			if (*slot != null)
				*slot = (RectBuffer*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			// The enum is read through a pointer, so the caller's value decides the branch each
			// time the method is called.
			switch (*eLxCopyMethod)
			{
			case BbHolder.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (RectBuffer*)Module1.GetObjectParent((CLxObject*)*slot);
				// The slot is sampled after GetObjectParent and before the overwrite. The result
				// is therefore true exactly when GetObjectParent left nothing in the slot, or the
				// slot was already empty.
				RectBuffer* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			// Ownership sharing is handed to gzq with the same holder and source pointers. Its
			// result is returned unchanged.
			case BbHolder.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.gzq(b, tData);
				break;
			// The never-free case is handed to gke, whose result is returned unchanged.
			case BbHolder.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.gke(b, tData);
				break;
			// An enum value outside the three handled cases leaves the slot untouched and reports
			// false.
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Returns the address of the record at the given index in a tagRECT array. The array's base
	/// pointer is read from byte offset 24 of the buffer.
	/// </summary>
	internal static tagRECT* ComputeRecordAddress(RectBuffer* b, ulong* un64Offset)
	{
		byte* records = *(byte**)((byte*)b + 24);
		// Each tagRECT is four 32-bit ints, so the index is scaled by 16 bytes. For example, index
		// 3 gives base + 48. The product is converted to int before it is added to the byte
		// pointer.
		return (tagRECT*)(records + (int)(*un64Offset * 16UL));
	}
	/// <summary>
	/// Same as the overwrite branch of AssignChannelByMethod, but with no copy-method choice and no
	/// null test on the source. A null tData is stored as is, which empties the slot.
	/// </summary>
	internal static bool ReplaceChannelHandle(BbHolder* b, RectBuffer** tData)
	{
		RectBuffer** slot = (RectBuffer**)((byte*)b + 4);
		if (*slot != null)
			*slot = (RectBuffer*)Module1.GetObjectParent((CLxObject*)*slot);
		// True when the slot is empty after GetObjectParent, that is, when nothing was left in
		// place before the new pointer replaces it.
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Copies one static field into another. Any code that reads egk afterwards sees egm's current
	/// value.
	/// </summary>
	internal static void ResetEgkToDefault()
	{
		egk = egm;
	}
	/// <summary>
	/// The CLxEvent part of the event begins 8 bytes into the structure. The returned pointer
	/// aliases the event's own memory and stays valid only as long as the event does.
	/// </summary>
	internal static CLxEvent* GetNoiseEventPayload(Almeto.Drones.ImagingMarshalling.ImageBackgroundNoiseEvent* b)
	{
		return (CLxEvent*)((byte*)b + 8);
	}
	/// <summary>
	/// The body is empty, so calling it changes nothing in the event's memory.
	/// </summary>
	internal static void DisposeBackgroundNoiseEvent(Almeto.Drones.ImagingMarshalling.ImageBackgroundNoiseEvent* b)
	{
	}
	internal static void ResetEhcToDefault()
	{
		ehc = ehq;
	}
	/// <summary>
	/// Tests the pointer slot at offset 4 for null without calling GetObjectParent or any other
	/// helper on it.
	/// </summary>
	internal static bool DibHandleIsSet(DibHandle* b)
	{
		return *(CLxDib**)((byte*)b + 4) != null;
	}
	/// <summary>
	/// Reads the same offset-4 slot as DibHandleIsSet and GetDibData. All three see the value last
	/// written by the Assign or Replace methods.
	/// </summary>
	internal static CLxDib* GetDibPointer(DibHandle* b)
	{
		return *(CLxDib**)((byte*)b + 4);
	}
	/// <summary>
	/// A null test on the frame slot at offset 4, matching DibHandleIsSet for frame handles.
	/// </summary>
	internal static bool ImageFrameHandleIsSet(ImageFrameHandle* b)
	{
		return *(CLxImageFrame**)((byte*)b + 4) != null;
	}
	internal static CLxImageFrame* GetImageFramePointer(ImageFrameHandle* b)
	{
		return *(CLxImageFrame**)((byte*)b + 4);
	}
	internal static CLxDib* GetDibData(DibHandle* b)
	{
		return *(CLxDib**)((byte*)b + 4);
	}
	/// <summary>
	/// GetImageFramePointer, GetImageFrameData and GetImageFrameRaw all return the same offset-4
	/// slot, unchanged.
	/// </summary>
	internal static CLxImageFrame* GetImageFrameData(ImageFrameHandle* b)
	{
		return *(CLxImageFrame**)((byte*)b + 4);
	}
	internal static CLxImageFrame* GetImageFrameRaw(ImageFrameHandle* b)
	{
		return *(CLxImageFrame**)((byte*)b + 4);
	}
	/// <summary>
	/// Passes a non-null frame slot through GetObjectParent and stores the result back. The same
	/// handle pointer is returned so the call can be chained.
	/// </summary>
	internal static ImageFrameHandle* ReleaseImageFrameHandle(ImageFrameHandle* b)
	{
		CLxImageFrame** slot = (CLxImageFrame**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*slot);
		return b;
	}
	/// <summary>
	/// Same flow as AssignChannelByMethod for a scale slot. The shared-owner case goes to hao and
	/// the never-free case to ghe.
	/// </summary>
	internal static bool AssignScaleByMethod(MeshHandle* b, CLxScale** tData, MeshHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxScale** slot = (CLxScale**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxScale*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case MeshHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxScale*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxScale* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case MeshHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hao(b, tData);
				break;
			case MeshHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghe(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Same flow for a stream slot, with haq and ghz as the delegated cases.
	/// </summary>
	internal static bool AssignStreamByMethod(FontHandle* b, CLxStream** tData, FontHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxStream** slot = (CLxStream**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxStream*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case FontHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxStream*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxStream* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case FontHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.haq(b, tData);
				break;
			case FontHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghz(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Same flow for a DIB slot. The shared-owner case goes to has and the never-free case to
	/// SyncDibSlot.
	/// </summary>
	internal static bool AssignDibByMethod(DibHandle* b, CLxDib** tData, DibHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxDib** slot = (CLxDib**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxDib*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case DibHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxDib*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxDib* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case DibHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.has(b, tData);
				break;
			case DibHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.SyncDibSlot(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Same flow for a frame slot. The never-free case uses ExchangeImageFrameHandle, defined
	/// further down in this class.
	/// </summary>
	internal static bool AssignImageFrameByMethod(ImageFrameHandle* b, CLxImageFrame** tData, ImageFrameHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxImageFrame** slot = (CLxImageFrame**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case ImageFrameHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxImageFrame* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case ImageFrameHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hau(b, tData);
				break;
			case ImageFrameHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ExchangeImageFrameHandle(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Works on a bare frame pointer rather than a handle. The slot is updated through
	/// GetObjectParent when non-null, and the updated value is returned.
	/// </summary>
	internal static CLxImageFrame* ReleaseFrameAndGet(CLxImageFrame** ptThis)
	{
		if (*ptThis != null)
			*ptThis = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*ptThis);
		return *ptThis;
	}
	/// <summary>
	/// Same as ReleaseFrameAndGet, except that AcquireHandle produces the new value instead of
	/// GetObjectParent.
	/// </summary>
	internal static CLxImageFrame* ReleaseFrameAndGetAlt(CLxImageFrame** ptThis)
	{
		if (*ptThis != null)
			*ptThis = (CLxImageFrame*)Module1.AcquireHandle((CLxObject*)*ptThis);
		return *ptThis;
	}
	/// <summary>
	/// Same as ReplaceChannelHandle for a scale slot: GetObjectParent runs on the old value, the
	/// emptiness test follows, then the unconditional store.
	/// </summary>
	internal static bool ReplaceScaleHandle(MeshHandle* b, CLxScale** tData)
	{
		CLxScale** slot = (CLxScale**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxScale*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Stream-slot version of the replace pattern. It returns true when the slot was empty after
	/// GetObjectParent.
	/// </summary>
	internal static bool ReplaceStreamHandle(FontHandle* b, CLxStream** tData)
	{
		CLxStream** slot = (CLxStream**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxStream*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// DIB-slot version of the replace pattern. Any source pointer, including null, is stored.
	/// </summary>
	internal static bool ReplaceDibHandle(DibHandle* b, CLxDib** tData)
	{
		CLxDib** slot = (CLxDib**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxDib*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Frame-slot version of the replace pattern. Unlike ExchangeImageFrameHandle, it stores the
	/// source pointer directly, without AcquireHandle.
	/// </summary>
	internal static bool ReplaceImageFrameHandle(ImageFrameHandle* b, CLxImageFrame** tData)
	{
		CLxImageFrame** slot = (CLxImageFrame**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// The never-free path for frame handles. After GetObjectParent runs on the old slot value, a
	/// non-null source goes through AcquireHandle, and the result is written both back to the
	/// caller's pointer and into the slot.
	/// </summary>
	internal static bool ExchangeImageFrameHandle(ImageFrameHandle* b, CLxImageFrame** tData)
	{
		CLxImageFrame** slot = (CLxImageFrame**)((byte*)b + 4);
		// iObj captures the slot after GetObjectParent. It is the value that decides the result.
		if (*slot != null)
			*slot = (CLxImageFrame*)Module1.GetObjectParent((CLxObject*)*slot);
		CLxImageFrame* iObj = *slot;
		// When the source is null, the slot keeps iObj, so a frame that is still present is not
		// cleared.
		if (*tData != null)
		{
			// Writing the acquired pointer to *tData as well as to the slot keeps the two equal on
			// this path, even when AcquireHandle returns null.
			CLxImageFrame* iSrcObj = (CLxImageFrame*)Module1.AcquireHandle((CLxObject*)*tData);
			*tData = iSrcObj;
			*slot = iSrcObj;
		}
		// A non-null iObj skips the test below and yields false.
		bool lReturn = false;
		if (iObj == null)
		{
			CLxImageFrame* iCurrent = *slot;
			// True when both are null or both are non-null. On every path *tData equals the slot
			// by this point, so the result comes out true whenever iObj is null. For example, a
			// null source with an empty slot gives true.
			lReturn = (iCurrent == null || *tData != null) && (iCurrent != null || *tData == null);
		}
		return lReturn;
	}
	/// <summary>
	/// Copies eij into eig, as the other reset methods do for their own field pairs.
	/// </summary>
	internal static void ResetEigToDefault()
	{
		eig = eij;
	}
	/// <summary>
	/// The clear event's CLxEvent part also sits at offset 8, the same layout as the other event
	/// types here.
	/// </summary>
	internal static CLxEvent* GetClearEventPayload(Almeto.Drones.ImagingMarshalling.ImageClearEvent* b)
	{
		return (CLxEvent*)((byte*)b + 8);
	}
	internal static void DisposeClearEvent(Almeto.Drones.ImagingMarshalling.ImageClearEvent* b)
	{
	}
	/// <summary>
	/// Copies ejl into eje.
	/// </summary>
	internal static void ResetEjeToDefault()
	{
		eje = ejl;
	}
	/// <summary>
	/// Offset-8 payload access for the bit-depth event, matching the clear and noise events.
	/// </summary>
	internal static CLxEvent* GetConvertBitDepthEventPayload(Almeto.Drones.ImagingMarshalling.ImageConvertBitDepthEvent* b)
	{
		return (CLxEvent*)((byte*)b + 8);
	}
	internal static void DisposeConvertBitDepthEvent(Almeto.Drones.ImagingMarshalling.ImageConvertBitDepthEvent* b)
	{
	}
	/// <summary>
	/// Colour-space version of the assign pattern, delegating to hbk and ggg.
	/// </summary>
	internal static bool AssignColorSpaceByMethod(ColorSpaceHandle* b, CLxColorSpace** tData, ColorSpaceHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxColorSpace** slot = (CLxColorSpace**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxColorSpace*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case ColorSpaceHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxColorSpace*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxColorSpace* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case ColorSpaceHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hbk(b, tData);
				break;
			case ColorSpaceHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ggg(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Dither version of the assign pattern, delegating to hbm and ggi.
	/// </summary>
	internal static bool AssignDitherByMethod(DitherHandle* b, CLxDither** tData, DitherHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxDither** slot = (CLxDither**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxDither*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case DitherHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxDither*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxDither* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case DitherHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hbm(b, tData);
				break;
			case DitherHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ggi(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Channel-depth version of the assign pattern, delegating to hbo and ggk.
	/// </summary>
	internal static bool AssignChannelDepthByMethod(ChannelDepthHandle* b, CLxChannelDepth** tData, ChannelDepthHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxChannelDepth** slot = (CLxChannelDepth**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxChannelDepth*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case ChannelDepthHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxChannelDepth*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxChannelDepth* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case ChannelDepthHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hbo(b, tData);
				break;
			case ChannelDepthHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ggk(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Compression slot inside a CameraHandle, following the same pattern, with hbq and ggm as the
	/// delegated cases.
	/// </summary>
	internal static bool AssignCompressionByMethod(CameraHandle* b, CLxCompression** tData, CameraHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxCompression** slot = (CLxCompression**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxCompression*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case CameraHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxCompression*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxCompression* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case CameraHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hbq(b, tData);
				break;
			case CameraHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ggm(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Endian version of the assign pattern, delegating to hbs and ggo.
	/// </summary>
	internal static bool AssignEndianByMethod(EndianHandle* b, CLxEndian** tData, EndianHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxEndian** slot = (CLxEndian**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxEndian*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case EndianHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxEndian*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxEndian* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case EndianHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hbs(b, tData);
				break;
			case EndianHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ggo(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Colour-space replace. The result is true when the slot was empty after GetObjectParent.
	/// </summary>
	internal static bool ReplaceColorSpaceHandle(ColorSpaceHandle* b, CLxColorSpace** tData)
	{
		CLxColorSpace** slot = (CLxColorSpace**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxColorSpace*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Dither replace, with the same order: GetObjectParent, emptiness test, store.
	/// </summary>
	internal static bool ReplaceDitherHandle(DitherHandle* b, CLxDither** tData)
	{
		CLxDither** slot = (CLxDither**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxDither*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Channel-depth replace, with the same order of steps.
	/// </summary>
	internal static bool ReplaceChannelDepthHandle(ChannelDepthHandle* b, CLxChannelDepth** tData)
	{
		CLxChannelDepth** slot = (CLxChannelDepth**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxChannelDepth*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Compression replace on a CameraHandle's offset-4 slot.
	/// </summary>
	internal static bool ReplaceCompressionHandle(CameraHandle* b, CLxCompression** tData)
	{
		CLxCompression** slot = (CLxCompression**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxCompression*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Endian replace, matching the other replace methods.
	/// </summary>
	internal static bool ReplaceEndianHandle(EndianHandle* b, CLxEndian** tData)
	{
		CLxEndian** slot = (CLxEndian**)((byte*)b + 4);
		if (*slot != null)
			*slot = (CLxEndian*)Module1.GetObjectParent((CLxObject*)*slot);
		bool lReturn = *slot == null;
		*slot = *tData;
		return lReturn;
	}
	/// <summary>
	/// Copies eki into ekh.
	/// </summary>
	internal static void ResetEkhToDefault()
	{
		ekh = eki;
	}
	internal static CLxEvent* GetConvertToGreyEventPayload(Almeto.Drones.ImagingMarshalling.ImageConvertToGreyEvent* b)
	{
		return (CLxEvent*)((byte*)b + 8);
	}
	internal static void DisposeConvertToGreyEvent(Almeto.Drones.ImagingMarshalling.ImageConvertToGreyEvent* b)
	{
	}
	/// <summary>
	/// Copies emd into elw.
	/// </summary>
	internal static void ResetElwToDefault()
	{
		elw = emd;
	}
	/// <summary>
	/// Offset-8 payload access for the create event.
	/// </summary>
	internal static CLxEvent* GetCreateEventPayload(Almeto.Drones.ImagingMarshalling.ImageCreateEvent* b)
	{
		return (CLxEvent*)((byte*)b + 8);
	}
	/// <summary>
	/// The untyped form of the assign pattern. The slot already holds a CLxObject, so
	/// GetObjectParent needs no casts. The never-free case goes to ReleaseDataHandleAndCheck.
	/// </summary>
	internal static bool AssignObjectByMethod(Handle* b, CLxObject** tData, Handle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxObject** slot = (CLxObject**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = Module1.GetObjectParent(*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case Handle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = Module1.GetObjectParent(*slot);
				CLxObject* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case Handle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hci(b, tData);
				break;
			case Handle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ReleaseDataHandleAndCheck(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Resample version of the assign pattern, delegating to hck and ghg.
	/// </summary>
	internal static bool AssignMlResampleByMethod(MlResampleHandle* b, CLxMlResample** tData, MlResampleHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxMlResample** slot = (CLxMlResample**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxMlResample*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case MlResampleHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxMlResample*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxMlResample* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case MlResampleHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hck(b, tData);
				break;
			case MlResampleHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghg(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Pixel-format options held in an ActionHandle, delegating to hcm and ghi.
	/// </summary>
	internal static bool AssignPixelFormatByMethod(ActionHandle* b, CLxPixelFormatOptions** tData, ActionHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxPixelFormatOptions** slot = (CLxPixelFormatOptions**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxPixelFormatOptions*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case ActionHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxPixelFormatOptions*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxPixelFormatOptions* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case ActionHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hcm(b, tData);
				break;
			case ActionHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghi(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Thumbnail rules held in a PolygonHandle, delegating to hco and ghk.
	/// </summary>
	internal static bool AssignThumbnailRulesByMethod(PolygonHandle* b, CLxThumbnailRules** tData, PolygonHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxThumbnailRules** slot = (CLxThumbnailRules**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxThumbnailRules*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case PolygonHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxThumbnailRules*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxThumbnailRules* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case PolygonHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hco(b, tData);
				break;
			case PolygonHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghk(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Thumbnail options held in a PointHandle, delegating to hcq and ghm.
	/// </summary>
	internal static bool AssignThumbnailOptionsByMethod(PointHandle* b, CLxThumbnailOptions** tData, PointHandle.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxThumbnailOptions** slot = (CLxThumbnailOptions**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxThumbnailOptions*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case PointHandle.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxThumbnailOptions*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxThumbnailOptions* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case PointHandle.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hcq(b, tData);
				break;
			case PointHandle.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.ghm(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
	/// <summary>
	/// Convert options held in a Cache. A null source only passes the slot through GetObjectParent.
	/// An unknown method value returns false, as in the other assign methods.
	/// </summary>
	internal static bool AssignConvertOptionsByMethod(Cache* b, CLxConvertOptions** tData, Cache.tagELxCopyMethod* eLxCopyMethod)
	{
		CLxConvertOptions** slot = (CLxConvertOptions**)((byte*)b + 4);
		bool lRetVal = *tData == null;
		if (lRetVal)
		{
			if (*slot != null)
				*slot = (CLxConvertOptions*)Module1.GetObjectParent((CLxObject*)*slot);
		}
		else
		{
			switch (*eLxCopyMethod)
			{
			case Cache.tagELxCopyMethod.kLxOverwrite:
				if (*slot != null)
					*slot = (CLxConvertOptions*)Module1.GetObjectParent((CLxObject*)*slot);
				CLxConvertOptions* dObjMem = *slot;
				*slot = *tData;
				lRetVal = dObjMem == null;
				break;
			case Cache.tagELxCopyMethod.kLxMultipleOwners:
				lRetVal = Module1.hcs(b, tData);
				break;
			case Cache.tagELxCopyMethod.kLxNeverFree:
				lRetVal = Module1.gho(b, tData);
				break;
			default:
				lRetVal = false;
				break;
			}
		}
		return lRetVal;
	}
}
