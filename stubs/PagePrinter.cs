// Stands in for the printer that the layout manager's pages go to: no printer can be had here
// (System.Drawing.Printing under Mono reaches printers only through an installed CUPS), so the
// pages it receives are written as PNG files, one a page, into the folder PrintedPages beside the
// program, and the log says where.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Almeto.Framework.Public;

namespace Almeto.Stubs
{
	public class PagePrinter
	{
		public const string Folder = "PrintedPages";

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
			FrameworkLogger.Create("Almeto.Stubs", "PagePrinter").Log("Printed {0} pages of {1} on \"{2}\" into {3}", LogLevel.INFO,
				pages.Length, job, settings == null ? null : settings.PrinterName, folder);
			return files;
		}
	}
}
