/*
 * Drives the multiple-scans-per-page panel through the main window, clicking as a user would. It
 * checks the film strip, the preview pane and what the panel sends to the layout manager. The
 * constructor registers PickFiles under OpenFileDlg, so Add a File gets the files a test puts in
 * PickFiles.Files. It also records requests sent to SERVICE_LAYOUT_MGR and opens the panel before
 * each test. Controls are reached through their GuiControl wrappers' Target, and UI state is read
 * on the UI thread through OnUi or inside WaitUntil conditions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Almeto.Stubs;
using Xunit;

namespace Almeto.Tests
{
	/// <summary>
	/// The multiple-scans-per-page panel (MultipleScansPerPage) in the main window, reached as a
	/// user does: Other Activities, Multiple Scans per Page.
	/// </summary>
	public class MsppPanelTests : GuiTest
	{
		/// <summary> The file dialog: hands back the files the test chose. </summary>
		public class PickFiles : GuiCommand
		{
			/// <summary>
			/// Static, so it must be set before the click that opens the dialog; AddFiles does
			/// this.
			/// </summary>
			public static string[] Files;

			public override bool Execute(ref object result)
			{
				// Hands the test's files back under FileNames and reports success, so no dialog is
				// shown.
				values_.Set("FileNames", Files);
				result = true;
				return true;
			}
		}

		private Collector layoutMgr_;
		private string folder_ = Path.Combine(Path.GetTempPath(), "MsppPanelTests");

		/// <summary>
		/// The listener and the command must be in place before ShowMain, so the start request and
		/// the first Add a File are caught.
		/// </summary>
		public MsppPanelTests()
		{
			layoutMgr_ = Listen("SERVICE_LAYOUT_MGR");
			CommandFactory.AddCommand("OpenFileDlg", typeof(PickFiles));
			Directory.CreateDirectory(folder_);
			ShowMain();
			Click("MainPanel", "OtherActivitiesBtn");
			Click("OtherActivitiesPanel", "MultiScanToSingleBtn");
			WaitUntil(() => Panel == "MSPPPanel");
		}

		public override void Dispose()
		{
			// Puts the regular dialog command back before the base teardown destroys the host.
			CommandFactory.AddCommand("OpenFileDlg", typeof(OpenFileDlgCommand));
			base.Dispose();
		}

		private T Target<T>(string name) where T : class
		{
			// Null when the control's target is not a T.
			return ((GuiControl)Ctrl("MSPPPanel", name)).Target as T;
		}

		private FilmStrip Strip
		{
			get { return Target<FilmStrip>("MSPPFilmStrip1"); }
		}

		private ListView ListView
		{
			// The strip's List is itself a GuiControl; its Target is the Windows Forms ListView.
			get { return (ListView)((GuiControl)Strip.List).Target; }
		}

		/// <summary> The film strip's items. </summary>
		private ListView.ListViewItemCollection Items
		{
			get { return ListView.Items; }
		}

		private PreviewPane Pane
		{
			get { return Target<PreviewPane>("MSPPPreviewPane1"); }
		}

		private string Image(string name, Color color)
		{
			string file = Path.Combine(folder_, name + ".png");
			using (Bitmap bitmap = new Bitmap(60, 40))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(color);
				}
				bitmap.Save(file, ImageFormat.Png);
			}
			return file;
		}

		/// <summary> Adds the files through the panel's Add a File and waits for their layout. </summary>
		private void AddFiles(params string[] files)
		{
			PickFiles.Files = files;
			// Read on the UI thread before the click: the total expected once the new files are
			// in.
			int count = (int)OnUi(() => Items.Count) + files.Length;
			Click("MSPPPanel", "AddNewFileBtn");
			// Every item is expected to be selected, and two a page gives (count + 1) / 2 pages: 3
			// items give 2, 1 gives 1.
			WaitUntil(() => Strip.SelectedImageNames.Count == count && Pane.CanvasCount == (count + 1) / 2);
		}

		/// <summary> Clicks an item of the film strip items' menu: 0 Cut, 1 Copy, 2 Properties, 3 Remove. </summary>
		private void ItemMenu(int item, bool wait = true)
		{
			// The items' menu is reached through the list's DefaultItemProperties.
			MethodInvoker click = delegate { ((ContextMenu)((IGuiControl)Strip.List.GetProperty("DefaultItemProperties")).GetProperty("ContextMenu")).MenuItems[item].PerformClick(); };
			if (wait)
			{
				Gui.Invoke(click);
			}
			else
			{
				// Not waited on, so the test can go on while a dialog opened by the item is up.
				Gui.BeginInvoke(click);
			}
		}

		[Fact]
		public void OpeningStartsTheLayoutManagerAndSetsTheDefaultsWithPrintOffUntilAnImageComes()
		{
			// The panel starts the layout manager under the unique id MSPP.
			layoutMgr_.WaitFor(m => m.Id == "MSG_LAYOUT_MGR_START_REQ" && (string)m.Get("unique_id") == "MSPP");
			OnUi(() =>
			{
				Assert.Equal("MSPPPhotosTab", Target<TabControl>("MSPPLeftTabStrip").SelectedTab.Name);
				Assert.Equal("2", Target<ComboBox>("ScanPerPageComboBox").SelectedItem);
				Assert.Equal("Letter 8.5 x 11 in", ((PaperSize)Target<ComboBox>("MSPPPaperSizeComboBox").SelectedItem).PaperName);
				// Quality is a PrinterResolution; the default has 300 on X.
				Assert.Equal(300, ((PrinterResolution)Target<ComboBox>("MSPPQualityComboBox").SelectedItem).X);
				Assert.Equal("Plain paper", Target<ComboBox>("MSPPMediaTypeComboBox").SelectedItem);
				Assert.Equal(0, Items.Count);
				Assert.Equal(0, Pane.CanvasCount);
				Assert.False(Target<Button>("MSPPPrintButton").Enabled);
				return null;
			});
		}

		[Fact]
		public void ThreeImagesAreLaidOutTwoAPageAndScansPerPageOrPaperRebuildTheLayout()
		{
			string red = Image("red", Color.Red);
			AddFiles(red, Image("green", Color.Lime), Image("blue", Color.Blue));
			// the placeholder, then the thumbnail SERVICE_IMAGE_MGR sends
			WaitUntil(() => ((Bitmap)ListView.LargeImageList.Images[red]).GetPixel(48, 48).ToArgb() == Color.Red.ToArgb());
			// Index 1 is the second page, which holds only the third image.
			OnUi(() => Pane.VisibleCanvasIndex = 1);
			WaitUntil(() => Pane.VisibleCanvasImage != null);
			// letter at 72 dpi: the blue image, alone on the second page, fills the upper cell
			Assert.Equal(Color.Blue.ToArgb(), OnUi(() => ((Bitmap)Pane.VisibleCanvasImage).GetPixel(306, 200).ToArgb()));
			Assert.Equal(Color.White.ToArgb(), OnUi(() => ((Bitmap)Pane.VisibleCanvasImage).GetPixel(306, 590).ToArgb()));
			Assert.True((bool)OnUi(() => Target<Button>("MSPPPrintButton").Enabled));
			// Three a page puts all three images on one canvas.
			OnUi(() => Target<ComboBox>("ScanPerPageComboBox").SelectedItem = "3");
			WaitUntil(() => Pane.CanvasCount == 1);
			OnUi(() => Target<ComboBox>("MSPPPaperSizeComboBox").SelectedIndex = 2);
			// Index 2 in the paper list is 4 x 6 in, and a new layout request follows the change.
			layoutMgr_.WaitFor(m => m.Id == "MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ" && (m.Get("paper_size") as PaperSize)?.PaperName == "4 x 6 in");
			// 400 hundredths of an inch is the 4 in width.
			Assert.Equal(400, OnUi(() => Pane.PaperSize.Width));
		}

		[Fact]
		public void AScanFromTheScanDialogJoinsTheFilmStrip()
		{
			// Not waited on, so the test can find the scan dialog and accept it itself.
			Click("MSPPPanel", "AddNewScanBtn", false);
			WaitUntil(() => System.Windows.Forms.Application.OpenForms["ScanDialog"] != null);
			OnUi(() => { ((Button)System.Windows.Forms.Application.OpenForms["ScanDialog"].AcceptButton).PerformClick(); return null; });
			WaitUntil(() => Strip.SelectedImageNames.Count == 1 && Pane.CanvasCount == 1);
			// The scan arrives as a file named Scan-… in the temp folder.
			Assert.StartsWith(Path.Combine(Path.GetTempPath(), "Scan-"), (string)OnUi(() => Strip.SelectedImageNames[0]));
			Assert.Equal("MSPP", Session("Destination"));
		}

		[Fact]
		public void PropertiesShowTheFileAndRemoveTakesTheSelectedImagesOut()
		{
			string red = Image("red", Color.Red);
			AddFiles(red, Image("blue", Color.Blue));
			// Select false takes red out of the selection. Only blue stays selected, making one
			// page.
			OnUi(() => Strip.Select(Selection(false, red)));
			WaitUntil(() => Strip.SelectedImageNames.Count == 1 && Pane.CanvasCount == 1);
			// Properties is not waited on, since it opens the EXIF dialog.
			ItemMenu(2, false);
			WaitUntil(() => Form("PopupEXIFDlg") != null);
			// The dialog gets its file through the session value FILE_NAME, which is cleared again
			// once it closes.
			Assert.Equal(red, Session("FILE_NAME"));
			Click("PopupEXIFDlg", "OkBtn");
			WaitUntil(() => Form("PopupEXIFDlg") == null && Session("FILE_NAME") == null);

			// Remove takes the selected blue image out. Red stays but is not selected, so there is
			// no page and Print is off.
			ItemMenu(3);
			WaitUntil(() => Items.Count == 1 && Pane.CanvasCount == 0);
			Assert.Equal(red, OnUi(() => Items[0].Name));
			Assert.False((bool)OnUi(() => Target<Button>("MSPPPrintButton").Enabled));
		}

		/// <summary>
		/// Builds the values Strip.Select reads: a selection holding the select flag and a list of
		/// one name.
		/// </summary>
		private static DataStore Selection(bool select, string file)
		{
			DataStore selection = new DataStore();
			selection.Set("select", select);
			selection.Set("name_list", new System.Collections.ArrayList(new string[] { file }));
			DataStore values = new DataStore();
			values.Set("selection", selection);
			return values;
		}

		[Fact]
		public void ACutImagePastedBackComesFromTheTempFolder()
		{
			// A name unique to this run, so the pasted copy in the temp folder is this test's own.
			string name = "cut" + Guid.NewGuid().ToString("N");
			string cut = Image(name, Color.Red);
			AddFiles(cut, Image("blue", Color.Blue));
			// Deselecting blue leaves the cut image as the selection that Cut takes out.
			OnUi(() => Strip.Select(Selection(false, Path.Combine(folder_, "blue.png"))));
			ItemMenu(0);
			// the strip is filled again, with nothing selected: no page
			WaitUntil(() => Items.Count == 1 && Pane.CanvasCount == 0);
			Assert.Equal(Path.Combine(folder_, "blue.png"), OnUi(() => Items[0].Name));

			ContextMenu menu = (ContextMenu)Prop("MSPPPanel", "MSPPFilmStrip1", "ContextMenu");
			// OnPopup is not public, so it is called by reflection. This raises the menu's Popup
			// event without showing the menu, letting its handlers enable the first item.
			OnUi(() => typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty }));
			Assert.True((bool)OnUi(() => menu.MenuItems[0].Enabled));
			OnUi(() => { menu.MenuItems[0].PerformClick(); return null; });
			// The cut file comes back from the temp folder under its own name.
			string pasted = Path.Combine(Path.GetTempPath(), name + ".png");
			// The pasted image is selected, and one selected image makes one page.
			WaitUntil(() => Items.Count == 2 && Strip.SelectedImageNames.Contains(pasted) && Pane.CanvasCount == 1);
		}

		[Fact]
		public void PrintHandsThePagesToThePrinterAtTheChosenQuality()
		{
			AddFiles(Image("red", Color.Red));
			// 4 x 6 in paper, then quality index 2, which the check below expects to print at 600
			// dpi.
			OnUi(() => Target<ComboBox>("MSPPPaperSizeComboBox").SelectedIndex = 2);
			OnUi(() => Target<ComboBox>("MSPPQualityComboBox").SelectedIndex = 2);
			string printed = Path.Combine(GuiFiles.Folder, PagePrinter.Folder);
			// The folder can hold files from earlier runs, so the count is taken first and exactly
			// one more is expected: one image, one page.
			int before = Directory.Exists(printed) ? Directory.GetFiles(printed, "MSPP-*").Length : 0;
			// Listens before the click so the print alert can't be missed.
			Collector alerts = Listen("SERVICE_LAYOUT_MGR_ALERTS");
			Click("MSPPPanel", "MSPPPrintButton");
			GenericMessage done = alerts.WaitFor(m => m.Id == "MSG_LAYOUT_MGR_PRINT_ALERT");
			Assert.Equal("ALMETO_SUCCESS", done.Get("return_code"));
			string[] files = Directory.GetFiles(printed, "MSPP-*");
			Assert.Equal(before + 1, files.Length);
			Array.Sort(files);
			// 4 x 600 = 2400 and 6 x 600 = 3600 pixels.
			using (Bitmap page = new Bitmap(files[files.Length - 1]))
			{
				// 4 x 6 in at 600 dpi
				Assert.Equal(new Size(2400, 3600), page.Size);
			}
		}

		[Fact]
		public void APhotoFromTheAlbumKeepsTheStripAndLeavingEndsTheLayoutManager()
		{
			AddFiles(Image("red", Color.Red));
			Click("MSPPPanel", "AddPhotoFromLibraryBtn");
			// The album panel is open right after the click.
			Assert.Equal("PhotoPanel", Panel);
			// Going back two steps returns to the panel, with the strip and its page kept.
			Back(2);
			WaitUntil(() => Panel == "MSPPPanel" && Pane.CanvasCount == 1);
			Assert.Equal(1, OnUi(() => Items.Count));

			Click("MSPPPanel", "MSPPReturnToWelcomeBtn");
			// Leaving for the welcome panel ends the layout manager and empties the pane.
			layoutMgr_.WaitFor(m => m.Id == "MSG_LAYOUT_MGR_END_REQ");
			WaitUntil(() => Panel == "MainPanel" && Pane.CanvasCount == 0);
		}
	}
}
