/*
 * Runs the wizard panel that asks an application-enumeration service for registered applications,
 * lists them as checkable items, and passes the checked ones to the next panel. When the panel is
 * shown, it loads the known application list from permanent session data. If nothing is checked
 * yet, it subscribes to the response message, posts the request, and starts two timers that drive
 * a wait cursor and a progress bar. The response handler builds list items, drops applications
 * whose names are already in the known list, fills the list box and stops the timers. Stop, Back
 * and Cancel post a cancel message under the same unique id, while Next copies each checked
 * application's fields into a hashtable list in temporary session data and switches panels.
 */
using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Almeto.Gui.AppList
{
    /// <summary>
    /// Logic for the panel at index 2 of the wizard's panel stack. The handlers share the form
    /// captured in RegisterEvents, the two timers and the known application list.
    /// </summary>
    public class ApplicationAuto : PritaViaLogicBase
    {
        internal const string FETCH_APPLICATION_LIST_COMMAND_NAME = "GetApplicationList";

        /// <summary>
        /// Sent as unique_id with both the request and the cancel message, so both refer to the
        /// same enumeration.
        /// </summary>
        public const string UNIQUEID = "ApplicationAuto.GetApplicationList";

        /// <summary>
        /// Control name of the checked list box and the key used to look it up in Controls.
        /// </summary>
        public const string DETECTEDAPPS = "DetectedApps";

        /// <summary>
        /// Keys read from each application DataStore and copied into the hashtables built by
        /// OnNextBtnClick. NAME is also the path that IsAlreadyPresent compares.
        /// </summary>
        private const string NAME = "NAME";
        private const string ALIAS = "ALIAS";
        private const string SUPPORTED_FILE_TYPE_LIST = "SUPPORTED_FILE_TYPE_LIST";
        private const string DEFAULT_AIO_APP = "DEFAULT_AIO_APP";
        private const string DEFAULT_TEXT_APP = "DEFAULT_TEXT_APP";
        private const string DEFAULT_FILE_TYPE_LIST = "DEFAULT_FILE_TYPE_LIST";
        private const string INDEX = "INDEX";

        private const string STOPSEARCH = "StopSearch";
        private const string PROGRESSBAR = "ProgressBar";
        private const string APPLISTWIZLBL3 = "AppListWizLbl3";
        public const string APPAUTOLABEL3STOPPED = "AppListWizardStringTable.AppAutoLabel3Stopped";
        public const string APPAUTOLABEL3FINISH = "AppListWizardStringTable.AppAutoLabel3Finish";

        private const string BACK_BTN = "BackBtn";
        private const string NEXT_BTN = "NextBtn";
        private const string CANCEL_BTN = "CancelBtn";

        public const string ALMETO_REGISTERED_APP_LIST = "ALMETO_REGISTERED_APP_LIST";

        public const string MSG_APP_ENUM_GET_APP_RSP = "MSG_APP_ENUM_GET_APP_RSP";
        public const string APP_LIST = "app_list";

        /// <summary>
        /// Keys of each list-box item DataStore: the display text (the alias), the underlying
        /// application DataStore, and the initial check state.
        /// </summary>
        public const string CHECKEDLISTBOXITEMTEXT = "CheckedListBoxItemText";
        public const string CHECKEDLISTBOXVALUE = "CheckedListBoxValue";
        public const string CHECKEDLISTBOXCHECKSTATE = "CheckedListBoxCheckState";

        /// <summary>
        /// Session key under which Next stores the list of checked-application hashtables, as
        /// temporary data.
        /// </summary>
        public const string APPWIZ_NEW_LIST = "AppWizNewList";

        /// <summary>
        /// Set in RegisterEvents from the container. CloseForm does nothing while it is null.
        /// </summary>
        private IGuiForm wizForm;

        /// <summary>
        /// Both timers are created by StartTimers and set to null by StopTimers, so a null field
        /// means that timer is not running.
        /// </summary>
        public Timer waitCursorTimer;
        public Timer prgBarTimer;

        /// <summary>
        /// Known applications as hashtables keyed by NAME. ReadSessionData can replace this list
        /// from permanent session data, and IsAlreadyPresent scans it.
        /// </summary>
        private ArrayList appInfoList = new ArrayList();



        /// <summary>
        /// Names this logic's panel by index 2 of the wizard stack. The panel-change calls below
        /// also use index 2 as their source.
        /// </summary>
        protected override string ContainerName
        {
            get { return (AppWizardFormLogic.PANELSTACK_PANELS[2] as string); }
        }

        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnShown", GuiLogger.Level.Tier3);

            base.OnShown();

            // Loaded before any fetch, so IsAlreadyPresent has the known list when the response
            // arrives.
            ReadSessionData();

            // A fetch starts only when nothing is checked, so returning to this panel with checked
            // items keeps the current list instead of asking again. A null result also triggers a
            // fetch.
            ArrayList detectedApps = AppWizardFormLogic.FunctionInvoke("GetCheckedItems", Controls[DETECTEDAPPS]) as ArrayList;
            if (detectedApps == null || detectedApps.Count == 0)
            {
                PostAppListFetchCommand();
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnShown", GuiLogger.Level.Tier4);
        }

        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.RegisterEvents", GuiLogger.Level.Tier3);
                GuiLogger.Log("containerControl: {0} ", GuiLogger.Level.Tier6, containerControl);
            }

            // Each registration is ANDed in, so the result is true only when the base call and all
            // five event hookups succeed.
            bool registeredEvents = base.RegisterEvents(containerControl);

            wizForm = containerControl as IGuiForm;

            // event handling
            registeredEvents &= CtrlUtil.RegisterControlEvent(BACK_BTN, "Click", new EventHandler(OnBackBtnClick));
            registeredEvents &= CtrlUtil.RegisterControlEvent(NEXT_BTN, "Click", new EventHandler(OnNextBtnClick));
            registeredEvents &= CtrlUtil.RegisterControlEvent(CANCEL_BTN, "Click", new EventHandler(OnCancelBtnClick));
            registeredEvents &= CtrlUtil.RegisterControlEvent(STOPSEARCH, "Click", new EventHandler(OnStopSearchBtnClick));
            registeredEvents &= CtrlUtil.RegisterControlEvent(DETECTEDAPPS, "ItemCheck", new EventHandler(OnAppsItemChecked));
            // Next starts disabled and is enabled by OnAppsItemChecked once at least one item is
            // checked.
            CtrlUtil.EnableControl(false, NEXT_BTN);

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.RegisterEvents", GuiLogger.Level.Tier4);

            return registeredEvents;
        }

		private void OnAppsItemChecked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.OnAppsItemChecked", GuiLogger.Level.Tier3);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Tier6, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.Tier6, e);
            }

            // Next is enabled exactly when the list box reports one or more checked items.
            ArrayList detectedApps = AppWizardFormLogic.FunctionInvoke("GetCheckedItems", Controls[DETECTEDAPPS]) as ArrayList;
            if (detectedApps.Count > 0)
            {
                CtrlUtil.EnableControl(true, NEXT_BTN);
            }
            else
            {
                CtrlUtil.EnableControl(false, NEXT_BTN);
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnAppsItemChecked", GuiLogger.Level.Tier4);
        }

        private void OnStopSearchBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.OnStopSearchBtnClick", GuiLogger.Level.Tier3);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Tier6, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.Tier6, e);
            }

            // Asks the service to cancel. StopTimers is not called here; the timers stop when the
            // progress tick reaches 98 or when a response is handled.
            PostAppListFetchStopCommand();

            CtrlUtil.SetProperty(STOPSEARCH, "Enabled", false);
            CtrlUtil.SetProperty(PROGRESSBAR, "Enabled", false);

            // The status label text comes from the string table resource file rather than a
            // literal.
            string message = GenericUtil.LoadString(APPAUTOLABEL3STOPPED, "strings2.xml");
            CtrlUtil.SetProperty(APPLISTWIZLBL3, "Text", message);

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnStopSearchBtnClick", GuiLogger.Level.Tier4);
        }

        private void OnBackBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.OnBackBtnClick", GuiLogger.Level.Tier3);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Tier6, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.Tier6, e);
            }

            // Cancels any running enumeration before leaving, then moves from panel index 2 back
            // to index 1.
            PostAppListFetchStopCommand();

            CommonCmdWrapper.ChangePanel(ContainerControl, AppWizardFormLogic.PANELSTACK_PANELS[2], AppWizardFormLogic.PANELSTACK_PANELS[1]);

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnBackBtnClick", GuiLogger.Level.Tier4);
        }

        private void OnNextBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.OnNextBtnClick", GuiLogger.Level.Tier3);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Tier6, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.Tier6, e);
            }

            // Nothing happens without session data, since both the mode flag and the selection
            // travel through it.
            if (SessionData != null)
            {
                // Marks the next panel's mode as automatic. This is set even when no item is
                // checked and no panel change follows.
                SessionData.Set("MODIFY_APP_MANUALTYPES_MODE_KEY", "MODIFY_APP_MANUALTYPES_MODE_AUTO", SessionDataType.Temporary);

                ArrayList checkedItems = AppWizardFormLogic.FunctionInvoke("GetCheckedItems", Controls[DETECTEDAPPS]) as ArrayList;

                if (checkedItems != null && checkedItems.Count > 0)
                {
                    // Each checked item's value is the application DataStore stored under
                    // CHECKEDLISTBOXVALUE in OnAppsFetched. Its seven fields are copied into a
                    // plain Hashtable sized for them.
                    ArrayList newList = new ArrayList();
                    foreach (DataStore checkedItem in checkedItems)
                    {
                        DataStore appInfo = checkedItem.Get(CHECKEDLISTBOXVALUE) as DataStore;
                        Hashtable aHashItem = new Hashtable(7);
                        aHashItem[NAME] = appInfo.Get(NAME);
                        aHashItem[ALIAS] = appInfo.Get(ALIAS);
                        aHashItem[INDEX] = appInfo.Get(INDEX);
                        aHashItem[SUPPORTED_FILE_TYPE_LIST] = appInfo.Get(SUPPORTED_FILE_TYPE_LIST);
                        aHashItem[DEFAULT_AIO_APP] = appInfo.Get(DEFAULT_AIO_APP);
                        aHashItem[DEFAULT_TEXT_APP] = appInfo.Get(DEFAULT_TEXT_APP);
                        aHashItem[DEFAULT_FILE_TYPE_LIST] = appInfo.Get(DEFAULT_FILE_TYPE_LIST);

                        newList.Add(aHashItem);
                    }

                    // Stored as temporary data, then the session is passed along as the panel
                    // switches from index 2 to index 0.
                    SessionData.Set(APPWIZ_NEW_LIST, newList, SessionDataType.Temporary);
                    CommonCmdWrapper.ChangePanel(ContainerControl, AppWizardFormLogic.PANELSTACK_PANELS[2], AppWizardFormLogic.PANELSTACK_PANELS[0],
                        SessionData);
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnNextBtnClick", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Protected virtual, so subclasses may override it. The base version posts the cancel
        /// message before closing with DialogResult.Cancel.
        /// </summary>
        protected virtual void OnCancelBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationAuto.OnCancelBtnClick", GuiLogger.Level.Tier3);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Tier6, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.Tier6, e);
            }

            PostAppListFetchStopCommand();

            CloseForm(DialogResult.Cancel);

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnCancelBtnClick", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Worked example: StartTimers sets 10000 ms, so the first tick comes after 10 s, drops the
        /// interval to 100 ms and stops the wait-cursor timer. From a value of 0, that tick sets 1,
        /// and 97 more ticks bring the bar to 98 after about 9.7 s. The tick after that calls
        /// StopTimers.
        /// </summary>
        protected void OnPrgBarTimer_Tick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnPrgBarTimer_Tick", GuiLogger.Level.Tier3);

            // An interval of 10000 marks the first tick after StartTimers. Later ticks find 100
            // and skip this block.
            if (prgBarTimer != null && prgBarTimer.Interval == 10000)
            {
                prgBarTimer.Interval = 100;
                waitCursorTimer.Stop();
            }

            // The timer never takes the bar past 98; only OnAppsFetched sets 100.
            int curr = (int)CtrlUtil.GetProperty(PROGRESSBAR, "Value");
            if (curr < 98)
            {
                CtrlUtil.SetProperty(PROGRESSBAR, "Value", curr + 1);
            }
            else
            {
                StopTimers();
            }
            
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnPrgBarTimer_Tick", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Fires first 2 s after StartTimers, then every 10 ms, reapplying the wait cursor until
        /// the progress timer's first tick stops this timer at about 10 s.
        /// </summary>
        public void OnWaitCursorTimer_Tick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnWaitCursorTimer_Tick", GuiLogger.Level.Tier3);
            
            if (waitCursorTimer != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                waitCursorTimer.Interval = 10;
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnWaitCursorTimer_Tick", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Posts the cancel through a PostMessage command without reading a result. If the factory
        /// or the command is null, nothing is sent and no error is raised.
        /// </summary>
        private void PostAppListFetchStopCommand()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.PostAppListFetchStopCommand", GuiLogger.Level.Tier3);

            object cmdRet = null;
            ICommandFactory cmdFactory = CmdFactory;

            if (cmdFactory != null)
            {
                IGuiCommand postMessageCmd = cmdFactory.CreateCommand("PostMessage");
                if (postMessageCmd != null)
                {
                    postMessageCmd.Set("ServiceID", "SERVICE_APP_ENUM");
                    postMessageCmd.Set("unique_id", UNIQUEID);
                    postMessageCmd.Set("MessageID", "MSG_CANCEL");
                    postMessageCmd.Execute(ref cmdRet);
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.PostAppListFetchStopCommand", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// The response handler is subscribed before the request is posted, so it is in place
        /// before the request goes out. The timers start only when the command was created and
        /// executed.
        /// </summary>
        private void PostAppListFetchCommand()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.PostAppListFetchCommand", GuiLogger.Level.Tier3);

            IGuiMessenger mgr = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (mgr != null)
            {
                mgr.AddEventHandler(MSG_APP_ENUM_GET_APP_RSP, new GUIEventHandler(OnAppsFetched));
            }

            object cmdRet = null;
            ICommandFactory cmdFactory = CmdFactory;

            if (cmdFactory != null)
            {
                IGuiCommand postMessageCmd = cmdFactory.CreateCommand("PostMessage");
                if (postMessageCmd != null)
                {
                    postMessageCmd.Set("ServiceID", "SERVICE_APP_ENUM");
                    postMessageCmd.Set("unique_id", UNIQUEID);
                    postMessageCmd.Set("MessageID", "MSG_APP_ENUM_GET_APP_REQ");
                    postMessageCmd.Set("source", ALMETO_REGISTERED_APP_LIST);
                    postMessageCmd.Execute(ref cmdRet);

                    StartTimers();
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.PostAppListFetchCommand", GuiLogger.Level.Tier4);
        }

        private void OnAppsFetched(object sender, GuiMessengerEventArgs e)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnAppsFetched", GuiLogger.Level.Tier3);

            // Messages with another ID, and responses with a null or empty app_list, change
            // nothing: the handler stays subscribed and the timers keep running.
            if (e != null && e.MessageID == MSG_APP_ENUM_GET_APP_RSP)
            {
                ArrayList appList = e.GenericMessageObj.GetObject(APP_LIST) as ArrayList;

                if (appList != null && appList.Count > 0)
                {
                    ArrayList arrayList = new ArrayList();
                    // Each entry is cast to DataStore by the foreach. Its alias becomes the
                    // display text and the whole DataStore becomes the item value, initially
                    // unchecked.
                    foreach (DataStore app in appList)
                    {
                        DataStore listItem = new DataStore();
                        listItem.Set(CHECKEDLISTBOXITEMTEXT, app.Get(ALIAS));
                        listItem.Set(CHECKEDLISTBOXVALUE, app);
                        listItem.Set(CHECKEDLISTBOXCHECKSTATE, false);
                        // Contains falls back to DataStore equality, which may be reference
                        // equality. In that case freshly built listItem objects never match, and only
                        // IsAlreadyPresent filters out anything.
                        if (!arrayList.Contains(listItem) && !IsAlreadyPresent(app))
                        {
                            arrayList.Add(listItem);
                        }
                    }

                    // ClearAndAddItems is invoked on the list box with only the filtered items
                    // from this response.
                    AddItemsToListBox(arrayList);

                    // Finished state: the search button is turned off, the bar is forced to 100
                    // and disabled, the finish text is shown, and the default cursor is restored.
                    CtrlUtil.SetProperty(STOPSEARCH, "Enabled", false);
                    CtrlUtil.SetProperty(PROGRESSBAR, "Value", 100);
                    CtrlUtil.SetProperty(PROGRESSBAR, "Enabled", false);

                    string message = GenericUtil.LoadString(APPAUTOLABEL3FINISH, "strings2.xml");
                    CtrlUtil.SetProperty(APPLISTWIZLBL3, "Text", message);
                    Cursor.Current = Cursors.Default;

                    // Unsubscribes with a new delegate for the same method and target as the one
                    // added in PostAppListFetchCommand, so later responses are no longer routed
                    // here.
                    IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
                    if (messenger != null)
                    {
                        messenger.RemoveEventHandler(MSG_APP_ENUM_GET_APP_RSP, new GUIEventHandler(OnAppsFetched));
                    }

                    StopTimers();
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.OnAppsFetched", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Runs a FunctionInvoke command against the list box. Returns true only when the command
        /// reports a non-null result, and false when the factory, command or control is missing.
        /// </summary>
        private bool AddItemsToListBox(ArrayList list)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.AddItemsToListBox", GuiLogger.Level.Tier3);

            bool result = false;
            ICommandFactory cmdFactory = CmdFactory;

            if (cmdFactory != null)
            {
                IGuiCommand cmd = cmdFactory.CreateCommand("FunctionInvoke");
                if (cmd != null)
                {
                    IGuiControl listbox = Controls[DETECTEDAPPS];
                    if (listbox != null)
                    {
                        cmd.Set("Function Name", "ClearAndAddItems");
                        cmd.Set("Target Control", listbox);
                        cmd.Set("listOfDataStore", list);

                        object cmdRet = null;
                        cmd.Execute(ref cmdRet);

                        if (cmdRet != null)
                        {
                            result = true;
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.AddItemsToListBox", GuiLogger.Level.Tier4);

            return result;
        }

        /// <summary>
        /// Sets DialogResult through the form's property before closing, so the caller of the
        /// dialog sees the chosen result.
        /// </summary>
        private void CloseForm(DialogResult dlgResult)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.CloseForm", GuiLogger.Level.Tier3);

            if (wizForm != null)
            {
                wizForm.SetProperty("DialogResult", dlgResult);
                wizForm.Close();
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.CloseForm", GuiLogger.Level.Tier4);
        }

        /// <summary>
        /// Returns true if any known application's NAME refers to the same path as ds's NAME. Both
        /// paths go through GetShortPathName and are lowercased, so a long and an 8.3 form of one
        /// path, or two spellings that differ only in case, compare equal. The loop keeps going
        /// after a match, which does not change the result.
        /// </summary>
        private bool IsAlreadyPresent(DataStore ds)
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.IsAlreadyPresent", GuiLogger.Level.Tier3);

            bool matched = false;

            if (appInfoList != null && ds != null)
            {
                foreach (Hashtable ht in appInfoList)
                {
                    string htName = ht[NAME] as string;
                    string dsName = ds.Get(NAME) as string;

                    // A fresh 255-character buffer is used for each conversion, and its Capacity
                    // is passed as the buffer size.
                    StringBuilder sb = new StringBuilder(255);
                    GetShortPathName(htName, sb, sb.Capacity);
                    htName = sb.ToString();

                    sb = new StringBuilder(255);
                    GetShortPathName(dsName, sb, sb.Capacity);
                    dsName = sb.ToString();

                    if (htName != null && dsName != null && htName.ToLowerInvariant() == dsName.ToLowerInvariant())
                    {
                        matched = true;
                    }
                }
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.IsAlreadyPresent", GuiLogger.Level.Tier4);

            return matched;
        }

        private void ReadSessionData()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.ReadSessionData", GuiLogger.Level.Tier3);
            
            if (SessionData != null)
            {
                // Passed by ref, so the session store can replace the field's initial empty list.
                SessionData.Get("ApplicationInfoList", ref appInfoList, SessionDataType.Permanent);
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.ReadSessionData", GuiLogger.Level.Tier4);
        }

        private void StartTimers()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.StartTimers", GuiLogger.Level.Tier3);
            
            // Each start stops and disposes the previous pair before building new timers.
            StopTimers();
            // Windows Forms timers tick on the UI thread, so their handlers touch the controls
            // directly.
            waitCursorTimer = new Timer();
            waitCursorTimer.Interval = 2000; //2 seconds
            waitCursorTimer.Tick += new EventHandler(OnWaitCursorTimer_Tick);
            waitCursorTimer.Start();

            prgBarTimer = new Timer();
            prgBarTimer.Interval = 10000; //10 seconds
            prgBarTimer.Tick += new EventHandler(OnPrgBarTimer_Tick);
            prgBarTimer.Start();

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.StartTimers", GuiLogger.Level.Tier4);
        }

        private void StopTimers()
        {
            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.StopTimers", GuiLogger.Level.Tier3);

            // Both timers are stopped, disposed and set to null. Calling this when they are
            // already null does nothing, so StartTimers and the handlers can call it at any time.
            if (prgBarTimer != null)
            {
                prgBarTimer.Stop();
                prgBarTimer.Dispose();
                prgBarTimer = null;
            }

            if (waitCursorTimer != null)
            {
                waitCursorTimer.Stop();
                waitCursorTimer.Dispose();
                waitCursorTimer = null;
            }

            if (GuiLogger.IsLoggingOn) GuiLogger.Log("ApplicationAuto.StopTimers", GuiLogger.Level.Tier4);
        }

        /// <summary> Off Windows there are no short names: the full path stands for the file. </summary>
        private static uint GetShortPathName(string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer)
        {
            // On Windows NT platforms the native call writes the short form into the builder and
            // returns its length, or 0 on failure.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return GetShortPathNameW(lpszLongPath, lpszShortPath, cchBuffer);
            }
            // On other platforms the builder receives the absolute path and its length is
            // returned, so IsAlreadyPresent then compares full paths.
            lpszShortPath.Append(System.IO.Path.GetFullPath(lpszLongPath));
            return (uint)lpszShortPath.Length;
        }

        /// <summary>
        /// CharSet.Auto selects the wide-character export on Windows NT. SetLastError keeps the
        /// error code available through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetShortPathNameW([MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszShortPath,
            int cchBuffer);
    }
}
