/*
 * Drives the layout manager drone through the host alone, with no window. Each test sends requests
 * tagged with its own unique id, then reads the replies and the alerts the drone posts to its
 * alerts service. StartAndLayOut comes first: it sends the start request, then a layout of the
 * given images, two a page on letter paper. The tests then check page counts, thumbnail pixels,
 * the page images the printer writes, and failure after end or with no image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Almeto.Drones.LayoutMgr;
using Almeto.Framework.Public;
using Almeto.Stubs;
using Xunit;

namespace Almeto.Tests
{
	public class LayoutMgrTests : HostTest
	{
		/// <summary>
		/// PaperSize measures in hundredths of an inch, so 850 x 1100 is 8.5 x 11 in. At 72 dpi
		/// that is the 612 x 792 thumbnail checked below.
		/// </summary>
		private static readonly PaperSize letter_ = new PaperSize("Letter", 850, 1100);
		private Collector alerts_;
		/// <summary>
		/// A fresh id for each test instance. Alert matches only alerts carrying it, and printed
		/// page files are found by it as a name prefix, so files left by other runs are not
		/// counted.
		/// </summary>
		private string id_ = "MSPP" + Guid.NewGuid().ToString("N");
		private string folder_ = Path.Combine(Path.GetTempPath(), "LayoutMgrTests");

		public LayoutMgrTests()
		{
			Load("SERVICE_LAYOUT_MGR", typeof(LayoutMgrDrone));
			// Listening starts before any request, so no alert the drone posts can be missed.
			alerts_ = Listen("SERVICE_LAYOUT_MGR_ALERTS");
			Directory.CreateDirectory(folder_);
		}

		/// <summary>
		/// Every request carries unique_id. The remaining arguments are read as key, value pairs,
		/// so an odd count throws on the missing value. Returns the drone's reply.
		/// </summary>
		private GenericMessage Call(string id, params object[] keysAndValues)
		{
			GenericMessage msg = new GenericMessage(id);
			msg.Set("unique_id", id_);
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				msg.Set((string)keysAndValues[i], keysAndValues[i + 1]);
			}
			return Host.SendWithReply("SERVICE_LAYOUT_MGR", msg);
		}

		/// <summary> An image file of one colour, of the given pixel size. </summary>
		private string Image(string name, Color color, int width, int height)
		{
			string file = Path.Combine(folder_, name + ".png");
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(color);
				}
				bitmap.Save(file, ImageFormat.Png);
			}
			return file;
		}

		/// <summary> Starts the manager and lays the images out two a page on letter paper. </summary>
		private GenericMessage StartAndLayOut(params string[] files)
		{
			// The start must succeed before a layout is asked for.
			Assert.Equal("ALMETO_SUCCESS", Call("MSG_LAYOUT_MGR_START_REQ").Get("return_code"));
			ArrayList definitions = new ArrayList();
			foreach (string file in files)
			{
				DataStore definition = new DataStore();
				definition.Set("file_name", file);
				// Numbers go in as long, the same type the replies are compared against, as with
				// num_pages below.
				definition.Set("count", 1L);
				definitions.Add(definition);
			}
			return Call("MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ", "printer_settings", new PrinterSettings(), "paper_size", letter_,
				"layout_type", "MULTIPLE_SCAN_PER_PAGE", "fit_type", "FIT_LARGEST", "num_image_per_page", 2L,
				"image_definition_list", definitions);
		}

		private GenericMessage Alert(string id, Predicate<GenericMessage> test)
		{
			// Waits, up to the collector's default time-out, for an alert of this id and this
			// test's unique_id that also passes test.
			return alerts_.WaitFor(m => m.Id == id && (string)m.Get("unique_id") == id_ && test(m));
		}

		[Fact]
		public void StartAndEndAnswerSuccessAndEndDropsTheLayout()
		{
			GenericMessage layout = StartAndLayOut(Image("one", Color.Red, 40, 30));
			Assert.Equal("ALMETO_SUCCESS", layout.Get("return_code"));
			GenericMessage end = Call("MSG_LAYOUT_MGR_END_REQ");
			Assert.Equal("MSG_LAYOUT_MGR_END_RSP", end.Id);
			Assert.Equal("ALMETO_SUCCESS", end.Get("return_code"));
			Call("MSG_LAYOUT_MGR_PRINT", "printer_settings", new PrinterSettings());
			// The end dropped the layout, so printing is answered by a failing print alert.
			Alert("MSG_LAYOUT_MGR_PRINT_ALERT", m => (string)m.Get("return_code") == "ALMETO_FAIL");
		}

		[Fact]
		public void ThreeImagesTwoAPageMakeTwoPagesEachImageFitLargest()
		{
			GenericMessage layout = StartAndLayOut(Image("red", Color.Red, 400, 300), Image("green", Color.Lime, 300, 400),
				Image("blue", Color.Blue, 800, 100));
			Assert.Equal("ALMETO_SUCCESS", layout.Get("return_code"));
			// Three images at two a page: (3 + 1) / 2 = 2 pages.
			Assert.Equal(2L, layout.Get("num_pages"));

			// letter at 72 dpi: 612 x 792; two cells one above the other, each 800 x 512.5 hundredths
			Call("MSG_LAYOUT_MGR_GET_THUMBNAILS");
			// Thumbnails come back as one alert per page, told apart by current_page.
			Bitmap first = (Bitmap)Alert("MSG_LAYOUT_MGR_THUMBNAIL_ALERT", m => (long)m.Get("current_page") == 0).Get("thumbnail");
			Bitmap second = (Bitmap)Alert("MSG_LAYOUT_MGR_THUMBNAIL_ALERT", m => (long)m.Get("current_page") == 1).Get("thumbnail");
			Assert.Equal(new Size(612, 792), first.Size);
			// red 4:3 fills its cell's height (512.5 -> 683 wide), centred; green 3:4 is narrower
			Assert.Equal(Color.Red.ToArgb(), first.GetPixel(306, 200).ToArgb());
			// A 4:3 image 512.5 hundredths tall is about 683 wide, some 492 px at 72 dpi. Centred
			// on x 306 it spans roughly 60 to 552, so x 40 is blank.
			Assert.Equal(Color.White.ToArgb(), first.GetPixel(40, 200).ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), first.GetPixel(306, 590).ToArgb());
			// A 3:4 image at the same height is about 384 hundredths wide, some 277 px. It spans
			// roughly 168 to 444, so x 120 is blank.
			Assert.Equal(Color.White.ToArgb(), first.GetPixel(120, 590).ToArgb());
			// blue 8:1 fills its cell's width; the second cell stays empty
			Assert.Equal(Color.Blue.ToArgb(), second.GetPixel(40, 200).ToArgb());
			// An 8:1 image across 800 hundredths is only 100 tall, about 72 px, so the band is
			// thin and y 120 is taken to lie outside it.
			Assert.Equal(Color.White.ToArgb(), second.GetPixel(306, 120).ToArgb());
			Assert.Equal(Color.White.ToArgb(), second.GetPixel(306, 590).ToArgb());
		}

		[Fact]
		public void OnlyTheCurrentPageIsSentWhenAsked()
		{
			StartAndLayOut(Image("a", Color.Red, 10, 10), Image("b", Color.Red, 10, 10), Image("c", Color.Blue, 10, 10));
			Call("MSG_LAYOUT_MGR_GET_THUMBNAILS", "current_page", 1L, "only_current", true);
			Alert("MSG_LAYOUT_MGR_THUMBNAIL_ALERT", m => (long)m.Get("current_page") == 1);
			// Gives any further thumbnail alert time to arrive before checking that exactly one
			// came.
			System.Threading.Thread.Sleep(300);
			Assert.Single(alerts_.Received);
		}

		[Fact]
		public void PrintHandsTheComposedPagesToThePrinter()
		{
			StartAndLayOut(Image("p1", Color.Red, 40, 30), Image("p2", Color.Lime, 40, 30), Image("p3", Color.Blue, 40, 30));
			Call("MSG_LAYOUT_MGR_PRINT", "printer_settings", new PrinterSettings());
			GenericMessage printed = Alert("MSG_LAYOUT_MGR_PRINT_ALERT", m => true);
			Assert.Equal("ALMETO_SUCCESS", printed.Get("return_code"));
			Assert.Equal(2L, printed.Get("num_pages"));
			// Page files are written to PagePrinter.Folder beside the assembly holding
			// PagePrinter, named with the unique id as prefix. After sorting, files[1] is taken as
			// the second page, which holds the blue image alone.
			string[] files = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(PagePrinter).Assembly.Location),
				PagePrinter.Folder), id_ + "*.png");
			Array.Sort(files);
			Assert.Equal(2, files.Length);
			using (Bitmap page = new Bitmap(files[1]))
			{
				// letter at 150 dpi
				Assert.Equal(new Size(1275, 1650), page.Size);
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(637, 400).ToArgb());
			}
		}

		[Fact]
		public void PrintWithNoImagePrintsNothing()
		{
			GenericMessage layout = StartAndLayOut();
			Assert.Equal("ALMETO_SUCCESS", layout.Get("return_code"));
			Assert.Equal(0L, layout.Get("num_pages"));
			Call("MSG_LAYOUT_MGR_PRINT", "printer_settings", new PrinterSettings());
			// With no pages, the print alert carries a failure.
			Alert("MSG_LAYOUT_MGR_PRINT_ALERT", m => (string)m.Get("return_code") == "ALMETO_FAIL");
			string folder = Path.Combine(Path.GetDirectoryName(typeof(PagePrinter).Assembly.Location), PagePrinter.Folder);
			// The folder may not exist if nothing was ever printed; either way, no file with this
			// test's id may be there.
			Assert.Empty(Directory.Exists(folder) ? Directory.GetFiles(folder, id_ + "*") : new string[0]);
		}
	}
}
