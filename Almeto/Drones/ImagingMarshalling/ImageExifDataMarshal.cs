/*
 * Wraps a native Exif data link pointer in a disposable managed object. IsValid passes the pointer
 * to the native validity check, a private helper turns native wide strings into managed strings,
 * and disposal dereferences and then deletes the native object at most once, guarded by disposed_.
 */
using System;
using System.Runtime.InteropServices;
using Almeto.Drones.ImagingInterfaces;
using Almeto.Drones.ImagingMarshalling;

namespace Almeto.Drones.ImagingMarshalling
{
    /// <summary>
    /// Marshalled access to an Exif data parser for Jpeg images
    /// that contain Exif tags.
    /// </summary>
    public class ImageExifDataMarshal : IImageExifDataMarshal
    {
        /// <summary>
        /// Native Exif data object held by this wrapper; disposal dereferences and deletes it.
        /// </summary>
        unsafe private ImageExifDataLink *exifDataLink_;
        private bool disposed_;

        public string fileName_;

        public virtual bool IsValid
        {
            get 
            {
                unsafe 
                { 
                    return ImageExifDataLinkFunctions.IsValid(this.exifDataLink_); 
                }
            }
        }

        #region Construction and Destruction
        private void ReleaseResources() {
            if (!disposed_) {
                unsafe 
                {
                    // Copies the field and skips the native calls when it is null; disposed_ is
                    // set either way, so a later call does nothing.
                    ImageExifDataLink *tmpPtr = exifDataLink_;
                    if (tmpPtr != null) {
                        ImageExifDataLinkFunctions.DereferenceDataObject(tmpPtr);
                        ImageExifDataLinkFunctions.Delete(tmpPtr);
                    }
                }
                disposed_ = true;
            }
        }

        private unsafe string MarshalConvertToString(std.WideString* str) {
            String retVal;
            // A length of 0 returns String.Empty without calling TocString; otherwise the managed
            // string is built from the pointer TocString returns.
            int strLength = (int)WideStringFunctions.Length(str);
            if (strLength > 0) {
                retVal = new string(WideStringFunctions.TocString(str));
                return retVal;
            }
            return String.Empty;
        }

        #endregion

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)]bool b) {
            if (b) {
                // Same steps as ReleaseResources: dereference, then delete, then mark disposed;
                // with b false nothing is released.
                if (!disposed_) {
                  if (this.exifDataLink_ != null) {
                    ImageExifDataLink *tmpPtr;
                    tmpPtr = exifDataLink_;
                    ImageExifDataLinkFunctions.DereferenceDataObject(tmpPtr);
                    ImageExifDataLinkFunctions.Delete(tmpPtr);
                  }
                  disposed_ = true;
                }
              }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
