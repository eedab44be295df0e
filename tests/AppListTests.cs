/*
 * These tests drive the application list window and its wizard through GuiTest helpers. The
 * constructor stores two applications, A then B, asks SERVICE_APP_ENUM to read them, and shows the
 * main window. Each test then opens windows from menus and buttons and reads list boxes as lines
 * joined by "|". It waits for every modal dialog to unwind fully before it checks anything.
 * PickProgram stands in for the OpenFileDlg command so the wizard receives a fixed path. Dispose
 * puts that command back and rewrites the settings file captured at construction.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Almeto.Drones.AppEnum;
using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Xunit;

namespace Almeto.Tests
{
    /// <summary> The file dialog, answered as a user who picks Program would. </summary>
    public class PickProgram : GuiCommand
    {
        /// <summary>
        /// Static, so it must be set before the wizard runs the command; only the third test sets
        /// it.
        /// </summary>
        public static string Program;

        public override bool Execute(ref object result)
        {
            // A one-element array under "FileNames" gives the wizard exactly one picked program.
            values_.Set("FileNames", new string[] { Program });
            result = true;
            return true;
        }
    }

    /// <summary>
    /// The application list window and its wizard, opened from the main window's menu, over the
    /// application list SERVICE_APP_ENUM keeps.
    /// </summary>
    public class AppListTests : GuiTest
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the settings file
        /// before Keep changes the store.
        /// </summary>
        private string settings_ = File.ReadAllText(PersistentDataStore.DefaultPath);

        public AppListTests()
        {
            // The order here is what the tests expect as "A|B".
            Keep(AppEnumDrone.APP_LIST_KEY, App("/opt/a", "A"), App("/opt/b", "B"));
            ShowMain();
        }

        private static DataStore App(string name, string alias)
        {
            DataStore app = new DataStore();
            app.Set("NAME", name);
            app.Set("ALIAS", alias);
            return app;
        }

        /// <summary> Puts the list in the store under the key and has the service read it again. </summary>
        private void Keep(string key, params DataStore[] apps)
        {
            // The params array is copied into a new ArrayList, which becomes the stored list.
            Host.PersistentDataStore.Set(PDSRootKey.PRODUCT, key, new ArrayList(apps));
            Host.SendWithReply("SERVICE_APP_ENUM", new GenericMessage("MSG_APP_ENUM_REFRESH_REQ"));
        }

        private void Open(string container, string opener, string name)
        {
            Click(container, opener, false);
            // The form shows up asynchronously after the click, so the test polls for it.
            WaitUntil(() => Form(name) != null);
        }

        private string Lines(string container, string list)
        {
            ListBox box = (ListBox)((GuiControl)Ctrl(container, list)).Target;
            // Items are read on the UI thread. Two items give "A|B", and an empty list gives "".
            return (string)OnUi(() => string.Join("|", new ArrayList(box.Items).ToArray()));
        }

        private void Set(string container, string name, string property, object value)
        {
            IGuiControl control = Ctrl(container, name);
            OnUi(() => control.SetProperty(property, value));
        }

        /// <summary> How deep the UI thread runs in dialogs' loops where the code is called. </summary>
        private int Dialogs()
        {
            // Split returns one more piece than there are "Form.ShowDialog" frames. Outside any
            // dialog it returns 1, and inside one dialog it returns 2.
            return (int)OnUi(() => Environment.StackTrace.Split(new string[] { "Form.ShowDialog" }, StringSplitOptions.None).Length);
        }

        /// <summary>
        /// A dialog's loop ends only at the next window message after it hides, and its opener goes
        /// on from there: the test waits for that as well.
        /// </summary>
        private void Close(string container, string button)
        {
            // The depth is taken before the click, so the wait below ends only once this dialog's
            // loop has returned.
            int dialogs = Dialogs();
            Click(container, button);
            WaitUntil(() => Form(container) == null && Dialogs() < dialogs);
        }

        private ArrayList Stored()
        {
            // This reads back the list as the window saved it under the same key that Keep writes.
            return (ArrayList)Host.PersistentDataStore.Get(PDSRootKey.PRODUCT, AppEnumDrone.APP_LIST_KEY);
        }

        [Fact]
        public void ListWindowMovesSetsDefaultRemovesModifiesAndSavesOnClose()
        {
            Open("Main", "AppListMenu", "AppListForm");
            Assert.Equal("A|B", Lines("AppListForm", "AppListBox"));
            // Index 1 is B, the last item, so it cannot move down.
            Set("AppListForm", "AppListBox", "SelectedIndex", 1);
            Assert.False((bool)Prop("AppListForm", "MoveDownBtn", "Enabled"));
            Click("AppListForm", "MoveUpBtn");
            // The default is shown in the list as a "  (default)" suffix after the name.
            Click("AppListForm", "SetAioDefaultBtn");
            Assert.Equal("B  (default)|A", Lines("AppListForm", "AppListBox"));

            Open("AppListForm", "ModifySettingsBtn", "AppListManualTypesPanel");
            // Renaming in the modify panel changes the alias, not the NAME path, as the stored
            // entry checked below shows.
            Set("AppListManualTypesPanel", "AppName", "Text", "Bee");
            Close("AppListManualTypesPanel", "NextBtn");
            // After the move, index 1 is A.
            Set("AppListForm", "AppListBox", "SelectedIndex", 1);
            Open("AppListForm", "RemoveFromListBtn", "PromptRemoveApp");
            Assert.Equal("Do you want to remove the application 'A'?", Prop("PromptRemoveApp", "PromptRemoveAppLbl", "Text"));
            // Answering No leaves the list as it was.
            Close("PromptRemoveApp", "NoBtn");
            Assert.Equal("Bee  (default)|A", Lines("AppListForm", "AppListBox"));
            Open("AppListForm", "RemoveFromListBtn", "PromptRemoveApp");
            Close("PromptRemoveApp", "YesBtn");
            Assert.Equal("Bee  (default)", Lines("AppListForm", "AppListBox"));

            // Closing the window is what writes the list to the store: one entry remains, with
            // DEFAULT_AIO_APP set to true.
            Close("AppListForm", "CloseBtn");
            DataStore saved = (DataStore)Assert.Single(Stored());
            Assert.Equal(new object[] { "/opt/b", "Bee", true }, new object[] { saved.Get("NAME"), saved.Get("ALIAS"), saved.Get("DEFAULT_AIO_APP") });
            // Reopening the window shows the saved list, default marker included.
            Open("Main", "AppListMenu", "AppListForm");
            Assert.Equal("Bee  (default)", Lines("AppListForm", "AppListBox"));
            Close("AppListForm", "CloseBtn");
        }

        [Fact]
        public void RefreshShowsTheListTheServiceKeeps()
        {
            Open("Main", "AppListMenu", "AppListForm");
            Set("AppListForm", "AppListBox", "SelectedIndex", 0);
            // The move changes only the window's copy, B|A; nothing is saved yet.
            Click("AppListForm", "MoveDownBtn");
            Assert.Equal("B|A", Lines("AppListForm", "AppListBox"));
            Click("AppListForm", "RefreshAppListBoxBtn");
            // The refresh reloads asynchronously from the service, which still holds A|B.
            WaitUntil(() => Lines("AppListForm", "AppListBox") == "A|B");
            Close("AppListForm", "CloseBtn");
        }

        [Fact]
        public void WizardAddsABrowsedProgramAndRefusesAnEmptyOrTakenName()
        {
            PickProgram.Program = "/opt/tools/viewer.sh";
            CommandFactory.AddCommand("OpenFileDlg", typeof(PickProgram));
            Open("Main", "AppListMenu", "AppListForm");
            Open("AppListForm", "AddApplicationBtn", "ApplicationHowAddPanel");
            Set("ApplicationHowAddPanel", "HowAddManualRadio", "Checked", true);
            Click("ApplicationHowAddPanel", "OkBtn");
            WaitUntil(() => (bool)Prop("AppListManualTypesPanel", "AppListManualTypesPanel", "Visible"));
            // The proposed name is the file name part of the picked path.
            Assert.Equal("viewer.sh", Prop("AppListManualTypesPanel", "AppName", "Text"));
            Assert.Equal("Application 1 of 1: viewer.sh", Prop("AppListManualTypesPanel", "AppListWizLblApp", "Text"));
            // Both values open the error dialog. "a" collides with the listed "A", so the name
            // check ignores case.
            foreach (string name in new string[] { "", "a" })
            {
                Set("AppListManualTypesPanel", "AppName", "Text", name);
                Open("AppListManualTypesPanel", "NextBtn", "ErrorDuplicateAppName");
                Close("ErrorDuplicateAppName", "OkBtn");
            }
            Set("AppListManualTypesPanel", "AppName", "Text", "Viewer");
            CheckedListBox types = (CheckedListBox)((GuiControl)Ctrl("AppListManualTypesPanel", "SupportedFileTypes")).Target;
            // Checking index 1 selects ".jpg", the first supported type asserted below.
            OnUi(() => { types.SetItemChecked(1, true); return null; });
            Close("AppListManualTypesPanel", "NextBtn");
            Assert.Equal("A|B|Viewer", Lines("AppListForm", "AppListBox"));
            // The third entry of ApplicationInfoList is the added application, held as a
            // Hashtable.
            Hashtable added = (Hashtable)((ArrayList)Prop("AppListForm", "AppListBox", "ApplicationInfoList"))[2];
            Assert.Equal(new object[] { "/opt/tools/viewer.sh", ".jpg" }, new object[] { added["NAME"], ((ArrayList)added["SUPPORTED_FILE_TYPE_LIST"])[0] });
            Close("AppListForm", "CloseBtn");
        }

        [Fact]
        public void WizardAddsDetectedApplicationsNotYetListed()
        {
            // Temp files give real, existing paths for the detected applications.
            string listed = Path.GetTempFileName();
            string found = Path.GetTempFileName();
            try
            {
                DataStore detected = App(found, "Found");
                detected.Set("SUPPORTED_FILE_TYPE_LIST", new ArrayList { ".png", ".txt" });
                // Three applications are registered: one already in the app list, one whose path
                // does not exist, and the detected one.
                Keep("/AppEnum/ALMETO_REGISTERED_APP_LIST/", App(listed, "Listed"), App("/no/such/program", "Missing"), detected);
                // Only "Listed" is in the app list, so the wizard offers just "Found".
                Keep(AppEnumDrone.APP_LIST_KEY, App(listed, "Listed"));
                Open("Main", "AppListMenu", "AppListForm");
                Open("AppListForm", "AddApplicationBtn", "AppListApplicationAutoPanel");
                Click("ApplicationHowAddPanel", "OkBtn");
                WaitUntil(() => Lines("AppListApplicationAutoPanel", "DetectedApps") == "Found");
                Assert.Equal("The search is done. Check the applications to add, then click Next.", Prop("AppListApplicationAutoPanel", "AppListWizLbl3", "Text"));
                // Next stays disabled until an application is checked.
                Assert.False((bool)Prop("AppListApplicationAutoPanel", "NextBtn", "Enabled"));
                CheckedListBox apps = (CheckedListBox)((GuiControl)Ctrl("AppListApplicationAutoPanel", "DetectedApps")).Target;
                OnUi(() => { apps.SetItemChecked(0, true); return null; });
                WaitUntil(() => (bool)Prop("AppListApplicationAutoPanel", "NextBtn", "Enabled"));
                Click("AppListApplicationAutoPanel", "NextBtn");
                Assert.Equal("Found", Prop("AppListManualTypesPanel", "AppName", "Text"));
                CheckedListBox types = (CheckedListBox)((GuiControl)Ctrl("AppListManualTypesPanel", "SupportedFileTypes")).Target;
                // Indices 2 and 5 are the detected application's ".png" and ".txt".
                Assert.Equal(new object[] { 2, 5 }, (object[])OnUi(() => new object[] { types.CheckedIndices[0], types.CheckedIndices[1] }));
                // Unchecking ".txt" leaves ".png" as the only checked type, and that type becomes
                // the default.
                OnUi(() => { types.SetItemChecked(5, false); return null; });
                Click("AppListManualTypesPanel", "SetAsDefFileType");
                Close("AppListManualTypesPanel", "NextBtn");
                Assert.Equal("Listed|Found", Lines("AppListForm", "AppListBox"));
                Hashtable added = (Hashtable)((ArrayList)Prop("AppListForm", "AppListBox", "ApplicationInfoList"))[1];
                Assert.Equal(new ArrayList { ".png" }, added["DEFAULT_FILE_TYPE_LIST"]);
                Close("AppListForm", "CloseBtn");
            }
            finally
            {
                // The finally block deletes both temp files even when an assertion fails.
                File.Delete(listed);
                File.Delete(found);
            }
        }

        public override void Dispose()
        {
            // This restores the real file dialog command that the third test replaced.
            CommandFactory.AddCommand("OpenFileDlg", typeof(OpenFileDlgCommand));
            base.Dispose();
            // Writing the file last means the captured text replaces whatever base.Dispose left in
            // it.
            File.WriteAllText(PersistentDataStore.DefaultPath, settings_);
        }
    }
}
