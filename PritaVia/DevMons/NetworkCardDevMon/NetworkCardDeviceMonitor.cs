/*
 * Adapts the network-card monitor to the IDeviceMonitor interface. InitDevState takes an
 * IActionHandler out of the supplied state, and StartDevMon succeeds only once that handler is
 * held. SetDevState turns a CMD_LINE request into a NetworkCardHidRequestHandler run, which shares
 * the same handler, so InitDevState is expected to come first or a null handler is passed on.
 * GetDevState answers configuration queries from the DeviceConfig singleton, which reads its XML
 * file on first use. StopDevMon only logs and returns true.
 */
using System;
using PritaVia.Monitor.Common;
using System.Threading;

namespace PritaVia.DevMons.NetworkCardDevMon
{
    /// <summary>
    /// This class handle the Network Card
    /// Device Hot Plug Monitor Framework(DMF)
    /// </summary>
    public class NetworkCardDeviceMonitor : IDeviceMonitor
    {

        private const string DEVICE_MON_NAME = "NETWORK_CARD_DEVICE_MONITOR";

        //Dataplugins main Interface to performAction
        private IActionHandler actionHandler_ = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkCardDeviceMonitor()
        {
            MonitorLogger.Log("NetworkCardDeviceMonitor.ctor", MonitorLogger.Level.ENTRY);

            MonitorLogger.Log("NetworkCardDeviceMonitor.ctor", MonitorLogger.Level.EXIT);
        }

        public string DevMonName
        {
            get
            {
                return DEVICE_MON_NAME;
            }
        }

        /// <summary>
        /// Reports the one command-line request name this monitor accepts; a fresh array is built
        /// on every read.
        /// </summary>
        public string[] supportedCmdLineList
        {
            get
            {
                string[] supported = new string[1];

                supported[0] = "DeviceMonitorRequest";

                return supported;
            }
        }

        public bool InitDevState(IDevState initDevState)
        {
            MonitorLogger.Log("NetworkCardDeviceMonitor.InitDevState", MonitorLogger.Level.ENTRY);

            bool bRet = false;
            // A null state leaves the handler unset and returns false; a stored object that is not
            // an IActionHandler makes the cast throw.
            if (initDevState != null)
            {
                actionHandler_ = (IActionHandler)initDevState.Get("IActionHandler");

                if (actionHandler_ != null)
                {
                    bRet = true;
                }
            }
            MonitorLogger.Log("NetworkCardDeviceMonitor.InitDevState", MonitorLogger.Level.EXIT);

            return bRet;
        }
        public bool StartDevMon()
        {
            bool bRet = false;

            MonitorLogger.Log("NetworkCardDeviceMonitor.StartDevMon()", MonitorLogger.Level.ENTRY);
            // Nothing is started here: the result only tells whether InitDevState stored a
            // handler.
            if (actionHandler_ != null)
            {
                bRet = true;
            }
            MonitorLogger.Log("NetworkCardDeviceMonitor.StartDevMon()", MonitorLogger.Level.EXIT);

            return bRet;
        }

        public bool StopDevMon()
        {
            bool bRet = true;

            MonitorLogger.Log("NetworkCardDeviceMonitor.StopDevMon()", MonitorLogger.Level.ENTRY);

            MonitorLogger.Log("NetworkCardDeviceMonitor.StopDevMon()", MonitorLogger.Level.EXIT);

            return bRet;
        }


        public bool SetDevState(IDevState devState)
        {
            MonitorLogger.Log("NetworkCardDeviceMonitor.SetDevState()", MonitorLogger.Level.ENTRY);

            bool bRet = false;
            string reqType = devState.Get("REQUEST_TYPE") as string;

            // Only CMD_LINE requests are acted on; any other request type returns false without
            // logging anything.
            if (reqType != null && reqType == "CMD_LINE")
            {
                string paramKey = string.Format("PARAM_{0}", 0);

                // The first parameter must be a two-element string array whose element 1 is the
                // request data, e.g. { "x", "7" } makes the handler look for
                // NetworkCardReader_7.lxk; element 0 is ignored.
                string[] paramVal = (string[])devState.Get(paramKey);

                if (paramVal.Length == 2)
                {
                    NetworkCardHidRequestHandler handlerClass = new NetworkCardHidRequestHandler(actionHandler_, paramVal[1]);
                    // HandleHidRequest at most starts a worker thread and returns, so true means
                    // the request was dispatched, not that a file was read or sent.
                    handlerClass.HandleHidRequest();

                    bRet = true;
                }
                else
                {
                    MonitorLogger.Log("Invalid Cmd Line ", MonitorLogger.Level.ERROR);
                }
            }

            MonitorLogger.Log("NetworkCardDeviceMonitor.SetDevState()", MonitorLogger.Level.EXIT);

            return bRet;
        }

        public IDevState GetDevState(IDevState devState)
        {
            IDevState ret = null;

            MonitorLogger.Log("NetworkCardDeviceMonitor.GetDevState()", MonitorLogger.Level.ENTRY);

            if (devState != null)
            {
                string reqType = devState.Get("REQUEST_TYPE") as string;

                // Only configuration queries are answered; a null state or any other request type
                // returns null.
                if (reqType != null && reqType.CompareTo("REQUEST_TYPE_CONFIG") == 0)
                {
                    string reqConfigName = devState.Get("REQUEST_CONFIG_NAME") as string;
                    // Get the config value from device/file
                    object config = DeviceConfig.Instance.GetConfig(reqConfigName);

                    // The reply holds a single entry under the requested name; a key missing from
                    // the configuration gives a null value, not a null reply.
                    ret = new GenericDeviceState();
                    ret.Set(reqConfigName, config);
                }
            }

            MonitorLogger.Log("NetworkCardDeviceMonitor.GetDevState()", MonitorLogger.Level.EXIT);

            return ret;
        }
    }
}
