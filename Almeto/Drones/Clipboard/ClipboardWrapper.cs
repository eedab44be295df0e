using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Specialized;
using Almeto.Framework.Public;
using Almeto.Drones.Common;
namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// This class encapsulates all the logic required to handle clipboard operations default or custom.
	/// Custom clipboard formats supported 
	/// FileMap - To run custom PasteSpecial operations.
	/// PreferredDropEffect - Cut/Copy DropEffect.
	/// </summary>
	internal class ClipboardWrapper
	{
		#region Private Data types

		private const string PreferredDropEffect = "Preferred DropEffect";
		private const string partialFolderName = ".4R.Clipboard";
		private const string PDSPrefixIDkey = @"DEFAULTS\PrefixID";


		private AutoResetEvent finalAlertBlock_ = new AutoResetEvent(false);
		private FileMap mapper_ = new FileMap();
		private string productPrefix_;

		private string currentOpName_;
		private string currentOpUniqueId_;
		private string currentOpRetCode_;

		private Logger logger_;
		private IPersistentDataStore2 pds_;

		#endregion Private Data types

		#region Constructors

		/// <summary>
		/// Initial constructor that is called to initialize this class.
		/// </summary>
		public ClipboardWrapper()
		{
			logger_ = Logger.Create(this);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Persistent data store used to read the product prefix.
		/// </summary>
		public IPersistentDataStore2 pds
		{
			set
			{
				pds_ = value;
				// The prefix is read once, when the store is assigned. Later changes in the store
				// are not seen.
				productPrefix_ = (string)pds_.Get(PDSRootKey.PRODUCT, PDSPrefixIDkey);
			}
		}

		#endregion Properties

		#region Public APIs

		/// <summary>
		/// Cut the specified file/diretory list to clipboard and let paste
		/// operations be smarter.This caches all the file locations
		/// on the clipboard so that subsequent paste operations are
		/// smarter. Plain File copy operations(such as the Explorer ctxt menu
		/// Copy or CTRL + C) happen through IDataObject mechanism.
		/// </summary>
		/// <param name="filenames"></param>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		public string Cut(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			logger_.LogEnter("Cut", "fileList.Count = {0}", filenames.Count);

			// Cut writes 2 as the first drop effect byte, and PasteFiles reads 2 as a move.
			string retVal = ModifyClipboard(context, filenames, new byte[] { 2, 0, 0, 0 }, uniqueId);

			logger_.LogExit("Cut", retVal);
			return retVal;
		}

		/// <summary>
		/// Copy the specified file/directory list to the clipboard
		/// and let the paste operations be smarter.This caches all the file locations
		/// on the clipboard so that subsequent paste operations are smarter.
		/// Plain File copy operations(such as the Explorer ctxt menu
		/// Copy or COPY + C) happen through IDataObject mechanism.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="filenames"></param>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		public string Copy(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			logger_.LogEnter("Copy", "fileList.Count = {0}", filenames.Count);

			// Copy writes 5 as the first drop effect byte.
			string retVal = ModifyClipboard(context, filenames, new byte[] { 5, 0, 0, 0 }, uniqueId);

			logger_.LogExit("Copy", retVal);
			return retVal;
		}

		/// <summary>
		/// Modify the clipboard data to have custom clipboard formats set to them.
		/// </summary>
		/// <param name="filenames"></param>
		/// <param name="dropEffect"></param>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		private string ModifyClipboard(ClipboardContext context, ArrayList filenames, byte[]  dropEffect, string uniqueId)
		{
			logger_.LogEnter("ModifyClipboard");

			// put the file in the dataobject and ensure we hold the reference so the IUnknown interface doesn't ref count to 0
			IDataObject data = new DataObject();
			string retStr = PrepareDataObject(context, data, filenames, uniqueId);
			if (retStr != "ALMETO_SUCCESS")
			{
				return retStr;
			}

			// The drop effect is stored as a 4-byte stream, which is the layout that both paste
			// methods read back.
			MemoryStream doMemStream = new MemoryStream(4);
			doMemStream.Write(dropEffect, 0, dropEffect.Length);
			// Rewound, so a clipboard that hands the stream back as it is (Mono's) is read from the start.
			doMemStream.Position = 0;
			data.SetData(PreferredDropEffect, doMemStream);
			// SetDataObject without the copy flag keeps the data only while this process owns it.
			System.Windows.Forms.Clipboard.SetDataObject(data);

			logger_.LogExit("ModifyClipboard");
			return "ALMETO_SUCCESS";
		}

		/// <summary>
		/// Given a list of filenames prepare an IDataObject with the given filenames.
		/// To handle the modified files copy that file to
		/// temp directory owned by this component (cleanup this directory 
		/// prior to any operation we do with it) corresponding to the uniqueId sent in.
		/// This way if the file is a normal file anything that understands
		/// Windows clipboard can handle it, it it is modified, we can 
		/// handle it through the containsData etc.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="fileList"></param>
		/// <param name="uniqueId"></param>
		/// <returns></returns>
		private string PrepareDataObject(ClipboardContext context, IDataObject data, ArrayList fileList, string uniqueId)
		{
			logger_.LogEnter("PrepareDataObject");

			// clipboard recieving function may need these to handle custom almeto defined clipboard formats received.
			FileMap tmpMap = new FileMap();

			ArrayList list = new ArrayList();
			// The folder name depends on productPrefix_, so the pds setter should be assigned
			// before Cut or Copy. Otherwise the prefix part is empty.
			string almetoDirName = productPrefix_ + partialFolderName;
			string tempPath = Path.GetTempPath();
			// create a temp directory that will hold contents of modified files.
			string dirName = Path.Combine(tempPath, almetoDirName);
			
			// clean up contents of the dir
			if (Directory.Exists(dirName))
			{
				// The whole staging folder is wiped on every Cut or Copy. Files staged by an
				// earlier clipboard operation are lost even if they have not been pasted yet.
				Directory.Delete(dirName, true);
			}

			Directory.CreateDirectory(dirName);

			string status;
			string fileName;
			string destFileName;

			foreach (string file in fileList)
			{
				// make sure the file exists on disk.Its possible that the disk doesnt exist but its in
				// our standby cache.so just ignore that file for the time being..
				if (File.Exists(file))
				{
					// Only files that exist and report modified data are staged as copies. Missing
					// files still go into FileDrop unchanged.
					if (context.IsImageModified.Invoke(file, uniqueId))
					{
						//The file has modified data.get the image and save it in the temp directory.
						fileName = Path.GetFileName(file);
						destFileName = Path.Combine(dirName, fileName);

						status = context.CopyFile.Invoke(file, destFileName, uniqueId);
						// The first failed staging copy aborts the whole operation. The clipboard
						// is left untouched and files already staged stay in the temp folder.
						if (status != "ALMETO_SUCCESS")
						{
							logger_.LogExit("PrepareDataObject");
							return status;
						}

						tmpMap.Add(file, destFileName);
						list.Add(destFileName);
					}
					else
					{
						list.Add(file);
					}
				}
				else
				{
					list.Add(file);
				}
			}

			// set all the different formats like FileDrop,FilenameW etc in here.
			if (tmpMap.Map.Count > 0)
			{
				// The map from original path to staged copy goes on the clipboard as well, so
				// PasteFiles can tell staged copies apart from plain files.
				data.SetData(FileMap.FormatName, tmpMap);
			}
			if (list.Count > 0)
			{

				string[] targetFileList = new string[1];
				targetFileList = (string[])list.ToArray(typeof(string));
				data.SetData(DataFormats.FileDrop, targetFileList);
			}

			logger_.LogExit("PrepareDataObject");
			return "ALMETO_SUCCESS";
		}

		/// <summary>
		/// Query the current clipboard for any file/direcory list or 
		/// bitmaps.The file types sent in are filtered.ie * matches all files,
		/// and if any file/folder is found on the clipboard return files.
		/// if *.* is found return files.On any number of files found on the clipboard,return files.
		/// If no files are found, return images.
		/// 
		/// Return value of this function can be 
		/// NONE - if no files are found on the clipboard
		/// FILES - if files are found in the clipboard
		/// IMAGE - if images are found in the clipboard
		/// </summary>
		/// <param name="fileTypesFilter"></param>
		/// <returns></returns>
		public string QueryClipboard(ClipboardContext context, string fileTypesFilter)
		{
			logger_.LogEnter("QueryClipboard", "fileTypesFilter = {0}", fileTypesFilter);

			string retVal = "NONE";
			// A bitmap takes priority. If both a bitmap and files are present, the result is
			// IMAGE.
			if (System.Windows.Forms.Clipboard.ContainsData(DataFormats.Bitmap))
			{
				logger_.Log("Clipboard has a bitmap in it.", LogLevel.FINEST);

				retVal = "IMAGE";
				logger_.LogExit("QueryClipboard", retVal);
				return retVal;
			}

			if (System.Windows.Forms.Clipboard.ContainsData(DataFormats.FileDrop))
			{
				logger_.Log("Clipboard has files/directories in it", LogLevel.FINEST);

				// Read as the string[] Cut and Copy store: Mono's GetFileDropList casts it and throws.
				StringCollection fileDropStrCollection = new StringCollection();
				fileDropStrCollection.AddRange(System.Windows.Forms.Clipboard.GetData(DataFormats.FileDrop) as string[] ?? new string[0]);
				if (fileDropStrCollection.Count <= 0)
				{
					logger_.Log("Could not find any files in the clipboard though clipboard says it has files inside it.", LogLevel.FINEST);

					retVal = "NONE";
					logger_.LogExit("QueryClipboard", retVal);
					return retVal;
				}

				// An empty filter accepts any non-empty file list. A null filter throws here.
				if (fileTypesFilter.Length <= 0)
				{
					logger_.Log("Filter is invalid. Found files on clipboard.", LogLevel.FINEST);

					retVal = "FILES";
					logger_.LogExit("QueryClipboard", retVal);
					return retVal;
				}

				ArrayList fileList = new ArrayList(fileDropStrCollection);
				if (fileList != null)
				{
					// If none of the listed paths exists any more, the clipboard is cleared and
					// NONE is returned. Activity alerts are suspended so that this clear is not
					// reported as a user action.
					if (!IsFilesExists(fileList))
					{
						context.SuspendSendingClipboardActivityAlerts = true;
						System.Windows.Forms.Clipboard.Clear();
						context.SuspendSendingClipboardActivityAlerts = false;

						// This return skips the exit log, unlike the other exits.
						return retVal;
					}
				}

				logger_.Log("Searching for file types from the list sent in.", LogLevel.FINEST);

				bool found = SearchFiles(fileTypesFilter, fileList);
				if (found)
				{
					logger_.Log("Found files matching the filter types sent in.", LogLevel.FINEST);
					retVal = "FILES";
					logger_.LogExit("QueryClipboard", retVal);
					return retVal;
				}
			}

			if (System.Windows.Forms.Clipboard.ContainsData(FileMap.FormatName))
			{
				logger_.Log("Clipboard has custom format files on the clipboard", LogLevel.FINEST);

				FileMap tmpMap = (System.Windows.Forms.Clipboard.GetData(FileMap.FormatName)) as FileMap;
				if (tmpMap == null)
				{
					logger_.Log("Could not find any files in the clipboard though clipboard says it has files inside it.", LogLevel.FINEST);

					retVal = "NONE";
					logger_.LogExit("QueryClipboard", retVal);
					return retVal;
				}

				if (tmpMap.Map.Count > 0)
				{
					logger_.Log("Found files.", LogLevel.FINEST);

					retVal = "FILES";
					logger_.LogExit("QueryClipboard", retVal);
					return retVal;
				}
			}

			logger_.Log("Could not find any files or bitmap in the clipboard.", LogLevel.FINEST);

			logger_.LogExit("QueryClipboard", retVal);
			return retVal;
		}

		/// <summary>
		/// Returns true as soon as one path exists as a file or a directory, and false for an empty
		/// list.
		/// </summary>
		private bool IsFilesExists(ArrayList fileList)
		{
			bool retval = false;
			foreach (string file in fileList)
			{
				if (!Directory.Exists(file))
				{
					if (!File.Exists(file))
					{
						continue;
					}
					retval = true;
					break;

				}
				else
				{
					retval = true;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Paste the bitmap currently on the clipboard as an image file into the destination directory.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="uniqueId"></param>
		/// <param name="destDir"></param>
		/// <param name="newFileName"></param>
		/// <returns></returns>
		public string PasteImage(ClipboardContext context, string uniqueId, string destDir, out string newFileName)
		{
			logger_.LogEnter("PasteImage", "uniqueId = {0},destDir = {1}", uniqueId, destDir);

			string retcode = "ALMETO_FAIL";
			newFileName = string.Empty;
			string opName = string.Empty;
			newFileName = string.Empty;

			IDataObject data = ClipboardWatcher.GetDataObject();

			if (data == null)
			{
				logger_.Log("Dataobject on a .net clipboard query returned null.", LogLevel.TRACE);
				context.SendPasteAlertMsg.Invoke(string.Empty, string.Empty, "NONE", 100, retcode, uniqueId);

				logger_.LogExit("PasteImage", retcode);
				return retcode;
			}

			if (!data.GetDataPresent(DataFormats.Bitmap))
			{
				logger_.Log("Dataobject on a .net clipboard query contained no Bitmap.", LogLevel.TRACE);
				context.SendPasteAlertMsg.Invoke(string.Empty, string.Empty, "NONE", 100, retcode, uniqueId);

				logger_.LogExit("PasteImage", retcode);
				return retcode;
			}

			// A pending cancellation throws here, before the bitmap is read, and again before it
			// is saved.
			WorkController.Instance.ThrowIfSignalled();

			Image image = data.GetData(DataFormats.Bitmap) as Image;
			if (image == null)
			{
				logger_.Log(".net clipboard query returned a null Bitmap.", LogLevel.TRACE);
				context.SendPasteAlertMsg.Invoke(string.Empty, string.Empty, "NONE", 100, retcode, uniqueId);

				logger_.LogExit("PasteImage", retcode);
				return retcode;
			}

			if ( data.GetDataPresent(PreferredDropEffect) )
			{
				logger_.Log("Found PreferredDropEffect param on the clipboard data object.", LogLevel.FINEST);

				MemoryStream ms = (data.GetData(PreferredDropEffect)) as MemoryStream;
				if ( ms == null )
				{
					logger_.Log("dropeffect stream returned null.Crap!!", LogLevel.TRACE);
					opName =  "COPY_TO";
				}
				else
				{
					logger_.Log("dropeffect stream returned some bytes. Thats good!", LogLevel.FINEST);
												
					//jeez :-) finally read it as a byte.
					byte[] b = new byte[4];
					ms.Read(b, 0, 4);
					// As in PasteFiles, the 2 that Cut writes selects CUT_TO.
					if (b[0] == 2)
					{
						logger_.Log("Got a DropEffect to cut the image from clipboard.", LogLevel.FINEST);
						opName = "CUT_TO";
					}
					else
					{
						logger_.Log("Assuming DropEffect to copy the image from the clipboard", LogLevel.FINEST);
						opName = "COPY_TO";
					}
				}
			}
			else
			{
				logger_.Log("Assuming DropEffect to copy the image from the clipboard", LogLevel.FINEST);
				opName = "COPY_TO";
			}
			
			

			// mark the filename to save the image under..
			newFileName = System.IO.Path.GetTempFileName();
			newFileName = System.IO.Path.GetFileName(newFileName);
			newFileName = newFileName.Replace(".tmp", "." + context.ClipboardSaveImageExt);
		
			string dirName = string.Empty;
			// This ensures exactly one separator between destDir and the new name. For example,
			// both "D:\out" and "D:\out\" give "D:\out\X.png".
			if (destDir.EndsWith(@"/") || destDir.EndsWith(@"\"))
			{
				dirName = destDir + newFileName;
			}
			else
			{
				dirName = destDir + @"\" + newFileName;
			}
			
			WorkController.Instance.ThrowIfSignalled();
			logger_.Log("Filename being sent to the imagemgr = {0} with uniqueId = {1}", LogLevel.FINEST, dirName, uniqueId);

			context.SendImgMgrSaveBitmapMsg.Invoke(dirName, image, uniqueId, out retcode);
			logger_.Log("ImageMgr returned with returncode = {0}", LogLevel.FINEST, retcode);

			// The clipboard is cleared only for a cut that saved successfully. A copy leaves the
			// bitmap available to paste again.
			if ( opName == "CUT_TO" && retcode == "ALMETO_SUCCESS" )
			{
				logger_.Log("Cut operation completed successfully...so clearing the clipboard.", LogLevel.FINEST);
				System.Windows.Forms.Clipboard.Clear();
			}

			logger_.Log("Sending Paste Alert with fileName = {0},opType = {1},retCcode = {2},uniqueIid = {3}", LogLevel.FINEST,dirName,opName,retcode,uniqueId);
			// Two alerts are always sent: a 0 percent in-progress alert, then 100 percent with the
			// real result. Both are sent after the save has already finished.
			context.SendPasteAlertMsg.Invoke(dirName, string.Empty, opName, 0, "ALMETO_OP_INPROGRESS", uniqueId);
			context.SendPasteAlertMsg.Invoke(dirName, string.Empty, opName, 100, retcode, uniqueId);

			logger_.LogExit("PasteImage", retcode);
			return retcode;
		}

		private bool SearchFiles(string filter, ArrayList fileList)
		{
			if (filter == null)
			{
				return false;
			}

			// "*.*" matches any non-empty list. Otherwise each comma-separated entry is compared,
			// after removing stars, with the file extension, ignoring case. For example,
			// "*.jpg,*.png" matches "a.PNG".
			if (filter.IndexOf(@"*.*") >= 0)
			{
				if ( fileList.Count > 0)
				{
					return true;
				}
			}

			string[] types;

			if (filter.IndexOf(",") >= 0)
			{
				// filter contains all the types, so split them up
				types = filter.Split(',');
			}
			else
			{
				types = new string[1];
				types[0] = filter;
			}

			foreach (string type in types)
			{
				string searchType = type.Replace("*", "");
				foreach (string file in fileList)
				{
					if (searchType.ToUpperInvariant().Equals(Path.GetExtension(file).ToUpperInvariant()))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>Almeto clipboard paste functionality that features:
		/// a.Smart paste operations that can determine when to copy vs cut vs overwrite.
		/// b.Paste Special operation not available in the OS. 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destDir"></param>
		/// <param name="userOptions"></param>
		/// <param name="uniqueId"></param>
		/// <param name="fileTypesFilter"></param>
		/// <returns></returns>
		public string PasteFiles(ClipboardContext context, string destDir, string userOptions, string uniqueId, string fileTypesFilter)
		{
			logger_.LogEnter("PasteFiles");

			string opType = "COPY";
			currentOpRetCode_ = "ALMETO_FAIL";
			currentOpUniqueId_ = uniqueId;
			// A cancel or a last alert that came after the previous paste ended must not end this one's wait.
			finalAlertBlock_.Reset();

			// certain file explorer operations call this paste method with 
			// an empty destDir ;-)....So just take wild stab to keep the operation going
			if (destDir == string.Empty)
			{
				destDir = Path.GetTempPath();
			}

			IDataObject data = ClipboardWatcher.GetDataObject();
			if (data == null)
			{
				logger_.Log("Dataobject on a .net clipboard query returned null.", LogLevel.TRACE);
				context.SendPasteAlertMsg.Invoke(string.Empty,string.Empty, "NONE", 100, currentOpRetCode_, uniqueId);

				logger_.LogExit("PasteFiles", currentOpRetCode_);
				return currentOpRetCode_;
			}

			// This rereads the clipboard instead of using data. The clipboard could change between
			// the two reads.
			if (ClipboardWatcher.GetDataObject().GetDataPresent(PreferredDropEffect))
			{
				logger_.Log("Found PreferredDropEffect param on the clipboard data object.", LogLevel.FINEST);

				MemoryStream ms = (MemoryStream)data.GetData(PreferredDropEffect);

				byte[] b = new byte[4];
				if (ms == null)
				{
					logger_.Log("dropeffect stream returned null.Crap!! defaulting to copy!", LogLevel.TRACE);
					currentOpName_ = "COPY_TO";
					opType = "COPY";
					logger_.Log("DropEffect says COPY ...So setting optype and opname to",LogLevel.FINEST,currentOpName_,opType);
					
				}
				else
				{
					ms.Read(b, 0, 4);
					logger_.Log("dropeffect stream returned {0}", LogLevel.FINEST, b[0]);
				
					// In this method only 2 means a move, which is the value Cut writes. Any other
					// value, including 5 from Copy, is treated as a copy.
					switch (b[0])
					{
						case 2:
							currentOpName_ = "CUT_TO";
							opType = "MOVE";
							logger_.Log("DropEffect says CUT ...So setting optype and opname to", LogLevel.FINEST, currentOpName_, opType);
							
							break;

						case 5:
						default:
							currentOpName_ = "COPY_TO";
							opType = "COPY";
							logger_.Log("DropEffect says COPY ...So setting optype and opname to", LogLevel.FINEST, currentOpName_, opType);
						
							break;
					}
				}
			}
			else
			{
				currentOpName_ = "COPY_TO";
				opType = "COPY";
				logger_.Log("DropEffect says COPY ...So setting optype and opname to", LogLevel.FINEST, currentOpName_, opType);
			}

			object files = data.GetData(DataFormats.FileDrop, true);
			ArrayList fileNameList = new ArrayList();
			ArrayList keyList = new ArrayList();

			// The map from the clipboard replaces the instance field. ProcessFileInfoAlert reads
			// that field to translate staged paths back, so it must be set before any alert
			// arrives.
			mapper_ = data.GetData(FileMap.FormatName) as FileMap;
			if (mapper_ == null)
			{
				logger_.Log("Data object has returned null data for the FileMap clipboard format", LogLevel.FINEST);
			}
			else if (mapper_.Map.Count > 0)
			{
				logger_.Log("Data object returned a count of {0} for the FileMap clipboard format", LogLevel.FINEST,mapper_.Map.Count);
				keyList.AddRange(mapper_.Map.Keys);
				foreach (String key in keyList)
				{
					string pasteDir = System.IO.Path.GetDirectoryName(key);

					// A trailing backslash is added to the source folder only when destDir has one
					// and is not a drive root. This lets the same-folder comparison match "C:\a\"
					// against "C:\a" style paths.
					if (System.IO.Path.GetPathRoot(destDir) != destDir)
					{
						if (destDir.EndsWith(@"\"))
						{
							pasteDir = pasteDir.Insert(pasteDir.Length, @"\");
						}
					}

					// ensure that we are not copying a file to the same place its residing at..
					if (pasteDir.ToLowerInvariant() != destDir.ToLowerInvariant())
					{
						// when users pastespecial saved files..copy only those files to target
						fileNameList.Add(mapper_.Map[key]);
					}
					else
					{
						// When the source already sits in destDir, a move is skipped, because
						// moving a file onto itself does nothing. A copy is still sent.
						if (opType != "MOVE")
						{
							// when paste is invoked on a directory where the files are already present
							// and user invoked the operation on a copy/cut (but not on paste special)
							// also copy that to target
							fileNameList.Add(mapper_.Map[key]);
						}
					}
				}
			}

			// If FileDrop is not an array but a non-empty map exists, execution continues. In that
			// case the following foreach enumerates a null reference.
			if (!(files is Array))
			{
				if (mapper_ == null || (mapper_.Map.Count <= 0))
				{
					logger_.Log("Dataobject on a .net clipboard returned a collection not an array.", LogLevel.TRACE);
					context.SendPasteAlertMsg.Invoke(string.Empty, string.Empty, "NONE", 100, currentOpRetCode_, uniqueId);

					logger_.LogExit("PasteFiles", currentOpRetCode_);
					return currentOpRetCode_;
				}
			}

			// Files whose staged temp copy is already in the map are skipped here, because the
			// loop above added the staged copy. This keeps each staged file from being sent twice.
			foreach (string file in (files as Array))
			{
				if (mapper_ != null)
				{
					if (!mapper_.Map.ContainsValue(file))
					{
						//Just to make sure that the destination folder is not the source folder,
						//we could not have this check earlier, as the list of files in FileDropList is different.
						string temp = GetFilesFromClipboardToPaste(file, destDir, opType);
						if (temp != string.Empty)
							fileNameList.Add(temp);
					}
				}
				else
				{
					//Just to make sure that the destination folder is not the source folder,
					//we could not have this check earlier, as the list of files in FileDropList is different.
					string temp1 = GetFilesFromClipboardToPaste(file, destDir, opType);
					if (temp1 != string.Empty)
						fileNameList.Add(temp1);
				}
			}

			if (fileNameList.Count <= 0)
			{
				logger_.Log("FileList collection on clipboard returned a count {0}.", LogLevel.TRACE, fileNameList.Count);
				context.SendPasteAlertMsg.Invoke(string.Empty,string.Empty, "NONE", 100, currentOpRetCode_, uniqueId);

				logger_.LogExit("PasteFiles", currentOpRetCode_);
				//There are no files in clipboard, but there could be images if pasted in other clients.
				System.Windows.Forms.Clipboard.Clear();
				return currentOpRetCode_;
			}
			
			// The filter is applied after the empty check. As a result, a filter that removes
			// every file still leads to a modify request with an empty list.
			fileNameList = FilerFiles(fileTypesFilter, fileNameList);

			long noOfFiles = 0;

			// Only directories add to the count, through a recursive file count. Plain files in
			// the list add nothing to noOfFiles.
			for (int i = 0; i < fileNameList.Count; i++)
			{
				if (Directory.Exists(fileNameList[i].ToString()))
				{
					noOfFiles += GetTotalNoOfFileList(fileNameList[i].ToString());
				}
			}

			logger_.Log("Sending StatusStart msg", LogLevel.FINEST);

			context.SendStatusStartMsg.Invoke(uniqueId, noOfFiles);

			logger_.Log("Registerting the file info alert receiving delegate", LogLevel.FINEST);
			// The handler is registered before the file modify request goes out, so no alert for
			// this uniqueId can arrive unhandled.
			FileInfoAlertHandler handler = new FileInfoAlertHandler(ProcessFileInfoAlert);
			context.FileInfoAlertDel = handler;
			
			context.SendFileModifyMsg.Invoke(fileNameList, opType, destDir, userOptions, uniqueId);

			//Wait till the operation is complete
			logger_.Log("Waiting on the signalling of finalAlertBlock", LogLevel.FINEST);
			// This blocks the calling thread until ProcessFileInfoAlert sees a 100 percent alert
			// or Cancel sets the event. The handler must therefore be registered before the modify
			// message is sent.
			finalAlertBlock_.WaitOne();

			logger_.Log("finalAlertBlock signalled. returncode of the operation = {0}", LogLevel.FINEST, currentOpRetCode_);

			logger_.Log("Sending StatusEnd msg", LogLevel.FINEST);
			context.SendStatusEndMsg.Invoke(uniqueId);
			// A wait ended by Cancel throws here, so Paste reports the cancel and cancels the file modify.
			WorkController.Instance.ThrowIfSignalled();

			if (opType.Equals("MOVE") && currentOpRetCode_.Equals("ALMETO_SUCCESS"))
			{
				if (mapper_ != null && mapper_.Map.Count > 0)
				{
					// currentOpName_ is switched before the delete request so that its alerts land
					// in the 75 to 100 percent band in ProcessFileInfoAlert.
					currentOpName_ = "DELETE"; // just in case someone registers for processing during this requests execution
					// Only the keys of the map are deleted after a successful move, meaning the
					// original source paths of staged files. The clipboard is cleared whether or
					// not a map is present.
					ArrayList fileList = new ArrayList(mapper_.Map.Keys);
					context.SendFileModifyMsg.Invoke(fileList, "DELETE", string.Empty, userOptions, uniqueId);
					// This is a second wait on the same auto-reset event. It needs another 100
					// percent alert, now for the delete request.
					finalAlertBlock_.WaitOne();
				}
				logger_.Log("Clearing clipboard!",LogLevel.FINEST);
				System.Windows.Forms.Clipboard.Clear();
			}

			logger_.Log("Unregisterting the file info alert receiving delegate", LogLevel.FINEST);
			// The handler is removed on the success path only. An early return or an exception
			// before this point leaves it attached.
			context.FileInfoAlertDel -= handler;

			logger_.LogExit("PasteFiles", currentOpRetCode_);

			return currentOpRetCode_;
		}

		public void ProcessFileInfoAlert(ClipboardContext context, GenericMessage msg)
		{
			logger_.LogEnter("ProcessFileInfoAlert");

			FileInfoAlertMsg alertMsg = new FileInfoAlertMsg(msg);

			// Alerts for other operations share this handler, so anything not tagged with the
			// current uniqueId is dropped. It does not update the return code or release the wait.
			if (!alertMsg.Unique_Id.Equals(currentOpUniqueId_))
			{
				logger_.Log("Expected alert with uniqueId = {0}.But received it with unique id ={1}", LogLevel.FINEST, currentOpUniqueId_, alertMsg.Unique_Id);
				logger_.LogExit("ProcessFileInfoAlert");
				return;
			}

			WorkController.Instance.ThrowIfSignalled();

			// Target_File_List and File_List are read at the same index, so they are expected to
			// be parallel lists of equal length.
			for (int i = 0; i < alertMsg.Target_File_List.Count; i++)
			{
				string fileName = alertMsg.Target_File_List[i] as string;
				string srcFileName = alertMsg.File_List[i] as string;
				logger_.Log("AlertMsg details-> FileName :{0},SourceFileName = {1},ProgressPercentage: {2},RetCode: {3},UniqueId: {4}", LogLevel.FINEST,fileName,srcFileName, alertMsg.ProgressPercentage, alertMsg.RetCode, alertMsg.Unique_Id);
				int percentage = alertMsg.ProgressPercentage;

				// A staged temp copy is reported back under the original file path the user cut or
				// copied, not under the temp path.
				if (mapper_ != null && mapper_.Map.ContainsKey(srcFileName))
				{
					srcFileName = (string)mapper_[srcFileName];
				}

				if (currentOpName_ == "CUT_TO" && alertMsg.RetCode == "ALMETO_SUCCESS" && mapper_ != null && mapper_.Map.Count > 0)
				{
					// A cut with staged copies is reported in two stages. The transfer phase is
					// scaled into 0 to 75 percent, and the later DELETE phase fills 75 to 100. For
					// example, a 40 percent transfer alert is relayed as 30.
					percentage = Convert.ToInt32(alertMsg.ProgressPercentage * .75);
					logger_.Log("Cut Operation on a modified file {0}, progress percentage adjusted : {1}",LogLevel.FINEST, srcFileName, percentage);
				}

				if (currentOpName_ == "DELETE" && alertMsg.RetCode == "ALMETO_SUCCESS")
				{
					// The DELETE pass of a move maps its own 0 to 100 percent onto 75 to 100. A 60
					// percent delete alert is relayed as 75 + 15 = 90.
					percentage = 75 + Convert.ToInt32(alertMsg.ProgressPercentage * .25);
				}
				
				context.SendPasteAlertMsg.Invoke(fileName, srcFileName, currentOpName_, percentage, alertMsg.RetCode, alertMsg.Unique_Id);
			}

			// The last alert received decides the result that PasteFiles returns after the wait
			// ends.
			currentOpRetCode_ = alertMsg.RetCode;

			// Only an alert at exactly 100 percent releases the wait in PasteFiles. If the final
			// alert never reaches 100, PasteFiles blocks until Cancel is called.
			if (alertMsg.ProgressPercentage == 100)
			{
				logger_.Log("Received the last alert with uniqueId = {0}", LogLevel.FINEST, alertMsg.Unique_Id);

				
				//signal the wait block
				logger_.Log("Signalling the wait block finalAlertBlock", LogLevel.FINEST);
				finalAlertBlock_.Set();
			}

			logger_.LogExit("ProcessFileInfoAlert");
		}

		public bool HasDataChanged(ClipboardContext context, ArrayList list)
		{
			logger_.LogEnter("HasDataChanged", "list count = {0}", list.Count);

			if (!context.AlmetoModifiedDataExists())
			{
				logger_.LogExit("HasDataChanged", false);
				return false;
			}

			ArrayList modifiedList = new ArrayList();
			string opName = string.Empty;
			string uniqueId = string.Empty;

			context.GetAlmetoModifiedClipboardData(out modifiedList, out opName, out uniqueId);

			// This reports a change only when a modified file is missing from list. Extra entries
			// in list do not count as a change.
			foreach (string file in modifiedList)
			{
				if (!list.Contains(file))
				{
					logger_.LogExit("HasDataChanged", true);
					return true;
				}
			}
			logger_.LogExit("HasDataChanged", false);
			return false;
		}
		public void Cancel()
		{
			// This releases PasteFiles from its wait; the cancel the work controller has marked then
			// ends the paste there, and Paste cancels the operation already requested.
			finalAlertBlock_.Set();
		}

		#endregion Public APIs

		#region Private Methods

		private ArrayList FilerFiles(string filter, ArrayList fileList)
		{
			// Matching is by substring of the whole upper-cased filter. For example, the extension
			// ".J" of a file would match "*.JPG".
			string tempStr = filter == null ? null : filter.ToUpperInvariant();
			ArrayList newFileList = new ArrayList();

			// A null, empty or "*.*" filter returns the same list instance unfiltered.
			if (filter == null || filter == string.Empty || filter.IndexOf(@"*.*") >= 0)
			{
				return fileList;
			}

			foreach(string file in fileList)
			{
				// A file with no extension gives an empty string, and IndexOf of an empty string
				// is 0. Such files are therefore always kept.
				string ext = Path.GetExtension(file);
				ext = ext.ToUpperInvariant();
				int index = tempStr.IndexOf(ext);
				if (index >= 0)
				{
					newFileList.Add(file);
				}
			}

			return newFileList;
		}

		/// <summary>
		/// Counts files beneath a folder iteratively with a stack, so deep trees cannot overflow
		/// the call stack. Folders that deny access are skipped, and their files are not counted.
		/// </summary>
		private long GetTotalNoOfFileList(string dirName)
		{
			logger_.LogEnter("GetTotalNoOfFileList", "dirName = {0}", dirName);

			Stack dirs = new Stack();
			long count = 0;
			dirs.Push(dirName);

			while (dirs.Count > 0)
			{
				string currentDir = (string)dirs.Pop();
				try
				{
					string[] dirsFileList = Directory.GetFiles(currentDir);
					count += dirsFileList.Length;

					string[] subDirs = Directory.GetDirectories(currentDir);
					for (int i = 0; i < subDirs.GetLength(0); i++)
					{
						dirs.Push(subDirs[i]);
					}
				}
				catch (UnauthorizedAccessException uae)
				{
					logger_.Log("Exception occur :" + uae.Message, LogLevel.TRACE);
				}
			}

			logger_.LogExit("GetTotalNoOfFileList");
			return count;
		}

		/// <summary>
		/// Returns the path when it should be pasted. It returns an empty string only for a move
		/// into the folder the file already lives in.
		/// </summary>
		private string GetFilesFromClipboardToPaste(string fileName, string destDir, string opType)
		{
			string pasteDir = System.IO.Path.GetDirectoryName(fileName);
			if (System.IO.Path.GetPathRoot(destDir) != destDir)
			{
				if (destDir.EndsWith(@"\"))
				{
					pasteDir = pasteDir.Insert(pasteDir.Length, @"\");
				}
			}

			// ensure that we are not copying a file to the same place its residing at..
			if (pasteDir.ToLowerInvariant() != destDir.ToLowerInvariant())
			{
				// when users pastespecial saved files..copy only those files to target
				return fileName;
			}
			else
			{
				if (opType != "MOVE")
				{
					// when paste is invoked on a directory where the files are already present
					// and user invoked the operation on a copy/cut (but not on paste special)
					// also copy that to target
					return fileName;
				}
			}

			return string.Empty;
		}
		#endregion Private Methods
	}

		
}
