using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Almeto.Framework.Public;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// Receives SERVICE_GUI and the mailboxes the screens register, and replies to their posted
    /// messages; hands each message to the handlers added for its id, on the UI thread.
    /// </summary>
    [AlmetoServices("SERVICE_GUI")]
    public class GuiMessenger : IGuiMessenger
    {
        private Hashtable handlers_ = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private GuiLayer layer_;

        internal GuiMessenger(GuiLayer layer)
        {
            layer_ = layer;
        }

        public bool RegisterGUIMailBox(string[] services)
        {
            foreach (string service in services)
            {
                AlmetoFramework.Instance.Register(service, this);
            }
            return true;
        }

        public void AddEventHandler(string msgId, GUIEventHandler handler)
        {
            lock (handlers_.SyncRoot)
            {
                ArrayList list = handlers_[msgId] as ArrayList;
                if (list == null)
                {
                    handlers_[msgId] = list = new ArrayList();
                }
                list.Add(handler);
            }
        }

        public void RemoveEventHandler(string msgId, GUIEventHandler handler)
        {
            lock (handlers_.SyncRoot)
            {
                ArrayList list = handlers_[msgId] as ArrayList;
                if (list != null)
                {
                    list.Remove(handler);
                }
            }
        }

        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            Dispatch(msg);
        }

        /// <summary> Hands the message to its handlers on the UI thread. </summary>
        public void Dispatch(GenericMessage msg)
        {
            layer_.BeginInvoke(delegate
            {
                object[] handlers;
                lock (handlers_.SyncRoot)
                {
                    ArrayList list = handlers_[msg.Id ?? string.Empty] as ArrayList;
                    handlers = list == null ? new object[0] : list.ToArray();
                }
                if (handlers.Length == 0)
                {
                    GuiLogger.Log("No GUI handler for {0}", GuiLogger.Level.DEBUG, msg.Id);
                }
                foreach (GUIEventHandler handler in handlers)
                {
                    try
                    {
                        handler(this, new GuiMessengerEventArgs(msg));
                    }
                    catch (Exception ex)
                    {
                        GuiLogger.Log("GUI handler for {0} failed: {1}", GuiLogger.Level.ERROR, msg.Id, ex);
                    }
                }
            });
        }
    }

    /// <summary> Builds forms from scripts and tells the function definitions of each. </summary>
    public class FormManager : IFormManager
    {
        private ArrayList forms_ = ArrayList.Synchronized(new ArrayList());

        public event CreateForm OnCreateFormEventHandler;

        public IGuiForm GetForm(string name)
        {
            lock (forms_.SyncRoot)
            {
                for (int i = forms_.Count - 1; i >= 0; i--)
                {
                    if (((GuiForm)forms_[i]).Name == name)
                    {
                        return (GuiForm)forms_[i];
                    }
                }
            }
            return null;
        }

        /// <summary> Builds the form "Layout.Dialog" of the script, with the session it shares. </summary>
        public GuiForm CreateForm(string scriptFile, string layoutDotDialog, GuiSessionData session)
        {
            GuiForm form = ScriptLoader.Load(scriptFile, layoutDotDialog);
            form.Session = session ?? new GuiSessionData();
            forms_.Add(form);
            form.Disposed += delegate { forms_.Remove(form); };
            GuiLogger.Log("Form {0} built from {1}", GuiLogger.Level.DEBUG, form.Name, scriptFile);
            if (OnCreateFormEventHandler != null)
            {
                OnCreateFormEventHandler(form, new FunctionDefEventArgs(form.Name));
            }
            return form;
        }
    }

    /// <summary> The GUI data store: values under PRODUCT "/Gui/&lt;root&gt;/&lt;key&gt;". </summary>
    public class GuiDataStore : IGuiDataStore
    {
        public object GetRootData(string root, string key, string type)
        {
            return AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.PRODUCT, "/Gui/" + root + "/" + key);
        }
    }

    /// <summary>
    /// The GUI layer: runs on the UI thread, holds the services, creates the function definitions
    /// the store lists, and shows the main window (at once, or in a silent run when asked).
    /// </summary>
    public class GuiLayer
    {
        public const string FunctionDefinitionsKey = "/Gui/FunctionDefinitions/List/";
        public const string MainScriptKey = "/Gui/MainScript";
        public const string MainDialogKey = "/Gui/MainDialog";

        private static GuiLayer instance_;

        private IFrameworkLogger logger_ = FrameworkLogger.Create("Almeto.Gui", "GuiLayer");
        private Control marshal_;
        private GuiMessenger messenger_;
        private FormManager forms_ = new FormManager();
        private ArrayList functionDefinitions_ = new ArrayList();
        private GuiForm mainForm_;
        private ArrayList shutdownIds_ = new ArrayList();
        private bool silent_;
        private volatile bool exiting_;
        private ApplicationContext context_ = new ApplicationContext();

        private GuiLayer(bool silent)
        {
            silent_ = silent;
        }

        public static GuiLayer Instance
        {
            get { return instance_; }
        }

        public GuiMessenger Messenger
        {
            get { return messenger_; }
        }

        public FormManager Forms
        {
            get { return forms_; }
        }

        /// <summary> The main window, once built. </summary>
        public GuiForm MainForm
        {
            get { return mainForm_; }
        }

        /// <summary> Starts the layer on the calling thread, which becomes its UI thread. </summary>
        public static GuiLayer Start(bool silent)
        {
            Almeto.Gui.SplashScreen.SplashScreen.WaitClosed();
            GuiLayer layer = new GuiLayer(silent);
            layer.marshal_ = new Control();
            IntPtr handle = layer.marshal_.Handle;
            layer.messenger_ = new GuiMessenger(layer);
            AlmetoFramework.Instance.Register(layer.messenger_);
            CoreFactory.SetService(typeof(IGuiMessenger), layer.messenger_);
            CoreFactory.SetService(typeof(IFormManager), layer.forms_);
            CoreFactory.SetService(typeof(ICommandFactory), new CommandFactory());
            CoreFactory.SetService(typeof(IGuiDataStore), new GuiDataStore());
            DeviceInfoUtil.Reset();
            layer.messenger_.AddEventHandler("MSG_DEVICE_ENUM_RSP", DeviceInfoUtil.OnDeviceEnum);
            ArrayList names = AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.Config, FunctionDefinitionsKey) as ArrayList;
            foreach (string name in names ?? new ArrayList())
            {
                try
                {
                    IGuiFunctionDefinition definition = (IGuiFunctionDefinition)Activator.CreateInstance(PersistentDroneInfo.DroneConstructor.FindType(name));
                    definition.StartUp();
                    layer.functionDefinitions_.Add(definition);
                }
                catch (Exception ex)
                {
                    layer.logger_.Log("Function definition " + name + " did not start", ex);
                }
            }
            layer.logger_.Log("GUI layer started (silent={0}, {1} function definitions)", LogLevel.INFO, silent, layer.functionDefinitions_.Count);
            instance_ = layer;
            return layer;
        }

        /// <summary>
        /// Runs the UI thread's message loop: a visible run shows the main window and ends when it
        /// closes; a silent run ends on Exit.
        /// </summary>
        public void Run()
        {
            if (!silent_)
            {
                ShowGUI(true, null);
                context_.MainForm = mainForm_;
            }
            System.Windows.Forms.Application.Run(context_);
        }

        /// <summary>
        /// Shows (or hides) the main window; a shutdown id counts out at SERVICE_SHUTDOWN when the
        /// window is closed or hidden.
        /// </summary>
        public void ShowGUI(bool show, string shutdownId)
        {
            if (marshal_.InvokeRequired)
            {
                Invoke(delegate { ShowGUI(show, shutdownId); });
                return;
            }
            logger_.Log("ShowGUI({0}, {1})", LogLevel.INFO, show, shutdownId);
            if (shutdownId != null)
            {
                shutdownIds_.Add(shutdownId);
            }
            if (show)
            {
                if (mainForm_ == null)
                {
                    IPersistentDataStore2 pds = AlmetoFramework.Instance.GetPersistentDataStore();
                    mainForm_ = forms_.CreateForm((string)pds.Get(PDSRootKey.Config, MainScriptKey), (string)pds.Get(PDSRootKey.Config, MainDialogKey), null);
                    mainForm_.FormClosing += OnMainFormClosing;
                }
                mainForm_.Show();
                mainForm_.Activate();
            }
            else if (mainForm_ != null)
            {
                mainForm_.Hide();
                CountOut();
            }
        }

        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // a silent run keeps its window for the next show
            if (silent_ && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                mainForm_.Hide();
            }
            CountOut();
        }

        private void CountOut()
        {
            foreach (string shutdownId in shutdownIds_)
            {
                GenericMessage msg = new GenericMessage("MSG_SHUTDOWN_DECREMENT_COUNT");
                msg.Set("UNIQUE_ID", "GuiLayer");
                msg.Set("SHUTDOWN_ID", shutdownId);
                AlmetoFramework.Instance.Send("SERVICE_SHUTDOWN", msg);
            }
            shutdownIds_.Clear();
        }

        /// <summary> Runs the code on the UI thread and waits for it. </summary>
        public void Invoke(MethodInvoker code)
        {
            marshal_.Invoke(code);
        }

        public void BeginInvoke(MethodInvoker code)
        {
            try
            {
                marshal_.BeginInvoke(code);
            }
            catch (Exception ex)
            {
                logger_.Log("The UI thread is gone", ex);
            }
        }

        /// <summary> Ends the message loop; callable from any thread. </summary>
        public void Exit()
        {
            exiting_ = true;
            BeginInvoke(EndLoop);
        }

        /// <summary>
        /// Ends the loop by its context's main form going: under Mono only the first UI thread of a
        /// process gets the quit message of Application.ExitThread.
        /// </summary>
        private void EndLoop()
        {
            Form end = new Form();
            IntPtr handle = end.Handle;
            context_.MainForm = end;
            end.Dispose();
        }

        /// <summary> Shows a dialog; if the run ended meanwhile, its modal loop took the end: end again. </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            DialogResult result = mainForm_ != null && mainForm_.Visible ? dialog.ShowDialog(mainForm_) : dialog.ShowDialog();
            if (exiting_)
            {
                EndLoop();
            }
            return result;
        }

        /// <summary> Shuts the function definitions down and forgets the services; on the UI thread. </summary>
        public void Stop()
        {
            foreach (IGuiFunctionDefinition definition in functionDefinitions_)
            {
                definition.ShutDown();
            }
            AlmetoFramework.Instance.Unregister(messenger_);
            foreach (Form form in new ArrayList(System.Windows.Forms.Application.OpenForms))
            {
                if (!form.InvokeRequired)
                {
                    form.Dispose();
                }
            }
            marshal_.Dispose();
            if (instance_ == this)
            {
                instance_ = null;
            }
            logger_.Log("GUI layer stopped", LogLevel.INFO);
        }
    }
}
