/*
 * The state the clipboard context is in after a copy. Copy and Paste leave it current, while a
 * successful Cut moves the context to ClipboardCutState. Each operation holds lockStateData_ and
 * hands the work to the base class's Modify or Paste. Entering the state resumes clipboard
 * activity alerts and starts the watcher; leaving it stops the watcher.
 */
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Singleton state for files copied to the clipboard; the clipboard watcher runs only while this
	/// state is current. A copy can be pasted any number of times, so a paste keeps this state.
	/// </summary>
	internal class ClipboardCopyState : ClipboardState
	{
		private static ClipboardCopyState instance_;

		public ClipboardCopyState()
		{
			stateid_ = "COPY_TO";
		}

		public static ClipboardCopyState Instance
		{
			get
			{
				// The outer check skips the lock once the instance exists; the inner one stops two
				// threads that both saw null from making two instances.
				if (instance_ == null)
				{
					lock (typeof(ClipboardCopyState))
					{
						if (instance_ == null)
						{
							instance_ = new ClipboardCopyState();
						}
					}
				}
				return instance_;
			}
		}

		public void Destroy()
		{
			lock (lockStateData_)
			{
				// The next Instance call makes a new object.
				instance_ = null;
			}
		}

		public override void EnterState(ClipboardContext context)
		{
			// Alerts suspended in another state are turned back on before the watcher starts.
			context.SuspendSendingClipboardActivityAlerts = false;
			ClipboardWatcher.Instance.StartWatching();
		}

		public override void ExitState(ClipboardContext context)
		{
			ClipboardWatcher.Instance.StopWatching();
		}

		public override string Copy(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			lock (lockStateData_)
			{
				logger_.LogEnter("Copy", "uniqueId = {0}", uniqueId);
				// The same "COPY_TO" action as this state's id; the state stays current
				// afterwards, so a further Copy is handled here again.
				string retCode = Modify(context, filenames, uniqueId, "COPY_TO");
				logger_.Log("Return Code for the copy operation with uniqueid {0} is {1}", LogLevel.DEBUG, uniqueId, retCode);
				logger_.LogExit("Copy");
				return retCode;
			}
		}

		public override string Cut(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			lock (lockStateData_)
			{
				logger_.LogEnter("Cut", "uniqueId = {0}", uniqueId);
				string retCode = Modify(context, filenames, uniqueId, "CUT_TO");
				logger_.Log("Return Code for the cut operation with uniqueid {0} is {1}", LogLevel.DEBUG, uniqueId, retCode);
				// Only an exact "ALMETO_SUCCESS" switches to the cut state; any other code leaves
				// the copy state current.
				if (retCode == "ALMETO_SUCCESS")
				{
					logger_.Log("Change State and make ClipboardCutState the current state.", LogLevel.DEBUG);
					ChangeState(context, ClipboardCutState.Instance);
				}
				logger_.LogExit("Cut");
				return retCode;
			}
		}

		public override string Paste(ClipboardContext context, string userOptions, string targetDir, string uniqueId, string fileTypesFilter)
		{
			lock (lockStateData_)
			{
				logger_.LogEnter("Paste", "userOptions = {0},targetDir = {1},uniqueId = {2}", userOptions, targetDir, uniqueId);
				string retCode = base.Paste(context, userOptions, targetDir, uniqueId, fileTypesFilter);
				logger_.Log("ReturnCode for the paste operation: {0} .", LogLevel.DEBUG, retCode);
				logger_.LogExit("Paste");
				return retCode;
			}
		}
	}
}
