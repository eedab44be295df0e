/*
 * Routes incoming status messages to per-session handlers kept in a Hashtable keyed by session id,
 * and creates a handler on the first start message for an id. It also acts as each handler's
 * listener: SendAlert passes alerts to the injected AlertSender delegate, and the remove methods
 * drop handlers from the table. Message handling and RemoveAllSession run under processingLock_,
 * and messageProcessingEvent_ is reset while a message is in hand and set again afterwards.
 * AlertSender must be set before the first start message, because a new handler sends its first
 * alert from its constructor.
 */
namespace Almeto.Drones.Status 
{
	using System;
	using System.Collections;
	using System.Threading;
	using Almeto.Drones.Common.Messages;
	using Almeto.Framework.Public;
	using Almeto.Drones.Common;
	
	public class StatusComponent : ISessionManager, ISessionListener
	{
		#region Members
		/// <summary>
		/// The 30 s limit for waits here and in the handler and task Dispose methods; every caller
		/// ignores whether the wait timed out.
		/// </summary>
		public const int THREAD_WAIT_TIMEOUT = 30000;
		Hashtable sessionList_ = new Hashtable();
		/// <summary>
		/// Starts reset and is set in the constructor. Each handled message resets it and sets it
		/// again when done.
		/// </summary>
		ManualResetEvent messageProcessingEvent_ = new ManualResetEvent(false);
		/// <summary>
		/// Serialises message handling and session table changes.
		/// </summary>
		private readonly object processingLock_ = new object();
		private GenericMessage.Handler alertSender_;
		private IInstanceFactory instanceFactory_;
		private IFrameworkLogger logger_;
		#endregion
		#region ISessionListener Members

		/// <summary>
		/// Logs the alert's fields and invokes the delegate; if no AlertSender is set, the
		/// invocation throws.
		/// </summary>
		public void SendAlert(Almeto.Framework.Public.GenericMessage msg)
		{
			logger_.LogEnter("SendAlert Enter");
			StatusAlertMsg alertMsg = new StatusAlertMsg(msg);
			logger_.Log("StatusAlertMsg :: From Service - " + alertMsg.FromService
				+ ", From Message - " + alertMsg.FromMsgId
				+ ", Progress Percentage - " + alertMsg.ProgressPercentage
				+ ", Return Code - " + alertMsg.ReturnCode, LogLevel.MEDIUM);
			alertSender_(msg);

			logger_.LogExit("SendAlert Exit");
		}

		/// <summary>
		/// Disposes the handler, then removes it. An unknown id gives null from the Hashtable
		/// indexer, and nothing happens. Handlers call this from inside their own NotifyAlert.
		/// </summary>
		public void RemoveSession(string sessionId)
		{
			logger_.LogEnter("RemoveSession Enter");

			IDisposable disposable = sessionList_[sessionId] as IDisposable;
			if(null != disposable)
			{
				disposable.Dispose();
				sessionList_.Remove(sessionId);
			}

			logger_.LogExit("RemoveSession Exit");
		}

		/// <summary>
		/// Drops a canceled session from the table without disposing it.
		/// </summary>
		public void RemoveCanceledSession(string sessionId)
		{
			logger_.LogEnter("RemoveCanceledSession Enter");

			IDisposable disposable = sessionList_[sessionId] as IDisposable;
			if(null != disposable)
			{
				sessionList_.Remove(sessionId);
			}

			logger_.LogExit("RemoveCanceledSession Exit");
		}
		#endregion
		#region Constructors

		public StatusComponent(IInstanceFactory instanceFactory)
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");
			// Set the message processing event since there are zero messages being processed
			messageProcessingEvent_.Set();
			instanceFactory_ = instanceFactory;
			logger_.LogExit("Constructor Exit");
		}

		#endregion

		/// <summary>
		/// Disposes every session and empties the table.
		/// </summary>
		public void RemoveAllSession()
		{
			logger_.LogEnter("RemoveAllSession Enter");
			lock(processingLock_)
			{
				// Waits at most THREAD_WAIT_TIMEOUT. If an earlier branch threw before setting the
				// event, this goes on after the full wait.
				messageProcessingEvent_.WaitOne(THREAD_WAIT_TIMEOUT, false);
				messageProcessingEvent_.Reset();
				lock(sessionList_)
				{
					IDictionaryEnumerator enumerator = sessionList_.GetEnumerator();
					while(enumerator.MoveNext())
					{
						logger_.Log("Disposing session:: session_id = " + enumerator.Key, LogLevel.MEDIUM);
						IDisposable disposable = enumerator.Value as IDisposable;
						if(null != disposable)
						{
							disposable.Dispose();
						}
					}
					// The table is cleared after the loop, because changing a Hashtable while
					// enumerating it makes MoveNext throw.
					sessionList_.Clear();
				}
				messageProcessingEvent_.Set();
			}
			logger_.LogExit("RemoveAllSession Exit");
		}
		#region ISessionManager Members

		public void ProcessMessage(GenericMessage msg)
		{
			logger_.LogEnter("ProcessMessage Enter");
			lock(processingLock_)
			{
				// Start, end and progress messages all follow the same steps: wait for and reset
				// the event, read the typed message, look up its session id, hand the message
				// over, then set the event.
				if(msg.Id == "MSG_STATUS_START")
				{
					messageProcessingEvent_.WaitOne(THREAD_WAIT_TIMEOUT, false);
					messageProcessingEvent_.Reset();

					StatusStartMsg statusStartmsg = new StatusStartMsg(msg);
					logger_.Log("Handling Status Start Message. From Service = " + statusStartmsg.FromService
						+ ", From Message = " + statusStartmsg.FromMsgId, LogLevel.MEDIUM);
					// The Hashtable returns null for a missing key, which marks a new session.
					ISessionHandler sessionHandler = sessionList_[statusStartmsg.SessionId] as ISessionHandler;

					if(null == sessionHandler)
					{
						logger_.Log("Handling new session:: session_id = " + statusStartmsg.SessionId, LogLevel.MEDIUM);
						// The new handler has already sent its 0% alert by the time it is added to
						// the table.
						sessionHandler = instanceFactory_.GetSession(msg, statusStartmsg.SessionId, this, instanceFactory_);
					
						try
						{
							// Add throws on a null key; the handler is then disposed so that its
							// root task's watchdog stops.
							sessionList_.Add(statusStartmsg.SessionId, sessionHandler);
						}
						catch(Exception ex)
						{						
							logger_.Log("ProcessMessage> Handling Status Start Message> sessionList_.Add() caught an exception : Exception: " + ex.Message, LogLevel.CRITICAL);
                        
							//Dispose
							sessionHandler.Dispose();
                        
						}
					}
					else
					{
						logger_.Log("Handling existing session:: session_id = " + statusStartmsg.SessionId, LogLevel.MEDIUM);
						// A start for a known session opens a nested task inside it.
						sessionHandler.ProcessMessage(msg);
					}

					messageProcessingEvent_.Set();
				}
				else if(msg.Id == "MSG_STATUS_END")
				{
					messageProcessingEvent_.WaitOne(THREAD_WAIT_TIMEOUT, false);
					messageProcessingEvent_.Reset();

					StatusEndMsg statusEndmsg = new StatusEndMsg(msg);
					logger_.Log("Handling Status End Message. From Service = " + statusEndmsg.FromService, LogLevel.MEDIUM);
					ISessionHandler sessionHandler = sessionList_[statusEndmsg.SessionId] as ISessionHandler;
					// An end or progress message for an unknown id is only logged.
					if(null == sessionHandler)
					{
						logger_.Log("Unexpected end message! Session does not exist. session_id = " + statusEndmsg.SessionId, LogLevel.HIGH);
					}
					else
					{
						logger_.Log("Handling existing session:: session_id = " + statusEndmsg.SessionId, LogLevel.MEDIUM);
						sessionHandler.ProcessMessage(msg);
					}

					messageProcessingEvent_.Set();
				}
				else if(msg.Id == "MSG_STATUS_PROGRESS")
				{
					messageProcessingEvent_.WaitOne(THREAD_WAIT_TIMEOUT, false);
					messageProcessingEvent_.Reset();

					StatusProgressMsg statusProgressMsg = new StatusProgressMsg(msg);
					logger_.Log("Handling Status Progress Message. From Service = " + statusProgressMsg.FromService, LogLevel.MEDIUM);
					ISessionHandler sessionHandler = sessionList_[statusProgressMsg.SessionId] as ISessionHandler;
					if(null == sessionHandler)
					{
						logger_.Log("Unexpected Progress Message! Session does not exist. session_id = " + statusProgressMsg.SessionId, LogLevel.HIGH);
					}
					else
					{
						logger_.Log("Handling existing session:: session_id = " + statusProgressMsg.SessionId, LogLevel.MEDIUM);
						sessionHandler.ProcessMessage(msg);
					}

					messageProcessingEvent_.Set();
				}
				else if(msg.Id == "MSG_CANCEL")
				{
					logger_.Log("Handling Cancel Message. Message ID = " + msg.Id, LogLevel.MEDIUM);
					messageProcessingEvent_.WaitOne(THREAD_WAIT_TIMEOUT, false);
					messageProcessingEvent_.Reset();

					CancelMsg cancelMsg = new CancelMsg(msg);
					// The cancel uses UniqueIdToCancel as the table key. The handler's user-cancel
					// alert both reports the cancel and removes the session.
					ISessionHandler sessionHandler = sessionList_[cancelMsg.UniqueIdToCancel] as ISessionHandler;
					if(null == sessionHandler)
					{
						logger_.Log("Unexpected Cancel Message! Session does not exist. UniqueIdToCancel = " + cancelMsg.UniqueIdToCancel, LogLevel.HIGH);
					}
					else
					{
						logger_.Log("Cancelling existing session:: UniqueIdToCancel = " + cancelMsg.UniqueIdToCancel, LogLevel.MEDIUM);
						sessionHandler.NotifyAlert(sessionHandler.CurrentProgress, AlertCode.ALMETO_USER_CANCEL);
					}

					messageProcessingEvent_.Set();
				}
				else
				{
					// Unsupported Ids skip the event entirely.
					logger_.Log("Unsupported Message:: Message ID: " + msg.Id, LogLevel.HIGH);
				}
			}
			logger_.LogExit("ProcessMessage Exit");
		}

		public GenericMessage.Handler AlertSender
		{
			get
			{
				return alertSender_;
			}
			set
			{
				alertSender_ = value;
			}
		}

		/// <summary>
		/// Returns the live table itself.
		/// </summary>
		public Hashtable SessionList
		{
			get
			{	return sessionList_;
			}
		}
		#endregion
		#region IDisposable Members

		public void Dispose()
		{
			logger_.LogEnter("Dispose Enter");
			RemoveAllSession();
			logger_.LogExit("Dispose Exit");
		}
		#endregion
	}
}
