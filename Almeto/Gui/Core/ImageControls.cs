using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Stubs;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// A strip of image thumbnails, one item a file. The screens fill it through FunctionInvoke
    /// (AddThumbnail, RemoveAll, RemoveSelected, Select); SelectedImageNames is the live list of
    /// the selected files and SelectionChanged tells of each change; a click on an item sets
    /// ImageFileName and raises ItemClick. A right click shows the item menu (List's
    /// DefaultItemProperties' ContextMenu: Cut, Copy, Properties, Remove) on an item, else the
    /// strip's own ContextMenu (Paste).
    /// </summary>
    public class FilmStrip : UserControl
    {
        public const int ThumbnailSize = 96;

        /// <summary> The properties each item of the strip has. </summary>
        public class ItemProperties : Component
        {
            private ContextMenu contextMenu_ = new ContextMenu(new MenuItem[] {
                new MenuItem("Cut"), new MenuItem("Copy"), new MenuItem("Properties"), new MenuItem("Remove") });

            public ContextMenu ContextMenu
            {
                get { return contextMenu_; }
            }
        }

        private ListView list_ = new ListView();
        private ImageList images_ = new ImageList();
        private ItemProperties itemProperties_ = new ItemProperties();
        private GuiControl listControl_;
        private ArrayList selected_ = new ArrayList();
        private string imageFileName_;
        private ContextMenu contextMenu_ = new ContextMenu(new MenuItem[] { new MenuItem("Paste") });

        public event EventHandler SelectionChanged;
        public event EventHandler ItemClick;

        public FilmStrip()
        {
            images_.ImageSize = new Size(ThumbnailSize, ThumbnailSize);
            images_.ColorDepth = ColorDepth.Depth32Bit;
            list_.LargeImageList = images_;
            list_.Dock = DockStyle.Fill;
            list_.HideSelection = false;
            list_.SelectedIndexChanged += OnSelectedIndexChanged;
            list_.MouseUp += OnListMouseUp;
            Controls.Add(list_);
            listControl_ = new GuiControl(list_, null);
            listControl_.SetProperty("DefaultItemProperties", new GuiControl(itemProperties_, null));
        }

        /// <summary>
        /// The strip's own menu (Paste). The strip shows it, or the item menu, itself: a menu set on
        /// the control would open on every right click, the items' too.
        /// </summary>
        public override ContextMenu ContextMenu
        {
            get { return contextMenu_; }
            set { contextMenu_ = value; }
        }

        /// <summary> The strip's list, whose DefaultItemProperties hold the item menu. </summary>
        public IGuiControl List
        {
            get { return listControl_; }
        }

        /// <summary> The selected files, in strip order; the same list object throughout. </summary>
        public ArrayList SelectedImageNames
        {
            get { return selected_; }
        }

        /// <summary> The file of the item clicked last. </summary>
        public string ImageFileName
        {
            get { return imageFileName_; }
        }

        /// <summary>
        /// Shows the image (values' "item": image, file_name) as the file's thumbnail, adding an
        /// item for a file the strip does not hold.
        /// </summary>
        public bool AddThumbnail(DataStore values)
        {
            IDataStore item = (IDataStore)values.Get("item");
            string fileName = (string)item.Get("file_name");
            Image image = item.Get("image") as Image;
            Bitmap thumbnail = new Bitmap(ThumbnailSize, ThumbnailSize);
            using (Graphics graphics = Graphics.FromImage(thumbnail))
            {
                graphics.Clear(Color.White);
                if (image != null)
                {
                    float scale = Math.Min((float)ThumbnailSize / image.Width, (float)ThumbnailSize / image.Height);
                    graphics.DrawImage(image, (ThumbnailSize - image.Width * scale) / 2, (ThumbnailSize - image.Height * scale) / 2,
                        image.Width * scale, image.Height * scale);
                }
                graphics.DrawRectangle(Pens.Gray, 0, 0, ThumbnailSize - 1, ThumbnailSize - 1);
            }
            images_.Images.RemoveByKey(fileName);
            images_.Images.Add(fileName, thumbnail);
            ListViewItem listItem = list_.Items[fileName] ?? list_.Items.Add(fileName, System.IO.Path.GetFileName(fileName), fileName);
            listItem.ImageKey = fileName;
            list_.Invalidate();
            return true;
        }

        public bool RemoveAll(DataStore values)
        {
            list_.Items.Clear();
            images_.Images.Clear();
            return true;
        }

        public bool RemoveSelected(DataStore values)
        {
            foreach (ListViewItem item in new ArrayList(list_.SelectedItems))
            {
                list_.Items.Remove(item);
                images_.Images.RemoveByKey(item.Name);
            }
            return true;
        }

        /// <summary> Selects (or clears) the items of the files in values' "selection" (select, name_list). </summary>
        public bool Select(DataStore values)
        {
            IDataStore selection = (IDataStore)values.Get("selection");
            bool select = (bool)selection.Get("select");
            foreach (string fileName in new ArrayList((ArrayList)selection.Get("name_list")))
            {
                ListViewItem item = list_.Items[fileName];
                if (item != null)
                {
                    item.Selected = select;
                }
            }
            return true;
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            selected_.Clear();
            foreach (ListViewItem item in list_.Items)
            {
                if (item.Selected)
                {
                    selected_.Add(item.Name);
                }
            }
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        private void OnListMouseUp(object sender, MouseEventArgs e)
        {
            ListViewItem item = list_.GetItemAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                if (item != null && !item.Selected)
                {
                    list_.SelectedItems.Clear();
                    item.Selected = true;
                }
                (item != null ? itemProperties_.ContextMenu : ContextMenu).Show(list_, e.Location);
            }
            else if (item != null)
            {
                imageFileName_ = item.Name;
                if (ItemClick != null)
                {
                    ItemClick(this, e);
                }
            }
        }
    }

    /// <summary>
    /// The print preview of a layout: a canvas a page, one shown at a time on paper of PaperSize,
    /// with the picture SERVICE_LAYOUT_MGR sends of it (MSG_LAYOUT_MGR_THUMBNAIL_ALERT); the arrows
    /// below move between the pages (VisibleCanvasChanged). MSPPPreviewPaneCreateLayoutCmd gives it
    /// the canvases of a new layout and it raises LayoutCreated.
    /// </summary>
    public class PreviewPane : Panel
    {
        public const string ThumbnailAlert = "MSG_LAYOUT_MGR_THUMBNAIL_ALERT";

        // the picture of each page, or null until it comes
        private ArrayList canvases_ = new ArrayList();
        private int visible_;
        private PaperSize paperSize_;
        private Button previous_ = new Button();
        private Button next_ = new Button();
        private Label page_ = new Label();
        private IGuiMessenger messenger_;

        public event EventHandler LayoutCreated;
        public event EventHandler VisibleCanvasChanged;

        public PreviewPane()
        {
            DoubleBuffered = true;
            BackColor = Color.DimGray;
            previous_.Text = "<";
            next_.Text = ">";
            previous_.Size = next_.Size = new Size(30, 24);
            page_.TextAlign = ContentAlignment.MiddleCenter;
            page_.ForeColor = Color.White;
            previous_.Click += delegate { VisibleCanvasIndex = visible_ - 1; };
            next_.Click += delegate { VisibleCanvasIndex = visible_ + 1; };
            Controls.AddRange(new Control[] { previous_, page_, next_ });
            messenger_ = CoreFactory.GetService(typeof(IGuiMessenger)) as IGuiMessenger;
            if (messenger_ != null)
            {
                messenger_.RegisterGUIMailBox(new string[] { "SERVICE_LAYOUT_MGR_ALERTS" });
                messenger_.AddEventHandler(ThumbnailAlert, OnThumbnailAlert);
            }
            ShowPage();
        }

        public PaperSize PaperSize
        {
            get { return paperSize_; }
            set { paperSize_ = value; Invalidate(); }
        }

        /// <summary> The page shown; -1 while there is none. </summary>
        public int VisibleCanvasIndex
        {
            get { return canvases_.Count == 0 ? -1 : visible_; }
            set
            {
                if (value >= 0 && value < canvases_.Count && value != visible_)
                {
                    visible_ = value;
                    ShowPage();
                    if (VisibleCanvasChanged != null)
                    {
                        VisibleCanvasChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int CanvasCount
        {
            get { return canvases_.Count; }
        }

        /// <summary> The picture of the page shown, or null. </summary>
        public Image VisibleCanvasImage
        {
            get { return canvases_.Count == 0 ? null : (Image)canvases_[visible_]; }
        }

        /// <summary> Blank canvases for the pages of a new layout, keeping the page shown. </summary>
        public void SetLayout(int pages)
        {
            RemoveAllCanvases(null);
            canvases_.AddRange(new object[pages]);
            visible_ = Math.Max(0, Math.Min(visible_, pages - 1));
            ShowPage();
            if (LayoutCreated != null)
            {
                LayoutCreated(this, EventArgs.Empty);
            }
        }

        public bool RemoveAllCanvases(DataStore values)
        {
            foreach (Image image in canvases_)
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            canvases_.Clear();
            ShowPage();
            return true;
        }

        /// <summary> A page's picture, when it belongs to the layout shown (same page count). </summary>
        private void OnThumbnailAlert(object sender, GuiMessengerEventArgs e)
        {
            GenericMessage msg = e.GenericMessageObj;
            int page = (int)(long)msg.Get("current_page", (object)(-1L));
            if ((long)msg.Get("num_pages", (object)(-1L)) == canvases_.Count && page >= 0 && page < canvases_.Count)
            {
                if (canvases_[page] != null)
                {
                    ((Image)canvases_[page]).Dispose();
                }
                canvases_[page] = msg.Get("thumbnail");
                Invalidate();
            }
        }

        private void ShowPage()
        {
            page_.Text = canvases_.Count == 0 ? string.Empty : "Page " + (visible_ + 1) + " of " + canvases_.Count;
            previous_.Enabled = visible_ > 0;
            next_.Enabled = visible_ < canvases_.Count - 1;
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int y = ClientSize.Height - previous_.Height - 4;
            previous_.Location = new Point(4, y);
            next_.Location = new Point(ClientSize.Width - next_.Width - 4, y);
            page_.SetBounds(previous_.Right, y, next_.Left - previous_.Right, previous_.Height);
        }

        /// <summary> The page, as large as fits above the arrows, with its picture. </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (canvases_.Count == 0 || paperSize_ == null)
            {
                return;
            }
            int height = ClientSize.Height - previous_.Height - 16;
            float scale = Math.Min((ClientSize.Width - 16f) / paperSize_.Width, (float)height / paperSize_.Height);
            RectangleF paper = new RectangleF((ClientSize.Width - paperSize_.Width * scale) / 2, 6,
                paperSize_.Width * scale, paperSize_.Height * scale);
            e.Graphics.FillRectangle(Brushes.White, paper);
            Image image = VisibleCanvasImage;
            if (image != null)
            {
                e.Graphics.DrawImage(image, paper);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && messenger_ != null)
            {
                messenger_.RemoveEventHandler(ThumbnailAlert, OnThumbnailAlert);
                RemoveAllCanvases(null);
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// MSPPPreviewPaneCreateLayoutCmd: has SERVICE_LAYOUT_MGR lay the images out
    /// (MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ with the command's values and the target pane's paper as
    /// paper_size) and gives the pane a canvas a page; the result is the reply.
    /// </summary>
    public class PreviewPaneCreateLayoutCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            PreviewPane pane = TargetOf("target") as PreviewPane;
            if (pane == null)
            {
                return false;
            }
            GenericMessage msg = Message("MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ", "target");
            msg.Set("paper_size", pane.PaperSize);
            GenericMessage reply = AlmetoFramework.Instance.SendWithReply("SERVICE_LAYOUT_MGR", msg);
            result = reply;
            if (reply == null || reply.Get("return_code", string.Empty) != "ALMETO_SUCCESS")
            {
                return false;
            }
            pane.SetLayout((int)(long)reply.Get("num_pages"));
            return true;
        }
    }

    /// <summary>
    /// A combo box of what the selected device's printer offers, filled through FunctionInvoke:
    /// FetchPrintQualityList (PrinterResolution items), SetDefaultMediaType (media type names),
    /// SetDefaultPaperSize (PaperSize items), each selecting the printer's default; SetMediaType
    /// puts the media type (dmMediaType) into the printer settings (printerSettings).
    /// </summary>
    public class PrinterComboBox : ComboBox
    {
        public PrinterComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            FormattingEnabled = true;
            Format += OnFormatResolution;
        }

        private static ArrayList Capabilities(string kind)
        {
            return PagePrinter.Capabilities(DeviceInfoUtil.SelectedDevice, kind);
        }

        /// <summary> The items made of the printer's capabilities, the default one selected. </summary>
        private void Fill(ArrayList capabilities, ArrayList items)
        {
            Items.Clear();
            Items.AddRange(items.ToArray());
            int selected = 0;
            for (int i = 0; i < capabilities.Count; i++)
            {
                if (true.Equals(((IDataStore)capabilities[i]).Get("DEFAULT")))
                {
                    selected = i;
                }
            }
            SelectedIndex = Items.Count > 0 ? selected : -1;
        }

        public bool FetchPrintQualityList(DataStore values)
        {
            ArrayList capabilities = Capabilities(PagePrinter.Qualities);
            ArrayList items = new ArrayList();
            foreach (IDataStore quality in capabilities)
            {
                PrinterResolution resolution = new PrinterResolution();
                resolution.Kind = PrinterResolutionKind.Custom;
                resolution.X = resolution.Y = Convert.ToInt32(quality.Get("DPI"));
                items.Add(resolution);
            }
            Fill(capabilities, items);
            return true;
        }

        public bool SetDefaultMediaType(DataStore values)
        {
            ArrayList capabilities = Capabilities(PagePrinter.MediaTypes);
            ArrayList items = new ArrayList();
            foreach (IDataStore mediaType in capabilities)
            {
                items.Add(mediaType.Get("NAME"));
            }
            Fill(capabilities, items);
            return true;
        }

        public bool SetDefaultPaperSize(DataStore values)
        {
            ArrayList capabilities = Capabilities(PagePrinter.PaperSizes);
            ArrayList items = new ArrayList();
            foreach (IDataStore paper in capabilities)
            {
                items.Add(new PaperSize((string)paper.Get("NAME"), Convert.ToInt32(paper.Get("WIDTH")), Convert.ToInt32(paper.Get("HEIGHT"))));
            }
            DisplayMember = "PaperName";
            Fill(capabilities, items);
            return true;
        }

        public bool SetMediaType(DataStore values)
        {
            PagePrinter.SetMediaType((PrinterSettings)values.Get("printerSettings"), values.Get("dmMediaType") as string);
            return true;
        }

        private void OnFormatResolution(object sender, ListControlConvertEventArgs e)
        {
            PrinterResolution resolution = e.ListItem as PrinterResolution;
            if (resolution != null)
            {
                e.Value = resolution.X + " dpi";
            }
        }
    }
}
