/*
 * Follows one task in a status session: the reporting service, the number of nested levels it
 * announced, its slice of the session's progress and the end value it must not pass. The
 * constructor starts a watchdog thread that waits for a message within the task's time-out. Each
 * handled end or progress message sets threadBlockingEvent_ to restart that wait, and a lapse
 * raises a time-out alert through the notifier. Service percentages are scaled through the
 * calculator into session-wide values before they are alerted, and Dispose stops the watchdog.
 */
namespace Almeto.Drones.Status
{
	using System;
	using System.Threading;
	using Almeto.Framework.Public;
	using Almeto.Drones.Common.Messages;
	using Almeto.Drones.Common;
	
	public class TaskManager : ITaskManager
	{
		#region Fields

		private string fromID_;
		private long noOfLevelsBellow_;
		/// <summary>
		/// The constructor replaces this with the start message's time-out; the watchdog casts it
		/// to int milliseconds.
		/// </summary>
		private long timeOutInMillSec_ = 60000;
		/// <summary>
		/// The last raw percentage from the service, kept so that only increases are scaled and
		/// sent.
		/// </summary>
		private long lastProgressValue_ = 0;
		/// <summary>
		/// Set by the session, either when ranges are split or when this task is pushed as a child;
		/// it stays 0 until then.
		/// </summary>
		private long progressEndValue_;
		private long percentageAllotedForThisTask_;
		private long currentSublevelCount_ = 0;		
		private bool continueProcessingMessage_ = true;									// Bool flag indicating whether to continue processing messages or to cease processing messages
		private ManualResetEvent messageTimeOutMonitorEvent_ = new ManualResetEvent(false);				// Manual reset event
		private ManualResetEvent threadBlockingEvent_ = new ManualResetEvent(false);						// Manual reset event
		private Thread monitorThread_;
		IProgressCalculator progressCalculator_;
		IAlertNotifier	alertNotifier_;
		IFrameworkLogger logger_;
		
		#endregion
		
		#region Constructor/Disassembler

		protected TaskManager(GenericMessage msg, IProgressCalculator progressCalculator, IAlertNotifier alertNotifier)
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");

			StatusStartMsg statusStartmsg = new StatusStartMsg(msg);
			fromID_ = statusStartmsg.FromService;
			noOfLevelsBellow_ = statusStartmsg.NoOfLevelsBelow;
			timeOutInMillSec_ = statusStartmsg.TimeOutInMillisecond;
			alertNotifier_ = alertNotifier;
			progressCalculator_ = progressCalculator;

			// The watchdog starts before any message arrives, so the first progress or end message
			// must come within the time-out.
			ThreadStart monitorThreadStart = new ThreadStart(MonitorMessageTimeOutThread);
			if(null != monitorThreadStart)
			{
				monitorThread_ = new Thread(monitorThreadStart);
				if(null != monitorThread_)
				{
					monitorThread_.Start();
				}
			}

			logger_.LogExit("Constructor Exit");
		}

		#endregion
		
		#region Implementations

		public static TaskManager CreateInstance(GenericMessage msg, IProgressCalculator progressCalculator, IAlertNotifier alertNotifier)
		{
			if("MSG_STATUS_START" == msg.Id)
			{
				return new TaskManager(msg, progressCalculator, alertNotifier);
			}

			return null;
		}

		public void HandleProgress(GenericMessage msg)
		{
			logger_.LogEnter("HandleProgress Enter");

			if("MSG_STATUS_END" == msg.Id)
			{
				logger_.Log("Handling Status End Message. Message ID = " + msg.Id, LogLevel.MEDIUM);

				StatusEndMsg statusEndmsg = new StatusEndMsg(msg);
				// Only the first end or progress message in a session splits the ranges. Later
				// calls return -1, and this task keeps the slice it already has.
				long relPercentageAllotedResult = progressCalculator_.CalculateProgressRange();
				if(-1 != relPercentageAllotedResult)
				{
					percentageAllotedForThisTask_ = relPercentageAllotedResult;
					progressCalculator_.SetProgressRangeToAllTask(percentageAllotedForThisTask_);
				}
				// For an end, the notifier pops and disposes this task, which wakes the watchdog,
				// and the session takes the end value as its progress.
				alertNotifier_.NotifyAlert(progressEndValue_, AlertCode.ALMETO_STATUS_END);
				progressCalculator_.CurrentProgress = progressEndValue_;
				threadBlockingEvent_.Set();				// Signal the the thread blocking event
			}
			else if("MSG_STATUS_PROGRESS" == msg.Id)
			{
				logger_.Log("Handling Status Progress Message. Message ID = " + msg.Id, LogLevel.MEDIUM);

				StatusProgressMsg statusProgressMsg = new StatusProgressMsg(msg);
				long relPercentageAllotedResult = progressCalculator_.CalculateProgressRange();
				if(-1 != relPercentageAllotedResult)
				{
					percentageAllotedForThisTask_ = relPercentageAllotedResult;
					progressCalculator_.SetProgressRangeToAllTask(percentageAllotedForThisTask_);
				}
				// A zero slice, as for a child pushed when its parent had no range left, means
				// progress is not forwarded.
				if(0 < percentageAllotedForThisTask_)
				{
					// For example, with a slice of 25, session progress 25, end 100, last 0 and a
					// report of 40, the difference of 40 adds 10. So 35 is sent and 40 becomes the
					// last value, and a later report of 30 gives -10 and is dropped.
					long relProgressDiff = statusProgressMsg.ProgressPercentage - lastProgressValue_;
					if(0 < relProgressDiff)
					{
						long relSentValue = progressCalculator_.CalculateCurrentProgress(relProgressDiff, percentageAllotedForThisTask_);
						// lastProgressValue_ moves even when the scaled value is held back below.
						lastProgressValue_ = statusProgressMsg.ProgressPercentage;
						// check here relSentValue must not exceed progressEndValue_
						if(relSentValue < progressEndValue_)
						{
							// Values that reach the end value are not sent; the end message
							// reports that value instead.
							alertNotifier_.NotifyAlert(relSentValue, AlertCode.ALMETO_SUCCESS);
							progressCalculator_.CurrentProgress = relSentValue;
						}
					}
				}
				threadBlockingEvent_.Set();				// Signal the the thread blocking event
			}
			else
			{
				logger_.Log("Unsupported Message", LogLevel.HIGH);
			}

			logger_.LogExit("HandleProgress Exit");
		}

		public string FromService
		{
			get
			{
				return fromID_;
			}
		}

		public long NoOfLevelsBellow
		{
			get
			{
				return noOfLevelsBellow_;
			}
		}
		
		public long TimeOutInMillSec
		{
			get
			{
				return timeOutInMillSec_;
			}
		}

		public long ProgressEndValue
		{
			get
			{
				return progressEndValue_;
			}
			set
			{
				progressEndValue_ = value;
			}
		}

		public long PercentageAllotedForThisTask
		{
			get
			{
				return percentageAllotedForThisTask_;
			}
			set
			{
				percentageAllotedForThisTask_ = value;
			}
		}

		public long CurrentSublevelCount
		{
			get
			{
				return currentSublevelCount_;
			}
			set
			{
				currentSublevelCount_ = value;
			}
		}
		#region IDisposable Members

		/// <summary>
		/// Waits up to 30 seconds for the watchdog to exit after waking it, unless the watchdog
		/// itself disposes the task (on a time-out).
		/// </summary>
		public void Dispose()
		{
			logger_.LogEnter("Dispose Enter");

			// Clearing the flag before setting the event makes the woken watchdog leave its loop
			// instead of waiting again.
			continueProcessingMessage_ = false;
			threadBlockingEvent_.Set();
			// On a time-out, the watchdog itself reaches this point through the notifier. Its exit
			// event is set only after this returns, so waiting here would stall for the full 30 s.
			if(Thread.CurrentThread != monitorThread_)
			{
				messageTimeOutMonitorEvent_.WaitOne(StatusComponent.THREAD_WAIT_TIMEOUT, false);
			}
			
			logger_.LogExit("Dispose Exit");
		}

		#endregion

		#region Private Methods
		/// Method executed by the thread that monitors whether a completion message is received within the expected time
		protected void MonitorMessageTimeOutThread()
		{
			// Reset here so that Dispose blocks until the loop has ended.
			messageTimeOutMonitorEvent_.Reset();

			logger_.LogEnter("MonitorMessageTimeOutThread Enter");

			while (continueProcessingMessage_) 
			{
				// Block on event that is set each time a message is received or the component has been shut down
				if(false == threadBlockingEvent_.WaitOne((int)timeOutInMillSec_, false))				// Time Out occurred
				{
					// In the session handler, the time-out alert removes the session through the
					// listener. That disposes this task on this same thread, and the break then
					// ends the loop.
					alertNotifier_.NotifyAlert(progressCalculator_.CurrentProgress, AlertCode.ALMETO_ERROR_TIMEOUT);
					break;
				}

				threadBlockingEvent_.Reset();				// Reset the thread blocking event to enable blocking due to incoming messages
			}
				
			logger_.LogExit("MonitorMessageTimeOutThread Exit");
			messageTimeOutMonitorEvent_.Set();
		}
		#endregion
		#endregion
	}
}
