/*
 * Receives thumbnail request messages and turns each one into a reply message. Requests that parse
 * are handed to an IDocumentThumbnailDroneComponent, which checks the file, reuses or makes the
 * image and fills in the reply. The constructor builds that component around a FileUtil and
 * creates a default DataStore2. The host then injects a persistent data store and a thumbnail
 * generator. Initialize can succeed only after the generator is injected, because the component's
 * Initialize returns false without one. Dispose hands teardown to the component, which deletes its
 * temporary directory.
 */
using System;

using Almeto.Drones.Common.Messages;
using Almeto.Drones.DocThumbnailGeneratorInterfaces;
using Almeto.Framework.Public;

namespace Almeto.Drones.DocumentThumbnail
{
   /// <summary>
   /// Drone class for DocumentThumbnailDrone.
   /// </summary>
   [AlmetoDroneAttribute("SERVICE_DOC_THUMBNAIL")]
   public class DocumentThumbnailDrone : IDisposable, IInitializable
   {
      #region Private Members
		private IFrameworkLogger log_   = DevNull.Instance;
      private IPersistentDataStore2 pds_;
      private IDocumentThumbnailDroneComponent component_;
      #endregion

      #region Constructor
      public DocumentThumbnailDrone()
		{
			log_ = FrameworkLogger.Create(DocThumbnailConstants.tsName, "DocumentThumbnailDrone");
         log_.LogEnter("DocumentThumbnailDrone Constructor Enter");

         // Default store, kept when Inject is later given null.
         pds_ = new Common.DataStore2();

         // setup the component
         IFileUtil fileUtl = new FileUtil();
         if (fileUtl != null)
         {
            component_ = new DocumentThumbnailDroneComponent(fileUtl);
         }

         log_.LogExit("DocumentThumbnailDrone Constructor Exit");
      }
      #endregion

      #region Public Methods
      public bool Initialize()
      {
         log_.LogEnter("Initialize");
         
         // Stays false when no component exists, so the host sees a failed start.
         bool result = false;

         if (component_ != null)
         {
            result = component_.Initialize();
         }

         log_.LogExit("Initialize");

         return result;
      }

      public void Dispose()
      {
         log_.LogEnter("Dispose");

         // The component uninitializes its generator, drops its image cache and deletes its
         // temporary directory.
         component_.UnInitialize();

         log_.LogExit("Dispose");
      }

      /// <summary>
      /// The reply starts as ALMETO_FAIL, so any exception thrown while the component creates the
      /// image still yields a failure reply instead of propagating.
      /// </summary>
      public GenericMessage OnMsgDOC_THUMBNAIL_THUMBNAIL_REQ(GenericMessage msg)
      {
         log_.LogEnter("OnMsgDOC_THUMBNAIL_THUMBNAIL_REQ");

         DocumentThumbnailThumbnailReqMsg thumbnailRequest = null;
         DocumentThumbnailThumbnailRspMsg thumbnailReply   = new DocumentThumbnailThumbnailRspMsg();

         thumbnailReply.ReturnCode = DocThumbnailResponseEnum.ALMETO_FAIL.ToString();

         try
         {
            thumbnailRequest = new DocumentThumbnailThumbnailReqMsg(msg);           
         }
         catch (Exception ex)
         {
            // A malformed message is reported as ALMETO_INVALID_PARAM, and the component is then
            // never called for it.
            thumbnailReply.ReturnCode = DocThumbnailResponseEnum.ALMETO_INVALID_PARAM.ToString();

            try
            {
               // The reply still echoes the caller's UNIQUE_ID so the failure can be matched to
               // its request; if reading it throws, the id is left null.
               thumbnailReply.UniqueId = msg.Get("UNIQUE_ID", "").ToString();
            }
            catch
            {
               thumbnailReply.UniqueId = null;
            }

            log_.Log("OnMsgDOC_THUMBNAIL_THUMBNAIL_REQ: " + ex.Message, LogLevel.PRIORITY_0);
         }

         DocThumbnailResponseEnum rc = DocThumbnailResponseEnum.ALMETO_FAIL;

         // A request reaches the component only when parsing it succeeded.
         if (thumbnailRequest != null && thumbnailReply.ReturnCode != DocThumbnailResponseEnum.ALMETO_INVALID_PARAM.ToString())
         {
            try
            {
               // The component copies UniqueId and FileName from the request into the reply and
               // sets ImageFileName on success; its returned code replaces the ALMETO_FAIL
               // default.
               rc = component_.CreateImageFromDocument(thumbnailRequest, ref thumbnailReply);
               thumbnailReply.ReturnCode = rc.ToString();
            }
            catch (Exception ex)
            {
               log_.Log("OnMsgDOC_THUMBNAIL_THUMBNAIL_REQ: " + ex.Message, LogLevel.PRIORITY_0);
            }
         }

         log_.LogExit("OnMsgDOC_THUMBNAIL_THUMBNAIL_REQ");

         return thumbnailReply;
      }
      #endregion

      #region Public Properties
      /// <summary>
      /// Initialize, Dispose and the request handler all use whichever component is set here.
      /// </summary>
      public IDocumentThumbnailDroneComponent DocThumbnailComponent
      {
         get { return component_; }
         set { component_ = value; }
      }

      public IPersistentDataStore2 Pds
      {
         get { return pds_; }
         set { pds_ = value; }
      }
      #endregion

      #region Public API
      public void Inject(IPersistentDataStore2 pds)
      {
         log_.LogEnter("InjectPersistentDataStore");

         if (pds == null)
         {
            log_.Log("PersistentDatastore is null", LogLevel.PRIORITY_0);
         }
         else
         {
            // A null argument keeps the earlier store, so the component below then receives the
            // constructor's default store.
            pds_ = pds;
         }

         if (component_ == null)
         {
            log_.Log("Document thumbnail drone component is null", LogLevel.PRIORITY_0);
         }
         else
         {
            // The component reads default thumbnail height and width from this store when a
            // request's size cannot be converted to a number.
            component_.InjectPersistentDataStore(pds_);
         }

         log_.LogExit("InjectPersistentDataStore");
      }

      public void InjectIDocThumbnailGenerator(IDocThumbnailGenerator docThumbnailGenImpl)
      {
         log_.LogEnter("InjectIDocThumbnailGenerator");
         if (docThumbnailGenImpl != null)
         {
            // Must happen before Initialize, which passes the temporary directory to this
            // generator and initializes it.
            component_.InjectIDocThumbnailGenerator(docThumbnailGenImpl);
         }
         else
         {
            log_.Log("Injection of IDocThumbnailGenerator object failed.", LogLevel.PRIORITY_0);
         }
         log_.LogExit("InjectIDocThumbnailGenerator");
      }
      #endregion
   }
}
