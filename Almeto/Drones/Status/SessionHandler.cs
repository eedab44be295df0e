/*
 * Tracks one status session as a stack of tasks, one for each accepted start message, and turns
 * the tasks' progress into session-wide percentages and alerts. The constructor builds the root
 * task through the factory and passes itself as both progress calculator and alert notifier, so
 * tasks call back into the calculator methods and NotifyAlert. ProcessMessage pushes a task for
 * each nested start and hands end and progress messages to the top task. An end alert pops that
 * task, and the session removes itself from the listener once the stack is empty. Errors and
 * cancels send an alert and remove the session.
 */
using System;
using System.Collections;
using System.Threading;

using Almeto.Framework.Public;
using Almeto.Drones.Common.Messages;
using Almeto.Drones.Common;

namespace Almeto.Drones.Status
{
	public class SessionHandler : IProgressCalculator, ISessionHandler, IAlertNotifier
	{
		#region Members
		/// <summary>
		/// Milliseconds a canceled session's monitor waits before the session is dropped; 300000 ms
		/// is five minutes.
		/// </summary>
		public const long LIFE_TIME_OF_CANCELED_SESSION = 300000;
		/// <summary>
		/// Latches after the first CalculateProgressRange, so the ranges are split only once per
		/// session.
		/// </summary>
		private bool isCalculated_;

		private IFrameworkLogger logger_;
		private string sessionId_;
		/// <summary>
		/// The top of the stack is the current task, and the root task sits at the bottom.
		/// </summary>
		private Stack sessinStack_ = new Stack();
		/// <summary>
		/// Session-wide progress in percent, set by success and end alerts and by tasks through
		/// CurrentProgress.
		/// </summary>
		private long currentProgress_;
		private bool isCanceled_;
		private DateTime cancelTime_;
		private ManualResetEvent messageTimeOutMonitorEvent_ = new ManualResetEvent(true);				/// Event to signal that the MonitorMessageTimeOutThread is exiting normally (not due to timeout)
		private ManualResetEvent threadBlockingEvent_ = new ManualResetEvent(false);						/// Manual reset event that is set each time a message is processed, clients must reset the event after expecting on the event
		private Thread monitorThread_;
		private ISessionListener alertSender_;
		private ITaskManager currentTask_;
		private readonly object syncRoot_ = new object();
		private IInstanceFactory instanceFactory_;
		private string uniqueId_;
		private string fromMsgId_;
		private string fromServiceId_;
		#endregion
		#region Constructor/Disassembler

		protected SessionHandler(GenericMessage msg, string sessionId, ISessionListener alertSender, IInstanceFactory instanceFactory)
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");
			instanceFactory_ = instanceFactory;
			// The root task gets this handler as both calculator and notifier, and its constructor
			// already starts the task's watchdog thread.
			ITaskManager taskMgr = instanceFactory_.GetTask(msg, this, this);
			StatusStartMsg header = new StatusStartMsg(msg);
			sessionId_ = sessionId;
			uniqueId_=header.UniqueId;
			fromMsgId_=header.FromMsgId;
			fromServiceId_ = header.FromService;
			sessinStack_ = new Stack();
			sessinStack_.Push(taskMgr);
			currentTask_ = taskMgr;
			alertSender_ = alertSender;
			// alertSender_ must be set before this call because NotifyAlert sends through it. The
			// initial 0% alert carries the header fields set above.
			NotifyAlert(0, AlertCode.ALMETO_SUCCESS);
			logger_.LogExit("Constructor Exit");
		}
		#endregion
		#region Operations
		public static SessionHandler CreateInstance(GenericMessage msg, string sessionId, ISessionListener alertSender, IInstanceFactory instanceFactory)
		{
			// Any other message Id yields null, so an end, progress or cancel message never
			// creates a session here.
			if("MSG_STATUS_START" == msg.Id)
			{
				return new SessionHandler(msg, sessionId, alertSender, instanceFactory);
			}

			return null;
		}

		/// <summary>
		/// Marks the session canceled so ProcessMessage refuses further messages. It then starts a
		/// monitor that drops the session from the listener after LIFE_TIME_OF_CANCELED_SESSION,
		/// unless Dispose wakes the monitor first.
		/// </summary>
		private void CancelSession()
		{
			logger_.LogEnter("CancelSession Enter");
			isCanceled_ = true;
			cancelTime_ = DateTime.Now;
			ThreadStart monitorThreadStart = new ThreadStart(MonitorMessageTimeOutThread);
			if(null != monitorThreadStart)
			{
				monitorThread_ = new Thread(monitorThreadStart);
				if(null != monitorThread_)
				{
					monitorThread_.Start();
				}
			}
			logger_.LogExit("CancelSession Exit");
		}
		#endregion
		#region Properties
		public string SessionId
		{
			get
			{
				return sessionId_;
			}
		}
		public ITaskManager CurrentTask
		{
			get
			{
				return currentTask_;
			}
		}
		#endregion
		#region IProgressCalculator Members

		/// <summary>
		/// Splits 100% evenly, using integer division, among one root slot plus every level the
		/// stacked tasks announce. For example, one task with 3 levels gives 1+3=4 and 100/4=25.
		/// Later calls return -1, which callers treat as already split.
		/// </summary>
		public long CalculateProgressRange()
		{
			logger_.LogEnter("CalculateProgressRange Enter");
			if(!isCalculated_)
			{
				object[] objs = sessinStack_.ToArray() as object[];
				long totalLevel = 1;
				foreach(ITaskManager task in objs)
				{
					totalLevel += task.NoOfLevelsBellow;
				}
				isCalculated_ = true;
				logger_.LogExit("CalculateProgressRange Exit");
				return 100 / totalLevel;
			}
			logger_.LogExit("CalculateProgressRange Exit");
			return -1;
		}

		/// <summary>
		/// Walks the stack from the top and gives every task the same slice, plus an end value that
		/// accumulates each task's levels. For example, a slice of 25 with a child of 0 levels over
		/// a root of 3 levels gives the child an end of 25 and the root 25+75=100.
		/// </summary>
		public void SetProgressRangeToAllTask(long progressRange)
		{
			logger_.LogEnter("SetProgressRangeToAllTask Enter");
			object[] objs = sessinStack_.ToArray() as object[];
			long totalProgress = progressRange;
			foreach(ITaskManager task in objs)
			{
				totalProgress += task.NoOfLevelsBellow * progressRange;
				task.PercentageAllotedForThisTask = progressRange;
				task.ProgressEndValue = totalProgress;
			}
			logger_.LogExit("SetProgressRangeToAllTask Exit");
		}

		/// <summary>
		/// Adds progressOfTask percent of the task's slice to the session progress. For example, a
		/// current value of 25 plus 40% of a 25 slice gives 25+10=35.
		/// </summary>
		public long CalculateCurrentProgress(long progressOfTask, long progressRange)
		{
			logger_.LogEnter("CalculateCurrentProgress Enter");
			logger_.LogExit("CalculateCurrentProgress Exit");
			// Dividing by a double keeps the fraction; integer division would turn any value under
			// 100 into 0.
			return currentProgress_ + (long)((progressOfTask/(double)100)*progressRange);
		}

		public long CurrentProgress
		{
			get
			{
				return currentProgress_;
			}
			set
			{
				currentProgress_ = value;
			}
		}
		#endregion

		#region Private Methods
		/// Method executed by the thread that monitors whether a completion message is received within the expected time
		protected void MonitorMessageTimeOutThread()
		{
			// Reset first so that Dispose waits while this thread runs. The field starts signaled,
			// so Dispose does not wait when no monitor was started.
			messageTimeOutMonitorEvent_.Reset();

			logger_.LogEnter("MonitorMessageTimeOutThread Enter");

			// Block on event that is set each time a message is received or the component has been shut down
			if(false == threadBlockingEvent_.WaitOne((int)LIFE_TIME_OF_CANCELED_SESSION, false))				// Time Out occurred
			{
				// On this path the table entry is only dropped; the listener does not dispose the
				// session.
				alertSender_.RemoveCanceledSession(sessionId_);
			}

			logger_.LogExit("MonitorMessageTimeOutThread Exit");

			messageTimeOutMonitorEvent_.Set();
		}
		#endregion
		#region IAlertNotifier Members

		/// <summary>
		/// Fills a StatusAlertMsg with this session's ids and the given percentage, then acts on
		/// the code under syncRoot_. Codes that have no case here, such as
		/// LIFE_TIME_OF_CANCELED_SESSION, send nothing.
		/// </summary>
		public void NotifyAlert(long progressPersentage, AlertCode alertCode)
		{
			logger_.LogEnter("NotifyAlert Enter");
			StatusAlertMsg msg = new StatusAlertMsg();
			msg.SessionId = sessionId_;
			msg.FromService = fromServiceId_;
			msg.ProgressPercentage = progressPersentage;
			msg.UniqueId=uniqueId_;
			msg.FromMsgId=fromMsgId_;
			// Locks on a fixed object, which ProcessMessage also takes when it pushes a task, so a
			// null current task does not make the lock throw.
			lock(syncRoot_)
			{
				switch(alertCode)
				{
					case AlertCode.ALMETO_SUCCESS:
					{
						logger_.Log("Processing ALMETO_SUCCESS request", LogLevel.MEDIUM);
						// A success alert also moves the session progress to the reported value.
						currentProgress_ = progressPersentage;                        
						msg.ReturnCode = AlertCode.ALMETO_SUCCESS.ToString();
						alertSender_.SendAlert(msg);
						break;
					}
					case AlertCode.ALMETO_STATUS_END:
					{
						logger_.Log("Processing ALMETO_STATUS_END request", LogLevel.MEDIUM);
						// An end pops and disposes the finished task. The task's Dispose waits for
						// that task's watchdog to stop, unless it is called from that watchdog.
						ITaskManager popTask = sessinStack_.Pop() as ITaskManager;
						popTask.Dispose();
                        
						// If a parent remains, it becomes current again. Otherwise the whole
						// session is done: it is removed from the listener and reports 100%.
						if(0 != sessinStack_.Count)
						{
							currentTask_ = sessinStack_.Peek() as ITaskManager;							
						}
						else
						{
							currentTask_ = null;
							alertSender_.RemoveSession(sessionId_);
							msg.ProgressPercentage = 100;
						}
                        
						currentProgress_ = progressPersentage;
						msg.ReturnCode = AlertCode.ALMETO_SUCCESS.ToString();
						alertSender_.SendAlert(msg);
						break;
					}
					case AlertCode.ALMETO_INVALID_PARAM:
					{
						logger_.Log("Processing ALMETO_INVALID_PARAM request", LogLevel.MEDIUM);                        
						msg.ReturnCode = AlertCode.ALMETO_INVALID_PARAM.ToString();
						alertSender_.SendAlert(msg);
						// Removing the session makes the listener dispose this handler, which
						// disposes every task still on the stack.
						alertSender_.RemoveSession(sessionId_);
						break;
					}
					case AlertCode.ALMETO_USER_CANCEL:
					{
						logger_.Log("Processing ALMETO_USER_CANCEL request", LogLevel.MEDIUM);                        
						msg.ReturnCode = AlertCode.ALMETO_USER_CANCEL.ToString();
						alertSender_.SendAlert(msg);
						alertSender_.RemoveSession(sessionId_);
						break;
					}
					case AlertCode.ALMETO_ERROR_TIMEOUT:
					{
						logger_.Log("Processing ALMETO_ERROR_TIMEOUT request", LogLevel.MEDIUM);                        
						msg.ReturnCode = AlertCode.ALMETO_ERROR_TIMEOUT.ToString();
						alertSender_.SendAlert(msg);
						alertSender_.RemoveSession(sessionId_);
						break;
					}
				}
			}
			logger_.LogExit("NotifyAlert Exit");
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// Disposes tasks from the top down, then wakes any cancel monitor and waits up to
		/// THREAD_WAIT_TIMEOUT for it to finish.
		/// </summary>
		public void Dispose()
		{
			logger_.LogEnter("Dispose Enter");

			while(0 != sessinStack_.Count)
			{
				ITaskManager popTask = sessinStack_.Pop() as ITaskManager;
				popTask.Dispose();
			}

			threadBlockingEvent_.Set();
			messageTimeOutMonitorEvent_.WaitOne(StatusComponent.THREAD_WAIT_TIMEOUT, false);

			logger_.LogExit("Dispose Exit");
		}
		#endregion
		#region ISessionHandler Members

		public bool ProcessMessage(GenericMessage msg)
		{
			logger_.LogEnter("ProcessMessage Enter");
			// A canceled session rejects every message, and this is the only case that returns
			// false.
			if(isCanceled_)
			{
				logger_.Log("The session is canceled at " + cancelTime_.ToString("G") + ". Message can not be processed", LogLevel.HIGH);
				logger_.LogExit("ProcessMessage Exit");
				return false;
			}
			if(msg.Id == "MSG_STATUS_START")
			{
				StatusStartMsg statusStartmsg = new StatusStartMsg(msg);
				logger_.Log("StatusStartMsg:: From Service - " + statusStartmsg.FromService, LogLevel.MEDIUM);
				// A nested start is accepted only while the current task has seen fewer sub-starts
				// than the levels it announced; for example, NoOfLevelsBellow 2 allows two.
				if(currentTask_.CurrentSublevelCount < currentTask_.NoOfLevelsBellow)
				{
					// Check whether it needs to screw up total calculation that is just being in progress
					ITaskManager iTask = instanceFactory_.GetTask(msg, this, this);
					// Once ranges exist, the child takes the parent's slice if the parent still
					// has more than one slice left. For example, with a slice of 25 and an end of
					// 100, current 50 gives the child an end of 75. Current 80 leaves only 20, so
					// the child gets slice 0 and end 80, and its progress is not forwarded.
					if(isCalculated_)
					{
						// checking whether total calculation has surpassed it's valid range
						if((currentTask_.ProgressEndValue - currentProgress_) > currentTask_.PercentageAllotedForThisTask)
						{
							// norml opration within range
							iTask.PercentageAllotedForThisTask = currentTask_.PercentageAllotedForThisTask;
							iTask.ProgressEndValue = currentProgress_ + currentTask_.PercentageAllotedForThisTask;
						}
						else
						{
							// operation out of range
							iTask.PercentageAllotedForThisTask = 0;
							iTask.ProgressEndValue = currentProgress_;
						}
					}
					// The count, push and switch happen together under syncRoot_, so NotifyAlert
					// cannot run between the push and the switch.
					lock(syncRoot_)
					{
						currentTask_.CurrentSublevelCount += 1;
						sessinStack_.Push(iTask);
						currentTask_ = iTask;
					}
				}
				else
				{
					logger_.Log("The message is not expected for this level, already expected no of subtasks are done.", LogLevel.CRITICAL);
					// An unexpected start ends the session through the invalid-parameter alert.
					NotifyAlert(currentProgress_, AlertCode.ALMETO_INVALID_PARAM);
				}
			}
			else if(msg.Id == "MSG_STATUS_END")
			{
				StatusEndMsg statusEndmsg = new StatusEndMsg(msg);
				logger_.Log("StatusEndMsg:: From Service - " + statusEndmsg.FromService, LogLevel.MEDIUM);
				// Only the service that opened the current task may send its end or progress. Any
				// other sender ends the session with an invalid-parameter alert.
				if(statusEndmsg.FromService == currentTask_.FromService)
				{
					currentTask_.HandleProgress(msg);
				}
				else
				{
					logger_.Log("The form service is not matching with the current task.", LogLevel.CRITICAL);
					NotifyAlert(currentProgress_, AlertCode.ALMETO_INVALID_PARAM);
				}
			}
			else if(msg.Id == "MSG_STATUS_PROGRESS")
			{
				StatusProgressMsg statusProgressMsg = new StatusProgressMsg(msg);
				logger_.Log("StatusProgressMsg:: From Service - " + statusProgressMsg.FromService, LogLevel.MEDIUM);
				if(statusProgressMsg.FromService == currentTask_.FromService)
				{
					currentTask_.HandleProgress(msg);
				}				
				else
				{
					logger_.Log("The form service is not matching with the current task.", LogLevel.CRITICAL);
					NotifyAlert(currentProgress_, AlertCode.ALMETO_INVALID_PARAM);
				}
			}
			else if(msg.Id == "MSG_CANCEL")
			{
				logger_.Log("CancelMsg", LogLevel.MEDIUM);
				// A cancel sends the user-cancel alert, which also removes the session.
				NotifyAlert(currentProgress_, AlertCode.ALMETO_USER_CANCEL);
			}
			else
			{
				logger_.Log("Unsupported Message:: Message ID: " + msg.Id, LogLevel.HIGH);
			}
			logger_.LogExit("ProcessMessage Exit");
			return true;
		}
		#endregion
	}
}
