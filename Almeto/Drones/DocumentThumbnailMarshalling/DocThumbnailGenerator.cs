/*
 * Wraps a native document library behind IDocThumbnailGenerator and tracks open documents in two
 * Hashtables keyed by the same file id: one holds the native handle and the other the input file
 * name. CloseDocument and GetOutputFileName look up an id in these tables to close the native
 * document or to build an image path in the output directory. A native call reports failure as a
 * nonzero code, which is logged. A failed global option tears the generator down through
 * UnInitialize, which also empties both tables.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using Almeto.Framework.Public;
using Almeto.Drones.DocThumbnailGeneratorInterfaces;

namespace Almeto.Drones.DocumentThumbnailMarshalling
{
	public partial class DocThumbnailGenerator : Almeto.Drones.DocThumbnailGeneratorInterfaces.IDocThumbnailGenerator
	{
		public DocThumbnailGenerator()
		{
			isInitialized_ = false;

			tsName_ = "Almeto.Drones.DocumentThumbnailMarshalling";

			log_ = FrameworkLogger.Create(tsName_, "DocumentThumbnailObject");
			options_ = new ThumbnailOptions();
			outputDirectory_ = ThumbnailDefaults.OutputDirectory;
			// Ids start from zero, so the first GenerateFileId call yields 1.
			lastFileId_ = 0;
		}


		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool SetGlobalOption(uint dwOptionId, void* pOptionValue, uint dwValueSize)
		{
			log_.LogEnter("SetGlobalOption");
			// Any nonzero result counts as failure.
			uint result = Module1.DASetOption(0, dwOptionId, pOptionValue, dwValueSize);			
			if(result != 0)
			{
				LogError(result, "Global option not set.");
				// A rejected option leaves the generator uninitialized and both tables emptied, so
				// callers must start over.
				UnInitialize();
				log_.LogExit("SetGlobalOption");
				return false;
			}

			log_.LogExit("SetGlobalOption");
			return true;
		}

		private void InitializeLogger()
		{
			// Rebuilds the logger with the same source and category the constructor uses.
			tsName_ = "Almeto.Drones.DocumentThumbnailMarshalling";
			log_ = FrameworkLogger.Create(tsName_, "DocumentThumbnailObject");
		}

		int GenerateFileId()
		{
			// Pre-increment, so ids run 1, 2, 3 and so on. A successful UnInitialize resets the
			// counter and the ids restart at 1.
			return ++lastFileId_;
		}
		
		private uint GetInternalFileHandle(long fileId)
		{
			log_.LogEnter("GetInternalFileHandle");
			// The Hashtable indexer yields null for an unknown key. This method then returns 0 as
			// its not-found value, and CloseDocument checks for that.
			object handle = fileHandleList_[fileId];
			if(handle == null)
			{
				log_.Log("Internal file handle not found for fileId: " + fileId, LogLevel.Warning);
				log_.LogExit("GetInternalFileHandle");
				return 0;
			}
			log_.LogExit("GetInternalFileHandle");
			// The stored value must be a boxed uint, or this unboxing cast throws
			// InvalidCastException.
			return (uint)handle;

		}

		private string GetOutputFileName(long fileId)
		{
			log_.LogEnter("GetOutputFileName");
			string outputFile;
			object inpFile = fileNameList_[fileId];
			string inpFileName = inpFile == null ? null : inpFile.ToString();

			if(inpFileName == null)
			{
				log_.Log("could not get the document with fileID: " + fileId, LogLevel.Warning);
				log_.LogExit("GetOutputFileName");
				return null;
			}

			//Check if output directory is a valid one
			if((!Directory.Exists(outputDirectory_)) || outputDirectory_ == string.Empty || outputDirectory_ == "")
			{
				// The existence of the returned DirectoryInfo is checked, and a false result makes
				// this method return null.
				if((Directory.CreateDirectory(outputDirectory_)).Exists == false)
				{
					log_.Log("could not create ouput directory: " + outputDirectory_, LogLevel.Warning);
					log_.LogExit("GetOutputFileName");
					return null;
				}
			}

			// For example, "C:\docs\report.pdf" opened as document 3, with directory "out" and Png,
			// gives "out\report_3.png": the id keeps inputs that share a base name apart.
			outputFile = Path.GetFileNameWithoutExtension(inpFileName) + "_" + fileId;
			outputFile = Path.Combine(outputDirectory_, outputFile);
            switch(options_.ImageFormat)
			{
				case ImageFormatEnum.Bmp:
					outputFile += ".bmp";
					break;

				case ImageFormatEnum.Tiff:
					outputFile += ".tif";
					break;

				case ImageFormatEnum.Jpeg:
					outputFile += ".jpg";
					break;

				case ImageFormatEnum.Gif:
					outputFile += ".gif";
					break;

				case ImageFormatEnum.Png:
					outputFile += ".png";
					break;

				// Any format not listed above falls back to the .bmp extension, the same as Bmp.
				default:
					outputFile += ".bmp";
					break;
			}
			
			log_.Log("GetOutputFileName successful. Output file name is " + outputFile, LogLevel.Confirm);
			log_.LogExit("GetOutputFileName");
			return outputFile;
		}

		#region IDocThumbnailGenerator Members

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool UnInitialize()
		{	
			log_.LogEnter("UnInitialize");

			if(isInitialized_)
			{
				uint dResult = Module1.DADeInit();
				// The flag and the id counter are reset before the result is checked. A failed
				// native teardown therefore still counts as uninitialized, but that path returns
				// early and leaves both tables filled.
				isInitialized_ = false;
				lastFileId_ = 0;
				if(dResult != 0)
				{
					LogError(dResult, "UnInitialize failed.");
					log_.LogExit("UnInitialize");
					return false;
				}
			}
			//empty the lists
            fileHandleList_.Clear();
			fileNameList_.Clear();
			
			log_.Log("UnInitialize success.", LogLevel.Confirm);
			log_.LogExit("UnInitialize");
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool CloseDocument(long fileId)
		{
			log_.LogEnter("CloseDocument");

			uint fileHandle = GetInternalFileHandle(fileId);
			if(fileHandle == 0)
			{
				log_.Log("Could not get the fileId " + fileId, LogLevel.Warning);
				log_.LogExit("CloseDocument");
				return false;
			}

			// Entries are removed only after the native close succeeds, so after a failure the id
			// still resolves and the close can be retried.
			uint dResult = Module1.DACloseDocument(fileHandle);
			if(dResult != 0)
			{
				LogError(dResult, "Could not close the document: " + fileNameList_[fileId].ToString());
				log_.LogExit("CloseDocument");
				return false;
			}
			// The name is read before removal, because afterwards the indexer would return null.
			string closedFileName = fileNameList_[fileId].ToString();
			fileHandleList_.Remove(fileId);
            fileNameList_.Remove(fileId);
			
			log_.Log("The document " + closedFileName + " successfully closed.", LogLevel.Confirm);
			log_.LogExit("CloseDocument");
			return true;
		}

		public virtual string OutputDirectory
		{
			get{ return outputDirectory_; }
			set{ outputDirectory_ = value; }
		}

		public virtual Almeto.Drones.DocThumbnailGeneratorInterfaces.IThumbnailOptions Options
		{
			get{ return options_; }
			set{ options_ = value; }
		}

		#endregion


		private bool isInitialized_;
		/// <summary>
		/// Both tables share their keys: an id in one should always be present in the other. The
		/// fields are readonly, so the tables are emptied with Clear instead of being replaced.
		/// </summary>
		private readonly Hashtable fileHandleList_ = new Hashtable();
		private readonly Hashtable fileNameList_ = new Hashtable();
		private string outputDirectory_;
		private Almeto.Drones.DocThumbnailGeneratorInterfaces.IThumbnailOptions options_;
		private string tsName_;
		private IFrameworkLogger log_;
		private static Almeto.Drones.DocThumbnailGeneratorInterfaces.IDocThumbnailGenerator docThumbnailGenerator_;
		private int lastFileId_;
	}
}
