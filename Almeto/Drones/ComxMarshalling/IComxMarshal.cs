namespace Almeto.Drones.ComxMarshalling
{
    /// <summary>
    /// Readings of one printer, taken when the object is made.
    /// </summary>
    public interface IComxMarshal
    {
        /// <summary> Ink left in cartridge 1 (color), in percent; -2 when it could not be read. </summary>
        long Cart1InkPercentage { get; }

        /// <summary> Ink left in cartridge 2 (black or photo), in percent. </summary>
        long Cart2InkPercentage { get; }

        /// <summary> True when cartridge 2 is a photo cartridge. </summary>
        bool IsPhotoCart { get; }

        /// <summary> The printer's serial number; empty when it could not be read. </summary>
        string SerialNumber { get; }
    }
}
