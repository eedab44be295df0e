/*
 * Clipboard state used while the clipboard holds nothing of interest, one of the states a
 * ClipboardContext switches between. Entering it stops the shared ClipboardWatcher, and leaving it
 * clears the context's alert suspension. Copy and Cut pass the file list to the context's
 * ClipboardWorker. On "ALMETO_SUCCESS" they record the request on the context and move to the copy
 * or cut state. On any other code they return it and stay in this state. Paste runs the base class
 * logic under this state's lock.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Almeto.Drones.Common;

using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	internal class ClipboardNoContentState : ClipboardState
	{
		/// <summary>
		/// Shared instance handed out by Instance and cleared by Destroy.
		/// </summary>
		private static ClipboardNoContentState instance_;

		public ClipboardNoContentState()
		{
			stateid_ = "NO_CONTENT";
		}

		public static ClipboardNoContentState Instance
		{
			// Built on first access. After Destroy sets the field back to null, the next access
			// builds a fresh instance.
			get
			{
				if(instance_ == null)
				{
					lock(typeof(ClipboardNoContentState))
					{
						instance_ = new ClipboardNoContentState();
					}
				}
				return instance_;
			}
		}

		public void Destroy()
		{
			if (Instance != null)
			{
				// Takes this instance's lockStateData_, the same lock Copy, Cut and Paste hold.
				lock (lockStateData_)
				{
					instance_ = null;
				}
			}
		}
		public override void EnterState(ClipboardContext context)
		{
			// While in this state the watcher is stopped, so clipboard changes are not being
			// watched.
			ClipboardWatcher cpBoardWatcher = ClipboardWatcher.Instance;
			cpBoardWatcher.StopWatching();
		}
		
		public override void ExitState(ClipboardContext context)
		{
			// Clears the flag that ClipboardState.Modify sets while it works, so the next state
			// starts with alerts enabled.
			context.SuspendSendingClipboardActivityAlerts = false;
		}
		public override string Copy(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			// The lock serialises Copy, Cut and Paste on this instance, so a state change cannot
			// interleave with another request on it.
			lock (lockStateData_)
			{
				logger_.LogEnter("Copy", "uniqueId = {0}", uniqueId);
				logger_.Log("Calling ClipboardWrapper's Copy method", LogLevel.FINE);
				string returnCode = context.ClipboardWorker.Copy(context, filenames, uniqueId);
				logger_.Log("ReturnCode for the copy operation: {0}", LogLevel.FINE, returnCode);
				// Any code other than "ALMETO_SUCCESS", such as "ALMETO_FAIL", returns at once.
				// Nothing is recorded and the state does not change.
				if (!returnCode.Equals("ALMETO_SUCCESS"))
				{
					logger_.LogExit("Copy");
					return returnCode;
				}
				logger_.Log("Wait until Clipboard change notification comes in from the clipboard watcher.", LogLevel.FINE);
                // The files, id and "COPY_TO" are recorded directly. Unlike Modify, this path does
                // not wait on ClipboardActivityNotification, so it returns as soon as the worker
                // call succeeds.
                context.SetAlmetoModifiedClipboardData(filenames, uniqueId, "COPY_TO");
                logger_.Log( "Received Notification. Setting new 4Runner previous request data. uniqueId = {0},opType = {1}", LogLevel.FINE, uniqueId, "COPY_TO");               
                logger_.Log("Change State and make ClipboardCopyState the current state.", LogLevel.FINE);
				// The change goes through the context, so the context calls the new state's own
				// enter logic, not this class.
				ChangeState(context, ClipboardCopyState.Instance);				
                logger_.LogExit("Copy");
				return "ALMETO_SUCCESS";
			}
		}

		public override string Cut(ClipboardContext context, ArrayList filenames, string uniqueId)
		{
			lock (lockStateData_)
			{
				logger_.LogEnter("Cut", "uniqueId = {0}", uniqueId);
				logger_.Log("Calling ClipboardWrapper's Cut method", LogLevel.FINE);
				string returnCode = context.ClipboardWorker.Cut(context, filenames, uniqueId);
				logger_.Log("ReturnCode for the cut operation: {0}", LogLevel.FINE, returnCode);
				if (!returnCode.Equals("ALMETO_SUCCESS"))
				{
					logger_.LogExit("Cut");
					return returnCode;
				}
				logger_.Log("Wait until Clipboard change notification comes in from the clipboard watcher.", LogLevel.FINE);                
			
				// Same as Copy but recorded as "CUT_TO", so the next state and the stored request
				// reflect a cut.
				context.SetAlmetoModifiedClipboardData(filenames, uniqueId, "CUT_TO");
                logger_.Log( "Received Notification. Setting new 4Runner previous request data. uniqueId = {0},opType = {1}", LogLevel.FINE, uniqueId, "CUT_TO");
                logger_.Log("Change State and make ClipboardCutState the current state.", LogLevel.FINE);
				ChangeState(context, ClipboardCutState.Instance);
                logger_.LogExit("Cut");
				return "ALMETO_SUCCESS";
			}
		}

		public override string Paste(ClipboardContext context, string userOptions, string targetDir, string uniqueId, string fileTypesFilter)
		{
			lock (lockStateData_)
			{
				logger_.LogEnter("Paste", "userOptions = {0},targetDir = {1},uniqueId = {2}", userOptions, targetDir, uniqueId);
				string returnCode = "ALMETO_FAIL";
				// The "ALMETO_FAIL" set above is always overwritten. The base class picks the file
				// or image paste and sends the failure alert itself.
				returnCode = base.Paste(context, userOptions, targetDir, uniqueId, fileTypesFilter);
				logger_.Log( "ReturnCode for the paste operation: {0}.", LogLevel.FINE, returnCode);
				logger_.LogExit("Paste");
				return returnCode;
			}
		}
	}
}
