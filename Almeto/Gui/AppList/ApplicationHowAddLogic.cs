/*
 * Handles the wizard panel that asks whether an application is added manually or automatically.
 * RegisterEvents keeps the container as the wizard form and wires the OK and Cancel buttons. On
 * OK, the manual choice opens a file dialog through the command factory. A chosen path becomes a
 * new entry in the persistent application list when that list exists, runtime session keys are
 * set, and the stack moves to the manual types panel. The auto choice moves to the third stack
 * panel, and Cancel closes the wizard with DialogResult.Cancel.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
    /// <summary>
    /// Container logic for ApplicationAdd panel
    /// </summary>
    public partial class ApplicationHowAddLogic : PritaViaLogicBase
    {
        #region members
        /// <summary>
        /// Set in RegisterEvents. It stays null if the container is not an IGuiForm, and in that
        /// case CloseForm does nothing.
        /// </summary>
        private IGuiForm wizForm = null;
        #endregion

        #region constructor

        /// <summary>
        /// 'ctor
        /// </summary>
        public ApplicationHowAddLogic()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Override of ContainerControl property to return name of container control
        /// </summary>
        protected override string ContainerName
        {
            get
            {
                // This is also PANELSTACK_PANELS[1], so OnOkBtnClicked uses it as the source panel
                // when it changes panel.
                return PANEL_NAME;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Override of RegisterEvents
        /// </summary>
        /// <param name="containerControl">container control</param>
        /// <returns>true if the container control is registered successfully</returns>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationHowAddLogic.RegisterEvents", GuiLogger.Level.Trace);
                GuiLogger.Log("containerControl: {0} ", GuiLogger.Level.Verbose, containerControl);
            }

            bool registerEventsStatus = true;

            // The non-short-circuit & runs every registration even after a failure. The result is
            // true only if the base and both button hookups succeed.
            registerEventsStatus = registerEventsStatus & base.RegisterEvents(containerControl);

            // AppWizardFormLogic passes the whole wizard form here, so closing wizForm closes the
            // wizard, not just this panel.
            wizForm = containerControl as IGuiForm;

            registerEventsStatus = registerEventsStatus & CtrlUtil.RegisterControlEvent(ApplicationHowAddLogic.OK_BTN,
                                                                                           "Click",
                                                                                           new EventHandler(OnOkBtnClicked));

            registerEventsStatus = registerEventsStatus & CtrlUtil.RegisterControlEvent(ApplicationHowAddLogic.CANCEL_BTN,
                                                                                           "Click",
                                                                                           new EventHandler(OnCancelBtnClicked));

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.RegisterEvents", GuiLogger.Level.Exit);

            return registerEventsStatus;
        }

        /// <summary>
        /// Called when Ok button clicked
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnOkBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationHowAddLogic.OnOkBtnClicked", GuiLogger.Level.Trace);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Verbose, sender);
                GuiLogger.Log("eventArgs: {0} ", GuiLogger.Level.Verbose, e);
            }

            // Both radios are read and each branch is tested on its own. Checked must come back as
            // a boxed bool, because unboxing null or another type throws.
            bool manualAppAddition = (bool)CtrlUtil.GetProperty(ApplicationHowAddLogic.HOW_ADD_MANUAL_RADIO, "Checked");
            bool autoAppAddition = (bool)CtrlUtil.GetProperty(ApplicationHowAddLogic.HOW_ADD_AUTO_RADIO, "Checked");

            if (manualAppAddition)
            {
                OpenApplicationManualExe();
            }
            if (autoAppAddition)
            {
                // Moves from this panel to PANELSTACK_PANELS[2]. Unlike the manual path, no
                // session data is passed along.
                CommonCmdWrapper.ChangePanel(ContainerControl, PANEL_NAME, AppWizardFormLogic.PANELSTACK_PANELS[2]);
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.OnOkBtnClicked", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Open Browse dialog for 3rd party application exe.
        /// </summary>
        private void OpenApplicationManualExe()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.OpenApplicationManualExe", GuiLogger.Level.Trace);

            string filePath = null;

            // If the command factory returns no command, filePath stays null and nothing else
            // happens.
            IGuiCommand file = CmdFactory.CreateCommand("OpenFileDlg");
            if (file != null)
            {
                file.Set("ScriptName", "AppListDlgs.xml");
                file.Set("DlgName", "AppListDlgs.ApplicationManualEXE");

                bool msgRet = false;
                object retObject = null;
                // A path is taken only when Execute succeeds, its output is boolean true and
                // FileNames can be read. Only the first chosen file is used.
                msgRet = file.Execute(ref retObject);
                if (msgRet == true)
                {
                    if (retObject != null && (bool)retObject == true)
                    {
                      string[] fileNames = null;

                      object strVal = null;
                      if (file.Get(ApplicationHowAddLogic.FILE_NAMES, out strVal) == true)
                      {
                         fileNames = (string[])strVal;
                         if (fileNames != null)
                         {
                            filePath = fileNames[0];
                         }
                      }
                    }
                }
            }

            // With a null or empty path nothing is added and the panel does not change.
            if (filePath != null && filePath.Length > 0)
            {
                ArrayList appInfoList = null;
                SessionData.Get("ApplicationInfoList", out appInfoList, SessionDataType.Persistent);
                if (appInfoList != null)
                {
                    // The new entry's INDEX is the count before the add, so it matches its list
                    // position. For example, with 4 entries the new one gets INDEX 4, lands at
                    // position 4, and SelectedIndex points at it.
                    int idx = appInfoList.Count;
                    // The capacity of 7 matches the seven keys set below.
                    Hashtable ht = new Hashtable(7);
                    ht["NAME"] = filePath;
                    // ALIAS keeps only the file name part, so "C:\Tools\app.exe" gives "app.exe".
                    ht["ALIAS"] = Path.GetFileName(filePath);
                    ht["INDEX"] = idx;
                    ht["SUPPORTED_FILE_TYPE_LIST"] = new ArrayList();
                    ht["DEFAULT_AIO_APP"] = false;
                    ht["DEFAULT_TEXT_APP"] = false;
                    ht["DEFAULT_FILE_TYPE_LIST"] = new ArrayList();

                    appInfoList.Add(ht);
                    SessionData.Set("SelectedIndex", idx, SessionDataType.Runtime);
                    // The panel key is what AppWizardFormLogic.OnShown reads to choose which stack
                    // panel to show. The mode key is stored with its manual value.
                    SessionData.Set(AppWizardFormLogic.APPWIZ_SELECTED_PANEL_NAME, AppWizardFormLogic.PANELSTACK_PANELS[0], SessionDataType.Runtime);
                    SessionData.Set("MODIFY_APP_MANUALTYPES_MODE_KEY", "MODIFY_APP_MANUALTYPES_MODE_MANUAL", SessionDataType.Runtime);
                }

                // This panel change runs even when appInfoList is null. SessionData is passed
                // along with it.
                CommonCmdWrapper.ChangePanel(ContainerControl, AppWizardFormLogic.PANELSTACK_PANELS[1], AppWizardFormLogic.PANELSTACK_PANELS[0], SessionData);
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.OpenApplicationManualExe", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Called when Cancel button is pressed
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">EventArgs</param>
        protected void OnCancelBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("ApplicationHowAddLogic.OnCancelBtnClicked", GuiLogger.Level.Trace);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.Verbose, sender);
                GuiLogger.Log("eventArgs: {0} ", GuiLogger.Level.Verbose, e);
            }

            // Closing goes through wizForm, which holds the whole wizard form.
            CloseForm(DialogResult.Cancel);

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.OnCancelBtnClicked", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Close supplied form with supplied dialog result
        /// </summary>
        /// <param name="dlgResult">dialog result</param>
        private void CloseForm(DialogResult dlgResult)
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.CloseForm", GuiLogger.Level.Trace);

            // DialogResult is set before Close, so the result is already in place when the form
            // closes. With no form stored, nothing happens.
            if (wizForm != null)
            {
                wizForm.SetProperty("DialogResult", dlgResult);
                wizForm.Close();
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("ApplicationHowAddLogic.CloseForm", GuiLogger.Level.Exit);
        }
        #endregion private methods
    }
}
