namespace Almeto.Framework.WindowsMsgService
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using Almeto.Framework.Public;

    /// <summary>
    /// Implementation class for the WindowsMsgService singleton service class.
    /// </summary>
    /// 
    [Serializable()] [AlmetoServices(new string[] { "SERVICE_WINDOWS_MSG_SERVICE" })]
    public class WindowsMsgService : INotifiedDisposable, IDisposable, IDisposingEvent
    {
        private static object lockObject_ = new object();

        /// <summary>
        /// Dependency injector object.
        /// </summary>
        public static DependencyInjector.Injector Injector = new DependencyInjector.Injector(DependencyInjector.RegisterServices);

        /// <summary>
        /// Creates a new <see cref="WindowsMsgService"/> instance.
        /// </summary>
        /// <remarks>
        /// Creates a new <see cref="WindowsMsgService"/> instance.
        /// </remarks>
        private WindowsMsgService()
        {
            // set everything up to the state the drone is supposed to be in before
            // initialize is called.
            logger_ = DevNull.Instance;
            pds_ = DevNull.Instance;

            windowsMsgPumpStarted_ = new AutoResetEvent(false);
            ipcDispatcher_ = null;
            winMsgRcvrForm_ = null;
            windowsMsgPumpThread_ = null;
            hidReportFileNamePrefix_ = string.Empty;
            hidReportFileExtention_ = string.Empty;
            if (intLogger_ != null)
            {
                intLogger_.LogMethodInfo(MethodInfo.GetCurrentMethod());
            }
        }

        public static WindowsMsgService Instance
        {
            get
            {
                if (instance_ == null)
                {
                    lock(lockObject_)
                    {
                        if (instance_ == null)
                        {
                            // The instance is published only after injection and Initialize run,
                            // so no thread that passes the unlocked check gets a half-built service.
                            WindowsMsgService created = new WindowsMsgService();
                            // Apply injections to this object 
                            Injector.Invoke(created);
                            // Initialize must follow Injector.Invoke because it reads settings
                            // through pds_, which is only DevNull until the store is injected.
                            created.Initialize(); 
                            instance_ = created;
                        }
                    } 
                }
                return instance_; 
            }
        }

        public static void Destroy()
        {
            if (instance_ != null)
            {
                lock (lockObject_)
                {
                    if (instance_ != null)
                    {
                        // Dispose stops the pump thread and raises DisposingEvent, which also
                        // disposes the IPC dispatcher.
                        instance_.Dispose();
                        instance_ = null;
                    }
                }
            }
        }

        #region INotifiedDisposable properties

        public event Disposing DisposingEvent;
        
        #endregion
        /// <summary>
        /// Interface Loger for this class
        /// </summary>

        [NonSerialized]private IInterfaceLogger intLogger_ = AlmetoFramework.Instance.GetInterfaceLogger();
		#region IWindowsMsgService Methods

        /// <summary>
        /// Inject implementation for the IFrameworkLogger
        /// </summary>
        /// <param name="logger">the instance injected by the framework.</param>
        /// 
        public void Inject(IFrameworkLogger logger)
        {
            if (intLogger_ != null)
            {
                intLogger_.LogMethodInfo(MethodInfo.GetCurrentMethod(), logger);
            }
            // For now just ignore the fact that we already
            // have a logger.
            if (logger != null)
            {
                // A null logger is ignored so logger_ keeps its DevNull default and later log
                // calls never hit a null reference.
                logger_ = logger;
            }
        }

        /// <summary>
        /// Inject implementation for the IPersistentDataStore.
        /// </summary>
        /// <param name="pds">the instance of IPersistentDataStore injected by the framework.</param>
        /// 
        public void Inject(IPersistentDataStore2 pds)
        {
            if (pds != null)
            {
                pds_ = pds;

            }
        }
        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            if (intLogger_ != null)
            {
                intLogger_.LogMethodInfo(MethodInfo.GetCurrentMethod(), msg);
            }
            using (logger_.Enter("OnMsgDefaultHandler"))
            {
                logger_.Log("Unhandled message : {0} ", LogLevel.NONE, msg.Id);
            }
        }

        /// <summary>
        /// Implementation for the MSG_WINDOWS_MSG_SERVICE_START_REQ handler
        ///  as declared in the interface IWindowsMsgService.
        /// </summary>
        /// <returns>
        /// GenericMessage (derived from) MSG_WINDOWS_MSG_SERVICE_START_RSP.
        /// </returns>
        /// 
        public GenericMessage OnMsgWINDOWS_MSG_SERVICE_START_REQ(GenericMessage msg)
        {
            if (intLogger_ != null)
            {
                intLogger_.LogMethodInfo(MethodInfo.GetCurrentMethod(), msg);
            }
            logger_.LogEnter("OnMsgWINDOWS_MSG_SERVICE_START_REQ");

            WindowsMsgServiceStartRspMsg out_msg = new WindowsMsgServiceStartRspMsg();
            WindowsMsgServiceStartReqMsg in_msg  = null;

            try
            {
                // wrap inside a message class with rich functionality
                in_msg = new WindowsMsgServiceStartReqMsg(msg);
                out_msg.UniqueId = in_msg.UniqueId;

                // Listeners are loaded first; the pump thread starts only if at least one listener
                // registered, otherwise the reply is ALMETO_FAIL and no window is made.
                bool successful = StartIpcListeners();

                if (successful)
                {
                    windowsMsgPumpThread_ = new Thread(new ThreadStart(StartWindowsMessagePump));
                    windowsMsgPumpThread_.Name = "WindowsMsgService.WindowsMsgReceiverThread";
                    windowsMsgPumpThread_.Start();
                    // Blocks until the pump thread has built the form and set its title; it does
                    // not wait for Application.Run to begin pumping.
                    windowsMsgPumpStarted_.WaitOne();
                    out_msg.ReturnCode = AlmetoReturnCodes.Success;
                }
                else
                {
                    out_msg.ReturnCode = AlmetoReturnCodes.Failure;
                }
            }
            catch (Exception ex)
            {
                logger_.Log("An exception occured while starting the WindowsMsgPump", ex);
                // A null in_msg means the wrapper constructor rejected the request, so the reply
                // is INVALID_PARAM with no UNIQUE_ID copied.
                if (in_msg == null)
                {
                    out_msg.ReturnCode = AlmetoReturnCodes.InvalidParam;
                }
                else
                {
                    // Repeats the earlier copy so the reply carries the caller's UNIQUE_ID even if
                    // the failure came later.
                    out_msg.UniqueId = in_msg.UniqueId;
                    out_msg.ReturnCode = AlmetoReturnCodes.Failure;
                }                
            }
            logger_.LogExit("OnMsgWINDOWS_MSG_SERVICE_START_REQ", out_msg.ReturnCode);
            
            if (intLogger_ != null)
            {
                intLogger_.LogMethodReturn(MethodInfo.GetCurrentMethod(), (GenericMessage)out_msg);
            }
            return out_msg;
        }

        /// <summary>
        /// Implementation for the MSG_WINDOWS_MSG_SERVICE_STOP_REQ handler
        ///  as declared in the interface IWindowsMsgService.
        /// </summary>
        /// <returns>
        /// GenericMessage (derived from) MSG_WINDOWS_MSG_SERVICE_STOP_RSP.
        /// </returns>
        /// 
        public GenericMessage OnMsgWINDOWS_MSG_SERVICE_STOP_REQ(GenericMessage msg)
        {
            if (intLogger_ != null)
            {
                intLogger_.LogMethodInfo(MethodInfo.GetCurrentMethod(), msg);
            }
            logger_.LogEnter("OnMsgWINDOWS_MSG_SERVICE_STOP_REQ");

            WindowsMsgServiceStopRspMsg out_msg = new WindowsMsgServiceStopRspMsg();
            WindowsMsgServiceStopReqMsg in_msg  = null;

            try
            {
                // wrap inside a message class with rich functionality
                in_msg = new WindowsMsgServiceStopReqMsg(msg);
                out_msg.UniqueId = in_msg.UniqueId;

                // A stop with no running pump still succeeds, because StopWindowsMessagePump
                // returns true when no form exists.
                bool successful = StopWindowsMessagePump();

                if (successful)
                {
                    out_msg.ReturnCode = AlmetoReturnCodes.Success;
                }
                else
                {
                    out_msg.ReturnCode = AlmetoReturnCodes.Failure;
                }
            }
            catch (Exception ex)
            {
                logger_.Log("An exception occured while stopping the WindowsMsgPump", ex);
                if (in_msg == null)
                {
                    out_msg.ReturnCode = AlmetoReturnCodes.InvalidParam;
                }
                else
                {
                    out_msg.UniqueId = in_msg.UniqueId;
                    out_msg.ReturnCode = AlmetoReturnCodes.Failure;
                }                
            }
            logger_.LogExit("OnMsgWINDOWS_MSG_SERVICE_STOP_REQ");

            if (intLogger_ != null)
            {
                intLogger_.LogMethodReturn(MethodInfo.GetCurrentMethod(), (GenericMessage)out_msg);
            }
            return out_msg;
        }


        // Public methods
        /// <summary>
        /// Initializer of the Windows Msg Service.  Retrieves
        /// service-related settings from the PDS and sets up an Ipc
        /// Dispatcher.
        /// </summary>
        /// 
        private void Initialize()
        {
            using (logger_.Enter("Initialize"))
            {
                // get hidReportTypeXmlTagName from the PDS
                string hidReportTypeXmlTagName;
                hidReportTypeXmlTagName = pds_.Get(PDSRootKey.Config, PdsKeys.HidReportTypeXmlTagName) as string;
                if (hidReportTypeXmlTagName == null)
                {
                    // Each setting falls back to a built-in default when the store has no value or
                    // holds one of the wrong type.
                    hidReportTypeXmlTagName = "DevMon_Request";
                } 

                // get deleteHidReports state from PDS
                bool deleteHidReports;
                object delete_hid_reports_primitive = pds_.Get(PDSRootKey.Config, PdsKeys.DeleteHidReports);
                if (delete_hid_reports_primitive is bool) 
                {
                    deleteHidReports = Convert.ToBoolean(delete_hid_reports_primitive);
                }
                else
                {
                    // Report deletion is on unless the store holds an actual bool; a string such
                    // as "false" is ignored and leaves it on.
                    deleteHidReports = true;
                }

                // get hidReportFileNamePrefix_ from PDS
                hidReportFileNamePrefix_ = pds_.Get(PDSRootKey.Config, PdsKeys.HidReportFileNamePrefix) as string;
                if (hidReportFileNamePrefix_ == null)
                {
                    hidReportFileNamePrefix_ = "4R_";
                }

                // get hidReportFileExtention from PDS
                hidReportFileExtention_ = pds_.Get(PDSRootKey.Config, PdsKeys.HidReportFileExtention) as string;
                if (hidReportFileExtention_ == null)
                {
                    hidReportFileExtention_ = ".tmp";
                }
                
                ipcDispatcher_ = new IpcDispatcher(hidReportTypeXmlTagName, deleteHidReports);
                ipcDispatcher_.Inject(logger_.Clone(ipcDispatcher_));
                IDisposable disposex = ipcDispatcher_ as IDisposable;
                if(disposex != null)
                {
                    // The dispatcher is disposed through DisposingEvent, which Dispose raises
                    // after the pump is stopped.
                    DisposingEvent += disposex.Dispose;
                }
            }
        }

        /// <summary>
        /// Starts the Windows Message Pump in a hidden Winodows for the window titled as
        /// defined in the PDS.
        /// </summary>
        /// 
        private void StartWindowsMessagePump()
        {
            using (logger_.Enter("StartWindowsMessagePump"))
            {
                // The form is created on the pump thread so that its window belongs to the thread
                // that runs the message loop.
                winMsgRcvrForm_ = new HiddenWinMsgReceiverForm();
                windowsMsgPumpContext_ = new ApplicationContext();
                winMsgRcvrForm_.Inject(logger_.Clone(winMsgRcvrForm_));
                winMsgRcvrForm_.HidReportReceived += new HidReportReceivedHandler(OnEventHidReportReceived);
                
                winMsgRcvrForm_.Visible = false;

                string winTitle = GenerateHiddenWindowTitle();
                winMsgRcvrForm_.Text = winTitle;

                // Signalled before Application.Run, which blocks this thread until ExitThread ends
                // the loop.
                windowsMsgPumpStarted_.Set(); 

                // Run with no form keeps the hidden window from being shown and from closing the
                // loop; only Application.ExitThread stops it.
                Application.Run(windowsMsgPumpContext_); 
            }
        }

        private string GenerateHiddenWindowTitle()
        {
            logger_.LogEnter("GenerateHiddenWindowTitle");

            string prefix_str = pds_.Get(PDSRootKey.Config, PdsKeys.ProductPrefixKey) as string;
            if (prefix_str == null)
            {
                prefix_str = string.Empty;
            }
            
            string hidden_title_str = pds_.Get(PDSRootKey.Config, PdsKeys.HiddenWindowTitle) as string;
            if (hidden_title_str == null)
            {
                hidden_title_str = "PritaViaWinMsgSubsystem"; 
            }

            // With no prefix set, the title is just the configured or default window title.
            hidden_title_str = prefix_str + hidden_title_str;
            
            logger_.LogExit("GenerateHiddenWindowTitle", hidden_title_str);            

            return hidden_title_str;
        }


        /// <summary>
        /// Obtains the list of Ipc Listeners from the PDS and
        /// calls ProcessIpcListener() to create each Ipc Listener.
        /// </summary>
        /// <returns>
        /// Returns true if at least one Ipc Listener was created successsfully.
        /// </returns>
        /// 
        private bool StartIpcListeners()
        {
            logger_.LogEnter("StartIpcListeners");

            bool successful = false;

            ArrayList ipc_listeners_list =
                pds_.Get(PDSRootKey.Config, PdsKeys.IpcListenersList) as ArrayList;
            if (ipc_listeners_list == null)
            {
                logger_.Log("Unable to obtain IPC Listeners list from PDS", LogLevel.NONE);
            }
            else
            {
                foreach (PersistentDroneInfo listener in ipc_listeners_list)
                {
                    bool result = ProcessIpcListener(listener);
                    // Once any listener succeeds the result stays true, but every listener is
                    // still processed.
                    successful = successful ? true : result;
                }
            }
            logger_.LogExit("StartIpcListeners", successful);
            return successful;
        }


        /// <summary>
        /// Instantiates an Ipc Listener, registers for msg forwarding.
        /// </summary>
        /// <param name="listener">
        /// The Ipc Listener PersistentDroneInfo object
        /// </param>
        /// <returns>
        /// Returns true if the Ipc Listener was successfully creaed.
        /// </returns>
        /// 
        private bool ProcessIpcListener(PersistentDroneInfo listener)
        {
            logger_.LogEnter("ProcessIpcListener");

            logger_.Log("Instantiating listener: {0}", LogLevel.INFO, listener.Sid);

            bool result = true;

            try 
            {
                object raw_listener = listener.Constructor.CreateInstance();
                IIpcListener ipc_listener = raw_listener as IIpcListener;
                if (ipc_listener != null)
                {
                    IDisposingEvent de = ipc_listener as IDisposingEvent;
                    if (de != null)
                    {
                        // Listeners that raise disposing events get the service's own injector;
                        // others get per-drone injection and, if they declare
                        // Inject(IFrameworkLogger), a logger set by reflection.
                        Injector.Invoke(de);
                    }
                    else
                    {
                        DependencyInjector.InjectDrone(DependencyResolver.Create(listener.Sid), raw_listener);
                        System.Type type = raw_listener.GetType();
                        MethodInfo injectLogger =
                        type.GetMethod("Inject", new Type[] { typeof(IFrameworkLogger) });
                        if (injectLogger != null)
                        {
                            injectLogger.Invoke(raw_listener, new object[] { new FrameworkLogger(raw_listener) });
                        }
                     }
                    IInitializable initializable = raw_listener as IInitializable; 
                    if (initializable != null)
                    {
                        initializable.Initialize();
                    }

                    // A failed registration gives false for this listener only; StartIpcListeners
                    // still counts any other success.
                    result = ipcDispatcher_.Register(ipc_listener, listener.Sid);
                    
                }
                else
                {
                    logger_.Log("Listener does not support the IIpcListener interface", LogLevel.NONE);
                    result = false;
                }
            }
            catch (Exception ex)
            {
                logger_.Log("Caught an exception while creating an IPC Listener", ex);
                result = false;
            }

            logger_.LogExit("ProcessIpcListener", result);
            return result;
        }

        /// <summary>
        /// Event handler for the Hid Report Received event.
        /// </summary>
        /// <param name="sender">
        /// Sender parameter
        /// </param>
        /// <param name="hidEventArgs">
        /// The Hid Report Received event args.
        /// </param>
        /// 
        private void OnEventHidReportReceived(Object sender, HidReportReceivedEventArgs hidEventArgs)
        {
            logger_.LogEnter("OnEventHidReportReceived");
            // Runs on the pump thread, so dispatch to listeners blocks further window messages
            // until it returns.
            string fileName = GenerateHidReportFileName(hidEventArgs.HidReportNumber);
            ipcDispatcher_.Dispatch(fileName);
            logger_.LogExit("OnEventHidReportReceived");
        }

        /// <summary>
        /// Uses the hid report number to generate the Hid Report file name.
        /// </summary>
        /// <param name="hidReportFileNumber">
        /// The hid report number 
        /// </param>
        /// <returns>
        /// Returns the full path name to the Hid report file.
        /// </returns>
        /// 
        private string GenerateHidReportFileName(int hidReportFileNumber)
        {
            logger_.LogEnter("GenerateHidReportFileName", "hidReportFileName={0}",
                                 hidReportFileNumber.ToString("x"));

            // generate file path name from %TEMP% environment value, file name prefix, and hid report number.
            string hidReportFilePathName = Path.GetTempPath();

            // May need to ensure that it terminates with a DirectorySeparatorChar, always.
            if (!hidReportFilePathName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                hidReportFilePathName += Path.DirectorySeparatorChar;
            }
            
            hidReportFilePathName += hidReportFileNamePrefix_;
            // The number is written in lower-case hex with no padding: prefix "4R_", number 255
            // and ".tmp" give "<temp dir>\4R_ff.tmp".
            hidReportFilePathName += hidReportFileNumber.ToString("x");
            hidReportFilePathName += hidReportFileExtention_;

            logger_.LogExit("GenerateHidReportFileName", hidReportFilePathName);
            return hidReportFilePathName;
        }

        /// <summary>
        /// Stops the Windows Message pump thread.
        /// </summary>
        /// 
        private bool StopWindowsMessagePump()
        {
            logger_.LogEnter("StopWindowsMessagePump");

            if (winMsgRcvrForm_ == null)
            {
                logger_.Log("HiddenWinMsgReceiverForm == null.", LogLevel.INFO);
                logger_.LogExit("StopWindowsMessagePump", true);
                return true;
            }
            // Maintain default "successful" status.
            bool successful = true;

            try 
            {
                // Mono posts the quit of a loop that has no main form to the process's first UI
                // thread; naming the form (the loop runs already, so it stays hidden) sends it here.
                windowsMsgPumpContext_.MainForm = winMsgRcvrForm_;
                // Right now if the thread that is running the form is different 
                // than the thread here, just exit application.
                if (winMsgRcvrForm_.InvokeRequired)
                {
                    logger_.Log("Calling  Application.ExitThread on the form's thread", LogLevel.INFO);
                    winMsgRcvrForm_.Invoke(new MethodInvoker(Application.ExitThread));
                    logger_.Log("Finished Calling  Application.ExitThread on the form's thread", LogLevel.INFO);
                }
                else
                {
                    logger_.Log("Form's running on the same thread. {0}", LogLevel.INFO,
                                                    "Calling Form's ExitAppThread method.");
                    // Otherwise shutdown via the forms interface...
                    winMsgRcvrForm_.ExitAppThread();
                    logger_.Log("Exited App Thread", LogLevel.INFO);
                }
                // Must wait until the windows message pump is stopped.
                if (windowsMsgPumpThread_.ThreadState != ThreadState.Stopped)
                {
                    windowsMsgPumpThread_.Join();
                }

                winMsgRcvrForm_ = null;
                windowsMsgPumpThread_ = null;
            }
            catch (Exception ex)
            {
                logger_.Log("An Exception occured while stopping the Windows Msg Pump", ex);
                // An exception still counts as success if the pump thread has already stopped.
                if (windowsMsgPumpThread_ != null && windowsMsgPumpThread_.ThreadState != ThreadState.Stopped)
                {
                    successful = false;
                }
            }

            logger_.LogExit("StopWindowsMessagePump", successful);
            return successful;
        }

        #endregion
        /// <summary>
        /// Cleanup the Windows Msg Service.
        /// </summary>
        /// 
        public void Dispose()
        {
            logger_.LogEnter("Dispose");
            
            if (windowsMsgPumpThread_ != null &&
                windowsMsgPumpThread_.ThreadState != ThreadState.Stopped)
            {
                StopWindowsMessagePump();
            }
            // Raised only after the pump is stopped, so listeners are not disposed while a report
            // could still be dispatched.
            if(DisposingEvent != null)
            {
                DisposingEvent();
            }
            windowsMsgPumpStarted_.Close();
            windowsMsgPumpStarted_ = null;
            ipcDispatcher_ = null;
            pds_ = null;
            intLogger_ = null;
            winMsgRcvrForm_ = null;
            windowsMsgPumpThread_ = null;

            logger_.LogExit("Dispose");
            // Reset to DevNull rather than null so later calls on a disposed instance can still
            // log without failing.
            logger_ = DevNull.Instance;
           
        }

        // Private Member Data - Almeto Framework Belongings
        [NonSerialized] private IFrameworkLogger            logger_     = null;
        private IPersistentDataStore2 pds_ = null;

        /// <summary>
        /// The Ipc Dispatcher object to be utilized by the service.
        /// </summary>
        private IpcDispatcher                       ipcDispatcher_;

        /// <summary>
        /// The hidden message receiver form object which has the
        /// :ExitApp()  method which will cleanly stop the message pump.
        /// </summary>
        private HiddenWinMsgReceiverForm            winMsgRcvrForm_;

        /// <summary>
        /// Signals that the windows message pump thread has started.
        /// </summary>
        [NonSerialized] private AutoResetEvent      windowsMsgPumpStarted_;

        /// <summary>
        /// The windows message pump thread object.
        /// </summary>
        [NonSerialized] private Thread              windowsMsgPumpThread_;

        /// <summary>
        /// The context of the windows message pump's loop.
        /// </summary>
        [NonSerialized] private ApplicationContext  windowsMsgPumpContext_;

        /// <summary>
        /// hid report file name prefix
        /// </summary>
        private string                              hidReportFileNamePrefix_;
        
        /// <summary>
        /// hid report file name extention
        /// </summary>
        private string                              hidReportFileExtention_;

        private static volatile WindowsMsgService instance_;
      
	}
}
