/*
 * Hands every status class its own clone of one shared static logger.
 */
namespace Almeto.Drones.Status
{
	using Almeto.Framework.Public;

	internal class StatusLogger
	{
		private static IFrameworkLogger logger_;
		#region Public Methods
		public static IFrameworkLogger CreateLogger(object logee)
		{
			// The shared logger is created once, named after the first logee. Calls to
			// InjectLogger replace it for later clones and ignore null.
			if(null == logger_)
			{
				logger_ = FrameworkLogger.Create(StatusDrone.TRACE_SWITCH_NAME, logee.ToString());
			}
			return logger_.Clone(logee);
		}
		
		public static void InjectLogger(IFrameworkLogger logger)
		{
			if(null != logger)
			{
				logger_ = logger;
			}
		}
		#endregion
	}
}
