using System;
using Almeto.Framework.Public;
using Almeto.Drones.Common;

namespace Almeto.Drones.Status
{
	/// <summary>
	/// Service entry point; every incoming message goes to the session manager through the default
	/// handler.
	/// </summary>
	[AlmetoDrone("SERVICE_STATUS")]
	public class StatusDrone : IInitializable, IDisposable
	{
		/// <summary> Name of the trace switch used for logging Framework trace messages. <see cref="FrameworkLogger"/></summary>
		public const string TRACE_SWITCH_NAME = "Almeto.Drones.Status";


		/// <summary> Service ID of the status drone. </summary>
		public const string SERVICE_ID = "SERVICE_STATUS";
	
		ISessionManager component_;
		IInstanceFactory instanceFactory_;
		IFrameworkLogger logger_;

		#region MessageHandlers
		/// <summary> Default message handler </summary>
		/// <remarks> All messages that don't have an explicit message handler are routed to this message handler. </remarks>
		public void OnMsgDefaultHandler(GenericMessage msg) 
		{
			logger_.LogEnter("OnMsgDefaultHandler Enter");
			// Exceptions are logged and dropped so one bad message does not stop the service.
			try
			{
				component_.ProcessMessage(msg);
			}
			catch(Exception ex)
			{				
                logger_.Log("OnMsgDefaultHandler: Exception: " + ex.Message, LogLevel.CRITICAL);			
			}
			logger_.LogExit("OnMsgDefaultHandler Exit");
		}
		#endregion
		#region InjectSender events

		/// <summary>
		/// Replaces the shared base logger only for loggers created afterwards.
		/// </summary>
		public void Inject(IFrameworkLogger logger)
		{
			if(null != logger)
			{
				StatusLogger.InjectLogger(logger);
			}
		}

		/// <summary>
		/// Inject event sender delegate for sending 'SERVICE_STATUS_ALERTS' "type" of events.
		///  
		/// <para>Sequence and multiplicity of "type" of event generated for a request will be 
		/// as follows:</para>
		///  - one or more events looping until progress percentage is 100%, after which loop breaks
		/// </summary>
		public void InjectSERVICE_STATUS_ALERTS(GenericMessage.Handler handler)
		{
			component_.AlertSender = handler;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Public Constructor for drone.
		/// </summary>
		public StatusDrone()
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");
			instanceFactory_ = new InstanceFactory();
			component_ = new StatusComponent(instanceFactory_);
			logger_.LogExit("Constructor Exit");
		}

		/// <summary>
		/// Leaves the instance factory unset; the supplied manager is used as given.
		/// </summary>
		public StatusDrone(ISessionManager comp)
		{
			logger_ = StatusLogger.CreateLogger(this);
			logger_.LogEnter("Constructor Enter");
			component_ = comp;
			logger_.LogExit("Constructor Exit");
		}
		#endregion

		#region IInitializable Members
		/// <summary>
		///  If drone is derived from <see cref="IInitializable"/>, this method gets called after all the 
		///  incoming and outgoing messages are injected through their respective 
		///  inject methods.
		/// </summary>
		public bool Initialize()
		{
			logger_.LogEnter("Initialize Enter");
			logger_.LogExit("Initialize Exit");
			return true;
		}
		#endregion
		#region IDisposable Members

		/// <summary>
		/// Disposes all sessions, waiting up to 30 seconds for any message still being processed.
		/// </summary>
		public void Dispose()
		{
			logger_.LogEnter("Dispose Enter");
			component_.Dispose();
			logger_.LogExit("Dispose Exit");
		}
		#endregion
	}
}
