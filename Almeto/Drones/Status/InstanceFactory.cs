/*
 * Builds session handlers and task managers for the status service by passing each request to the
 * static CreateInstance of SessionHandler or TaskManager. Both of those return null unless the
 * message Id is MSG_STATUS_START.
 */
namespace Almeto.Drones.Status
{
	using Almeto.Framework.Public;

	public class InstanceFactory : IInstanceFactory
	{
		IFrameworkLogger logger_;

		public InstanceFactory()
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");
			logger_.LogExit("Constructor Exit");
		}

		#region IInstanceFactory Members

		public ISessionHandler GetSession(GenericMessage msg, string sessionId, ISessionListener alertSender, IInstanceFactory instanceFactory)
		{
			logger_.LogEnter("GetSession Enter");
			logger_.LogExit("GetSession Exit");
			// The factory is passed on so that the new session builds its own tasks through it.
			return SessionHandler.CreateInstance(msg, sessionId, alertSender, instanceFactory);
		}

		public ITaskManager GetTask(GenericMessage msg, IProgressCalculator progressCalculator, IAlertNotifier alertNotifier)
		{
			logger_.LogEnter("GetTask Enter");
			logger_.LogExit("GetTask Exit");
			return TaskManager.CreateInstance(msg, progressCalculator, alertNotifier);
		}

		#endregion
	}
}
