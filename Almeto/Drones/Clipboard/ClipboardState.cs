using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Almeto.Drones.Common;

using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Base of the clipboard state machine; each state decides how Copy, Cut and Paste behave and
	/// when to move to another state.
	/// </summary>
	internal abstract class ClipboardState
	{
		protected Logger logger_;
		protected string stateid_;

		/// <summary>
		/// Per-instance lock; subclasses hold it across whole operations so two calls on the same
		/// state do not interleave.
		/// </summary>
		protected object lockStateData_ = new object();
		public ClipboardState()
		{
			logger_ = Logger.Create(this);

		}

		public abstract void EnterState(ClipboardContext context);
		public abstract void ExitState(ClipboardContext context);
		public abstract string Copy(ClipboardContext context, ArrayList filenames, string uniqueId);
		public abstract string Cut(ClipboardContext context, ArrayList filenames, string uniqueId);

		/// <summary>
		/// Pastes whatever the clipboard holds, files or an image, into targetDir and returns the
		/// worker's return code.
		/// </summary>
		public virtual string Paste(ClipboardContext context, string userOptions, string targetDir, string uniqueId, string fileTypesFilter)
		{
			logger_.LogEnter("Paste", "userOptions = {0},targetDir = {1},uniqueId = {2}", userOptions, targetDir, uniqueId);
			string clipContent;
			lock (ClipboardWatcher.ClipboardLock)
			{
				clipContent = context.ClipboardWorker.QueryClipboard(context, "");
			}
			string newName = "";
			string returnCode = "ALMETO_FAIL";
			// Only the exact content types "FILES" and "IMAGE" are handled; anything else,
			// including an empty clipboard, falls through to the failure alert.
			if (clipContent == "FILES")
			{
				logger_.Log("Found files on the clipboard. calling paste on the clipboardwrapper", LogLevel.FINE);
				returnCode = context.ClipboardWorker.PasteFiles(context, targetDir, userOptions, uniqueId, fileTypesFilter);            
				logger_.Log("ReturnCode from the paste operation for files : {0},targetDir = {1},userOptions = {2},uniqueId = {3}", LogLevel.FINE, returnCode, targetDir, userOptions, uniqueId);
				logger_.LogExit("Paste");
				return returnCode;
			}
			else if (clipContent == "IMAGE")
				{
					logger_.Log("Found image on the clipboard. calling paste on the clipboardwrapper", LogLevel.FINE);
				returnCode = context.ClipboardWorker.PasteImage(context, uniqueId, targetDir, out newName);
					logger_.Log("ReturnCode from the paste operation for image : {0},newFileName = {1},uniqueId = {2},targetDir = {3}", LogLevel.FINE, returnCode, newName, uniqueId, targetDir);                                  
					logger_.LogExit("Paste");
					return returnCode;
				}
			// Reports failure with progress 100 so listeners treat the paste as finished rather
			// than still running.
			context.SendPasteAlertMsg("", "", "", 100, "ALMETO_FAIL", uniqueId);
			logger_.LogExit("Paste");
			return returnCode;
		}

		/// <summary>
		/// Logs the transition before asking the context to switch, so the log shows the old
		/// state's name.
		/// </summary>
		protected void ChangeState(ClipboardContext context, ClipboardState state)
		{
			logger_.LogEnter("ChangeState");
			logger_.Log("StateTransistion from {0} to {1}", LogLevel.FINE, ToString(), state.ToString());
			context.ChangeState(state);
			logger_.LogExit("ChangeState");
		}
        public string StateId
        {
            get { return stateid_;}
            set { stateid_ = value;}
        }

		/// <summary>
		/// Copies or cuts through the worker, then blocks until the clipboard watcher confirms the
		/// change before recording it as this program's own data.
		/// </summary>
		protected string Modify(ClipboardContext context, ArrayList filenames, string uniqueId, string opType)
		{
			logger_.LogEnter("Modify", "uniqueId = {0},opType = {1}", uniqueId, opType);
			string returnCode = "ALMETO_FAIL";
			bool send = false;
			logger_.Log("Switching receiving end of clipboard change to internal with state id = {0}", LogLevel.FINE, stateid_);
            // Alerts stay suspended while the program changes the clipboard itself, so its own
            // change is not reported as outside activity; every return path below clears the flag
            // again.
            context.SuspendSendingClipboardActivityAlerts = true;

			// The operation type is matched without regard to case, so "copy_to" works the same as
			// "COPY_TO".
			if (opType.ToUpperInvariant().Equals("COPY_TO".ToUpperInvariant()))
			{
				logger_.Log("Calling ClipboardWrapper's Copy method", LogLevel.FINE);
				returnCode = context.ClipboardWorker.Copy(context, filenames, uniqueId);
				logger_.Log("ReturnCode for the copy operation: {0}", LogLevel.FINE, returnCode);
			}
			else if (opType.ToUpperInvariant().Equals("CUT_TO".ToUpperInvariant()))
			{
				logger_.Log("Calling ClipboardWrapper's Cut method", LogLevel.FINE);
				returnCode = context.ClipboardWorker.Cut(context, filenames, uniqueId);
				logger_.Log("ReturnCode for the cut operation: {0}", LogLevel.FINE, returnCode);
			}
			else
			{
				logger_.Log("Invalid opType specified: {0}", LogLevel.SEVERE, opType.ToUpperInvariant());
				context.SuspendSendingClipboardActivityAlerts = false;
				return "ALMETO_FAIL";
			}
			// On failure nothing waits for a notification, since the clipboard may not have
			// changed.
			if (!returnCode.Equals("ALMETO_SUCCESS"))
			{
                logger_.Log("Switching receiving end of clipboard change back to external with state id = {0}", LogLevel.FINE, stateid_);
				logger_.LogExit("Modify");
				context.SuspendSendingClipboardActivityAlerts = false;
				return returnCode;
			}
			
			if (context.ClipboardWorker.HasDataChanged(context, filenames))
			{
				logger_.Log("Clipboard data request has changed from the previous request of 4Runner. Sending ClipboardActivity Alert!", LogLevel.FINE);
				// The alert goes out only when the new file list differs from the previous
				// request.
				context.SendClipboardActivityAlert(send);
			}
			logger_.Log("Wait until Clipboard change notification comes in from the clipboard watcher.", LogLevel.FINE);
            // Blocks with no timeout; if the watcher never signals, this call never returns and
            // the suspend flag stays set.
            context.ClipboardActivityNotification.WaitOne();
			logger_.Log( "Received Notification. Setting new 4Runner previous request data. uniqueId = {0},opType = {1}", LogLevel.FINE, uniqueId, opType);
			// Recorded only after the notification, so the stored data matches what the clipboard
			// now holds.
			context.SetAlmetoModifiedClipboardData(filenames, uniqueId, opType);
			logger_.Log("Switching receiving end of clipboard change back to external with state id = {0}", LogLevel.FINE, stateid_);
			context.SuspendSendingClipboardActivityAlerts = false;
			logger_.LogExit("Modify");
			return "ALMETO_SUCCESS";
		}
		private static object lockData_ = new object();
	}
}
