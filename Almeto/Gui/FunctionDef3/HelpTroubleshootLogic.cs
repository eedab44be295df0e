/*
 * Runs a help and troubleshooting popup dialog. RegisterEvents wires Click handlers for named
 * controls and hides the order-supplies panel. OnShown then reads session data to reveal that
 * panel, set the caption and store a help topic, and posts a service-tag request whose response
 * handler appends the tag to a label. The button handlers open help files, post app-launch
 * messages, show an About popup, or set the dialog result. RegisterEvents must run before OnShown,
 * because a later RegisterEvents would hide the panel that OnShown may have revealed.
 */
using System;
using System.Windows.Forms;

using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.FunctionDef3
{
    /// <summary>
	/// Dialog Logic component used for the HelpTroubleshoot screen.
	/// </summary>
	public class HelpTroubleshootLogic : PritaViaLogicBase
	{		
		/// <summary>
		/// Container name reported through the ContainerName override, tying this logic to the
		/// dialog of that name.
		/// </summary>
		private const string HELPTROUBLESHOOT_DIALOG = "PopupHelpTroubleshoot";
        private const string HAL_ID = "Hal_ID";
        private const string DEVICE_NAME = "Device_Name";
        /// <summary>
        /// DataStore keys and launch target used by the troubleshoot and maintenance handlers when
        /// they post an app-launch message.
        /// </summary>
        private const string TOPIC_ID = "topic_id";
        private const string TO_HAL = "to_hal";
        /// <summary>
        /// Request and response message IDs for the service-tag exchange. The request is posted to
        /// SERVICE_COMX_INTERFACE, and the response is received by subscribing to
        /// MSG_COMX_SERVICE_TAG_RSP on the messenger.
        /// </summary>
        private const string MSG_COMX_SERVICE_TAG_REQ  = "MSG_COMX_SERVICE_TAG_REQ";
        private const string SERVICE_COMX_INTERFACE = "SERVICE_COMX_INTERFACE";
        private const string MSG_COMX_SERVICE_TAG_RSP= "MSG_COMX_SERVICE_TAG_RSP";

        private const string HELP_LNK           = @"HelpScreenLink";
        /// <summary>
        /// Control names in the dialog layout that are handed to CtrlUtil. The result of
        /// registering each one is ANDed into the return value of RegisterEvents.
        /// </summary>
        private const string USERGUIDES_BTN     = @"UserGuideBtn";
        private const string CURRENT_SCREEN_HELP_BTN    = @"CurrentScreenHelp";
        private const string TROUBLESHOOT_BTN   = @"TroubleshootBtn";
        private const string LAUNCHMAINTAINANCE_BTN   = @"LaunchMaintainanceBtn";
        private const string ORDERSUPPLIES_BTN  = @"OrderSuppliesBtn";
        /// <summary>
        /// Panel holding the order-supplies button. It starts hidden in RegisterEvents and is shown
        /// in OnShown only when the session holds DIMS_STATUS as true.
        /// </summary>
        private const string ORDERSUPPLIES_BTN_PANEL = @"OrderSuppliesPanel";
        private const string CONTACT_BTN        = @"ContactDetailBtn";
        /// <summary>
        /// Must equal the Name property of the environment control. OnCustomerSupportLinkClick
        /// compares the sender's name with this value to choose which URL to open.
        /// </summary>
        private const string ENVIRONMENT_BTN    = @"TorritixEnvironmentBtn";
        private const string ABOUT_LNK          = @"AboutLink";
        private const string HELPCLOSE_BTN      = @"HelpScreenCloseButton";
        /// <summary>
        /// Property set on the container by OnCloseBtnClick to close the dialog with an OK result.
        /// </summary>
        private const string DIALOG_RESULT      = @"DialogResult";

        /// <summary>
        /// Starts empty. OnShown replaces it only when the session holds a non-empty HelpTopicID,
        /// and OnCurrentScreenHelpBtnClick reads it through HelpTopicId.
        /// </summary>
        private string helpTopicId  = string.Empty;
        private string HELP_TOPIC_ID;

        /// <summary>
        /// Set from GetSelectedDeviceName in OnShown and again in QueryForPrinterServiceTag, just
        /// before it is sent as device_name.
        /// </summary>
        private string      deviceName              = "";
        /// <summary>
        /// Sent as unique_id in the service-tag request.
        /// </summary>
        private string      UniqueId                = "PopupHelpTroubleShootLayout";
		//--------------------------------------------------
		// Properties
		//--------------------------------------------------
		#region Properties

        protected override string ContainerName
        {
            get { return HELPTROUBLESHOOT_DIALOG; }
        }

        /// <summary>
        /// Public so callers can preset the topic. A non-empty session HelpTopicID read in OnShown
        /// overrides any preset value; an empty or missing one keeps it.
        /// </summary>
        public string HelpTopicId
        {
            get { return helpTopicId; }
            set { helpTopicId = value; }
        }
        #endregion Properties

		#region Public methods
        
        /// <summary>
        /// RegisterEvents
        /// </summary>
        /// 
        /// <param name="containerControl">
        /// IGuiContainerControl
        /// </param>
        /// 
        /// <returns>
        /// true if the contained events could be built
        /// </returns>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            // Each method logs entry and exit only when logging is on, so the log calls cost
            // nothing otherwise.
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.RegisterEvents", GuiLogger.Level.Enter);
                GuiLogger.Log("containerControl: {0}", GuiLogger.Level.Low, containerControl);
            }
            // Stays false for a null container, so nothing is registered and false is returned.
            bool    result  = false;
            if (null != containerControl)
            {
                // The base registration runs first. Because &= is not short-circuiting, every
                // later registration is still attempted after one fails, but any single failure
                // makes the whole result false.
                result      = base.RegisterEvents(containerControl);

                result     &= CtrlUtil.RegisterControlEvent(USERGUIDES_BTN, "Click",
                                                            OnUserGuidesBtnClick);
                result     &= CtrlUtil.RegisterControlEvent(CURRENT_SCREEN_HELP_BTN, "Click",
                                                            OnCurrentScreenHelpBtnClick);
                result     &= CtrlUtil.RegisterControlEvent(TROUBLESHOOT_BTN, "Click",
                                                            OnTroubleshootClick);
                result     &= CtrlUtil.RegisterControlEvent(LAUNCHMAINTAINANCE_BTN, "Click",
                                                           OnLaunchMaintainanceClick);
                result     &= CtrlUtil.RegisterControlEvent(ORDERSUPPLIES_BTN, "Click",
                                                            OnOrderInkSuppliesLinkClick);
                result     &= CtrlUtil.RegisterControlEvent(CONTACT_BTN, "Click",
                                                            OnCustomerSupportLinkClick);
                result     &= CtrlUtil.RegisterControlEvent(ENVIRONMENT_BTN, "Click",
                                                            OnEnvironmentLinkClick);
                result     &= CtrlUtil.RegisterControlEvent(ABOUT_LNK, "Click",
                                                            OnAboutLnkClick);
                result     &= CtrlUtil.RegisterControlEvent(HELPCLOSE_BTN, "Click",
                                                            OnCloseBtnClick);
                // Hidden unconditionally here, and its visibility does not affect the returned
                // result.
                CtrlUtil.HideControl(ORDERSUPPLIES_BTN_PANEL);
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log(result, GuiLogger.Level.High);
                GuiLogger.Log("HelpTroubleshootLogic.RegisterEvents", GuiLogger.Level.Exit);
            }
			return result;
        }
        #endregion Public methods

        #region Protected methods
        /// <summary>
        /// OnShown
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnShown", GuiLogger.Level.Enter);
            }
            // The base class handles showing first; only then does this method fill in device and
            // session data.
            base.OnShown();
            
            deviceName = GetSelectedDeviceName();
            // Runs on every show, adding the response handler and posting a fresh request each
            // time.
            QueryForPrinterServiceTag();

            // dimsStatus defaults to false. The panel is shown only when Get succeeds and the
            // stored value is true; a missing key leaves it hidden.
            bool    dimsStatus  = false;
            if (SessionData.Get("DIMS_STATUS",
                                ref dimsStatus) && dimsStatus)
            {

                CtrlUtil.ShowControl(ORDERSUPPLIES_BTN_PANEL);
            }

            string  sData   = string.Empty;
            // The caption changes only when the session holds non-empty title text; otherwise the
            // container keeps its existing text.
            if (SessionData.Get("Title_Bar_Text", ref sData) && !string.IsNullOrEmpty(sData))
            {
                ContainerControl.SetProperty("Text", sData);
            }
            
            string  helpTopic  = string.Empty;
            // The return value of Get is ignored; a missing key leaves helpTopic empty, and the
            // check below then keeps the current HelpTopicId.
            SessionData.Get("HelpTopicID", ref helpTopic);
            if (string.IsNullOrEmpty(helpTopic) == false)
            {

                this.HelpTopicId = helpTopic;
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnShown", GuiLogger.Level.Exit);
            }
        }

        void QueryForPrinterServiceTag()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.QueryForPrinterServiceTag", GuiLogger.Level.Enter);
            }

            // The handler is subscribed before the request is posted, so a response delivered
            // while Execute runs is not missed. If the messenger service is absent, the request is
            // still posted but nothing receives the reply.
            IGuiMessenger   messenger   = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (null != messenger)
            {
                messenger.AddEventHandler(MSG_COMX_SERVICE_TAG_RSP, OnPrinterServiceTagArrieved);
            }

            object returnCode   = null;
            deviceName          = GetSelectedDeviceName();

            // If CreateCommand returns null, no request is sent, yet the handler added above stays
            // subscribed. The value Execute writes to returnCode is not inspected.
            IGuiCommand cmd = CmdFactory.CreateCommand("PostMessage");
            if (null != cmd)
            {
                cmd.Set("MessageID", MSG_COMX_SERVICE_TAG_REQ);
                cmd.Set("ServiceID", SERVICE_COMX_INTERFACE);
                cmd.Set("unique_id", UniqueId);
                cmd.Set("device_name", deviceName);
                cmd.Execute(ref returnCode);                            
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.QueryForPrinterServiceTag", GuiLogger.Level.Exit);
            }
        }

        /// <summary>
        /// Validates the response, shows the tag, and unsubscribes only when the data is valid. A
        /// response that fails validation leaves the handler in place, so a later response can
        /// still be handled.
        /// </summary>
        void OnPrinterServiceTagArrieved(object sender, GuiMessengerEventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrinterServiceTagArrieved", GuiLogger.Level.Enter);
                GuiLogger.Log("Sender: {0},  Events: {1}", GuiLogger.Level.Low, sender, e);
            }

            if (null != e && (null != e.GenericMessageObj))
            {
                bool    bValidData  = true;

                // Get Printer Service Tag
                string  printerServiceTag       = "";
                // Valid only when return_code is present and exactly ALMETO_SUCCESS, compared
                // case-sensitively with ==.
                string  returnCode              = e.GenericMessageObj.GetObject("return_code")   as string;
                bValidData &= !(null == returnCode);
                bValidData &= (returnCode == "ALMETO_SUCCESS");

                if (bValidData)
                {
                    // unique_id and service_tag must both be present. The unique_id value is not
                    // otherwise used.
                    string  printerSerialNo         = e.GenericMessageObj.GetObject("unique_id")     as string;
                    bValidData &= !(null == printerSerialNo);

                    printerServiceTag     = e.GenericMessageObj.GetObject("service_tag")     as string;
                    bValidData &= !(null == printerServiceTag);
                }
                else
                {
                    if (GuiLogger.IsLoggingOn)
                    {
                        GuiLogger.Log("RSP message had unsuccessful return code. Unable to show printer service tag.", GuiLogger.Level.Error);
                    }
                }

                if (bValidData)
                {
                    // Show Printer Service Tag.
                    string  serviceTagValue = "";
                    // An empty but present tag still counts as valid. The label is then left
                    // untouched, but the handler is still removed below.
                    if (false == string.IsNullOrEmpty(printerServiceTag))
                    {
                        // The label's current text becomes a prefix. For example, text "Service
                        // Tag: " with tag "ABC123" becomes "Service Tag: ABC123".
                        IGuiControl     printerServiceTagLbl          = Controls["PrinttagLbl"];
                        serviceTagValue  = printerServiceTagLbl.GetProperty("Text") as string;
                        
                        printerServiceTag = serviceTagValue + printerServiceTag;
                        printerServiceTagLbl.SetProperty("Text", printerServiceTag);
                    }
                    IGuiMessenger   messenger   = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
                    if (null != messenger)
                    {
                        messenger.RemoveEventHandler(MSG_COMX_SERVICE_TAG_RSP, OnPrinterServiceTagArrieved);
                    }
                }
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrinterServiceTagArrieved", GuiLogger.Level.Exit);
            }
        }


#endregion Protected methods
		#region Private methods
		#region Event handlers		
        void OnUserGuidesBtnClick(object sender, EventArgs e)
        {
            // This key is resolved through LoadString to a topic ID. If it resolves to null or
            // empty, the user guide opens at its default page instead.
            string  helpTag = @"HelpTopicIDTable.117";
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnUserGuidesBtnClick", GuiLogger.Level.Enter);
                GuiLogger.Log(helpTag, GuiLogger.Level.Low);
            }
                // Nothing happens when the file setting is null or empty.
                string  helpFile    = GenericUtil.GetFileNameFromPDS("UsersGuideFileName");
                if (null != helpFile && helpFile != "")
                {
                    string topicId      = GenericUtil.LoadString(helpTag);
                    if ((null != topicId) && (topicId != ""))
                    {
                        GenericUtil.LaunchHelp(ContainerControl, helpFile, HelpNavigator.TopicId, topicId);
                    }
                    else
                    {
                        GenericUtil.LaunchHelp(ContainerControl, helpFile);
                    }
                }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnUserGuidesBtnClick", GuiLogger.Level.Exit);
            }
        }

        void OnCurrentScreenHelpBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCurrentScreenHelpBtnClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }
            // Same flow as the user-guide button, but it uses HelpFileName and the topic held in
            // HelpTopicId rather than a string-table entry.
            string  helpFile    = GenericUtil.GetFileNameFromPDS("HelpFileName");
            if (null != helpFile && helpFile != "")
            {
                string  topicId     = HelpTopicId;
                if ((string.IsNullOrEmpty(topicId) == false) && (topicId != ""))
                {
                    GenericUtil.LaunchHelp(ContainerControl, helpFile, HelpNavigator.TopicId, topicId);
                }
                else
                {
                    GenericUtil.LaunchHelp(ContainerControl, helpFile);
                }
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCurrentScreenHelpBtnClick", GuiLogger.Level.Exit);
            }
        }
        void OnTroubleshootClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            // Without a selected device no message is posted, and the click does nothing apart
            // from logging.
            string  selectedDeviceId    = DeviceInfoUtil.SelectedDevice;
            if (string.IsNullOrEmpty(selectedDeviceId) == false)
            {
                // Carries the device ID and the fixed topic Maintenance to the to_hal target.
                DataStore   data = new DataStore();
                if (null != data)
                {
                    data.Set(DEVICE_NAME, selectedDeviceId);
                    data.Set(TOPIC_ID, "Maintenance");
                }

                // When the container has a full name, it is passed to the three-argument overload;
                // otherwise the shorter overload is used. The returned retVal is not checked.
                string  screenPanelFullName = ContainerControl.GetFullName();
                bool    retVal              = false;
                if (string.IsNullOrEmpty(screenPanelFullName))
                {
                    retVal  = AppLaunchUtil.PostAppLaunchMsg(TO_HAL, data);
                }
                else
                {
                    retVal  = AppLaunchUtil.PostAppLaunchMsg(TO_HAL, screenPanelFullName, data);
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
            GuiLogger.Log("HelpTroubleshootLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.Exit);
            }
        }

        /// <summary>
        /// Posts the same to_hal message with topic Maintenance as OnTroubleshootClick, so both
        /// buttons request the same launch.
        /// </summary>
        void OnLaunchMaintainanceClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            string  selectedDeviceId    = DeviceInfoUtil.SelectedDevice;
            if (string.IsNullOrEmpty(selectedDeviceId) == false)
            {
                DataStore   data = new DataStore();
                if (null != data)
                {
                    data.Set(DEVICE_NAME, selectedDeviceId);
                    data.Set(TOPIC_ID, "Maintenance");
                }

                string  screenPanelFullName = ContainerControl.GetFullName();
                bool    retVal              = false;
                if (string.IsNullOrEmpty(screenPanelFullName))
                {
                    retVal  = AppLaunchUtil.PostAppLaunchMsg(TO_HAL, data);
                }
                else
                {
                    retVal = AppLaunchUtil.PostAppLaunchMsg(TO_HAL, screenPanelFullName, data);
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
            GuiLogger.Log("HelpTroubleshootLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.Exit);
        }
        }

        void OnAboutLnkClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnAboutLnkClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            // Shows the About prompt defined in promptdlgs.xml and passes this dialog's session
            // data to it.
            CommonCmdWrapper.DisplayPopupDialog("promptdlgs.xml",
                                                "PromptDlgs.AboutPromptDlg",
                                                SessionData);
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnAboutLnkClick", GuiLogger.Level.Exit);
            }
        }

        void OnOrderInkSuppliesLinkClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnOrderInkSuppliesLinkClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }
            // This local variable hides the deviceName field, so the field is left unchanged by
            // this handler.
            string deviceName = "";
            deviceName = GetSelectedDeviceName();

            DataStore data = new DataStore();
            if (null != data)
            {
                // Builds a command line from the device name. For example, device "PrinterA" gives
                // "/F=PrinterA /T=700 /L=a".
                data.Set("cmd_line_params", "/F=" + deviceName + " /T=" + "700" + " /L=" + "a");
                AppLaunchUtil.PostAppLaunchMsg("to_torritix_order_cartridge", data);
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnOrderInkSuppliesLinkClick", GuiLogger.Level.Exit);
            }
		}

        /// <summary>
        /// Serves both the contact button and, through OnEnvironmentLinkClick, the environment
        /// button. The sender's Name property chooses between two string-table URLs.
        /// </summary>
        void OnCustomerSupportLinkClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCustomerSupportLinkClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            bool result = false; 

            // Get the value of the URL from the string table.
            string url = string.Empty;
            string  buttonName   = string.Empty;
            // When the sender is not an IGuiControl, url stays string.Empty rather than null, so
            // the check below still lets the post go ahead.
            IGuiControl ctrl     = sender as IGuiControl;
            if (null != ctrl)
            {
                buttonName  = ctrl.GetProperty("Name") as string;
                if (buttonName == ENVIRONMENT_BTN)
                {
                url = GenericUtil.LoadString("MainPanelTable.VISIT_DELLENVIRONMENTWEBSITE_URL");
                }
                else
                {
                    url = GenericUtil.LoadString("MainPanelTable.VISIT_DELLWEBSITE_URL");
                }
            }

            // Posting is skipped only when LoadString returns null. In that case result stays
            // false and the error below is logged.
            if (null != url)
            {
                // Initialize the datastore for the post message.
                DataStore data = new DataStore();
                if (null != data)
                {
                    data.Set("url_param", url);
                }

                string screenPanelFullName = ContainerControl.GetFullName();
                if (string.IsNullOrEmpty(screenPanelFullName))
                {
                    result = AppLaunchUtil.PostAppLaunchMsg("to_browser", data);
                }
                else
                {
                    result = AppLaunchUtil.PostAppLaunchMsg("to_browser", screenPanelFullName, data);
                }
            }

	        // Logs an error whether the post was skipped or PostAppLaunchMsg returned false.
	        if(!result)
	        {
				if (GuiLogger.IsLoggingOn)
				{
					GuiLogger.Log("OnCustomerSupportLinkClick - Post Message Failed.", GuiLogger.Level.Error);
				}
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCustomerSupportLinkClick", GuiLogger.Level.Exit);
            }
        }

		void OnEnvironmentLinkClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnEnvironmentLinkClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            // The sender is passed through unchanged, so the Name check there selects the
            // environment URL.
            OnCustomerSupportLinkClick(sender, e);

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnEnvironmentLinkClick", GuiLogger.Level.Exit);
            }
        }
        /// <summary>
        /// Closes the dialog by setting its DialogResult property to OK through the container's
        /// IGuiControl interface.
        /// </summary>
        void OnCloseBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCloseBtnClick", GuiLogger.Level.Enter);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Low, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Low, e);
            }

            ((IGuiControl)ContainerControl).SetProperty(DIALOG_RESULT, DialogResult.OK);
           
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.OnCloseBtnClick", GuiLogger.Level.Exit);
            }
        }
		#endregion Event handlers

		
		#region Utility methods

        /// <summary>
        /// GetPrinterCodeFromPDS
        /// </summary>
        /// <returns>
        /// </returns>
        private string GetPrinterCodeFromPDS()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("HelpTroubleshootLogic.GetPrinterCodeFromPDS", GuiLogger.Level.Enter);
            }
            // Returns an empty string when the data-store service is missing or the stored value
            // is not a string.
            string  printerCode = "";

            IGuiDataStore   pds = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore;

            if (null != pds)
            {
                // Reads the PRINTERCODE entry under the WWWLINKS root as a String.
                object  temp    = pds.GetRootData("WWWLINKS",
                                                  "PRINTERCODE", "String");

                if ((null != temp) && (temp is string))
                {
                    printerCode = temp as string;
                }
            }
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log(printerCode, GuiLogger.Level.High);
                GuiLogger.Log("HelpTroubleshootLogic.GetPrinterCodeFromPDS", GuiLogger.Level.Exit);

            }

            return printerCode;
        }
    	#endregion Utility methods
		#endregion Private methods
    }
}
