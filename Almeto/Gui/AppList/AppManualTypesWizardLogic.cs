/*
 * Drives one page of an application wizard where the user picks which file types an application
 * supports, renames it, and may mark the checked types as its defaults. When the page is shown,
 * the mode, the application list and the current position are read from session data. The heading,
 * the app-name box and the checked-list state are then filled from the current application's
 * Hashtable. Next checks the name against every other entry's ALIAS, writes the checked types and
 * the name back into that Hashtable, and then either closes the form or, in AUTO mode, moves on to
 * the next new application. Back and Cancel switch to another panel or close with Cancel, and
 * every handler relies on screenMode, modIndex and isDataCorrectlyRead as set by ReadSessionData.
 */
using System.Windows.Forms;
using Almeto.Gui.Core;
using Almeto.Framework.Public;
using System.Collections;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
    /// <summary>
    /// Page logic bound to the panel named by ContainerName; the base class supplies the Controls,
    /// CtrlUtil, SessionData and ContainerControl members used throughout.
    /// </summary>
    public class AppManualTypesWizardLogic : PritaViaLogicBase
    {
        /// <summary>
        /// Control names passed to CtrlUtil when handlers are registered; each must match a control
        /// on the panel for its registration to succeed.
        /// </summary>
        private const string BACK_BTN = "BackBtn";
        private const string NEXT_BTN = "NextBtn";
        private const string CANCEL_BTN = "CancelBtn";
        private const string APPLIST_WIZ_LBLAPP = "AppListWizLblApp";
        private const string APPLIST_WIZ_LBLMSG1 = "AppListWizLblMsg1";
        private const string APP_NAME = "AppName";
        private const string APPLISTWIZ_LBLMSG2 = "AppListWizLblMsg2";
        private const string SET_AS_DEF_FILETYPE = "SetAsDefFileType";
        private const string CHECKEDLIST_BOX_VALUE = "CheckedListBoxValue";
        /// <summary>
        /// The full application list, each entry a Hashtable holding ALIAS and the supported and
        /// default file-type lists; ReadSessionData replaces it with the session copy, and in AUTO
        /// mode each accepted Next adds one entry to it.
        /// </summary>
        private ArrayList appInfoList = new ArrayList();
        private const string APPLISTWIZLBLAPP = "AppListWizLblApp";
        /// <summary>
        /// String-table key for the heading format; SetAppText loads it from strings2.xml and
        /// formats it with the alias and two counter values.
        /// </summary>
        private const string APPLISTWIZLBLAPP_FORMAT = "AppListWizardStringTable.LABEL1";
        private const string SUPPORTEDFILETYPES = "SupportedFileTypes";
        /// <summary>
        /// Function name passed to AppWizardFormLogic.FunctionInvoke to get the checked items of
        /// the file-type list as an ArrayList of DataStore objects.
        /// </summary>
        internal const string GETCHECKEDITEMS = "GetCheckedItems";
        private const string SETASDEFFILETYPE = "SetAsDefFileType";
        private const string ITEMCHECK = "ItemCheck";
        /// <summary>
        /// Position of the application being edited: it indexes appInfoList in MANUAL and MODIFY
        /// modes and appNewItems in AUTO mode, where it starts at 0 and advances on each accepted
        /// Next; -1 means no selection has been read.
        /// </summary>
        private int modIndex = -1;
        /// <summary>
        /// Hashtables of the applications being created in AUTO mode, visited one at a time through
        /// modIndex.
        /// </summary>
        private ArrayList appNewItems = new ArrayList();
        /// <summary>
        /// Set in RegisterEvents from the container; CloseForm does nothing while it is null, for
        /// example when the container is not an IGuiForm.
        /// </summary>
        private IGuiForm wizForm;

        private const string APPNAME = "AppName";
        /// <summary>
        /// Mode string read from session data; the three known values choose the panel navigation,
        /// which list modIndex refers to and how the heading counters are formed, and any other
        /// value makes the handlers only log an error.
        /// </summary>
        private string screenMode = string.Empty;
        /// <summary>
        /// Guards every read of the lists through modIndex; ReadSessionData decides when it becomes
        /// true.
        /// </summary>
        private bool isDataCorrectlyRead = false;

        /// <summary>
        /// This page is the first panel of the wizard's panel stack; Back switches from this same
        /// name to panel 1 or panel 2.
        /// </summary>
        protected override string ContainerName { get { return AppWizardFormLogic.PANELSTACK_PANELS[0]; } }

        /// <summary>
        /// ReadSessionData must run first because the three calls after it all depend on
        /// screenMode, modIndex and the flag it sets; the check state is restored before the button
        /// state so that the Set-as-default button reflects the restored checks.
        /// </summary>
        protected override void OnShown()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnShown", GuiLogger.Level.method_enter);
            }

            base.OnShown();
            ReadSessionData();
            SetAppText();
            SetItemCheckState();
            SetDefFileTypeButtonState();

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnShown", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Uses &amp;= so that every registration is still attempted after one fails; the method
        /// returns false if the base registration or any of the five handler registrations failed.
        /// </summary>
        public override bool RegisterEvents(IGuiContainerControl containerControl)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.RegisterEvents", GuiLogger.Level.method_enter);
                GuiLogger.Log("containerControl: {0} ", GuiLogger.Level.method_param, containerControl);
            }

            bool result = base.RegisterEvents(containerControl);
            // Kept for CloseForm; a container that is not an IGuiForm leaves it null, and the form
            // then cannot be closed from this page.
            wizForm = containerControl as IGuiForm;

            result &= (base.CtrlUtil.RegisterControlEvent(BACK_BTN, "Click", new System.EventHandler(this.OnBackBtnClick)));
            result &= (base.CtrlUtil.RegisterControlEvent(NEXT_BTN, "Click", new System.EventHandler(this.OnNextBtnClick)));
            result &= (base.CtrlUtil.RegisterControlEvent(CANCEL_BTN, "Click", new System.EventHandler(this.OnCancelBtnClick)));
            result &= (base.CtrlUtil.RegisterControlEvent(SET_AS_DEF_FILETYPE, "Click", new System.EventHandler(this.OnSetAsDefFileTypeBtnClick)));
            result &= (base.CtrlUtil.RegisterControlEvent(SUPPORTEDFILETYPES, ITEMCHECK, new System.EventHandler(this.OnItemChecked)));

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.RegisterEvents", GuiLogger.Level.method_leave);
            }

            return result;
        }

        /// <summary>
        /// Each check or uncheck in the file-type list re-evaluates whether the Set-as-default
        /// button is enabled.
        /// </summary>
        private void OnItemChecked(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnItemChecked", GuiLogger.Level.method_enter);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.method_param, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.method_param, e);
            }

            SetDefFileTypeButtonState();

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnItemChecked", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Back returns to the panel that led here: panel 1 in MANUAL mode and panel 2 in AUTO
        /// mode. MODIFY mode has no earlier panel, so Back closes the form with Cancel. In AUTO
        /// mode, entries already added to appInfoList by earlier Next clicks stay there.
        /// </summary>
        private void OnBackBtnClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnBackBtnClick", GuiLogger.Level.method_enter);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.method_param, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.method_param, e);
            }

            switch (screenMode)
            {
                case "MODIFY_APP_MANUALTYPES_MODE_MANUAL": // Manually select a filetype for App(s)
                    {
                        CommonCmdWrapper.ChangePanel(base.ContainerControl, AppWizardFormLogic.PANELSTACK_PANELS[0], AppWizardFormLogic.PANELSTACK_PANELS[1]);
                    }
                    break;

                case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                    {
                        CloseForm(DialogResult.Cancel);
                    }
                    break;

                case "MODIFY_APP_MANUALTYPES_MODE_AUTO": // AutoCreate new Apps
                    {
                        CommonCmdWrapper.ChangePanel(base.ContainerControl, AppWizardFormLogic.PANELSTACK_PANELS[0], AppWizardFormLogic.PANELSTACK_PANELS[2]);
                    }
                    break;

                default:
                    {
                        if (GuiLogger.IsLoggingOn)
                        {
                            GuiLogger.Log("AppManualTypesWizardLogic.OnBackBtnClick - Invalid scren mode", GuiLogger.Level.error);
                        }
                    }
                    break;
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnBackBtnClick", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// In MANUAL and MODIFY modes Next saves the single selected entry and closes with Yes only
        /// when the name is accepted; a rejected name leaves the page open for correction.
        /// </summary>
        private void OnNextBtnClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnNextBtnClick", GuiLogger.Level.method_enter);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.method_param, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.method_param, e);
            }

            switch (screenMode)
            {
                case "MODIFY_APP_MANUALTYPES_MODE_MANUAL":
                case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                    {
                        if (UpdateIndexData(modIndex))
                        {
                            CloseForm(DialogResult.Yes);
                        }
                    }
                    break;

                case "MODIFY_APP_MANUALTYPES_MODE_AUTO":
                    {
                        // AUTO mode adds the current new item to appInfoList first.
                        // UpdateIndexData always indexes appInfoList, and the duplicate check
                        // skips the given index, so both treat the added item as the entry being
                        // edited. The added object is the same Hashtable that appNewItems holds.
                        int newIndex = appInfoList.Add(appNewItems[modIndex]);
                        if (UpdateIndexData(newIndex))
                        {
                            // Example with three new items: accepted Next clicks move modIndex
                            // from 0 to 1 to 2 to 3, and at 3 the form closes with Yes; before
                            // that, the page is refilled for the next item.
                            modIndex++;
                            if (modIndex == appNewItems.Count)
                            {
                                CloseForm(DialogResult.Yes);
                            }
                            else
                            {
                                SetAppText();
                                SetItemCheckState();
                                SetDefFileTypeButtonState();
                            }
                        }
                        else
                        {
                            // A rejected name removes the item just added, so the next attempt can
                            // add it again without the list holding it twice.
                            appInfoList.RemoveAt(newIndex);
                        }
                    }
                    break;

                default:
                    {
                        if (GuiLogger.IsLoggingOn)
                        {
                            GuiLogger.Log("AppManualTypesWizardLogic.OnNextBtnClick - Invalid scren mode", GuiLogger.Level.error);
                        }
                    }
                    break;
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnNextBtnClick", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Replaces the current application's DEFAULT_FILE_TYPE_LIST with the values of the
        /// currently checked items. This changes the Hashtable in memory only; it neither validates
        /// the name nor advances the page.
        /// </summary>
        private void OnSetAsDefFileTypeBtnClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnSetAsDefFileTypeBtnClick", GuiLogger.Level.method_enter);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.method_param, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.method_param, e);
            }

            IGuiControl SupportedFileTypes = base.Controls[SUPPORTEDFILETYPES];
            if (SupportedFileTypes != null)
            {
                ArrayList valToCheck = AppWizardFormLogic.FunctionInvoke(GETCHECKEDITEMS, SupportedFileTypes) as ArrayList;
                // Nothing is written unless session data was read correctly and the checked items
                // came back as an ArrayList.
                if (isDataCorrectlyRead && valToCheck != null)
                {
                    // In AUTO mode modIndex indexes appNewItems.
                    Hashtable appInfoHashTable = (screenMode == "MODIFY_APP_MANUALTYPES_MODE_AUTO" ? appNewItems : appInfoList)[modIndex] as Hashtable;
                    if (appInfoHashTable != null)
                    {
                        ArrayList DefFileTypeList = appInfoHashTable["DEFAULT_FILE_TYPE_LIST"] as ArrayList;
                        // Clearing first makes the list match the current checks instead of piling
                        // up values from earlier clicks.
                        DefFileTypeList.Clear();

                        foreach (DataStore ds in valToCheck)
                        {
                            string fileType = ds.Get(CHECKEDLIST_BOX_VALUE) as string;
                            DefFileTypeList.Add(fileType);
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnSetAsDefFileTypeBtnClick", GuiLogger.Level.method_leave);
            }
        }

        protected virtual void OnCancelBtnClick(object sender, System.EventArgs e)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnCancelBtnClick", GuiLogger.Level.method_enter);
                GuiLogger.Log("sender: {0} ", GuiLogger.Level.method_param, sender);
                GuiLogger.Log("e: {0} ", GuiLogger.Level.method_param, e);
            }

            CloseForm(DialogResult.Cancel);
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.OnCancelBtnClick", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Writes the heading and the AppName box from the current entry's ALIAS; nothing changes
        /// if the data was not read, the format string did not load or the entry is not a
        /// Hashtable.
        /// </summary>
        private void SetAppText()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetAppText", GuiLogger.Level.method_enter);
            }

            if (isDataCorrectlyRead)
            {
                string appNameTextStr = GenericUtil.LoadString(APPLISTWIZLBLAPP_FORMAT, "strings2.xml");
                if (appNameTextStr != null)
                {
                    switch (screenMode)
                    {
                        case "MODIFY_APP_MANUALTYPES_MODE_MANUAL": // Manually select a filetype for App(s)
                        case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                            {
                                Hashtable appInfoHashTable = appInfoList[modIndex] as Hashtable;
                                if (appInfoHashTable == null)
                                {
                                    break;
                                }
                                else
                                {
                                    string appAlias = appInfoHashTable["ALIAS"] as string;
                                    // Single-entry modes pass 1 and 1 as the two counter
                                    // arguments.
                                    string appNameText = string.Format(appNameTextStr, appAlias, 1, 1);
                                    base.CtrlUtil.SetControlText(APPLISTWIZLBLAPP, appNameText);
                                    base.CtrlUtil.SetControlText(APPNAME, appAlias);
                                }
                            }
                            break;
                        case "MODIFY_APP_MANUALTYPES_MODE_AUTO": // AutoCreate new Apps
                            {
                                Hashtable appInfoHashTable = appNewItems[modIndex] as Hashtable;
                                if (appInfoHashTable == null)
                                {
                                    break;
                                }
                                else
                                {
                                    string appAlias = appInfoHashTable["ALIAS"] as string;
                                    // AUTO mode passes a one-based position and the total: for the
                                    // second of three new items modIndex is 1, which gives 2 and
                                    // 3.
                                    string appNameText = string.Format(appNameTextStr, appAlias, (modIndex + 1), appNewItems.Count);
                                    base.CtrlUtil.SetControlText(APPLISTWIZLBLAPP, appNameText);
                                    base.CtrlUtil.SetControlText(APPNAME, appAlias);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }


            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetAppText", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Leaves the button unchanged when the list control is missing or the checked items cannot
        /// be read as an ArrayList.
        /// </summary>
        private void SetDefFileTypeButtonState()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetDefFileTypeButtonState", GuiLogger.Level.method_enter);
            }

            IGuiControl SupportedFileTypes = base.Controls[SUPPORTEDFILETYPES];
            if (SupportedFileTypes != null)
            {
                ArrayList targetValues = AppWizardFormLogic.FunctionInvoke(GETCHECKEDITEMS, SupportedFileTypes) as ArrayList;
                if (targetValues != null)
                {
                    // Enabled only if at least 1 item is checked
                    base.CtrlUtil.SetProperty(SET_AS_DEF_FILETYPE, "Enabled", !(targetValues.Count == 0));
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetDefFileTypeButtonState", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Checks the items named in the current entry's SUPPORTED_FILE_TYPE_LIST, taking the entry
        /// from appInfoList or, in AUTO mode, from appNewItems; the result of SetItemCheck is not
        /// used.
        /// </summary>
        private void SetItemCheckState()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetItemCheckState", GuiLogger.Level.method_enter);
            }

            if (isDataCorrectlyRead)
            {
                switch (screenMode)
                {
                    case "MODIFY_APP_MANUALTYPES_MODE_MANUAL": // Manually select a filetype for App(s)
                    case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                        {
                            Hashtable appInfoHashTable = appInfoList[modIndex] as Hashtable;
                            if (appInfoHashTable == null)
                            {
                                break;
                            }
                            else
                            {
                                ArrayList SupportedFileTypeList = appInfoHashTable["SUPPORTED_FILE_TYPE_LIST"] as ArrayList;
                                SetItemCheck(SupportedFileTypeList, true);
                            }
                        }
                        break;

                    case "MODIFY_APP_MANUALTYPES_MODE_AUTO": // AutoCreate new Apps
                        {
                            Hashtable appInfoHashTable = appNewItems[modIndex] as Hashtable;
                            if (appInfoHashTable == null)
                            {
                                break;
                            }
                            else
                            {
                                ArrayList SupportedFileTypeList = appInfoHashTable["SUPPORTED_FILE_TYPE_LIST"] as ArrayList;
                                SetItemCheck(SupportedFileTypeList, true);
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetItemCheckState", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// The three values read here drive every other method. isDataCorrectlyRead is set to true
        /// only if, depending on the mode, the list is non-empty and a selected index was read
        /// (MANUAL and MODIFY), or the list is there and the new-item list is non-empty (AUTO). For an unknown mode
        /// or missing session data the flag stays false, so the page displays and saves nothing.
        /// </summary>
        private void ReadSessionData()
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.ReadSessionData", GuiLogger.Level.method_enter);
            }

            // Without session data nothing is read and the fields keep their initial values: an
            // empty mode, an index of -1 and a false flag, so the handlers take their default
            // branches.
            if (base.SessionData != null)
            {
                base.SessionData.Get("MODIFY_APP_MANUALTYPES_MODE_KEY", out screenMode, Almeto.Gui.Core.SessionDataType.String);
                switch (screenMode)
                {
                    case "MODIFY_APP_MANUALTYPES_MODE_MANUAL": // Manually select a filetype for App(s)
                    case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                        {
                            base.SessionData.Get("ApplicationInfoList", out appInfoList, Almeto.Gui.Core.SessionDataType.Serializable);
                            base.SessionData.Get("SelectedIndex", out modIndex, Almeto.Gui.Core.SessionDataType.String);
                            // Example: a list of four entries with SelectedIndex 2 sets the flag,
                            // while an empty list or an index of -1 clears it.
                            if (!((appInfoList == null) || (appInfoList.Count == 0) || (modIndex == -1)))
                            {
                                isDataCorrectlyRead = true;
                            }
                            else
                            {
                                isDataCorrectlyRead = false;
                            }
                        }
                        break;

                    case "MODIFY_APP_MANUALTYPES_MODE_AUTO": // AutoCreate new Apps
                        {
                            base.SessionData.Get("ApplicationInfoList", out appInfoList, Almeto.Gui.Core.SessionDataType.Serializable);
                            base.SessionData.Get("AppWizNewList", out appNewItems, Almeto.Gui.Core.SessionDataType.String);
                            // AUTO mode always starts at the first new item, whatever selection
                            // was stored.
                            modIndex = 0;
                            if (!((appInfoList == null) || (appNewItems == null) || (appNewItems.Count == 0)))
                            {
                                isDataCorrectlyRead = true;
                            }
                            else
                            {
                                isDataCorrectlyRead = false;
                            }
                        }
                        break;

                    default:
                        {
                            if (GuiLogger.IsLoggingOn)
                            {
                                GuiLogger.Log("AppManualTypesWizardLogic.ReadSessionData - Invalid scren mode", GuiLogger.Level.error);
                            }
                        }
                        break;
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.ReadSessionData", GuiLogger.Level.method_leave);
            }
        }

        /// <summary>
        /// Sends the file-type list control a SetItemCheck function call carrying the values to set
        /// and the check state. It returns true only when the command factory, the command and the
        /// control all exist and Execute outputs a non-null object.
        /// </summary>
        public bool SetItemCheck(ArrayList valList, bool bCheck)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetItemCheck", GuiLogger.Level.method_enter);
            }

            bool result = false;

            // 1. Use CommandFactory to create a FunctionInvoke Command 
            ICommandFactory cmdFac = CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory;
            if (cmdFac != null)
            {
                IGuiCommand cmd = cmdFac.CreateCommand("FunctionInvoke");

                // 2. Always validate if IGuiCommand object is created  
                if (cmd != null)
                {
                    IGuiControl SupportedFileTypes = base.Controls[SUPPORTEDFILETYPES];
                    if (SupportedFileTypes != null)
                    {
                        // 3. Set the arguments into IGuiCommand object
                        cmd.Set("Function Name", "SetItemCheck");
                        cmd.Set("Target Control", SupportedFileTypes);
                        cmd.Set("valToCheck", valList);
                        cmd.Set("checkState", bCheck);

                        // 4. The Execute() method of IGuiCommand actually executes the Command
                        object temp = null;
                        cmd.Execute(out temp);
                        if (temp != null)
                        {
                            result = true;
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.SetItemCheck", GuiLogger.Level.method_leave);
            }

            return result;
        }

        /// <summary>
        /// Writes the checked file types and the AppName text into appInfoList[index]. The return
        /// value is the name-check result alone, so it is true even when the control, the checked
        /// items or the entry are unavailable and nothing was written.
        /// </summary>
        private bool UpdateIndexData(int index)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.UpdateIndexData", GuiLogger.Level.method_enter);
            }

            bool bRetVal = false;
            bRetVal = NoDuplicateNameFound(index);

            if (bRetVal)
            {
                // Save the result
                IGuiControl SupportedFileTypes = base.Controls[SUPPORTEDFILETYPES];
                if (SupportedFileTypes != null)
                {
                    ArrayList targetValues = AppWizardFormLogic.FunctionInvoke(GETCHECKEDITEMS, SupportedFileTypes) as ArrayList;
                    if (isDataCorrectlyRead && targetValues != null)
                    {
                        Hashtable appInfoHashTable = appInfoList[index] as Hashtable;
                        if (appInfoHashTable != null)
                        {
                            switch (screenMode)
                            {
                                case "MODIFY_APP_MANUALTYPES_MODE_MANUAL": // Manually select a filetype for App(s)
                                case "MODIFY_APP_MANUALTYPES_MODE_MODIFY":
                                case "MODIFY_APP_MANUALTYPES_MODE_AUTO": // AutoCreate new Apps
                                    {
                                        ArrayList SupportedFileTypeList = appInfoHashTable["SUPPORTED_FILE_TYPE_LIST"] as ArrayList;
                                        // Cleared and refilled so that the saved list equals
                                        // exactly the checked items; for example, checking two of
                                        // five items leaves a list of two values, in the order
                                        // GetCheckedItems returns them.
                                        SupportedFileTypeList.Clear();

                                        foreach (DataStore ds in targetValues)
                                        {
                                            string fileType = ds.Get(CHECKEDLIST_BOX_VALUE) as string;
                                            SupportedFileTypeList.Add(fileType);
                                        }

                                        // Update AppName too.
                                        string appName = base.CtrlUtil.GetControlText(APPNAME);
                                        // Stores the typed name as ALIAS only after the duplicate
                                        // check has accepted it.
                                        appInfoHashTable["ALIAS"] = appName;

                                    }
                                    break;
                                default:
                                    {
                                        if (GuiLogger.IsLoggingOn)
                                        {
                                            GuiLogger.Log("AppManualTypesWizardLogic.UpdateIndexData - Invalid scren mode", GuiLogger.Level.error);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.UpdateIndexData", GuiLogger.Level.method_leave);
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns true when the AppName text is non-empty and differs, ignoring case, from the
        /// ALIAS of every other entry in appInfoList; an empty name and a clash both show the same
        /// error dialog and return false.
        /// </summary>
        private bool NoDuplicateNameFound(int index)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.NoDuplicateNameFound", GuiLogger.Level.method_enter);
            }

            string appName = base.CtrlUtil.GetControlText(APPNAME);
            bool nameRejected = false;

            // Check Name is not empty string
            if ((appName != null) && (appName != string.Empty))
            {
                for (int i = 0; i < appInfoList.Count; i++)
                {
                    // skip comparison if we're looking at the chosen item
                    if (i != index)
                    {
                        Hashtable appInfoHashTable = appInfoList[i] as Hashtable;
                        string appAlias = appInfoHashTable["ALIAS"] as string;
                        // ToLowerInvariant on both sides makes the match case-insensitive. With
                        // "Editor" at entry 0 and "editor" typed for entry 1, the name is
                        // rejected, while typing "Editor" again for entry 0 itself is accepted.
                        if (appAlias.ToLowerInvariant() == appName.ToLowerInvariant())
                        {
                            nameRejected = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                nameRejected = true;
            }

            if (nameRejected)
            {
                CommonCmdWrapper.DisplayPopupDialog("AppListDlgs.xml", "AppListDlgs.ErrorDuplicateAppName");
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.NoDuplicateNameFound", GuiLogger.Level.method_leave);
            }

            return !nameRejected;
        }

        /// <summary>
        /// Sets the form's DialogResult property before Close so that the caller reading the result
        /// sees Yes after a successful save, or Cancel.
        /// </summary>
        private void CloseForm(DialogResult dlgResult)
        {
            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.CloseForm", GuiLogger.Level.method_enter);
            }

            if (wizForm != null)
            {
                (wizForm as IGuiControl).SetProperty("DialogResult", dlgResult);
                wizForm.Close();
            }

            if (GuiLogger.IsLoggingOn)
            {
                GuiLogger.Log("AppManualTypesWizardLogic.CloseForm", GuiLogger.Level.method_leave);
            }
        }
    }
}
