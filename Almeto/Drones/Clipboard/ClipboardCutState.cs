/*
 * Acts as the clipboard state that holds cut content. Entering it turns clipboard activity alerts
 * back on and starts the ClipboardWatcher, and leaving it stops the watcher. Copy records the
 * files as COPY_TO and moves the context to ClipboardCopyState. Cut records them as CUT_TO and
 * keeps this state. Paste delegates the work to the base class and then moves to
 * ClipboardNoContentState. Each of these three operations runs under lockStateData_, so they do
 * not interleave with each other on this instance.
 */
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	internal class ClipboardCutState : ClipboardState
	{
		/// <summary>
		/// Lazily created shared instance handed out by Instance and cleared by Destroy.
		/// </summary>
		private static ClipboardCutState instance_;

		/// <summary>
		/// The constructor is public, so instances other than the shared one can be made; each
		/// marks itself with the CUT_TO id.
		/// </summary>
		public ClipboardCutState( ) 
		{
			stateid_ = "CUT_TO";
		}

		public static ClipboardCutState Instance
		{
			get
			{
				// The outer check skips the lock once the instance exists; the inner one stops two
				// threads that both saw null from creating two instances.
				if(instance_ == null)
				{
					lock( typeof( ClipboardCutState ) )
					{
						if( instance_ == null )
						{
							instance_ = new ClipboardCutState();
						}
					}
				}
				return ( instance_ );
			}
		}

		/// <summary>
		/// Clearing instance_ makes the next read of Instance build a fresh object.
		/// </summary>
		public void Destroy()
		{
			if( Instance != null)
			{
				lock( lockStateData_ )
				{
					instance_ = null;
				}
			}
		}
		public override void  EnterState(ClipboardContext context)
		{
			//Sending CLIPBOARD_ADD_FILES_NOTIFY is allowed for cut or copy operations
			context.SuspendSendingClipboardActivityAlerts = false;

			// Watching runs only while this state is current, because ExitState stops the same
			// watcher.
			ClipboardWatcher watcher = ClipboardWatcher.Instance;
            watcher.StartWatching();

		}

		public override void  ExitState(ClipboardContext context)
		{

			ClipboardWatcher watcher = ClipboardWatcher.Instance;
			watcher.StopWatching();

		}

		public override string Copy(ClipboardContext context, ArrayList  filenames, string uniqueId)
		{
			lock( lockStateData_ )
			{
				logger_.LogEnter("Copy", "uniqueId = {0}", uniqueId );

				string retCode = Modify( context, filenames, uniqueId, "COPY_TO" );
						
				logger_.Log("Return Code for the copy operation with uniqueid {0} is {1}", LogLevel.DEBUG, uniqueId, retCode);

				// notify any listeners of state change
				logger_.Log("Change State and make ClipboardCopyState the current state." , LogLevel.DEBUG);

				// The move to the copy state happens whatever retCode Modify returned.
				ChangeState(context, ClipboardCopyState.Instance);

				logger_.LogExit("Copy");

				return retCode;
			}
			
		}

		public override string Cut(ClipboardContext context, ArrayList  filenames, string uniqueId)
		{
			lock( lockStateData_ )
			{
				logger_.LogEnter("Cut", "uniqueId = {0}", uniqueId );

				// Cut keeps this state current, so the watcher started on entry goes on running.
				string retCode = Modify( context, filenames, uniqueId, "CUT_TO");

				logger_.Log("Return Code for the copy operation with uniqueid {0} is {1}", LogLevel.DEBUG, uniqueId, retCode);

				logger_.LogExit("Cut");

				// Reports the code from Modify; the state stays cut.
				return retCode;
			}
		}

		public override string Paste(ClipboardContext  context, string userOptions,string targetDir, string uniqueId, string fileTypesFilter)
		{
			lock( lockStateData_ )
			{
				logger_.LogEnter("Paste", "userOptions = {0},targetDir = {1},uniqueId = {2}", userOptions, targetDir, uniqueId);
				string retCode = "ALMETO_FAIL";

				retCode = base.Paste( context, userOptions, targetDir, uniqueId, fileTypesFilter );
				
				logger_.Log("ReturnCode for the paste operation: {0} .",LogLevel.DEBUG,retCode);

				// notify any listeners of state change
				logger_.Log("Change State and make ClipboardNoContentState the current state." , LogLevel.DEBUG);
				
				// Pasting cut files empties the clipboard, so the state moves to no-content
				// whatever the paste returned.
				ChangeState(context, ClipboardNoContentState.Instance);
				
				logger_.LogExit("Paste");
				return retCode;
			}
		}
	}
}
