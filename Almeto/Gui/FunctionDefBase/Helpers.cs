/*
 * Thin wrappers that screen logic uses to reach the GUI framework's services: device enumeration,
 * the string table and help, app launching, dialogs and panel switching, film strips, the image
 * manager, the clipboard, tab strips and menu forms. Most helpers get an IGuiCommand from the
 * ICommandFactory service, set ServiceID, MessageID and fields, and return Execute's result, so
 * false means the command failed or could not be built. DeviceInfoUtil keeps one static device
 * list that every caller shares. OnDeviceEnum fills it, and so does the first read of the
 * selection; Reset clears it. The helpers that hold a ControlsTable read controls by name from the
 * table they were built with, so they see whatever the owning logic later puts in that table.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Gui.Core;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// The devices SERVICE_DEVICE_ENUM lists (DEVICE_LIST of DEVICE_NAME, PORT_NAME) and the one
    /// selected: the store's Config "/Devices/Selected" when listed, else the first.
    /// </summary>
    public static class DeviceInfoUtil
    {
        /// <summary>
        /// Key under PDSRootKey.Config that holds the chosen device's DEVICE_NAME, compared as a
        /// string with each listed device.
        /// </summary>
        public const string SelectedKey = "/Devices/Selected";

        /// <summary>
        /// Shared by every caller. Null means not fetched yet; an empty list means it was fetched
        /// but there were no devices or no usable reply.
        /// </summary>
        private static ArrayList devices_;

        /// <summary> Takes the list of a device enumeration reply. </summary>
        public static void OnDeviceEnum(object sender, GuiMessengerEventArgs e)
        {
            // A reply with no ArrayList under DEVICE_LIST leaves an empty list that is not null,
            // so Selected does not ask again.
            devices_ = e.GenericMessageObj.Get("DEVICE_LIST") as ArrayList ?? new ArrayList();
        }

        /// <summary> Forgets the list, for a new GUI layer. </summary>
        public static void Reset()
        {
            // The next read of Selected sends a new enumeration request and waits for its reply.
            devices_ = null;
        }

        /// <summary>
        /// Resolves the selection on every read. With the list [A, B], a stored "B" returns B; a
        /// stored "C", or no stored value, returns A; an empty list returns null.
        /// </summary>
        private static IDataStore Selected
        {
            get
            {
                if (devices_ == null)
                {
                    // Lazy fetch: one request asks for printers, scanners and faxes together, and
                    // SendWithReply waits for the answer.
                    GenericMessage request = new GenericMessage("MSG_DEVICE_ENUM_REQ");
                    request.Set("ENUM_PRINTERS", true);
                    request.Set("ENUM_SCANNERS", true);
                    request.Set("ENUM_FAXES", true);
                    GenericMessage reply = AlmetoFramework.Instance.SendWithReply("SERVICE_DEVICE_ENUM", request);
                    devices_ = reply == null ? new ArrayList() : reply.Get("DEVICE_LIST") as ArrayList ?? new ArrayList();
                }
                // Read on each access, so a change to the stored choice takes effect without
                // Reset. The value is null when it is missing or is not a string.
                string chosen = AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.Config, SelectedKey) as string;
                foreach (IDataStore device in devices_)
                {
                    // Convert.ToString turns a missing name into an empty string, so a null choice
                    // never matches and the first device is used.
                    if (Convert.ToString(device.Get("DEVICE_NAME")) == chosen)
                    {
                        return device;
                    }
                }
                // Falls back to the first listed device; the cast assumes that entries are
                // IDataStore, as the loop above does.
                return devices_.Count > 0 ? (IDataStore)devices_[0] : null;
            }
        }

        /// <summary> The selected device's name, or an empty string when there is none. </summary>
        public static string SelectedDevice
        {
            get { IDataStore device = Selected; return device == null ? string.Empty : Convert.ToString(device.Get("DEVICE_NAME")); }
        }

        /// <summary>
        /// The PORT_NAME of the same device that SelectedDevice names, or an empty string when no
        /// device resolves.
        /// </summary>
        public static string SelectedDevicePortName
        {
            get { IDataStore device = Selected; return device == null ? string.Empty : Convert.ToString(device.Get("PORT_NAME")); }
        }
    }
}

namespace Almeto.Gui.FunctionDefBase
{
    public static class GenericUtil
    {
        /// <summary> "Table.KEY" from the program's string table. </summary>
        public static string LoadString(string id)
        {
            // Reads the id from StringTable.DefaultFile; the overload below reads from a named
            // file instead.
            return StringTable.Load(id, StringTable.DefaultFile);
        }

        public static string LoadString(string id, string file)
        {
            return StringTable.Load(id, file);
        }

        public static void ShowGUI(bool show, string shutdownId)
        {
            // Does nothing while no GUI layer exists yet.
            if (GuiLayer.Instance != null)
            {
                GuiLayer.Instance.ShowGUI(show, shutdownId);
            }
        }

        /// <summary> The file the store names under PRODUCT "/Help/&lt;key&gt;", beside the program. </summary>
        public static string GetFileNameFromPDS(string key)
        {
            // For example, the key "HelpFileName" reads "/Help/HelpFileName" under the PRODUCT
            // root.
            string name = AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.PRODUCT, "/Help/" + key) as string;
            // An unset name gives an empty string rather than the bare folder. Path.Combine
            // returns a rooted stored name as it is, without the folder.
            return string.IsNullOrEmpty(name) ? string.Empty : Path.Combine(GuiFiles.Folder, name);
        }

        public static bool LaunchHelp(IGuiContainerControl owner, string file)
        {
            // Opens at the table of contents, with no topic.
            return LaunchHelp(owner, file, HelpNavigator.TableOfContents, null);
        }

        /// <summary>
        /// Opens the help file (at the topic) in the help viewer, another program: the app-launch
        /// target "to_help" with help_file, navigator and topic_id.
        /// </summary>
        public static bool LaunchHelp(IGuiContainerControl owner, string file, HelpNavigator navigator, string topic)
        {
            DataStore data = new DataStore();
            data.Set("help_file", file);
            // The navigator is sent as its enum name, for example "TopicId".
            data.Set("navigator", navigator.ToString());
            data.Set("topic_id", topic ?? string.Empty);
            // The owner's full name becomes the launch message's unique_id; with no owner,
            // PostAppLaunchMsg sends an empty one.
            return AppLaunchUtil.PostAppLaunchMsg("to_help", owner == null ? null : owner.GetFullName(), data);
        }
    }

    /// <summary>
    /// Starts other programs through the app-launch service (SERVICE_APP_CTRL,
    /// MSG_APP_CTRL_LAUNCH): the target, the asking screen and the data's values.
    /// </summary>
    public static class AppLaunchUtil
    {
        public static bool PostAppLaunchMsg(string target)
        {
            return PostAppLaunchMsg(target, null, null);
        }

        public static bool PostAppLaunchMsg(string target, DataStore data)
        {
            return PostAppLaunchMsg(target, null, data);
        }

        /// <summary>
        /// Builds a PostMessage command for SERVICE_APP_CTRL / MSG_APP_CTRL_LAUNCH. It returns
        /// false without sending when the factory or the command is unavailable or the target is
        /// empty.
        /// </summary>
        public static bool PostAppLaunchMsg(string target, string screenFullName, DataStore data)
        {
            ICommandFactory factory = CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory;
            IGuiCommand command = factory == null ? null : factory.CreateCommand("PostMessage");
            if (command == null || string.IsNullOrEmpty(target))
            {
                return false;
            }
            command.Set("ServiceID", "SERVICE_APP_CTRL");
            command.Set("MessageID", "MSG_APP_CTRL_LAUNCH");
            command.Set("target", target);
            // A null screen name is sent as an empty string, so the field is always set.
            command.Set("unique_id", screenFullName ?? string.Empty);
            // Each data value becomes a top-level field of the command, next to the fixed ones;
            // null data adds nothing.
            foreach (string key in data == null ? new ArrayList() : data.Keys)
            {
                command.Set(key, data.Get(key));
            }
            object result = null;
            return command.Execute(ref result);
        }
    }

    public static class CommonCmdWrapper
    {
        /// <summary> Shows the dialog "Layout.Dialog" of the script, sharing the session. </summary>
        public static DialogResult DisplayPopupDialog(string scriptFile, string layoutDotDialog, GuiSessionData sessionData)
        {
            // The using disposes the form once the modal dialog has returned its DialogResult.
            using (GuiForm dialog = GuiLayer.Instance.Forms.CreateForm(scriptFile, layoutDotDialog, sessionData))
            {
                return GuiLayer.Instance.ShowDialog(dialog);
            }
        }

        public static DialogResult DisplayPopupDialog(string scriptFile, string layoutDotDialog)
        {
            return DisplayPopupDialog(scriptFile, layoutDotDialog, null);
        }

        /// <summary>
        /// Hides one panel of the container's form and shows another (with the session); a panel
        /// may name itself as the container.
        /// </summary>
        public static bool ChangePanel(IGuiContainerControl container, string fromPanel, string toPanel, GuiSessionData sessionData)
        {
            GuiControl panel = container as GuiControl;
            // For a panel, lookups go through its form, so both panel names are searched among all
            // the form's controls, not only inside the panel.
            container = panel == null ? container : panel.Form;
            IGuiControl from = container.LookupControl(fromPanel);
            IGuiControl to = container.LookupControl(toPanel);
            // Nothing is hidden or shown when either name is missing.
            if (from == null || to == null)
            {
                return false;
            }
            // The session is handed over before the target becomes visible.
            to.SetProperty("SessionData", sessionData);
            // Hides before showing. Only the show's result is returned; the hide's result is
            // ignored.
            from.SetProperty("Visible", false);
            return to.SetProperty("Visible", true);
        }

        public static bool ChangePanel(IGuiContainerControl container, string fromPanel, string toPanel)
        {
            return ChangePanel(container, fromPanel, toPanel, null);
        }
    }

    /// <summary> File types by kind, from the string table FileFilterTable, as the clipboard takes them ("*.png,*.jpg"). </summary>
    public static class SupportedFileTypes
    {
        public static string GetFilterString(string kind)
        {
            // For example, the kind "Image" reads the entry "FileFilterTable.Image".
            return GenericUtil.LoadString("FileFilterTable." + kind);
        }
    }

    /// <summary> Images by "ImageTable.KEY": the file the string table names, else a blank placeholder. </summary>
    public class ResReader
    {
        public Image GetImage(string id)
        {
            // The string table maps the id to a file name, and GuiFiles.Find locates that file;
            // null means it was not found.
            string file = GuiFiles.Find(GenericUtil.LoadString(id));
            // Each call returns a new Image, either loaded from the file or a blank 96 by 96
            // bitmap.
            return file != null ? Image.FromFile(file) : new Bitmap(96, 96);
        }
    }

    /// <summary> A screen's film strip, through the functions of its control. </summary>
    public class FilmStripUtil
    {
        /// <summary>
        /// The owning logic's table, filled when it registers; strip names are looked up here on
        /// each call.
        /// </summary>
        private ControlsTable controls_;

        public FilmStripUtil(ControlsTable controls)
        {
            controls_ = controls;
        }

        /// <summary>
        /// Every film-strip operation is one FunctionInvoke command aimed at the strip control,
        /// with one named argument.
        /// </summary>
        private bool Invoke(string strip, string function, string key, object value)
        {
            ICommandFactory factory = CoreFactory.GetService(typeof(ICommandFactory)) as ICommandFactory;
            IGuiCommand command = factory.CreateCommand("FunctionInvoke");
            command.Set("Target Control", controls_[strip]);
            command.Set("Function Name", function);
            command.Set(key, value);
            object result = null;
            return command.Execute(ref result);
        }

        public bool AddThumbnailToFilmStrip(string strip, Image image, string fileName)
        {
            DataStore item = new DataStore();
            item.Set("image", image);
            item.Set("file_name", fileName);
            return Invoke(strip, "AddThumbnail", "item", item);
        }

        public bool RemoveAllThumbnailsInFilmStrip(string strip)
        {
            // The strip's name is passed both as the target and as the argument.
            return Invoke(strip, "RemoveAll", "strip", strip);
        }

        public bool RemoveAllSelectedThumbnailsInFilmStrip(string strip)
        {
            return Invoke(strip, "RemoveSelected", "strip", strip);
        }

        /// <summary>
        /// select false deselects. The names travel as an ArrayList under name_list.
        /// </summary>
        public bool SelectThumbnailInFilmStrip(string strip, bool select, ArrayList fileNames)
        {
            DataStore selection = new DataStore();
            selection.Set("select", select);
            selection.Set("name_list", fileNames);
            return Invoke(strip, "Select", "selection", selection);
        }

        public bool SelectThumbnailInFilmStrip(string strip, bool select, string fileName)
        {
            // Wraps the single name in a one-item list.
            return SelectThumbnailInFilmStrip(strip, select, new ArrayList(new string[] { fileName }));
        }
    }

    /// <summary> Asks the image manager (SERVICE_IMAGE_MGR) for thumbnails and purges. </summary>
    public class ImageOpUtil
    {
        /// <summary>
        /// Width and height are sent, as long values, only when width is positive. For example, 120
        /// by 90 sends both fields, and a purge's 0 sends neither.
        /// </summary>
        private bool Post(string id, string uniqueId, ArrayList files, int width, int height)
        {
            IGuiCommand command = ((ICommandFactory)CoreFactory.GetService(typeof(ICommandFactory))).CreateCommand("PostMessage");
            command.Set("ServiceID", "SERVICE_IMAGE_MGR");
            command.Set("MessageID", id);
            command.Set("unique_id", uniqueId);
            command.Set("name_list", files);
            if (width > 0)
            {
                command.Set("width", (long)width);
                command.Set("height", (long)height);
            }
            object result = null;
            return command.Execute(ref result);
        }

        /// <summary>
        /// The parameter order differs from Post's, which takes the files before the size.
        /// </summary>
        public bool PostGetThumbnailMsg(string uniqueId, int width, int height, ArrayList files)
        {
            return Post("MSG_IMAGE_THUMBNAIL", uniqueId, files, width, height);
        }

        public bool PostImageManagerPurgeFileMsg(string uniqueId, ArrayList files)
        {
            return Post("MSG_IMAGE_MGR_PURGE_FILE", uniqueId, files, 0, 0);
        }
    }

    /// <summary> The clipboard (SERVICE_CLIPBOARD) for a screen's files. </summary>
    public class FileUtil
    {
        /// <summary>
        /// kind is "PostMessage" or "SendMessage". The key here is UNIQUE_ID in upper case, unlike
        /// the image manager's unique_id.
        /// </summary>
        private IGuiCommand Command(string kind, string id, string uniqueId)
        {
            IGuiCommand command = ((ICommandFactory)CoreFactory.GetService(typeof(ICommandFactory))).CreateCommand(kind);
            command.Set("ServiceID", "SERVICE_CLIPBOARD");
            command.Set("MessageID", id);
            command.Set("UNIQUE_ID", uniqueId);
            return command;
        }

        public bool PostClipboardPasteMsg(string uniqueId, string targetDirectory, string overwrite)
        {
            IGuiCommand command = Command("PostMessage", "MSG_CLIPBOARD_PASTE", uniqueId);
            command.Set("TARGET_DIRECTORY", targetDirectory);
            // The overwrite option string is passed unchanged as OPTIONS.
            command.Set("OPTIONS", overwrite);
            object result = null;
            return command.Execute(ref result);
        }

        public bool PostClipboardCopyMsg(string uniqueId, ArrayList files)
        {
            // The reply arrives later as MSG_CLIPBOARD_ADD_FILES_RSP, which
            // PritaViaMainScreenLogicBase routes to OnClipboardAddEndArrived.
            IGuiCommand command = Command("PostMessage", "MSG_CLIPBOARD_ADD_FILES_REQ", uniqueId);
            command.Set("OPERATION", "COPY_TO");
            command.Set("NAME_LIST", files);
            object result = null;
            return command.Execute(ref result);
        }

        /// <summary> Whether the clipboard holds files the filter takes. </summary>
        public bool QueryClipboardPaste(string uniqueId, string filter)
        {
            IGuiCommand command = Command("SendMessage", "MSG_CLIPBOARD_QUERY_INFO_REQ", uniqueId);
            command.Set("FILE_TYPES_FILTER", filter);
            object reply = null;
            // SendMessage fills reply; Execute's own return value is ignored, and only the reply
            // is checked.
            command.Execute(ref reply);
            GenericMessage answer = reply as GenericMessage;
            // True only for a GenericMessage reply with RETURN_CODE ALMETO_SUCCESS and a
            // CONTENT_TYPE other than NONE. A missing CONTENT_TYPE counts as NONE.
            return answer != null && answer.Get("RETURN_CODE", "") == "ALMETO_SUCCESS" && answer.Get("CONTENT_TYPE", "NONE") != "NONE";
        }
    }

    /// <summary> Selects a tab of a tab strip by the tab's name. </summary>
    public class TabStripUtil
    {
        private ControlsTable controls_;

        public TabStripUtil(ControlsTable controls)
        {
            controls_ = controls;
        }

        public bool ChangeSelectedTabInTabStrip(string strip, string tab)
        {
            GuiControl page = controls_[tab] as GuiControl;
            // The tab page's Target, the underlying control, is what SelectedTab receives. The
            // result is false when the strip or the tab is not a GuiControl in the table.
            return controls_[strip] != null && page != null && controls_[strip].SetProperty("SelectedTab", page.Target);
        }
    }

    /// <summary> Hides a screen's pop-up menu form by name. </summary>
    public class MenuFormUtil
    {
        private ControlsTable controls_;

        public MenuFormUtil(ControlsTable controls)
        {
            controls_ = controls;
        }

        public bool HideMenuForm(string name)
        {
            // False when no control of that name is in the table.
            return controls_[name] != null && controls_[name].SetProperty("Visible", false);
        }
    }
}
