/*
 * Drives the GUI layer end to end. The GuiTest base loads every drone the store lists and starts
 * the layer on an STA thread of its own. Each test then finds controls on visible forms, reads
 * their properties and raises their events by reflection, with every step marshalled onto that UI
 * thread through Gui.Invoke. Results are checked through the selected panel, the main form's
 * session and the messages that reach the services a test listens to, with WaitUntil polling
 * wherever the screen fills in asynchronously. SilentGuiTests instead boots the whole application
 * layer silently and shows the window through a SERVICE_GUI message.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Almeto.Drones.ComxMarshalling;
using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Xunit;

namespace Almeto.Tests
{
    /// <summary>
    /// Loads the drones the store lists, runs the GUI layer on a UI thread of its own and shows the
    /// main window; the test drives the screens' logic through the layer's controls.
    /// </summary>
    public abstract class GuiTest : HostTest
    {
        /// <summary>
        /// The thread that runs the GUI message loop. It is created by ShowMain and joined in
        /// Dispose, so it stays null until a test shows the main window.
        /// </summary>
        private Thread ui_;
        /// <summary>
        /// Assigned on the UI thread inside ShowMain. Dispose uses null here to tell that no UI was
        /// ever started.
        /// </summary>
        protected GuiLayer Gui;
        /// <summary>
        /// Collects every message sent to SERVICE_APP_CTRL from construction on, so Launched can
        /// find launches raised by any click in any test.
        /// </summary>
        protected Collector Launches;

        /// <summary>
        /// The printer data path is written before the drones load, so a drone that reads it while
        /// loading sees the shipped file. The cast expects the drones key to hold an ArrayList of
        /// PersistentDroneInfo.
        /// </summary>
        protected GuiTest()
        {
            // the printer data shipped beside the program (the test runner's folder is elsewhere)
            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, ComxMarshal.KeyPrinterDataFile, Path.Combine(GuiFiles.Folder, "ComxPrinters.xml"));
            foreach (PersistentDroneInfo info in (ArrayList)Host.PersistentDataStore.Get(PDSRootKey.Config, ApplicationLayer.DronesListKey))
            {
                Host.LoadDrone(info);
            }
            Launches = Listen("SERVICE_APP_CTRL");
        }

        /// <summary>
        /// GuiLayer.Start runs on the new thread, so that thread, not the test's, owns the layer
        /// and runs its loop. Run blocks until the layer exits, and Stop then runs on the same
        /// thread.
        /// </summary>
        protected void ShowMain()
        {
            ManualResetEvent started = new ManualResetEvent(false);
            ui_ = new Thread(delegate() { Gui = GuiLayer.Start(true); started.Set(); Gui.Run(); Gui.Stop(); });
            // WinForms needs a single-threaded apartment, and the apartment state must be set
            // before the thread starts.
            ui_.SetApartmentState(ApartmentState.STA);
            ui_.Start();
            // Without this wait, Gui could still be null on the next line.
            started.WaitOne();
            Gui.ShowGUI(true, null);
        }

        /// <summary>
        /// Runs code on the UI thread and hands back its result. The captured variable carries the
        /// value across threads, and it is read only after Gui.Invoke has returned.
        /// </summary>
        protected object OnUi(Func<object> code)
        {
            object result = null;
            Gui.Invoke(delegate { result = code(); });
            return result;
        }

        /// <summary> The named control of a panel (or dialog) of an open form. </summary>
        protected IGuiControl Ctrl(string container, string name)
        {
            // First locates the visible form that holds the container, then looks the control up
            // by name inside that container. If no open form holds the container, Form returns
            // null and the lookup throws.
            return (IGuiControl)OnUi(() => ((IGuiContainerControl)Form(container).Find(container)).LookupControl(name));
        }

        /// <summary>
        /// Returns the first visible GuiForm in Application.OpenForms whose Find locates the
        /// container, or null when none does; tests rely on that null to wait for a dialog to
        /// close. WaitUntil calls it from a test that already runs on the UI thread.
        /// </summary>
        protected GuiForm Form(string container)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                GuiForm gui = form as GuiForm;
                if (gui != null && gui.Visible && gui.Find(container) != null)
                {
                    return gui;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes two trips to the UI thread: one to resolve the control and one to read the
        /// property.
        /// </summary>
        protected object Prop(string container, string name, string property)
        {
            IGuiControl control = Ctrl(container, name);
            return OnUi(() => control.GetProperty(property));
        }

        /// <summary> Raises the control's event as a user would (OnClick, OnMouseHover...). </summary>
        protected void Raise(string container, string name, string method, bool wait = true)
        {
            // Finds the On… method of the WinForms object behind the wrapper by reflection,
            // matching only a signature that takes a single EventArgs.
            object target = ((GuiControl)Ctrl(container, name)).Target;
            MethodInfo raise = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(EventArgs) }, null);
            MethodInvoker code = delegate { raise.Invoke(target, new object[] { EventArgs.Empty }); };
            // Pass wait as false for a handler that opens a modal dialog: that handler does not
            // return until the dialog closes, so a synchronous Invoke would block the test.
            if (wait)
            {
                Gui.Invoke(code);
            }
            else
            {
                Gui.BeginInvoke(code);
            }
        }

        protected void Click(string container, string name, bool wait = true)
        {
            Raise(container, name, "OnClick", wait);
        }

        /// <summary> Follows a link of the bread trail. </summary>
        protected void Back(int index)
        {
            OnUi(delegate
            {
                LinkLabel link = (LinkLabel)((Control)Gui.MainForm.Find("BreadTailPanel").Target).Controls["BreadTrail" + index];
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                return null;
            });
        }

        /// <summary>
        /// The name of the panel that the main form's MainPanelStack currently shows.
        /// </summary>
        protected string Panel
        {
            get { return (string)Prop("Main", "MainPanelStack", "SelectedPanelName"); }
        }

        /// <summary>
        /// value starts as null and is filled by reference from the main form's session on the UI
        /// thread.
        /// </summary>
        protected object Session(string key)
        {
            object value = null;
            OnUi(() => Gui.MainForm.Session.Get(key, ref value));
            return value;
        }

        /// <summary>
        /// Polls test on the UI thread every 50 ms and fails after about 10 seconds. The deadline
        /// is checked only after a failed poll, so a test that is already true never sleeps.
        /// </summary>
        protected void WaitUntil(Func<bool> test)
        {
            for (DateTime end = DateTime.Now.AddSeconds(10); !(bool)OnUi(() => test()); Thread.Sleep(50))
            {
                Assert.True(DateTime.Now < end, "the screen did not change in time");
            }
        }

        /// <summary>
        /// Waits for the SERVICE_APP_CTRL message whose target field equals the given name.
        /// </summary>
        protected GenericMessage Launched(string target)
        {
            return Launches.WaitFor(m => (string)m.Get("target") == target);
        }

        /// <summary>
        /// Exit ends the loop so the UI thread can run Stop and finish. Joining that thread before
        /// base.Dispose keeps the layer from running on after the host is disposed.
        /// </summary>
        public override void Dispose()
        {
            if (Gui != null)
            {
                Gui.Exit();
                ui_.Join();
            }
            base.Dispose();
        }
    }

    public class GuiTests : GuiTest
    {
        [Fact]
        public void WelcomePanelShowsTheSelectedDeviceItsServiceTagInkAndOrderSupplies()
        {
            // Listening starts before ShowMain so the enumeration request sent while the window
            // comes up is not missed.
            Collector enumeration = Listen("SERVICE_DEVICE_ENUM");
            ShowMain();
            enumeration.WaitFor(m => m.Id == "MSG_DEVICE_ENUM_REQ" && m.Get("ENUM_PRINTERS", false));
            Assert.Equal("Torritix AIO 920 - USB001", Prop("Main", "Main", "Text"));
            // The tag, the supplies button and the ink levels fill in asynchronously, so each one
            // is polled. These lambdas already run on the UI thread, so they call GetProperty
            // directly.
            WaitUntil(() => "Service Tag: TX920-4471-0032".Equals(Ctrl("MainPanel", "PrinterTagLabel").GetProperty("Text")));
            WaitUntil(() => true.Equals(Ctrl("MainPanel", "OrderSupplyBtn").GetProperty("Visible")));
            WaitUntil(() => Ctrl("MainPanel", "InkLevelControl").GetProperty("InkInfo") != null);
            GenericMessage ink = (GenericMessage)Prop("MainPanel", "InkLevelControl", "InkInfo");
            // The ink levels come back as long values, which is why the expected values are
            // written 62L and 35L.
            Assert.Equal(new object[] { 62L, 35L }, new object[] { ink.Get("INK_LEVEL_COLOR"), ink.Get("INK_LEVEL_PHOTO_BLACK") });
            Assert.Equal(true, Session("DIMS_STATUS"));
            Assert.Equal("Torritix AIO 920 - USB001", Session("Title_Bar_Text"));
        }

        [Fact]
        public void WelcomeButtonsShowTheirTextAndMoveOn()
        {
            Collector scanner = Listen("SERVICE_SCAN_SILENT");
            Collector cards = Listen("SERVICE_MCM_USER");
            ShowMain();
            IGuiControl label = Ctrl("MainPanel", "Label1");
            // read in the same turn of the UI thread: the pointer, elsewhere, makes X send a leave
            Assert.Equal(Prop("MainPanel", "ScanBtn", "MouseOverText"), OnUi(() => { Raise("MainPanel", "ScanBtn", "OnMouseHover"); return label.GetProperty("Text"); }));
            // Once the pointer leaves, the label falls back to its default prompt.
            Raise("MainPanel", "ScanBtn", "OnMouseLeave");
            Assert.Equal("Point at a button to see what it does.", Prop("MainPanel", "Label1", "Text"));

            Click("MainPanel", "ScanBtn");
            Assert.Equal("ScanEditPanel", Panel);
            Assert.Equal("Scan", Session("Destination"));
            scanner.WaitFor(m => m.Id == "MSG_SCAN_START_SILENT" && (string)m.Get("DEVICE_NAME") == "Torritix AIO 920" && (string)m.Get("DESTINATION") == "Scan");
            // Returning to the main panel first means the help button is pressed on the main
            // screen.
            Back(0);
            Click("Main", "Help_with_Current_Screen");
            Assert.Equal("2000", Launched("to_help").Get("topic_id"));

            Click("MainPanel", "TransferPhotosBtn");
            cards.WaitFor(m => m.Id == "MSG_MCM_FUNCTION_INVOKE" && (string)m.Get("FUNCTION_NAME") == "TransferBtnClick" && (string)m.Get("ADAPTER_NAME") == "MCM");

            Click("MainPanel", "PrintBorderLessPhotosBtn");
            Assert.Equal("PhotoPanel", Panel);
            Assert.Equal(new object[] { "PhotoPackages", "PhotoSizeFitToPage" }, new object[] { Session("ScreenMode"), Session("DefaultPhotSizeForPrint") });
            Back(0);
            Assert.Equal("MainPanel", Panel);

            // Visibility is set asynchronously, so it is polled again before the click.
            WaitUntil(() => true.Equals(Ctrl("MainPanel", "OrderSupplyBtn").GetProperty("Visible")));
            Click("MainPanel", "OrderSupplyBtn");
            Assert.Equal("/F=Torritix AIO 920 /T=700 /L=a", Launched("to_torritix_order_cartridge").Get("cmd_line_params"));
        }

        [Fact]
        public void OtherActivitiesWriteTheirSessionAndMoveToTheirPanel()
        {
            Collector scanner = Listen("SERVICE_SCAN_SILENT");
            ShowMain();
            // Each row gives the button on OtherActivitiesPanel, the expected panel, and the
            // expected FromOtherActivities and Destination session values; null means the key must
            // be absent after the click.
            object[][] cases =
            {
                new object[] { "PhotoPrintsBtn", "PhotoPanel", null, null },
                new object[] { "ResizeScannedImageBtn", "PhotoPanel", "ActivitiesResizeScannedImage", "ScanEditPanel" },
                new object[] { "EditPictureBtn", "PhotoPanel", "ActivitiesEditPicture", "ScanEditPanel" },
                new object[] { "OCRBtn", "TextEditor", null, "TextEditor" },
                new object[] { "ScanMultiplePhotosBtn", "ScanEditPanel", "ActivitiesScanMultiplePhotos", "Scan" },
                new object[] { "PrintBorderlessBtn", "PhotoPanel", "PrintBorderless", "Print" },
                new object[] { "PhotoGreetingCards", "PhotocardPanel", null, null },
                new object[] { "MultiPagePosterBtn", "PosterPanel", null, null },
                new object[] { "MultiScanToSingleBtn", "MSPPPanel", "ActivitiesMultiScanPage", "MSPP" },
            };
            foreach (object[] c in cases)
            {
                Click("MainPanel", "OtherActivitiesBtn");
                Assert.Equal("OtherActivitiesPanel", Panel);
                // Both keys are cleared before each click, so a value left by the previous row can
                // neither satisfy nor break a null expectation.
                OnUi(() => { Gui.MainForm.Session.Remove("FromOtherActivities", SessionDataType.Volatile); Gui.MainForm.Session.Remove("Destination", SessionDataType.Volatile); return null; });
                Click("OtherActivitiesPanel", (string)c[0]);
                Assert.Equal(new object[] { c[1], c[2], c[3] }, new object[] { Panel, Session("FromOtherActivities"), Session("Destination") });
                Back(0);
            }
            // Checked once, after every row has run.
            Assert.Equal(true, Session("AllowOCR"));
            // each scan button asks for a scan to its own destination
            scanner.WaitFor(m => (string)m.Get("DESTINATION") == "MSPP");
            // Exactly three scan requests, in row order: from the rows whose Destination is
            // TextEditor, Scan and MSPP. No other row sends one.
            Assert.Equal(new object[] { "TextEditor", "Scan", "MSPP" }, Array.ConvertAll(scanner.Received, m => m.Get("DESTINATION")));
        }

        [Fact]
        public void SettingsLaunchTheirToolsAndShowTheDialogs()
        {
            ShowMain();
            Click("Main", "SettingsBtn");
            Assert.Equal("SettingsPanel", Panel);
            // The log is deleted first, so the wait further down can only be satisfied by a launch
            // made in this test.
            string log = Path.Combine(GuiFiles.Folder, "launches.log");
            File.Delete(log);
            Click("SettingsPanel", "WirelessSetupBtn");
            Assert.Equal("/ini=TorritixWSU.ini /title=\"Wireless Setup Utility\"", Launched("TorritixWSU.exe").Get("cmd_line_params"));
            Click("SettingsPanel", "NetworkSettingsBtn");
            Launched("to_torritix_nw_options");
            Click("SettingsPanel", "FaxSettingsBtn");
            Assert.Equal("Torritix AIO 920", Launched("TorritixFax.exe").Get("device_name"));
            // The log shows the tool really ran, with the title's quotes no longer present in its
            // arguments.
            WaitUntil(() => File.Exists(log) && File.ReadAllText(log).Contains("TorritixWSU.exe /ini=TorritixWSU.ini /title=Wireless Setup Utility"));

            Click("SettingsPanel", "PrintSettingsBtn");
            // This form is found by its name in OpenForms rather than through Form.
            WaitUntil(() => System.Windows.Forms.Application.OpenForms["PrintingPreferences"] != null);
            Assert.Equal("Torritix AIO 920 Printing Preferences", OnUi(() => System.Windows.Forms.Application.OpenForms["PrintingPreferences"].Text));

            // Posted without waiting, because the dialog opens modally; the test then polls for
            // it.
            Click("SettingsPanel", "ToolboxSettingsBtn", false);
            WaitUntil(() => Form("PreferenceDlg") != null);
            Assert.Equal(1, Session("PreferenceListIndex"));
            Click("PreferenceDlg", "OkBtn");
            WaitUntil(() => Form("PreferenceDlg") == null);
        }

        [Fact]
        public void HelpPopupShowsTheServiceTagAndLaunchesItsTools()
        {
            ShowMain();
            // Waits until the device status is known before opening the popup.
            WaitUntil(() => true.Equals(Session("DIMS_STATUS")));
            Click("Main", "HelpBtn", false);
            WaitUntil(() => Form("PopupHelpTroubleshoot") != null);
            Assert.Equal("Torritix AIO 920 - USB001", Prop("PopupHelpTroubleshoot", "PopupHelpTroubleshoot", "Text"));
            // The label has text in front of the tag, hence EndsWith.
            WaitUntil(() => ((string)Ctrl("PopupHelpTroubleshoot", "PrinttagLbl").GetProperty("Text")).EndsWith("TX920-4471-0032"));
            Assert.Equal(true, Prop("PopupHelpTroubleshoot", "OrderSuppliesPanel", "Visible"));

            Click("PopupHelpTroubleshoot", "TroubleshootBtn");
            GenericMessage hal = Launched("to_hal");
            Assert.Equal(new object[] { "Torritix AIO 920", "Maintenance" }, new object[] { hal.Get("Device_Name"), hal.Get("topic_id") });
            Click("PopupHelpTroubleshoot", "TorritixEnvironmentBtn");
            Assert.Equal("http://localhost/support/environment.html", Launched("to_browser").Get("url_param"));
            Click("PopupHelpTroubleshoot", "UserGuideBtn");
            Assert.EndsWith("UsersGuide.chm", (string)Launched("to_help").Get("help_file"));

            Click("PopupHelpTroubleshoot", "AboutLink", false);
            WaitUntil(() => Form("AboutPromptDlg") != null);
            Click("AboutPromptDlg", "OkBtn");
            WaitUntil(() => Form("AboutPromptDlg") == null);
            Click("PopupHelpTroubleshoot", "HelpScreenCloseButton");
            WaitUntil(() => Form("PopupHelpTroubleshoot") == null);
        }

        [Fact]
        public void WithNoDeviceTheTitleIsTheDefaultAndTroubleshootLaunchesNothing()
        {
            // The device list is emptied before the window opens, so the title falls back to its
            // default.
            Host.PersistentDataStore.Set(PDSRootKey.Config, "/Devices/List/", new ArrayList());
            ShowMain();
            Assert.Equal("All-In-One Center", Prop("Main", "Main", "Text"));
            Click("Main", "HelpBtn", false);
            WaitUntil(() => Form("PopupHelpTroubleshoot") != null);
            Click("PopupHelpTroubleshoot", "TroubleshootBtn");
            Click("PopupHelpTroubleshoot", "ContactDetailBtn");
            Assert.Equal("http://localhost/support/contact.html", Launched("to_browser").Get("url_param"));
            // Troubleshoot was clicked synchronously before the contact button, so any to_hal
            // launch it made would already be in Received.
            Assert.DoesNotContain(Launches.Received, m => (string)m.Get("target") == "to_hal");
            Click("PopupHelpTroubleshoot", "HelpScreenCloseButton");
        }
    }

    /// <summary>
    /// Boots the whole application layer silently instead of starting a GuiLayer directly.
    /// </summary>
    public class SilentGuiTests : HostTest
    {
        [Fact]
        public void SilentRunShowsTheWindowOnShowUiAndCountsItOutWhenClosed()
        {
            Collector shutdown = Listen("SERVICE_SHUTDOWN");
            UseFreePort();
            ApplicationLayer layer = ApplicationLayer.Instance;
            layer.Initialize(true);
            // The application layer creates the GUI layer itself. Polling waits until it exists,
            // then checks that a silent start has built no main form yet.
            for (DateTime end = DateTime.Now.AddSeconds(10); GuiLayer.Instance == null; Thread.Sleep(50))
            {
                Assert.True(DateTime.Now < end);
            }
            Assert.Null(GuiLayer.Instance.MainForm);
            GenericMessage show = new GenericMessage("MSG_GUI_SHOW_UI");
            // SHUTDOWN_ID names the count that closing the window has to give back.
            show.Set("UNIQUE_ID", "GuiShowUiListener");
            show.Set("SHUTDOWN_ID", "Almeto.WinIpcListeners.GuiShowUiListener");
            Host.Send("SERVICE_GUI", show);
            for (DateTime end = DateTime.Now.AddSeconds(10); GuiLayer.Instance.MainForm == null || !GuiLayer.Instance.MainForm.Visible; Thread.Sleep(50))
            {
                Assert.True(DateTime.Now < end, "the window did not show");
            }
            // The window is closed on the UI thread. The decrement carrying the same shutdown id
            // is what shows the window was counted out.
            GuiLayer.Instance.Invoke(delegate { GuiLayer.Instance.MainForm.Close(); });
            shutdown.WaitFor(m => m.Id == "MSG_SHUTDOWN_DECREMENT_COUNT" && (string)m.Get("shutdown_id") == "Almeto.WinIpcListeners.GuiShowUiListener");
            Assert.False(GuiLayer.Instance.MainForm.Visible);
            // MSG_APPSTOP ends the layer's thread, which is joined with a 10-second limit before
            // Destroy.
            Host.Send("APP_LAYER_ALERTS", new GenericMessage("MSG_APPSTOP"));
            Assert.True(layer.AppLayerThread.Join(10000));
            layer.Destroy();
        }
    }
}
