/*
 * Reads one XML HID report file and forwards its contents, on a separate thread, as a SEND_TO_URI
 * action through the shared IActionHandler. The URI, target executable and file folder are taken
 * from DeviceConfig when the object is built, and the request data chooses the file name.
 * HandleHidRequest starts the worker only when a URI is configured. The worker calls GetHidData,
 * which builds the path with GetHidFileName, rejects paths outside the folder, checks the
 * Devmon_Request element and returns the hid_report element. Only after PerformAction is the file
 * deleted; files that yield no data stay in place.
 */
using System;
using PritaVia.Monitor.Common;
using System.Threading;
using System.IO;
using System.Xml;

namespace PritaVia.DevMons.NetworkCardDevMon
{
    class NetworkCardHidRequestHandler
    {
        #region Private Variables
        /// <summary>
        /// File names follow prefix + request data + extension, e.g. request data "7" gives
        /// NetworkCardReader_7.lxk.
        /// </summary>
        private const string file_ext = ".lxk";
        private const string file_prefix = @"NetworkCardReader_";

        private string xmltag_devmon_request = "Devmon_Request";
        private string xmltag_hid_report = "hid_report";

        protected const string ipc_msg_name = "NETWORK_CARD_INSERTED";
        /// <summary>
        /// Request values accepted in the Devmon_Request element, compared case-insensitively; this
        /// list holds one entry.
        /// </summary>
        private string[] supportedReqList = new string[] { "NETWORK_CARD_INSERTED" };

        IActionHandler actionHandler_ = null;

        /// <summary>
        /// Field initializers run before the constructor body, so these three values are fixed when
        /// the handler is created; a loaded DeviceConfig sets HID_FILE_DIR to the temp path.
        /// </summary>
        string sendToUri_ = DeviceConfig.Instance.GetConfig("URI") as string;
        string exeToLaunch_ = DeviceConfig.Instance.GetConfig("TARGET_PROCESSS_EXE") as string;
        string hidRequestFileDir_ = DeviceConfig.Instance.GetConfig(DeviceConfig.HID_FILE_DIR) as string;
        string requestData_ = string.Empty;

        #endregion // Private Variabless

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkCardHidRequestHandler(IActionHandler actionHandler, string requestData)
        {
            MonitorLogger.Log("HidRequestHandler.Ctor", MonitorLogger.Level.ENTRY);

            actionHandler_ = actionHandler;
            requestData_ = requestData;

            MonitorLogger.Log("HidRequestHandler.Ctor", MonitorLogger.Level.EXIT);
        }

        /// <summary>
        /// Call this method in a new thread.
        /// </summary>
        public void HandleHidRequest()
        {
            MonitorLogger.Log("HidRequestHandler.HandleHidRequest()", MonitorLogger.Level.ENTRY);

            // Check for required values
            if (sendToUri_ != null && sendToUri_.Length > 0)
            {
                // A new foreground thread does the file work so the caller returns at once;
                // without a configured URI nothing runs and nothing is logged.
                System.Threading.ThreadStart handlerThraedRun = HidRequestHandlerThraed;
                Thread handlerThread = new Thread(handlerThraedRun);
                handlerThread.Start();
            }

            MonitorLogger.Log("HidRequestHandler.HandleHidRequest()", MonitorLogger.Level.EXIT);
        }


        /// <summary>
        /// HID request handler thread.
        /// </summary>
        private void HidRequestHandlerThraed()
        {
            MonitorLogger.Log("HidRequestHandler.HidRequestHandlerThraed()", MonitorLogger.Level.ENTRY);


            //  Read HID Data from a file. If we did not get any data return
            string HidData = GetHidData();
            // An empty result covers a missing, unparsable, unsupported or malformed file; in each
            // case nothing is sent and the file is not deleted.
            if (HidData != null && HidData.Length > 0)
            {
                // Data found for HID. Process it.
                IAction action = new GenericMonitorAction("SEND_TO_URI");
                action.Set("URI", sendToUri_);
                action.Set("DATA", HidData);
                action.Set("MSG_ID", ipc_msg_name);
                action.Set("TARGET_EXE", exeToLaunch_);

                // Unlike the URI and target executable, the arguments and timeout are read from
                // configuration at send time.
                string exeToLaunchArgs = DeviceConfig.Instance.GetConfig("TARGET_PROCESSS_ARGS") as string; ;

                string timeOutValue = DeviceConfig.Instance.GetConfig("NEXT_REQ_TIMEOUT") as string;
                // The timeout is set even when it is null, while ARGS is added only when it is
                // non-empty.
                action.Set("NEXT_REQ_TIMEOUT", timeOutValue);

                if (exeToLaunchArgs != null && exeToLaunchArgs.Length > 0)
                {
                    action.Set("ARGS", exeToLaunchArgs);
                }

                // Deletion waits until PerformAction returns; an exception from it ends the thread
                // before the file is removed.
                actionHandler_.PerformAction(action);

                DeleteHidFile();
            }

            MonitorLogger.Log("HidRequestHandler.HidRequestHandlerThraed()", MonitorLogger.Level.EXIT);
        }


        /// <summary>
        /// Gets the HID file name  
        /// </summary>
        private string GetHidFileName()
        {
            MonitorLogger.Log("HidRequestHandler.GetHidFileName()", MonitorLogger.Level.ENTRY);

            string fileName = file_prefix + requestData_ + file_ext;
            if (hidRequestFileDir_ != null && hidRequestFileDir_.Length > 0)
            {
                // Request data containing separators or ".." segments can point outside the
                // folder, which is why the combined path is checked below.
                fileName = System.IO.Path.Combine(hidRequestFileDir_, fileName);
            }
            else
            {
                fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName);
            }

            // Recomputes the same folder chosen above so the containment check compares against
            // the directory actually used.
            string baseDir = (hidRequestFileDir_ != null && hidRequestFileDir_.Length > 0) ? hidRequestFileDir_ : System.IO.Path.GetTempPath();
            if (!IsInsideDir(baseDir, fileName))
            {
                MonitorLogger.Log("Invalid HID file name", MonitorLogger.Level.ERROR);
                fileName = null;
            }

            MonitorLogger.Log("HidRequestHandler.GetHidFileName()", MonitorLogger.Level.EXIT);

            return fileName;
        }

        /// <summary>
        /// Checks that a path resolves to a location within the given folder.
        /// </summary>
        private static bool IsInsideDir(string baseDir, string path)
        {
            try
            {
                // Both paths pass through GetFullPath so ".." segments are resolved before
                // comparing, and the trailing separator keeps a sibling such as C:\Temp2\x from
                // matching C:\Temp.
                string fullBase = Path.GetFullPath(baseDir);
                if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    fullBase += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(path);
                // The comparison ignores case, so C:\TEMP\x counts as inside C:\Temp.
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                // Any exception from path resolution, such as invalid characters, is treated as
                // outside the folder.
                return false;
            }
        }


        /// <summary>
        /// Read Hid Data from a file.
        /// </summary>
        private string GetHidData()
        {
            MonitorLogger.Log("HidRequestHandler.GetHidData()", MonitorLogger.Level.ENTRY);

            string HidData = string.Empty;
            bool bValidReq = false;

            // Determine the full path of the HID Report file.
            string fileName = GetHidFileName();
            if (fileName == null)
            {
                MonitorLogger.Log("HidRequestHandler.GetHidData()", MonitorLogger.Level.EXIT);
                return HidData;
            }

            try
            {
                // Read from xml file
                XmlTextReader reader = new XmlTextReader(fileName);
                // With both resolvers null, external references in the file are not resolved while
                // it loads.
                reader.XmlResolver = null;
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(reader);

                XmlNodeList hidNodeList = doc.GetElementsByTagName(xmltag_devmon_request);
                // Exactly one Devmon_Request element is required; none or several leave the
                // request invalid.
                if (hidNodeList.Count == 1)
                {
                    // <Devmon_Request>NETWORK_CARD_INSERTED</Devmon_Request>
                    // Validate the Request type. DM should have made sure
                    // of this. but we must safe guard ourselves.

                    for (int i = 0; i < supportedReqList.Length; i++)
                    {
                        // Both sides are lowercased, so network_card_inserted matches, but
                        // InnerText is not trimmed and surrounding whitespace makes the match
                        // fail.
                        if (supportedReqList[i].ToLowerInvariant() == hidNodeList[0].InnerText.ToLowerInvariant())
                        {
                            bValidReq = true;
                            break;
                        }
                    }
                }



                if (bValidReq == true)
                {
                    //  Device monitor request
                    hidNodeList = doc.GetElementsByTagName(xmltag_hid_report);

                    // Exactly one hid_report element is required; otherwise the result stays
                    // empty.
                    if (hidNodeList.Count == 1)
                    {
                        // Response for NETWORK_CARD
                        // <hid_report> ... data..... </hid_report>
                        HidData = hidNodeList[0].OuterXml;
                    }
                    else
                    {
                        MonitorLogger.Log("Invalid HID xml", MonitorLogger.Level.ERROR);
                    }
                }
                else
                {
                    // This means the device monitor does not recognize this
                    // request, which is NOT supposed to happen.. 
                    // If this happens, Device Monitor(DM) Hub/Framework has some problem.
                    MonitorLogger.Log("Un supported HID report", MonitorLogger.Level.INFO);
                }

                doc = null;
                reader.Close();
                reader = null;
            }
            catch (System.Exception e1)
            {
                // Any load or parse failure, such as a missing file, is logged and the method
                // returns an empty string.
                MonitorLogger.Log("Exception During File Read" + e1.Message, MonitorLogger.Level.ERROR);
                bValidReq = false;
            }

            MonitorLogger.Log("HidRequestHandler.GetHidData()", MonitorLogger.Level.EXIT);

            return HidData;
        }

        private void DeleteHidFile()
        {
            MonitorLogger.Log("HidRequestHandler.DeleteHidFile()", MonitorLogger.Level.ENTRY);

            // Determine the full path of the HID Report file.
            string fileName = GetHidFileName();
            if (fileName == null)
            {
                MonitorLogger.Log("HidRequestHandler.DeleteHidFile()", MonitorLogger.Level.EXIT);
                return;
            }

            try
            {
                FileInfo fi = new FileInfo(fileName);
                // FileInfo.Delete does not fail when the file is already gone; other failures,
                // such as a locked file, are logged and ignored.
                fi.Delete();
            }
            catch (System.Exception e1)
            {
                MonitorLogger.Log("Exception During File Delete" + e1.Message, MonitorLogger.Level.ERROR);
            }


            MonitorLogger.Log("HidRequestHandler.DeleteHidFile()", MonitorLogger.Level.EXIT);
        }
    }
}
