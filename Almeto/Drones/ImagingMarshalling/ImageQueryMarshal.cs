/*
 * Builds native image query objects through ImageQueryLinkFactory and exposes the resulting raw
 * pointer. The constructor is private, so the static builders are the only way to get an instance;
 * each one logs entry, stores the factory's pointer in the new object and logs exit. Callers then
 * read the pointer through GetQueryLink.
 */
using System;
using System.Runtime.InteropServices;
using Almeto.Framework.Public;
using Almeto.Drones.ImagingInterfaces;


namespace Almeto.Drones.ImagingMarshalling
{
    /// <summary>
    /// Marshalled access to ImageQuery code. This is used for querying images
    /// for bounding rectangles, for example.
    /// </summary>
    public class ImageQueryMarshal : IImageQueryMarshal
    {
        #region Getters and Setters

        private unsafe IImageQueryLink* imgQueryLink_;
        private FrameworkLogger log_;
        private string tsName_;

        /// <summary>
        /// This overload passes the spacing together with Int16 colour components to the factory;
        /// the one-argument overload below passes only the spacing.
        /// </summary>
        public static ImageQueryMarshal BuildMagicChopRectQuery(int minSubImgSpacingPixels,
                                                                Int16 r, Int16 g, Int16 b)
        {
            FrameworkLogger log = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            log.LogEnter("BuildMagicChopRectQuery");

            ImageQueryMarshal iQm = new ImageQueryMarshal();
            unsafe
            {
                iQm.imgQueryLink_ = ImageQueryLinkFactory.MakeMagicChopRectQuery(minSubImgSpacingPixels, r, g, b);
            }
            log.LogExit("BuildMagicChopRectQuery");

            return iQm;
        }

        public static ImageQueryMarshal BuildMagicChopRectQuery(int minSubImgSpacingPixels)
        {
            FrameworkLogger log = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            log.LogEnter("BuildMagicChopRectQuery");

            ImageQueryMarshal iQm = new ImageQueryMarshal();
            unsafe
            {
                iQm.imgQueryLink_ = ImageQueryLinkFactory.MakeMagicChopRectQuery(minSubImgSpacingPixels);
            }
            log.LogExit("BuildMagicChopRectQuery");

            return iQm;
        }

        /// <summary>
        /// Takes colour components as int, unlike the Int16 components of BuildMagicChopRectQuery.
        /// </summary>
        public static ImageQueryMarshal BuildAutoCropRectQuery(int r, int g, int b)
        {
            FrameworkLogger log = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            log.LogEnter("BuildAutoCropRectQuery");

            ImageQueryMarshal iQm = new ImageQueryMarshal();
            unsafe
            {
                iQm.imgQueryLink_ = ImageQueryLinkFactory.MakeAutoCropRectQuery(r, g, b);
            }

            log.LogExit("BuildAutoCropRectQuery");

            return iQm;
        }

        /// <summary>
        /// Returns the stored pointer itself, not a copy of the native object, so every caller
        /// works on the same query object.
        /// </summary>
        public unsafe IImageQueryLink* GetQueryLink() { return imgQueryLink_; }

        #endregion

        #region Underlying implementation
        private void ReleaseResources() {
        }
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// Sets tsName_ and log_; the static builders log through their own local logger, not log_.
        /// </summary>
        private ImageQueryMarshal() {
            tsName_ = "Almeto.Drones.ImagingMarshalling";
            log_ = FrameworkLogger.Create(tsName_, "ImageQueryMarshal");
        }
        #endregion
                                                       
        #region Dispose Interface

        /// <summary>
        /// Only the path with b true calls ReleaseResources; Dispose() passes true and then
        /// suppresses finalization.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool b) {
            if (b) {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
