// Stands in for the device's application list (SERVICE_DOWNLOAD_APP_LIST): no device can be had
// here, so "downloading" logs the list the store holds (Config /Stubs/DownloadAppList/AppList/,
// items "destination" or "to_application|Application") and answers index queries from it.
using System;
using System.Collections;
using Almeto.Framework.Public;
using Almeto.IPCListeners.Messages;
using AppListIndexQueryRspMsg = Almeto.WinIpcListeners.Messages.AppListIndexQueryRspMsg;
using ShutdownDecrementCountMsg = Almeto.WinIpcListeners.Messages.ShutdownDecrementCountMsg;

namespace Almeto.Stubs
{
    [AlmetoDrone("SERVICE_DOWNLOAD_APP_LIST")]
    public class DownloadAppListStub
    {
        public const string AppListKey = "/Stubs/DownloadAppList/AppList/";

        private IFrameworkLogger logger_ = DevNull.Instance;
        private ArrayList appList_ = new ArrayList();
        private GenericMessage.Handler alerts_ = DevNull.MessageHandler;
        private GenericMessage.Handler shutdown_ = DevNull.MessageHandler;

        public void Inject(IFrameworkLogger logger) { logger_ = logger; }
        public void Inject(IPersistentDataStore2 pds) { appList_ = pds.Get(PDSRootKey.Config, AppListKey) as ArrayList ?? appList_; }
        public void InjectSERVICE_DOWNLOAD_APP_LIST_ALERTS(GenericMessage.Handler service) { alerts_ = service; }
        public void InjectSERVICE_SHUTDOWN(GenericMessage.Handler service) { shutdown_ = service; }

        /// <summary> Downloads the list to the device, then alerts; SEND_SHUTDOWN ends the sender's count. </summary>
        public void OnMsgDOWNLOAD_APP_LIST(GenericMessage msg)
        {
            string device = msg.Get("DEVICE_NAME", string.Empty);
            logger_.Log("App list download asked for {0}: {1}", LogLevel.INFO, device,
                string.Join(", ", (string[])appList_.ToArray(typeof(string))));
            DownloadAppListAlertMsg alert = new DownloadAppListAlertMsg();
            alert.UniqueId = msg.Get("UNIQUE_ID", string.Empty);
            alert.DeviceName = device;
            alert.ReturnCode = device.Length > 0 ? DownloadAppListAlertMsg.Success : DownloadAppListAlertMsg.Failure;
            alerts_(alert);
            if (msg.Get("SEND_SHUTDOWN", false))
            {
                shutdown_(new ShutdownDecrementCountMsg(alert.UniqueId, msg.Get("SHUTDOWN_ID", string.Empty)));
            }
        }

        /// <summary> The destination and application at an index of the list. </summary>
        public GenericMessage OnMsgAPP_LIST_INDEX_QUERY_REQ(GenericMessage msg)
        {
            AppListIndexQueryReqMsg req = new AppListIndexQueryReqMsg(msg);
            logger_.Log("App list index {0} asked", LogLevel.INFO, req.Index);
            if (req.Index >= appList_.Count)
            {
                return new AppListIndexQueryRspMsg(req.Index, AppListIndexQueryRspMsg.MyDestinations.File, null,
                    AppListIndexQueryRspMsg.InvalidParam, req.UniqueId);
            }
            string[] entry = ((string)appList_[(int)req.Index]).Split('|');
            return new AppListIndexQueryRspMsg(req.Index, entry[0], entry.Length > 1 ? entry[1] : null,
                AppListIndexQueryRspMsg.Success, req.UniqueId);
        }
    }
}
