using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;


namespace Almeto.Gui.AppList
{
	/// <summary>
	/// Connects the AppList forms to their logic objects when the framework creates them.
	/// </summary>
	public class FunctionDefinition : IGuiFunctionDefinition, IGuiService
	{

        #region private consts
        private const string APP_LIST_FORM = "AppListForm";
        private const string PROMPT_REMOVE_APP = "PromptRemoveApp";
        private const string APP_LIST_WIZ_FORM = "AppListWizForm";
        #endregion

        #region members
        private IFrameworkHandler[] frameworkHandlerArray = null;
        private IContainerLogic[] containerLogicArray = null;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public FunctionDefinition()
		{
            frameworkHandlerArray = new IFrameworkHandler[0];
            // Index 0 handles AppListForm, 1 PromptRemoveApp and 2 AppListWizForm; OnFormCreate
            // relies on this order.
            containerLogicArray = new IContainerLogic[3];
            containerLogicArray[0] = new AppListFormLogic();
            containerLogicArray[1] = new PromptRemoveAppLogic();
            containerLogicArray[2] = new AppWizardFormLogic();
		}
		#endregion


		#region IGuiFunctionDefinition Members
		/// <summary>
		/// StartUp
		/// </summary>
		/// <returns>true if startup was succesful, false otherwise</returns>
		public bool StartUp()
		{
			if (GuiLogger.IsLoggingOn)
				GuiLogger.Log("FunctionDefinition.StartUp", GuiLogger.Level.Trace);

			// Create an alias for form manager.
			IFormManager formManager = CoreFactory.GetService(typeof(IFormManager)) as IFormManager;

			// If the form manager is not null, register the 'on create' event.
            if (formManager != null)
            {
                // Any form created after startup is routed to OnFormCreate. ShutDown removes the
                // handler again.
                formManager.OnCreateFormEventHandler += new CreateForm(OnFormCreate);
            }

            // The array is empty, so this loop currently does nothing.
            foreach (IFrameworkHandler frameworkHandler in frameworkHandlerArray)
                frameworkHandler.RegisterMsgs();

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.StartUp", GuiLogger.Level.Exit);

			// Always reports success, even when the form manager is not available.
			return true;
		}

		/// <summary>
		/// ShutDown
		/// </summary>
		/// <returns>true if shutdown was successful, false otherwise.</returns>
		public bool ShutDown()
		{
			if (GuiLogger.IsLoggingOn)
				GuiLogger.Log("FunctionDefinition.ShutDown", GuiLogger.Level.Trace);

			// Alias the form manager.
			IFormManager f = CoreFactory.GetService(typeof(IFormManager)) as IFormManager;

			// If the obtained object is not null, then remove the event handler for creating a form.
			if (f != null)
			{
				// Removing a newly created delegate works because delegate equality compares the
				// target and method.
				f.OnCreateFormEventHandler -= new CreateForm(OnFormCreate);
			}

            if (GuiLogger.IsLoggingOn)
                GuiLogger.Log("FunctionDefinition.ShutDown", GuiLogger.Level.Exit);
			return true;
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Event handler, called by the Gui Framework when a form is created.
		/// The intent of the following code is to have a reference to the form created, and
		/// then register any specific event handlers that need to be associated with the form.
		/// </summary>
		/// <param name="sender">The object that is sending the event, in this case the Gui Framework.</param>
		/// <param name="funcDefArgs">The arguments associated with the event.  The FunctionDefEventArgs contains
		///  the name of the form that has been created.</param>
		private void OnFormCreate(object sender, FunctionDefEventArgs funcDefArgs)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("FunctionDefinition.OnFormCreate", GuiLogger.Level.Trace);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Verbose, sender);
				GuiLogger.Log("funcDefArgs: {0}", GuiLogger.Level.Verbose, funcDefArgs);
			}

			// Just in case the created form is NULL, and return immediately
			if (sender == null || funcDefArgs == null) return;

			// Is the created form is a form then setup the container control.
			if (!(sender is IGuiContainerControl)) return;

			// A variable to check the status of the registration
			bool registerEventsStatus = true;
			// A switch to determine which form has been created, and
			// the corresponding action.
			switch (funcDefArgs.FormName)
			{
                // One logic instance per form type serves every creation of that form, so state
                // such as its stored controls is replaced on each RegisterEvents call.
                case APP_LIST_FORM:
                    // In this case, we are pushing a AppListForm form that has 
                    // been created into our form logic (AppListFormLogic).
                    registerEventsStatus = registerEventsStatus && ((ContainerLogicBase)containerLogicArray[0]).RegisterEvents(sender as IGuiContainerControl);
                    break;

				case PROMPT_REMOVE_APP:
					// In this case, we are pushing a PromptRemoveApp that has 
					// been created into our form logic (PromptRemoveAppLogic).
					registerEventsStatus = registerEventsStatus && ((ContainerLogicBase)containerLogicArray[1]).RegisterEvents(sender as IGuiContainerControl);
					break;

                case APP_LIST_WIZ_FORM:
                    // In this case, we are pushing a AppListWizForm form that has 
                    // been created into our form logic (AppWizardFormLogic).
                    registerEventsStatus = registerEventsStatus && ((ContainerLogicBase)containerLogicArray[2]).RegisterEvents(sender as IGuiContainerControl);
                    break;

				// Unknown forms are logged but leave the status true, so only a failed
				// registration produces the failure log.
				default:

					// Else it is not one of the main forms.
					if (GuiLogger.IsLoggingOn)
						GuiLogger.Log("Form {0} was created, but is not supported by FunctionDefintion.OnFormCreated.",
							GuiLogger.Level.Error, funcDefArgs.FormName);

					break;

			}// switch formName

			if (!registerEventsStatus)
			{
				if (GuiLogger.IsLoggingOn)
					GuiLogger.Log("Failed to create form completely.", GuiLogger.Level.Error);
			}

			if (GuiLogger.IsLoggingOn)
				GuiLogger.Log("FunctionDefinition.OnFormCreate", GuiLogger.Level.Exit);
		}

        #endregion
	}
}
