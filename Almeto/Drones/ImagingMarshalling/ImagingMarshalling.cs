/*
 * Wraps pointers to native image-query objects for managed callers, and copies managed strings
 * into unmanaged buffers. Each static Build method creates an instance through the protected
 * constructor, which sets up logging. It then stores the IImageQueryLink pointer returned by a
 * Module1 call, with enter and exit logging around the work. GetQueryLink hands that pointer back.
 * BuildImageAnalysisQuery returns an ImageAnalysisQueryMarshal typed as the base class.
 * StringAdapter makes two unmanaged copies of its string when constructed, and its pointer
 * conversions stay usable until Dispose frees them.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.Common;
using Almeto.Drones.ImagingInterfaces;
using Almeto.Framework.Public;

namespace Almeto.Drones.ImagingMarshalling
{    
    /// <summary>
    /// Instances can only be created through the static Build methods, because the constructor is
    /// protected; each one holds a single native query pointer.
    /// </summary>
    public class ImageQueryMarshal : IImageQueryMarshal
    {
        /// <summary>
        /// Null until a Build method assigns the pointer returned by Module1.
        /// </summary>
        protected unsafe IImageQueryLink* imgQueryLink_;
        protected FrameworkLogger log_;
        protected string tsName_;


        /// <summary>
        /// This overload passes the r, g, b thresholds through as shorts along with the spacing;
        /// the other overload passes only the spacing.
        /// </summary>
        public static unsafe ImageQueryMarshal BuildMagicChopRectQuery(int minSubImgSpacingPixels, short r, short g, short b)
        {
            // The method is static, so it creates its own logger instead of using the instance's
            // log_.
            FrameworkLogger logger = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            logger.LogEnter("BuildMagicChopRectQuery");
            ImageQueryMarshal iqm = new ImageQueryMarshal();
            // The pointer is assigned after construction, so tsName_ and log_ are already set when
            // it is stored.
            iqm.imgQueryLink_ = Module1.CreateMagicChopQueryWithThresholds(minSubImgSpacingPixels, r, g, b);
             
            logger.LogExit("BuildMagicChopRectQuery");
            return iqm;
        }

        public static unsafe ImageQueryMarshal BuildMagicChopRectQuery(int minSubImgSpacingPixels)
        {
            FrameworkLogger logger = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            logger.LogEnter("BuildMagicChopRectQuery");
            ImageQueryMarshal iqm = new ImageQueryMarshal();
            iqm.imgQueryLink_ = Module1.CreateMagicChopQuery(minSubImgSpacingPixels);
                       
            logger.LogExit("BuildMagicChopRectQuery");
            return iqm;
        }

        /// <summary>
        /// Unlike the chop overload, this one takes the colour components as ints.
        /// </summary>
        public static unsafe ImageQueryMarshal BuildAutoCropRectQuery(int r, int g, int b)
        {
            FrameworkLogger logger = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            logger.LogEnter("BuildAutoCropRectQuery");
            ImageQueryMarshal iqm = new ImageQueryMarshal();
            iqm.imgQueryLink_ = Module1.CreateAutoCropQuery(r, g, b);

            logger.LogExit("BuildAutoCropRectQuery");
            return iqm;
        }

        public static unsafe ImageQueryMarshal BuildImageAnalysisQuery()
        {
            FrameworkLogger logger = FrameworkLogger.Create("Almeto.Drones.ImagingMarshalling", "ImageQueryMarshal");
            logger.LogEnter("BuildImageAnalysisQuery");
            // Builds the subclass but returns it as the base type, so callers must cast to reach
            // ImageAnalysisQueryMarshal members.
            ImageQueryMarshal iqm = new ImageAnalysisQueryMarshal();
            iqm.imgQueryLink_ = Module1.CreateAnalysisQuery();
            logger.LogExit("BuildImageAnalysisQuery");
            return iqm;
        
        }
  
        /// <summary>
        /// Returns the stored pointer itself, so the caller and this instance refer to the same
        /// native object.
        /// </summary>
        public unsafe IImageQueryLink* GetQueryLink()
        {
            return imgQueryLink_;
        }

        private void Cleanup()
        {
        }

        /// <summary>
        /// tsName_ is set first because the logger is created from it.
        /// </summary>
        protected ImageQueryMarshal()
        {
            tsName_ = "Almeto.Drones.ImagingMarshalling";
            log_ = FrameworkLogger.Create(tsName_, "ImageQueryMarshal");
        }
        

        //================================
        // Dispose/Finalize Pattern
        //================================
        protected virtual void Dispose(bool disposing)
        {
            // Cleanup runs only when Dispose() calls this method with disposing set to true.
            if (disposing)
            {
                Cleanup();
            }
        }
        public void Dispose()
        {
            // Tell the garbage collector not to call the finalizer  
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    //
    // Provide a convenient way
    // to convert a string to the
    // unsigned char*
    //
    class StringAdapter : IDisposable
    {
        private IntPtr strPtr_;
        private IntPtr uniPtr_;

        public StringAdapter(String str)
        {
            // Copies the text into unmanaged memory as null-terminated bytes in the system ANSI
            // code page, and again as UTF-16 for the char* conversion. A null string gives
            // IntPtr.Zero, and freeing IntPtr.Zero does nothing.
            strPtr_ = Marshal.StringToHGlobalAnsi(str);
            uniPtr_ = Marshal.StringToHGlobalUni(str);
            
        }

        private void Cleanup()
        {
            Marshal.FreeHGlobal(strPtr_);
        }
        
        /// <summary>
        /// The returned pointer addresses the UTF-16 buffer this adapter owns, so it must not be
        /// used after Dispose.
        /// </summary>
        public static unsafe implicit operator char*(StringAdapter sa)
        {
            return ((char*) sa.uniPtr_.ToPointer());
        }
        
        /// <summary>
        /// Also a buffer this adapter owns, so the same lifetime as the char* conversion applies.
        /// </summary>
        public static unsafe implicit operator sbyte*(StringAdapter sa)
        {
            return ((sbyte*) sa.strPtr_.ToPointer());
        }

        //================================
        // Dispose/Finalize Pattern
        //================================
        protected virtual void Dispose(bool disposing)
        {
            // Both buffers are freed only when disposing is true; after that, neither conversion
            // gives a usable pointer.
            if (disposing)
            {
                Marshal.FreeHGlobal(strPtr_);
                Marshal.FreeHGlobal(uniPtr_);
            }
        }
        public void Dispose()
        {
            // Tell the garbage collector not to call the finalizer  
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
