/*
 * Drives the application-list form: it hooks the form, its buttons and its list box to handlers,
 * fills the list when the form is shown, and lets the user reorder, add, modify, remove and mark a
 * default entry. Every edit works on the ArrayList of Hashtables held in the list box's
 * ApplicationInfoList property and sets isApplistModified; nothing is sent to the app-enumeration
 * service while editing. On close, when the flag is set, each name recorded at load time is
 * deleted through the service, each current entry is re-added with a renumbered INDEX, and a
 * changes-complete message follows. Add and modify pass the list to a wizard dialog through
 * session data and read it back only on OK or Yes. Refresh posts a request, and the response event
 * empties and refills the list box.
 */
namespace Almeto.Gui.AppList
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Almeto.Framework.Public;
    using Almeto.Gui.Core;  
    using Almeto.Gui.FunctionDefBase;

    /// <summary>
    /// Contains logic associated with the ALMETO. 2.1.5 Application List User Interface Class.
    /// </summary>
    public class AppListFormLogic : PritaViaLogicBase
    {
        #region Constants
       
        /// <summary>
        /// Controls inside Application list User Interface Container.
        /// </summary>
        private const string APP_LIST_FORM          = "AppListForm";
        /// <summary>
        /// Control names inside the form; each name used in RegisterEvents must match a control in
        /// the container, or that registration returns false and so does RegisterEvents.
        /// </summary>
        private const string APP_LIST_PANEL         = "AppListPanel";
		private const string CLOSE_BTN              = "CloseBtn";
        private const string REFRESH_APPLISTBOX_BTN = "RefreshAppListBoxBtn";
        private const string ADD_APPLICATION_BTN    = "AddApplicationBtn";
        private const string MODIFY_SETTINGS_BTN    = "ModifySettingsBtn";
        private const string REMOVE_FROM_LIST_BTN   = "RemoveFromListBtn";
        private const string SET_AIO_DEFAULT_BTN    = "SetAioDefaultBtn";
        private const string APP_LIST_BOX           = "AppListBox";
		private const string MOVE_UP_BTN            = "MoveUpBtn";
		private const string MOVE_DOWN_BTN          = "MoveDownBtn";
        private const string HELP_BTN               = "HelpBtn";
        /// <summary>
        /// Service Names for sending and receiving messages and responses.
        /// </summary>
        private const string SERVICE_APP_ENUM                       = "SERVICE_APP_ENUM";
        /// <summary>
        /// Messages for sening and receiving messages.
        /// </summary>
        private const string MSG_APP_ENUM_MOD_APP_REQ               = "MSG_APP_ENUM_MOD_APP_REQ";
        /// <summary>
        /// Add, delete and modify requests go out with SendMessage, and their response's
        /// RETURN_CODE is checked for ALMETO_FAIL.
        /// </summary>
        private const string MSG_APP_ENUM_ADD_APP_REQ               = "MSG_APP_ENUM_ADD_APP_REQ";
        private const string MSG_APP_ENUM_DEL_APP_REQ               = "MSG_APP_ENUM_DEL_APP_REQ";
        /// <summary>
        /// The refresh request is posted, and its answer arrives as a separate event under the
        /// response id, which OnRefreshBtnClicked binds to OnRefresh.
        /// </summary>
        private const string MSG_APP_ENUM_REFRESH_REQ               = "MSG_APP_ENUM_REFRESH_REQ";
        private const string MSG_APP_ENUM_REFRESH_RSP               = "MSG_APP_ENUM_REFRESH_RSP";
        /// <summary>
        /// Function names invoked on the list box through the FunctionInvoke command; the three
        /// names after SWAP_INDEX are the parameter keys those functions read.
        /// </summary>
        private const string REMOVE                                 = "Remove";
        private const string REMOVE_ALL                             = "RemoveAll";
		private const string SWAP_INDEX                             = "SwapIndex";
		private const string NEW_INDEX                              = "newIndex";
		private const string OLD_INDEX                              = "oldIndex";
        private const string ITEM_INDEX                             = "itemIndex";
        /// <summary>
        /// Prompt Dialog xml scrip name.
        /// </summary>
        private const string PROMPT_DLG_SCRIPT                      = "PromptDlgs.xml";
        /// <summary>
        /// Application List Promt Dialog xml script name.
        /// </summary>
        public const string PROMPT_DLG_APPLIST_SCRIPT               = "AppListDlgs.xml";
        /// <summary>
        /// Application List Wizard Form xml script name.
        /// </summary>
        private const string PROMPT_DLG_APPLIST_WIZ_SCRIPT          = "AppListWizForm.xml";
        private const string APPLICATION_HOW_ADD                    = "ApplicationHowAdd";
        private const string PROMPT_APPLIST_WIZ_FORM                = "AppListWizLayout.AppListWizForm";
        /// <summary>
        /// PromptRemoveApp dialog name.
        /// </summary>
        private const string PROMPT_REMOVE_APP                      = "AppListDlgs.PromptRemoveApp";
        /// <summary>
        /// Variable containing the Selected Application.
        /// </summary>
        private const string SELECTED_APP_NAME                      = "SelectedAppName";
        /// <summary>
        /// Variable containing the selected Item value in the Application ListBox.
        /// </summary>
        private const string SELECTED_ITEM_TEXT                     = "SelectedItemText";
        /// <summary>
        /// Container of Selected Item Value.
        /// </summary>
        private const string SELECTED_ITEM_VALUE                    = "SelectedItemValue";
        private const string FETCH_APPLICATION_LIST                 = "FetchApplicationList";
        /// <summary>
        /// Passed to GenericUtil.LaunchHelp with HelpNavigator.TopicId in OnHelpClick.
        /// </summary>
        private const string HELP_TOPIC_ID                          = "2070";
        /// <summary>
        /// Key under which a DataStore built from one Hashtable entry is attached to add and modify
        /// messages.
        /// </summary>
        private const string APP_INFO                               = "APP_INFO";
        /// <summary>
        /// Keys of each per-application Hashtable in the list box list; the add and modify helpers
        /// copy these seven keys one for one into the outgoing DataStore.
        /// </summary>
        public  const string NAME                                   = "NAME";
        public  const string ALIAS                                  = "ALIAS";
        public  const string SUPPORTED_FILE_TYPE_LIST               = "SUPPORTED_FILE_TYPE_LIST";
        public  const string DEFAULT_AIO_APP                        = "DEFAULT_AIO_APP";
        public  const string DEFAULT_TEXT_APP                       = "DEFAULT_TEXT_APP";
        public  const string DEFAULT_FILE_TYPE_LIST                 = "DEFAULT_FILE_TYPE_LIST";
        /// <summary>
        /// Rewritten in OnClose as a running counter, so the stored order is the order of the list
        /// at close time.
        /// </summary>
        public  const string INDEX                                  = "INDEX";
        /// <summary>
        /// Sent as unique_id with every message this class sends or posts.
        /// </summary>
        private const string uniqueID                               = "AppListFormLogic.ModifyApplicatonList";
        private const string DEVICE_NAME                            = "device_name";
        /// <summary>
        /// Response field compared with ALMETO_FAIL in the send paths and with ALMETO_SUCCESS in
        /// the refresh path.
        /// </summary>
        private const string RETURN_CODE                            = "RETURN_CODE";
        /// <summary>
        ///  Property and session key holding the application information list.
        /// </summary>
        public  const string APPLICATIONINFOLIST                    = "ApplicationInfoList";
        /// <summary>
        /// Session key and values for the wizard's mode; OnModifySettingsBtnClicked stores the
        /// MODIFY value here before opening the wizard.
        /// </summary>
        public  const string MODIFY_APP_MANUALTYPES_MODE_KEY        = "MODIFY_APP_MANUALTYPES_MODE_KEY";
        public  const string MODIFY_APP_MANUALTYPES_MODE_AUTO       = "MODIFY_APP_MANUALTYPES_MODE_AUTO";
        public  const string MODIFY_APP_MANUALTYPES_MODE_MODIFY     = "MODIFY_APP_MANUALTYPES_MODE_MODIFY";
        public  const string MODIFY_APP_MANUALTYPES_MODE_MANUAL     = "MODIFY_APP_MANUALTYPES_MODE_MANUAL";
        #endregion



        /// <summary>
        /// Returns the form's own control name, the same name RegisterEvents uses to hook the
        /// form's Closed event.
        /// </summary>
        protected override string ContainerName
        {
            get 
            {
                return APP_LIST_FORM;
            }
        }

        /// <summary>
        /// Registration of events. override to provide custom logic
        /// </summary>
        /// <param name="containerControl">Container Control being registered.</param>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            // Result of the registrations, combined with &= so that one failed registration makes
            // the whole result false.
            bool retVal;

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.RegisterEvents", GuiLogger.Level.Debug2);
                GuiLogger.Log("containerControl: {0}", GuiLogger.Level.Debug5, containerControl);
            }

            // Base registration runs first; because &= on bool still evaluates its right side,
            // every later registration is attempted even after one fails.
            retVal = base.RegisterEvents(containerControl);
            
            // The form's Closed event and the Close button both route to OnClose. If closing the
            // form raises Closed, the second call finds isApplistModified already false and skips
            // the save.
            retVal &= base.CtrlUtil.RegisterControlEvent(APP_LIST_FORM, "Closed",   new EventHandler(OnClose));
            retVal &= base.CtrlUtil.RegisterControlEvent(CLOSE_BTN, "Click", new EventHandler(OnClose));
            retVal &= base.CtrlUtil.RegisterControlEvent(REFRESH_APPLISTBOX_BTN, "Click", new EventHandler(OnRefreshBtnClicked));
            retVal &= base.CtrlUtil.RegisterControlEvent(ADD_APPLICATION_BTN, "Click", new EventHandler(OnAddApplicationBtnClicked));
            retVal &= base.CtrlUtil.RegisterControlEvent(MODIFY_SETTINGS_BTN, "Click", new EventHandler(OnModifySettingsBtnClicked));
            retVal &= base.CtrlUtil.RegisterControlEvent(REMOVE_FROM_LIST_BTN, "Click", new EventHandler(OnRemoveFromListBtnClicked));
            retVal &= base.CtrlUtil.RegisterControlEvent(SET_AIO_DEFAULT_BTN, "Click", new EventHandler(OnSetAioDefaultBtnClicked));
			retVal &= base.CtrlUtil.RegisterControlEvent(MOVE_UP_BTN, "Click", new EventHandler(OnMoveUp));
			retVal &= base.CtrlUtil.RegisterControlEvent(MOVE_DOWN_BTN, "Click", new EventHandler(OnMoveDown));
            // Selection changes drive which item buttons are enabled; OnRefresh also calls this
            // handler directly after refilling the list.
            retVal &= base.CtrlUtil.RegisterControlEvent(APP_LIST_BOX, "SelectedIndexChanged", new EventHandler(OnSelectedIndexChanged));
            retVal &= base.CtrlUtil.RegisterControlEvent(HELP_BTN, "Click", new EventHandler(OnHelpClick));
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.RegisterEvents", GuiLogger.Level.Debug3);
            }
            
            return retVal;

        }

        /// <summary>
        /// Called when the SelectedIndexChanged event has been called.  Enables 
        /// and disables control buttons depending on the selected item.
        /// </summary> 
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The argument.</param>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnSelectedIndexChanged", GuiLogger.Level.Debug2);
                GuiLogger.Log("Sender {0}", GuiLogger.Level.Debug5, sender);
                GuiLogger.Log("EventArguments {0}", GuiLogger.Level.Debug5, e);
            }

            // Stays -1 when the list property is not an ArrayList, in which case no button state
            // is changed at all.
            int applicationCount     = -1;
            ArrayList applicationList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;

            // The button states depend on both the list length and the selected position, so they
            // are only updated when the list is available.
            if (applicationList != null && applicationList.Count >= 0)
            {
                applicationCount = applicationList.Count;
                // SelectedIndex is -1 when nothing is selected.
                int index        = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");

                // With no selection, every button that acts on a selected item is disabled.
                if (index == -1)
                {
                    base.CtrlUtil.EnableControls(false, MOVE_UP_BTN, MOVE_DOWN_BTN, MODIFY_SETTINGS_BTN, REMOVE_FROM_LIST_BTN, SET_AIO_DEFAULT_BTN);
                }
                else if (index == 0)
                {
					base.CtrlUtil.EnableControl(false, MOVE_UP_BTN);
                    base.CtrlUtil.EnableControls(true , MOVE_DOWN_BTN, MODIFY_SETTINGS_BTN, REMOVE_FROM_LIST_BTN, SET_AIO_DEFAULT_BTN);
                }
                else if (index == applicationCount - 1)
                {
                    base.CtrlUtil.EnableControl(false, MOVE_DOWN_BTN);
                    base.CtrlUtil.EnableControls(true , MOVE_UP_BTN, MODIFY_SETTINGS_BTN, REMOVE_FROM_LIST_BTN, SET_AIO_DEFAULT_BTN);
                }
                else
                {
                    // Any middle item, such as index 1 of three, can move either way, so all five
                    // buttons are enabled.
                    base.CtrlUtil.EnableControls(true , MOVE_UP_BTN, MOVE_DOWN_BTN, MODIFY_SETTINGS_BTN, REMOVE_FROM_LIST_BTN, SET_AIO_DEFAULT_BTN);
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnSelectedIndexChanged", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// Called when the Close button has been clicked.  Closes current container control.
        /// </summary> 
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The argument.</param>
        private void OnClose(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnClose", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }

            // Changes are written back only when some handler set the flag since the list was last
            // loaded; otherwise the form just closes.
            if (isApplistModified)     
            {
                // The write-back sends several messages in a row, so the wait cursor is shown
                // until the end of this block.
                Cursor.Current = Cursors.WaitCursor;

                // The list box's current list is what gets stored, including every reorder, add,
                // modify, remove and default change.
                ArrayList appList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;
                if (appList != null)
                {
                    // Delete all of the apps in appList that we got from Function.
                    // Add apps to Function, which were modified by user.
                    // Clear modified app list
                    foreach (string appName in existingAppNameList)
                    {
                       DeleteApplicationInfo(appName);
                    }

                    // Counter boxed as a long into each entry; for a list A, B, C the entries get
                    // INDEX 0, 1 and 2 in that order before each is sent.
                    long index = 0;
                    foreach (Hashtable appInfo in appList)
                    {
                        // The Hashtable in the list box list is changed in place, so the list
                        // itself also carries the new INDEX values.
                        appInfo[(object)INDEX] = (object)index++;
                        AddNewApplicationInfo(appInfo);
                    }

                    // Cleared before the completion message, so a second call to OnClose skips the
                    // write-back.
                    isApplistModified = false;

                    // Tells the service the batch of deletes and adds is finished; unlike the add,
                    // modify and delete requests, no SendMessageTimeout is set on it.
                    IGuiCommand command = CmdFactory.CreateCommand("SendMessage");
                    if (command != null)
                    {
                        command.Set("ServiceID", SERVICE_APP_ENUM);
                        command.Set("MessageID", "MSG_APP_ENUM_CHANGES_COMPLETE");
                        command.Set("unique_id", uniqueID);
                        
                        object returnValue = null;
                        if (command.Execute(ref returnValue))
                        {
                            GenericMessage responseMsg = returnValue as GenericMessage;

                            // A failing response is only logged; the form still closes and no
                            // retry is made.
                            if (responseMsg != null && (string)responseMsg.Get(RETURN_CODE) == "ALMETO_FAIL")
                            {
                                if (GuiLogger.IsLoggingOn)
                                {
                                    GuiLogger.Log("AppListFormLogic.OnClose : MSG_APP_ENUM_CHANGES_COMPLETE failed", GuiLogger.Level.Error);
                                }
                            }
                        }
                    }
                }

                // Restored whether or not the list was available.
                Cursor.Current = Cursors.Default;
            }

            // The form closes whether or not any message succeeded.
            IGuiForm containerControl = base.ContainerControl as IGuiForm;
            containerControl.Close();

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnClose", GuiLogger.Level.Debug3);
            }
        }
        
        /// <summary>
        /// Copies the seven per-application keys from the Hashtable into a new DataStore and sends
        /// it under APP_INFO as a modify request. A null appInfo sends nothing, and a failure
        /// RETURN_CODE is only logged.
        /// </summary>
        private void SaveModifiedApplicationInfo(Hashtable appInfo)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.SaveModifiedApplicationInfo", GuiLogger.Level.Debug2);
                GuiLogger.Log("appInfo: {0}", GuiLogger.Level.Debug5, appInfo);
            }

            if (appInfo != null)
            {
                DataStore modifiedAppInfo = new DataStore();
                // A key missing from the Hashtable reads as null, so that field is set to null
                // rather than skipped.
                modifiedAppInfo.Set(NAME, appInfo[(object)NAME]);
                modifiedAppInfo.Set(ALIAS, appInfo[(object)ALIAS]);
                modifiedAppInfo.Set(SUPPORTED_FILE_TYPE_LIST, appInfo[(object)SUPPORTED_FILE_TYPE_LIST]);
                modifiedAppInfo.Set(DEFAULT_AIO_APP, appInfo[(object)DEFAULT_AIO_APP]);
                modifiedAppInfo.Set(DEFAULT_TEXT_APP, appInfo[(object)DEFAULT_TEXT_APP]);
                modifiedAppInfo.Set(DEFAULT_FILE_TYPE_LIST, appInfo[(object)DEFAULT_FILE_TYPE_LIST]);
                modifiedAppInfo.Set(INDEX, appInfo[(object)INDEX]);
                
                IGuiCommand command = CmdFactory.CreateCommand("SendMessage");
                if (command != null)
                {
                    command.Set("ServiceID", SERVICE_APP_ENUM);
                    command.Set("MessageID", MSG_APP_ENUM_MOD_APP_REQ);
                    command.Set("unique_id", uniqueID);
                    // The timeout value is passed to the command as given.
                    command.Set("SendMessageTimeout", 5000);
                    command.Set(AppListFormLogic.APP_INFO, modifiedAppInfo);

                    object returnValue = null;
                    // When Execute returns false the response is not inspected and nothing is
                    // logged.
                    if (command.Execute(ref returnValue))
                    {
                        GenericMessage responseMsg = returnValue as GenericMessage;

                        if (responseMsg != null && (string)responseMsg.Get(RETURN_CODE) == "ALMETO_FAIL")
                        {
                            if (GuiLogger.IsLoggingOn)
                            {
                                GuiLogger.Log("AppListFormLogic.SaveModifiedApplicationList: MSG_APP_ENUM_MOD_APP_REQ failed", GuiLogger.Level.Error);
                            }
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.SaveModifiedApplicationInfo", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// Sends a delete request that identifies the application only by its name, under the
        /// "name" key; a null name sends nothing.
        /// </summary>
        private void DeleteApplicationInfo(string appName)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.DeleteApplicationInfo", GuiLogger.Level.Debug2);
                GuiLogger.Log("appName: {0}", GuiLogger.Level.Debug5, appName);
            }

            // OnClose calls this once per name recorded at load time, before any adds for the same
            // close.
            if (appName != null)
            {
                IGuiCommand command = CmdFactory.CreateCommand("SendMessage");
                if (command != null)
                {
                    command.Set("ServiceID", SERVICE_APP_ENUM);
                    command.Set("MessageID", MSG_APP_ENUM_DEL_APP_REQ);
                    command.Set("unique_id", uniqueID);
                    command.Set("SendMessageTimeout", 5000);
                    command.Set("name", appName);
                    
                    object returnValue = null;
                    if (command.Execute(ref returnValue))
                    {
                        GenericMessage responseMsg = returnValue as GenericMessage;

                        if (responseMsg != null && (string)responseMsg.Get(RETURN_CODE) == "ALMETO_FAIL")
                        {
                            if (GuiLogger.IsLoggingOn)
                            {
                                GuiLogger.Log("AppListFormLogic.DeleteApplicationInfo: MSG_APP_ENUM_DEL_APP_REQ failed", GuiLogger.Level.Error);
                            }
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.DeleteApplicationInfo", GuiLogger.Level.Debug3);
            }
        }
        
        /// <summary>
        /// Same shape as SaveModifiedApplicationInfo but sends an add request; OnClose calls it
        /// once per list entry, in list order, right after setting INDEX.
        /// </summary>
        private void AddNewApplicationInfo(Hashtable appInfo)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.AddNewApplicationInfo", GuiLogger.Level.Debug2);
                GuiLogger.Log("appInfo: {0}", GuiLogger.Level.Debug5, appInfo);
            }

            if (appInfo != null)
            {
                DataStore newAppInfo = new DataStore();
                newAppInfo.Set(NAME, appInfo[(object)NAME]);
                newAppInfo.Set(ALIAS, appInfo[(object)ALIAS]);
                newAppInfo.Set(SUPPORTED_FILE_TYPE_LIST, appInfo[(object)SUPPORTED_FILE_TYPE_LIST]);
                newAppInfo.Set(DEFAULT_AIO_APP, appInfo[(object)DEFAULT_AIO_APP]);
                newAppInfo.Set(DEFAULT_TEXT_APP, appInfo[(object)DEFAULT_TEXT_APP]);
                newAppInfo.Set(DEFAULT_FILE_TYPE_LIST, appInfo[(object)DEFAULT_FILE_TYPE_LIST]);
                // INDEX is the running counter OnClose has just stored in this entry.
                newAppInfo.Set(INDEX, appInfo[(object)INDEX]);
                
                IGuiCommand command = CmdFactory.CreateCommand("SendMessage");
                if (command != null)
                {
                    command.Set("ServiceID", SERVICE_APP_ENUM);
                    command.Set("MessageID", MSG_APP_ENUM_ADD_APP_REQ);
                    command.Set("unique_id", uniqueID);
                    command.Set("SendMessageTimeout", 5000);
                    command.Set(AppListFormLogic.APP_INFO, newAppInfo);

                    object returnValue = null;
                    if (command.Execute(ref returnValue))
                    {
                        GenericMessage responseMsg = returnValue as GenericMessage;

                        // A failed add is only logged, so the remaining entries are still added.
                        if (responseMsg != null && (string)responseMsg.Get(RETURN_CODE) == "ALMETO_FAIL")
                        {
                            if (GuiLogger.IsLoggingOn)
                            {
                                GuiLogger.Log("AppListFormLogic.AddNewApplicationInfo: MSG_APP_ENUM_ADD_APP_REQ failed", GuiLogger.Level.Error);
                            }
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.AddNewApplicationInfo", GuiLogger.Level.Debug3);
            }
        }   

         /// <summary>
		 /// Called when the move up button has been clicked.  Moves item up one position in the list box.
		 /// </summary> 
		 /// <param name="sender">The sender object.</param>
		 /// <param name="e">The argument.</param>
		private void OnMoveUp(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnMoveUp", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            //get the selected item
            int selectedIndex = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");

            // Without a selection nothing is moved and the modified flag is left as it was.
            if (selectedIndex != -1)
            {
                //move the selected item up one position
                IGuiCommand functionCmd = CmdFactory.CreateCommand("FunctionInvoke");
   				// The swap is done by the list box's SwapIndex function. For a selected index of
   				// 2, newIndex is 1 and oldIndex is 2; index 0 is not checked here, since
   				// OnSelectedIndexChanged disables Move Up there.
   				if (functionCmd != null)
   				{
					functionCmd.Set("Function Name", SWAP_INDEX);
					functionCmd.Set("Target Control", Controls[APP_LIST_BOX]);
                    functionCmd.Set(NEW_INDEX, (selectedIndex - 1));
                    functionCmd.Set(OLD_INDEX, selectedIndex);

                    object returnValue = null;
                    functionCmd.Execute(ref returnValue);

                    // Only a boolean true result counts as a successful swap; then the selection
                    // follows the moved item and the list is marked modified.
                    if (returnValue != null && (bool)returnValue == true)
                    {
                        base.CtrlUtil.SetProperty(APP_LIST_BOX, "SelectedIndex", selectedIndex - 1);
                        isApplistModified = true;
                    }  
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnMoveUp", GuiLogger.Level.Debug3);
            }
		}

		/// <summary>
		/// Called when the move down button has been clicked.  Moves item down one position in the list box.
		/// </summary> 
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The argument.</param>
		private void OnMoveDown(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnMoveDown", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            //get the selected item
            int selectedIndex = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");
            
            // Without a selection nothing is moved.
            if (selectedIndex != -1)
            {
                //move the selected item down one position
                IGuiCommand functionCmd = CmdFactory.CreateCommand("FunctionInvoke");
   				if (functionCmd != null)
   				{
					// For a selected index of 0, newIndex is 1 and oldIndex is 0; the last index
					// is not checked here, since OnSelectedIndexChanged disables Move Down on it.
					functionCmd.Set("Function Name", SWAP_INDEX);
					functionCmd.Set("Target Control", Controls[APP_LIST_BOX]);
                    functionCmd.Set(NEW_INDEX, (selectedIndex + 1));
                    functionCmd.Set(OLD_INDEX, selectedIndex);

                    object returnValue = null;
                    functionCmd.Execute(ref returnValue);

                    // The selection and the modified flag change only when the swap returns
                    // boolean true.
                    if (returnValue != null && (bool)returnValue == true)
                    {
                        base.CtrlUtil.SetProperty(APP_LIST_BOX, "SelectedIndex", selectedIndex + 1);
                        isApplistModified = true;
                    }  
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnMoveDown", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// Loads the list once the form is shown, after the base class has handled the event.
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnShown", GuiLogger.Level.Debug2);
            }
            
            base.OnShown();
                       
            // Fills the list box and records the names the service currently holds, which OnClose
            // later deletes before re-adding the list.
            FillAppilicationListBox();
            // Cleared after loading, because the freshly fetched list contains no user changes
            // yet.
            isApplistModified = false;
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnShown", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
		/// Called when the refresh button has been clicked.  Refreshes the application list box.
		/// </summary> 
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The argument.</param>
		private void OnRefreshBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRefreshBtnClicked", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            // The wait cursor is reset in OnRefresh when the response arrives, not at the end of
            // this handler.
            Cursor.Current = Cursors.WaitCursor;
            // register response handler
            IGuiMessenger guiMessenger = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (guiMessenger != null)
            {
                // Registered before the request is posted, so the response event has a handler
                // when it arrives.
                guiMessenger.AddEventHandler(MSG_APP_ENUM_REFRESH_RSP, new GUIEventHandler(OnRefresh));
            }
            
            // send request
            IGuiCommand command = CmdFactory.CreateCommand("PostMessage");
            if (command != null)
            {
                command.Set("ServiceID", SERVICE_APP_ENUM);
                command.Set("MessageID", MSG_APP_ENUM_REFRESH_REQ);
                command.Set("unique_id", uniqueID);

                object guiMessage = null;
                if (command.Execute(ref guiMessage))
                {
                    if (guiMessage != null)
                    {
                        // A non-null result is cast straight to GenericMessage here, unlike the
                        // send paths, which use as and check for null.
                        GenericMessage responseMsg = (GenericMessage)guiMessage;
                        if ((string)responseMsg.Get(RETURN_CODE) != "ALMETO_SUCCESS")
                        {
                            if (GuiLogger.IsLoggingOn)
                            {
                                GuiLogger.Log("AppListFormLogic.OnRefreshBtnClick: Error when MSG_APP_ENUM_REFRESH_REQ message send to FW", GuiLogger.Level.Error);
                            }
                        }
                    }
                }
            }
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRefreshBtnClicked", GuiLogger.Level.Debug3);
            }
        }
        
        /// <summary>
		/// Called when the add application button has been clicked.  Calls load new application dialog.
		/// </summary> 
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The argument.</param>
		private void OnAddApplicationBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnAddApplicationBtnClicked", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            // The list box's current list is handed to the wizard through session data; the wizard
            // is expected to return the updated list under the same key.
            ArrayList applicationInfoList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;

            base.SessionData.Set(AppListFormLogic.APPLICATIONINFOLIST, applicationInfoList, SessionDataType.Object);

            // Opens the wizard on the second panel of AppWizardFormLogic.PANELSTACK_PANELS; the
            // modify path opens it on the first.
            base.SessionData.Set("AppWizSelectedPanelName", AppWizardFormLogic.PANELSTACK_PANELS[1], SessionDataType.String);

            DialogResult retVal = CommonCmdWrapper.DisplayPopupDialog(PROMPT_DLG_APPLIST_WIZ_SCRIPT, PROMPT_APPLIST_WIZ_FORM, base.SessionData);

            // OK and Yes both count as acceptance; any other result leaves the list box unchanged.
            if(DialogResult.OK == retVal || DialogResult.Yes == retVal)
            {
                // dialog successfully returned data - sent data ArrayList set to add listbox
                if (base.SessionData.Get(AppListFormLogic.APPLICATIONINFOLIST, ref applicationInfoList, SessionDataType.Object) && applicationInfoList != null)
                {
                    base.CtrlUtil.SetProperty(APP_LIST_BOX, AppListFormLogic.APPLICATIONINFOLIST, applicationInfoList);
                    isApplistModified = true;
                }
            }

            // The session entry is cleared on every outcome, so the list is not left in session
            // data after the dialog.
            base.SessionData.Set(AppListFormLogic.APPLICATIONINFOLIST, null, SessionDataType.Object);
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnAddApplicationBtnClicked", GuiLogger.Level.Debug3);
            }
        }
        
        /// <summary>
		/// Called when the modify application button has been clicked.  Calls load new application dialog.
		/// </summary> 
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The argument.</param>
		private void OnModifySettingsBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnModifySettingsBtnClicked", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            // The list and the selected position are both passed so the wizard can find and edit
            // the selected entry.
            ArrayList applicationInfoList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;
            int selectedApplicationIndex  = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");

            base.SessionData.Set(AppListFormLogic.APPLICATIONINFOLIST, applicationInfoList    , SessionDataType.Object);
            base.SessionData.Set("SelectedIndex"                     , selectedApplicationIndex, SessionDataType.String);

            // First panel is Modify Application Panel
            base.SessionData.Set("AppWizSelectedPanelName"          , AppWizardFormLogic.PANELSTACK_PANELS[0]    , SessionDataType.String);
            base.SessionData.Set(MODIFY_APP_MANUALTYPES_MODE_KEY    , MODIFY_APP_MANUALTYPES_MODE_MODIFY         , SessionDataType.String);

            DialogResult retVal = CommonCmdWrapper.DisplayPopupDialog(PROMPT_DLG_APPLIST_WIZ_SCRIPT, PROMPT_APPLIST_WIZ_FORM, base.SessionData);
            

            // OK and Yes both accept the edit; other results leave the list box as it was.
            if(DialogResult.Yes == retVal || DialogResult.OK == retVal)
            {
                // this assumes applicationInfoList  in the session storage was modified by the user
                // dialog successfully returned data - sent data ArrayList set to add listbox
                if (base.SessionData.Get(AppListFormLogic.APPLICATIONINFOLIST, ref applicationInfoList, SessionDataType.Object) && applicationInfoList != null)
                {
                    base.CtrlUtil.SetProperty(APP_LIST_BOX, AppListFormLogic.APPLICATIONINFOLIST, applicationInfoList);
                    isApplistModified = true;
                }
            }

            // Cleared on every outcome, as in the add path.
            base.SessionData.Set(AppListFormLogic.APPLICATIONINFOLIST, null, SessionDataType.Object);
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnModifySettingsBtnClicked", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// "RemoveFromListBtn" button handler.  Calls a confirmation dialog to remove the selected application from the 
        /// application list box.  
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The argument.</param>
        private void OnRemoveFromListBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRemoveFromListBtnClicked", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
			
            // Stays None when there is no selected text, so the removal block below is skipped and
            // no prompt is shown.
            DialogResult retVal = DialogResult.None;   
            // A null or empty selected text means nothing is selected, so no confirmation dialog
            // is shown.
            string appName = base.CtrlUtil.GetProperty(APP_LIST_BOX, SELECTED_ITEM_TEXT) as string;

            if (appName != null && appName.Length != 0)
            {
                // Display prompt dialog
                base.SessionData.Set(SELECTED_APP_NAME, appName, SessionDataType.String);
                retVal = CommonCmdWrapper.DisplayPopupDialog(PROMPT_DLG_APPLIST_SCRIPT, PROMPT_REMOVE_APP, base.SessionData);
            }

            if (DialogResult.OK == retVal || DialogResult.Yes == retVal)
            {
                // The index is read again after the dialog; -1 skips the removal.
                int index = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");

                if (index != -1)
                {
                    // Remove the application from the application list. 
                    IGuiCommand functionCommand = CmdFactory.CreateCommand("FunctionInvoke");
                    if (functionCommand != null)
                    {
                        object instResults      = null;
                        bool isDefaultAioApp    = false;
                        // The default flag is read before removal, because the entry is no longer
                        // in the list once Remove has run.
                        Hashtable selectedItemValue = base.CtrlUtil.GetProperty(APP_LIST_BOX, SELECTED_ITEM_VALUE) as Hashtable;
                        if (selectedItemValue != null)
                        {
                            isDefaultAioApp = (bool)selectedItemValue[(object)DEFAULT_AIO_APP];
                        }

                        functionCommand.Set("Function Name", REMOVE);
                        functionCommand.Set("Target Control", Controls[APP_LIST_BOX]);
                        // Removal is done by the list box's Remove function at the selected index.
                        functionCommand.Set(ITEM_INDEX, index);
                        functionCommand.Execute(ref instResults);
                        // Marked modified after the Remove call without checking its result.
                        isApplistModified = true;
        
                        // When the removed entry was the default, the first remaining entry
                        // becomes the default; removing default B from A, B, C makes A the
                        // default.
                        if(isDefaultAioApp)
                        {
                            ArrayList appList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;
                            if (appList.Count >= 1)
                            {
                                Hashtable appInfo = appList[0] as Hashtable;
                                appInfo[(object)DEFAULT_AIO_APP] = true;
                            }
                            // The list is set back on the list box property after the in-place
                            // change to the first entry.
                            base.CtrlUtil.SetProperty(APP_LIST_BOX, APPLICATIONINFOLIST, appList);
                        }
                    }
                }
            }
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRemoveFromListBtnClicked", GuiLogger.Level.Debug3);
            }
        }
                
        /// <summary>
        /// Default AIO button handler.  
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The argument.</param>
        private void OnSetAioDefaultBtnClicked(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnSetAioDefaultBtnClicked", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
            
            // The selected position decides which entry becomes the default.
            int index = (int)base.CtrlUtil.GetProperty(APP_LIST_BOX, "SelectedIndex");            
            ArrayList appList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;
            if (appList != null)
            {
                // The selected entry's flag is set to true and any other entry's true flag is set
                // to false. With index 2 selected and index 0 the old default, index 0 ends false
                // and index 2 true. With index -1 no entry matches and every flag is cleared;
                // OnSelectedIndexChanged disables this button when nothing is selected.
                for (int appIndex = 0; appIndex < appList.Count; ++appIndex)
                {
                    Hashtable appInfo = appList[appIndex] as Hashtable;
                    bool isDefaultAioApp    = (bool)appInfo[(object)DEFAULT_AIO_APP];

                    if (appIndex == index)
                    {
                        appInfo[(object)DEFAULT_AIO_APP] = true;
                    }
                    else if (isDefaultAioApp)
                    {
                        appInfo[(object)DEFAULT_AIO_APP] = false;
                    }
                }
                
                // The changed list is set back on the list box property.
                base.CtrlUtil.SetProperty(APP_LIST_BOX, APPLICATIONINFOLIST, appList);
                // SelectedIndex is set again after the list is reassigned, keeping the same item
                // selected.
                base.CtrlUtil.SetProperty(APP_LIST_BOX, "SelectedIndex", index);
                isApplistModified = true;
            }
            
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnSetAioDefaultBtnClicked", GuiLogger.Level.Debug3);
            }
        }
        
        /// <summary> 
        /// Called when the help button has been clicked.  Launches the help file with the Application List User 
        /// interface help context.
        /// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The argument.</param>
		private void OnHelpClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnHelpClick", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }

            // Returns an empty string when the data store service or the value is unavailable, so
            // help is not launched.
            string helpFileName = GetHelpFileNameFromPDS();

            if (helpFileName != null && helpFileName.Length > 0)
            {
                // The form is passed as the help parent, and the topic is chosen by the constant
                // topic id.
                GenericUtil.LaunchHelp(this.ContainerControl, helpFileName, HelpNavigator.TopicId, HELP_TOPIC_ID);
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnHelpClick", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// Fetches the application list into the ApplicationListBox and records
        /// the names of the listed applications.
        /// </summary>
        private void FillAppilicationListBox()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.FillAppilicationListBox", GuiLogger.Level.Debug2);
            }
            

            // The list box's FetchApplicationList function loads the list; afterwards the list is
            // read back from the ApplicationInfoList property.
            IGuiCommand functionCmd = CmdFactory.CreateCommand("FunctionInvoke");
            object result  = null;
            if (functionCmd != null)
            {
				functionCmd.Set("Function Name", FETCH_APPLICATION_LIST);
				functionCmd.Set("Target Control", Controls[APP_LIST_BOX]);
                functionCmd.Execute(ref result);
            }

            // The recorded names are rebuilt on each fill, so OnClose deletes the names of the
            // last loaded or refreshed list and not an older one.
            existingAppNameList.Clear();
            ArrayList appList = base.CtrlUtil.GetProperty(APP_LIST_BOX, APPLICATIONINFOLIST) as ArrayList;

            foreach (Hashtable appInfo in appList)
            {
                // Each entry's NAME value is stored as is; these are the names OnClose passes to
                // DeleteApplicationInfo.
                existingAppNameList.Add(appInfo[(object)NAME]);
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.FillAppilicationListBox", GuiLogger.Level.Debug3);
            }
        }

        /// <summary>
        /// Gets help filename from the data store.
        /// </summary>
        /// <returns>string</returns>
        private string GetHelpFileNameFromPDS()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.GetHelpFileNameFromPDS", GuiLogger.Level.Debug2);
            }

            // Stays empty when the data store service is missing or the stored value is missing or
            // not a string.
            string retVal = string.Empty;

            IGuiDataStore datastore = CoreFactory.GetService(typeof(IGuiDataStore)) as IGuiDataStore;

            if (datastore != null)
            {
                // Reads the HelpFileName value under the HELP root of the GUI data store.
                object data = datastore.GetRootData("HELP", "HelpFileName", "String");
                // Values that are not strings are ignored, leaving the empty default.
                if (data != null && data is string)
                {
                    retVal = data as string;
                }
            }
            
            if (GuiLogger.IsLoggingOn)
            {
                // Logs the file name that was found, or an empty string.
                GuiLogger.Log(retVal, GuiLogger.Level.Debug6);
                GuiLogger.Log("AppListFormLogic.GetHelpFileNameFromPDS", GuiLogger.Level.Debug3);
            }

            return retVal;
        }
        
        /// <summary> 
        /// OnRefresh handler.  Called on the response event of the refresh request; clears and refills
        /// the application list box.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The argument.</param>
        private void OnRefresh(object sender, EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRefresh", GuiLogger.Level.Debug2);
                GuiLogger.Log("sender: {0}, e: {1}", GuiLogger.Level.Debug5, sender, e);
            }
      
			IGuiCommand cmd = CmdFactory.CreateCommand("FunctionInvoke");
			if (cmd != null)
			{
				object result  = null;
				// RemoveAll first empties the list box so the refill does not add to old entries.
				cmd.Set("Function Name", REMOVE_ALL);
				cmd.Set("Target Control", Controls[APP_LIST_BOX]);
				cmd.Execute(ref result);

                // Repopulate Application ListBox
                FillAppilicationListBox();
                // Set to true, so closing after a refresh writes the refreshed list back to the
                // service.
                isApplistModified = true;
			}

            // Manually enable buttons based on listbox reaction to RemoveAll and refill opp.
            OnSelectedIndexChanged(null, null);
            // Ends the wait cursor that OnRefreshBtnClicked started.
            Cursor.Current = Cursors.Default;
 
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppListFormLogic.OnRefresh", GuiLogger.Level.Debug3);
            }
        }

        # region fields
        /// <summary>
        /// Set when the user has changed the application list since it was last saved.
        /// </summary>
        private bool isApplistModified;

        /// <summary>
        /// List of Application names that are currently being displayed in the listbox.
        /// </summary>
        private ArrayList existingAppNameList = new ArrayList();
        #endregion fields
    }
}
