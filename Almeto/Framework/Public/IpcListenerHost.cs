using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using PritaVia.Monitor.MonitorIPCCommonObject;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Hosts the IPC listeners over .NET Remoting: a TCP channel bound to 127.0.0.1 on the store's
    /// port, and one IPCCommonObj per listener name at tcp://127.0.0.1:&lt;port&gt;/&lt;name&gt; whose
    /// RemoteEvent calls the listener's Receive. Listeners are created and injected like drones.
    /// </summary>
    public class IpcListenerHost
    {
        /// <summary> The port key the IPC sender (Almeto.Drones.IPCSend) reads too. </summary>
        public const string PortKey = "/FRAMEWORK/IPCLISTENERS/defaults/port";
        public const int DefaultPort = 7788;

        private IFrameworkLogger logger_ = FrameworkLogger.Create("Almeto.Framework", "IpcListenerHost");
        private TcpChannel channel_;
        private ArrayList published_ = new ArrayList();

        public void Start(ArrayList listeners)
        {
            AlmetoFramework framework = AlmetoFramework.Instance;
            object port = framework.GetPersistentDataStore().Get(PDSRootKey.LOCAL_MACHINE, PortKey) ?? DefaultPort;
            Hashtable properties = new Hashtable();
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            channel_ = new TcpChannel(properties, null, null);
            ChannelServices.RegisterChannel(channel_, false);
            foreach (PersistentDroneInfo info in listeners)
            {
                try
                {
                    IIpcListener listener = (IIpcListener)framework.LoadDrone(info);
                    IPCCommonObj remote = new IPCCommonObj();
                    remote.RemoteEvent += listener.Receive;
                    RemotingServices.Marshal(remote, info.Sid);
                    published_.Add(remote);
                    logger_.Log("Listener {0} hosted at tcp://127.0.0.1:{1}/{0}", LogLevel.INFO, info.Sid, port);
                }
                catch (Exception ex)
                {
                    logger_.Log("Hosting listener " + info.Sid + " failed", ex);
                }
            }
        }

        public void Stop()
        {
            foreach (IPCCommonObj remote in published_)
            {
                RemotingServices.Disconnect(remote);
            }
            published_.Clear();
            if (channel_ != null)
            {
                ChannelServices.UnregisterChannel(channel_);
                channel_ = null;
            }
        }
    }

    /// <summary>
    /// The application layer's IPC part: the listener host and the windows-message service.
    /// </summary>
    public partial class ApplicationLayer
    {
        private IpcListenerHost ipcListenerHost_;
        private GenericMessage.HandlerWithReply windowsMsgService_ = DevNull.MessageHandlerWithReply;

        public void InjectSERVICE_WINDOWS_MSG_SERVICE(GenericMessage.HandlerWithReply service)
        {
            windowsMsgService_ = service;
        }

        partial void StartIpcListeners(ArrayList listeners)
        {
            ipcListenerHost_ = new IpcListenerHost();
            ipcListenerHost_.Start(listeners);
            // the windows-message service's hidden window needs a display; Mono without X has none and would fail its
            // message-pump thread.
            if (Environment.OSVersion.Platform == PlatformID.Unix && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                logger_.Log("No display: the windows-message service is not started", LogLevel.W);
                return;
            }
            // libgdiplus draws text on one thread at a time: the service's window waits for the splash
            Almeto.Gui.SplashScreen.SplashScreen.WaitClosed();
            GenericMessage start = new GenericMessage("MSG_WINDOWS_MSG_SERVICE_START_REQ");
            start.Set("UNIQUE_ID", "ApplicationLayer");
            GenericMessage rsp = windowsMsgService_(start);
            logger_.Log("Windows-message service start: {0}", LogLevel.INFO, rsp == null ? null : rsp.Get("RETURN_CODE"));
        }

        partial void StopServices()
        {
            if (ipcListenerHost_ != null)
            {
                ipcListenerHost_.Stop();
                ipcListenerHost_ = null;
            }
        }
    }
}
