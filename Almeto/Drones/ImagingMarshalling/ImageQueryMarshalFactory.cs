/*
 * Produces image query marshal objects behind IImageQueryMarshalFactory, each Make method
 * forwarding its arguments unchanged to the matching static Build method of ImageQueryMarshal; the
 * methods are virtual so a subclass can return other queries.
 */
using System;
using Almeto.Drones.ImagingInterfaces;
using Almeto.Drones.ImagingMarshalling;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Almeto.Drones.Marshalling;

namespace Almeto.Drones.ImagingMarshalling {
  [Serializable]
  public class ImageQueryMarshalFactory:IImageQueryMarshalFactory {
    
    public virtual IImageQueryMarshal MakeMagicChopRectQuery(int minSubImgSpacingPixels, short r, short g, short b) {
      return ImageQueryMarshal.BuildMagicChopRectQuery(minSubImgSpacingPixels, r, g, b);
    }

    /// <summary>
    /// Colour arguments are left out here, so whatever colours apply are settled inside the
    /// one-argument Build overload.
    /// </summary>
    public virtual IImageQueryMarshal MakeMagicChopRectQuery(int minSubImgSpacingPixels) {
      return ImageQueryMarshal.BuildMagicChopRectQuery(minSubImgSpacingPixels);
    }

    public virtual IImageQueryMarshal MakeAutoCropRectQuery(int r, int g, int b) {
      return ImageQueryMarshal.BuildAutoCropRectQuery(r, g, b);
    }

    public virtual IImageQueryMarshal MakeManualRedEyeRectQuery(Point queryPoint) {
      return ImageQueryMarshal.BuildManualRedEyeRectQuery(queryPoint);
    }

    #region constructors and Disposers

    public ImageQueryMarshalFactory() {
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
    }

    
    /// <summary>
    /// Calls the virtual Dispose(true) so a subclass override runs, then suppresses finalization
    /// for this instance.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion constructors and Disposers
  }
}
