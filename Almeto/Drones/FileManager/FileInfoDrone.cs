using System;
using System.Collections;
using System.IO;
using Almeto.Drones.Clipboard;
using Almeto.Drones.Common;
using Almeto.Drones.Common.Messages;
using Almeto.Framework.Public;

namespace Almeto.Drones.FileManager
{
	/// <summary>
	/// The file service: copies, moves and deletes the files and folders a MSG_FILE_MODIFY names,
	/// one after the other, and tells SERVICE_FILE_INFO_ALERTS of each with a MSG_FILE_INFO_ALERT
	/// (source, target, progress, ALMETO_OP_INPROGRESS or what went wrong); a last one at 100
	/// percent carries the result of the whole request. A MSG_CANCEL for MSG_FILE_MODIFY stops the request before its next file.
	/// </summary>
	[AlmetoDrone("SERVICE_FILE_INFO")]
	public class FileInfoDrone
	{
		private Logger logger_;
		private GenericMessage.HandlerWithReply fileInfoAlerts_ = DevNull.MessageHandlerWithReply;

		public FileInfoDrone()
		{
			logger_ = Logger.Create(this);
		}

		/// <summary>
		/// Alerts are handed over on this drone's thread, so they arrive in the order they tell of
		/// (one-way sends each take a thread of their own, and the 100 percent one could come first).
		/// </summary>
		public void InjectSERVICE_FILE_INFO_ALERTS(GenericMessage.HandlerWithReply handler)
		{
			fileInfoAlerts_ = handler;
		}

		public void OnMsgFILE_MODIFY(GenericMessage msg)
		{
			logger_.LogEnter("OnMsgFILE_MODIFY");
			using (WorkController.Instance.WorkingOn(msg))
			{
				FileModifyMsg request = new FileModifyMsg(msg);
				ArrayList names = request.NameList;
				string result = FileInfoAlertMsg.Success;
				string source = string.Empty;
				string target = string.Empty;
				logger_.Log("{0} of {1} files to {2}, uniqueId = {3}", LogLevel.INFORM, request.Operation, names.Count, request.NewName, request.Unique_Id);
				for (int i = 0; i < names.Count; i++)
				{
					source = (string)names[i];
					target = TargetOf(request, source);
					string returnCode;
					try
					{
						WorkController.Instance.ThrowIfSignalled();
						returnCode = Modify(request.Operation, source, target, request.Options.IndexOf(FileModifyMsg.Option.Force) >= 0);
					}
					catch (WorkController.CancelException)
					{
						logger_.Log("File modify {0} cancelled before {1}", LogLevel.INFORM, request.Unique_Id, source);
						SendAlert(source, target, 100, FileInfoAlertMsg.UserCancel, request.Unique_Id);
						return;
					}
					catch (WorkController.ExitException)
					{
						return;
					}
					if (result == FileInfoAlertMsg.Success)
					{
						result = returnCode;
					}
					SendAlert(source, target, Math.Min((i + 1) * 100 / names.Count, 99),
						returnCode == FileInfoAlertMsg.Success ? FileInfoAlertMsg.OpInProgress : returnCode, request.Unique_Id);
				}
				// the last alert tells the result of the whole request: the first failure, if any
				SendAlert(source, target, 100, result, request.Unique_Id);
			}
			logger_.LogExit("OnMsgFILE_MODIFY");
		}

		public void OnMsgCANCEL(GenericMessage msg)
		{
			CancelMsg cancel = new CancelMsg(msg);
			logger_.Log("Cancel of {0} {1}", LogLevel.INFORM, cancel.MsgIdToCancel, cancel.UniqueIdToCancel);
			WorkController.Instance.DoCancel(cancel.UniqueIdToCancel, cancel.MsgIdToCancel);
		}

		public void OnMsgDefaultHandler(GenericMessage msg)
		{
			logger_.Log("Unhandled message : {0} ", LogLevel.ERROR, msg.Id);
		}

		/// <summary>
		/// Where a file goes: into the folder NEW_NAME names, or to NEW_NAME itself when it is not a
		/// folder; a deleted file has none.
		/// </summary>
		private static string TargetOf(FileModifyMsg request, string source)
		{
			if (request.Operation == FileModifyMsg.Operations.Delete)
			{
				return string.Empty;
			}
			return request.IsDirectory ? Path.Combine(request.NewName, Path.GetFileName(source.TrimEnd(Path.DirectorySeparatorChar))) : request.NewName;
		}

		/// <summary> Does one file or folder; the return code of FileInfoAlertMsg that tells how it went. </summary>
		private string Modify(string operation, string source, string target, bool force)
		{
			bool isDirectory = Directory.Exists(source);
			try
			{
				if (!isDirectory && !File.Exists(source))
				{
					return FileInfoAlertMsg.SourceFileDoesNotExist;
				}
				if (operation == FileModifyMsg.Operations.Delete)
				{
					if (isDirectory)
					{
						Directory.Delete(source, true);
					}
					else
					{
						File.Delete(source);
					}
					return FileInfoAlertMsg.Success;
				}
				if (operation != FileModifyMsg.Operations.Copy && operation != FileModifyMsg.Operations.Move)
				{
					return FileInfoAlertMsg.InValidMessage;
				}
				if (!Directory.Exists(Path.GetDirectoryName(target)))
				{
					return FileInfoAlertMsg.TargetDirectoryDoesNotExist;
				}
				if (File.Exists(target) || Directory.Exists(target))
				{
					if (!force || string.Equals(Path.GetFullPath(source), Path.GetFullPath(target)))
					{
						return isDirectory ? FileInfoAlertMsg.DirectoryAlreadyExists : FileInfoAlertMsg.TargetAlreadyExists;
					}
					if (isDirectory)
					{
						Directory.Delete(target, true);
					}
					else
					{
						File.Delete(target);
					}
				}
				if (operation == FileModifyMsg.Operations.Move)
				{
					if (isDirectory)
					{
						Directory.Move(source, target);
					}
					else
					{
						File.Move(source, target);
					}
				}
				else if (isDirectory)
				{
					CopyDirectory(source, target);
				}
				else
				{
					File.Copy(source, target);
				}
				return FileInfoAlertMsg.Success;
			}
			catch (UnauthorizedAccessException ex)
			{
				logger_.Log(ex);
				return FileInfoAlertMsg.UnauthorizedAccessException;
			}
			catch (IOException ex)
			{
				logger_.Log(ex);
				return FileInfoAlertMsg.IOException;
			}
		}

		private static void CopyDirectory(string source, string target)
		{
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source))
			{
				File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
			}
			foreach (string dir in Directory.GetDirectories(source))
			{
				CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
			}
		}

		private void SendAlert(string source, string target, int percentage, string returnCode, string uniqueId)
		{
			FileInfoAlertMsg alert = new FileInfoAlertMsg();
			alert.File_List = new ArrayList(new string[] { source });
			alert.Target_File_List = new ArrayList(new string[] { target });
			alert.ProgressPercentage = percentage;
			alert.RetCode = returnCode;
			alert.Unique_Id = uniqueId;
			fileInfoAlerts_(alert);
		}
	}
}
