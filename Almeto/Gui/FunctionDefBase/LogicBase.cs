/*
 * Base classes that bind screen logic to the GUI framework's forms. FunctionDefinitionBase passes
 * a form to a logic's RegisterEvents. ContainerLogicBase then finds its container by
 * ContainerName, fills the ControlsTable that ControlUtil and the helpers read, and hooks
 * VisibleChanged so that OnShown and OnHidden run once per real change of visibility.
 * PritaViaLogicBase adds the device name and help. PritaViaMainScreenLogicBase registers each
 * panel with its form's ScreenNavigator, wires the clipboard messages, and on each showing reads
 * the session and publishes its help topic. Panels move through ScreenNavigator.GoTo and share
 * file lists through the form's session.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Gui.Core;

namespace Almeto.Gui.FunctionDefBase
{
    /// <summary>
    /// The controls a screen logic sees, by name: those of its container, and those of the form
    /// that stand in no panel stack (menu, header).
    /// </summary>
    public class ControlsTable : Hashtable
    {
        /// <summary>
        /// Hides Hashtable's object indexer: a missing name, or a value that is not an IGuiControl,
        /// gives null. Entries are still added through Hashtable.Add.
        /// </summary>
        public IGuiControl this[string name]
        {
            get { return base[name] as IGuiControl; }
        }
    }

    /// <summary> A screen's control operations by control name. </summary>
    public class ControlUtil
    {
        private ControlsTable controls_;

        public ControlUtil(ControlsTable controls)
        {
            controls_ = controls;
        }

        /// <summary>
        /// Logs an error for an unknown name and returns null; the callers below turn that into
        /// false or null.
        /// </summary>
        private IGuiControl Control(string name)
        {
            IGuiControl control = controls_[name];
            if (control == null)
            {
                GuiLogger.Log("No control {0} on this screen", GuiLogger.Level.ERROR, name);
            }
            return control;
        }

        public bool RegisterControlEvent(string controlName, string eventName, EventHandler handler)
        {
            IGuiControl control = Control(controlName);
            return control != null && control.AddEventHandler(eventName, handler);
        }

        public bool SetProperty(string controlName, string property, object value)
        {
            IGuiControl control = Control(controlName);
            return control != null && control.SetProperty(property, value);
        }

        public object GetProperty(string controlName, string property)
        {
            IGuiControl control = Control(controlName);
            return control == null ? null : control.GetProperty(property);
        }

        public bool EnableControl(bool enable, string controlName)
        {
            return SetProperty(controlName, "Enabled", enable);
        }

        /// <summary>
        /// Tries every name even after a failure, because &amp;= does not short-circuit. For
        /// example, ("a", "missing") enables a but returns false. An empty list returns true.
        /// </summary>
        public bool EnableControls(bool enable, params string[] controlNames)
        {
            bool result = true;
            foreach (string name in controlNames)
            {
                result &= EnableControl(enable, name);
            }
            return result;
        }

        public bool IsControlVisible(string controlName)
        {
            // True only when Visible comes back as a boxed true; a missing control gives null and
            // so false.
            return true.Equals(GetProperty(controlName, "Visible"));
        }

        public bool HideControl(string controlName)
        {
            return SetProperty(controlName, "Visible", false);
        }

        public bool ShowControl(string controlName)
        {
            return SetProperty(controlName, "Visible", true);
        }

        public bool SetControlText(string controlName, string text)
        {
            return SetProperty(controlName, "Text", text);
        }

        public string GetControlText(string controlName)
        {
            // Null when the control is missing or its Text is not a string.
            return GetProperty(controlName, "Text") as string;
        }
    }

    /// <summary>
    /// The logic of one container (a panel of a form, or a dialog): RegisterEvents finds the
    /// container named ContainerName in the form, its controls and session; OnShown and OnHidden
    /// follow the container's visibility.
    /// </summary>
    public abstract class ContainerLogicBase : IContainerLogic
    {
        /// <summary>
        /// Form found by the last RegisterEvents; null before the first call.
        /// </summary>
        private GuiForm form_;
        /// <summary>
        /// The container as a GuiForm when its target is one, otherwise the GuiControl wrapper;
        /// used as the owner for help and app launches.
        /// </summary>
        private IGuiContainerControl containerControl_;
        /// <summary>
        /// The Windows Forms control whose VisibleChanged is hooked, kept so that a later
        /// registration can unhook it.
        /// </summary>
        private Control container_;
        /// <summary>
        /// One instance for the object's life; helpers built over it see each refill.
        /// </summary>
        private ControlsTable controls_ = new ControlsTable();
        private ControlUtil ctrlUtil_;
        /// <summary>
        /// Last visibility passed to OnShown or OnHidden, so that repeated events with the same
        /// value call nothing.
        /// </summary>
        private bool shown_;

        protected ContainerLogicBase()
        {
            ctrlUtil_ = new ControlUtil(controls_);
        }

        protected abstract string ContainerName { get; }

        protected IGuiContainerControl ContainerControl
        {
            get { return containerControl_; }
        }

        protected ControlsTable Controls
        {
            get { return controls_; }
        }

        protected ControlUtil CtrlUtil
        {
            get { return ctrlUtil_; }
        }

        protected GuiSessionData SessionData
        {
            // Null until RegisterEvents has found the form.
            get { return form_ == null ? null : form_.Session; }
        }

        protected ICommandFactory CmdFactory
        {
            // Fetched from CoreFactory on each access, not cached.
            get { return CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory; }
        }

        /// <summary> The form the container stands in. </summary>
        internal GuiForm Form
        {
            get { return form_; }
        }

        public virtual bool RegisterEvents(IGuiContainerControl containerControl)
        {
            GuiControl wrapper = containerControl as GuiControl;
            // Accepts either the form itself or any GuiControl on it; both resolve to the same
            // form.
            form_ = containerControl as GuiForm ?? (wrapper == null ? null : wrapper.Form);
            // With no form, or no control named ContainerName, the call logs an error and returns
            // false.
            GuiControl container = form_ == null ? null : form_.Find(ContainerName);
            if (container == null)
            {
                GuiLogger.Log("No container {0} in the form", GuiLogger.Level.ERROR, ContainerName);
                return false;
            }
            containerControl_ = container.Target as GuiForm ?? (IGuiContainerControl)container;
            // Unhooks the previous container, so that registering again leaves only one handler.
            if (container_ != null)
            {
                container_.VisibleChanged -= OnContainerVisibleChanged;
            }
            container_ = (Control)container.Target;
            // Reset, so that the first visible change after rebinding calls OnShown even if the
            // old container was shown.
            shown_ = false;
            controls_.Clear();
            // A control is kept if it has no Control target, if the container is a whole Form, if
            // it lies inside the container, or if it lies in no PanelStack (menu, header). For
            // example, in a stack of panels A and B, A's logic sees A's buttons and the header,
            // but not B's controls. With duplicate names, the first control is kept.
            foreach (GuiControl control in form_.NamedControls)
            {
                Control inner = control.Target as Control;
                if (inner == null || container_ is Form || container_.Contains(inner) || !InPanelStack(inner))
                {
                    if (!controls_.ContainsKey(control.Name))
                    {
                        controls_.Add(control.Name, control);
                    }
                }
            }
            // Hooked only after the table is filled, so handlers never see a half-built table.
            container_.VisibleChanged += OnContainerVisibleChanged;
            return true;
        }

        private static bool InPanelStack(Control control)
        {
            // Checks every ancestor, not only the direct parent.
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is PanelStack)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnContainerVisibleChanged(object sender, EventArgs e)
        {
            // Reads the control's actual Visible rather than the event, because Windows Forms also
            // raises VisibleChanged when a parent's visibility changes.
            bool visible = container_.Visible;
            if (visible != shown_)
            {
                shown_ = visible;
                if (visible)
                {
                    OnShown();
                }
                else
                {
                    OnHidden();
                }
            }
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHidden()
        {
        }
    }

    /// <summary> The logic of a screen or dialog of the device: device name and help. </summary>
    public abstract class PritaViaLogicBase : ContainerLogicBase
    {
        /// <summary>
        /// The first call may send a device enumeration request and wait for the reply.
        /// </summary>
        protected string GetSelectedDeviceName()
        {
            return DeviceInfoUtil.SelectedDevice;
        }

        protected virtual string HelpTopicID
        {
            // Empty by default; screens with a help topic override this.
            get { return string.Empty; }
        }

        /// <summary> Opens the help file at this screen's topic. </summary>
        protected void OnHelp(object sender, EventArgs e)
        {
            // The help file's name comes from the store key HelpFileName, and the file opens at
            // this screen's topic through HelpNavigator.TopicId.
            GenericUtil.LaunchHelp(ContainerControl, GenericUtil.GetFileNameFromPDS("HelpFileName"), HelpNavigator.TopicId, HelpTopicID);
        }
    }

    /// <summary>
    /// The logic of a panel of the main window's panel stack: moving between panels (with the
    /// bread trail), the session's file lists, and the helpers the panels use.
    /// </summary>
    public abstract class PritaViaMainScreenLogicBase : PritaViaLogicBase
    {
        /// <summary>
        /// How a move to another panel came about. The panels name the scan move three ways;
        /// they are one value.
        /// </summary>
        public enum TransitionMode
        {
            Proceed,
            Scan,
            Task,
            /// <summary>
            /// Reserved0 and BACK_MENU equal Scan. A switch may use only one of the three as a case
            /// label, because C# rejects duplicate case values.
            /// </summary>
            Reserved0 = Scan,
            BACK_MENU = Scan
        }

        private ResReader resReader_ = new ResReader();
        private FilmStripUtil filmStripUtil_;
        private ImageOpUtil imageOpUtil_ = new ImageOpUtil();
        private TabStripUtil tabStripUtil_;
        private FileUtil fileUtil_ = new FileUtil();
        private MenuFormUtil menuFormUtil_;

        protected PritaViaMainScreenLogicBase()
        {
            // Controls is already set here, because the base constructor has run. These helpers
            // share the table that RegisterEvents fills.
            filmStripUtil_ = new FilmStripUtil(Controls);
            tabStripUtil_ = new TabStripUtil(Controls);
            menuFormUtil_ = new MenuFormUtil(Controls);
        }

        protected abstract string BreadTrailString { get; }

        protected abstract string[] MenuNames { get; }

        /// <summary> The bread trail text, for the navigator. </summary>
        internal string BreadTrail
        {
            get { return BreadTrailString; }
        }

        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            bool result = base.RegisterEvents(containerControl);
            if (result)
            {
                // The panel joins its form's navigator under ContainerName only after the base
                // registration has succeeded.
                ScreenNavigator.Of(Form).Add(ContainerName, this);
                RegisterClipboardArrived();
            }
            return result;
        }

        /// <summary>
        /// Routes the clipboard's alerts (SERVICE_CLIPBOARD_ALERTS) and its replies to FileUtil's
        /// requests to OnClipboardActivityArrived, OnClipboardProgressArrived and
        /// OnClipboardAddEndArrived.
        /// </summary>
        private void RegisterClipboardArrived()
        {
            // Without a messenger service, the clipboard messages are not wired.
            IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (messenger == null)
            {
                return;
            }
            messenger.RegisterGUIMailBox(new string[] { "SERVICE_CLIPBOARD_ALERTS" });
            // The messages are not filtered here; UNIQUE_ID is passed on so that overrides can
            // tell which requests are theirs.
            messenger.AddEventHandler("MSG_CLIPBOARD_ACTIVITY_ALERT", delegate(object sender, GuiMessengerEventArgs e)
            {
                GenericMessage msg = e.GenericMessageObj;
                // IS_PASTE is false when it is missing.
                OnClipboardActivityArrived(msg.Get("UNIQUE_ID") as string, msg.Get("IS_PASTE", false), msg.Get("NAME_LIST") as ArrayList);
            });
            messenger.AddEventHandler("MSG_CLIPBOARD_PASTE_ALERT", delegate(object sender, GuiMessengerEventArgs e)
            {
                GenericMessage msg = e.GenericMessageObj;
                OnClipboardProgressArrived(msg.Get("UNIQUE_ID") as string, msg.Get("RETURN_CODE") as string, msg.Get("SOURCE_FILE_NAME") as string,
                    msg.Get("TARGET_FILE_NAME") as string, msg.Get("OPERATION") as string, Convert.ToInt32(msg.Get("PROGRESS_PERCENTAGE", (object)0)));
            });
            messenger.AddEventHandler("MSG_CLIPBOARD_ADD_FILES_RSP", delegate(object sender, GuiMessengerEventArgs e)
            {
                GenericMessage msg = e.GenericMessageObj;
                OnClipboardAddEndArrived(msg.Get("UNIQUE_ID") as string, msg.Get("RETURN_CODE") as string, msg.Get("NAME_LIST") as ArrayList, msg.Get("OPERATION") as string);
            });
        }

        /// <summary> Reads the session and tells the help popup which topic this screen has. </summary>
        protected override void OnShown()
        {
            // Order: the session is read first, then the help topic is published as Shared data,
            // then the navigator learns that this panel is showing.
            base.OnShown();
            ReadSessionData();
            SessionData.Set("HelpTopicID", HelpTopicID, SessionDataType.Shared);
            ScreenNavigator.Of(Form).Shown(ContainerName);
        }

        protected virtual void ReadSessionData()
        {
        }

        /// <summary> Writes what the destination panel needs before the move. </summary>
        protected virtual void WriteDestinationSessionData(string destinationPanel, TransitionMode transitionMode)
        {
        }

        /// <summary> The bread trail went back past this panel. </summary>
        protected virtual void SteppedOverByBreadtrail()
        {
        }

        /// <summary>
        /// Internal bridges that let ScreenNavigator reach the protected hooks.
        /// </summary>
        internal void WriteDestination(string destinationPanel, TransitionMode transitionMode)
        {
            WriteDestinationSessionData(destinationPanel, transitionMode);
        }

        internal void SteppedOver()
        {
            SteppedOverByBreadtrail();
        }

        protected void ProceedToScreen(string destinationPanel)
        {
            // Passes false for the last argument; ChangePanelFromInitialScreen passes true.
            ScreenNavigator.Of(Form).GoTo(this, destinationPanel, TransitionMode.Proceed, false);
        }

        /// <summary> Asks the scanner for a scan of the selected device, then moves on. </summary>
        protected void ScanToScreen(string destinationPanel)
        {
            // The destination data is written before the scan is posted. The panel moves only if
            // the post succeeds, so with no selected device the current panel stays.
            WriteDestination(destinationPanel, TransitionMode.Scan);
            if (PostScanSilent(SessionData))
            {
                ScreenNavigator.Of(Form).GoTo(this, destinationPanel, TransitionMode.Scan, false);
            }
        }

        /// <summary> Moves to the panel as a step from the first screen. </summary>
        protected void ChangePanelFromInitialScreen(string destinationPanel)
        {
            ScreenNavigator.Of(Form).GoTo(this, destinationPanel, TransitionMode.Proceed, true);
        }

        protected void ProceedToScreenAsTask(string destinationPanel)
        {
            ScreenNavigator.Of(Form).GoTo(this, destinationPanel, TransitionMode.Task, false);
        }

        /// <summary> Back to the first screen. </summary>
        protected void OnStartOver(object sender, EventArgs e)
        {
            // Index 0 is the first screen of the trail.
            ScreenNavigator.Of(Form).Back(0);
        }

        /// <summary> Lets the user pick files into the active file list. </summary>
        protected bool FileOpenToScreen(string panel, string filter)
        {
            IGuiCommand open = CmdFactory.CreateCommand("OpenFileDlg");
            object chosen = null;
            open.Set("Filter", filter);
            object files;
            // Fails when the command fails, when the user does not confirm (chosen is not true),
            // or when no FileNames are returned.
            if (!open.Execute(ref chosen) || !true.Equals(chosen) || !open.Get("FileNames", out files))
            {
                return false;
            }
            ArrayList active = GetActiveFileList();
            // FileNames is cast to string[], and the names are appended after the files already in
            // the list.
            active.AddRange((string[])files);
            UpdateActiveFileList(active, false);
            return true;
        }

        /// <summary>
        /// Asks SERVICE_SCAN_SILENT to scan from the selected device to the session's destination;
        /// false when no device is selected.
        /// </summary>
        private bool PostScanSilent(GuiSessionData sessionData)
        {
            string device = GetSelectedDeviceName();
            if (string.IsNullOrEmpty(device))
            {
                GuiLogger.Log("No device selected to scan from", GuiLogger.Level.ERROR);
                return false;
            }
            string destination = string.Empty;
            // Destination stays an empty string when the session has none.
            sessionData.Get("Destination", ref destination);
            IGuiCommand scan = CmdFactory.CreateCommand("PostMessage");
            object result = null;
            scan.Set("ServiceID", "SERVICE_SCAN_SILENT");
            scan.Set("MessageID", "MSG_SCAN_START_SILENT");
            // ContainerName is used as UNIQUE_ID, so replies can be matched to this panel.
            scan.Set("UNIQUE_ID", ContainerName);
            scan.Set("DEVICE_NAME", device);
            scan.Set("DESTINATION", destination);
            return scan.Execute(ref result);
        }

        /// <summary>
        /// Shows the selected device's scan dialog; the page scanned joins the active file list.
        /// False when no device is selected or nothing was scanned.
        /// </summary>
        protected bool DisplayScanDialog(GuiSessionData sessionData)
        {
            string device = GetSelectedDeviceName();
            if (string.IsNullOrEmpty(device))
            {
                GuiLogger.Log("No device selected to scan from", GuiLogger.Level.ERROR);
                return false;
            }
            // The using disposes the dialog after its file name has been read.
            using (Almeto.Stubs.ScanDialog dialog = new Almeto.Stubs.ScanDialog(device))
            {
                if (GuiLayer.Instance.ShowDialog(dialog) != DialogResult.OK)
                {
                    return false;
                }
                ArrayList active = GetActiveFileList();
                // One scanned file is added each time the dialog returns OK.
                active.Add(dialog.ScannedFile);
                UpdateActiveFileList(active, false);
                return true;
            }
        }

        public ArrayList GetActiveFileList()
        {
            // Creates and stores an empty list when the key is missing or holds null, so a list is
            // always returned.
            ArrayList list = null;
            if (!SessionData.Get("ActiveFileList", ref list) || list == null)
            {
                list = new ArrayList();
                SessionData.Set("ActiveFileList", list, SessionDataType.Shared);
            }
            return list;
        }

        public void UpdateActiveFileList(ArrayList list, bool notify)
        {
            // Stores the list as Shared.
            SessionData.Set("ActiveFileList", list, SessionDataType.Shared);
        }

        public void SetSelectedFileIndex(int index)
        {
            SessionData.Set("SelectedFileIndex", index, SessionDataType.Shared);
        }

        protected ArrayList FileToSaveList
        {
            get
            {
                ArrayList list = null;
                // Created lazily on the same pattern as the active file list.
                if (!SessionData.Get("FileToSaveList", ref list) || list == null)
                {
                    list = new ArrayList();
                    SessionData.Set("FileToSaveList", list, SessionDataType.Shared);
                }
                return list;
            }
        }

        /// <summary> Routes thumbnails to OnThumbnailArrived; the handler. </summary>
        protected GUIEventHandler RegisterThumbnailArrived()
        {
            // Unpacks unique_id, file_name and image from each MSG_IMAGE_THUMBNAIL_ALERT.
            GUIEventHandler handler = delegate(object sender, GuiMessengerEventArgs e)
            {
                GenericMessage msg = e.GenericMessageObj;
                OnThumbnailArrived(msg.Get("unique_id") as string, msg.Get("file_name") as string, msg.Get("image") as Image);
            };
            IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (messenger == null)
            {
                // Null tells the caller that nothing was registered.
                return null;
            }
            messenger.RegisterGUIMailBox(new string[] { "SERVICE_IMAGE_MGR_ALERTS" });
            messenger.AddEventHandler("MSG_IMAGE_THUMBNAIL_ALERT", handler);
            // The handler is returned to the caller.
            return handler;
        }

        protected virtual void OnThumbnailArrived(string uniqueID, string fileName, Image image)
        {
        }

        protected virtual void OnClipboardActivityArrived(string uniqueID, bool isPaste, ArrayList nameList)
        {
        }

        protected virtual void OnClipboardProgressArrived(string uniqueID, string returnCode, string sourceFilename, string targetFilename, string operation, int progress_percent)
        {
        }

        protected virtual void OnClipboardAddEndArrived(string uniqueID, string returnCode, ArrayList nameList, string operation)
        {
        }

        /// <summary> Settings for the selected device, at the selected print quality. </summary>
        protected virtual PrinterSettings PrinterSettings
        {
            get
            {
                PrinterSettings settings = new PrinterSettings();
                // a name the system does not know cannot be set (under Mono it throws)
                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    // Only an installed name is assigned; otherwise the default printer that new
                    // PrinterSettings picks is kept.
                    if (printer == GetSelectedDeviceName())
                    {
                        settings.PrinterName = printer;
                    }
                }
                // SelectedPrintQuality is null unless a panel overrides it, and it is passed in
                // either way.
                Almeto.Stubs.PagePrinter.SetResolution(settings, SelectedPrintQuality);
                return settings;
            }
        }

        protected virtual PaperSize SelectedPaperSize
        {
            // Null by default; the PrinterSettings property above does not read it.
            get { return null; }
        }

        protected virtual PrinterResolution SelectedPrintQuality
        {
            get { return null; }
        }

        protected ResReader ResReader
        {
            get { return resReader_; }
        }

        protected FilmStripUtil FilmStripUtil
        {
            get { return filmStripUtil_; }
        }

        protected ImageOpUtil ImageOpUtil
        {
            get { return imageOpUtil_; }
        }

        protected TabStripUtil TabStripUtil
        {
            get { return tabStripUtil_; }
        }

        protected FileUtil FileUtil
        {
            get { return fileUtil_; }
        }

        protected MenuFormUtil MenuFormUtil
        {
            get { return menuFormUtil_; }
        }
    }

    /// <summary> Binds screen logic to the forms a function definition is told of. </summary>
    public class FunctionDefinitionBase
    {
        /// <summary> Binds a panel's logic to the form. </summary>
        public bool InitializeContainerLogic(string formName, IContainerLogic logic, IGuiContainerControl form)
        {
            // Logs at DEBUG and returns RegisterEvents' result. RegisterLogic below does the same
            // under another log text.
            GuiLogger.Log("InitializeContainerLogic {0} {1}", GuiLogger.Level.DEBUG, formName, logic);
            return logic.RegisterEvents(form);
        }

        /// <summary> Binds a dialog's logic to the dialog. </summary>
        public bool RegisterLogic(string formName, IContainerLogic logic, IGuiContainerControl form)
        {
            GuiLogger.Log("RegisterLogic {0} {1}", GuiLogger.Level.DEBUG, formName, logic);
            return logic.RegisterEvents(form);
        }
    }
}
