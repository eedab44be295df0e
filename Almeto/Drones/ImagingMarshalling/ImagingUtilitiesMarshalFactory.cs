/*
 * Creates the imaging marshal objects (band-wise image, utilities, settings and EXIF data) behind
 * IImagingUtilitiesMarshalFactory; each call constructs a new instance from the given file name or
 * arguments, and the virtual methods let a subclass swap in other types.
 */
using System;
using Almeto.Drones.ImagingInterfaces;
using Almeto.Drones.ImagingMarshalling;
using System.Runtime.InteropServices;

namespace Almeto.Drones.ImagingMarshalling {
  [Serializable]
  public class ImagingUtilitiesMarshalFactory:IImagingUtilitiesMarshalFactory {
    
    public virtual IImageByBandMarshal MakeImageByBandMarshal(string fileName, int vertSize, int horizontalRes, int verticalRes) {
      return new  ImageByBand(fileName, vertSize, horizontalRes, verticalRes);
    }

    /// <summary>
    /// Passes 0 for both horizontal and vertical resolution to the four-argument overload, so a
    /// subclass overriding that overload also changes this one.
    /// </summary>
    public virtual IImageByBandMarshal MakeImageByBandMarshal(string fileName, int vertSize) {
      return MakeImageByBandMarshal(fileName, vertSize, 0, 0);
    }

    public virtual IImagingUtilitiesMarshal MakeImagingUtilitiesMarshal(string fileName) {
      return new ImagingUtilitiesMarshal(fileName);
    }

    public virtual IImagingSettingsMarshal MakeImagingSettingsMarshal() {
      return new ImagingSettingsMarshal();
    }

    public virtual IImageExifDataMarshal MakeImagingExifDataMarshal(string fileName) {
      return new ImageExifDataMarshal(fileName);
    }
    
    
    #region constructors and Disposers

    public ImagingUtilitiesMarshalFactory() {
    }

    /// <summary>
    /// Empty here; the U1 attribute marshals the flag as a one-byte value.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b) {
    }

    
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion constructors and Disposers
  }
}
