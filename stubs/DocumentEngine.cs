// Stand-in for the native document engine (the DA* functions) that DocThumbnailGenerator
// (Almeto.Drones.DocumentThumbnailMarshalling) calls. It draws the thumbnail from the file itself:
// an image file is scaled to the asked size; any other file has its first lines of text drawn.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal unsafe partial class Module1
{
	private const uint DA_OK = 0;
	private const uint DA_ERR_NOT_INITIALIZED = 1;
	private const uint DA_ERR_FILE_OPEN = 2;
	private const uint DA_ERR_BAD_HANDLE = 3;
	private const uint DA_ERR_BAD_OPTION = 4;
	private const uint DA_ERR_WRITE = 5;

	// Option ids as DocThumbnailGenerator sets them.
	private const uint DA_OPTION_THUMBNAIL_WIDTH = 1;
	private const uint DA_OPTION_THUMBNAIL_HEIGHT = 2;

	private static readonly object lock_ = new object();
	private static bool initialized_;
	private static uint lastHandle_;
	private static Hashtable documents_ = new Hashtable();
	private static Hashtable options_ = new Hashtable();

	internal static uint DAInit()
	{
		lock (lock_)
		{
			initialized_ = true;
			return DA_OK;
		}
	}

	internal static uint DADeInit()
	{
		lock (lock_)
		{
			initialized_ = false;
			documents_.Clear();
			options_.Clear();
			return DA_OK;
		}
	}

	internal static uint DASetOption(uint hDoc, uint optionId, void* optionValue, uint valueSize)
	{
		lock (lock_)
		{
			if (!initialized_)
			{
				return DA_ERR_NOT_INITIALIZED;
			}
			if (hDoc != 0 || valueSize != sizeof(uint) || optionValue == null)
			{
				return DA_ERR_BAD_OPTION;
			}
			options_[optionId] = *(uint*)optionValue;
			return DA_OK;
		}
	}

	internal static uint DAOpenDocument(uint* phDoc, string fileName)
	{
		lock (lock_)
		{
			if (!initialized_)
			{
				return DA_ERR_NOT_INITIALIZED;
			}
			if (!File.Exists(fileName))
			{
				return DA_ERR_FILE_OPEN;
			}
			*phDoc = ++lastHandle_;
			documents_[*phDoc] = fileName;
			return DA_OK;
		}
	}

	internal static uint DACloseDocument(uint hDoc)
	{
		lock (lock_)
		{
			if (!documents_.ContainsKey(hDoc))
			{
				return DA_ERR_BAD_HANDLE;
			}
			documents_.Remove(hDoc);
			return DA_OK;
		}
	}

	/// <summary>
	/// Writes the document's thumbnail, of the width and height options, in the format the
	/// output file's extension names.
	/// </summary>
	internal static uint DACreateImage(uint hDoc, string outputFile)
	{
		string fileName;
		int width, height;
		lock (lock_)
		{
			fileName = documents_[hDoc] as string;
			if (fileName == null)
			{
				return DA_ERR_BAD_HANDLE;
			}
			width = Convert.ToInt32(options_[DA_OPTION_THUMBNAIL_WIDTH]);
			height = Convert.ToInt32(options_[DA_OPTION_THUMBNAIL_HEIGHT]);
			if (width <= 0 || height <= 0)
			{
				return DA_ERR_BAD_OPTION;
			}
		}
		try
		{
			using (Bitmap thumbnail = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(thumbnail))
				{
					Image image = null;
					try
					{
						image = Image.FromFile(fileName);
					}
					catch (OutOfMemoryException)
					{
						// not an image the system can read: the document's text is drawn instead
					}
					if (image != null)
					{
						using (image)
						{
							g.DrawImage(image, 0, 0, width, height);
						}
					}
					else
					{
						DrawText(g, fileName, width, height);
					}
				}
				thumbnail.Save(outputFile, FormatOf(outputFile));
			}
			return DA_OK;
		}
		catch (Exception)
		{
			return DA_ERR_WRITE;
		}
	}

	private static void DrawText(Graphics g, string fileName, int width, int height)
	{
		g.Clear(Color.White);
		using (Font font = new Font(FontFamily.GenericSansSerif, 8))
		{
			float y = 0;
			foreach (string line in File.ReadLines(fileName))
			{
				if (y >= height)
				{
					break;
				}
				g.DrawString(line, font, Brushes.Black, new RectangleF(0, y, width, font.Height));
				y += font.Height;
			}
		}
	}

	private static ImageFormat FormatOf(string outputFile)
	{
		switch (Path.GetExtension(outputFile).ToLowerInvariant())
		{
			case ".tif": return ImageFormat.Tiff;
			case ".jpg": return ImageFormat.Jpeg;
			case ".gif": return ImageFormat.Gif;
			case ".png": return ImageFormat.Png;
			default: return ImageFormat.Bmp;
		}
	}
}
