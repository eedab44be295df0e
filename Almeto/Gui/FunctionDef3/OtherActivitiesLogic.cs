/*
 * Runs the Other Activities screen, a panel of nine activity buttons that each send the user to
 * another screen, plus a side label that previews the hovered button's text. RegisterEvents wires
 * Click, MouseHover and MouseLeave for every button and looks up the help menu item, which OnShown
 * attaches to OnHelp and OnHidden detaches. Click handlers write volatile session keys such as
 * Destination and FromOtherActivities, then call ProceedToScreen or ScanToScreen. Three handlers
 * also raise isDestPhotoPackages, which WriteDestinationSessionData reads and clears on a later
 * non-scan transition to PhotoPanel to set ScreenMode, so the flag carries state from a click to
 * the transition it starts.
 */
using System;
using System.Collections.Generic;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;
using System.Windows.Forms;

namespace Almeto.Gui.FunctionDef3
{
    /// <summary>
    /// Screen logic on PritaViaMainScreenLogicBase; the overrides supply breadtrail text, menu
    /// names, container name and help topic for the base class, and hook its session and visibility
    /// callbacks.
    /// </summary>
    public class OtherActivitiesLogic : PritaViaMainScreenLogicBase
    {
        #region Constants

        private const string UNIQUEID = "ALIAS";
        /// <summary>
        /// Resource key for the breadtrail text; BreadTrailString loads it on every read.
        /// </summary>
        private const string OTHERACTIVITY_BREADTRAIL_RES_ID = "OtherActivitiesTable.BREADTRAILSTRING";

        /// <summary>
        /// Control names passed to CtrlUtil.RegisterControlEvent; RegisterEvents gives each of
        /// these nine buttons a click, a hover and a leave handler.
        /// </summary>
        private const string PHOTOPRINTS_BTN = "PhotoPrintsBtn";
        private const string RESIZESCANNEDIMAGE_BTN = "ResizeScannedImageBtn";
        private const string EDITPICTURE_BTN = "EditPictureBtn";
        private const string OCR_BTN = "OCRBtn";
        private const string SCANMULTIPLEPHOTOS_BTN = "ScanMultiplePhotosBtn";
        private const string PRINTBORDERLESS_BTN = "PrintBorderlessBtn";
        private const string PHOTOGREETINGCARDS_BTN = "PhotoGreetingCards";
        private const string MULTIPAGEPOSTER_BTN = "MultiPagePosterBtn";
        private const string MULTISCANPAGETOSINGLE_BTN = "MultiScanToSingleBtn";
        /// <summary>
        /// Label whose text the hover and leave handlers overwrite to describe the activity under
        /// the pointer.
        /// </summary>
        private const string RIGHTACTIVITIESPANEL_LABEL = "RightActivitiesLabel";

        /// <summary>
        /// Qualified screen name; its panel part is the same string that ContainerName returns.
        /// </summary>
        public const string OTHERACTIVITIES_SCREEN = "OtherActivitiesScreen.OtherActivitiesPanel";
        #endregion Constants

        #region Private Constants
        private const string FETCH_APPLIST_FUNC = "FetchApplicationList";
        private const string FETCH_APPLICATION_LIST_COMMAND_NAME = "GetApplicationList";

        #endregion Private Constants

        #region Private Variables
        /// <summary>
        /// Set by the Resize, Edit Picture and Print Borderless handlers; only
        /// WriteDestinationSessionData clears it, and only on a non-scan transition to PhotoPanel,
        /// so until then it stays true.
        /// </summary>
        private bool isDestPhotoPackages = false;
        private string HELP_TOPIC_ID;
        /// <summary>
        /// Help menu item found in RegisterEvents; OnShown and OnHidden skip it when it is null.
        /// </summary>
        private IGuiControl helpCurrentScreenMenu = null;
        /// <summary>
        /// Shared empty array handed out by MenuNames.
        /// </summary>
        private string[] MENU_NAMES = new string[0];
        #endregion Private Variables

        #region Public Methods
        /// <summary>
        /// Returns true only if base registration and all 27 button registrations succeed; with a
        /// null container nothing is registered and false is returned, but the help menu lookup
        /// after the block still runs.
        /// </summary>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.RegisterEvents", GuiLogger.Level.DBG);
                GuiLogger.Log("containerControl: {0}", GuiLogger.Level.INFO, containerControl);
            }

            bool retVal = false;

            if (containerControl != null)
            {
                // Base registration goes first so its result seeds retVal and counts toward the
                // final value.
                retVal = base.RegisterEvents(containerControl);

                // The &= operator on bool does not short-circuit, so every later registration is
                // still attempted after one fails; retVal only records that at least one failed.
                retVal &= CtrlUtil.RegisterControlEvent(PHOTOPRINTS_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnPhotoPrintsBtnClick));

                // All nine buttons share one hover and one leave handler; the hover handler tells
                // buttons apart by the sender.
                retVal &= CtrlUtil.RegisterControlEvent(PHOTOPRINTS_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(PHOTOPRINTS_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(RESIZESCANNEDIMAGE_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnResizeScannedImageBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(RESIZESCANNEDIMAGE_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(RESIZESCANNEDIMAGE_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(EDITPICTURE_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnEditPictureBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(EDITPICTURE_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(EDITPICTURE_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(OCR_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnOCRBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(OCR_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(OCR_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(SCANMULTIPLEPHOTOS_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnScanMultiplePhotosBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(SCANMULTIPLEPHOTOS_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(SCANMULTIPLEPHOTOS_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(PRINTBORDERLESS_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnPrintBorderlessBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(PRINTBORDERLESS_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(PRINTBORDERLESS_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(PHOTOGREETINGCARDS_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnPhotoGreetingCardsBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(PHOTOGREETINGCARDS_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(PHOTOGREETINGCARDS_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(MULTIPAGEPOSTER_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnMultiPagePosterBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(MULTIPAGEPOSTER_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(MULTIPAGEPOSTER_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));

                retVal &= CtrlUtil.RegisterControlEvent(MULTISCANPAGETOSINGLE_BTN, IGuiControlEvent.Click,
                    new EventHandler(OnMultiScanToSingleBtnClick));

                retVal &= CtrlUtil.RegisterControlEvent(MULTISCANPAGETOSINGLE_BTN, IGuiControlEvent.MouseHover,
                    new EventHandler(OnActivitypanelMouseHover));

                retVal &= CtrlUtil.RegisterControlEvent(MULTISCANPAGETOSINGLE_BTN, IGuiControlEvent.MouseLeave,
                    new EventHandler(OnActivitypanelMouseLeave));
            }
            // help topic 
            helpCurrentScreenMenu = Controls["Help_with_Current_Screen"];
            if (GuiLogger.IsLoggingOn)
            {
                // Logs the combined registration result before returning it.
                GuiLogger.Log(retVal, GuiLogger.Level.TMP);
                GuiLogger.Log("OtherActivitiesLogic.RegisterEvents", GuiLogger.Level.END);
            }
            return retVal;
        }

        
        #endregion Public Methods

        #region Event Handlers

        // Handles Mouse Leave event of buttons on this screen
        private void OnActivitypanelMouseLeave(object sender, EventArgs e)
        {
            // On leave the label goes back to the string under the CHOOSEACTIVITY key, loaded
            // again on every leave.
            string Res = GenericUtil.LoadString("OtherActivitiesTable.CHOOSEACTIVITY");
            IGuiControl activityPanelText = base.Controls[RIGHTACTIVITIESPANEL_LABEL];
            activityPanelText.SetProperty(IGuiControlProperty.Text, Res);
        }

        // Handles Mouse hover event of buttons on this screen
        private void OnActivitypanelMouseHover(object sender, EventArgs e)
        {
            // Expects sender to be one of the nine buttons, since RegisterEvents attaches this
            // handler only to them; the button's MouseOverText property is shown as the label
            // text.
            IGuiControl button = sender as IGuiControl;
            string text = button.GetProperty(IGuiControlProperty.MouseOverText).ToString();
            IGuiControl activityPanelText = base.Controls[RIGHTACTIVITIESPANEL_LABEL];
            activityPanelText.SetProperty(IGuiControlProperty.Text, text);
        }

        /// <summary>
        /// Calls the base first, then attaches the help click handler for the time the screen is
        /// visible.
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnShown", GuiLogger.Level.DBG);
            }
            base.OnShown();
            // Register Event for help 
            // help topic 
            if (null != helpCurrentScreenMenu)
            {
                // Paired with the removal in OnHidden, so a help click reaches OnHelp only between
                // show and hide of this screen.
                helpCurrentScreenMenu.AddEventHandler
                           (IGuiControlEvent.Click, new EventHandler(OnHelp));
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnShown", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Mirror of OnShown: base first, then detaches the help click handler added there.
        /// </summary>
        protected override void OnHidden()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnHidden", GuiLogger.Level.DBG);
            }
            base.OnHidden();
            // UnRegister Event for help 
            // help topic 
            if (null != helpCurrentScreenMenu)
            {
                helpCurrentScreenMenu.RemoveEventHandler
                           (IGuiControlEvent.Click, new EventHandler(OnHelp));
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnHidden", GuiLogger.Level.END);
            }
        }
        #endregion

        #region Protected Methods [IPritaViaMainScreen]
        /// <summary>
        /// Bread trail text of this screen
        /// </summary>
        protected override string BreadTrailString
        {
            get
            {
                // Not cached, so each read returns the current resource string.
                return GenericUtil.LoadString(OTHERACTIVITY_BREADTRAIL_RES_ID);
            }
        }

        /// <summary>
        /// The main menu names to be displayed for this screen
        /// </summary>
        protected override string[] MenuNames
        {
            get
            {
                // Always the same empty array instance.
                return MENU_NAMES;
            }
        }

        /// <summary>
        /// Container Panel Name
        /// </summary>
        protected override string ContainerName
        {
            get
            {
                // Matches the panel part of OTHERACTIVITIES_SCREEN.
                return "OtherActivitiesPanel";
            }
        }

        /// <summary>
        /// Help topic id of this screen
        /// </summary>
        protected override string HelpTopicID
        {
            get
            {
                // Help topic ID is itself a resource string, looked up by key on every read.
                return GenericUtil.LoadString("HelpTopicIDTable.2000");
            }
        }

        /// <summary>
        /// This is the method that will be called just after the new login session
        /// is created.
        /// </summary>
        protected override void ReadSessionData()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.ReadSessionData", GuiLogger.Level.DBG);
            }
            // Adds nothing beyond the base behaviour except logging.
            base.ReadSessionData();
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.ReadSessionData", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// This is the method that will be called when a screen transition is requested
        /// by the user.  It stores the destination data in the session.
        /// </summary>
        /// <param name="destinationPanel"></param>
        protected override void WriteDestinationSessionData(string destinationPanel,
            TransitionMode transitionMode)
        {
            // ScreenMode is removed on every transition so a value from an earlier one cannot
            // carry over; it is set again below only for the PhotoPackages case.
            base.WriteDestinationSessionData(destinationPanel, transitionMode);
            SessionData.Remove("ScreenMode", SessionDataType.Volatile);

            string destination = "";
            // In scan mode the target panel maps to a short Destination name, e.g.
            // "CopyPrintPanel" becomes "Copy" and "MSPPPanel" becomes "MSPP". Any other panel logs
            // an error and leaves destination empty.
            if (TransitionMode.Scan == transitionMode)
            {
                switch (destinationPanel)
                {
                    case "ScanEditPanel":
                        destination = "Scan";
                        break;
                    case "CopyPrintPanel":
                        destination = "Copy";
                        break;
                    case "MSPPPanel":
                        destination = "MSPP";
                        break;

                    default:
                        if (GuiLogger.IsLoggingOn)
                        {
                            GuiLogger.Log("WriteDestinationSessionData - Invalid destination panel", GuiLogger.Level.ERR);
                        }
                        break;
                }

                // With an empty destination the Destination key keeps whatever a click handler
                // stored, for example "TextEditor" from the OCR handler.
                if (destination != "")
                {
                    SessionData.Set("Destination", destination, SessionDataType.Volatile);
                }
            }
            else
            {
                // In non-scan mode only a PhotoPanel target with the flag raised sets ScreenMode
                // to PhotoPackages, and the flag is cleared so the next PhotoPanel transition does
                // not reuse it. Destination is not touched here, so "ScanEditPanel" or "Print"
                // written by a click handler stays as this method found it.
                if ("PhotoPanel" == destinationPanel && isDestPhotoPackages)
                {
                    SessionData.Set("ScreenMode", "PhotoPackages", SessionDataType.Volatile);
                    isDestPhotoPackages = false;
                }
            }
            // End log for this method, written on every call.
            GuiLogger.Log("OtherActivitiesLogic.WriteDestinationSessionData", GuiLogger.Level.END);
        }

        /// <summary>
        /// This is the method that is called if the breadtrail was modified while this
        /// screen was active, "under" it.  This may happen if there are more than 
        /// one inter-connecting session files.
        /// </summary>
        protected override void SteppedOverByBreadtrail()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.SteppedOverByBreadtrail", GuiLogger.Level.DBG);
            }
            // Only defers to the base, with logging around it.
            base.SteppedOverByBreadtrail();
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.SteppedOverByBreadtrail", GuiLogger.Level.END);
            }
        }

        #endregion Protected Methods [IPritaViaMainScreen]

        #region Event Handler Methods

        /// <summary>
        /// Event handler for Photo Prints button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPhotoPrintsBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnPhotoPrintsBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            // Every click handler checks SessionData the same way; when it is null the click does
            // nothing but log.
            if (SessionData != null)
            {
                // Goes to PhotoPanel without raising isDestPhotoPackages, so that transition gets
                // no ScreenMode.
                ProceedToScreen("PhotoPanel");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnPhotoPrintsBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Resize Scanned Image button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResizeScannedImageBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Flag and session keys are set before ProceedToScreen, so they are already in
                // place when the transition to PhotoPanel runs; Destination "ScanEditPanel"
                // survives the non-scan branch of WriteDestinationSessionData.
                isDestPhotoPackages = true;
                SessionData.Set("Destination", "ScanEditPanel", SessionDataType.Volatile);
                SessionData.Set("FromOtherActivities", "ActivitiesResizeScannedImage", SessionDataType.Volatile);
                ProceedToScreen("PhotoPanel");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnResizeScannedImageBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Edit Picture button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEditPictureBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnEditPictureBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Same route as Resize Scanned Image: flag, Destination "ScanEditPanel",
                // PhotoPanel. Only the FromOtherActivities tag differs.
                isDestPhotoPackages = true;
                SessionData.Set("FromOtherActivities", "ActivitiesEditPicture", SessionDataType.Volatile);
                SessionData.Set("Destination", "ScanEditPanel", SessionDataType.Volatile);
                ProceedToScreen("PhotoPanel");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnEditPictureBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Scan Multiple Photos button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScanMultiplePhotosBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnScanMultiplePhotosBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Uses ScanToScreen rather than ProceedToScreen and does not raise the flag;
                // Destination is left to WriteDestinationSessionData, which maps "ScanEditPanel"
                // to "Scan" in scan mode.
                SessionData.Set("FromOtherActivities", "ActivitiesScanMultiplePhotos", SessionDataType.Volatile);
                ScanToScreen("ScanEditPanel");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnScanMultiplePhotosBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for OCR button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOCRBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnOCRBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Destination "TextEditor" is set here because WriteDestinationSessionData has no
                // scan-mode case for that panel and would leave the key untouched; AllowOCR is
                // stored as a boolean, not a string.
                SessionData.Set("Destination", "TextEditor", SessionDataType.Volatile);
                SessionData.Set("AllowOCR", true, SessionDataType.Volatile);
                ScanToScreen("TextEditor");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnOCRBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Print Borderless button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPrintBorderlessBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnPrintBorderlessBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Same PhotoPanel route with the flag raised, but with Destination "Print" and its
                // own FromOtherActivities tag.
                isDestPhotoPackages = true;
                SessionData.Set("FromOtherActivities", "PrintBorderless", SessionDataType.Volatile);
                SessionData.Set("Destination", "Print", SessionDataType.Volatile);
                ProceedToScreen("PhotoPanel");
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("WelcomeScreenLogic.OnPrintBorderlessBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Photo Greeting Cards button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPhotoGreetingCardsBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnPhotoGreetingCardsBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Goes straight to PhotocardPanel; no session keys are written and the flag is not
                // raised.
                ProceedToScreen("PhotocardPanel");
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnPhotoGreetingCardsBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Multi Page Poster button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMultiPagePosterBtnClick(Object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnMultiPagePosterBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Goes straight to PosterPanel with no session keys written.
                ProceedToScreen("PosterPanel");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnMultiPagePosterBtnClick", GuiLogger.Level.END);
            }
        }

        /// <summary>
        /// Event handler for Multi Scan To Single button from Other Activities Panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMultiScanToSingleBtnClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnMultiScanToSingleBtnClick", GuiLogger.Level.DBG);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.INFO, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.INFO, e);
            }

            if (SessionData != null)
            {
                // Tags the session, then scans to MSPPPanel, which the scan branch of
                // WriteDestinationSessionData maps to Destination "MSPP".
                SessionData.Set("FromOtherActivities", "ActivitiesMultiScanPage", SessionDataType.Volatile);
                ScanToScreen("MSPPPanel");
            }
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("OtherActivitiesLogic.OnMultiScanToSingleBtnClick", GuiLogger.Level.END);
            }
        }

        #endregion
    }
}
