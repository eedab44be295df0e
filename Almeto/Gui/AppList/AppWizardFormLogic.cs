/*
 * Runs the wizard form whose name is APPLIST_WIZ_FORM and the three panels it holds in a panel
 * stack. The constructor creates one logic object for each panel. RegisterEvents passes the same
 * container control to the base and to each panel logic, so all of them bind to controls of this
 * one form. When the form is shown, OnShown reads a panel name from runtime session data. If that
 * name matches an entry of PANELSTACK_PANELS, ignoring case, it passes session data to that panel,
 * refreshes the panel and selects it in the stack.
 */
using System;

using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
    /// <summary>
    /// Container logic for AppWizardForm
    /// </summary>
    public partial class AppWizardFormLogic : PritaViaLogicBase
    {
        #region Private Members
        /// <summary>
        /// RegisterEvents reads indexes 0 to 2 directly and casts each one to ContainerLogicBase,
        /// so this array must keep three entries of that kind.
        /// </summary>
        private IContainerLogic[] containerWizardPanels = null;
        #endregion        

        #region Constructor
        /// <summary>
        /// 'ctor
        /// </summary>
        public AppWizardFormLogic()
        {
            containerWizardPanels = new IContainerLogic[3];
            containerWizardPanels[0] = new AppManualTypesWizardLogic();
            containerWizardPanels[1] = new ApplicationHowAddLogic();
            containerWizardPanels[2] = new ApplicationAuto();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Override of ContainerName property
        /// </summary>
        protected override string ContainerName
        {
            get
            {
                // This is the same string that FunctionDefinition matches in its switch when it
                // routes a newly created wizard form to this logic.
                return APPLIST_WIZ_FORM;
            }
        }

        /// <summary>
        /// Change panel to "AppWizSelectedPanelName" setting in Session Data
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.OnShown", GuiLogger.Level.Trace);

            base.OnShown();

            // selectedPanel starts empty. GetSelectedPanelFromSessionData overwrites it and
            // returns false when SessionData is null; otherwise it returns what SessionData.Get
            // reports.
            string selectedPanel = string.Empty;
            if (GetSelectedPanelFromSessionData(out selectedPanel))
            {
                foreach (string panel in PANELSTACK_PANELS)
                {
                    // Both sides are lowered, so a stored "applicationhowaddpanel" still selects
                    // "ApplicationHowAddPanel". The stack then receives the spelling taken from
                    // the array, not the stored one.
                    if (panel.ToLowerInvariant() == selectedPanel.ToLowerInvariant())
                    {
                        IGuiContainerControl container = Controls[panel] as IGuiContainerControl;
                        // Session data is handed to the panel before the Visible toggle. Setting
                        // Visible to false and then true forces a real visibility change even if
                        // the panel was already visible.
                        container.SetProperty("SessionData", SessionData);
                        container.SetProperty("Visible", false);
                        container.SetProperty("Visible", true);

                        // The stack is switched only after the panel is prepared. The break stops
                        // at the first match.
                        Controls[WIZ_PANELSTACK].SetProperty("SelectedPanelName", panel);
                        break;
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.OnShown", GuiLogger.Level.Exit);
        }

        /// <summary>
        /// Overrides RegisterEvents
        /// </summary>
        /// <param name="containerControl">container control</param>
        /// <returns>true if all events get registered successfully</returns>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppWizardFormLogic.RegisterEvents", GuiLogger.Level.Trace);
                GuiLogger.Log("containerControl: {0} ", GuiLogger.Level.Verbose, containerControl);
            }

            bool registerEventsStatus = true;

            // The non-short-circuit & makes every registration run even after an earlier one
            // fails. The result is true only if the base and all three panel logics succeed.
            registerEventsStatus = registerEventsStatus & base.RegisterEvents(containerControl);
            registerEventsStatus = registerEventsStatus & ((ContainerLogicBase)containerWizardPanels[0]).RegisterEvents(containerControl);
            registerEventsStatus = registerEventsStatus & ((ContainerLogicBase)containerWizardPanels[1]).RegisterEvents(containerControl);
            registerEventsStatus = registerEventsStatus & ((ContainerLogicBase)containerWizardPanels[2]).RegisterEvents(containerControl);

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.RegisterEvents", GuiLogger.Level.Exit);

            return registerEventsStatus;
        }

        /// <summary>
        /// Calls a Function Definition
        /// </summary>
        /// <param name="funcName">Function name</param>
        /// <param name="ctrl">Control</param>
        /// <returns>object that is result of function call</returns>
        public static object FunctionInvoke(string funcName, IGuiControl ctrl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppWizardFormLogic.FunctionInvoke", GuiLogger.Level.Trace);
                GuiLogger.Log("funcName: {0} ", GuiLogger.Level.Verbose, funcName);
                GuiLogger.Log("ctrl: {0} ", GuiLogger.Level.Verbose, ctrl);
            }

            object ret = null;

            // If no command factory is registered, or no "FunctionInvoke" command can be created,
            // nothing runs and null is returned.
            ICommandFactory factory = CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory;
            if (factory != null)
            {
                IGuiCommand command = factory.CreateCommand("FunctionInvoke");
                if (command != null)
                {
                    command.Set("Function Name", funcName);
                    command.Set("Target Control", ctrl);

                    object retVal = null;
                    command.Execute(ref retVal);

                    // Execute's boolean return is not checked here. Only a non-null output value
                    // replaces the default null result.
                    if (retVal != null)
                    {
                        ret = retVal;
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.FunctionInvoke", GuiLogger.Level.Exit);

            return ret;
        }

        /// <summary>
        /// Get the selected panel name from Session Data
        /// </summary>
        /// <param name="selectedPanel">selected panel name</param>
        /// <returns>true if Session Data has any panel name as selected</returns>
        private bool GetSelectedPanelFromSessionData(out string selectedPanel)
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.GetSelectedPanelFromSessionData", GuiLogger.Level.Trace);

            bool retVal = false;
            // The value is read from the runtime scope under APPWIZ_SELECTED_PANEL_NAME.
            // ApplicationHowAddLogic stores the manual types panel name there before it changes
            // panel.
            if (SessionData != null)
            {
                retVal = SessionData.Get(AppWizardFormLogic.APPWIZ_SELECTED_PANEL_NAME,
                                            out selectedPanel, SessionDataType.Runtime);
            }
            else
            {
                selectedPanel = string.Empty;
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("AppWizardFormLogic.GetSelectedPanelFromSessionData", GuiLogger.Level.Exit);

            return retVal;
        }
        #endregion

        #region Members
        /// <summary>
        /// Panel stack panels
        /// </summary>
        public static string[] PANELSTACK_PANELS = { "AppListManualTypesPanel",
                                                     "ApplicationHowAddPanel",
                                                     "AppListApplicationAutoPanel" };
        #endregion
    }
}
