// Stands in for the printer that the layout manager's pages go to, and its driver: no printer can be
// had here (System.Drawing.Printing under Mono reaches printers only through an installed CUPS).
// What the device's printer offers (paper sizes, print qualities, media types) is read from the
// store, Config "/Devices/<name>/PaperSizes/", ".../Qualities/", ".../MediaTypes/"; the pages it
// receives are written as PNG files, one a page, into the folder PrintedPages beside the program,
// and the log says where and on which media.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.CompilerServices;
using Almeto.Framework.Public;

namespace Almeto.Stubs
{
	public class PagePrinter
	{
		public const string Folder = "PrintedPages";
		public const string PaperSizes = "PaperSizes";
		public const string Qualities = "Qualities";
		public const string MediaTypes = "MediaTypes";

		// the media type set for each printer settings object
		private static ConditionalWeakTable<PrinterSettings, string> mediaTypes_ = new ConditionalWeakTable<PrinterSettings, string>();
		// the print quality set for each printer settings object
		private static ConditionalWeakTable<PrinterSettings, PrinterResolution> resolutions_ = new ConditionalWeakTable<PrinterSettings, PrinterResolution>();

		/// <summary>
		/// What the device's printer offers of the kind: DataStores with NAME (paper sizes add WIDTH
		/// and HEIGHT in hundredths of an inch, qualities DPI) and DEFAULT on the one it starts with.
		/// </summary>
		public static ArrayList Capabilities(string device, string kind)
		{
			return AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.Config, "/Devices/" + device + "/" + kind + "/") as ArrayList ?? new ArrayList();
		}

		/// <summary> The media type the pages printed with these settings go on. </summary>
		public static void SetMediaType(PrinterSettings settings, string mediaType)
		{
			mediaTypes_.Remove(settings);
			mediaTypes_.Add(settings, mediaType);
		}

		/// <summary> The print quality the pages printed with these settings are composed at. </summary>
		public static void SetResolution(PrinterSettings settings, PrinterResolution resolution)
		{
			resolutions_.Remove(settings);
			resolutions_.Add(settings, resolution);
		}

		/// <summary> The print quality set for these settings; null when none was. </summary>
		public static PrinterResolution Resolution(PrinterSettings settings)
		{
			PrinterResolution resolution = null;
			if (settings != null)
			{
				resolutions_.TryGetValue(settings, out resolution);
			}
			return resolution;
		}

		/// <summary> Prints the pages as one job; returns the files written. </summary>
		public static string[] Print(PrinterSettings settings, string jobName, Bitmap[] pages)
		{
			string folder = Path.Combine(Path.GetDirectoryName(typeof(PagePrinter).Assembly.Location), Folder);
			Directory.CreateDirectory(folder);
			string job = jobName + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
			string[] files = new string[pages.Length];
			for (int page = 0; page < pages.Length; page++)
			{
				files[page] = Path.Combine(folder, job + "-page" + (page + 1) + ".png");
				pages[page].Save(files[page], ImageFormat.Png);
			}
			string mediaType = null;
			if (settings != null)
			{
				mediaTypes_.TryGetValue(settings, out mediaType);
			}
			FrameworkLogger.Create("Almeto.Stubs", "PagePrinter").Log("Printed {0} pages of {1} on \"{2}\" ({3}) into {4}", LogLevel.INFO,
				pages.Length, job, settings == null ? null : settings.PrinterName, mediaType, folder);
			return files;
		}
	}
}
