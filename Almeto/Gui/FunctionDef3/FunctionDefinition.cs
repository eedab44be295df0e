/*
 * Connects GUI forms to the container logic objects that drive their panels. StartUp looks up the
 * form manager and messenger services and subscribes to form creation and to the show-UI message;
 * ShutDown unsubscribes and clears both references. When a form is created, its name selects which
 * logic objects are attached: the main form gets four panels plus a Load handler that runs device
 * initialization, and the help popup gets one. No form event reaches this class until StartUp has
 * subscribed.
 */
using System;
using System.Windows.Forms;

using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.FunctionDef3
{
    public class FunctionDefinition : FunctionDefinitionBase, IGuiFunctionDefinition, IGuiService
    {
        /// <summary>
        /// Form names matched against FunctionDefEventArgs.FormName in OnFormCreate; a string
        /// switch compares them exactly and case-sensitively.
        /// </summary>
        private const string MAIN = "Main";
        private const string POPUP_CREATE_HELPTROUBLESHOOT_DLG = "PopupHelpTroubleshoot";
        private const string ABOUT_PROMPT_DLG = "AboutPromptDlg";

        IFormManager formMgr;
        IGuiMessenger guiMessenger;
        IContainerLogic[] containerLogicArray;

        public FunctionDefinition()
        {
            formMgr = null;
            guiMessenger = null;

            // The lookups in OnFormCreate use (int)FormType values as indexes here, so each
            // FormType value must equal the position of its matching logic; reordering this list
            // attaches the wrong logic. The same instances are reused for every created form.
            containerLogicArray = new IContainerLogic[]
            {
                new TorritixWelcomeScreenLogic(),
                new OtherActivitiesLogic(),
                new MultipleScansPerPage(),
                new SettingsLogic(),
                new HelpTroubleshootLogic()
            };
        }

        public bool StartUp()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.StartUp", GuiLogger.Level.TRACE);
            // The "as" cast gives null if the service is absent or of another type; subscription
            // is then skipped and StartUp still returns true.
            formMgr = CoreFactory.GetService(typeof(IFormManager)) as IFormManager;

            // Setup a function def to handle form creating and the lifetime
            if (null != formMgr)
            {
                formMgr.OnCreateFormEventHandler += new CreateForm(OnFormCreate);
            }
            guiMessenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (null != guiMessenger)
            {
                // The handler is keyed by this message name, which must match the one passed to
                // RemoveEventHandler in ShutDown.
                guiMessenger.AddEventHandler("MSG_GUI_SHOW_UI", new GUIEventHandler(OnShowUIMsg));
            }
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.StartUp", GuiLogger.Level.DEBUG);

            return true;
        }

        public bool ShutDown()
        {
            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.ShutDown", GuiLogger.Level.TRACE);

            if (null != formMgr)
            {
                // A new delegate removes the earlier one because delegates compare equal when
                // their target and method match; clearing the field keeps a second ShutDown from
                // unsubscribing again.
                formMgr.OnCreateFormEventHandler -= new CreateForm(OnFormCreate);
                formMgr = null;
            }
            if (null != guiMessenger)
            {
                guiMessenger.RemoveEventHandler("MSG_GUI_SHOW_UI", new GUIEventHandler(OnShowUIMsg));
                guiMessenger = null;
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.ShutDown", GuiLogger.Level.DEBUG);

            return true;
        }

        private void OnFormCreate(object sender, FunctionDefEventArgs funcDefArgs)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("FunctionDefinition.OnFormCreate", GuiLogger.Level.TRACE);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.VERBOSE, sender);
                GuiLogger.Log("funcDefArgs: {0}", GuiLogger.Level.VERBOSE, funcDefArgs);
            }

            // With a null sender or null args nothing is done beyond the trace logging above.
            if (null == sender || null == funcDefArgs)
            {
            }
            else
            {
                // Senders that are not container controls return here silently, without the
                // closing debug log.
                IGuiContainerControl formControl = sender as IGuiContainerControl;
                if (null == formControl)
                    return;

                // The &= on bool does not short-circuit, so every logic is still initialized after
                // one fails; if the second of four returns false, the third and fourth still run
                // and the result stays false.
                bool formCreateOk = true;
                switch (funcDefArgs.FormName)
                {
                    case MAIN:
                        // Attaches the Load handler for device initialization before the panel
                        // logics are set up.
                        this.InitializeForm(funcDefArgs.FormName);

                        formCreateOk &= this.InitializeContainerLogic(funcDefArgs.FormName, containerLogicArray[(int)FormType.TorritixWelcomeScreenPanel], formControl);
                        formCreateOk &= this.InitializeContainerLogic(funcDefArgs.FormName, containerLogicArray[(int)FormType.OtherActivitiesPanel], formControl);
                        formCreateOk &= this.InitializeContainerLogic(funcDefArgs.FormName, containerLogicArray[(int)FormType.MultipleScansPerPagePanel], formControl);
                        formCreateOk &= this.InitializeContainerLogic(funcDefArgs.FormName, containerLogicArray[(int)FormType.SettingsPanel], formControl);
                        break;

                    case POPUP_CREATE_HELPTROUBLESHOOT_DLG:
                        // Only the help logic is attached to this popup, through RegisterLogic,
                        // and no Load handler is added.
                        formCreateOk &= this.RegisterLogic(funcDefArgs.FormName, containerLogicArray[(int)FormType.HelpTroubleshootPanel], formControl);
                        break;

                    default:
                        if (GuiLogger.IsLoggingOn)
                            GuiLogger.Log("Form {0} was created, but is not supported by " +
                                "FunctionDefintion.OnFormCreated.", GuiLogger.Level.ERROR,
                                funcDefArgs.FormName);
                        break;
                }

                // A failed setup is only logged; the form is left as it is.
                if (!formCreateOk)
                {
                    if (GuiLogger.IsLoggingOn)
                        GuiLogger.Log("Failed to create form completely.", GuiLogger.Level.ERROR);
                }

                if (GuiLogger.IsLoggingOn)
                    GuiLogger.Log("FunctionDefinition.OnFormCreate", GuiLogger.Level.DEBUG);
            }
        }

        public void InitializeForm(string formName)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("FunctionDefinition.InitializeForm", GuiLogger.Level.TRACE);
                GuiLogger.Log("formName: {0}", GuiLogger.Level.VERBOSE, formName);
            }

            // Looks the service up again instead of using the formMgr field, so this public method
            // does not depend on StartUp having run.
            IFormManager formManager = CoreFactory.GetService(typeof(IFormManager)) as IFormManager;
            if (null != formManager)
            {
                IGuiForm scanFolderForm = formManager.GetForm(formName);
                if (null != scanFolderForm)
                {
                    scanFolderForm.AddEventHandler("Load", new EventHandler(OnInitializeDevice));
                }
            }

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.InitializeForm", GuiLogger.Level.DEBUG);
        }

        private void OnInitializeDevice(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("FunctionDefinition.OnInitializeDevice", GuiLogger.Level.TRACE);
                GuiLogger.Log("sender: {0}", GuiLogger.Level.VERBOSE, sender);
                GuiLogger.Log("e: {0}", GuiLogger.Level.VERBOSE, e);
            }
            
            // A new logic object is made on every Load of the main form.
            PritaViaLogic mLogic = new PritaViaLogic();
            bool bDeviceInitSucceeded = mLogic.PerformDeviceInitialization();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.OnInitializeDevice", GuiLogger.Level.DEBUG);
        }

        public void OnShowUIMsg(object sender, GuiMessengerEventArgs args)
        {
            // A missing or non-string "shutdown_id" yields null, which is passed on unchanged;
            // ShowGUI is always called with true.
            string strShutdownId = args.GenericMessageObj.GetObject("shutdown_id") as string;
            GenericUtil.ShowGUI(true, strShutdownId);
        }
    }
}
