using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Runs the program on its own thread: loads the drones and IPC listeners (from the store, or
    /// found by scanning the program's assembly in discovery mode), or in install mode writes
    /// what it found into the store and ends. A run ends on MSG_APPSTOP to APP_LAYER_ALERTS.
    /// </summary>
    [AlmetoServices("APP_LAYER_ALERTS")]
    public partial class ApplicationLayer
    {
        public const string DronesListKey = "/Framework/Drones/List/";
        public const string IpcListenersListKey = "/Framework/IpcListeners/List/";

        private static readonly object lockObject_ = new object();
        private static ApplicationLayer instance_;

        private IFrameworkLogger logger_;
        private Thread appLayerThread_;
        private ManualResetEvent stopEvent_ = new ManualResetEvent(false);
        private bool silent_;

        private ApplicationLayer()
        {
            logger_ = FrameworkLogger.Create("Almeto.Framework", "ApplicationLayer");
        }

        public static ApplicationLayer Instance
        {
            get
            {
                lock (lockObject_)
                {
                    if (instance_ == null)
                    {
                        instance_ = new ApplicationLayer();
                    }
                    return instance_;
                }
            }
        }

        public bool IsInstall { get; set; }
        public bool DiscoverListeners { get; set; }
        public bool DiscoverDrones { get; set; }

        public bool IsSilent
        {
            get { return silent_; }
        }

        public Thread AppLayerThread
        {
            get { return appLayerThread_; }
        }

        public void Initialize(bool silent)
        {
            silent_ = silent;
            appLayerThread_ = new Thread(Run);
            appLayerThread_.Name = "AppLayerThread";
            appLayerThread_.SetApartmentState(ApartmentState.STA);
            appLayerThread_.Start();
        }

        private void Run()
        {
            logger_.Log("Application layer starting (silent={0}, install={1}, discover drones={2}, discover listeners={3})",
                LogLevel.INFO, silent_, IsInstall, DiscoverDrones, DiscoverListeners);
            try
            {
                AlmetoFramework framework = AlmetoFramework.Instance;
                PersistentDataStore pds = framework.PersistentDataStore;
                ArrayList drones = (IsInstall || DiscoverDrones) ? Discover(false) : pds.Get(PDSRootKey.Config, DronesListKey) as ArrayList;
                ArrayList listeners = (IsInstall || DiscoverListeners) ? Discover(true) : pds.Get(PDSRootKey.Config, IpcListenersListKey) as ArrayList;
                if (DiscoverListeners)
                {
                    // the windows-message service reads the listener list from the store: it gets
                    // what discovery found, in memory (no save here)
                    pds.Set(PDSRootKey.Config, IpcListenersListKey, listeners);
                }
                if (IsInstall)
                {
                    pds.Set(PDSRootKey.Config, DronesListKey, drones);
                    pds.Set(PDSRootKey.Config, IpcListenersListKey, listeners);
                    pds.Save();
                    logger_.Log("Install: {0} drones and {1} listeners written to the store", LogLevel.INFO, drones.Count, listeners.Count);
                    return;
                }
                DependencyInjector.RegisterServices(this);
                foreach (PersistentDroneInfo info in drones ?? new ArrayList())
                {
                    try
                    {
                        framework.LoadDrone(info);
                    }
                    catch (Exception ex)
                    {
                        logger_.Log("Loading drone " + info.Sid + " failed", ex);
                    }
                }
                StartIpcListeners(listeners ?? new ArrayList());
                StartGui();
                stopEvent_.WaitOne();
                logger_.Log("Application layer stopping", LogLevel.INFO);
            }
            catch (Exception ex)
            {
                logger_.Log("Application layer failed", ex);
            }
        }

        /// <summary>
        /// The drones (or, with listeners set, the IPC listeners) of the program's assembly.
        /// </summary>
        public static ArrayList Discover(bool listeners)
        {
            ArrayList found = new ArrayList();
            foreach (Type type in typeof(ApplicationLayer).Assembly.GetTypes())
            {
                if (!type.IsClass || type.IsAbstract || type == typeof(ApplicationLayer)
                    || (type.GetConstructor(Type.EmptyTypes) == null && type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static) == null))
                {
                    continue;
                }
                AlmetoIPCListenerAttribute listener = (AlmetoIPCListenerAttribute)Attribute.GetCustomAttribute(type, typeof(AlmetoIPCListenerAttribute));
                string[] services = AlmetoFramework.ServicesOf(type);
                if (listeners && listener != null)
                {
                    found.Add(new PersistentDroneInfo(listener.Name, type.FullName));
                }
                else if (!listeners && listener == null && services.Length > 0)
                {
                    found.Add(new PersistentDroneInfo(services[0], type.FullName));
                }
            }
            return found;
        }

        /// <summary> Ends the run. </summary>
        public void OnMsgAPPSTOP(GenericMessage msg)
        {
            logger_.Log("MSG_APPSTOP from {0}", LogLevel.INFO, msg.Get("UNIQUE_ID"));
            stopEvent_.Set();
        }

        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            logger_.Log("Unhandled message: {0}", LogLevel.W, msg.Id);
        }

        /// <summary> Hosts the IPC listeners the store lists (or discovery found). </summary>
        partial void StartIpcListeners(ArrayList listeners);

        /// <summary> Starts the GUI layer. </summary>
        partial void StartGui();

        /// <summary> Stops what StartIpcListeners and StartGui started. </summary>
        partial void StopServices();

        /// <summary> Stops the run if it still goes on; the next Instance is a new layer. </summary>
        public void Destroy()
        {
            stopEvent_.Set();
            StopServices();
            lock (lockObject_)
            {
                if (instance_ == this)
                {
                    instance_ = null;
                }
            }
        }
    }
}
