/*
 * Declares the contracts that tie the status component, its session handlers, their tasks and the
 * instance factory together, and the alert codes they pass between them.
 */
namespace Almeto.Drones.Status 
{
	using System;
	using Almeto.Drones.Common.Messages;
	using Almeto.Framework.Public;
	#region Interfaces

	/// <summary>
	/// Implemented by the session handler and called by its tasks, so that all tasks share one
	/// progress scale.
	/// </summary>
	public interface IProgressCalculator
	{
		long CalculateProgressRange();
		void SetProgressRangeToAllTask(long progressRange);
		long CalculateCurrentProgress(long progressOfTask, long progressRange);
		long CurrentProgress{get;set;}
	}

	public interface ITaskManager : IDisposable
	{
		string FromService{get;}
		long NoOfLevelsBellow{get;}
		void HandleProgress(GenericMessage msg);
		long TimeOutInMillSec{get;}
		long ProgressEndValue{get;set;}
		long PercentageAllotedForThisTask{get;set;}
		long CurrentSublevelCount{get;set;}
	}

	public interface IAlertNotifier
	{
		void NotifyAlert(long progressPersentage, AlertCode alertCode);
	}
	
	/// <summary>
	/// Per-session message handler; the component also calls NotifyAlert on it directly to cancel a
	/// session.
	/// </summary>
	public interface ISessionHandler : IDisposable, IAlertNotifier
	{
		bool ProcessMessage(GenericMessage msg);
		long CurrentProgress{get;set;}
	}

	/// <summary>
	/// Callbacks from a session to its owner. In StatusComponent, RemoveSession disposes the
	/// session, while RemoveCanceledSession only drops the entry.
	/// </summary>
	public interface ISessionListener
	{
		void SendAlert(GenericMessage msg);
		void RemoveSession(string sessionId);
		void RemoveCanceledSession(string sessionId);
	}

	public interface ISessionManager : IDisposable
	{
		void ProcessMessage(GenericMessage msg);
		GenericMessage.Handler AlertSender{get;set;}
	}

	public interface IInstanceFactory
	{
		ISessionHandler GetSession(GenericMessage msg, string sessionId, ISessionListener alertSender, IInstanceFactory instanceFactory);
		ITaskManager GetTask(GenericMessage msg, IProgressCalculator progressCalculator, IAlertNotifier alertNotifier);
	}
	#endregion

	#region Enums
	/// <summary>
	/// ALMETO_STATUS_END only drives the session handler's stack and goes out with the success
	/// return code.
	/// </summary>
	public enum AlertCode
	{
		ALMETO_SUCCESS,
		ALMETO_USER_CANCEL,
		ALMETO_INVALID_PARAM,
		ALMETO_ERROR_TIMEOUT,
		ALMETO_STATUS_END,
		LIFE_TIME_OF_CANCELED_SESSION,
	}
	#endregion
}
