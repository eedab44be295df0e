/*
 * Holds the reply codes, logger name, temporary directory settings and persistent-store paths used
 * by the thumbnail drone and its component.
 */
namespace Almeto.Drones.DocumentThumbnail
{
   /// <summary>
   /// Document Thumbnail drone component enums.
   /// </summary>
   public enum DocThumbnailResponseEnum
   {
      /// <summary>
      /// Replies carry these as names from ToString, such as "ALMETO_INVALID_PARAM", not as
      /// numbers.
      /// </summary>
      ALMETO_SUCCESS                 = 0,
      ALMETO_FAIL                    = 1,
      ALMETO_USER_CANCEL             = 2,
      ALMETO_INVALID_PARAM           = 3,
      ALMETO_FILE_NOT_FOUND          = 4     
   };

   class DocThumbnailConstants
	{
      public const string tsName                      = "Almeto.Drones.DocumentThumbnail";
      public const string dirExtension                = ".docThumbNail";
      /// <summary>
      /// Upper bound on attempts to create the temporary directory during initialization.
      /// </summary>
      public const int noOfRetires                    = 10;
	}

   class PDSKey
   {
      public const string KeyPdsRootPath_             = @"\Drones\DocumnetThumbnailDrone\";
      public const string KeyDefaultsRootPath_        = @"\Drones\DocumnetThumbnailDrone\Defaults\";
      /// <summary>
      /// Read only when a request's height or width cannot be converted, and applied only if the
      /// stored value is an Int64.
      /// </summary>
      public const string KeyDefaultThumbnailHeight   = @"\Drones\DocumnetThumbnailDrone\Defaults\DefaultThumbnailHeight\";
      public const string KeyDefaultThumbnailWidth    = @"\Drones\DocumnetThumbnailDrone\Defaults\DefaultThumbnailWidth\";
   }
}
