using System;
using System.IO; 
using Almeto.Framework.Public;

using Almeto.Drones.Common;

namespace Almeto.Drones.DocumentThumbnail
{
   /// <summary>
   /// Interface for file helpers used by DocumentThumbnailDroneComponent.
   /// </summary>
   public interface IFileUtil
   {
      #region Interface
      /// <summary>
      /// Check if file is available
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="FileName">file name.</param>
      bool IsFileExists(String FileName);

      /// <summary>
      /// Get last moddified time
      /// </summary>
      /// <returns>last moddified time on success, otherwise DateTime.MinValue </returns>
      /// <param name="FileName">file name.</param>
      DateTime GetLastModifiedDate(String FileName);

      /// <summary>
      /// Create a directory
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="dirName">directory name.</param>
      bool CreateDirectory(String dirName);

      /// <summary>
      /// Delete a directory
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="dirName">directory name.</param>
      bool DeleteDirectory(String dirName);
      #endregion
   }
   
   /// <summary>
   /// Helper class for Document Thumbnail Drone Component.
   /// </summary>
   public class FileUtil : IFileUtil
   {
      #region Private Members
		private IFrameworkLogger log_ = DevNull.Instance;
		#endregion
      
      #region Constructor
      public FileUtil()
      {
         log_ = FrameworkLogger.Create(DocThumbnailConstants.tsName, "DocumentThumbnailDroneComponent");
         log_.LogEnter("DocumentThumbnailDroneComponent Constructor Enter");

         log_.LogExit("DocumentThumbnailDroneComponent Constructor Exit");
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// Check if file is available
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="FileName">file name.</param>
      public bool IsFileExists(String FileName)
      {
         log_.LogEnter("IsFileExists");
         bool ret = File.Exists(FileName);
         log_.LogExit("IsFileExists");
         return ret;
      }

      /// <summary>
      /// Get last moddified time
      /// </summary>
      /// <returns>last moddified time on success, otherwise DateTime.MinValue </returns>
      /// <param name="FileName">file name.</param>
      public DateTime GetLastModifiedDate(String FileName)
      {
         log_.LogEnter("GetLastModifiedDate");
         // File.GetLastWriteTime does not throw for a missing file; it returns a fixed early date,
         // and that keeps the cache check in the component working.
         DateTime ret = File.GetLastWriteTime(FileName);
         log_.LogExit("GetLastModifiedDate");
         return ret;
      }

      /// <summary>
      /// Create a directory
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="dirName">directory name.</param>
      public bool CreateDirectory(String dirName)
      {
         log_.LogEnter("CreateDirectory");
         bool ret = false;
         try
         {
            // Directory.CreateDirectory also succeeds when the folder already exists, so true does
            // not mean the folder is new.
            Directory.CreateDirectory(dirName);
            ret = true;
         }
         catch(Exception e)
         {
            log_.Log("Directory creation failed: " + e.ToString(), LogLevel.PRIORITY_0);
            ret = false;
         }
         log_.LogExit("CreateDirectory");
         return ret;
      }

      /// <summary>
      /// Delete a directory
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="dirName">directory name.</param>
      public bool DeleteDirectory(String dirName)
      {
         log_.LogEnter("DeleteDirectory");
         bool ret = false;
         try
         {
            // The delete is recursive and removes every generated image in the folder. Any
            // failure, such as a missing folder or a file in use, becomes false.
            Directory.Delete(dirName, true);
            ret = true;
         }
         catch(Exception e)
         {
            log_.Log("Directory deletion failed: " + e.ToString(), LogLevel.PRIORITY_0);
            ret = false;
         }
         log_.LogExit("DeleteDirectory");
         return ret;
      }
      #endregion
   }
}
