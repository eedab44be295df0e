/*
 * Builds native image-operation event objects. Each static method reserves raw memory from
 * NativeHeap sized to one concrete event type, constructs the event in that memory through the
 * type's own New, and returns it as an IImageEventLink pointer. When allocation fails the method
 * returns null instead of throwing. When construction fails it frees the block and rethrows. The
 * factory keeps no reference to what it returns, so the caller holds the only pointer to each
 * event.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Almeto.Drones.ImagingMarshalling
{
	class ImageEventLinkFactory
	{
		/// <summary>
		/// Every method below follows this sequence. NativeHeap.New only reserves
		/// sizeof(ImageCreateEvent) bytes, and ImageCreateEvent.New then initializes that block in
		/// place from the image and the selection rectangle before its address is cast to the
		/// interface pointer.
		/// </summary>
		public static unsafe IImageEventLink* MakeCreateEvent(ImageLink* img, tagRECT selRect)
		{
			ImageCreateEvent* ptr = (ImageCreateEvent*)NativeHeap.New(sizeof(ImageCreateEvent));
			// A null block means allocation failed, so the method returns null without calling
			// New; callers must check the result before using it.
			if(ptr != null)
			{
				try
				{
					// The value returned is whatever New produces, not ptr itself, cast to
					// IImageEventLink* so callers can treat every event kind alike.
					return (IImageEventLink*)ImageCreateEvent.New(ptr, img, selRect);
				}
				catch
				{
					// If construction throws, no pointer to the block leaves this method, so it
					// would be orphaned. Freeing it here and rethrowing keeps the heap balanced
					// while the original exception still reaches the caller.
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// The angle is passed to ImageRotateEvent.New unchanged.
		/// </summary>
		public static unsafe IImageEventLink* MakeRotateEvent(double degrees)
		{
			ImageRotateEvent* ptr = (ImageRotateEvent*)NativeHeap.New(sizeof(ImageRotateEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageRotateEvent.New(ptr, degrees);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Takes no parameters, so ImageMirrorEvent.New alone decides the event's content.
		/// </summary>
		public static unsafe IImageEventLink* MakeMirrorEvent()
		{
			ImageMirrorEvent* ptr = (ImageMirrorEvent*)NativeHeap.New(sizeof(ImageMirrorEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageMirrorEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeFlipEvent()
		{
			ImageFlipEvent* ptr = (ImageFlipEvent*)NativeHeap.New(sizeof(ImageFlipEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageFlipEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// This parameterless overload and the r, g, b overload below reserve the same
		/// ImageAutoCropEvent size and differ only in which New overload fills the block.
		/// </summary>
		public static unsafe IImageEventLink* MakeAutoCropEvent()
		{
			ImageAutoCropEvent* ptr = (ImageAutoCropEvent*)NativeHeap.New(sizeof(ImageAutoCropEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAutoCropEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The three colour components go to ImageAutoCropEvent.New as given. No range check
		/// happens here, so any int, negative or large, reaches the event.
		/// </summary>
		public static unsafe IImageEventLink* MakeAutoCropEvent(int r, int g, int b)
		{
			ImageAutoCropEvent* ptr = (ImageAutoCropEvent*)NativeHeap.New(sizeof(ImageAutoCropEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAutoCropEvent.New(ptr,r,g,b);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// bitPerPixels is unsigned and passed straight through, so zero is accepted here and any
		/// check is left to ImageConvertToGreyEvent.New.
		/// </summary>
		public static unsafe IImageEventLink* MakeConvertToGreyEvent(uint bitPerPixels)
		{
			ImageConvertToGreyEvent* ptr = (ImageConvertToGreyEvent*)NativeHeap.New(sizeof(ImageConvertToGreyEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageConvertToGreyEvent.New(ptr, bitPerPixels);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAdjustBrightnessEvent(double britValue)
		{
			ImageAdjustBrightnessEvent* ptr = (ImageAdjustBrightnessEvent*)NativeHeap.New(sizeof(ImageAdjustBrightnessEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAdjustBrightnessEvent.New(ptr,britValue);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// MarshalAs(UnmanagedType.U1) marshals preserveAspectRatio as a single byte when this
		/// method is called across an interop boundary. The target size goes to the tagSIZE
		/// overload of ImageScaleEvent.New.
		/// </summary>
		public static unsafe IImageEventLink* MakeScaleEvent(tagSIZE scaleSize, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
		{
			ImageScaleEvent* ptr = (ImageScaleEvent*)NativeHeap.New(sizeof(ImageScaleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageScaleEvent.New(ptr,scaleSize,preserveAspectRatio);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The four factor and percent builders share ImageScaleEvent and its memory size. Here the
		/// argument after the Y value is false, while both percent builders pass true in that slot.
		/// For example, factors 2 and 2 and percents 2 and 2 reach New with identical numbers and
		/// differ only in that flag.
		/// </summary>
		public static unsafe IImageEventLink* MakeScaleByFactorEvent(double scaleFactorX, double scaleFactorY, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
		{
			ImageScaleEvent* ptr = (ImageScaleEvent*)NativeHeap.New(sizeof(ImageScaleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageScaleEvent.New(ptr,scaleFactorX,scaleFactorY,false,preserveAspectRatio);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Single-value form: one scaleFactor is passed to New with the flag false, instead of
		/// separate X and Y values.
		/// </summary>
		public static unsafe IImageEventLink* MakeScaleByFactorEvent(double scaleFactor, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
		{
			ImageScaleEvent* ptr = (ImageScaleEvent*)NativeHeap.New(sizeof(ImageScaleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageScaleEvent.New(ptr,scaleFactor,false,preserveAspectRatio);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Percent counterpart of the two-axis factor builder, with identical arguments except that
		/// the flag after the Y value is true.
		/// </summary>
		public static unsafe IImageEventLink* MakeScaleByPercentEvent(double scalePercentX, double scalePercentY, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
		{
			ImageScaleEvent* ptr = (ImageScaleEvent*)NativeHeap.New(sizeof(ImageScaleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageScaleEvent.New(ptr,scalePercentX,scalePercentY,true,preserveAspectRatio);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// A single percent value with the flag true, matching the single-factor builder above.
		/// </summary>
		public static unsafe IImageEventLink* MakeScaleByPercentEvent(double scalePercent, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
		{
			ImageScaleEvent* ptr = (ImageScaleEvent*)NativeHeap.New(sizeof(ImageScaleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageScaleEvent.New(ptr,scalePercent,true,preserveAspectRatio);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Uses its own event type, ImageResampleEvent, rather than ImageScaleEvent, and takes only
		/// the target size with no aspect-ratio flag.
		/// </summary>
		public static unsafe IImageEventLink* MakeResampleEvent(tagSIZE scaleSize)
		{
			ImageResampleEvent* ptr = (ImageResampleEvent*)NativeHeap.New(sizeof(ImageResampleEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageResampleEvent.New(ptr,scaleSize);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The rectangle list pointer is handed to ImageAutoRedEyeEvent.New as is. The
		/// parameterless overload below builds the same event type without any list.
		/// </summary>
		public static unsafe IImageEventLink* MakeAutoRedEyeEvent(RectangleList* rectList)
		{
			ImageAutoRedEyeEvent* ptr = (ImageAutoRedEyeEvent*)NativeHeap.New(sizeof(ImageAutoRedEyeEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAutoRedEyeEvent.New(ptr,rectList);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAutoRedEyeEvent()
		{
			ImageAutoRedEyeEvent* ptr = (ImageAutoRedEyeEvent*)NativeHeap.New(sizeof(ImageAutoRedEyeEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAutoRedEyeEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAdjustSharpnessEvent(double adjustSharpnessValue)
		{
			ImageAdjustSharpnessEvent* ptr = (ImageAdjustSharpnessEvent*)NativeHeap.New(sizeof(ImageAdjustSharpnessEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAdjustSharpnessEvent.New(ptr,adjustSharpnessValue);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAdjustHistogramEvent(double adjustHistogramValue)
		{
			ImageAdjustHistogramEvent* ptr = (ImageAdjustHistogramEvent*)NativeHeap.New(sizeof(ImageAdjustHistogramEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAdjustHistogramEvent.New(ptr,adjustHistogramValue);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The value and both range bounds are passed to New in the same order. Any check that the
		/// bounds are ordered or that the value lies between them is left to
		/// ImageAdjustExposureEvent.New.
		/// </summary>
		public static unsafe IImageEventLink* MakeAdjustExposureEvent(double adjustExposureValue, double rangeMin,
			double rangeMax)
		{
			ImageAdjustExposureEvent* ptr = (ImageAdjustExposureEvent*)NativeHeap.New(sizeof(ImageAdjustExposureEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAdjustExposureEvent.New(ptr,adjustExposureValue,rangeMin,rangeMax);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeSepiaEvent()
		{
			ImageSepiaEvent* ptr = (ImageSepiaEvent*)NativeHeap.New(sizeof(ImageSepiaEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageSepiaEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// degree is a ushort, so callers can only supply 0 to 65535. The gray and white builders
		/// differ only in the event type they construct.
		/// </summary>
		public static unsafe IImageEventLink* MakeAntiqueGrayEvent(ushort degree)
		{
			ImageAntiqueGrayEvent* ptr = (ImageAntiqueGrayEvent*)NativeHeap.New(sizeof(ImageAntiqueGrayEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAntiqueGrayEvent.New(ptr,degree);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAntiqueWhiteEvent(ushort degree)
		{
			ImageAntiqueWhiteEvent* ptr = (ImageAntiqueWhiteEvent*)NativeHeap.New(sizeof(ImageAntiqueWhiteEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAntiqueWhiteEvent.New(ptr,degree);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeGammaEvent(double amount)
		{
			ImageGammaEvent* ptr = (ImageGammaEvent*)NativeHeap.New(sizeof(ImageGammaEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageGammaEvent.New(ptr,amount);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// growFrame is marshalled as one byte, like the scale flags.
		/// </summary>
		public static unsafe IImageEventLink* MakeDeskewEvent([MarshalAs(UnmanagedType.U1)] bool growFrame)
		{
			ImageDeskewEvent* ptr = (ImageDeskewEvent*)NativeHeap.New(sizeof(ImageDeskewEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDeskewEvent.New(ptr,growFrame);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAdjustContrastEvent(double amount)
		{
			ImageAdjustContrastEvent* ptr = (ImageAdjustContrastEvent*)NativeHeap.New(sizeof(ImageAdjustContrastEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAdjustContrastEvent.New(ptr,amount);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeGaussianBlurEvent(int amount)
		{
			ImageGaussianBlurEvent* ptr = (ImageGaussianBlurEvent*)NativeHeap.New(sizeof(ImageGaussianBlurEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageGaussianBlurEvent.New(ptr,amount);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeHueEvent(double amount)
		{
			ImageHueEvent* ptr = (ImageHueEvent*)NativeHeap.New(sizeof(ImageHueEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageHueEvent.New(ptr,amount);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeSaturationEvent(double amount)
		{
			ImageSaturationEvent* ptr = (ImageSaturationEvent*)NativeHeap.New(sizeof(ImageSaturationEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageSaturationEvent.New(ptr,amount);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The Y and RGB despeckle builders take the same int filter size and differ only in the
		/// event type allocated and constructed.
		/// </summary>
		public static unsafe IImageEventLink* MakeDespeckleEventWithFilterY(int filterSize)
		{
			ImageDespeckleWithFilterYEvent* ptr = (ImageDespeckleWithFilterYEvent*)NativeHeap.New(sizeof(ImageDespeckleWithFilterYEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDespeckleWithFilterYEvent.New(ptr,filterSize);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeDespeckleEventWithFilterRGB(int filterSize)
		{
			ImageDespeckleWithFilterRGBEvent* ptr = (ImageDespeckleWithFilterRGBEvent*)NativeHeap.New(sizeof(ImageDespeckleWithFilterRGBEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDespeckleWithFilterRGBEvent.New(ptr,filterSize);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The three descreen builders share one shape: a double filter radius passed unchanged to
		/// the New of their own event type.
		/// </summary>
		public static unsafe IImageEventLink* MakeDescreenLithographEvent(double filterRadius)
		{
			ImageDescreenLithographEvent* ptr = (ImageDescreenLithographEvent*)NativeHeap.New(sizeof(ImageDescreenLithographEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDescreenLithographEvent.New(ptr,filterRadius);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeDescreenNewspaperEvent(double filterRadius)
		{
			ImageDescreenNewspaperEvent* ptr = (ImageDescreenNewspaperEvent*)NativeHeap.New(sizeof(ImageDescreenNewspaperEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDescreenNewspaperEvent.New(ptr,filterRadius);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeDescreenMagazineEvent(double filterRadius)
		{
			ImageDescreenMagazineEvent* ptr = (ImageDescreenMagazineEvent*)NativeHeap.New(sizeof(ImageDescreenMagazineEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageDescreenMagazineEvent.New(ptr,filterRadius);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		public static unsafe IImageEventLink* MakeAutoBlackLevelAdjustEvent()
		{
			ImageAutoBlackLevelAdjustEvent* ptr = (ImageAutoBlackLevelAdjustEvent*)NativeHeap.New(sizeof(ImageAutoBlackLevelAdjustEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageAutoBlackLevelAdjustEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// As in the colour auto-crop overload, the three components are ints forwarded without
		/// validation.
		/// </summary>
		public static unsafe IImageEventLink* MakeBackgroundNoiseEvent(int rComponent, int gComponent, int bComponent)
		{
			ImageBackgroundNoiseEvent* ptr = (ImageBackgroundNoiseEvent*)NativeHeap.New(sizeof(ImageBackgroundNoiseEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageBackgroundNoiseEvent.New(ptr,rComponent,gComponent,bComponent);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Follows the same rules as the other builders: null when allocation fails, and the block
		/// freed and the exception rethrown when construction fails.
		/// </summary>
		public static unsafe IImageEventLink* MakeClearEvent()
		{
			ImageClearEvent* ptr = (ImageClearEvent*)NativeHeap.New(sizeof(ImageClearEvent));
			if(ptr != null)
			{
				try
				{
					return (IImageEventLink*)ImageClearEvent.New(ptr);
				}
				catch
				{
					NativeHeap.Delete(ptr);
					throw;
				}
			}
			else
			{
				return null;
			}
		}
	}
}
