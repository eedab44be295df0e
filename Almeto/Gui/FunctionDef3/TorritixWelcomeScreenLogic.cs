/*
 * Drives a main welcome screen: it wires click and hover handlers onto named controls, moves to
 * other panels or launches commands when buttons are clicked, and writes shared session data for
 * the destination panel. RegisterEvents must run before OnShown, because it caches the layout
 * controls that OnShown and OnPanelStackSelectedPanelChanged pass to ResizeControls. On its first
 * show the screen sets the window title, corrects the client height for the real caption height
 * and lays out the panels. It also posts one service tag request and one DIMS status request
 * through the messenger; their reply handlers update a label and reveal the order supply button.
 * Ink levels are requested on every show unless the session marks the printer as closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.FunctionDef3
{
	public class TorritixWelcomeScreenLogic : PritaViaMainScreenLogicBase
	{
        public const int SM_CYCAPTION = 4;

        /// <summary>
        /// Stays an empty array, so MenuNames never returns null and the screen reports no menu
        /// names.
        /// </summary>
        private string[] menuNames = new string[0];

        /// <summary>
        /// Control names passed to CtrlUtil for Click registration; each name must match a
        /// control's name in the loaded layout, or registering it fails and clears the combined
        /// success flag.
        /// </summary>
        private const string ACTIVITIES_BTN         = "OtherActivitiesBtn";
        private const string PHOTO_ALBUM_BTN        = "PhotoAlbumBtn";
        private const string TRANSFER_BTN           = "TransferPhotosBtn" ;
        private const string SCAN_BTN               = "ScanBtn";
        private const string FAX_BTN                = "FaxBtn";
        private const string COPY_BTN               = "CopyBtn";
        private const string MULT_SCAN_BTN          = "ScanMultiplePhotosBtn";
        private const string BORDERLESS_PHOTOS_BTN  = "PrintBorderLessPhotosBtn";
        private const string ORDER_SUPPLY_BTN       = "OrderSupplyBtn";
       
        /// <summary>
        /// The label whose Text shows the hovered control's MouseOverText, or DefaultMouseOverText
        /// once the pointer leaves.
        /// </summary>
        private const string MOUSE_OVER_TEXT_LBL    = "Label1";
        private const string HELP_BTN               = "HelpBtn";
        private const string SETTINGS_BTN           = "SettingsBtn";
        private const string PRINTER_TAG_LBL        = "PrinterTagLabel";

        private const string PRINTER_CODE_PARAM = "&prtr=";
        private const string COUNTRY_CODE_PARAM = "&ctry=";

        private const string DEFAULT_KEY = "/Almeto/Defaults/";

        /// <summary>
        /// TEXT is the property set on the form and labels. MouseOverText is both the property name
        /// searched for in SupportedProperties and the property read in OnAnyBtnHover.
        /// </summary>
        private const string TEXT      = "Text";
        private const string MouseOverText = "MouseOverText";

        /// <summary>
        /// Refreshed from GetSelectedDeviceName just before each use (order supply, service tag
        /// request, ink level). OnShown declares a local with the same name, so the title code does
        /// not update this field.
        /// </summary>
        private string deviceName = "";
        /// <summary>
        /// Loaded once in RegisterEvents and written back to the hover label by OnAnyBtnLeave.
        /// </summary>
        private string DefaultMouseOverText = "";
        
        /// <summary>
        /// Message and service identifiers for the service tag request posted in
        /// QuaryForPrinterServiceTag and the reply handled in OnPrinterServiceTagArrieved.
        /// </summary>
        private const string MSG_COMX_SERVICE_TAG_REQ = "MSG_COMX_SERVICE_TAG_REQ";
        private const string SERVICE_COMX_INTERFACE = "SERVICE_COMX_INTERFACE";
        private const string MSG_COMX_SERVICE_TAG_RSP = "MSG_COMX_SERVICE_TAG_RSP";
        /// <summary>
        /// Sent as unique_id with the service tag, DIMS and ink level commands. Only
        /// OnDIMSStatusArrived compares a reply's unique_id with it.
        /// </summary>
        private string UniqueId = "TorritixWelcomeScreen";

        /// <summary>
        /// Session key and value written by WriteDestinationSessionData when a borderless photo
        /// request reaches PhotoPanel.
        /// </summary>
        private const string DEFAULT_PHOTO_SIZE = "DefaultPhotSizeForPrint";
        private const string PHOTO_SIZE_FIT_TO_PAGE = "PhotoSizeFitToPage";        
        /// <summary>
        /// Set by OnPrintBorderlessPhotosClick. WriteDestinationSessionData reads and clears it
        /// only for a PhotoPanel destination outside Reserved0 mode, so it stays set across
        /// transitions to other panels.
        /// </summary>
        private bool isDestPhotoPackages;

        /// <summary>
        /// Request and reply identifiers for the DIMS status query; the reply decides whether the
        /// order supply button is shown.
        /// </summary>
        private const string MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ = "MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ";
        private const string MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP = "MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP";

        /// <summary>
        /// Looked up in RegisterEvents. Its Click handler is added in OnShown and removed in
        /// OnHidden, so the handler is attached only while the screen is shown.
        /// </summary>
        private IGuiControl helpCurrentScreenMenu;
        /// <summary>
        /// The container passed to RegisterEvents. OnShown casts it to both IGuiControl and Form,
        /// so the container must be a Windows Forms Form.
        /// </summary>
        private IGuiContainerControl mainForm = null;


        /// <summary>
        /// Panels on which ResizeControls shows the header; selecting any other panel hides the
        /// header and enlarges the panel stack.
        /// </summary>
        private string[] TorritixScreens = new string[] { "MainPanel", "OtherActivitiesPanel", "MSPPPanel", "SettingsPanel" };
        /// <summary>
        /// Starts empty, so the first SelectedPanelChanged event with a non-empty name always
        /// triggers a resize.
        /// </summary>
        private string previousPanel = string.Empty;
       
        /// <summary>
        /// One-shot flags: OnShown can run many times, but the title and size fix, the service tag
        /// request and the DIMS request each run only once.
        /// </summary>
        private bool portNameShown = false;
        private bool printerServiceTagShown = false;
        private bool dimsStatusRequested = false;

        /// <summary>
        /// Passed as the target of the ink level command; null if the Controls entry is missing or
        /// is not a container control.
        /// </summary>
        private IGuiContainerControl InkLevelControl;

        /// <summary>
        /// Caption height, in pixels, that the layout was designed for; OnShown adds the difference
        /// between the real caption height and this value to the client height.
        /// </summary>
        private const int BASE_TITLE_BAR_HEIGHT = 26;

        /// <summary>
        /// Cached by RegisterVaribleSizeControls. ResizeControls dereferences them without null
        /// checks, so each looked-up name must exist in the layout.
        /// </summary>
        private IGuiControl headerBarPanel;
        private IGuiControl torritixHeaderPicBox;
        private IGuiControl breadTailPanel;
        private IGuiControl mainPanelStack;
        private IGuiControl mainPanel;

        /// <summary>
        /// Set together with isDestPhotoPackages and consumed only inside that flag's branch of
        /// WriteDestinationSessionData.
        /// </summary>
        private bool photoSizeFitToPage = false;
             
        /// <summary>
        /// Mailbox names registered with the messenger in RegisterEvents.
        /// </summary>
        private string[] SERVICES = new string[] { "SERVICE_APP_CTRL_ALERTS" };

        /// <summary>
        /// Cached DPI scale shared by all instances; a value of 0 or below means it has not been
        /// computed yet.
        /// </summary>
        private static float scalingFactor = 0.0f;


        public TorritixWelcomeScreenLogic()
		{
		}

        
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        
		/// <summary>
		/// Wires all handlers and caches controls; returns an aggregate success flag. That flag
		/// starts as the base result and is overwritten by each hover registration, not combined
		/// with it. It is then ANDed with the panel stack, Click and mailbox registrations. Results
		/// of the Settings and Help AddEventHandler calls are not folded in.
		/// </summary>
		public override bool RegisterEvents(IGuiContainerControl containerControl)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.RegisterEvents", GuiLogger.Level.trace);
                GuiLogger.Log("containerControl: {0}", GuiLogger.Level.extrainfo, containerControl);
            }
            
			bool success = false;

			if(containerControl != null)
			{
                success = base.RegisterEvents(containerControl);
                
                mainForm = containerControl;
                    
                // The as cast yields null rather than throwing when the entry is not a container
                // control.
                InkLevelControl = Controls["InkLevelControl"] as IGuiContainerControl;

                IDictionary controls = Controls;

                // Names are collected during enumeration and registered afterwards in a separate
                // loop.
                ArrayList controlNames = new ArrayList();

                IDictionaryEnumerator enumerator = controls.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // The empty catch skips any entry whose cast or property access throws, so one
                    // bad entry does not stop the scan.
                    try
                    {
                        IGuiControl control = (IGuiControl)enumerator.Value;

                        string[] controlProperties = control.SupportedProperties;
                        if (controlProperties != null && controlProperties.Length > 0)
                        {
                            foreach (string controlProperty in controlProperties)
                            {
                                // A case-sensitive match on the property name; the break stops
                                // after the first match, so each control's name is added at most
                                // once.
                                if (controlProperty.Equals(MouseOverText))
                                {
                                    // The name comes from the control's Name property, not from
                                    // the dictionary key, and a null result is still added.
                                    string name = control.GetProperty("Name") as string;
                                    controlNames.Add(name);
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }

                foreach (string name in controlNames)
                {
                    success = CtrlUtil.RegisterControlEvent(name, "MouseHover", OnAnyBtnHover);
                    success = CtrlUtil.RegisterControlEvent(name, "MouseLeave", OnAnyBtnLeave);
                }


                // Text the hover label returns to whenever the pointer leaves a registered
                // control.
                DefaultMouseOverText = GenericUtil.LoadString("TorritixMouseOverTextTable.DEFALT");

                // Settings and Help get their Click and hover handlers directly from the container
                // lookup, and are skipped quietly if absent.
                IGuiControl control1 = containerControl.LookupControl(SETTINGS_BTN);
                if (null != control1)
                {
                    control1.AddEventHandler("Click", new EventHandler(this.OnSettingsClick));
                    control1.AddEventHandler("MouseHover", new EventHandler(this.OnAnyBtnHover));
                    control1.AddEventHandler("MouseLeave", new EventHandler(this.OnAnyBtnLeave));
                }
                control1 = containerControl.LookupControl(HELP_BTN);
                if (null != control1)
                {
                    control1.AddEventHandler("Click", new EventHandler(this.OnHelpClick));
                    control1.AddEventHandler("MouseHover", new EventHandler(this.OnAnyBtnHover));
                    control1.AddEventHandler("MouseLeave", new EventHandler(this.OnAnyBtnLeave));
                }
                control1 = containerControl.LookupControl("MainPanelStack");
                if (null != control1)
                {
                    // Lets OnPanelStackSelectedPanelChanged switch between the header and
                    // full-height layouts when the visible panel changes.
                    success &= control1.AddEventHandler("SelectedPanelChanged", new EventHandler(this.OnPanelStackSelectedPanelChanged));
                }
               
                success &= CtrlUtil.RegisterControlEvent(ACTIVITIES_BTN, "Click", OnActivitiesBtnClick);                
                success &= CtrlUtil.RegisterControlEvent(PHOTO_ALBUM_BTN, "Click", OnMyPhotoAlbumClick);
                success &= CtrlUtil.RegisterControlEvent(TRANSFER_BTN, "Click", OnTransferClick);
                success &= CtrlUtil.RegisterControlEvent(SCAN_BTN, "Click", OnScanBtnClick);
                success &= CtrlUtil.RegisterControlEvent(FAX_BTN, "Click", OnFaxBtnClick);
                success &= CtrlUtil.RegisterControlEvent(COPY_BTN, "Click", OnCopyBtnClick);
                success &= CtrlUtil.RegisterControlEvent(MULT_SCAN_BTN, "Click", OnMultiScanBtnClick);
                success &= CtrlUtil.RegisterControlEvent(BORDERLESS_PHOTOS_BTN, "Click", OnPrintBorderlessPhotosClick);
                success &= CtrlUtil.RegisterControlEvent(ORDER_SUPPLY_BTN, "Click", OnOrderSupplyClick);
                // The order supply button starts hidden; OnDIMSStatusArrived shows it only when
                // the reply reports DIMS as enabled.
                CtrlUtil.HideControl(ORDER_SUPPLY_BTN);

                IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
                if (null != messenger)
                {
                    success  &= messenger.RegisterGUIMailBox(SERVICES);
                }
            }

            // Runs even when containerControl is null, after Controls has been read.
            helpCurrentScreenMenu = Controls["Help_with_Current_Screen"];

            // Must run before OnShown or a panel change, because ResizeControls uses the controls
            // it caches.
            RegisterVaribleSizeControls(containerControl);

            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log(success, GuiLogger.Level.debug);
                GuiLogger.Log("TorritixWelcomeScreenLogic.RegisterEvents", GuiLogger.Level.info);
            }

			return success;
		}


        /// <summary>
        /// Adds screen-specific shared session data after the base writes its own. ScreenMode is
        /// removed first, so a PhotoPackages mode from an earlier transition does not carry over.
        /// Example: FaxPanel in Reserved0 mode sets Destination to "Fax". PhotoPanel in Reserved0
        /// mode logs an error and leaves Destination as it was.
        /// </summary>
        protected override void WriteDestinationSessionData(string destinationPanel, TransitionMode transitionMode)
        {
            GuiLogger.Log("TorritixWelcomeScreenLogic.WriteDestinationSessionData", GuiLogger.Level.trace);
            GuiLogger.Log("destinationPanel: {0}", GuiLogger.Level.extrainfo, destinationPanel);
            GuiLogger.Log("transitionMode: {0}", GuiLogger.Level.extrainfo, transitionMode);            

            base.WriteDestinationSessionData(destinationPanel, transitionMode);
            SessionData.Remove("ScreenMode", SessionDataType.Shared);

            String destinationCheck = "";
            if (TransitionMode.Reserved0 == transitionMode)
            {
                switch (destinationPanel)
                {
                    case "EmailPanel": destinationCheck = "Email"; break;
                    case "ScanEditPanel": destinationCheck = "Scan"; break;
                    case "CopyPrintPanel": destinationCheck = "Copy"; break;
                    case "FaxPanel": destinationCheck = "Fax"; break;
                    default:
                        if (GuiLogger.IsLoggingOn)
                        {
                            GuiLogger.Log("WriteDestinationSessionData - Invalid destination panel", GuiLogger.Level.error);
                        }
                        break;
                }
                // Destination is set only for the four mapped panels and is never removed here, so
                // an earlier value survives an unmapped destination.
                if (destinationCheck != "")
                {
                    SessionData.Set("Destination", destinationCheck, SessionDataType.Shared);
                }
            }
            else
            {
                // Both flags are consumed only on a PhotoPanel transition. Example: a borderless
                // click followed by a transition to some other panel leaves them set, and the next
                // PhotoPanel transition still writes PhotoPackages.
                if (("PhotoPanel" == destinationPanel) && isDestPhotoPackages)
                {
                    SessionData.Set("ScreenMode", "PhotoPackages", SessionDataType.Shared);
                    isDestPhotoPackages = false;

                    if (photoSizeFitToPage)
                    {
                        SessionData.Set(DEFAULT_PHOTO_SIZE, PHOTO_SIZE_FIT_TO_PAGE, SessionDataType.Shared);
                        photoSizeFitToPage = false;
                    }
                }

            }
            GuiLogger.Log("TorritixWelcomeScreenLogic.WriteDestinationSessionData", GuiLogger.Level.info);
        }

        /// <summary>
        /// Runs the base show logic, re-attaches the help menu handler, performs the one-time
        /// title, size and service queries, then requests ink levels on every show.
        /// </summary>
        protected override void OnShown()
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnShown", GuiLogger.Level.trace);
            }

            base.OnShown();

            if (null != helpCurrentScreenMenu)
            {
                helpCurrentScreenMenu.AddEventHandler("Click", new EventHandler(base.OnHelp));

            }
      
            if (!portNameShown)
            {                              
                // Builds the title from the resource, the device name and the port. Example:
                // device "DevA" and port "USB001" give "DevA - USB001". An empty port gives
                // "DevA". An empty device name keeps the resource title even when a port exists.
                string formTitle = GenericUtil.LoadString("TorritixMainPanelTable.TITLE");
                string deviceName = GetSelectedDeviceName();
                string portName = GetSelectedPrinterPortName();

                if (!string.IsNullOrEmpty(deviceName))
                {
                    formTitle = deviceName;
                    if(!string.IsNullOrEmpty(portName))
                    {
                        formTitle += " - ";
                        formTitle += portName;
                    }
                }
               
                // portNameShown is set only here, so if mainForm is null the title block is
                // attempted again on the next show.
                if (null != mainForm)
                {
                    ((IGuiControl)mainForm).SetProperty(TEXT, formTitle);
                    portNameShown = true;

                    // The title is also stored in unshared session data under Title_Bar_Text.
                    SessionData.Set("Title_Bar_Text", formTitle, SessionDataType.Unshared);
                }

                // Corrects the client height for the real caption height. The layout assumes a
                // 26-pixel title bar. If the caption is 23 pixels, the height shrinks by 3. If
                // it reports 30, the height grows by 4.
                Size size = Size.Empty;
                Size formSize =  ((Form)mainForm).ClientSize;
                int titlebarSizeInPixels = SystemInformation.CaptionHeight;

                formSize.Height += (titlebarSizeInPixels - BASE_TITLE_BAR_HEIGHT);

                ((Form)mainForm).ClientSize = formSize;

                
                
                // MainPanel1 is sized to the corrected client area minus scaled margins. Example
                // at 120 DPI (factor 1.25): ScaledValue(14) is 17.5, which rounds to 18, and
                // ScaledValue(9) is 11.25, which rounds to 11.
                size.Width = formSize.Width - ScaledValue(14);
                size.Height = formSize.Height - ScaledValue(9);

                mainPanel.SetProperty("Size", size);

                // Must follow the Size assignment above, because ResizeControls reads mainPanel's
                // Size to place the panel stack. This call does not update previousPanel.
                ResizeControls(true);             
            }
            
            if (!printerServiceTagShown)
            {
                QuaryForPrinterServiceTag();
                
                printerServiceTagShown = true;
            }
            
            if (!dimsStatusRequested)
            {
                QueryDIMSStatus();
               
                dimsStatusRequested = true;
            }
            
            bool printerTurnedOff = false;
            // Ink levels are requested unless the CLOSED flag is both present in the session and
            // true; a missing flag counts as not closed.
            if (!(SessionData.Get("CLOSED", ref printerTurnedOff, SessionDataType.Unshared) && printerTurnedOff))
            {
                //catch ink cannister events and show ink level
                ShowInkLavel();
            }
            
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnShown", GuiLogger.Level.info);
            }
		}


        /// <summary>
        /// Detaches the help menu Click handler that OnShown attached, so repeated show and hide
        /// cycles do not pile up handlers.
        /// </summary>
        protected override void OnHidden()
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnHidden", GuiLogger.Level.trace);
            }

            base.OnHidden();

            if (null != helpCurrentScreenMenu)
            {
                helpCurrentScreenMenu.RemoveEventHandler("Click", new EventHandler(base.OnHelp));

            }
            
            
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnHidden", GuiLogger.Level.info);
            }
        }


		private void OnActivitiesBtnClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnActivitiesLabelClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // Navigation goes through the base class's ProceedToScreen; the destination panel name
            // must exist in the panel stack.
            ProceedToScreen("OtherActivitiesPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnActivitiesLabelClick", GuiLogger.Level.info);
            }
		}
        
        
		private void OnAnyBtnLeave(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnAnyBtnLeave", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }

            
            // DefaultMouseOverText can be null if the resource lookup returned null, in which case
            // the label keeps whatever hover text it last showed.
            if (null != DefaultMouseOverText)
            {
                CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, TEXT, DefaultMouseOverText);
            }            

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnAnyBtnLeave", GuiLogger.Level.info);
            }
		}
        
        
		/// <summary>
		/// Copies the sender's MouseOverText into the hover label. The sender must be an
		/// IGuiControl, or the cast throws. A control without a value for the property blanks the
		/// label, because mouseOverText starts as an empty string and is never null at the check.
		/// </summary>
		private void OnAnyBtnHover(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnAnyBtnHover", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }

            object text = ((IGuiControl)sender).GetProperty(MouseOverText);
            string mouseOverText = string.Empty;
            
            if(null != text)
            {
               mouseOverText = text.ToString();
            }
            
            if (null != mouseOverText)
            {
                CtrlUtil.SetProperty(MOUSE_OVER_TEXT_LBL, TEXT, mouseOverText);
            }            

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnAnyBtnHover", GuiLogger.Level.info);
            }
		}


		private void OnMyPhotoAlbumClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnMyPhotoAlbumClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }

            // Unlike the borderless photo button, this leaves isDestPhotoPackages untouched, so a
            // PhotoPanel transition adds no PhotoPackages mode unless that flag is still pending.
            ProceedToScreen("PhotoPanel");


            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnMyPhotoAlbumClick", GuiLogger.Level.info);
            }
		}


        private void OnTransferClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnTransferClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }

            // Runs a named function through the MCM adapter command. The command result is
            // ignored, and nothing happens if the factory returns null.
            IGuiCommand command = CmdFactory.CreateCommand("MCMFunctionInvokeCmd");
            if (null != command)
            {
                command.Set("Function Name", "TransferBtnClick");
                command.Set("Adapter Name", "MCM");                
                object result = null;
                command.Execute(ref result);
               
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnTransferClick", GuiLogger.Level.info);
            }
		}


        private void OnScanBtnClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnScanBtnClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // Scan, fax and copy go through ScanToScreen, while the other buttons use
            // ProceedToScreen; WriteDestinationSessionData maps these three panels to Destination
            // values in Reserved0 mode.
            ScanToScreen("ScanEditPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnScanBtnClick", GuiLogger.Level.info);
            }
		}


        private void OnFaxBtnClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnFaxBtnClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            ScanToScreen("FaxPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnFaxBtnClick", GuiLogger.Level.info);
            }
		}


        private void OnCopyBtnClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnCopyBtnClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            ScanToScreen("CopyPrintPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnCopyBtnClick", GuiLogger.Level.info);
            }
		}


        private void OnMultiScanBtnClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnMultiScanBtnClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // The ScanMultiplePhotos flag is written to unshared session data before navigation,
            // so the scan screen can read it; it is not cleared here.
            SessionData.Set("ScanMultiplePhotos", true,SessionDataType.Unshared);
            ScanToScreen("ScanEditPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnMultiScanBtnClick", GuiLogger.Level.info);
            }
		}



        private void OnPrintBorderlessPhotosClick(object sender, EventArgs e)
		{
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrintBorderlessPhotosClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // Both flags must be set before ProceedToScreen, because WriteDestinationSessionData
            // reads and clears them for the PhotoPanel destination.
            isDestPhotoPackages = true;
            photoSizeFitToPage = true;
            ProceedToScreen("PhotoPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrintBorderlessPhotosClick", GuiLogger.Level.info);
            }
		}


        private void OnSettingsClick(object sender, EventArgs e)
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnSettingsClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // Settings switches panels through ChangePanelFromInitialScreen rather than
            // ProceedToScreen.
            ChangePanelFromInitialScreen("SettingsPanel");

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnSettingsClick", GuiLogger.Level.info);
            }
        }


        private void OnHelpClick(object sender, EventArgs e)
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnHelpClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }
            
            // Opens the help and troubleshooting popup from its XML layout and passes this
            // screen's SessionData.
            CommonCmdWrapper.DisplayPopupDialog("HelpTroubleshootScreen.xml", "PopupHelpTroubleShootLayout.PopupHelpTroubleshoot", SessionData);

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnHelpClick", GuiLogger.Level.info);
            }
        }

        protected override string BreadTrailString
        {
            get
            {
                return GenericUtil.LoadString("MainPanelTable.BREAD_TRAIL");
            }
        }

        protected override string ContainerName
        {
            get
            {
                return "MainPanel";
            }
        }

        /// <summary>
        /// Returns the shared empty array, not a copy.
        /// </summary>
        protected override string[] MenuNames
        {
            get
            {
                return menuNames;
            }
        }

        protected override string HelpTopicID
        {
            get
            {
                return GenericUtil.LoadString("HelpTopicIDTable.2000");
            }
        }

        /// <summary>
        /// Launches the order cartridge app with the current device name on its command line.
        /// Example: device "DevA" gives "/F=DevA /T=700 /L=a".
        /// </summary>
        private void OnOrderSupplyClick( object sender, System.EventArgs e )
        {
	        if(GuiLogger.IsLoggingOn)
	        {
		        GuiLogger.Log("TorritixWelcomeScreenLogic.OnOrderSupplyClick", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
	        }
            deviceName = GetSelectedDeviceName();
            DataStore DataStore = new DataStore();
            if(null != DataStore)
            { 
                DataStore.Set("cmd_line_params", "/F="+deviceName+" /T=700 /L=a");
                AppLaunchUtil.PostAppLaunchMsg("to_torritix_order_cartridge", DataStore);
            }
	        if(GuiLogger.IsLoggingOn)
	        {
		        GuiLogger.Log("TorritixWelcomeScreenLogic.OnOrderSupplyClick", GuiLogger.Level.info);
	        }

        }

         /// <summary>
        /// Method to perform layout based on Main panel or lower panels having controls
        /// </summary>
        private void OnPanelStackSelectedPanelChanged(object sender, EventArgs e)
        {
           
           if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPanelStackSelectedPanelChanged", GuiLogger.Level.trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.extrainfo, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.extrainfo, e);
            }

            // The name read here decides both whether the header is shown and whether any resize
            // happens at all.
            string selectedPanel = mainPanelStack.GetProperty("SelectedPanelName").ToString();

            bool isTorritixScreen = false;
            // A case-sensitive linear search of TorritixScreens; names not in the list get the
            // layout without the header.
            foreach (string panelName in TorritixScreens)
            {
                if (panelName.Equals(selectedPanel))
                {
                    isTorritixScreen = true;
                    break;
                }
            }

            // Resizes only when the selection differs from the last one handled, so re-selecting
            // the same panel does no layout work.
            if (!previousPanel.Equals(selectedPanel))
            {
                ResizeControls(isTorritixScreen);
                previousPanel = selectedPanel;
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPanelStackSelectedPanelChanged", GuiLogger.Level.info);
            }

        }
         

         /// <summary>
        /// Method to register the controls which are
        /// having positioning and sizing changes
        /// </summary>
        private void RegisterVaribleSizeControls(IGuiContainerControl containerControl)
        {
            // Caches the layout controls by name. The cached mainPanel comes from "MainPanel1",
            // which differs from the ContainerName value "MainPanel".
            headerBarPanel = containerControl.LookupControl("HeaderBarPanel");
            torritixHeaderPicBox = containerControl.LookupControl("TorritixHeader");
            breadTailPanel = containerControl.LookupControl("BreadTailPanel");
            mainPanelStack = containerControl.LookupControl("MainPanelStack");
            mainPanel =containerControl.LookupControl("MainPanel1");
        }

        /// <summary>
        /// Method to perform the positinong and sizing of controls
        /// </summary>
        private void ResizeControls(bool showHeader)
        {
            // Header bar and header picture are shown or hidden together to match the chosen
            // layout.
            headerBarPanel.SetProperty("Visible", showHeader);
            torritixHeaderPicBox.SetProperty("Visible", showHeader);

           
           Point breadTailPanelLocation, mainPanelStackLocation;
           Size mainPanelStackSize;
           Size size = (Size)mainPanel.GetProperty("Size");

           // The stack's top is derived from MainPanel1's height. Example at factor 1 with height
           // 520: heightDifference is 133. With the header, the stack is at y 133 with size
           // 770x382. Without it, the stack is at y 1 with size 770x515, and the breadcrumb panel
           // moves from y 136 to y 5.
           int heightDifference = size.Height - ScaledValue(387);//Scaled up at 100%

            if (showHeader)
            {
                breadTailPanelLocation = new Point(ScaledValue(3), ScaledValue(136));
                mainPanelStackLocation = new Point(ScaledValue(5), heightDifference);
                mainPanelStackSize = new Size(ScaledValue(770), ScaledValue(382));
            }
            else
            {
                breadTailPanelLocation = new Point(ScaledValue(3), ScaledValue(5));
                mainPanelStackLocation = new Point(ScaledValue(5), (heightDifference - ScaledValue(132)));
                mainPanelStackSize = new Size(ScaledValue(770), ScaledValue(515));
            }
            breadTailPanel.SetProperty("Location", breadTailPanelLocation);
            mainPanelStack.SetProperty("Location", mainPanelStackLocation);
            mainPanelStack.SetProperty("Size", mainPanelStackSize);
        }

        /// <summary>
        /// Returns the selected device's port name as reported by DeviceInfoUtil, logging it at
        /// debug level.
        /// </summary>
        private string GetSelectedPrinterPortName()
        {
            bool loggingEnable = GuiLogger.IsLoggingOn;
            if(loggingEnable)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.GetSelectedPrinterPortName", GuiLogger.Level.trace);
            }

            string portName = string.Empty;
            portName = DeviceInfoUtil.SelectedDevicePortName;

            
            if(loggingEnable)
            {
                GuiLogger.Log(portName, GuiLogger.Level.debug);
                GuiLogger.Log("TorritixWelcomeScreenLogic.GetSelectedPrinterPortName", GuiLogger.Level.info);
            }

            return portName;
        }
        

        /// <summary>
        /// This method posts a msg to printerservice 
        /// to get assotiated printer service tag
        /// </summary>
        void QuaryForPrinterServiceTag()
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.QuaryForPrinterServiceTag", GuiLogger.Level.trace);
            }

            IGuiMessenger messenger = CoreFactory.GetService( typeof(IGuiMessenger) ) as IGuiMessenger;
            
            if( messenger != null )
            {               
                messenger.AddEventHandler(MSG_COMX_SERVICE_TAG_RSP, new GUIEventHandler(OnPrinterServiceTagArrieved));
            }
            
           object returnValue = null;

           deviceName = GetSelectedDeviceName();
           
          
            IGuiCommand cmd = CmdFactory.CreateCommand( "PostMessage" );
            if( cmd != null )
            {
                cmd.Set("MessageID", MSG_COMX_SERVICE_TAG_REQ);
                cmd.Set("ServiceID", SERVICE_COMX_INTERFACE);
                cmd.Set("unique_id", UniqueId);
                cmd.Set("device_name", deviceName);
                cmd.Execute(ref returnValue);
            }

            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.QuaryForPrinterServiceTag", GuiLogger.Level.info);
            }
        }
        
        /// <summary>
        /// This method update the lebal according to the 
        /// response msg from printerservice
        /// </summary>
        void OnPrinterServiceTagArrieved(object sender, GuiMessengerEventArgs e)
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrinterServiceTagArrieved", GuiLogger.Level.trace);
                GuiLogger.Log("Sender: {0},  Events: {1}", GuiLogger.Level.extrainfo, sender, e);
            }
            
            // A reply is accepted only with return code "ALMETO_SUCCESS" and a non-null
            // unique_id. Its unique_id is not compared with UniqueId. The tag is appended to the
            // localized label prefix. The handler unsubscribes only after a valid reply; failed
            // replies leave it listening.
            if(null != e && null != e.GenericMessageObj)           
            {
                bool validity = true;
                string printTagLabel = GenericUtil.LoadString("TorritixRightPanelTable.PRINTER_TAG_LBL");
                
                string returnCode = e.GenericMessageObj.GetObject("return_code" ) as string;
                validity &= null != returnCode;
                validity &= returnCode == "ALMETO_SUCCESS";

                if (validity)
                {
                    string unique_id = e.GenericMessageObj.GetObject("unique_id") as string;
                    validity &= null != unique_id;

                    
                    // Concatenating a null tag leaves just the prefix, so the null check that
                    // follows cannot turn validity false.
                    printTagLabel += e.GenericMessageObj.GetObject("service_tag") as string;
                    validity &= null != printTagLabel;

                }
                else
                {
                    if (GuiLogger.IsLoggingOn)
                    {

                        GuiLogger.Log("RSP message had unsuccessful return code. Unable to show printer service tag.", GuiLogger.Level.error);
                    }

                }

                if (validity)
                {
                    CtrlUtil.SetProperty(PRINTER_TAG_LBL, TEXT, printTagLabel);


                    IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;

                    if (messenger != null)
                    {
                        messenger.RemoveEventHandler(MSG_COMX_SERVICE_TAG_RSP, new GUIEventHandler(OnPrinterServiceTagArrieved));
                    }
                }
            }
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnPrinterServiceTagArrieved", GuiLogger.Level.info);
            }
        }

        /// <summary>
        /// This method posts a msg to CommandExecutor 
        /// to get DIMS status
        /// </summary>
        void QueryDIMSStatus()
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.QueryDIMSStatus", GuiLogger.Level.trace);
            }

            IGuiMessenger messenger = CoreFactory.GetService( typeof(IGuiMessenger) ) as IGuiMessenger;
            
            if( messenger != null )
            {               
                messenger.AddEventHandler(MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP, new GUIEventHandler(OnDIMSStatusArrived));
            }
            
            object returnValue = null;

            IGuiCommand cmd = CmdFactory.CreateCommand( "PostMessage" );
            if( cmd != null )
            {
                cmd.Set("MessageID", MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ);
                cmd.Set("ServiceID", SERVICE_COMX_INTERFACE);
                cmd.Set("unique_id", UniqueId);
                cmd.Execute(ref returnValue);
            }

            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.QueryDIMSStatus", GuiLogger.Level.info);
            }
        }

         
         /// <summary>
        /// This method update the lebal according to the 
        /// response msg from CommandExecutor
        /// </summary>
        void OnDIMSStatusArrived(object sender, GuiMessengerEventArgs e)
        {
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnDIMSStatusArrived", GuiLogger.Level.trace);
                GuiLogger.Log("Sender: {0},  Events: {1}", GuiLogger.Level.extrainfo, sender, e);
            }
            
            if(null != e && null != e.GenericMessageObj)           
            {
                bool validity = true;
                
                string returnCode = e.GenericMessageObj.GetObject("return_code" ) as string;
                validity &= null != returnCode;
                validity &= returnCode == "ALMETO_SUCCESS";

                if (validity)
                {
                    string uniqueID = e.GenericMessageObj.GetObject("unique_id") as string;

                    // Replies whose unique_id does not match are ignored without logging, and the
                    // handler stays subscribed for the next reply.
                    if ((null != uniqueID) && (uniqueID.Equals(UniqueId)))
                    {
                        bool statusCode = false;
                        // The unboxing cast requires is_dims_enable to be present as a boxed bool
                        // in the reply.
                        statusCode = (bool)e.GenericMessageObj.GetObject("is_dims_enable");

                        // The status is stored whether it is true or false, but this handler only
                        // ever shows the order supply button and never hides it.
                        SessionData.Set("DIMS_STATUS", statusCode, SessionDataType.Unshared);
						
                        if (statusCode)
                        {
                            CtrlUtil.ShowControl(ORDER_SUPPLY_BTN);
                        }

                        IGuiMessenger messenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
                        
                        if (messenger != null)
                        {
                            messenger.RemoveEventHandler(MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP, new GUIEventHandler(OnDIMSStatusArrived));
                        }
                    }
                }
                else
                {
                    if (GuiLogger.IsLoggingOn)
                    {
                        GuiLogger.Log("RSP message had unsuccessful return code. Unable to get DIMS status.", GuiLogger.Level.error);
                    }

                }                
            }
            if(GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("TorritixWelcomeScreenLogic.OnDIMSStatusArrived", GuiLogger.Level.info);
            }
        }
		/// <summary>
		/// Asks the ink canister command to fill InkLevelControl for the currently selected device;
		/// a failed Execute is only logged, and a null command is skipped silently.
		/// </summary>
		private void ShowInkLavel()
        {
            IGuiCommand command = CmdFactory.CreateCommand("InkCanisterSetInfoCmd");
            object returnResult = null;
            if (command != null)
            {
                command.Set("target", InkLevelControl);
                command.Set("unique_id", UniqueId);

                deviceName = GetSelectedDeviceName();
                command.Set("DeviceName", deviceName);


                bool success = command.Execute(ref returnResult);
                if (!success)
                {
                    if(GuiLogger.IsLoggingOn)
            {
                   GuiLogger.Log("TorritixWelcomeScreenLogic.ShowInkLavel - Failed to show ink lavel", GuiLogger.Level.error);
            } 
                }
            }
        }
		
        /// <summary>
        /// Scale values to the ScalingFactor
        /// </summary>
        /// <param name="iValue">Value to invoke the ScalingFactor on.</param>
        /// <returns>iValue * ScalingFactor</returns>
        private int ScaledValue(int iValue)
        {
            // Convert.ToInt32 rounds to the nearest integer and sends exact halves to the even
            // neighbor. Example at factor 1.25: 387 becomes 483.75, which rounds to 484.
            float retValue = iValue;
            retValue *= ScalingFactor;
            return Convert.ToInt32(retValue);
        }

        /// <summary>
        /// Horizontal screen DPI divided by 96, computed on first use and cached in the static
        /// field for the life of the process. Example: 120 DPI gives 1.25 and 144 DPI gives 1.5.
        /// </summary>
        public static float ScalingFactor
        {
            get
            {
                if (scalingFactor <= 0.0f)
                {
                    float iDpiX;
                    float iDpiY;
                    iDpiX = 96.0f;
                    iDpiY = 96.0f;

                    // Graphics.FromHwnd with IntPtr.Zero measures the screen, so the 96 defaults
                    // are always overwritten unless that call throws.
                    using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        iDpiX = graphics.DpiX;
                        iDpiY = graphics.DpiY;
                    }  // dispose of graphics object

                    scalingFactor = iDpiX/96.0f;
                }
                return scalingFactor;
            }
        }

	}
}
