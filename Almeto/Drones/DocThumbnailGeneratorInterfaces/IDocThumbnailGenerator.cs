namespace Almeto.Drones.DocThumbnailGeneratorInterfaces
{
   /// <summary>
   /// Image file formats a thumbnail can be written in.
   /// </summary>
   public enum ImageFormatEnum
   {
      Bmp,
      Tiff,
      Jpeg,
      Gif,
      Png
   }

   /// <summary>
   /// How the thumbnails are made: their size in pixels and the file format they are written in.
   /// </summary>
   public interface IThumbnailOptions
   {
      ImageFormatEnum ImageFormat { get; }
      uint ThumbnailHeight { get; set; }
      uint ThumbnailWidth { get; set; }
   }

   /// <summary>
   /// Turns documents into thumbnail image files in OutputDirectory. A document is opened to get
   /// its file id, the image is made from that id, then the document is closed.
   /// </summary>
   public interface IDocThumbnailGenerator
   {
      string OutputDirectory { get; set; }
      IThumbnailOptions Options { get; set; }

      /// <summary> Starts the document engine; true on success. </summary>
      bool Initialize();

      /// <summary> Stops the document engine and forgets every open document. </summary>
      bool UnInitialize();

      /// <summary> The file id of the opened document, 0 when it could not be opened. </summary>
      long OpenDocument(string fileName);

      /// <summary> The image file made from the open document, null on failure. </summary>
      string CreateImageFromDocument(long fileId);

      bool CloseDocument(long fileId);
   }
}
