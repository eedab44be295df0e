/*
 * Runs a yes/no dialog that confirms removal of an application. RegisterEvents stores the form,
 * hooks its close button and the Yes and No buttons, and looks up the prompt label; a missing part
 * makes it return false. When the dialog is shown, the selected application name is read from
 * runtime session data and added in quotes to the label text. Yes and No set the matching
 * DialogResult on the container before closing. The close button closes without setting a result.
 */
using System;
using System.Windows.Forms;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
    /// <summary>
    /// Container logic for "PromptRemoveApp" dialog
    /// </summary>
    public class PromptRemoveAppLogic : PritaViaLogicBase
    {
        #region constants
        private const string PROMPT_REMOVE_APP = "PromptRemoveApp";
        private const string REMOVE_APP_LABEL = "PromptRemoveAppLbl";
        private const string UNIQUE_ID = "UNIQUE_ID";
        private const string YES_BUTTON = "YesBtn";
        private const string NO_BUTTON = "NoBtn";
        /// <summary>
        /// Unlike the Yes and No buttons, this one is fetched as a property of the container, not
        /// through the Controls collection.
        /// </summary>
        private const string CLOSE_BUTTON = "CloseButton";
        private const string SELECTED_APP_NAME = "SelectedAppName";
        #endregion

        #region members
        /// <summary>
        /// Set in RegisterEvents. It is null if the container is not an IGuiForm, and then Close
        /// does nothing.
        /// </summary>
        private IGuiForm thisForm = null;
        private IGuiControl labelRemovePrompt = null;

        /// <summary>
        /// Starts empty so that OnShown leaves the label unchanged when no name was read. A failed
        /// read on a later show keeps the earlier name.
        /// </summary>
        private string selectedAppName = string.Empty;
        #endregion
        #region methods
        #region construction
        /// <summary>
        /// 'ctor
        /// </summary>
        public PromptRemoveAppLogic()
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Retireves the container control name
        /// </summary>
        protected override string ContainerName
        {
            get
            {
                return PROMPT_REMOVE_APP;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Register events
        /// </summary>
        /// <param name="containerControl">Container Control</param>
        /// <returns>true if all events are registered successfully</returns>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("PromptRemoveAppLogic.RegisterEvents", GuiLogger.Level.Trace);
                GuiLogger.Log("containerControl: {0} ", GuiLogger.Level.Verbose, containerControl as object);
            }

            // The base result seeds the status, so a base failure alone is enough to make the
            // method return false.
            bool registerEventsStatus = base.RegisterEvents(containerControl);

            thisForm = containerControl as IGuiForm;

            // A missing close button marks the status false, but registration of the other
            // controls still goes on.
            IGuiControl closeButton = containerControl.GetProperty(CLOSE_BUTTON) as IGuiControl;
            if (closeButton != null)
            {
                registerEventsStatus = registerEventsStatus & closeButton.AddEventHandler("Click", new EventHandler(OnXButtonClick));
            }
            else
            {
                registerEventsStatus = false;
            }

            labelRemovePrompt = Controls[REMOVE_APP_LABEL];
            // The label is required for success. Without it, OnShown skips the prompt update.
            registerEventsStatus = registerEventsStatus & (labelRemovePrompt != null);

            // The non-short-circuit & hooks both buttons even if an earlier step has failed.
            registerEventsStatus = registerEventsStatus & CtrlUtil.RegisterControlEvent(PromptRemoveAppLogic.YES_BUTTON, "Click", new EventHandler(OnYesButtonClick));
            registerEventsStatus = registerEventsStatus & CtrlUtil.RegisterControlEvent(PromptRemoveAppLogic.NO_BUTTON, "Click", new EventHandler(OnNoButtonClick));

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log(registerEventsStatus, GuiLogger.Level.Info);

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.RegisterEvents", GuiLogger.Level.Exit);

            return registerEventsStatus;
        }

        /// <summary>
        /// When Prompt Remove form gets OnShown
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.OnShown", GuiLogger.Level.Trace);

            // The base runs first, then the name is read, so the label reflects session data at
            // the moment the dialog is shown.
            base.OnShown();
            ReadSessionData();
            // Both a non-empty name and a found label are needed. An empty or missing label text
            // is also left as it is.
            if (selectedAppName.Length > 0 && labelRemovePrompt != null)
            {
                string originalPromptString = labelRemovePrompt.GetProperty("Text") as string;
                if (originalPromptString != null && originalPromptString.Length > 0)
                {
                    // For example, the text "Remove application" with the name "MyApp" becomes
                    // "Remove application 'MyApp'?".
                    string newPromptString = originalPromptString + " '" + selectedAppName + "'?";
                    labelRemovePrompt.SetProperty("Text", newPromptString);
                }
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.OnShown", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// when "YES" button is clicked
        /// </summary>
        /// <param name="sender">object that sends "YES" button click event</param>
        /// <param name="e">EventArgs</param>
        private void OnYesButtonClick(object sender, EventArgs e)
        {
            // DialogResult.Yes is set on the container before the form is closed, so the caller
            // sees Yes once the dialog ends.
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("PromptRemoveAppLogic.OnYesButtonClick", GuiLogger.Level.Trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Verbose, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Verbose, e);
            }

            // Inform the logic to return yes.
            ContainerControl.SetProperty("DialogResult", DialogResult.Yes);

            // Close the form.
            Close();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.OnYesButtonClick", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// when "NO" button is clicked
        /// </summary>
        /// <param name="sender">object that sends "NO" button click event</param>
        /// <param name="e">EventArgs</param>
        private void OnNoButtonClick(object sender, EventArgs e)
        {
            // DialogResult.No is set on the container before the form is closed, so the caller
            // sees No once the dialog ends.
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("PromptRemoveAppLogic.OnNoButtonClick", GuiLogger.Level.Trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Verbose, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Verbose, e);
            }

            // Inform the logic to return no
            ContainerControl.SetProperty("DialogResult", DialogResult.No);

            // Close the form.
            Close();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.OnNoButtonClick", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// when "X" button is clicked
        /// </summary>
        /// <param name="sender">object that sends "X" button click event</param>
        /// <param name="e">EventArgs</param>
        private void OnXButtonClick(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("PromptRemoveAppLogic.OnXButtonClick", GuiLogger.Level.Trace);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.Verbose, sender);
                GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Verbose, e);
            }

            // No DialogResult is set here, so the result is whatever the form already holds.
            Close();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.OnXButtonClick", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Close this form
        /// </summary>
        private void Close()
        {
            // Close depends on thisForm, which is stored in RegisterEvents. Before registration,
            // or with a container that is not a form, this method does nothing.
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.Close", GuiLogger.Level.Trace);

            // Close the form.
            if (thisForm != null)
                thisForm.Close();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.Close", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Read Selected App Name from session data
        /// </summary>
        private void ReadSessionData()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.ReadSessionData", GuiLogger.Level.Trace);

            // With no session data, selectedAppName keeps its current value.
            if (SessionData != null)
            {
                string strSelectedAppName;
                bool get = SessionData.Get(SELECTED_APP_NAME, out strSelectedAppName, SessionDataType.Runtime);
                // The field is overwritten only when Get reports success, so a failed read leaves
                // the previous name in place.
                if (get == true) selectedAppName = strSelectedAppName;
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("PromptRemoveAppLogic.ReadSessionData", GuiLogger.Level.Exit);
        }


        #endregion
        #endregion
    }
}
