using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using Almeto.Framework.Public;

namespace Almeto.Drones.LayoutMgr
{
	/// <summary>
	/// A multiple-scans-per-page layout: the images of an image definition list placed N to a page
	/// of the paper, each in its cell of a grid, scaled to the largest size that fits the cell
	/// (FIT_LARGEST). Positions are in hundredths of an inch, as PaperSize gives them.
	/// </summary>
	public class PageLayout
	{
		/// <summary> Space around and between the images, in hundredths of an inch. </summary>
		public const int Margin = 25;

		private PaperSize paper_;
		// one ArrayList per page of Placement
		private ArrayList pages_ = new ArrayList();

		private class Placement
		{
			public string FileName;
			public RectangleF Bounds;
		}

		/// <summary>
		/// Places each file of the list (as many times as its "count") on pages of the paper,
		/// imagesPerPage to a page; the grid is the one whose cells have the longest shorter side.
		/// </summary>
		public PageLayout(PaperSize paper, int imagesPerPage, ArrayList imageDefinitionList)
		{
			paper_ = paper;
			int columns = 1;
			for (int c = 1; c <= imagesPerPage; c++)
			{
				if (ShorterSide(c, imagesPerPage) > ShorterSide(columns, imagesPerPage))
				{
					columns = c;
				}
			}
			int rows = (imagesPerPage + columns - 1) / columns;
			float cellWidth = (paper.Width - Margin * (columns + 1)) / (float)columns;
			float cellHeight = (paper.Height - Margin * (rows + 1)) / (float)rows;

			int index = 0;
			foreach (IDataStore definition in imageDefinitionList)
			{
				string fileName = (string)definition.Get("file_name");
				SizeF size = SizeOf(fileName);
				for (long n = (long)definition.Get("count"); n > 0; n--, index++)
				{
					if (index % imagesPerPage == 0)
					{
						pages_.Add(new ArrayList());
					}
					int cell = index % imagesPerPage;
					float scale = Math.Min(cellWidth / size.Width, cellHeight / size.Height);
					Placement placement = new Placement();
					placement.FileName = fileName;
					placement.Bounds = new RectangleF(
						Margin + (cell % columns) * (cellWidth + Margin) + (cellWidth - size.Width * scale) / 2,
						Margin + (cell / columns) * (cellHeight + Margin) + (cellHeight - size.Height * scale) / 2,
						size.Width * scale, size.Height * scale);
					((ArrayList)pages_[pages_.Count - 1]).Add(placement);
				}
			}
		}

		public int PageCount
		{
			get { return pages_.Count; }
		}

		/// <summary> Draws the page on white paper at the given resolution (dots per inch). </summary>
		public Bitmap Compose(int page, int dpi)
		{
			Bitmap bitmap = new Bitmap(paper_.Width * dpi / 100, paper_.Height * dpi / 100);
			bitmap.SetResolution(dpi, dpi);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.ScaleTransform(dpi / 100f, dpi / 100f);
				foreach (Placement placement in (ArrayList)pages_[page])
				{
					using (Image image = Image.FromFile(placement.FileName))
					{
						graphics.DrawImage(image, placement.Bounds);
					}
				}
			}
			return bitmap;
		}

		private float ShorterSide(int columns, int imagesPerPage)
		{
			int rows = (imagesPerPage + columns - 1) / columns;
			return Math.Min((paper_.Width - Margin * (columns + 1)) / (float)columns,
				(paper_.Height - Margin * (rows + 1)) / (float)rows);
		}

		private static SizeF SizeOf(string fileName)
		{
			using (FileStream stream = File.OpenRead(fileName))
			using (Image image = Image.FromStream(stream, false, false))
			{
				return new SizeF(image.Width, image.Height);
			}
		}
	}
}
