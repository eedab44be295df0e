/*
 * Handles clipboard paste, query and cut/copy requests by handing the work to a ClipboardContext.
 * The drone talks to other services only through message handlers injected into it. Initialize
 * points the context's callbacks at the private sender methods, which build messages for the file
 * info, image manager, status and clipboard alert handlers. Initialize returns false while any
 * handler is still its DevNull placeholder, so every injection has to happen first. The file list
 * from the last file modify request is kept, and OnMsgFILE_INFO_ALERT later checks incoming alerts
 * against it to mark target files delete-on-dispose.
 */
using Almeto.Drones.Common;
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Imaging;
using Almeto.Drones.Common.Messages;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    [AlmetoDrone("SERVICE_CLIPBOARD"), AlmetoServices("SERVICE_FILE_INFO_ALERTS"), Serializable]
    public class ClipboardDrone : IInitializable, IDisposable
    {
        #region members

        /// <summary>
        /// File extension passed to the context for clipboard images it saves.
        /// </summary>
        private const string clipboardImageSaveExt_ = "bmp";

        private Logger logger_;

        /// <summary>
        /// Every handler starts as a DevNull placeholder, and Initialize compares against these to
        /// find services that were never injected.
        /// </summary>
        private GenericMessage.Handler clipboardAlerts_ = DevNull.MessageHandler;
        private GenericMessage.Handler fileInfoDrone_ = DevNull.MessageHandler;
        /// <summary>
        /// imageMgrDrone_ is the reply-returning handler used for copy, image create and image info
        /// requests. imgMgrDrone_ is the plain handler used only to send set-info messages.
        /// </summary>
        private GenericMessage.HandlerWithReply imageMgrDrone_ = DevNull.MessageHandlerWithReply;
        private GenericMessage.Handler imgMgrDrone_ = DevNull.MessageHandler;
        private GenericMessage.Handler statusHandler_ = DevNull.MessageHandler;

        private ClipboardContext clipboardContext_;
        private IPersistentDataStore2 pds_ = null;
        /// <summary>
        /// Holds the file list from the most recent SendFileModifyMsg call; each call replaces it
        /// rather than adding to it.
        /// </summary>
        ArrayList deleteOnDisposeList_;

        #endregion

        #region Construction

        public ClipboardDrone()
        {
            clipboardContext_ = new ClipboardContext();
            deleteOnDisposeList_ = new ArrayList();
            logger_ = Logger.Create(this);
        }
        #endregion

        #region IInitializable Members

        public bool Initialize()
        {

            logger_.LogEnter("Initialize");

            // The callbacks are assigned before the handler checks, so the context has its senders
            // even when Initialize goes on to return false.
            clipboardContext_.SendFileModifyMsg = new FileModifyMsgSender(SendFileModifyMsg);
            clipboardContext_.SendPasteAlertMsg = new PasteAlertMsgSender(SendPasteAlertMsg);
            clipboardContext_.SendImgMgrSaveBitmapMsg = new ImgMgrSaveBitmapMsgSender(SendImgMgrSaveBitmapMsg);
            clipboardContext_.SendClipboardActivityAlertMsg = new ClipboardActivityAlertSender(SendClipboardActivityAlert);
            clipboardContext_.SendFileModifyCancelMsg = new FileModifyCancelMsgSender(SendCancelMsgToFileMgrDrone);
            clipboardContext_.IsImageModified = new ImageMgrIsImageModified(IsImageIsModified);
            clipboardContext_.CopyFile = new ImageMgrCopyFileMsgSender(SendImgMgrCopyFileMsg);
            clipboardContext_.SendStatusStartMsg = new StatusStartMsgSender(SendStatusStartMsg);
            clipboardContext_.SendStatusEndMsg = new StatusEndMsgSender(SendStatusEndMsg);

            clipboardContext_.ClipboardSaveImageExt = clipboardImageSaveExt_;
            // pds_ is copied to the worker here, so Inject(pds) must already have run or the
            // worker receives null.
            clipboardContext_.ClipboardWorker.pds = pds_;

            if (logger_ == null)
                return false;

            // The checks run in order and the first missing handler ends Initialize with false,
            // before LogExit is reached.
            if (clipboardAlerts_ == DevNull.MessageHandler)
            {
                logger_.Log("Invalid Clipboard Alerts message handler", LogLevel.INFORM);
                return false;
            }
            if (fileInfoDrone_ == DevNull.MessageHandler)
            {
                logger_.Log("Invalid FileInfo Drone message handler", LogLevel.INFORM);
                return false;
            }
            if (imgMgrDrone_ == DevNull.MessageHandler)
            {
                logger_.Log("Invalid ImageMgrDrone message handler", LogLevel.INFORM);
                return false;
            }
            if (imageMgrDrone_ == DevNull.MessageHandlerWithReply)
            {
                logger_.Log("Invalid ImageMgrDrone message handler", LogLevel.INFORM);
                return false;
            }
            if (statusHandler_ == DevNull.MessageHandler)
            {
                logger_.Log("Invalid StatusDrone message handler", LogLevel.INFORM);
                return false;
            }

            logger_.LogExit("Initialize");

            return true;
        }
        #endregion

        #region Inject Methods

        public void InjectSERVICE_FILE_INFO(GenericMessage.Handler handler)
        {
            // A null handler is only logged and the placeholder stays, which makes Initialize fail
            // later.
            if (handler != null)
                fileInfoDrone_ = handler;
            else
                logger_.Log("fileinfo drone's message handler injection failed.", LogLevel.INFORM);
        }
        public void InjectSERVICE_CLIPBOARD_ALERTS(GenericMessage.Handler handler)
        {
            if (handler != null)
                clipboardAlerts_ = handler;
            else
                logger_.Log("Clipboard Alerts handler injection is null.");
        }

        /// <summary>
        /// Two overloads share this name, one for each handler type, filling imgMgrDrone_ and
        /// imageMgrDrone_ respectively.
        /// </summary>
        public void InjectSERVICE_IMAGE_MGR(GenericMessage.Handler handler)
        {
            if (handler != null)
                imgMgrDrone_ = handler;
            else
                logger_.Log("ImageMgr Drone handler injection is null.");
        }

        [AlmetoInjectionParms(-1)]
        public void InjectSERVICE_IMAGE_MGR(GenericMessage.HandlerWithReply handler)
        {
            if (handler != null)
                imageMgrDrone_ = handler;
            else
                logger_.Log("ImageMgr Drone handler injection is null.");
        }

        public void InjectSERVICE_STATUS(GenericMessage.Handler handler)
        {
            if (handler != null)
                statusHandler_ = handler;
            else
                logger_.Log("Status Drone handler injection is null.");
        }

        public void Inject(IPersistentDataStore2 pds)
        {
            // A null store is logged and pds_ stays null, and Initialize then passes that null to
            // the worker.
            if (pds != null)
                pds_ = pds;
            else
                logger_.Log("PDS injection is null. ");
        }
        #endregion

        #region OnMsg Handlers

        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            // Receives any message id without a dedicated OnMsg method and only logs it.
            logger_.Log("Unhandled message : {0} ", LogLevel.ERROR, msg.Id);
        }
        public void OnMsgCLIPBOARD_PASTE(GenericMessage msg)
        {

            logger_.LogEnter("onMsgCLIPBOARD_PASTE");
                // The work controller tracks this message for the whole using block; OnMsgCANCEL
                // reaches in-progress work through DoCancel.
                using (WorkController ws = WorkController.Instance.WorkingOn(msg))
                {
                    try
                    {
                        ClipboardPasteMsg cpaste = new ClipboardPasteMsg(msg);
                        // No reply message is returned; the code from Paste is only logged.
                        string retCode = clipboardContext_.Paste(cpaste.Options, cpaste.TargetDirectory, cpaste.UniqueId, cpaste.FileTypesFilter);
                        logger_.Log(retCode, LogLevel.INFORM);
                    }
                    catch (Exception ex)
                    {
                        // The unique id is read from the raw message because cpaste may not have
                        // been built when the exception was thrown. A missing id becomes an empty
                        // string.
                        string uniqId = string.Empty;
                        logger_.Log(ex);
                        if (msg != null)
                        {
                            uniqId = msg.Get("UNIQUE_ID") as string;
                            if (uniqId == null)
                                uniqId = string.Empty;

                        }
                        // A failure alert with progress 100, empty file names and ALMETO_FAIL is
                        // sent so that alert listeners see the paste end.
                        SendPasteAlertMsg(string.Empty, string.Empty, string.Empty, 100, "ALMETO_FAIL", uniqId);
                    }
                    finally
                    {
                        logger_.LogExit("onMsgCLIPBOARD_PASTE");
                    }
                }
            
        }
        public GenericMessage OnMsgCLIPBOARD_QUERY_INFO_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgCLIPBOARD_QUERY_INFO_REQ");
            using (WorkController ws = WorkController.Instance.WorkingOn(msg))
            {
                ClipboardQueryInfoReqMsg request;
                // The response is created before the try block, so a reply is returned even when
                // parsing or querying throws.
                ClipboardQueryInfoRspMsg clipboardQueryInfoRsp = new ClipboardQueryInfoRspMsg();
                try
                {

                    request = new ClipboardQueryInfoReqMsg(msg);
                    clipboardQueryInfoRsp.UniqueId = request.UniqueId;
                    // Success is set before the query; any exception below overwrites it with
                    // ALMETO_FAIL, while UniqueId is kept if it was already read.
                    clipboardQueryInfoRsp.ReturnCode = "ALMETO_SUCCESS";

                    ClipboardWrapper clipboardWrapper = new ClipboardWrapper();
                    // Reading the clipboard under ClipboardWatcher.ClipboardLock keeps this query
                    // from overlapping any other code that takes the same lock.
                    lock (ClipboardWatcher.ClipboardLock)
                    {
                        clipboardQueryInfoRsp.ContentType = clipboardWrapper.QueryClipboard(clipboardContext_, request.FileTypesFilter);
                    }
                    logger_.Log("Clipboard filter being sent is {0}", LogLevel.INFORM, request.FileTypesFilter);
                    logger_.Log("Clipboard Content on the clipboard is  {0}", LogLevel.INFORM, clipboardQueryInfoRsp.ContentType);


                }
                catch (Exception ex)
                {
                    logger_.Log(ex);
                    clipboardQueryInfoRsp.ReturnCode = "ALMETO_FAIL";
                }
                finally
                {   
                    logger_.LogExit("OnMsgCLIPBOARD_QUERY_INFO_REQ");
                }
                return clipboardQueryInfoRsp;
            }
        }

        public GenericMessage OnMsgCLIPBOARD_ADD_FILES_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgCLIPBOARD_ADD_FILES_REQ");
            // The operation is tracked by the work controller for as long as the reply is being
            // built.
            using(WorkController ws = WorkController.Instance.WorkingOn(msg))
            {
                ClipboardAddFilesReqMsg clipboardAddFilesReq;
                ClipboardAddFilesRspMsg clipboardAddFilesRsp = new ClipboardAddFilesRspMsg();
                // Stays ALMETO_FAIL when the operation is neither CUT_TO nor COPY_TO, and the
                // request fields are still echoed back.
                string returnCode = "ALMETO_FAIL";
                try
                {
                    clipboardAddFilesReq = new ClipboardAddFilesReqMsg(msg);
                    // A null Operation throws here, and the catch block reports ALMETO_FAIL.
                    if (clipboardAddFilesReq.Operation.Equals("CUT_TO"))
                    {
                        returnCode = clipboardContext_.Cut(clipboardAddFilesReq.NameList, clipboardAddFilesReq.UniqueId);
                    }
                    if (clipboardAddFilesReq.Operation.Equals("COPY_TO"))
                    {
                        returnCode = clipboardContext_.Copy(clipboardAddFilesReq.NameList, clipboardAddFilesReq.UniqueId);
                    }
                    // The request fields are copied only after Cut or Copy returns, so a throwing
                    // operation leaves them unset in the reply.
                    clipboardAddFilesRsp.NameList = clipboardAddFilesReq.NameList;
                    clipboardAddFilesRsp.UniqueId = clipboardAddFilesReq.UniqueId;
                    clipboardAddFilesRsp.Operation = clipboardAddFilesReq.Operation;
                    clipboardAddFilesRsp.ReturnCode = returnCode;
                }
                catch (Exception ex)
                {
                    
                    logger_.Log(ex);
                    // In this path only ReturnCode is set; NameList, UniqueId and Operation are
                    // absent from the response.
                    clipboardAddFilesRsp.ReturnCode = "ALMETO_FAIL";
                }
                finally
                {
                    logger_.LogExit("OnMsgCLIPBOARD_ADD_FILES_REQ");
                }

                return clipboardAddFilesRsp; 
            }
           
        }
        public void OnMsgFILE_INFO_ALERT(GenericMessage gmsg)
        {
            // Alerts are passed to the context only while it exists, and the delete-on-dispose
            // marking is skipped too when it does not.
            if (clipboardContext_ != null)
            {
                FileInfoAlertMsg fileInfoAlertMsg = new FileInfoAlertMsg(gmsg);
                ArrayList target_File_List = new ArrayList();
                ArrayList file_List = new ArrayList();
                target_File_List = fileInfoAlertMsg.Target_File_List;
                file_List = fileInfoAlertMsg.File_List;
                if (file_List.Count > 0)
                {

                    // Only the first entry's type is checked: a DataStore there skips all marking,
                    // and otherwise every entry is cast to string in the loop below.
                    if (file_List[0].GetType() != typeof(DataStore))
                    {
                        if (deleteOnDisposeList_.Count > 0)
                        {
                            foreach (string file in file_List)
                            {
                                // Every alert target is marked once for each listed source file
                                // that was in the last file modify request. For example, sources
                                // {a, b} both remembered and targets {x} send a set-info for x
                                // twice.
                                if (deleteOnDisposeList_.Contains(file))
                                {
                                    if (target_File_List.Count > 0)
                                    {
                                        foreach (string targetFile in target_File_List)
                                        {
                                            ImageMgrImageSetInfoMsg imgMgrSetInfoMsg = new ImageMgrImageSetInfoMsg();
                                            imgMgrSetInfoMsg.UniqueId = fileInfoAlertMsg.Unique_Id;
                                            imgMgrSetInfoMsg.FileName = targetFile;
                                            imgMgrSetInfoMsg.DeleteOnDispose = true;
                                            // The set-info message tells the image manager to
                                            // delete the target on dispose, using the alert's
                                            // unique id.
                                            imgMgrDrone_(imgMgrSetInfoMsg);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The context receives every alert, whether or not any targets were marked above.
                clipboardContext_.ReceivedFileInfoAlert(gmsg);
            }


        }

        public void OnMsgCANCEL(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgCANCEL");
            try
            {
                // A malformed cancel message throws here and is only logged; the context is then
                // not cancelled.
                CancelMsg cancelMsg = new CancelMsg(msg);
                string msgIdToCancel = cancelMsg.MsgIdToCancel;
                string uniqueIdToCancel = cancelMsg.UniqueIdToCancel;

                // The work controller cancels the matching in-progress message before the context's
                // wait is released, so the released paste sees the cancel.
                WorkController.Instance.DoCancel(uniqueIdToCancel, msgIdToCancel);
                clipboardContext_.Cancel();
            }
            catch (Exception ex)
            {
                logger_.Log(ex);
            }

            logger_.LogExit("OnMsgCANCEL");
        }
        #endregion


        #region Sender Methods

        /// <summary>
        /// Called by the context through its PasteAlertMsgSender callback, and directly by
        /// OnMsgCLIPBOARD_PASTE when a paste fails. Each argument is copied into one alert sent to
        /// the clipboard alerts handler.
        /// </summary>
        private void SendPasteAlertMsg(string fileName, string sourceFileName, string operationType, int progressPercentage, string returnCode, string uniqueId)
        {

            logger_.LogEnter("SendPasteAlertMsg", "fileName = {0},SourceFileName = {1},operationType ={2},progresspercentage = {3},retCode ={4},uniqueid = {5}", fileName, sourceFileName, operationType, progressPercentage, returnCode, uniqueId);

            ClipboardPasteAlertMsg pasteAlertMsg = new ClipboardPasteAlertMsg();
            pasteAlertMsg.TargetFileName = fileName;
            pasteAlertMsg.SourceFileName = sourceFileName;
            pasteAlertMsg.Operation = operationType;
            pasteAlertMsg.ProgressPercentage = progressPercentage;
            pasteAlertMsg.ReturnCode = returnCode;
            pasteAlertMsg.UniqueId = uniqueId;

            clipboardAlerts_(pasteAlertMsg);
            Console.WriteLine("Received Paste Alert");

            logger_.LogExit("SendPasteAlertMsg");
        }

        private void SendFileModifyMsg(ICollection fileList, String operation, String destDir, String userOptions, String uniqueId)
        {
            // fileList.Count is read for the log line, so the list must not be null.
            logger_.LogEnter("SendFileModifyMsg", "fileList.Count = {0},operation = {1},destDir ={2},userOptions = {3},uniqueId = {4}", fileList.Count, operation, destDir, userOptions, uniqueId);
            FileModifyMsg fileModifyMsg = new FileModifyMsg();
            // The request is always flagged as a directory and not a gallery. The destination
            // directory is carried in NewName and the user options in Options.
            fileModifyMsg.IsDirectory = true;
            fileModifyMsg.IsGallery = false;
            // The as cast leaves NameList null if the collection is not an ArrayList.
            fileModifyMsg.NameList = fileList as ArrayList;
            fileModifyMsg.Operation = operation;
            fileModifyMsg.Options = userOptions;
            fileModifyMsg.Unique_Id = uniqueId;
            fileModifyMsg.NewName = destDir;

            // The same list instance goes into the message and into deleteOnDisposeList_, which
            // OnMsgFILE_INFO_ALERT later checks.
            deleteOnDisposeList_ = fileList as ArrayList;
            fileInfoDrone_(fileModifyMsg);

            logger_.LogExit("SendFileModifyMsg");
        }

        /// <summary>
        /// Sends a cancel aimed at MSG_FILE_MODIFY with the given unique id, the message type that
        /// SendFileModifyMsg sends to the same handler.
        /// </summary>
        private void SendCancelMsgToFileMgrDrone(String uniqueId)
        {
            logger_.LogEnter("SendCancelMsgToFileMgrDrone", "uniqueId = {0}", uniqueId);
            CancelMsg fileMdfyCancel = new CancelMsg();
            fileMdfyCancel.MsgIdToCancel = "MSG_FILE_MODIFY";
            fileMdfyCancel.UniqueIdToCancel = uniqueId;
            fileInfoDrone_(fileMdfyCancel);
            logger_.LogExit("SendCancelMsgToFileMgrDrone");
        }

        /// <summary>
        /// Builds one activity alert from the paste flag, file list and unique id and sends it to
        /// the clipboard alerts handler.
        /// </summary>
        private void SendClipboardActivityAlert(bool isPaste, ArrayList fileList, string uniqueId)
        {
            logger_.LogEnter("SendClipboardActivityAlert", "isPaste = {0},fileList.Count = {1},uniqueId = {2}", isPaste, fileList.Count, uniqueId);

            ClipboardActivityAlertMsg activityAlert = new ClipboardActivityAlertMsg();
            activityAlert.IsPaste = isPaste;
            activityAlert.NameList = fileList;
            activityAlert.UniqueId = uniqueId;
            clipboardAlerts_(activityAlert);

            Console.WriteLine("Received Activity Alert");

            logger_.LogExit("SendClipboardActivityAlert");
        }

        /// <summary>
        /// Asks the image manager to copy source to target and returns its return code, or
        /// ALMETO_FAIL on failure.
        /// </summary>
        private string SendImgMgrCopyFileMsg(String source, String target, String uniqueId)
        {
            logger_.LogEnter("SendImgMgrCopyFileMsg", "source = {0}, target = {1}, uniqueId = {2}", source, target, uniqueId);

            ImageMgrCopyReqMsg copyReq = new ImageMgrCopyReqMsg();
            copyReq.FileName = source;
            copyReq.NewName = target;
            copyReq.UniqueId = uniqueId;
            GenericMessage copyRsp;
            copyRsp =imageMgrDrone_(copyReq);
            // A null reply is treated as failure without trying to parse it.
            if (copyRsp == null)
            {
                logger_.Log("ImageMgr returned a null reply for request with uniqueId = {0}", LogLevel.ERROR, uniqueId);
                logger_.LogExit("SendImgMgrCopyFileMsg", "ALMETO_FAIL");
                return "ALMETO_FAIL";
            }
            ImageMgrCopyRspMsg copyMsg = new ImageMgrCopyRspMsg(copyRsp);
            // String equality compares values, so a reply counts only if it carries the same
            // unique id as the request; any other id gives ALMETO_FAIL.
            if (copyMsg.UniqueId == uniqueId)
            {
                logger_.LogExit("SendImgMgrCopyFileMsg", copyMsg.ReturnCode);
                return copyMsg.ReturnCode;
            }
            logger_.LogExit("SendImgMgrCopyFileMsg", "ALMETO_FAIL");
            return "ALMETO_FAIL";
        }

        /// <summary>
        /// Asks the image manager to create fileName from an in-memory image. returnCode is
        /// ALMETO_FAIL unless a matching reply arrives.
        /// </summary>
        private void SendImgMgrSaveBitmapMsg(String fileName, System.Drawing.Image thumbnail, String uniqueId, out string returnCode)
        {

            logger_.LogEnter("SendImgMgrSaveBitmapMsg", "fileName = {0},uniqueId = {1}", fileName, uniqueId);


            ImageCreateReqMsg imageCreateReqMsg = new ImageCreateReqMsg();

            returnCode = "ALMETO_FAIL";
            // A 32bpp RGB image is replaced, for this call only, by a 24bpp RGB clone of the same
            // full size before it is sent. Other pixel formats pass through unchanged.
            if (thumbnail.PixelFormat == PixelFormat.Format32bppRgb)
            {
                Bitmap bmpImage = new Bitmap(thumbnail);
                Rectangle cloneRect = new Rectangle(0, 0, bmpImage.Width, bmpImage.Height);
                thumbnail = bmpImage.Clone(cloneRect, PixelFormat.Format24bppRgb);
            }
            imageCreateReqMsg.FileName = fileName;
            imageCreateReqMsg.SourceType = ImageCreateReqMsg.Key.DotNetImage;
            imageCreateReqMsg.Thumbnail = thumbnail;
            imageCreateReqMsg.UniqueId = uniqueId;
            GenericMessage imageCreateRspMsg = imageMgrDrone_(imageCreateReqMsg);
            // The delete-on-dispose set-info is sent right after the create request, even when the
            // reply is null or does not match.
            ImageMgrImageSetInfoMsg imgMgrSetInfoMsg = new ImageMgrImageSetInfoMsg();
            imgMgrSetInfoMsg.UniqueId = uniqueId;
            imgMgrSetInfoMsg.FileName = fileName;
            imgMgrSetInfoMsg.DeleteOnDispose = true;
            imgMgrDrone_(imgMgrSetInfoMsg);
            if (imageCreateRspMsg == null)
            {
                // A null reply leaves returnCode at ALMETO_FAIL and returns without LogExit.
                logger_.Log("ImageMgr Drone returned an invalid message", LogLevel.ERROR);
                return;
            }
        
            ImageCreateRspMsg imageCreateRsp= new ImageCreateRspMsg(imageCreateRspMsg);
            // The reply must echo both file name and unique id, or returnCode stays ALMETO_FAIL.
            if (!imageCreateRsp.FileName.Equals(fileName) || !imageCreateRsp.UniqueId.Equals(uniqueId))
            {
                logger_.Log("Filename or the unique id did not match", LogLevel.ERROR);
                return;
            }
            
            {
                // Only a reply that matches the request gets to this point, so its return code is
                // passed back to the caller.
                returnCode = imageCreateRsp.ReturnCode;
                logger_.Log("ReturnCode for the save operation is {0}", LogLevel.INFORM, returnCode);
                logger_.LogExit("SendImgMgrSaveBitmapMsg");
            }
        }

        /// <summary>
        /// Asks the image manager whether the image has been modified. A null reply counts as not
        /// modified, so the method returns false.
        /// </summary>
        private bool IsImageIsModified(string filename, string uniqueId)
        {

            logger_.LogEnter("IsImageIsModified", "filename = {0},uniqueId = {1}", filename, uniqueId);
            ImageMgrImageInfoReqMsg imageMgrImageInfoReqMsg = new ImageMgrImageInfoReqMsg();
            imageMgrImageInfoReqMsg.FileName = filename;
            imageMgrImageInfoReqMsg.UniqueId = uniqueId;
            GenericMessage imageInfoRsp;

            if ((imageInfoRsp = imageMgrDrone_(imageMgrImageInfoReqMsg)) == null)
            {
                logger_.Log("ImageMgr returned null message for a ImageInfoReqQuery with uniqueId = {0}", LogLevel.ERROR, uniqueId);
                logger_.LogExit("IsImageIsModified");
                return false;
            }
            ImageMgrImageInfoRspMsg infoMsg = new ImageMgrImageInfoRspMsg(imageInfoRsp);
            if (infoMsg.IsModified)
            {
                logger_.Log("{0} - Image is modified.", LogLevel.INFORM, filename);
                logger_.LogExit("IsImageIsModified");
                return true;
            }
            logger_.Log("{0} - Image is not modified.", LogLevel.INFORM, filename);
            logger_.LogExit("IsImageIsModified");
            return false;
        }

        /// <summary>
        /// Reports the start of a paste to the status handler under the given unique id, with the
        /// clipboard service name, the paste message id and the caller's number of sub-levels. The
        /// other arguments are fixed.
        /// </summary>
        private void SendStatusStartMsg(String uniqueId, long num_sub_levels)
        {
            logger_.LogEnter("SendStatusStartMsg", "uniqueId = {0}, num_sub_levels = {1}", uniqueId, num_sub_levels);

            StatusStartMsg statusStartMsg = new StatusStartMsg(uniqueId, "0", "SERVICE_CLIPBOARD", "MSG_CLIPBOARD_PASTE", num_sub_levels, 1800000, "RAINDROP");

             statusHandler_(statusStartMsg);

            logger_.LogExit("SendStatusStartMsg");
        }

        /// <summary>
        /// Closes the status entry opened by SendStatusStartMsg for the same unique id and service
        /// name.
        /// </summary>
        private void SendStatusEndMsg(String uniqueId)
        {
            logger_.LogEnter("SendStatusEndMsg", "uniqueId = {0}", uniqueId);

            StatusEndMsg statusEndMsg = new StatusEndMsg(uniqueId, "0", "SERVICE_CLIPBOARD");
            statusHandler_(statusEndMsg);

            logger_.LogExit("SendStatusEndMsg");
        }

        #endregion

        /// <summary>
        /// The context's work is cancelled first, then the work controller is told to exit, and
        /// only then is the context disposed.
        /// </summary>
        public void Dispose()
        {
            clipboardContext_.Cancel();
            WorkController.Instance.DoExit();
            clipboardContext_.Dispose();
        }
    }

}
