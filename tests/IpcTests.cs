using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Almeto.Framework.Public;
using Almeto.Framework.WindowsMsgService;
using PritaVia.Monitor.MonitorIPCCommonObject;
using Xunit;

namespace Almeto.Tests
{
    /// <summary>
    /// The IPC listeners as the program hosts them: real remoting on 127.0.0.1 at a free port set in
    /// the store, the listener list and stand-in drones from the shipped settings.
    /// </summary>
    public class IpcTests : HostTest
    {
        /// <summary>
        /// {0} takes the request name and {1} the application index; Device_Name is always Dev.
        /// </summary>
        private const string Scan = "<hid_report><Devmon_Request>{0}</Devmon_Request><Device_Name>Dev</Device_Name><App_Index>{1}</App_Index></hid_report>";
        /// <summary>
        /// {0} takes extra fields such as PORT_NAME, or an empty string to build a request that
        /// lacks them.
        /// </summary>
        private const string Card = "<Hid_Report><DevMon_Request>NETWORK_CARD_INSERTED</DevMon_Request>{0}</Hid_Report>";
        /// <summary>
        /// The test assembly's folder, from which the shipped settings, the device-monitor host and
        /// its configs are read.
        /// </summary>
        private static readonly string TestDir = Path.GetDirectoryName(typeof(IpcTests).Assembly.Location);

        /// <summary>
        /// The settings file beside the test assembly. It is only read, and serves as the source of
        /// every copy into the test's own store.
        /// </summary>
        private PersistentDataStore shipped_ = new PersistentDataStore(Path.Combine(TestDir, PersistentDataStore.SettingsFileName));
        private int port_;
        private IpcListenerHost listeners_;

        public IpcTests()
        {
            // The port is kept so that Send and the rewritten monitor config reach the same port
            // the listeners use.
            port_ = UseFreePort();
            PersistentDataStore pds = Host.PersistentDataStore;
            foreach (string key in new[] { ApplicationLayer.IpcListenersListKey, "/Stubs/DownloadAppList/AppList/" })
            {
                pds.Set(PDSRootKey.Config, key, shipped_.Get(PDSRootKey.Config, key));
            }
            foreach (string key in new[] { "/FRAMEWORK/IPCLISTENERS/defaults/hostname", "/FRAMEWORK/IPCLISTENERS/defaults/protocol", "/ALMETO/FRAMEWORK/IPCLISTENERS/defaults/wko/type" })
            {
                pds.Set(PDSRootKey.LOCAL_MACHINE, key, shipped_.Get(PDSRootKey.LOCAL_MACHINE, key));
            }
            // the IPC sender loads the remote object's assembly from beside the executable: the runner's folder here
            pds.Set(PDSRootKey.LOCAL_MACHINE, "/ALMETO/FRAMEWORK/IPCLISTENERS/defaults/wko/assembly", typeof(IPCCommonObj).Assembly.Location);
        }

        /// <summary>
        /// Narrows a shipped drone list to the entries whose Sid is among sids, keeping the list's
        /// order. A sid with no entry simply matches nothing.
        /// </summary>
        private ArrayList Shipped(string listKey, params string[] sids)
        {
            ArrayList found = new ArrayList();
            foreach (PersistentDroneInfo info in (ArrayList)shipped_.Get(PDSRootKey.Config, listKey))
            {
                if (Array.IndexOf(sids, info.Sid) >= 0)
                {
                    found.Add(info);
                }
            }
            return found;
        }

        /// <summary> Loads the listed drones and hosts every listed listener, as the application layer does. </summary>
        private void StartListeners(params string[] drones)
        {
            foreach (PersistentDroneInfo info in Shipped(ApplicationLayer.DronesListKey, drones))
            {
                Host.LoadDrone(info);
            }
            listeners_ = new IpcListenerHost();
            listeners_.Start((ArrayList)Host.PersistentDataStore.Get(PDSRootKey.Config, ApplicationLayer.IpcListenersListKey));
        }

        /// <summary>
        /// Gets a remoting proxy for the well-known object named after the listener, which forms
        /// the last segment of the URI, and passes the raw XML to TriggerEvent.
        /// </summary>
        private void Send(string listener, string xml)
        {
            ((IPCCommonObj)Activator.GetObject(typeof(IPCCommonObj), "tcp://127.0.0.1:" + port_ + "/" + listener)).TriggerEvent(xml);
        }

        /// <summary>
        /// listeners_ is null when a test never called StartListeners. Otherwise the listeners are
        /// stopped before the base host is disposed.
        /// </summary>
        public override void Dispose()
        {
            if (listeners_ != null)
            {
                listeners_.Stop();
            }
            base.Dispose();
        }

        [Fact]
        public void ScanToAppResolvesTheAppIndexThenScansSilently()
        {
            StartListeners("SERVICE_DOWNLOAD_APP_LIST", "SERVICE_SCAN_SILENT");
            Collector scans = Listen("SERVICE_SCAN_SILENT");
            Send("IPC_MSG_SCAN_START_SILENT", string.Format(Scan, "SCAN_TO_APP", 1));
            GenericMessage scan = scans.WaitFor(m => m.Id == "MSG_SCAN_START_SILENT");
            Assert.Equal("to_application", scan.Get("DESTINATION"));
            Assert.Equal("Text Editor", scan.Get("APPLICATION"));
            Assert.Equal("Dev", scan.Get("DEVICE_NAME"));
            Assert.Equal(600L, scan.Get("HORIZONTAL_RES"));

            // an index past the device's list is refused; 9999 scans to a file without asking
            Send("IPC_MSG_SCAN_START_SILENT", string.Format(Scan, "SCAN_TO_APP", 7));
            Send("IPC_MSG_SCAN_START_SILENT", string.Format(Scan, "SCAN_TO_APP", 9999));
            // The index-7 request was sent before this one, so it has been handled by the time the
            // TO_FILE scan is awaited and the scans are counted.
            scans.WaitFor(m => (string)m.Get("DESTINATION") == "TO_FILE");
            // Exactly two scans, from index 1 and index 9999; the index-7 request produced none.
            Assert.Equal(2, Array.FindAll(scans.Received, m => m.Id == "MSG_SCAN_START_SILENT").Length);
        }

        [Fact]
        public void SendAppListWaitsForTheDownloadThenStopsTheApplication()
        {
            StartListeners("SERVICE_DOWNLOAD_APP_LIST");
            Collector appLayer = Listen("APP_LAYER_ALERTS");
            Collector alerts = Listen("SERVICE_DOWNLOAD_APP_LIST_ALERTS");
            Send("IPC_MSG_SCAN_START_SILENT", string.Format(Scan, "SEND_APPLIST", 0));
            // The success alert carries the IPC Listener id, under which the listener asked for
            // the download.
            alerts.WaitFor(m => (string)m.Get("RETURN_CODE") == "ALMETO_SUCCESS" && (string)m.Get("UNIQUE_ID") == "IPC Listener");
            appLayer.WaitFor(m => m.Id == "MSG_APPSTOP");
        }

        [Fact]
        public void McmPostTaskSilentGoesToTheMemoryCardUser()
        {
            StartListeners("SERVICE_MCM");
            Collector mcm = Listen("SERVICE_MCM_USER");
            // Data_0, Data_1 and so on become SOURCE_LIST in index order, and the Is_Directory
            // text becomes a boolean.
            Send("IPC_MSG_MCM_POST_TASK_SILENT", "<hid_report><Operation>MOVE</Operation><Is_Directory>true</Is_Directory>"
                + "<Data_0>/card/DCIM</Data_0><Data_1>/home/u/Pictures</Data_1></hid_report>");
            GenericMessage task = mcm.WaitFor(m => m.Id == "MSG_MCM_POST_TASK_SILENT");
            Assert.Equal("MOVE", task.Get("OPERATION"));
            Assert.Equal(true, task.Get("IS_DIRECTORY"));
            Assert.Equal(new ArrayList { "/card/DCIM", "/home/u/Pictures" }, (ArrayList)task.Get("SOURCE_LIST"));
        }

        /// <summary>
        /// countedOut says whether a decrement with the same SHUTDOWN_ID must follow the increment.
        /// GUI_SHOW_UI gives its count back only when the window closes, which SilentGuiTests
        /// checks.
        /// </summary>
        [Theory]
        [InlineData("SEND_APPLIST", "<Device_Name>Dev</Device_Name>", "SERVICE_DOWNLOAD_APP_LIST", "MSG_DOWNLOAD_APP_LIST", true)]
        [InlineData("GUI_SHOW_UI", "", "SERVICE_GUI", "MSG_GUI_SHOW_UI", false)]
        [InlineData("NETWORK_CARD_INSERTED", "<PORT_NAME>WSD-1</PORT_NAME>", "SERVICE_MCM", "MSG_MCM_CARD_STATUS_CHANGE", true)]
        [InlineData("OPEN_FILE", "<Device_Name>Dev</Device_Name><FILE>/tmp/a.jpg</FILE>", "SERVICE_SCAN_SILENT", "MSG_POST_SCAN_OPERATION_SILENT", true)]
        public void WinIpcListenersCountInThenSendTheirRequest(string listener, string fields, string service, string msgId, bool countedOut)
        {
            StartListeners("SERVICE_DOWNLOAD_APP_LIST", "SERVICE_SCAN_SILENT", "SERVICE_MCM");
            Collector shutdown = Listen("SERVICE_SHUTDOWN");
            Collector target = Listen(service);
            Send(listener, "<Hid_Report><DevMon_Request>" + listener + "</DevMon_Request>" + fields + "</Hid_Report>");
            // The shutdown id is taken from the forwarded request, so the test needs no list of
            // each listener's id.
            string shutdownId = (string)target.WaitFor(m => m.Id == msgId).Get("SHUTDOWN_ID");
            shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_INCREMENT_COUNT" && (string)m.Get("SHUTDOWN_ID") == shutdownId);
            if (countedOut)
            {
                // the device stand-in answers where the listener waits: it gives the count back
                shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_DECREMENT_COUNT" && (string)m.Get("SHUTDOWN_ID") == shutdownId);
            }
        }

        [Fact]
        public void RequestsMissingARequiredFieldOrUnreadableAreRefusedAndCountedOut()
        {
            StartListeners("SERVICE_MCM", "SERVICE_DOWNLOAD_APP_LIST");
            Collector shutdown = Listen("SERVICE_SHUTDOWN");
            Collector mcm = Listen("SERVICE_MCM");
            Collector download = Listen("SERVICE_DOWNLOAD_APP_LIST");
            Send("NETWORK_CARD_INSERTED", string.Format(Card, ""));
            Send("SEND_APPLIST", "<Hid_Report><DevMon_Request>SEND_APPLIST</DevMon_Request></Hid_Report>");
            // This report is cut off mid-element, so it cannot be parsed.
            Send("OPEN_FILE", "<Hid_Report><DevMon_Request>OPEN_FILE");
            shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_DECREMENT_COUNT" && (string)m.Get("SHUTDOWN_ID") == "Almeto.WinIpcListeners.Messages.GuiFileOpenListener");
            shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_DECREMENT_COUNT" && (string)m.Get("SHUTDOWN_ID") == "Almeto.WinIpcListeners.NetworkMemoryCardInsertedListener");
            shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_DECREMENT_COUNT" && (string)m.Get("SHUTDOWN_ID") == "Almeto.WinIpcListeners.DownloadAppListListener");
            // Checked only after all three decrements have arrived.
            Assert.Empty(mcm.Received);
            Assert.Empty(download.Received);
        }

        [Fact]
        public void IpcSendReqReachesTheNamedListener()
        {
            StartListeners("SERVICE_IPC_SENDER", "SERVICE_MCM");
            Collector mcm = Listen("SERVICE_MCM");
            GenericMessage req = new GenericMessage("MSG_IPC_SEND_REQ");
            req.Set("UNIQUE_ID", "T1");
            req.Set("MESSAGE_ID", "NETWORK_CARD_INSERTED");
            req.Set("DATA", string.Format(Card, "<PORT_NAME>WSD-2</PORT_NAME>"));
            // The reply comes back synchronously and echoes the request's UNIQUE_ID.
            GenericMessage rsp = Host.SendWithReply("SERVICE_IPC_SENDER", req);
            Assert.Equal("ALMETO_SUCCESS", rsp.Get("RETURN_CODE"));
            Assert.Equal("T1", rsp.Get("UNIQUE_ID"));
            mcm.WaitFor(m => (string)m.Get("PORT_NAME") == "WSD-2");

            // Sending the same request again with an unknown MESSAGE_ID makes the sender reply
            // with failure instead of forwarding.
            req.Set("MESSAGE_ID", "NO_SUCH_LISTENER");
            Assert.Equal("ALMETO_FAIL", Host.SendWithReply("SERVICE_IPC_SENDER", req).Get("RETURN_CODE"));
        }

        [Fact]
        public void WindowsMsgServiceStartsAndItsDispatcherHandsAReportFileToItsListener()
        {
            StartListeners("SERVICE_WINDOWS_MSG_SERVICE", "SERVICE_DOWNLOAD_APP_LIST");
            GenericMessage start = new GenericMessage("MSG_WINDOWS_MSG_SERVICE_START_REQ");
            start.Set("UNIQUE_ID", "T2");
            Assert.Equal("ALMETO_SUCCESS", Host.SendWithReply("SERVICE_WINDOWS_MSG_SERVICE", start).Get("RETURN_CODE"));

            // dispatch the report as the window does on another process's WM_APP+9
            Collector download = Listen("SERVICE_DOWNLOAD_APP_LIST");
            // The dispatcher and the listener are built by hand, with the listener's dependencies
            // injected for the SEND_APPLIST id, and the listener is registered under that request
            // name.
            IpcDispatcher dispatcher = new IpcDispatcher("DevMon_Request", true);
            object listener = new PersistentDroneInfo("SEND_APPLIST", "Almeto.WinIpcListeners.DownloadAppListListener").Constructor.CreateInstance();
            DependencyInjector.InjectDrone(DependencyResolver.Create("SEND_APPLIST"), listener);
            Assert.True(dispatcher.Register((IIpcListener)listener, "SEND_APPLIST"));
            // The file name includes the test port, so runs on different ports use different
            // report files.
            string report = Path.Combine(Path.GetTempPath(), "4R_" + port_.ToString("x") + ".tmp");
            File.WriteAllText(report, "<Hid_Report><DevMon_Request>SEND_APPLIST</DevMon_Request><Device_Name>Dev</Device_Name></Hid_Report>");
            Assert.True(dispatcher.Dispatch(report));
            // Dispatch deletes a report file once it has handled it.
            Assert.False(File.Exists(report));
            download.WaitFor(m => m.Id == "MSG_DOWNLOAD_APP_LIST" && (string)m.Get("DEVICE_NAME") == "Dev");

            File.WriteAllText(report, "<Hid_Report><DevMon_Request>UNKNOWN</DevMon_Request></Hid_Report>");
            // A request name with no registered listener is not dispatched.
            Assert.False(dispatcher.Dispatch(report));
        }

        [Theory]
        [InlineData("PritaVia.DevMons.ScanDevMon.ScanDeviceMonitor", "PritaVia.ScanDevMon.Config.xml", "ScanMsgData_",
            "<hid_report><Devmon_Request>SCAN_TO_APP</Devmon_Request><Device_Name>Dev</Device_Name><App_Index>9999</App_Index></hid_report>", "SERVICE_SCAN_SILENT")]
        [InlineData("PritaVia.DevMons.NetworkCardDevMon.NetworkCardDeviceMonitor", "PritaVia.NetworkCardDevMon.Config.xml", "NetworkCardReader_",
            "<hid_report><Devmon_Request>NETWORK_CARD_INSERTED</Devmon_Request><PORT_NAME>WSD-3</PORT_NAME></hid_report>", "SERVICE_MCM")]
        public void DeviceMonitorForwardsItsRequestFileToTheListener(string monitor, string config, string prefix, string request, string service)
        {
            StartListeners("SERVICE_SCAN_SILENT", "SERVICE_MCM");
            Collector target = Listen(service);
            // the example host from a folder of its own, with the monitor's config pointing at the test port
            string dir = Path.Combine(Path.GetTempPath(), "devmon" + port_);
            Directory.CreateDirectory(dir);
            foreach (string file in new[] { "DevMonHost.exe", "Almeto.dll" })
            {
                File.Copy(Path.Combine(TestDir, file), Path.Combine(dir, file), true);
            }
            // The port written in the shipped config is replaced by the test port, so the monitor
            // reaches these listeners.
            File.WriteAllText(Path.Combine(dir, config), File.ReadAllText(Path.Combine(TestDir, config)).Replace(":7788", ":" + port_));
            string id = "t" + port_;
            // The request file is named from the monitor's prefix and the run id, and the same id
            // is passed to the host on its command line.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), prefix + id + ".lxk"), request);
            // Runs the host under mono with the monitor class and the id as arguments. It must
            // exit with code 0 within 60 seconds.
            Process host = Process.Start(new ProcessStartInfo("mono", Path.Combine(dir, "DevMonHost.exe") + " " + monitor + " " + id) { UseShellExecute = false });
            Assert.True(host.WaitForExit(60000));
            Assert.Equal(0, host.ExitCode);
            target.WaitFor(m => m.Id == "MSG_SCAN_START_SILENT" || m.Id == "MSG_MCM_CARD_STATUS_CHANGE");
            // The monitor removes the request file once it has forwarded it.
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), prefix + id + ".lxk")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DiscoveryRunHandsTheWindowsMsgServiceTheListenersItFound()
        {
            // The current instance is destroyed first, so the store changes below apply to the
            // layer that Initialize starts.
            ApplicationLayer.Instance.Destroy();
            // Only the shutdown drone is loaded.
            Host.PersistentDataStore.Set(PDSRootKey.Config, ApplicationLayer.DronesListKey, Shipped(ApplicationLayer.DronesListKey, "SERVICE_SHUTDOWN"));
            // the store lists no listeners
            Host.PersistentDataStore.Set(PDSRootKey.Config, ApplicationLayer.IpcListenersListKey, null);
            Collector started = Listen("SERVICE_WINDOWS_MSG_SERVICE");
            ApplicationLayer app = ApplicationLayer.Instance;
            // With discovery on and no stored list, the layer finds the listeners itself and
            // writes them to the store, as the assertions below check.
            app.DiscoverListeners = true;
            app.Initialize(true);
            try
            {
                // the windows-message service reads the listeners from the store when asked to start
                started.WaitFor(m => m.Id == "MSG_WINDOWS_MSG_SERVICE_START_REQ");
                ArrayList listeners = (ArrayList)Host.PersistentDataStore.Get(PDSRootKey.Config, ApplicationLayer.IpcListenersListKey);
                Assert.Contains(listeners.ToArray(), l => ((PersistentDroneInfo)l).Sid == "GUI_SHOW_UI");
                // One second after start, the run is still alive.
                Assert.False(app.AppLayerThread.Join(1000));
            }
            finally
            {
                app.Destroy();
                Assert.True(app.AppLayerThread.Join(10000));
            }
        }

        [Fact]
        public void ShutdownCountBackToZeroEndsTheSilentRun()
        {
            ApplicationLayer.Instance.Destroy();
            // Loads only the shutdown drone and the memory-card drone.
            Host.PersistentDataStore.Set(PDSRootKey.Config, ApplicationLayer.DronesListKey, Shipped(ApplicationLayer.DronesListKey, "SERVICE_SHUTDOWN", "SERVICE_MCM"));
            Collector started = Listen("SERVICE_WINDOWS_MSG_SERVICE");
            ApplicationLayer app = ApplicationLayer.Instance;
            app.Initialize(true);
            try
            {
                // the layer asks the windows-message service to start once its listeners are hosted
                started.WaitFor(m => m.Id == "MSG_WINDOWS_MSG_SERVICE_START_REQ");
                Collector mcm = Listen("SERVICE_MCM");
                // T3 takes a count of its own before the card request arrives.
                Host.SendWithReply("SERVICE_SHUTDOWN", new Almeto.WinIpcListeners.Messages.ShutdownIncrementCountMsg("T3"));
                Send("NETWORK_CARD_INSERTED", string.Format(Card, "<PORT_NAME>WSD-4</PORT_NAME>"));
                mcm.WaitFor(m => (string)m.Get("PORT_NAME") == "WSD-4");
                // the card's count came and went; T3's still holds the run
                Assert.False(app.AppLayerThread.Join(1000));
                Host.SendWithReply("SERVICE_SHUTDOWN", new Almeto.WinIpcListeners.Messages.ShutdownDecrementCountMsg("T3"));
                // Once T3 gives its count back the total reaches zero, and the layer's thread ends
                // within 20 seconds.
                Assert.True(app.AppLayerThread.Join(20000));
            }
            finally
            {
                app.Destroy();
            }
        }
    }
}
