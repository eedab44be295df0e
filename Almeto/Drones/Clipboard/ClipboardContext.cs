using System;
using System.Threading;
using System.Collections;
using System.Windows.Forms;
using Almeto.Drones.Common;
using Almeto.Framework.Public;
namespace Almeto.Drones.Clipboard
{
    /// <summary>
    /// Per-drone clipboard state machine; it remembers the files and request id of the suite's own
    /// last cut or copy, so it can tell a new copy from the clipboard side effect of a paste.
    /// </summary>
    internal class ClipboardContext: System.IDisposable
    {
        private ClipboardState currentState_;
        private ClipboardWrapper wrapper_ = new ClipboardWrapper();
        private object lockClipboardData_ = new Object();
        private FileInfoAlertHandler fileInfoAlertDel_;
        /// <summary>
        /// Signalled while alerts are suspended, so that a waiting worker thread learns its own
        /// clipboard change has happened.
        /// </summary>
        protected AutoResetEvent clipboardActivityNotification_ = new AutoResetEvent(false);
        private string fileExt_;
        private FileModifyMsgSender fileModifyMsgSender_;
        private PasteAlertMsgSender pasteAlertMsgSender_;
        private ImgMgrSaveBitmapMsgSender sendImgMgrSaveBitmapMsg_;
        private ClipboardActivityAlertSender clipboardActivityAlertSender_;
        private FileModifyCancelMsgSender fileModifyCancelMsgSender_;
        private ImageMgrIsImageModified imgMgrIsImageModified_;
        private ImageMgrCopyFileMsgSender imgMgrCopyFileMsgSender_;
        private StatusStartMsgSender statusStartMsgSender_;
        private StatusEndMsgSender statusEndMsgSender_;
        private Logger logger_;
        /// <summary>
        /// True while this drone itself writes to the clipboard, so that its own change raises no
        /// alert.
        /// </summary>
        bool suspendClipboardActivityAlerts_; 

        System.Collections.ArrayList almetoModifiedClipboardfileList_ = new System.Collections.ArrayList();
        string almetoModifiedClipboardOp_ = string.Empty;
        string almetoModifiedOpUniqueId_ = string.Empty;

        /// <summary>
        /// Starts in the no-content state and subscribes to the watcher; the callback runs on the
        /// watcher window's thread.
        /// </summary>
        public ClipboardContext()
        {
            logger_ = Logger.Create(this);
            currentState_ = ClipboardNoContentState.Instance;
            currentState_.EnterState(this);
            suspendClipboardActivityAlerts_ = false;
            ClipboardWatcher watcher = ClipboardWatcher.Instance;
            watcher.AddClipboardActivityObserver("context", new ClipboardActivityUpdate(ReceivedClipboardChangedNotification));
        }

        /// <summary>
        /// Exit runs on the old state before Enter runs on the new one, so each state sees its own
        /// exit before the next takes over.
        /// </summary>
        public void ChangeState(ClipboardState state)
        {
            currentState_.ExitState(this);
            currentState_ = state;
            currentState_.EnterState(this);
        }

        public string Cut(ArrayList filenames, string uniqueId)
        {
            return currentState_.Cut(this, filenames, uniqueId);
        }

        public string Copy(ArrayList filenames, string uniqueId)
        {
            return currentState_.Copy(this, filenames, uniqueId);
        }

        /// <summary>
        /// A user cancel reports a finished paste with the cancel code and cancels the file modify;
        /// an exit, raised when the drone is disposing, returns the same code but sends no
        /// messages.
        /// </summary>
        public string Paste(string userOptions, string targetDir, string uniqueId, string fileTypesFilter)
        {
            string rc = "ALMETO_FAIL";
            try
            {
                rc = currentState_.Paste(this, userOptions, targetDir, uniqueId, fileTypesFilter);
            }
            catch (WorkController.CancelException ex)
            {
                logger_.Log("Request with uniqueId = {0} has been cancelled by the user", LogLevel.DEBUG, uniqueId);
                logger_.Log(ex);
                rc = "ALMETO_USER_CANCEL";
                SendPasteAlertMsg(string.Empty, string.Empty, "NONE", 100, rc, uniqueId);
                SendFileModifyCancelMsg(uniqueId);
            }
            catch (WorkController.ExitException ex)
            {
                logger_.Log("Request with uniqueId = {0} has been abandoned. Drone Disposing.", LogLevel.DEBUG, uniqueId);
                logger_.Log(ex);
                rc = "ALMETO_USER_CANCEL";
            }
            return rc;
        }

        public ImageMgrIsImageModified IsImageModified
        {
            get
            {
                return imgMgrIsImageModified_;
            }
            set
            {
                imgMgrIsImageModified_ = value;
            }
        }

        public ImageMgrCopyFileMsgSender CopyFile
        {
            get
            {
                return imgMgrCopyFileMsgSender_;
            }
            set
            {
                imgMgrCopyFileMsgSender_ = value;
            }
        }

        public bool SuspendSendingClipboardActivityAlerts
        {
            get
            {
                return suspendClipboardActivityAlerts_;
            }
            set
            {
                suspendClipboardActivityAlerts_ = value;
            }
        }

        public ClipboardWrapper ClipboardWorker
        {
            get
            {
                return wrapper_;
            }
        }

        public FileInfoAlertHandler FileInfoAlertDel
        {
            get
            {
                return fileInfoAlertDel_;
            }
            set
            {
                fileInfoAlertDel_ = value;
            }
        }

        public void ReceivedFileInfoAlert(GenericMessage alertMsg)
        {
            if (fileInfoAlertDel_ != null)
            {
                fileInfoAlertDel_(this, alertMsg);
            }
        }
    
        public string ClipboardSaveImageExt
        {
            get
            {
                return fileExt_;
            }
            set
            {
                fileExt_ = value;
            }
        }

        public System.Threading.AutoResetEvent ClipboardActivityNotification
        {
            get {return clipboardActivityNotification_; }
            set { clipboardActivityNotification_ = value; }
        }

        public FileModifyMsgSender SendFileModifyMsg
        {
            get { return fileModifyMsgSender_; }
            set { fileModifyMsgSender_ = value; }
        }

        public FileModifyCancelMsgSender SendFileModifyCancelMsg
        {
            get { return fileModifyCancelMsgSender_; }
            set { fileModifyCancelMsgSender_ = value; }
        }

        public PasteAlertMsgSender SendPasteAlertMsg
        {
            get { return pasteAlertMsgSender_; }
            set { pasteAlertMsgSender_ = value; }
        }
        public ImgMgrSaveBitmapMsgSender SendImgMgrSaveBitmapMsg
        {
            get { return sendImgMgrSaveBitmapMsg_; }
            set { sendImgMgrSaveBitmapMsg_ = value; }
        }
        public ClipboardActivityAlertSender SendClipboardActivityAlertMsg
        {
            get { return clipboardActivityAlertSender_; }
            set { clipboardActivityAlertSender_ = value; }
        }
        public StatusStartMsgSender SendStatusStartMsg
        {
            get
            {
                return statusStartMsgSender_;
            }
            set
            {
                statusStartMsgSender_ = value;
            }
        }

        public StatusEndMsgSender SendStatusEndMsg
        {
            get
            {
                return statusEndMsgSender_;
            }
            set
            {
                statusEndMsgSender_ = value;
            }
        }
        /// <summary>
        /// The list is stored by reference, not copied; the lock keeps the three fields consistent
        /// with each other for readers.
        /// </summary>
        public void SetAlmetoModifiedClipboardData(System.Collections.ArrayList filenames, string uniqueId,
            string operationType)
        {
            lock( lockClipboardData_ )
            {
                almetoModifiedClipboardfileList_ = filenames;
                almetoModifiedOpUniqueId_ = uniqueId;
                almetoModifiedClipboardOp_ = operationType;
            }
        }
        public void GetAlmetoModifiedClipboardData(out System.Collections.ArrayList filenames,
            out string uniqueId, out string operationType)
        {
            lock( lockClipboardData_ )
            {
                filenames  = almetoModifiedClipboardfileList_;
                uniqueId = almetoModifiedOpUniqueId_ ;
                operationType = almetoModifiedClipboardOp_;
            }
        }
        /// <summary>
        /// Reads the list count without the lock; a concurrent set may replace the list between
        /// this check and a later read.
        /// </summary>
        public bool AlmetoModifiedDataExists()
        {
            if(almetoModifiedClipboardfileList_.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Decides whether a clipboard change is a new cut or copy or the result of a paste, then
        /// returns to the no-content state.
        /// </summary>
        private void ReceivedClipboardChangedNotification()
        {
            logger_.LogEnter("ReceivedClipboardChangedNotification");
            //
            // Check if we are suspending sending this activity to avoid logical loops
            //
            if( suspendClipboardActivityAlerts_ )
            {
                //set this event to unblock the dofunction thread that waits for this
                clipboardActivityNotification_.Set();
                // The suspended path returns without a state change, so a self-caused change does
                // not reset the stored data.
                return;
            }
            //
            // check if there is any data associated with almeto operations
            //
            if(AlmetoModifiedDataExists() == false)
            {
                // With no suite data recorded there is nothing to compare against, so foreign
                // clipboard changes are ignored.
                logger_.Log("There is no 4Runner Content on the clipboard.",LogLevel.DEBUG);
                logger_.LogExit("ReceivedClipboardChangedNotification");
                return;
            }

            //
            // retrieve any data associated with previous almeto request on clipboard
            //
            ArrayList tempList = new ArrayList();
            string prevUniqueId = string.Empty;
            string prevOpType = string.Empty;
            GetAlmetoModifiedClipboardData(out tempList, out prevUniqueId, out prevOpType);

            logger_.Log("Data retrieved from the previous request: fileList = {0},uniqueid = {1},opType = {2}",LogLevel.DEBUG,
               tempList.Count,prevUniqueId,prevOpType);
            
            //
            // if we are here then we are able to parse what kind of clipboard activity is this and 
            // we have info from the paste request that was sent onto the clipboard and received here
            //
            ArrayList clipboardTypes = new ArrayList();
            //select the objects that are fetched most from the data object
            string[] array = {
                                 DataFormats.Bitmap,
                                 DataFormats.CommaSeparatedValue,
                                 DataFormats.Dib,
                                 DataFormats.Dif,
                                 DataFormats.EnhancedMetafile,
                                 DataFormats.FileDrop,
                                 DataFormats.Html,
                                 DataFormats.Locale,
                                 DataFormats.MetafilePict,
                                 DataFormats.OemText,
                                 DataFormats.Palette,
                                 DataFormats.PenData,
                                 DataFormats.Riff,
                                 DataFormats.Rtf,
                                 DataFormats.Serializable,
                                 DataFormats.StringFormat,
                                 DataFormats.SymbolicLink,
                                 DataFormats.Text,
                                 DataFormats.Tiff,
                                 DataFormats.UnicodeText,
                                 DataFormats.WaveAudio
                             };

            // ContainsData opens the clipboard once per format, so this loop queries the clipboard
            // up to 21 times.
            foreach (string c in array)
            {
                if (System.Windows.Forms.Clipboard.ContainsData(c))
                {
                    logger_.Log("Found formats : {0}",LogLevel.DEBUG,c);
                    clipboardTypes.Add(c);
                }
            }

            if (clipboardTypes.Count > 0)
            {
                //
                //Clipboard will always contain data associated with paste operation. Due to this 
                // previous one click was sending two alerts per copy - One due to the paste operation
                // and next due to actual copying.
                //we only override the data if we see new Bitmaps or Filedroplist (new instance of this copy operation)
                // other data associated with previous user paste request are available on the clipboard and 
                // if we see it again we dont send out another alert
                //in case of adjust etc. there is no clipboard data so above logic does not apply 
                //
                if (clipboardTypes.Contains(DataFormats.FileDrop.ToString()))
                {
                    logger_.Log("Clipboard contains Files/Directories",LogLevel.DEBUG);
                    bool newDataFound = false;
                    // Read as the string[] the wrapper stores: Mono's GetFileDropList casts it and throws.
                    System.Collections.Specialized.StringCollection currentClipboardFileList = new System.Collections.Specialized.StringCollection();
                    currentClipboardFileList.AddRange(System.Windows.Forms.Clipboard.GetData(DataFormats.FileDrop) as string[] ?? new string[0]);
                    // A change counts as new only if a stored file is missing from the drop list;
                    // e.g. stored {a,b} and drop list {a,b,c} gives no alert.
                    foreach (string fname in tempList)
                    {
                        if (!currentClipboardFileList.Contains(fname))
                        {
                            logger_.Log("New Data found in the clipboard", LogLevel.DEBUG);
                            newDataFound = true;
                            break;
                        }
                    }
                    if (!newDataFound)
                    {
                        logger_.Log("No New Data found in the clipboard ", LogLevel.DEBUG);
                        logger_.LogExit("ReceivedClipboardChangedNotification");
                        return;
                    }
                }

                logger_.Log("Sending ClipboardActivityAlert with cut/copy as op with state id  = {0}",
                    LogLevel.DEBUG,currentState_.StateId);
                ////
                //// we have received clipboard activity message on the context thread. 
                //// Get items filenames from form and forward it along
                ////

                SendClipboardActivityAlert(false);
            }
            else
            {
                // An empty clipboard in the listed formats is treated as the trace of a paste, so
                // the stored data is reported and then cleared.
                logger_.Log("Sending ClipboardActivityAlert with paste as operation",LogLevel.DEBUG);
                SendClipboardActivityAlert(true);
                //
                // Clear out the previous stored data for cut/copy operation and the associated
                // uniqueid. This needs to be done as now we want to use the uniqueid for 
                // next operatoin's request to be specified.The next paste operation will be identified
                // as paste operation and no clipboard activity alert will be sent
                //
                logger_.Log("Clearing the previous 4Runner clipboard modification request data.",LogLevel.DEBUG);
                //
                // reset the almeto stored data to prepare for next request as well
                //
                SetAlmetoModifiedClipboardData(new System.Collections.ArrayList(), "invalid-id", "INVALID-OP");
            }
            //
            // Change to the no content state as this is again a new state for us - independent
            //
            logger_.Log("Changing to NoContent state",LogLevel.DEBUG);
            // Runs after both the copy and the paste branch, but not on the early returns above.
            ChangeState(ClipboardNoContentState.Instance);
            logger_.LogExit("ReceivedClipboardChangedNotification");
        }
        public void SendClipboardActivityAlert(bool isPaste)
        {
            logger_.LogEnter("SendClipboardActivityAlert", "isPaste = {0}", isPaste);
            string prevUniqueId = string.Empty;
            string prevOpType = string.Empty;
            System.Collections.ArrayList tempList = new System.Collections.ArrayList();
            GetAlmetoModifiedClipboardData(out tempList, out prevUniqueId, out prevOpType);
            logger_.Log("Data retrieved from previous request : fileList.Count = {0}, uniqueId = {1}, opType = {2}",LogLevel.DEBUG,
                tempList.Count,prevUniqueId,prevOpType);
            SendClipboardActivityAlertMsg(isPaste, tempList, prevUniqueId);
            logger_.LogExit("SendClipboardActivityAlert");
        }
        /// <summary>
        /// Stops and destroys the shared watcher and the state singletons, so no other context can
        /// keep using them afterwards.
        /// </summary>
        public void Dispose()
        {
            ClipboardWatcher watcher = ClipboardWatcher.Instance;
            watcher.StopWatching();
            watcher.Destroy();
            ClipboardNoContentState.Instance.Destroy();
            ClipboardCutState.Instance.Destroy(); 
            ClipboardCopyState.Instance.Destroy(); 
        }
        public void Cancel()
        {
            ClipboardWorker.Cancel();
        }
    }
}
