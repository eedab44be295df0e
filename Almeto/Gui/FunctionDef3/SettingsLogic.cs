using System;
using System.Collections;
using System.Windows.Forms;
using Almeto.Gui.Core;
using Almeto.Framework.Public;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.FunctionDef3
{
    /// <summary>
    /// class for settings
    /// </summary>
    public class SettingsLogic : PritaViaMainScreenLogicBase
    {
        /// <summary>
        /// private string preferences button
        /// </summary>
        private const string PREFERENCES_BTN = "ToolboxSettingsBtn";

        /// <summary>
        /// private string wireless setup
        /// </summary>
        private const string WIRELESS_SEUP_BTN = "WirelessSetupBtn";

        /// <summary>
        /// private string network settings button
        /// </summary>
        private const string NETWORK_SETTINGS_BTN = "NetworkSettingsBtn";

        /// <summary>
        /// private string print settings button
        /// </summary>
        private const string PRINT_SETTINGS_BTN = "PrintSettingsBtn";

        /// <summary>
        /// private string fax settings button
        /// </summary>
        private const string FAX_SETTINGS_BTN = "FaxSettingsBtn";

        /// <summary>
        /// private string for mouse over text label
        /// </summary>
        private const string MOUSE_OVER_TEXT_LBL = "Label1";

        /// <summary>
        /// Almeto_Success
        /// </summary>
        private const string ALMETO_SUCCESS = "ALMETO_SUCCESS";

        /// <summary>
        /// uniqueID
        /// </summary>
        private const string UNIQUEID = "uniqueID";

        /// <summary>
        /// Default key
        /// </summary>
        private const string DEFAULT_KEY = "/Almeto/Defaults/";

        /// <summary>
        /// PreferenceScanFromDevice
        /// </summary>
        private const int PreferenceScanFromDevice = 1;

        /// <summary>
        /// Help with current screen menu control
        /// </summary>
        private IGuiControl helpCurrentScreenMenu;

        /// <summary>
        /// Menu names array
        /// </summary>
        private string[] MENU_NAMES = { };

        /// <summary>
        /// deviceName string
        /// </summary>
        private string deviceName = "";

        /// <summary>
        /// private string UniqueId
        /// </summary>
        private string UniqueId = "Settings";

        /// <summary>
        /// private string default mouse over text
        /// </summary>
        private string DefaultMouseOverText = "";

        /// <summary>
        /// private string SERVICES
        /// </summary>
        private string[] SERVICES = { "SERVICE_APP_CTRL_ALERTS" };

        /// <summary>
        /// boolean hold state if it is Destination PhotoPackages
        /// </summary>
        private bool isDestPhotoPackages = false;

        /// <summary>
        /// <list type="string">
	    /// <item>Value: GetString</item>
	    /// </list>
        /// </summary>
        protected override string BreadTrailString
        {
            // The bread-trail label is loaded from the string table on every get, so changes to
            // the table entry take effect without caching.
            get
            {
                return GenericUtil.LoadString("SettingsPanelTable.BREADTRAILSTRING");
            }
        }

        /// <summary>
        /// <list type="array">
	    /// <item>Value: MENU_NAMES</item>
	    /// </list>
        /// </summary>
        protected override string[] MenuNames
        {
            get
            {
                // This returns the empty MENU_NAMES array, so the base class receives no menu
                // names from this screen.
                return MENU_NAMES;
            }
        }

        /// <summary>
        /// <list type="string">
	    /// <item>Value: "SettingsPanel"</item>
	    /// </list>
        /// </summary>
        protected override string ContainerName
        {
            get
            {
                // The container name must match the panel name the framework uses to locate this
                // screen's controls.
                return "SettingsPanel";
            }
        }

        /// <summary>
        /// <list type="string">
	    /// <item>Value: GetString</item>
	    /// </list>
        /// </summary>
        protected override string HelpTopicID
        {
            get
            {
                // The help topic ID is resolved from the string table on each access.
                return GenericUtil.LoadString("HelpTopicIDTable.2060");
            }
        }

        /// <summary>
        /// ActiveFileList
        /// </summary>
        protected ArrayList ActiveFileList
        {
            // The getter reads the current list each time; nothing is cached in this class.
            get
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GetActiveFileList()</description>
			    /// </item>
			    /// <item>
			    /// <description>Return: Value</description>
			    /// </item>
			    /// </list>
                return GetActiveFileList();
            }
            // Assigning the property pushes the list back through UpdateActiveFileList, with false
            // as its second argument.
            set
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: UpdateActiveFileList(value, false)</description>
			    /// </item>
			    /// </list>
                UpdateActiveFileList(value, false);
            }
        }

        /// <summary>
        /// Registers to the events  of UI.
        /// </summary>
        /// <param name="containerControl"> IConatiner conTrol.</param>
        /// <returns>return true if registers to the events of UI successfully.</returns>
        /// <preconditions>The paramter containerControl should not be null. </preconditions>
        /// <postconditions>Registered to the events of UI. </postconditions>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: bool retVal</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: ControlsTable controls</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: ArrayList controlsWithMouseOverText</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = false</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: controls = Controls</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: controlsWithMouseOverText = new ArrayList()</description>
		    /// </item>
		    /// <item>
		    /// <description>LOOP ForEach (GenericSubCtrl)controls</description>
		    /// </item>
		    /// </list>
            bool retVal;
            Hashtable controls;
            object mouseOverText;
            ArrayList controlsWithMouseOverText;

            // Logging is guarded by IsLoggingOn so the argument formatting is skipped when logging
            // is off.
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.RegisterEvents", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("containerControl: {0}", GuiLogger.Level.INFO, containerControl)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.RegisterEvents", GuiLogger.Level.DEBUG);
                GuiLogger.Log("containerControl: {0}", GuiLogger.Level.INFO, containerControl);
            }

            // This starts as false so that a null containerControl skips base registration.
            // Registration of the named controls below still runs afterwards.
            retVal = false;

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF  (null != containerControl)</description>
		    /// </item>
		    /// </list>
            if (null != containerControl)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: retVal = base.RegisterEvents(containerControl)</description>
			    /// </item>
			    /// </list>
                retVal = base.RegisterEvents(containerControl);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: ControlsTable controls</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: ArrayList controlsWithMouseOverText</description>
		    /// </item>
		    /// </list>
            controls = Controls;
            // Control names are gathered in a separate list first and registered only after the
            // enumeration of the control table has finished.
            controlsWithMouseOverText = new ArrayList();

            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: IDictionaryEnumerator iter = controls.GetEnumerator()</description>
		    /// </item>
		    /// <item>
		    /// <description>LOOP WHILE(iter.MoveNext())</description>
		    /// </item>
		    /// </list>
            IDictionaryEnumerator iter = controls.GetEnumerator();
            // This walks every entry in the control table and collects the names of controls that
            // define a MouseOverText property. A control that throws while being cast or queried
            // is skipped by the empty catch below, so one odd control cannot stop the scan of the
            // rest.
            while (iter.MoveNext())
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>TRY</description>
			    /// </item>
			    /// <item>
			    /// <description>Set: mouseOverText = ((IGuiControl)((DictionaryEntry)iter.Current).Value).GetProperty("MouseOverText")</description>
			    /// </item>
			    /// <item>
			    /// <description>IF (null != mouseOverText)</description>
			    /// </item>
			    /// </list>
                try
                {
                    // The key (the control name) is stored rather than the control itself, because
                    // CtrlUtil.RegisterControlEvent addresses controls by name.
                    mouseOverText = ((IGuiControl)((System.Collections.DictionaryEntry)iter.Current).Value).GetProperty("MouseOverText");
                    if (null != mouseOverText)
                    {
                        /// <list type="bullet">
					    /// <item>
					    /// <description>Call: controlsWithMouseOverText.Add(((DictionaryEntry)iter.Current).Key)</description>
					    /// </item>
					    /// </list>
                        controlsWithMouseOverText.Add(((System.Collections.DictionaryEntry)iter.Current).Key);
                    }
                    /// <list type="bullet">
				    /// <item>
				    /// <description>CATCH (Exception)</description>
				    /// </item>
				    /// </list>
                }
                catch (Exception)
                { 
                }
            }
            
            /// <list type="bullet">
		    /// <item>
		    /// <description>LOOP FOREACH (string controlName in controlsWithMouseOverText)</description>
		    /// </item>
		    /// </list>
            foreach (string controlName in controlsWithMouseOverText)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Set: retVal = CtrlUtil.RegisterControlEvent(controlName, "MouseHover", new EventHandler(OnAnyBtnHover))</description>
			    /// </item>
			    /// <item>
			    /// <description>Set: retVal = CtrlUtil.RegisterControlEvent(controlName, "MouseLeave", new EventHandler(OnAnyBtnLeave))</description>
			    /// </item>
			    /// </list>
                retVal = CtrlUtil.RegisterControlEvent(controlName, "MouseHover", new EventHandler(OnAnyBtnHover));
                // Inside this loop, retVal holds the result of the latest MouseHover/MouseLeave
                // registration. The Click registrations below then fold their results into that
                // value with &.
                retVal = CtrlUtil.RegisterControlEvent(controlName, "MouseLeave", new EventHandler(OnAnyBtnLeave));
            }
            
            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: DefaultMouseOverText = LoadString("TorritixMouseOverTextTable.DEFALT")</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = retVal and CtrlUtil.RegisterControlEvent(PREFERENCES_BTN, "Click", new EventHandler(OnPreferences))</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = retVal and CtrlUtil.RegisterControlEvent(WIRELESS_SEUP_BTN, "Click", new EventHandler(OnWirelessSetup))</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = retVal and CtrlUtil.RegisterControlEvent(NETWORK_SETTINGS_BTN, "Click", new EventHandler(OnNetworkOption))</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = retVal and CtrlUtil.RegisterControlEvent(PRINT_SETTINGS_BTN, "Click", new EventHandler(OnPrinterPreferences))</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = retVal and CtrlUtil.RegisterControlEvent(FAX_SETTINGS_BTN, "Click", new EventHandler(OnCustomiseFaxSettings))</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: helpCurrentScreenMenu = Controls["Help_with_Current_Screen"]</description>
		    /// </item>
		    /// <item>
		    /// <description>Return: RetVal</description>
		    /// </item>
		    /// </list>
            DefaultMouseOverText = GenericUtil.LoadString("TorritixMouseOverTextTable.DEFALT");

            // The non-short-circuit & evaluates every Click registration, so each button is wired
            // even when an earlier call returned false. The value returned at the end is true only
            // if all five registrations succeeded and retVal was already true coming into this
            // block.
            retVal = retVal & CtrlUtil.RegisterControlEvent(PREFERENCES_BTN, "Click", new EventHandler(OnPreferences));
            retVal = retVal & CtrlUtil.RegisterControlEvent(WIRELESS_SEUP_BTN, "Click", new EventHandler(OnWirelessSetup));
            retVal = retVal & CtrlUtil.RegisterControlEvent(NETWORK_SETTINGS_BTN, "Click", new EventHandler(OnNetworkOption));
            retVal = retVal & CtrlUtil.RegisterControlEvent(PRINT_SETTINGS_BTN, "Click", new EventHandler(OnPrinterPreferences));
            retVal = retVal & CtrlUtil.RegisterControlEvent(FAX_SETTINGS_BTN, "Click", new EventHandler(OnCustomiseFaxSettings));

            // The help menu control is cached here for OnShown and OnHidden. It may be null if the
            // container has no control under that name, which is why both of those methods check
            // it before use.
            helpCurrentScreenMenu = Controls["Help_with_Current_Screen"];

            return retVal;
        }

        /// <summary>
        /// Called when panel is shown
        /// </summary> 
        /// <preconditions> Panel must be shown</preconditions>
        /// <postconditions>Panel </postconditions>
        protected override void OnShown()
        {
            string wsuExeName;

            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnShown", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnShown", GuiLogger.Level.DEBUG);
            }

            // The base class handles showing first. After that, the wireless button's visibility
            // is decided, and the help Click handler is attached on every show; OnHidden removes
            // it again, so repeated show/hide cycles keep at most the one handler.
            base.OnShown();

            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: string wsuExeName = GetWSUNameFromPDS()</description>
		    /// </item>
		    /// <item>
		    /// <description>IF (string.Empty == wsuExeName))</description>
		    /// </item>
		    /// </list>
            wsuExeName = GetWSUNameFromPDS();

            // An empty name means no wireless setup executable was found: the data-store service
            // was missing, or the ExeName value was absent. The button is hidden so the user
            // cannot launch an empty program name. The button is never made visible again here, so
            // it stays in whatever state it already had when a name is found.
            if (string.Empty == wsuExeName)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: CtrlUtil.SetProperty( WIRELESS_SEUP_BTN, "Visible", false)</description>
			    /// </item>
			    /// </list>
                CtrlUtil.SetProperty(WIRELESS_SEUP_BTN, "Visible", false);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF (null != helpCurrentScreenMenu)</description>
		    /// </item>
		    /// </list>
            if (null != helpCurrentScreenMenu)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: helpCurrentScreenMenu.AddEventHandler("Click", new EventHandler(OnHelp))</description>
			    /// </item>
			    /// </list>
                helpCurrentScreenMenu.AddEventHandler("Click", new EventHandler(OnHelp));
            }

            // Exit logging runs only after the visibility and handler changes above have been
            // made.
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnShown", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnShown", GuiLogger.Level.EXIT);
            }

        }

        /// <summary>
        /// <list type="bullet">
	    /// <item>
	    /// <description>Perform registered functionality for when FunctionDef is hidden by contained panel.</description>
	    /// </item>
	    /// </list>
        /// </summary> 
        /// <preconditions>Panel must be shown</preconditions>
        /// <postconditions>Panel must removed all previous handler when it is hidden</postconditions>
        protected override void OnHidden()
        {
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnHidden", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnHidden", GuiLogger.Level.DEBUG);
            }

            // The base hide logic runs before the help handler is detached, which mirrors the
            // order used in OnShown. The handler removed here must match the OnHelp handler added
            // in OnShown.
            base.OnHidden();

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF (null != helpCurrentScreenMenu) </description>
		    /// </item>
		    /// </list>
            if (null != helpCurrentScreenMenu)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: helpCurrentScreenMenu.RemoveEventHandler("Click", new EventHandler(OnHelp))</description>
			    /// </item>
			    /// </list>
                helpCurrentScreenMenu.RemoveEventHandler("Click", new EventHandler(OnHelp));
            }

            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnHidden", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnHidden", GuiLogger.Level.EXIT);
            }

        }

        /// <summary>
        /// <list type="bullet">
	    /// <item>
	    /// <description>Reads the session data of framework.</description>
	    /// </item>
	    /// </list>
        /// </summary>
        /// <preconditions>Framework must contain all the required session data</preconditions>
        /// <postconditions>Session data must be read properly</postconditions>
        protected override void ReadSessionData()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("SettingsLogic.ReadSessionData", GuiLogger.Level.DEBUG);
            }

            // The base class reads its session data first. The active file list is then read and
            // written straight back through the ActiveFileList setter, which calls
            // UpdateActiveFileList(value, false).
            base.ReadSessionData();

            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: ActiveFileList = GetActiveFileList()</description>
		    /// </item>
		    /// </list>
            ActiveFileList = GetActiveFileList();

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("SettingsLogic.ReadSessionData", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// Additional session data for destination funcDef is added thru here.
        /// Actual Mode should be set as "NORMAL" as default for Settings.
        /// This is because, while coming back from sub level FunctionDef or normal FunctionDef, we don't have any mode info regarding Settings, as
        /// it performs no device operation in any FunctionDef operation. It only handles UI.
        /// </summary>
        /// <param name="destinationPanel">string destinationPanel</param>
        /// <param name="transitionMode"> Desintation panel transition mode</param>
        /// <preconditions>destination panel should not be null or empty</preconditions>
        /// <postconditions>Session data must be properlt written in framwork.</postconditions>
        protected override void WriteDestinationSessionData(string destinationPanel, PritaViaMainScreenLogicBase.TransitionMode transitionMode)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>Call: base.WriteDestinationSessionData(destinationPanel, transitionMode)</description>
		    /// </item>
		    /// <item>
		    /// <description>Call: SessionData.Remove("ScreenMode", SessionDataType.String)</description>
		    /// </item>
		    /// <item>
		    /// <description>Call: UpdateActiveFileList(ActiveFileList, false)</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: string destination = ""</description>
		    /// </item>
		    /// </list>
            base.WriteDestinationSessionData(destinationPanel, transitionMode);
            // ScreenMode is removed before anything else is written, so a mode left by an earlier
            // transition does not reach the next panel. It is set again only in the PhotoPanel
            // branch below.
            SessionData.Remove("ScreenMode", SessionDataType.String);
            // The active file list is written back on every transition, whatever the destination
            // or mode.
            UpdateActiveFileList(ActiveFileList, false);
            // An empty destination means "nothing to write"; the later check relies on "" staying
            // unchanged for unknown panels.
            string destination = "";
            // Only back-menu transitions carry a Destination value; the switch maps the target
            // panel name to the short destination name the next screen reads.
            if (TransitionMode.BACK_MENU == transitionMode)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>SWITCH (destinationPanel)  </description>
			    /// </item>
			    /// </list>
                switch (destinationPanel)
                {
                    // Example: returning to ScanEditPanel writes Destination = "Scan".
                    case "ScanEditPanel":
                        /// <list type="bullet">
					    /// <item>
					    /// <description>Set : destination = "Scan"</description>
					    /// </item>
					    /// <item>
					    /// <description>BREAK </description>
					    /// </item>
					    /// </list>
                        destination = "Scan";
                        break;

                    // Example: returning to CopyPrintPanel writes Destination = "Copy".
                    case "CopyPrintPanel":
                        /// <list type="bullet">
					    /// <item>
					    /// <description>Set : destination = "Copy"</description>
					    /// </item>
					    /// <item>
					    /// <description>BREAK </description>
					    /// </item>
					    /// </list>
                        destination = "Copy";
                        break;

                    // Any other panel on a back-menu transition only logs an error. Destination
                    // stays "" and is not written to session data.
                    default:
                        /// <list type="bullet">
			            /// <item>
			            /// <description>IF(GuiLogger.IsLoggingOn)</description>
			            /// </item>
			            /// </list>
                        if (GuiLogger.IsLoggingOn)
                        {
                            /// <list type="bullet">
				            /// <item>
				            /// <description>Call:  GuiLogger.Log(msg, GuiLogger.Level.ERROR)</description>
				            /// </item>
				            /// </list>
                            GuiLogger.Log("WriteDestinationSessionData - Invalid destination panel", GuiLogger.Level.ERROR);
                        }
                        // Falling out with destination still "" leaves any existing Destination
                        // entry in session data untouched.
                        break;
                }

                /// <list type="bullet">
			    /// <item>
			    /// <description>IF ("" != destination)</description>
			    /// </item>
			    /// </list>
                if ("" != destination)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Call: SessionData.Set("Destination", destination, SessionDataType.String)</description>
				    /// </item>
				    /// </list>
                    SessionData.Set("Destination", destination, SessionDataType.String);
                }
            }
            else
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>IF (("PhotoPanel" == destinationPanel) && (isDestPhotoPackages == true)) </description>
			    /// </item>
			    /// </list>
                if (("PhotoPanel" == destinationPanel) && (isDestPhotoPackages == true))
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Call: SessionData.Set("ScreenMode", "PhotoPackages", SessionDataType.String)</description>
				    /// </item>
				    /// <item>
				    /// <description>Set: isDestPhotoPackages = false</description>
				    /// </item>
				    /// </list>
                    SessionData.Set("ScreenMode", "PhotoPackages", SessionDataType.String);
                    // The flag is cleared after use so the PhotoPackages screen mode applies to
                    // this one transition only.
                    isDestPhotoPackages = false;
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Call: GuiLogger.Log("SettingsLogic.WriteDestinationSessionData", GuiLogger.Level.EXIT)</description>
		    /// </item>
		    /// </list>
            GuiLogger.Log("SettingsLogic.WriteDestinationSessionData", GuiLogger.Level.EXIT);
        }

        /// <summary>
        /// When this panel of functionDef  is skipped or stepOver by any other functionDef,
        /// it will be called. In this time, Application should 
        /// <list type="bullet"> 
        /// <item>Do the cleaning up the memory and resource before letting other FunctionDef come.</item>
        /// <item>If escaping or terminating operation is intented further down FunctionDef, this FunctionDef can
        /// perform that task.</item>
        /// </list>
        /// </summary>
        /// <preconditions>Panel must be shown</preconditions>
        /// <postconditions>Panel must be hidden , all unnecessary service must removed.</postconditions>
        protected override void SteppedOverByBreadtrail()
        {
            /// <list type="bullet">
            /// <item>
		    /// <description>IF (GuiLogger.IsLoggingOn)</description>
            /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.SteppedOverByBreadtrail", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.SteppedOverByBreadtrail", GuiLogger.Level.DEBUG);
            }

            // Stepping over adds nothing beyond the base behavior; the base call does all the work
            // and is followed only by exit logging.
            base.SteppedOverByBreadtrail();

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.SteppedOverByBreadtrail", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.SteppedOverByBreadtrail", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// <list type="bullet">
		/// <item>
		/// <description>This event is called when the user click on Preference button</description>
		/// </item>
		/// </list>
        /// </summary>
        /// <param name="sender">sender preference object.</param>
        /// <param name="e">EventArgs of OnPreference.</param>
        /// <postconditions>Preference Dialog must be opened.Actual Preference Dialog should asynchronously 
        /// gather the scan mode capabilites from the curently selected scanner.</postconditions> 
        private void OnPreferences(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level only when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Call: SessionData.Set("PreferenceListIndex", PreferenceScanFromDevice, SessionDataType.String)</description>
		    /// </item>
		    /// <item>
		    /// <description>Call: CommonCmdWrapper.DisplayPopupDialog("PreferenceDlg.xml", "PreferenceLayout.PreferenceDlg", SessionData)</description>
		    /// </item>
		    /// </list>
            SessionData.Set("PreferenceListIndex", PreferenceScanFromDevice, SessionDataType.String);
            // PreferenceListIndex must be set before the dialog opens, because the dialog receives
            // this same SessionData object. The value is the constant PreferenceScanFromDevice
            // (1), stored under the String session type.
            CommonCmdWrapper.DisplayPopupDialog("PreferenceDlg.xml", "PreferenceLayout.PreferenceDlg", SessionData);

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// This event is called when the user click on Wireless Setup button
        /// </summary>
        /// <param name="sender">sender of OnWirelessSetup.</param>
        /// <param name="e">EventArgs of OnWirelessSetup.</param>
        private void OnWirelessSetup(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: DataStore dataStore = new DataStore()</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: string wsuExeName = GetWSUNameFromPDS()</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: string wsuCmd = GetWSUCommandFromPDS()</description>
		    /// </item>
		    /// <item>
		    /// <description>IF (null != dataStore)  </description>
		    /// </item>
		    /// </list>
            DataStore dataStore = new DataStore();
            // The executable name and the command line are read fresh on each click, so changes in
            // the data store apply without reopening the screen.
            string wsuExeName = GetWSUNameFromPDS();
            // Example: IniName "a.ini" and title text T give the string /ini=a.ini /title="T". If
            // IniName is absent, the result starts with a space: ' /title="T"'.
            string wsuCmd = GetWSUCommandFromPDS();

            // A freshly constructed DataStore is never null, so this branch always runs. The
            // command line travels under the cmd_line_params key.
            if (null != dataStore)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: dataStore.Set("cmd_line_params", wsuCmd)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: AppLaunchUtil.PostAppLaunchMsg(wsuExeName, dataStore)</description>
			    /// </item>
			    /// </list>
                dataStore.Set("cmd_line_params", wsuCmd);
                // The launch is posted as a message; this handler does not wait for the program to
                // start and does not check the returned result.
                AppLaunchUtil.PostAppLaunchMsg(wsuExeName, dataStore);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT);
            }

        }

        /// <summary>
        /// This event is called when the user click on Network Settings button
        /// </summary>
        /// <param name="sender">sender network option object.</param>
        /// <param name="e">EventArgs of OnNetworkOption.</param>
        /// <postconditions>Destination Screen  must be opened.</postconditions>
        private void OnNetworkOption(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Call: AppLaunchUtil.PostAppLaunchMsg("to_torritix_nw_options")</description>
		    /// </item>
		    /// </list>

            AppLaunchUtil.PostAppLaunchMsg("to_torritix_nw_options");

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPreferences", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// Called when the print settings button is selected
        /// </summary>
        /// <param name="sender">sender of OnPrinterPreferences.</param>
        /// <param name="e">EventArgs of OnPrinterPreferences.</param>
        private void OnPrinterPreferences(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPrinterPreferences", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPrinterPreferences", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: IGuiMessenger m_guiMessenger</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: IGuiCommand postMessageCommand  </description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: object result</description>
		    /// </item>
		    /// <item>
		    /// <description>Set:  m_guiMessenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger</description>
		    /// </item>
		    /// </list>
            IGuiMessenger m_guiMessenger;
            IGuiCommand postMessageCommand;
            object result = null;
            // The messenger is looked up on every click instead of being kept in a field; if the
            // service is missing, no response handler is attached.
            m_guiMessenger = CoreFactory.GetService(typeof(Almeto.Gui.Core.IGuiMessenger)) as IGuiMessenger;

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(null != m_guiMessenger)</description>
		    /// </item>
		    /// </list>
            if (null != m_guiMessenger)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: m_guiMessenger.AddEventHandler("MSG_PRINT_SHOW_PREFERENCE_RSP", new GUIEventHandler(OnPrintPreferenceDialogLaunchComplete))</description>
			    /// </item>
			    /// </list>
                m_guiMessenger.AddEventHandler("MSG_PRINT_SHOW_PREFERENCE_RSP", new GUIEventHandler(OnPrintPreferenceDialogLaunchComplete));
            }
           
        
            // The selected device name is read at click time so the request targets the device
            // chosen when the button was pressed.
            deviceName = GetSelectedDeviceName();
            // If the command cannot be created, no request is posted, although the response
            // handler may already be attached.
            postMessageCommand = CmdFactory.CreateCommand("PostMessage");
            
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(null != postMessageCommand)</description>
		    /// </item>
		    /// </list>
            if (null != postMessageCommand)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("MessageID", "MSG_PRINT_SHOW_PREFERENCE_REQ")</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("ServiceID", "SERVICE_PRINT")</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("unique_id", "SETTINGS")</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Set("device_name", deviceName)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: postMessageCommand.Execute(ref result)</description>
			    /// </item>
			    /// </list>
                postMessageCommand.Set("MessageID", "MSG_PRINT_SHOW_PREFERENCE_REQ");
                // The request goes to the print service. The handler above is attached before
                // Execute, so a response that arrives during Execute still finds it.
                postMessageCommand.Set("ServiceID", "SERVICE_PRINT");
                // The fixed unique_id "SETTINGS" identifies this screen as the requester.
                postMessageCommand.Set("unique_id", "SETTINGS");
                // deviceName is a field, so the value posted here is also kept for the fax
                // settings handler, which overwrites it on its own click.
                postMessageCommand.Set("device_name", deviceName);
                // The result of Execute is not inspected; the outcome arrives asynchronously as
                // MSG_PRINT_SHOW_PREFERENCE_RSP.
                postMessageCommand.Execute(ref result);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPrinterPreferences", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPrinterPreferences", GuiLogger.Level.EXIT);
            }

        }

        /// <summary>
        /// This event is raised by the Print Service when it has finished showing the Print Preferences Dialog.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">GuiMessengerEventArgs e</param>
        private void OnPrintPreferenceDialogLaunchComplete(Object sender, GuiMessengerEventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPrintPreferenceDialogLaunchComplete", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("Sender: {0},  Events: {1}", GuiLogger.Level.INFO, sender, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPrintPreferenceDialogLaunchComplete", GuiLogger.Level.DEBUG);
                // Both the sender and the event arguments are written in a single INFO log entry.
                GuiLogger.Log("Sender: {0},  Events: {1}", GuiLogger.Level.INFO, sender, e);
            }
           
        
            IGuiMessenger m_guiMessenger;
            // The handler detaches itself on the first response, so each click listens for one
            // reply only. Several clicks before a reply can each attach a handler, and each reply
            // removes one of them.
            m_guiMessenger = CoreFactory.GetService(typeof(Almeto.Gui.Core.IGuiMessenger)) as IGuiMessenger;
            
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(null != m_guiMessenger)</description>
		    /// </item>
		    /// </list>
            if (null != m_guiMessenger)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: m_guiMessenger.RemoveEventHandler("MSG_PRINT_SHOW_PREFERENCE_RSP", new GUIEventHandler(OnPrintPreferenceDialogLaunchComplete))</description>
			    /// </item>
			    /// </list>
                m_guiMessenger.RemoveEventHandler("MSG_PRINT_SHOW_PREFERENCE_RSP", new GUIEventHandler(OnPrintPreferenceDialogLaunchComplete));
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnPrintPreferenceDialogLaunchComplete", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnPrintPreferenceDialogLaunchComplete", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// Called when the fax settings button is selected
        /// </summary>
        /// <param name="sender">sender of OnCustomiseFaxSettings.</param>
        /// <param name="e">EventArgs of OnCustomiseFaxSettings.</param>
        private void OnCustomiseFaxSettings(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnCustomiseFaxSettings", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnCustomiseFaxSettings", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }
            
            /// <list type="bullet">
		    /// <item>
		    /// <description>Set: deviceName = GetSelectedDeviceName()</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: DataStore dataStore  </description>
		    /// </item>
		    /// <item>
		    /// <description>Set: dataStore = new DataStore()</description>
		    /// </item>
		    /// <item>
		    /// <description>IF(null != dataStore) </description>
		    /// </item>
		    /// </list>
            deviceName = GetSelectedDeviceName();
            // The device name is placed in a new DataStore so the fax program receives it with the
            // launch message.
            DataStore dataStore;
            dataStore = new DataStore();

            // A newly constructed DataStore is never null, so the launch is always attempted.
            if (null != dataStore)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: dataStore.Set("device_name", deviceName)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: LaunchFaxApp(dataStore)</description>
			    /// </item>
			    /// </list>
                dataStore.Set("device_name", deviceName);
                // LaunchFaxApp decides which launch overload to use and logs any failure; nothing
                // is returned to this handler.
                LaunchFaxApp(dataStore);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnCustomiseFaxSettings", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnCustomiseFaxSettings", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// This event is called when the user hovers over a button
        /// <list type="bullet">
		/// <item>
		/// <description>Display Mouse Over Text</description>
		/// </item>
		/// </list>
        /// </summary>
        /// <param name="sender">sender object of OnAnyBtnHover.</param>
        /// <param name="e">EventArgs of OnAnyBtnHover.</param>
        /// <preconditions> Mouse must cursor must hover over any button .</preconditions>
        /// <postconditions>Displays Mouse hover text.</postconditions>
        private void OnAnyBtnHover(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnAnyBtnHover", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
                /// <description>Call: GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
                /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnAnyBtnHover", GuiLogger.Level.DEBUG);
                // The sender and event arguments are logged at INFO level when logging is on.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            // The sender is expected to be one of the controls registered in RegisterEvents, and
            // only controls that had a MouseOverText property were registered. The property value
            // is converted to a string before being shown in the label.
            string mouseOverText = ((IGuiControl)sender).GetProperty("MouseOverText").ToString();

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(null != mouseOverText)</description>
		    /// </item>
		    /// </list>
            if (null != mouseOverText)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, "Text", mouseOverText)</description>
			    /// </item>
			    /// </list>
                CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, "Text", mouseOverText);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF (GuiLogger.IsLoggingOn)  </description>
		    /// </item>
		    /// </list>

            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnAnyBtnHover", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnAnyBtnHover", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// This event is called when the user's mouse leaves the area over a button
        /// <list type="bullet">
		/// <item>
		/// <description>Reset MouseOverText</description>
		/// </item>
		/// </list>
        /// </summary>
        /// <param name="sender">sender object of OnAnyBtnLeave</param>
        /// <param name="e">EventArgs of OnAnyBtnLeave.</param>
        private void OnAnyBtnLeave(object sender, EventArgs e)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnAnyBtnLeave", GuiLogger.Level.DEBUG)  </description>
			    /// </item>
			    /// <item>
			    /// <description>Call:  GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnAnyBtnLeave", GuiLogger.Level.DEBUG);
                // The leave handler restores the default text, which RegisterEvents loaded from
                // the string table.
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(null != default_mouse_over_text)</description>
		    /// </item>
		    /// </list>
            if (null != DefaultMouseOverText)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, "Text", default_mouse_over_text)</description>
			    /// </item>
			    /// </list>
                CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, "Text", DefaultMouseOverText);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.OnAnyBtnLeave", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.OnAnyBtnLeave", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// Launches Fax settings to Fax App
        /// </summary>
        /// <param name="dataStore"> Data store required for message passing.</param>
        private void LaunchFaxApp(DataStore dataStore)
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn) </description>
		    /// </item>
		    /// </list>

            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.LaunchFaxApp", GuiLogger.Level.DEBUG) </description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("dataStore: {0}", GuiLogger.Level.INFO, dataStore) </description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.LaunchFaxApp", GuiLogger.Level.DEBUG);
                // The data store is logged at INFO level before the launch.
                GuiLogger.Log("dataStore: {0}", GuiLogger.Level.INFO, dataStore);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: string fullyQualifiedExeName </description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: string uniqueID </description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: bool bRetVal </description>
		    /// </item>
		    /// <item>
		    /// <description>Set: string fullyQualifiedExeName = GetFaxNameFromPDS()</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: string uniqueID = ContainerControl.GetFullName()</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: bool bRetVal = false</description>
		    /// </item>
		    /// <item>
		    /// <description>IF (null = uniqueID || "" == uniqueID)</description>
		    /// </item>
		    /// </list>

            string fullyQualifiedExeName = GetFaxNameFromPDS();
            // The container's full name is used as the launch identifier when one exists. When it
            // is null or empty, the overload without an identifier is used instead.
            string uniqueID = ContainerControl.GetFullName();
            // bRetVal stays false when no fax executable name is found, so that case also produces
            // the "Post Message Failed" log entry below.
            bool bRetVal = false;

            // Null and "" are treated alike. Both branches require a non-empty executable name and
            // differ only in whether uniqueID is passed.
            if (null == uniqueID || "" == uniqueID)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>IF ((null != fullyQualifiedExeName) && ("" != fullyQualifiedExeName)) </description>
			    /// </item>
			    /// </list>
                if ((null != fullyQualifiedExeName) && ("" != fullyQualifiedExeName))
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: bRetVal = AppLaunchUtil.PostAppLaunchMsg(fullyQualifiedExeName, dataStore)</description>
				    /// </item>
				    /// </list>
                    bRetVal = AppLaunchUtil.PostAppLaunchMsg(fullyQualifiedExeName, dataStore);
                }
                else
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>IF (GuiLogger.IsLoggingOn)   </description>
				    /// </item>
				    /// </list>
                    if (GuiLogger.IsLoggingOn)
                    {
                        /// <list type="bullet">
					    /// <item>
					    /// <description>Call: GuiLogger.Log(msg, GuiLogger.Level.ERROR) </description>
					    /// </item>
					    /// </list>
                        GuiLogger.Log("LaunchFaxApp: No uniqueID - Fax exe name not found.", GuiLogger.Level.ERROR);
                    }
                }
            }
            else
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>IF ((null != fullyQualifiedExeName) && ("" != fullyQualifiedExeName)) </description>
			    /// </item>
			    /// </list>
                if ((null != fullyQualifiedExeName) && ("" != fullyQualifiedExeName))
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: bRetVal = AppLaunchUtil.PostAppLaunchMsg(fullyQualifiedExeName, uniqueID, dataStore)</description>
				    /// </item>
				    /// </list>
                    bRetVal = AppLaunchUtil.PostAppLaunchMsg(fullyQualifiedExeName, uniqueID, dataStore);
                }
                else
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>IF (GuiLogger.IsLoggingOn)   </description>
				    /// </item>
				    /// </list>

                    if (GuiLogger.IsLoggingOn)
                    {
                        /// <list type="bullet">
					    /// <item>
					    /// <description>Call: GuiLogger.Log(msg, GuiLogger.Level.ERROR) </description>
					    /// </item>
					    /// </list>
                        GuiLogger.Log("LaunchFaxApp - Fax exe name not found.", GuiLogger.Level.ERROR);
                    }
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(false == bRetVal)</description>
		    /// </item>
		    /// </list>
            if (false == bRetVal)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>IF (GuiLogger.IsLoggingOn) </description>
			    /// </item>
			    /// </list>
                if (GuiLogger.IsLoggingOn)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Call: GuiLogger.Log(msg, GuiLogger.Level.ERROR) </description>
				    /// </item>
				    /// </list>
                    GuiLogger.Log("LaunchFaxApp - Post Message Failed.", GuiLogger.Level.ERROR);
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)  </description>
		    /// </item>
		    /// </list>

            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.LaunchFaxApp", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.LaunchFaxApp", GuiLogger.Level.EXIT);
            }
        }

        /// <summary>
        /// Gets the fax exe name from persistent data store.
        /// </summary>
        /// <returns>fax name string.</returns>
        private string GetFaxNameFromPDS()
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>If (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetFaxNameFromPDS", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.GetFaxNameFromPDS", GuiLogger.Level.DEBUG);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: string retVal</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: IPersistentDataStore2 persistentDataStore</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: object data</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = ""</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: persistentDataStore = AlmetoFramework.Instance.GetPersistentDataStore()</description>
		    /// </item>
		    /// <item>
		    /// <description>If (null != persistentDataStore)</description>
		    /// </item>
		    /// </list>
            string retVal = "";
            // Fax settings come from the persistent data store under the provider root, not from
            // the GUI data store used for the wireless setup values.
            IPersistentDataStore2 persistentDataStore = AlmetoFramework.Instance.GetPersistentDataStore();
            object data;

            // If the store is unavailable, "" is returned, and LaunchFaxApp then treats the fax
            // executable as not found.
            if(null != persistentDataStore)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Set: data = persistentDataStore.Get(PDSRootKey.Provider, DEFAULT_KEY + "FaxExeName")</description>
			    /// </item>
			    /// <item>
			    /// <description>If (null != data && data is string)</description>
			    /// </item>
			    /// </list>
                data = persistentDataStore.Get(PDSRootKey.Provider, DEFAULT_KEY + "FaxExeName");
                // The key is DEFAULT_KEY + "FaxExeName", which gives
                // "/Almeto/Defaults/FaxExeName". A value that is not a string is ignored and the
                // result stays "".
                if (null != data && data is string)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: retVal = data as string</description>
				    /// </item>
				    /// </list>
                    retVal = data as string;
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>if (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetFaxNameFromPDS", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE);
                // The resolved name is logged at VERBOSE level before exit.
                GuiLogger.Log("SettingsLogic.GetFaxNameFromPDS", GuiLogger.Level.EXIT);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Return: retVal</description>
		    /// </item>
		    /// </list>
            return retVal;
        }

        /// <summary>
        /// Gets WSU name from persistent data store
        /// </summary>
        /// <returns>WSU name string.</returns>
        private string GetWSUNameFromPDS()
        { 
            /// <list type="bullet">
		    /// <item>
		    /// <description>If (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetWSUNameFromPDS", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.GetWSUNameFromPDS", GuiLogger.Level.DEBUG);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: string retVal</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: IGuiDataStore guiStoredData</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: object value</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = string.Empty</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: guiStoredData = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore</description>
		    /// </item>
		    /// <item>
		    /// <description>If (null != guiStoredData)</description>
		    /// </item>
		    /// </list>
            string retVal = string.Empty;
            // The wireless setup values live in the GUI data store under the TORRITIX_WSU root and are
            // requested as type "String".
            IGuiDataStore guiStoredData = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore;
            object value;

            // A missing service leaves the result as string.Empty. OnShown relies on that value to
            // hide the wireless setup button.
            if (null != guiStoredData)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Set: value = guiStoredData.GetRootData("TORRITIX_WSU", "ExeName", "String")</description>
			    /// </item>
			    /// <item>
			    /// <description>If (null != value)</description>
			    /// </item>
			    /// </list>
                value = guiStoredData.GetRootData("TORRITIX_WSU", "ExeName", "String");
                // A null value also yields string.Empty. A non-null value is cast directly to
                // string.
                if (null != value)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: retVal = (string)value</description>
				    /// </item>
				    /// </list>
                    retVal = (string)value;
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>if (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetWSUNameFromPDS", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE);
                // The resolved executable name is logged at VERBOSE level.
                GuiLogger.Log("SettingsLogic.GetWSUNameFromPDS", GuiLogger.Level.EXIT);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Return: retVal</description>
		    /// </item>
		    /// </list>
            return retVal;
        }

        /// <summary>
        /// Gets WSU command from persistent data store
        /// </summary>
        /// <returns>WSU command string</returns>
        private string GetWSUCommandFromPDS()
        {
            /// <list type="bullet">
		    /// <item>
		    /// <description>IF(GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetWSUCommandFromPDS", GuiLogger.Level.DEBUG)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log("SettingsLogic.GetWSUCommandFromPDS", GuiLogger.Level.DEBUG);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Declare: string retVal</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: IGuiDataStore guiStoredData</description>
		    /// </item>
		    /// <item>
		    /// <description>Declare: object value</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: retVal = string.Empty</description>
		    /// </item>
		    /// <item>
		    /// <description>Set: guiStoredData = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore</description>
		    /// </item>
		    /// <item>
		    /// <description>IF(null != guiStoredData)</description>
		    /// </item>
		    /// </list>
            string retVal = string.Empty;
            // This reads from the same GUI data store and TORRITIX_WSU root as GetWSUNameFromPDS, but
            // uses the IniName key.
            IGuiDataStore guiStoredData = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore;
            object value;

            // Without the service, the command line is empty and no title is added.
            if (null != guiStoredData)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Set: value = guiStoredData.GetRootData("TORRITIX_WSU", "IniName", "String")</description>
			    /// </item>
			    /// <item>
			    /// <description>If (null != value)</description>
			    /// </item>
			    /// </list>
                value = guiStoredData.GetRootData("TORRITIX_WSU", "IniName", "String");
                // The /ini= switch is added only when an IniName value exists.
                if (null != value)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: retVal = "/ini="</description>
				    /// </item>
				    /// <item>
				    /// <description>Set: retVal += (string)value</description>
				    /// </item>
				    /// </list>
                    retVal = "/ini=";
                    // This assignment starts the string, so the /ini= part always comes first on
                    // the command line.
                    retVal += (string)value;
                }

                /// <list type="bullet">
			    /// <item>
			    /// <description>Set: string title = GenericUtil.LoadString("SettingsPanelTable.TORRITIX_WIRELESS_SETUP_UTILITY")</description>
			    /// </item>
			    /// <item>
			    /// <description>Set: string quotedTitle = "\"" + title + "\""</description>
			    /// </item>
			    /// <item>
			    /// <description>Set: value = quotedTitle</description>
			    /// </item>
			    /// <item>
			    /// <description>If (null != value)</description>
			    /// </item>
			    /// </list>
                string title = GenericUtil.LoadString("SettingsPanelTable.TORRITIX_WIRELESS_SETUP_UTILITY");
                // The title is wrapped in double quotes so a title containing spaces is passed as
                // a single argument.
                string quotedTitle = "\"" + title + "\"";
                value = quotedTitle;
                // value has just been assigned a concatenated string, so it is never null here and
                // the /title= switch is always appended.
                if (null != value)
                {
                    /// <list type="bullet">
				    /// <item>
				    /// <description>Set: retVal += " "</description>
				    /// </item>
				    /// <item>
				    /// <description>Set: retVal += "/title="</description>
                    /// </item>
                    /// <item>
				    /// <description>Set: retVal += (string)value</description>
				    /// </item>
				    /// </list>
                    retVal += " ";
                    // A space separates the title switch from any /ini= part; with no IniName, the
                    // space becomes a leading character.
                    retVal += "/title=";
                    retVal += (string)value;
                }
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>if (GuiLogger.IsLoggingOn)</description>
		    /// </item>
		    /// </list>
            if (GuiLogger.IsLoggingOn)
            {
                /// <list type="bullet">
			    /// <item>
			    /// <description>Call: GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE)</description>
			    /// </item>
			    /// <item>
			    /// <description>Call: GuiLogger.Log("SettingsLogic.GetWSUCommandFromPDS", GuiLogger.Level.EXIT)</description>
			    /// </item>
			    /// </list>
                GuiLogger.Log(retVal, GuiLogger.Level.VERBOSE);
                // The full command line is logged at VERBOSE level.
                GuiLogger.Log("SettingsLogic.GetWSUCommandFromPDS", GuiLogger.Level.EXIT);
            }

            /// <list type="bullet">
		    /// <item>
		    /// <description>Return: retVal</description>
		    /// </item>
		    /// </list>
            return retVal;
        }       
    }
}
