/*
 * Builds native image-edit event objects for an unmanaged event chain. Each static method reserves
 * a raw block through Module1.AllocateMemory, constructs one concrete event type in it with the
 * caller's parameters, and returns it as an IImageEventLink pointer. Every method takes the same
 * path of allocate, construct and cast, and uses a constructed flag with a finally block that
 * releases the block through Module1.delete if the constructor throws. No state is shared between
 * calls, and no method keeps a reference to what it returns. A null block from the allocator
 * produces a null return, and no constructor is called.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Almeto.Drones.ImagingInterfaces;

namespace Almeto.Drones.ImagingMarshalling
{
    /// <summary>
    /// Stateless holder of factory methods. Since none of them records the objects it builds, the
    /// caller is the only place each returned pointer is tracked.
    /// </summary>
    internal class ImageEventLinkFactory
    {
        /// <summary>
        /// Creates the event that carries an image link and a selection rectangle. The img pointer
        /// is handed to the constructor as it is, with no null check, and the factory does not
        /// store it.
        /// </summary>
        public unsafe static IImageEventLink* MakeCreateEvent(ImageLink* img, tagRECT selRect)
        {
            // The constructor builds the object inside exactly this block, so the requested size
            // must be enough for ImageCreateEvent. If that type's layout grows, this figure has to
            // grow with it.
            ImageCreateEvent* memory = (ImageCreateEvent*)Module1.AllocateMemory(656u);
            // Starts false so the finally block can tell a throw from the constructor apart from a
            // normal return.
            bool constructed = false;
            try
            {
                // When memory is null, the constructor is skipped and result becomes null. That
                // path still counts as success, so nothing is deleted and the caller receives
                // null.
                ImageCreateEvent* result = memory != null ? Module1.ConstructImageCreateEvent(memory, img, selRect) : null;
                // Set only after the constructor returns. If ConstructImageCreateEvent throws,
                // this line is never reached and the flag stays false.
                constructed = true;
                // A plain pointer cast. No offset is applied, and nothing checks that the object
                // implements the interface.
                return (IImageEventLink*)result;
            }
            finally
            {
                // Runs on both paths. On success the block now holds the returned object and must
                // not be freed here. On a throw, the partly built object is released before the
                // exception continues. Because the null-memory path sets the flag to true, delete
                // is never reached on that path.
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Rotation event. The degrees value is forwarded without range checks or normalisation, so
        /// 450 reaches the constructor as 450.
        /// </summary>
        public unsafe static IImageEventLink* MakeRotateEvent(double degrees)
        {
            ImageRotateEvent* memory = (ImageRotateEvent*)Module1.AllocateMemory(504u);
            bool constructed = false;
            try
            {
                ImageRotateEvent* result = memory != null ? Module1.ConstructImageRotateEvent(memory, degrees) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Mirror event with no parameters. It and MakeFlipEvent request the same block size but
        /// construct different types, so each size must be kept in step with its own type.
        /// </summary>
        public unsafe static IImageEventLink* MakeMirrorEvent()
        {
            ImageMirrorEvent* memory = (ImageMirrorEvent*)Module1.AllocateMemory(48u);
            bool constructed = false;
            try
            {
                ImageMirrorEvent* result = memory != null ? Module1.ConstructImageMirrorEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Flip event, built like MakeMirrorEvent, with the same cleanup if the constructor throws.
        /// </summary>
        public unsafe static IImageEventLink* MakeFlipEvent()
        {
            ImageFlipEvent* memory = (ImageFlipEvent*)Module1.AllocateMemory(48u);
            bool constructed = false;
            try
            {
                ImageFlipEvent* result = memory != null ? Module1.ConstructImageFlipEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Auto-crop event with no colour arguments. It calls the one-argument constructor, unlike
        /// the overload below, which passes three components.
        /// </summary>
        public unsafe static IImageEventLink* MakeAutoCropEvent()
        {
            ImageAutoCropEvent* memory = (ImageAutoCropEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageAutoCropEvent* result = memory != null ? Module1.ConstructImageAutoCropEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Auto-crop overload that forwards r, g and b in that order. Nothing is clamped here, so
        /// 300 or -1 reaches the constructor unchanged. It shares its block size with the
        /// parameterless overload because both build ImageAutoCropEvent.
        /// </summary>
        public unsafe static IImageEventLink* MakeAutoCropEvent(int r, int g, int b)
        {
            ImageAutoCropEvent* memory = (ImageAutoCropEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageAutoCropEvent* result = memory != null ? Module1.ConstructImageAutoCropEvent(memory, r, g, b) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Grey conversion event. Because bitPerPixels is unsigned, negative values cannot be
        /// passed, but zero or any other depth is forwarded unchecked. It has the same block size
        /// and signature as MakeConvertBitDepthEvent, yet calls a different constructor for a
        /// different type.
        /// </summary>
        public unsafe static IImageEventLink* MakeConvertToGreyEvent(uint bitPerPixels)
        {
            ImageConvertToGreyEvent* memory = (ImageConvertToGreyEvent*)Module1.AllocateMemory(96u);
            bool constructed = false;
            try
            {
                ImageConvertToGreyEvent* result = memory != null ? Module1.ConstructImageConvertToGreyEvent(memory, bitPerPixels) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Brightness event, with britValue passed straight to the constructor. The sharpness,
        /// histogram, exposure and contrast factories request the same block size, but each builds
        /// its own type.
        /// </summary>
        public unsafe static IImageEventLink* MakeAdjustBrightnessEvent(double britValue)
        {
            ImageAdjustBrightnessEvent* memory = (ImageAdjustBrightnessEvent*)Module1.AllocateMemory(248u);
            bool constructed = false;
            try
            {
                ImageAdjustBrightnessEvent* result = memory != null ? Module1.ConstructImageAdjustBrightnessEvent(memory, britValue) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Scale to a fixed size. The bool is marked for one-byte marshalling, as are the other
        /// boolean parameters in this class, and it is forwarded as the last constructor argument.
        /// </summary>
        public unsafe static IImageEventLink* MakeScaleEvent(tagSIZE scaleSize, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
        {
            ImageScaleEvent* memory = (ImageScaleEvent*)Module1.AllocateMemory(456u);
            bool constructed = false;
            try
            {
                ImageScaleEvent* result = memory != null ? Module1.ConstructImageScaleEvent(memory, scaleSize, preserveAspectRatio) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Scale by separate X and Y factors through the five-argument ConstructImageScaleEvent.
        /// The literal false in fourth place is the only thing that separates this call from the
        /// matching MakeScaleByPercentEvent overload, which passes true. For example, (0.5, 2.0,
        /// true) becomes ConstructImageScaleEvent(memory, 0.5, 2.0, false, true).
        /// </summary>
        public unsafe static IImageEventLink* MakeScaleByFactorEvent(double scaleFactorX, double scaleFactorY, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
        {
            ImageScaleEvent* memory = (ImageScaleEvent*)Module1.AllocateMemory(456u);
            bool constructed = false;
            try
            {
                ImageScaleEvent* result = memory != null ? Module1.ConstructImageScaleEvent(memory, scaleFactorX, scaleFactorY, false, preserveAspectRatio) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Single-value factor variant, which calls the four-argument constructor with one number
        /// instead of an X and Y pair. False again sits before the aspect flag, so (1.5, false)
        /// becomes ConstructImageScaleEvent(memory, 1.5, false, false).
        /// </summary>
        public unsafe static IImageEventLink* MakeScaleByFactorEvent(double scaleFactor, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
        {
            ImageScaleEvent* memory = (ImageScaleEvent*)Module1.AllocateMemory(456u);
            bool constructed = false;
            try
            {
                ImageScaleEvent* result = memory != null ? Module1.ConstructImageScaleEvent(memory, scaleFactor, false, preserveAspectRatio) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Percent form of the X and Y overload, calling the same constructor with true as its
        /// fourth argument. For example, (50, 25, true) becomes ConstructImageScaleEvent(memory,
        /// 50, 25, true, true). Flipping that literal would make this call identical to
        /// MakeScaleByFactorEvent with the same numbers.
        /// </summary>
        public unsafe static IImageEventLink* MakeScaleByPercentEvent(double scalePercentX, double scalePercentY, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
        {
            ImageScaleEvent* memory = (ImageScaleEvent*)Module1.AllocateMemory(456u);
            bool constructed = false;
            try
            {
                ImageScaleEvent* result = memory != null ? Module1.ConstructImageScaleEvent(memory, scalePercentX, scalePercentY, true, preserveAspectRatio) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Single-value percent variant, so (200, false) becomes ConstructImageScaleEvent(memory,
        /// 200, true, false). All five scaling factories build ImageScaleEvent in blocks of the
        /// same size, so a layout change to that type affects each of them.
        /// </summary>
        public unsafe static IImageEventLink* MakeScaleByPercentEvent(double scalePercent, [MarshalAs(UnmanagedType.U1)] bool preserveAspectRatio)
        {
            ImageScaleEvent* memory = (ImageScaleEvent*)Module1.AllocateMemory(456u);
            bool constructed = false;
            try
            {
                ImageScaleEvent* result = memory != null ? Module1.ConstructImageScaleEvent(memory, scalePercent, true, preserveAspectRatio) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Resample event to a target size. Unlike MakeScaleEvent, it takes no aspect-ratio flag
        /// and builds a different type with its own block size.
        /// </summary>
        public unsafe static IImageEventLink* MakeResampleEvent(tagSIZE scaleSize)
        {
            ImageResampleEvent* memory = (ImageResampleEvent*)Module1.AllocateMemory(528u);
            bool constructed = false;
            try
            {
                ImageResampleEvent* result = memory != null ? Module1.ConstructImageResampleEvent(memory, scaleSize) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Red-eye event for a given rectangle list. The pointer is forwarded without a null check,
        /// and this factory never frees the list.
        /// </summary>
        public unsafe static IImageEventLink* MakeAutoRedEyeEvent(RectangleList* rectList)
        {
            ImageAutoRedEyeEvent* memory = (ImageAutoRedEyeEvent*)Module1.AllocateMemory(48u);
            bool constructed = false;
            try
            {
                ImageAutoRedEyeEvent* result = memory != null ? Module1.ConstructImageAutoRedEyeEvent(memory, rectList) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Red-eye event without a rectangle list, built with the parameterless constructor. It
        /// uses the same block size as the overload above, since both build ImageAutoRedEyeEvent.
        /// </summary>
        public unsafe static IImageEventLink* MakeAutoRedEyeEvent()
        {
            ImageAutoRedEyeEvent* memory = (ImageAutoRedEyeEvent*)Module1.AllocateMemory(48u);
            bool constructed = false;
            try
            {
                ImageAutoRedEyeEvent* result = memory != null ? Module1.ConstructImageAutoRedEyeEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Sharpness event, with the single double forwarded as given.
        /// </summary>
        public unsafe static IImageEventLink* MakeAdjustSharpnessEvent(double adjustSharpnessValue)
        {
            ImageAdjustSharpnessEvent* memory = (ImageAdjustSharpnessEvent*)Module1.AllocateMemory(248u);
            bool constructed = false;
            try
            {
                ImageAdjustSharpnessEvent* result = memory != null ? Module1.ConstructImageAdjustSharpnessEvent(memory, adjustSharpnessValue) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Histogram adjustment event, built the same way with one double forwarded unchanged.
        /// </summary>
        public unsafe static IImageEventLink* MakeAdjustHistogramEvent(double adjustHistogramValue)
        {
            ImageAdjustHistogramEvent* memory = (ImageAdjustHistogramEvent*)Module1.AllocateMemory(248u);
            bool constructed = false;
            try
            {
                ImageAdjustHistogramEvent* result = memory != null ? Module1.ConstructImageAdjustHistogramEvent(memory, adjustHistogramValue) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Exposure event. The value and both bounds are passed in the order value, min, max.
        /// Nothing here checks that rangeMin is below rangeMax or that the value lies between them.
        /// </summary>
        public unsafe static IImageEventLink* MakeAdjustExposureEvent(double adjustExposureValue, double rangeMin, double rangeMax)
        {
            ImageAdjustExposureEvent* memory = (ImageAdjustExposureEvent*)Module1.AllocateMemory(248u);
            bool constructed = false;
            try
            {
                ImageAdjustExposureEvent* result = memory != null ? Module1.ConstructImageAdjustExposureEvent(memory, adjustExposureValue, rangeMin, rangeMax) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Sepia event with no parameters. If the allocator returns null, the caller gets null
        /// rather than an exception.
        /// </summary>
        public unsafe static IImageEventLink* MakeSepiaEvent()
        {
            ImageSepiaEvent* memory = (ImageSepiaEvent*)Module1.AllocateMemory(216u);
            bool constructed = false;
            try
            {
                ImageSepiaEvent* result = memory != null ? Module1.ConstructImageSepiaEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Antique grey event. Because degree is a ushort, only values from 0 to 65535 can reach
        /// the constructor.
        /// </summary>
        public unsafe static IImageEventLink* MakeAntiqueGrayEvent(ushort degree)
        {
            ImageAntiqueGrayEvent* memory = (ImageAntiqueGrayEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageAntiqueGrayEvent* result = memory != null ? Module1.ConstructImageAntiqueGrayEvent(memory, degree) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Antique white counterpart of MakeAntiqueGrayEvent. It has the same parameter type and
        /// block size but constructs a different type.
        /// </summary>
        public unsafe static IImageEventLink* MakeAntiqueWhiteEvent(ushort degree)
        {
            ImageAntiqueWhiteEvent* memory = (ImageAntiqueWhiteEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageAntiqueWhiteEvent* result = memory != null ? Module1.ConstructImageAntiqueWhiteEvent(memory, degree) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Gamma event. The amount is forwarded unchanged, including zero or negative values.
        /// </summary>
        public unsafe static IImageEventLink* MakeGammaEvent(double amount)
        {
            ImageGammaEvent* memory = (ImageGammaEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageGammaEvent* result = memory != null ? Module1.ConstructImageGammaEvent(memory, amount) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Deskew event. The growFrame flag is marshalled as one byte and passed as the only
        /// constructor argument.
        /// </summary>
        public unsafe static IImageEventLink* MakeDeskewEvent([MarshalAs(UnmanagedType.U1)] bool growFrame)
        {
            ImageDeskewEvent* memory = (ImageDeskewEvent*)Module1.AllocateMemory(536u);
            bool constructed = false;
            try
            {
                ImageDeskewEvent* result = memory != null ? Module1.ConstructImageDeskewEvent(memory, growFrame) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Contrast event, with one double forwarded unchanged and no range check.
        /// </summary>
        public unsafe static IImageEventLink* MakeAdjustContrastEvent(double amount)
        {
            ImageAdjustContrastEvent* memory = (ImageAdjustContrastEvent*)Module1.AllocateMemory(248u);
            bool constructed = false;
            try
            {
                ImageAdjustContrastEvent* result = memory != null ? Module1.ConstructImageAdjustContrastEvent(memory, amount) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Gaussian blur event. Here amount is an int, unlike the double used by most adjustment
        /// factories, and it is passed on without validation.
        /// </summary>
        public unsafe static IImageEventLink* MakeGaussianBlurEvent(int amount)
        {
            ImageGaussianBlurEvent* memory = (ImageGaussianBlurEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageGaussianBlurEvent* result = memory != null ? Module1.ConstructImageGaussianBlurEvent(memory, amount) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Hue event. MakeSaturationEvent uses the same block size and argument shape but
        /// constructs a separate type.
        /// </summary>
        public unsafe static IImageEventLink* MakeHueEvent(double amount)
        {
            ImageHueEvent* memory = (ImageHueEvent*)Module1.AllocateMemory(288u);
            bool constructed = false;
            try
            {
                ImageHueEvent* result = memory != null ? Module1.ConstructImageHueEvent(memory, amount) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Saturation event, built like MakeHueEvent with its own constructor.
        /// </summary>
        public unsafe static IImageEventLink* MakeSaturationEvent(double amount)
        {
            ImageSaturationEvent* memory = (ImageSaturationEvent*)Module1.AllocateMemory(288u);
            bool constructed = false;
            try
            {
                ImageSaturationEvent* result = memory != null ? Module1.ConstructImageSaturationEvent(memory, amount) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Despeckle event for the Y variant. The filterSize is forwarded without checks, so zero,
        /// negative or even sizes reach the constructor as given.
        /// </summary>
        public unsafe static IImageEventLink* MakeDespeckleEventWithFilterY(int filterSize)
        {
            ImageDespeckleWithFilterYEvent* memory = (ImageDespeckleWithFilterYEvent*)Module1.AllocateMemory(232u);
            bool constructed = false;
            try
            {
                ImageDespeckleWithFilterYEvent* result = memory != null ? Module1.ConstructImageDespeckleWithFilterYEvent(memory, filterSize) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// RGB counterpart of the method above, with an identical shape but a different constructor
        /// and type.
        /// </summary>
        public unsafe static IImageEventLink* MakeDespeckleEventWithFilterRGB(int filterSize)
        {
            ImageDespeckleWithFilterRGBEvent* memory = (ImageDespeckleWithFilterRGBEvent*)Module1.AllocateMemory(232u);
            bool constructed = false;
            try
            {
                ImageDespeckleWithFilterRGBEvent* result = memory != null ? Module1.ConstructImageDespeckleWithFilterRGBEvent(memory, filterSize) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Lithograph descreen event. It and the newspaper and magazine variants below each take a
        /// filter radius and request the same block size, differing only in the type constructed.
        /// </summary>
        public unsafe static IImageEventLink* MakeDescreenLithographEvent(double filterRadius)
        {
            ImageDescreenLithographEvent* memory = (ImageDescreenLithographEvent*)Module1.AllocateMemory(368u);
            bool constructed = false;
            try
            {
                ImageDescreenLithographEvent* result = memory != null ? Module1.ConstructImageDescreenLithographEvent(memory, filterRadius) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Newspaper descreen variant, with the radius forwarded unchanged.
        /// </summary>
        public unsafe static IImageEventLink* MakeDescreenNewspaperEvent(double filterRadius)
        {
            ImageDescreenNewspaperEvent* memory = (ImageDescreenNewspaperEvent*)Module1.AllocateMemory(368u);
            bool constructed = false;
            try
            {
                ImageDescreenNewspaperEvent* result = memory != null ? Module1.ConstructImageDescreenNewspaperEvent(memory, filterRadius) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Magazine descreen variant, with the radius forwarded unchanged.
        /// </summary>
        public unsafe static IImageEventLink* MakeDescreenMagazineEvent(double filterRadius)
        {
            ImageDescreenMagazineEvent* memory = (ImageDescreenMagazineEvent*)Module1.AllocateMemory(368u);
            bool constructed = false;
            try
            {
                ImageDescreenMagazineEvent* result = memory != null ? Module1.ConstructImageDescreenMagazineEvent(memory, filterRadius) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Automatic black-level event with no parameters.
        /// </summary>
        public unsafe static IImageEventLink* MakeAutoBlackLevelAdjustEvent()
        {
            ImageAutoBlackLevelAdjustEvent* memory = (ImageAutoBlackLevelAdjustEvent*)Module1.AllocateMemory(232u);
            bool constructed = false;
            try
            {
                ImageAutoBlackLevelAdjustEvent* result = memory != null ? Module1.ConstructImageAutoBlackLevelAdjustEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Background-noise event taking three components in r, g, b order, each forwarded
        /// unchanged with no clamping.
        /// </summary>
        public unsafe static IImageEventLink* MakeBackgroundNoiseEvent(int rComponent, int gComponent, int bComponent)
        {
            ImageBackgroundNoiseEvent* memory = (ImageBackgroundNoiseEvent*)Module1.AllocateMemory(368u);
            bool constructed = false;
            try
            {
                ImageBackgroundNoiseEvent* result = memory != null ? Module1.ConstructImageBackgroundNoiseEvent(memory, rComponent, gComponent, bComponent) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Bit-depth conversion event. It shares its block size and unsigned parameter with
        /// MakeConvertToGreyEvent but builds ImageConvertBitDepthEvent.
        /// </summary>
        public unsafe static IImageEventLink* MakeConvertBitDepthEvent(uint bitPerPixels)
        {
            ImageConvertBitDepthEvent* memory = (ImageConvertBitDepthEvent*)Module1.AllocateMemory(96u);
            bool constructed = false;
            try
            {
                ImageConvertBitDepthEvent* result = memory != null ? Module1.ConstructImageConvertBitDepthEvent(memory, bitPerPixels) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
        
        /// <summary>
        /// Clear event with no parameters. As in every factory here, the block is freed only if the
        /// constructor throws, and no reference to the returned object is kept.
        /// </summary>
        public unsafe static IImageEventLink* MakeClearEvent()
        {
            ImageClearEvent* memory = (ImageClearEvent*)Module1.AllocateMemory(224u);
            bool constructed = false;
            try
            {
                ImageClearEvent* result = memory != null ? Module1.ConstructImageClearEvent(memory) : null;
                constructed = true;
                return (IImageEventLink*)result;
            }
            finally
            {
                if (!constructed)
                    Module1.delete(memory);
            }
        }
    }
}
