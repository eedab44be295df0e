/*
 * Takes XML scan requests over IPC and, by the request type, either starts a silent scan or
 * downloads the app list and then stops the application. The scan path converts color format, scan
 * area and app index, the last through a synchronous query to the app list service, before sending
 * ScanStartSilentMsg. The app list path sends a download request and blocks on an AutoResetEvent
 * until OnMsgDOWNLOAD_APP_LIST_ALERT receives an alert with the same unique id. Initialize must
 * run before Receive, because it creates both the DataStore constructor and that event.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Threading;
using Almeto.Framework.Public;
using Almeto.IPCListeners.Messages;
using Almeto.IPCListeners.IPCMessages;
using System.Reflection;
using DownloadAppListMsg = Almeto.WinIpcListeners.Messages.DownloadAppListMsg;
using AppListIndexQueryRspMsg = Almeto.WinIpcListeners.Messages.AppListIndexQueryRspMsg;

namespace Almeto.IPCListeners
{
    [AlmetoIPCListener("IPC_MSG_SCAN_START_SILENT"),
    AlmetoServices("SERVICE_DOWNLOAD_APP_LIST_ALERTS")]
    public class ScanListener : IIpcListener, IInitializable, IDisposingEvent
    {
        #region Field
        /// <summary>
        /// Starts as DevNull so logging works before Inject is called.
        /// </summary>
        private IFrameworkLogger logger_ = DevNull.Instance;
        /// <summary>
        /// Parameterless DataStore constructor found in Initialize; ConvertScanArea invokes it to
        /// build each scan area.
        /// </summary>
        private ConstructorInfo ctorDataStore_;
        /// <summary>
        /// Id sent with each app list download request; alerts carrying any other UniqueId are
        /// ignored.
        /// </summary>
        private string droneUniqueId_;
        private GenericMessage.Handler serviceScanSilent_;     //SERVICE_SCAN_SILENT componant
        private GenericMessage.Handler serviceDownloadAppList_;//SERVICE_DOWNLOAD_APP_LIST componant 
        private GenericMessage.Handler appLayerHandler_; //Application
        /// <summary>
        /// Reply-returning form of the app list service, used only for the index query in
        /// ConvertApplication.
        /// </summary>
        private GenericMessage.HandlerWithReply serviceDownloadAppListBiDi_;
        /// <summary>
        /// Set by the alert callback and awaited by DoSendAppList; because it auto-resets, each Set
        /// releases one wait.
        /// </summary>
        private AutoResetEvent downloadAppListAlertReceived_;
        #endregion  

        #region Inject method
        public void Inject(IFrameworkLogger logger)
        {
            if (logger == null) logger = DevNull.Instance;
            logger_ = logger;
        }

        public void InjectSERVICE_SCAN_SILENT(GenericMessage.Handler service)
        {
            if (service == null) service = DevNull.MessageHandler;
            serviceScanSilent_ = service;
        }

        /// <summary>
        /// Stores the reply-returning handler; the overload below stores the one-way handler for
        /// the same service in a separate field.
        /// </summary>
        public void InjectSERVICE_DOWNLOAD_APP_LIST(GenericMessage.HandlerWithReply service)
        {
            if (service == null) service = DevNull.MessageHandlerWithReply;
            serviceDownloadAppListBiDi_ = service;
        }

        public void InjectSERVICE_DOWNLOAD_APP_LIST(GenericMessage.Handler service)
        {
            if (service == null) service = DevNull.MessageHandler;
            serviceDownloadAppList_ = service;
        }

        /// <summary>
        /// Handler that receives the MSG_APPSTOP request sent by ShutDownApp.
        /// </summary>
        public void InjectAPP_LAYER_ALERTS(GenericMessage.Handler service)
        {
            if (service == null) service = DevNull.MessageHandler;
            appLayerHandler_ = service;
        }

        #endregion

        #region Initialize
        public bool Initialize()
        {
            Type type = typeof(DataStore);
            // Looked up once here so each scan reuses the same ConstructorInfo.
            ctorDataStore_ = type.GetConstructor(Type.EmptyTypes);

            // Starts unsignaled, so the first WaitOne blocks until an alert arrives.
            downloadAppListAlertReceived_ = new AutoResetEvent(false);

            return false;
        }
        #endregion

        #region IIpcListener Members

        public void Receive(string data)
        {
            logger_.LogEnter("Receive");

            try
            {

                logger_.Log("Received data: {0}", LogLevel.V, data);

                //Parse XML
                TextReader txtreader = new StringReader(data);
                // With XmlResolver set to null, external entities and DTD references in the
                // payload are not resolved.
                XmlReader reader = new XmlTextReader(txtreader) { XmlResolver = null };
                ScanIpcMsg ipcmsg = new ScanIpcMsg(reader);


                //Can be scan or hostbasecopy
                switch (ipcmsg.DevmonRequest)
                {
                    case ScanIpcMsg.DevmonRequestEnum.SCAN_TO_APP:
                        DoScanToApp(ipcmsg);
                        break;

                    case ScanIpcMsg.DevmonRequestEnum.SEND_APPLIST: //Sendtoapp
                        DoSendAppList(ipcmsg);
                        break;

                    case ScanIpcMsg.DevmonRequestEnum.HOST_BASE_COPY:
                        logger_.Log("HOST_BASE_COPY not implemented", LogLevel.W);
                        break;
                }

            }
            catch (Exception exc)
            {
                // Exceptions from conversion, the index query or the handlers all end here and are
                // logged without being rethrown.
                logger_.Log("Exception caught in ScanListener", LogLevel.W);
                logger_.Log(exc.Message, LogLevel.W);
            }
            logger_.LogExit("Receive");
        }
        #endregion Callback

        #region  Receive Callback
        #region Handler : DownloadAppListAlertMsg callbackfunc
        public void OnMsgDOWNLOAD_APP_LIST_ALERT(GenericMessage msg)
        {
            try
            {
                logger_.LogEnter("OnMsgDOWNLOAD_APP_LIST_ALERT");

                DownloadAppListAlertMsg downloadAppListAlert =
                    new DownloadAppListAlertMsg(msg);

                // An alert for another id returns before Set, so DoSendAppList goes on waiting.
                if (downloadAppListAlert.UniqueId != droneUniqueId_)
                {
                    logger_.Log("DownloadAppListAlertMsg.UniqueId != DroneUniqueId",
                        LogLevel.W);
                    return;
                }

                logger_.Log("DownloadAppList Return Code : {0}", LogLevel.V, downloadAppListAlert.ReturnCode);
                // Releases the thread blocked in DoSendAppList, which then shuts the application
                // down.
                downloadAppListAlertReceived_.Set();
            }
            catch (Exception exc)
            {
                logger_.Log(exc);
            }
            finally
            {
                logger_.LogExit("OnMsgDOWNLOAD_APP_LIST_ALERT");
            }
        }


        #endregion
        #endregion

        #region Private methods
        private void DoScanToApp(ScanIpcMsg ipcmsg)
        {
            logger_.LogEnter("DoScanToApp");

            //Send Scan Start Silent
            ScanStartSilentMsg ssmsg = new ScanStartSilentMsg();

            // Throws for an unknown color format, which aborts the request before the scan service
            // is called.
            ssmsg.ColorDepth = ConvertColorDepth(ipcmsg.ColorFormat);
            ssmsg.ScanAreaList = ConvertScanArea(ipcmsg);
            ssmsg.HorizontalRes = ipcmsg.XResolution;
            ssmsg.VerticalRes = ipcmsg.YResolution;
            ssmsg.DeviceName = ipcmsg.DeviceName;
            // May query the app list service and throw, so it runs before the Invoke below, which
            // only happens once every field is filled.
            ConvertApplication(ssmsg, ipcmsg.AppIndex);

            serviceScanSilent_.Invoke(ssmsg);

            logger_.LogExit("DoScanToApp");
        }


        private void DoSendAppList(ScanIpcMsg ipcmsg) //SendToApp
        {
            logger_.LogEnter("DoSendAppList");

            DownloadAppListMsg downloadAppListMsg = new DownloadAppListMsg();
            // Stored in the field before sending so the alert callback can match the reply; the
            // value is fixed, so every request uses the same id.
            droneUniqueId_ = "IPC Listener";

            downloadAppListMsg.UniqueId = droneUniqueId_;
            downloadAppListMsg.DeviceName = ipcmsg.DeviceName;
            // required by the message; SEND_SHUTDOWN stays false, this listener ends the run itself
            downloadAppListMsg.ShutdownId = ToString();

            logger_.Log("Requesting DownloadAppList Drone to Download the app list", LogLevel.V);

            // One-way send; completion comes back only through the DOWNLOAD_APP_LIST_ALERT
            // callback.
            serviceDownloadAppList_.Invoke(downloadAppListMsg);

            // Blocks Receive's thread with no timeout until a matching alert sets the event;
            // ShutDownApp runs only afterwards.
            downloadAppListAlertReceived_.WaitOne();

            //Shutdown the Application by sending the "AppStop" command
            ShutDownApp();
        }


        /// <summary>
        /// Sends MSG_APPSTOP with a fixed UNIQUE_ID to the app layer handler; a failure is logged
        /// and swallowed, not passed back to DoSendAppList.
        /// </summary>
        private void ShutDownApp()
        {
            logger_.LogEnter("ShutDownApp");
            try
            {
                logger_.Log("Requesting Application layer to Shut Down", LogLevel.V);
                GenericMessage message = new GenericMessage("MSG_APPSTOP");
                message.Set("UNIQUE_ID", "IPCListeners_Requesting_ShutDown");
                appLayerHandler_(message);
            }
            catch(Exception exc)
            {
                logger_.Log("Error during Close Application layer", LogLevel.W);
                logger_.Log(exc);
            }
            logger_.LogExit("ShutDownApp");
        }
 
        private ScanStartSilentMsg.ColorDepthEnum ConvertColorDepth(
            ScanIpcMsg.ColorFormatEnum cf)
        {
            logger_.LogEnter("ConvertColorDepth", "ColorFormat = {0}", cf.ToString()); 
            ScanStartSilentMsg.ColorDepthEnum rv;
            // Maps each IPC color format to the same-named color depth.
            switch (cf)
            {
                case ScanIpcMsg.ColorFormatEnum.COLOR:
                    rv = ScanStartSilentMsg.ColorDepthEnum.COLOR;
                    break;

                case ScanIpcMsg.ColorFormatEnum.GRAYSCALE:
                    rv = ScanStartSilentMsg.ColorDepthEnum.GRAYSCALE;
                    break;

                case ScanIpcMsg.ColorFormatEnum.THRESHOLD:
                    rv = ScanStartSilentMsg.ColorDepthEnum.THRESHOLD;
                    break;

                // For example, an unmapped value 7 gives "Invalid color depth value 7", and the
                // exception reaches the catch in Receive.
                default:
                    string exception = string.Format("Invalid color depth value {0}", (int)cf);
                    logger_.Log(exception, LogLevel.W);
                    throw new System.Exception(exception);
            }
            logger_.LogExit("ConvertColorDepth");
            return rv;
        }




        private ArrayList ConvertScanArea(ScanIpcMsg ipcmsg)
        {
            logger_.LogEnter("ConvertScanArea");

            // Invokes the cached constructor with no arguments; the as cast yields null if the
            // result is not an IDataStore, which leads to the throwing branch.
            IDataStore scanArea = ctorDataStore_.Invoke(null) as
                IDataStore;

            if (scanArea != null)
            {
                // Stores the extents and the top-left position of the single scan region under
                // fixed keys.
                scanArea.Set("size_horz", ipcmsg.XExtent);
                scanArea.Set("size_vert", ipcmsg.YExtent);

                scanArea.Set("top_left_x", ipcmsg.XPos);
                scanArea.Set("top_left_y", ipcmsg.YPos);
            }
            else
            {
                logger_.Log("Unable to obtain IDataStore reference", LogLevel.W);
                throw new System.Exception("Unable to obtain IDataStore reference");
            }

            // The result always holds exactly one area.
            ArrayList scanAreas = new ArrayList();
            scanAreas.Add(scanArea);


            logger_.LogExit("ConvertScanArea");
            return scanAreas;
        }

        private void ConvertApplication(ScanStartSilentMsg msg, Int64 index)
        {
            logger_.LogEnter("ConvertApplication", "index = {0}", index);

            // Index 9999 skips the app list query and sets Destination to TO_FILE, leaving
            // Application unset.
            if (index == 9999)
            {
                logger_.Log("Index == 9999, scanning to file", LogLevel.V);
                msg.Destination = "TO_FILE";
            }
            else
            {


                //Request Destination and Application for given index in list
                AppListIndexQueryReqMsg reqMsg =
                    new AppListIndexQueryReqMsg(index);

                // Synchronous request; the reply carries the return code, destination and
                // application for this index.
                GenericMessage rspGenericMsg =
                    serviceDownloadAppListBiDi_.Invoke(reqMsg);

                if (rspGenericMsg != null)
                {
                    AppListIndexQueryRspMsg rspMsg =
                        new AppListIndexQueryRspMsg(rspGenericMsg);

                    // Any return code other than ALMETO_SUCCESS aborts the scan; the exception
                    // reaches the catch in Receive, so serviceScanSilent_ is never invoked.
                    if (rspMsg.ReturnCode == "ALMETO_SUCCESS")
                    {
                        msg.Destination = rspMsg.Destination;
                        logger_.Log("Destination: {0}", LogLevel.V, msg.Destination);

                        // Compared case-insensitively; Application is copied only for
                        // to_application, so other destinations leave it unset.
                        if (msg.Destination.ToLowerInvariant() == "to_application")
                        {
                            msg.Application = rspMsg.Application;
                            logger_.Log("Application: {0}", LogLevel.V, msg.Application);
                        }

                    }
                    else
                    {
                        // The message carries both the return code and the index, for example a
                        // code line followed by "Index = 3".
                        string exception = string.Format(
                            "AppListIndexQueryRspMsg.Return_Code = {0}\n", rspMsg.ReturnCode);
                        exception += string.Format("Index = {0}", rspMsg.Index);

                        logger_.Log(exception, LogLevel.W);
                        throw new System.Exception(exception);
                    }
                }
                else
                {
                    // A null reply also aborts the scan, through the catch in Receive.
                    logger_.Log("Response message AppListIndexQueryRspMsg equals null",
                        LogLevel.W);
                    throw new System.Exception("Response message AppListIndexQueryRspMsg equals null");
                }
            }



            logger_.LogExit("ConvertApplication");
        }
        #endregion

        #region IDisposingEvent
        /// <summary>
        /// Backing delegate for DisposingEvent; it stays null while nobody has subscribed.
        /// </summary>
        Almeto.Framework.Public.Disposing d;

        public void Dispose()
        {
            // Raises DisposingEvent with no arguments, calling subscribers in the order they were
            // added, and does nothing when there are none.
            using (logger_.Enter("Dispose"))
            {
                if (d != null)
                    d();
            }
        }

        public event Almeto.Framework.Public.Disposing DisposingEvent
        {
            // Synchronized accessors lock the instance, so concurrent subscribe and unsubscribe
            // calls cannot overwrite each other's change to d.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                d = (Almeto.Framework.Public.Disposing)System.Delegate.Combine(d, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                d = (Almeto.Framework.Public.Disposing)System.Delegate.Remove(d, value);
            }
        }
        #endregion
    }
}
