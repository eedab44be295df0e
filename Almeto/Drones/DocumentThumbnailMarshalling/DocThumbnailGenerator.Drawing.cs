/*
 * Default thumbnail settings, an options object seeded from them, and the engine calls of
 * DocThumbnailGenerator. Initialize starts the engine once. OpenDocument stores the engine's
 * handle and the file name under a new id. CreateImageFromDocument looks the handle up by that id,
 * sets the engine-wide width and height options from options_, then has the engine write the image
 * file. Every failure is logged with the engine's error code and reported as false, 0 or null.
 */
using System.IO;
using System.Runtime.InteropServices;
using Almeto.Framework.Public;
using Almeto.Drones.DocThumbnailGeneratorInterfaces;

namespace Almeto.Drones.DocumentThumbnailMarshalling
{
	/// <summary>
	/// What a new generator starts with until the drone sets its own.
	/// </summary>
	public class ThumbnailDefaults
	{
		/// <summary>
		/// A static field rather than a constant, because Path.GetTempPath is only known at run
		/// time.
		/// </summary>
		public static string OutputDirectory = Path.GetTempPath();
		public const ImageFormatEnum ImageFormat = ImageFormatEnum.Png;
		public const uint ThumbnailHeight = 128;
		public const uint ThumbnailWidth = 128;
	}

	public class ThumbnailOptions : IThumbnailOptions
	{
		public ThumbnailOptions()
		{
			// ImageFormat has no setter, so every options object stays at PNG.
			imageFormat_ = ThumbnailDefaults.ImageFormat;
			thumbnailHeight_ = ThumbnailDefaults.ThumbnailHeight;
			thumbnailWidth_ = ThumbnailDefaults.ThumbnailWidth;
		}

		public ImageFormatEnum ImageFormat
		{
			get{ return imageFormat_; }
		}

		public uint ThumbnailHeight
		{
			get{ return thumbnailHeight_; }
			set{ thumbnailHeight_ = value; }
		}

		public uint ThumbnailWidth
		{
			get{ return thumbnailWidth_; }
			set{ thumbnailWidth_ = value; }
		}

		private ImageFormatEnum imageFormat_;
		private uint thumbnailHeight_;
		private uint thumbnailWidth_;
	}

	/// <summary>
	/// The half that opens documents and has the engine draw their thumbnails.
	/// </summary>
	public partial class DocThumbnailGenerator
	{
		// Engine-wide options set before each image is made.
		private const uint DA_OPTION_THUMBNAIL_WIDTH = 1;
		/// <summary>
		/// Option ids passed to SetGlobalOption together with a pointer to a uint value.
		/// </summary>
		private const uint DA_OPTION_THUMBNAIL_HEIGHT = 2;

		private void LogError(uint errorCode, string message)
		{
			log_.Log(message + " Engine error code: " + errorCode, LogLevel.Warning);
		}

		#region IDocThumbnailGenerator Members

		/// <summary>
		/// Returns the bool as a single byte when it is marshalled to native code.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Initialize()
		{
			log_.LogEnter("Initialize");
			// After one success, later calls skip DAInit and still return true.
			if(!isInitialized_)
			{
				uint dResult = Module1.DAInit();
				// A nonzero result is an engine error code; isInitialized_ stays false, so the
				// next call tries DAInit again.
				if(dResult != 0)
				{
					LogError(dResult, "Initialize failed.");
					log_.LogExit("Initialize");
					return false;
				}
				isInitialized_ = true;
			}
			log_.Log("Initialize success.", LogLevel.Confirm);
			log_.LogExit("Initialize");
			return true;
		}

		public virtual unsafe long OpenDocument(string fileName)
		{
			log_.LogEnter("OpenDocument");
			// The engine writes the new handle through this pointer.
			uint fileHandle = 0;
			uint dResult = Module1.DAOpenDocument(&fileHandle, fileName);
			if(dResult != 0)
			{
				LogError(dResult, "Could not open the document: " + fileName);
				log_.LogExit("OpenDocument");
				// Returns 0, the id that the interface uses to mean failure.
				return 0;
			}
			// Stored under a long key, as the lookups box a long.
			long fileId = GenerateFileId();
			fileHandleList_[fileId] = fileHandle;
			fileNameList_[fileId] = fileName;
			log_.Log("The document " + fileName + " opened as " + fileId, LogLevel.Confirm);
			log_.LogExit("OpenDocument");
			return fileId;
		}

		public virtual unsafe string CreateImageFromDocument(long fileId)
		{
			log_.LogEnter("CreateImageFromDocument");
			uint fileHandle = GetInternalFileHandle(fileId);
			// A handle of 0 marks an id that is not known; the output name is only asked for when
			// the handle is known.
			string outputFile = fileHandle == 0 ? null : GetOutputFileName(fileId);
			if(outputFile == null)
			{
				log_.LogExit("CreateImageFromDocument");
				return null;
			}

			uint width = options_.ThumbnailWidth;
			uint height = options_.ThumbnailHeight;
			// Both options are set on every call because they apply engine-wide, so the current
			// options_ size is used. The || stops at the first failure, so when the width cannot
			// be set, the height is not tried.
			if(!SetGlobalOption(DA_OPTION_THUMBNAIL_WIDTH, &width, sizeof(uint))
				|| !SetGlobalOption(DA_OPTION_THUMBNAIL_HEIGHT, &height, sizeof(uint)))
			{
				log_.LogExit("CreateImageFromDocument");
				return null;
			}

			uint dResult = Module1.DACreateImage(fileHandle, outputFile);
			if(dResult != 0)
			{
				// The file name is used only for this message.
				LogError(dResult, "Could not create the image of " + fileNameList_[fileId]);
				log_.LogExit("CreateImageFromDocument");
				return null;
			}
			log_.Log("Image " + outputFile + " created.", LogLevel.Confirm);
			log_.LogExit("CreateImageFromDocument");
			return outputFile;
		}

		#endregion
	}
}
