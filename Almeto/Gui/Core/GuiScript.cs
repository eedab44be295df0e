/*
 * Turns XML files beside the program into screens. GuiFiles locates and parses a file by name;
 * StringTable caches each table file on first use and resolves "Table.Key" ids; ScriptLoader picks
 * one Layout and Form element and builds the WinForms tree recursively, registering each component
 * with the form and applying attributes as properties, with "@" values taken from the string
 * table. PanelStack and InkLevel are controls of this layer that a script can name alongside the
 * WinForms types.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// Finds the scripts and string tables beside the program. A name that differs from the
    /// file's only in case still finds it.
    /// </summary>
    public static class GuiFiles
    {
        /// <summary> The program's folder (where its library is). </summary>
        public static string Folder
        {
            // Based on this library's location, so it is the folder of the assembly that holds
            // GuiFiles.
            get { return Path.GetDirectoryName(typeof(GuiFiles).Assembly.Location); }
        }

        public static string Find(string fileName)
        {
            string directory = Folder;
            string path = Path.Combine(directory, fileName);
            // An exact name is tried first; the folder scan below runs only when it fails, and its
            // first case-insensitive hit is taken.
            if (File.Exists(path))
            {
                return path;
            }
            foreach (string candidate in Directory.GetFiles(directory))
            {
                if (string.Equals(Path.GetFileName(candidate), fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return candidate;
                }
            }
            // Null when no file matches in any case; Load turns this into FileNotFoundException.
            return null;
        }

        public static XmlDocument Load(string fileName)
        {
            string path = Find(fileName);
            if (path == null)
            {
                throw new FileNotFoundException("No GUI file " + fileName + " beside the program", fileName);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }
    }

    /// <summary>
    /// String tables: XML files beside the executable,
    /// &lt;StringTables&gt;&lt;Table Name="T"&gt;&lt;String Key="K"&gt;text&lt;/String&gt;... read as "T.K".
    /// </summary>
    public static class StringTable
    {
        public const string DefaultFile = "strings.xml";

        private static Hashtable files_ = Hashtable.Synchronized(new Hashtable(StringComparer.OrdinalIgnoreCase));

        /// <summary> The text of "Table.KEY" in the file, or an empty string when it has none. </summary>
        public static string Load(string id, string file)
        {
            // Each file is read once and its table kept under the file name, compared without
            // case.
            Hashtable strings = files_[file] as Hashtable;
            if (strings == null)
            {
                strings = new Hashtable(StringComparer.OrdinalIgnoreCase);
                try
                {
                    foreach (XmlElement table in GuiFiles.Load(file).DocumentElement.SelectNodes("Table"))
                    {
                        foreach (XmlElement text in table.SelectNodes("String"))
                        {
                            // Keys are "Name.Key" and case-insensitive; a repeated key keeps the
                            // text of the last String element.
                            strings[table.GetAttribute("Name") + "." + text.GetAttribute("Key")] = text.InnerText;
                        }
                    }
                }
                catch (Exception ex)
                {
                    GuiLogger.Log("String table {0} could not be read: {1}", GuiLogger.Level.ERROR, file, ex.Message);
                }
                // A file that failed to read is still stored, as an empty table, so later lookups
                // do not read it again and only log each missing id.
                files_[file] = strings;
            }
            // A null id is looked up as the empty string rather than throwing.
            string found = strings[id ?? string.Empty] as string;
            if (found == null)
            {
                GuiLogger.Log("No string {0} in {1}", GuiLogger.Level.ERROR, id, file);
            }
            return found ?? string.Empty;
        }
    }

    /// <summary>
    /// Builds a form from a script: &lt;Script&gt;&lt;Layout Name="L"&gt;&lt;Form Name="F" ...&gt;
    /// holds the form "L.F". Each element is a WinForms type (or one of this layer's controls),
    /// each attribute a property; one the type lacks is kept by the layer (MouseOverText); a value
    /// "@Table.KEY" comes from the string table; ShowsDialog="Script.xml Layout.Dialog" opens that
    /// dialog on the control's Click; an &lt;Item&gt; is an entry of a list's Items.
    /// </summary>
    public static class ScriptLoader
    {
        public static GuiForm Load(string scriptFile, string layoutDotDialog)
        {
            // "L.F" gives layout "L" and form "F"; with no dot both names are the whole text, and
            // with more dots the middle parts are ignored.
            string[] names = layoutDotDialog.Split('.');
            XmlElement layout = null;
            foreach (XmlElement candidate in GuiFiles.Load(scriptFile).DocumentElement.SelectNodes("Layout"))
            {
                // No break, so when several layouts share a name the last one wins; the same holds
                // for forms below.
                if (candidate.GetAttribute("Name") == names[0])
                {
                    layout = candidate;
                }
            }
            XmlElement formElement = null;
            // A missing layout gives an empty list, so the case ends in the same ArgumentException
            // as a missing form.
            foreach (XmlElement candidate in layout == null ? (IEnumerable)new XmlElement[0] : layout.SelectNodes("Form"))
            {
                if (candidate.GetAttribute("Name") == names[names.Length - 1])
                {
                    formElement = candidate;
                }
            }
            if (formElement == null)
            {
                throw new ArgumentException("No form " + layoutDotDialog + " in " + scriptFile);
            }
            GuiForm form = new GuiForm();
            // Layout is held off while every child is added and sized, and done once at the end.
            form.SuspendLayout();
            Build(formElement, form, form, null);
            form.ResumeLayout();
            return form;
        }

        private static void Build(XmlElement element, Component component, GuiForm form, Component parent)
        {
            if (element.HasAttribute("Name"))
            {
                // Name is set first so the wrapper created below, and any error messages, see the
                // component under its script name.
                component.GetType().GetProperty("Name").SetValue(component, element.GetAttribute("Name"), null);
            }
            Control control = component as Control;
            if (control != null && parent is Control)
            {
                ((Control)parent).Controls.Add(control);
            }
            else if (component is MainMenu)
            {
                ((Form)parent).Menu = (MainMenu)component;
            }
            else if (component is ContextMenu)
            {
                ((Control)parent).ContextMenu = (ContextMenu)component;
            }
            else if (component is MenuItem)
            {
                ((Menu)parent).MenuItems.Add((MenuItem)component);
            }
            // Registered before its children are built, so NamedControls lists each parent ahead
            // of the controls inside it.
            GuiControl wrapper = form.Add(component);
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement childElement = child as XmlElement;
                if (childElement != null && childElement.Name == "Item")
                {
                    ((IList)component.GetType().GetProperty("Items").GetValue(component, null)).Add(childElement.InnerText);
                }
                else if (childElement != null)
                {
                    // WinForms types are tried before this layer's own, so an element named like
                    // both builds the WinForms one.
                    Type type = typeof(Control).Assembly.GetType("System.Windows.Forms." + childElement.Name)
                        ?? typeof(ScriptLoader).Assembly.GetType("Almeto.Gui.Core." + childElement.Name);
                    if (type == null)
                    {
                        throw new ArgumentException("No control type " + childElement.Name);
                    }
                    // The new component is built with this one as parent, which decides how it is
                    // attached: as a child control, form menu, context menu or menu item.
                    Build(childElement, (Component)Activator.CreateInstance(type), form, component);
                }
            }
            // Attributes are applied after the children exist, so properties of a container are
            // set once its content is in place.
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (attribute.Name == "ShowsDialog")
                {
                    // Expects "Script.xml Layout.Dialog": the first part is the script file, the
                    // second the dialog within it.
                    string[] dialog = attribute.Value.Split(' ');
                    wrapper.AddEventHandler("Click", delegate { Almeto.Gui.FunctionDefBase.CommonCmdWrapper.DisplayPopupDialog(dialog[0], dialog[1]); });
                }
                else if (attribute.Name != "Name")
                {
                    string value = attribute.Value;
                    // An "@" value is looked up in strings.xml; an unknown id sets an empty text
                    // rather than failing.
                    wrapper.SetProperty(attribute.Name, value.StartsWith("@") ? StringTable.Load(value.Substring(1), StringTable.DefaultFile) : value);
                }
            }
        }
    }

    /// <summary>
    /// Panels on one spot of which one shows at a time: SelectedPanelName picks it and raises
    /// SelectedPanelChanged.
    /// </summary>
    public class PanelStack : Panel
    {
        private string selectedPanelName_ = string.Empty;

        public event EventHandler SelectedPanelChanged;

        public string SelectedPanelName
        {
            get { return selectedPanelName_; }
            set
            {
                selectedPanelName_ = value;
                // All other panels are hidden before the chosen one is shown, so panels sharing
                // the chosen name all end up visible.
                foreach (Control panel in Controls)
                {
                    if (panel.Name != value)
                    {
                        panel.Visible = false;
                    }
                }
                foreach (Control panel in Controls)
                {
                    if (panel.Name == value)
                    {
                        panel.Visible = true;
                    }
                }
                // Raised on every set, including setting the name already selected.
                if (SelectedPanelChanged != null)
                {
                    SelectedPanelChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// Shows the ink levels of a printer's two cartridges from an ink reply (InkInfo): the
    /// INK_LEVEL_COLOR and INK_LEVEL_PHOTO_BLACK percentages, a gauge in red when its bitmap type
    /// is RESERVE, and a note when the reply failed.
    /// </summary>
    public class InkLevel : Panel
    {
        private GenericMessage inkInfo_;

        public GenericMessage InkInfo
        {
            get { return inkInfo_; }
            // Invalidate makes the next paint draw the new reply.
            set { inkInfo_ = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            // A missing reply and one whose RETURN_CODE is not ALMETO_SUCCESS draw only a line of
            // text.
            if (inkInfo_ == null || inkInfo_.Get("RETURN_CODE", "") != "ALMETO_SUCCESS")
            {
                graphics.DrawString(inkInfo_ == null ? "Ink levels: waiting for the printer" : "Ink levels not available", Font, Brushes.Black, 4, 4);
                return;
            }
            // The second gauge reads the same level and gauge keys either way; IS_PHOTO_CARTRIDGE
            // only changes its label.
            string[] names = { "Color", inkInfo_.Get("IS_PHOTO_CARTRIDGE", false) ? "Photo" : "Black" };
            string[] levels = { "INK_LEVEL_COLOR", "INK_LEVEL_PHOTO_BLACK" };
            string[] gauges = { "INK_GAUGE_BITMAP_TYPE_COLOR", "INK_GAUGE_BITMAP_TYPE_PHOTO_BLACK" };
            // Gauges start 100 pixels in and leave 10 on the right; a panel 310 wide gives gauges
            // 200 wide.
            int width = Width - 110;
            for (int i = 0; i < 2; i++)
            {
                long level = Convert.ToInt64(inkInfo_.Get(levels[i], 0L));
                int y = 4 + i * 24;
                graphics.DrawString(names[i] + " " + level + "%", Font, Brushes.Black, 4, y);
                graphics.DrawRectangle(Pens.Gray, 100, y, width, 16);
                Brush brush = inkInfo_.Get(gauges[i], "") == "RESERVE" ? Brushes.Red : Brushes.SteelBlue;
                // The level is clamped to 0..100 before scaling: with width 200, a level of 50
                // fills 50*199/100 = 99 pixels and a level of 150 fills 199.
                graphics.FillRectangle(brush, 101, y + 1, (int)(Math.Max(0, Math.Min(100, level)) * (width - 1) / 100), 15);
            }
        }
    }
}
