using System;
using System.IO;

using Almeto.Drones.Common;
using Almeto.Drones.Common.Messages;
using Almeto.Drones.DocThumbnailGeneratorInterfaces;
using Almeto.Framework.Public;

namespace Almeto.Drones.DocumentThumbnail
{
   /// <summary>
   /// Interface for DocumentThumbnailDroneComponent.
   /// </summary>
   public interface IDocumentThumbnailDroneComponent : IInitializable
   {
      #region Interface
      void UnInitialize();
      /// <summary>
      /// Fills the reply passed in by reference and returns the code the caller writes into
      /// ReturnCode.
      /// </summary>
      DocThumbnailResponseEnum CreateImageFromDocument(DocumentThumbnailThumbnailReqMsg request, ref DocumentThumbnailThumbnailRspMsg reply);
      void InjectPersistentDataStore(IPersistentDataStore2 pds);
      void InjectIDocThumbnailGenerator(IDocThumbnailGenerator docThumbnailGeneratorImpl);
      #endregion
   }

   /// <summary>
   /// DocumentThumbnailDroneComponent class.
   /// </summary>
   public class DocumentThumbnailDroneComponent : IDocumentThumbnailDroneComponent
   {
      #region Private Members
      private IDocThumbnailGenerator docThumbnailGeneratorImpl_;
		  private IFrameworkLogger log_ = DevNull.Instance;
      private string tempDirectory_ = string.Empty;
      private IFileUtil fileUtilImpl_;
      private DataStore imageCache_;
      private IPersistentDataStore2 pds_;
      #endregion

      #region Properties
      public IPersistentDataStore2 Pds
      {
         get { return pds_; }
         set { pds_ = value; }
      }

      public IDocThumbnailGenerator DocThumbnailGenImpl
      {
         get { return docThumbnailGeneratorImpl_; }
         set { docThumbnailGeneratorImpl_ = value; }
      }
      #endregion

      #region Constructor
      public DocumentThumbnailDroneComponent(IFileUtil fileUtilImpl)
      {
         log_ = FrameworkLogger.Create(DocThumbnailConstants.tsName, "DocumentThumbnailDroneComponent");
         log_.LogEnter("DocumentThumbnailDroneComponent Constructor Enter");

         fileUtilImpl_ = fileUtilImpl;
         // The cache maps a document path to the image path made for it, and the path plus "\0size"
         // to the size it was made at; it lasts for the life of the component.
         imageCache_ = new DataStore();

         log_.LogExit("DocumentThumbnailDroneComponent Constructor Exit");
      }
      #endregion

      #region Public Methods
      /// <summary>
      /// intializes the Document Thumbnail Drone component
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      public bool Initialize()
      {
         log_.LogEnter("DocumentThumbnailDroneComponent.Initialize");

         bool result = false;

         // The generator must be injected before this call, because the temporary folder is handed
         // to it as its output directory.
         if (docThumbnailGeneratorImpl_ == null || fileUtilImpl_ == null)
         {
            result = false;
         }
         else
         {
            // create a temp directory
            bool tempDirStatus = CreateTempDirectory();
            if (tempDirStatus)
            {
               docThumbnailGeneratorImpl_.OutputDirectory = tempDirectory_;
               log_.Log("Temporary directory successfully created", LogLevel.PRIORITY_4);
            }
            else
            {
               log_.Log("Temporary directory creation failed", LogLevel.PRIORITY_0);
            }

            // Initialize Document Thumbnail Generator
            bool docThumbnailGenStatus = docThumbnailGeneratorImpl_.Initialize();
            if (docThumbnailGenStatus)
            {
               log_.Log("Document Thumbnail Generator successfully initialized", LogLevel.PRIORITY_4);
            }
            else
            {
               log_.Log("Document Thumbnail Generator initialization failed", LogLevel.PRIORITY_0);
            }

            result = docThumbnailGenStatus && tempDirStatus;
         }

         log_.LogExit("DocumentThumbnailDroneComponent.Initialize");

         return result;
      }

      /// <summary>
      /// Uninitialize the Document Thumbnail Drone component
      /// </summary>
      public void UnInitialize()
      {
         log_.LogEnter("Uninitialize");

         // Order matters: the generator is stopped before its output folder is deleted.
         if (docThumbnailGeneratorImpl_ != null)
         {
            docThumbnailGeneratorImpl_.UnInitialize();
            docThumbnailGeneratorImpl_ = null;
         }

         if (imageCache_ != null)
         {
            imageCache_ = null;
         }

         if (fileUtilImpl_ != null)
         {
            // Deleting the folder removes every cached image, so the cache is dropped before this.
            fileUtilImpl_.DeleteDirectory(tempDirectory_);
            fileUtilImpl_ = null;
         }

         log_.LogExit("Uninitialize");
      }

      /// <summary>
      /// Create an image from the document
      /// </summary>
      /// <param name="request">Contains the file name to convert to image and thumbnail parameters.</param>
      /// <param name="reply">Generated argument to contain image file name.</param>
      /// <returns>Method returns DocThumbnailResponseEnum error codes.</returns> 
      public DocThumbnailResponseEnum CreateImageFromDocument(DocumentThumbnailThumbnailReqMsg request, ref DocumentThumbnailThumbnailRspMsg reply)
      {
         log_.LogEnter("CreateImageFromDocument");

         DocThumbnailResponseEnum rc = DocThumbnailResponseEnum.ALMETO_FAIL;

         // The ids are copied first so the reply carries them on every return code, including
         // FILE_NOT_FOUND.
         reply.UniqueId = request.UniqueId;
         reply.FileName = request.FileName;

         // Check if file exists
         if (!fileUtilImpl_.IsFileExists(request.FileName))
         {
            rc = DocThumbnailResponseEnum.ALMETO_FILE_NOT_FOUND;
         }
         // Check in Image cache and return the previously generated image file
         else if (IsImageFileAvailableInCache(request.FileName) &&
                  (imageCache_.Get(request.FileName + "\0size") as String) == request.Height + "x" + request.Width)
         {
            reply.ImageFileName = imageCache_.Get(request.FileName) as String;
            rc = DocThumbnailResponseEnum.ALMETO_SUCCESS;
         }
         // Create image
         else
         {
            // Returns null on failure; the cache is then left unchanged and rc stays
            // ALMETO_FAIL.
            string imageFileName = CreateImageFile(request);
            if (imageFileName != null)
            {
               reply.ImageFileName = imageFileName;
               imageCache_.Set(request.FileName, imageFileName);
               imageCache_.Set(request.FileName + "\0size", request.Height + "x" + request.Width);
               rc = DocThumbnailResponseEnum.ALMETO_SUCCESS;
            }
         }

         log_.LogExit("CreateImageFromDocument");

         return rc;
      }

      /// <summary>
      /// Inject a PDS instance.
      /// </summary>
      /// <returns>none</returns>
      /// <param name="pds">reference to PDS instance</param>
      public void InjectPersistentDataStore(IPersistentDataStore2 pds)
      {
         log_.LogEnter("InjectPersistentDataStore");

         if (pds == null)
         {
            log_.Log("PersistentDatastore is null", LogLevel.PRIORITY_0);
         }
         else
         {
            pds_ = pds;
         }

         log_.LogExit("InjectPersistentDataStore");
      }

      /// <summary>
      /// Inject an IDocThumbnailGenerator instance.
      /// </summary>
      /// <returns>none</returns>
      /// <param name="docThumbnailGeneratorImpl">reference to IDocThumbnailGenerator component.</param>
      public void InjectIDocThumbnailGenerator(IDocThumbnailGenerator docThumbnailGeneratorImpl)
      {
         log_.LogEnter("InjectIDocThumbnailGenerator");

         if (docThumbnailGeneratorImpl == null)
         {
            log_.Log("InjectIDocThumbnailGenerator is null", LogLevel.PRIORITY_0);
         }
         else
         {
            docThumbnailGeneratorImpl_ = docThumbnailGeneratorImpl;
         }

         log_.LogExit("InjectIDocThumbnailGenerator");
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// Check if image file is available in the cache
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      /// <param name="FileName">file name to convert to image.</param>
      private bool IsImageFileAvailableInCache(string FileName)
      {
         log_.LogEnter("IsImageFileAvailableInCache");

         if (imageCache_ == null)
         {
            log_.Log("Image File not available in cache", LogLevel.PRIORITY_4);
            log_.LogExit("IsImageFileAvailableInCache");
            return false;
         }

         string ImageFileName = imageCache_.Get(FileName) as String;

         if (ImageFileName == null)
         {
            log_.Log("Image File not available in cache", LogLevel.PRIORITY_4);
            log_.LogExit("IsImageFileAvailableInCache");
            return false;
         }

         DateTime srcFileLastModifiedTime = fileUtilImpl_.GetLastModifiedDate(FileName);
         // If the image file is gone, the times compare with DateTime.MinValue or another very
         // early value, which normally makes the document look newer, so the image is made again.
         DateTime imageFileLastModifiedTime = fileUtilImpl_.GetLastModifiedDate(ImageFileName);

         if (srcFileLastModifiedTime > imageFileLastModifiedTime)
         {
            log_.Log("Image File not available in cache", LogLevel.PRIORITY_4);
            log_.LogExit("IsImageFileAvailableInCache");
            return false;
         }

         log_.Log("Image File available in cache", LogLevel.PRIORITY_4, LogLevel.PRIORITY_4);
         log_.LogExit("IsImageFileAvailableInCache");
         return true;
      }

      /// <summary>
      /// does the actual image creation
      /// </summary>
      /// <returns>image file name on success, otherwise null </returns>
      /// <param name="request">document thumbnail request.</param>
      private string CreateImageFile(DocumentThumbnailThumbnailReqMsg request)
      {
         string fileName   = request.FileName;
         string imageFile  = null;

         try
         {
            // Try to get thumbnail height and width flags from the message
            docThumbnailGeneratorImpl_.Options.ThumbnailHeight = Convert.ToUInt32(request.Height);
            docThumbnailGeneratorImpl_.Options.ThumbnailWidth = Convert.ToUInt32(request.Width);
         }
         catch
         {
            // Message attribute value is empty
            // Fetch the default values from the persistent data store
            object value = pds_.Get(PDSRootKey.PDSRootKey_ExactMatch, PDSKey.KeyDefaultThumbnailHeight);
            // A default is applied only when it is stored as Int64; otherwise the generator keeps
            // whatever size it had from an earlier request.
            if (value != null && value is Int64)
            {
               // Set default height
               docThumbnailGeneratorImpl_.Options.ThumbnailHeight = Convert.ToUInt32(value);
            }

            value = pds_.Get(PDSRootKey.PDSRootKey_ExactMatch, PDSKey.KeyDefaultThumbnailWidth);
            if (value != null && value is Int64)
            {
               // Set default width
               docThumbnailGeneratorImpl_.Options.ThumbnailWidth = Convert.ToUInt32(value);
            }
         }

         // Open the document so that it context is available to generate thumbnails
         int docHandle = (int)docThumbnailGeneratorImpl_.OpenDocument(fileName);
         // Generate thumbnails
         imageFile = docThumbnailGeneratorImpl_.CreateImageFromDocument(docHandle);
         // Close the document
         docThumbnailGeneratorImpl_.CloseDocument(docHandle);

         return imageFile;
      }

      /// <summary>
      /// Create a temporay directory
      /// </summary>
      /// <returns>true on success, otherwise false </returns>
      private bool CreateTempDirectory()
      {
         log_.LogEnter("CreateTempDirectory");
         bool status = true;
         tempDirectory_ = string.Empty;

         try
         {
            int retryCount = 0;
            do
            {
               // Retry up to noOfRetires times
               retryCount++;
               string dirName = SystemUtils.GetTempFileName("XXX");
               tempDirectory_ = Path.ChangeExtension(dirName, DocThumbnailConstants.dirExtension);
               log_.Log("Requested for creating Temp Dir" + tempDirectory_, LogLevel.PRIORITY_4);
               status = fileUtilImpl_.CreateDirectory(tempDirectory_);
               if (!status)
               {
                  // IsFileExists checks for files, not folders, so a half-created directory is not
                  // matched here.
                  if (fileUtilImpl_.IsFileExists(tempDirectory_))
                  {
                     fileUtilImpl_.DeleteDirectory(tempDirectory_);
                  }
                  tempDirectory_ = string.Empty;
                  log_.Log("Create Dir Failed", LogLevel.PRIORITY_0);
               }
            }
            while (!status && retryCount < DocThumbnailConstants.noOfRetires);
         }
         catch (Exception e)
         {
            tempDirectory_ = string.Empty;
            status = false;
            log_.LogExit("CreateTempDirectory Exception :" + e.Message, LogLevel.PRIORITY_0);
         }

         if (status)
         {
            log_.LogExit("CreateTempDirectory successful", LogLevel.PRIORITY_4);
         }
         else
         {
            log_.LogExit("CreateTempDirectory failed", LogLevel.PRIORITY_0);
         }

         log_.LogExit("CreateTempDirectory");

         return status;
      }
      #endregion
   }
}
