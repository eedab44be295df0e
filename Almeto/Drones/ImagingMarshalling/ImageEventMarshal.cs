using System;
using System.Runtime.InteropServices;
using Almeto.Framework.Public;
using Almeto.Drones.ImagingInterfaces;

namespace Almeto.Drones.ImagingMarshalling
{
    public partial class ImageEventMarshal: IImageEventMarshal
    {
        /// <summary>
        /// Native event made by one of the static Build methods. Nothing else assigns it, so it
        /// stays null for an instance made with the public constructor.
        /// </summary>
        private unsafe IImageEventLink* imgEventLinkObj_;
        private bool bDisposed_;

        /// <summary>
        /// Every Build method returns a fresh marshal wrapping its own native event. If the factory
        /// call throws, the exception propagates, the exit entry is not logged and no marshal is
        /// returned. Degrees pass through unchanged, so 450 reaches the native factory as 450, not
        /// 90.
        /// </summary>
        public static ImageEventMarshal BuildRotateEvent(double degrees)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildRotateEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeRotateEvent(degrees); }
            log.LogExit("BuildRotateEvent");

            return iem;
        }

        /// <summary>
        /// Takes no arguments. Mirror and flip come from separate factory calls and yield distinct
        /// native events.
        /// </summary>
        public static ImageEventMarshal BuildMirrorEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildMirrorEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeMirrorEvent(); }
            log.LogExit("BuildMirrorEvent");

            return iem;
        }

        public static ImageEventMarshal BuildAutoRedEyeEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAutoRedEyeEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAutoRedEyeEvent(); }
            log.LogExit("BuildAutoRedEyeEvent");

            return iem;
        }

        public static ImageEventMarshal BuildFlipEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildFlipEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeFlipEvent(); }
            log.LogExit("BuildFlipEvent");

            return iem;
        }

        /// <summary>
        /// Overload without a colour. The three-argument overload below passes r, g and b to the
        /// native factory instead.
        /// </summary>
        public static ImageEventMarshal BuildAutoCropEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAutoCropEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAutoCropEvent(); }
            log.LogExit("BuildAutoCropEvent");

            return iem;
        }

        /// <summary>
        /// The colour components go through as ints with no clamping, so 300 is passed as 300.
        /// </summary>
        public static ImageEventMarshal BuildAutoCropEvent(int r, int g, int b)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAutoCropEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe 
            { 
                iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAutoCropEvent(r, g, b);
            }
            log.LogExit("BuildAutoCropEvent");

            return iem;
        }

        /// <summary>
        /// The file name goes to the native factory as given. A null or empty name is not rejected
        /// here.
        /// </summary>
        public static ImageEventMarshal BuildSaveEvent(String fileName)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildSaveEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeSaveEvent(fileName); }
            log.LogExit("BuildSaveEvent");

            return iem;
        }

        public static ImageEventMarshal BuildConvertToGreyEvent(int bitsPerPixels)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildConvertToGreyEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            // Convert.ToInt32 of an int returns it unchanged, and the uint cast keeps 8 as 8. In
            // an unchecked context, -1 would become 4294967295.
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeConvertToGreyEvent((uint)Convert.ToInt32(bitsPerPixels)); }
            log.LogExit("BuildConvertToGreyEvent");

            return iem;
        }

        /// <summary>
        /// The brightness value is passed unchanged, with no range check here.
        /// </summary>
        public static ImageEventMarshal BuildAdjustBrightnessEvent(double britValue)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAdjustBrightnessEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAdjustBrightnessEvent(britValue); }
            log.LogExit("BuildAdjustBrightnessEvent");

            return iem;
        }

        /// <summary>
        /// Two-factor overload. X, Y and preserveAspectRatio go through separately, and this code
        /// does not reconcile the flag with unequal factors such as 2.0 and 0.5.
        /// </summary>
        public static ImageEventMarshal BuildScaleByFactorEvent(double scaleFactorX, double scaleFactorY,
                                                                bool preserveAspectRatio)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildScaleByFactorEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe
            {
                iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeScaleByFactorEvent(scaleFactorX, scaleFactorY,
                                                                                    preserveAspectRatio);
            }
            log.LogExit("BuildScaleByFactorEvent");

            return iem;
        }

        /// <summary>
        /// Single-factor overload. The native factory receives one factor, not a copy for each
        /// axis.
        /// </summary>
        public static ImageEventMarshal BuildScaleByFactorEvent(double scaleFactor, bool preserveAspectRatio)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildScaleByFactorEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeScaleByFactorEvent(scaleFactor, preserveAspectRatio); }
            log.LogExit("BuildScaleByFactorEvent");

            return iem;
        }

        /// <summary>
        /// Percent variants stay separate native events from the factor variants. No conversion
        /// such as 50 to 0.5 is done here.
        /// </summary>
        public static ImageEventMarshal BuildScaleByPercentEvent(double scalePercentFactorX,
                                                         double scalePercentFactorY, bool preserveAspectRatio)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildScaleByPercentEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe
            {
                iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeScaleByPercentEvent(scalePercentFactorX,
                                                                                     scalePercentFactorY,
                                                                                     preserveAspectRatio);
            }

            log.LogExit("BuildScaleByPercentEvent");

            return iem;
        }

        /// <summary>
        /// One-value percent overload, paired with preserveAspectRatio.
        /// </summary>
        public static ImageEventMarshal BuildScaleByPercentEvent(double scalePercentFactor,
                                                                bool preserveAspectRatio)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildScaleByPercentEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeScaleByPercentEvent(scalePercentFactor, preserveAspectRatio); }
            log.LogExit("BuildScaleByPercentEvent");

            return iem;
        }

        /// <summary>
        /// The value and both bounds are passed as given. Nothing here checks that rangeMin is
        /// below rangeMax, or that the value lies between them.
        /// </summary>
        public static ImageEventMarshal BuildAdjustExposureEvent(double adjustExposureValue, double rangeMin, double rangeMax)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAdjustExposureEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe
            {
                iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAdjustExposureEvent(
                    adjustExposureValue, rangeMin, rangeMax);
            }
            log.LogExit("BuildAdjustExposureEvent");

            return iem;
        }

        public static ImageEventMarshal BuildAdjustHistogramEvent(double adjustHistogramValue)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAdjustHistogramEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAdjustHistogramEvent(adjustHistogramValue); }
            log.LogExit("BuildAdjustHistogramEvent");

            return iem;
        }

        public static ImageEventMarshal BuildAdjustSharpnessEvent(double adjustSharpnessValue)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAdjustSharpnessEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAdjustSharpnessEvent(adjustSharpnessValue); }
            log.LogExit("BuildAdjustSharpnessEvent");

            return iem;
        }

        public static ImageEventMarshal BuildSepiaEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildSepiaEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeSepiaEvent(); }
            log.LogExit("BuildSepiaEvent");

            return iem;
        }

        /// <summary>
        /// UInt16 limits degree to 0..65535, so callers holding an int need an explicit cast.
        /// </summary>
        public static ImageEventMarshal BuildAntiqueGrayEvent(UInt16 degree)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAntiqueGrayEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAntiqueGrayEvent(degree); }
            log.LogExit("BuildAntiqueGrayEvent");

            return iem;
        }

        /// <summary>
        /// Same parameter rule as the antique gray event: degree is a UInt16 in 0..65535.
        /// </summary>
        public static ImageEventMarshal BuildAntiqueWhiteEvent(UInt16 degree)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAntiqueWhiteEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAntiqueWhiteEvent(degree); }
            log.LogExit("BuildAntiqueWhiteEvent");

            return iem;
        }

        public static ImageEventMarshal BuildGammaEvent(double amount)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildGammaEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeGammaEvent(amount); }
            log.LogExit("BuildGammaEvent");

            return iem;
        }

        /// <summary>
        /// Built through MakeBackgroundNoiseEvent, whose name differs from this method's. The
        /// components go through as unclamped ints.
        /// </summary>
        public static ImageEventMarshal BuildReduceBackgroundNoiseEvent(int rComponent, int gComponent,
                                                                        int bComponent)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildReduceBackgroundNoiseEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe
            {
                iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeBackgroundNoiseEvent(rComponent, gComponent,
                                                                                      bComponent);
            }
            log.LogExit("BuildReduceBackgroundNoiseEvent");

            return iem;
        }

        /// <summary>
        /// growFrame is handed straight to the native deskew factory.
        /// </summary>
        public static ImageEventMarshal BuildDeskewEvent(bool growFrame)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDeskewEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDeskewEvent(growFrame); }
            log.LogExit("BuildDeskewEvent");

            return iem;
        }

        public static ImageEventMarshal BuildAdjustContrastEvent(double amount)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAdjustContrastEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAdjustContrastEvent(amount); }
            log.LogExit("BuildAdjustContrastEvent");

            return iem;
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException for amounts outside -32768..32767, for example
        /// 40000. In that case no event is built and the exit is not logged.
        /// </summary>
        public static ImageEventMarshal BuildGaussianBlurEvent(int amount)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildGaussianBlurEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeGaussianBlurEvent(Convert.ToInt16(amount)); }
            log.LogExit("BuildGaussianBlurEvent");

            return iem;
        }

        public static ImageEventMarshal BuildHueEvent(double amount)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildHueEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeHueEvent(amount); }
            log.LogExit("BuildHueEvent");

            return iem;
        }

        /// <summary>
        /// Each descreen variant is a distinct native event. The filter radius goes through
        /// unchanged.
        /// </summary>
        public static ImageEventMarshal BuildDescreenLithographEvent(double filterRadius)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDescreenLithographEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDescreenLithographEvent(filterRadius); }
            log.LogExit("BuildDescreenLithographEvent");

            return iem;
        }

        public static ImageEventMarshal BuildDescreenNewspaperEvent(double filterRadius)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDescreenNewspaperEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDescreenNewspaperEvent(filterRadius); }
            log.LogExit("BuildDescreenNewspaperEvent");

            return iem;
        }

        public static ImageEventMarshal BuildDescreenMagazineEvent(double filterRadius)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDescreenMagazineEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDescreenMagazineEvent(filterRadius); }
            log.LogExit("BuildDescreenMagazineEvent");

            return iem;
        }

        public static ImageEventMarshal BuildSaturationEvent(double amount)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildSaturationEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeSaturationEvent(amount); }
            log.LogExit("BuildSaturationEvent");

            return iem;
        }

        /// <summary>
        /// Log entries for this method drop the trailing "Event", so search logs for
        /// BuildDespeckleEventWithMedianFilterY. filterSize is passed unchecked.
        /// </summary>
        public static ImageEventMarshal BuildDespeckleEventWithMedianFilterYEvent(int filterSize)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDespeckleEventWithMedianFilterY");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDespeckleEventWithFilterY(filterSize); }
            log.LogExit("BuildDespeckleEventWithMedianFilterY");

            return iem;
        }

        /// <summary>
        /// As with the Y variant, the log name omits the trailing "Event", and filterSize is passed
        /// unchecked.
        /// </summary>
        public static ImageEventMarshal BuildDespeckleEventWithMedianFilterRGBEvent(int filterSize)
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildDespeckleEventWithMedianFilterRGB");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeDespeckleEventWithFilterRGB(filterSize); }
            log.LogExit("BuildDespeckleEventWithMedianFilterRGB");

            return iem;
        }

        public static ImageEventMarshal BuildAutoBlackLevelAdjustEvent()
        {
            // Code here builds a transformation event
            // and stashes it into our IImageEvent member.
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildAutoBlackLevelAdjustEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeAutoBlackLevelAdjustEvent(); }
            log.LogExit("BuildAutoBlackLevelAdjustEvent");

            return iem;
        }

        public static ImageEventMarshal BuildClearEvent()
        {
            FrameworkLogger log = new FrameworkLogger("Almeto.Drones.ImagingMarshalling", "ImageEventMarshal");
            log.LogEnter("BuildClearEvent");

            ImageEventMarshal iem = new ImageEventMarshal();
            unsafe { iem.imgEventLinkObj_ = ImageEventLinkFactory.MakeClearEvent(); }
            log.LogExit("BuildClearEvent");

            return iem;
        }

        /// <summary>
        /// Returns the stored pointer itself, not a copy, so the native event is shared with the
        /// caller. It is null if no Build method set it.
        /// </summary>
        public unsafe IImageEventLink* GetEvent() { return imgEventLinkObj_; }

        #region Construction and Destruction
        /// <summary>
        /// Only clears the disposed flag. The event pointer is left null, so usable instances come
        /// from the Build methods.
        /// </summary>
        public ImageEventMarshal()
        {
            bDisposed_ = false;
        }
        #endregion
        
        #region Dispose Interface

        /// <summary>
        /// Releases only when called with true. A call with false does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool b) {
            if (b) {
                ReleaseResources();
            }
        }

        /// <summary>
        /// Release runs before finalization is suppressed. If the release throws, the object stays
        /// registered for finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
