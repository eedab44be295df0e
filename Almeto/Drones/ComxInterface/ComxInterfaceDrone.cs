/*
 * Hosts the component as a framework drone under the name "SERVICE_COMX_INTERFACE". The framework
 * hands in a logger and a store through the Inject methods. Initialize then builds the component
 * from the store, or keeps the one passed to the constructor when no store arrived, so injection
 * has to come before Initialize. Three request handlers forward the message to the component, log
 * any exception and reply with an empty message instead. If neither a store nor a component was
 * supplied, component_ stays null and each request ends in that empty reply.
 */
namespace     Almeto.Drones.ComxInterface
{   
    using System;

    using Almeto.Framework.Public;
    using Almeto.Drones.ComxInterface.Messages;

    [AlmetoDrone("SERVICE_COMX_INTERFACE")]
    public class ComxInterfaceDrone : IDisposable, IInitializable
    {
        // Constructors
        public ComxInterfaceDrone()
        {
            logger_ = ComxInterfaceLogger.CreateLogger(this);
            logger_.LogEnter("Constructor");

            logger_.LogExit("Constructor");
        }

        /// <summary>
        /// Lets a caller supply the component directly. Initialize keeps it only while no store has
        /// been injected.
        /// </summary>
        public ComxInterfaceDrone(IComxComponent comp)
        {
            logger_ = ComxInterfaceLogger.CreateLogger(this);
            logger_.LogEnter("Constructor");

            component_ = comp;

            logger_.LogExit("Constructor");
        }

        // Methods

        public void Dispose()
        {

        }


        /// <summary>
        /// An injected store replaces even a component given to the constructor. This method
        /// returns true in every case.
        /// </summary>
        public bool Initialize()
        {
            // We do this because we might have gotten an instance of IComxComponent
            // pre-injected, in which case we don't need the IPersistentDataStore to
            // be passed in.
            if (Almeto.Framework.Public.DevNull.Instance != pds_)
            {
                // We have a valid IPersistentDataStore.
                // Construct the driver
                component_ = new ComxInterfaceComponent(pds_, new ComxInstanceFactory());
            }

            return true;
        }

        // Consumed Messages

        public GenericMessage OnMsgCOMX_INK_PERCENTAGE_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgDefaultHandler Enter");

            GenericMessage reply;
            try
            {
                // The component dispatches on the message's own ID, so the reply type follows the
                // message and not this handler.
                reply = component_.ProcessMessage(msg);
            }
            catch (Exception e)
            {
                logger_.Log("OnMsgDefaultHandler: Exception: " + e.Message,
                    LogLevel.kError);

                // After an exception the caller gets an empty-ID message and no ReturnCode at all.
                reply = new GenericMessage("");
            }

            logger_.LogExit("OnMsgDefaultHandler Exit");

            return reply;
        }

        public GenericMessage OnMsgCOMX_SERVICE_TAG_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgDefaultHandler Enter");

            GenericMessage reply;
            try
            {
                // The same forwarding as the ink handler, including the empty reply on any
                // exception.
                reply = component_.ProcessMessage(msg);
            }
            catch (Exception e)
            {
                logger_.Log("OnMsgDefaultHandler: Exception: " + e.Message,
                    LogLevel.kError);

                reply = new GenericMessage("");
            }

            logger_.LogExit("OnMsgDefaultHandler Exit");

            return reply;
        }

        public GenericMessage OnMsgCOMX_SERVICE_GET_DIMS_STATUS_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgCOMX_SERVICE_GET_DIMS_STATUS_REQ");

            GenericMessage reply;
            try
            {
                // Same handling as the other requests: any failure becomes an empty reply.
                reply = component_.ProcessMessage(msg);
            }
            catch (Exception e)
            {
                logger_.Log("OnMsgCOMX_SERVICE_GET_DIMS_STATUS_REQ: Exception: " + e.Message,
                    LogLevel.kError);

                reply = new GenericMessage("");
            }

            logger_.LogExit("OnMsgCOMX_SERVICE_GET_DIMS_STATUS_REQ");

            return reply;
        }

        /// <summary>
        /// Receives messages without a dedicated handler. It does nothing and sends no reply.
        /// </summary>
        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgDefaultHandler Enter");
            
            // no-op

            logger_.LogExit("OnMsgDefaultHandler Exit");
        }
        // Imports
        
        public void Inject(IFrameworkLogger logger)
         {

            // A null logger is ignored. Loggers made before this call, including this drone's own,
            // keep their old source; a component built later in Initialize clones the injected
            // one.
            if (null != logger)
            {
                ComxInterfaceLogger.InjectLogger(logger);
            }
        }

        public void Inject(IPersistentDataStore2 pds)
        {
            // A null store is ignored, so pds_ stays DevNull and Initialize will not build a
            // component.
            if (null != pds)
            {
                pds_ = pds;
            }

        }

        // Data members
        
        public  const string    TRACE_SWITCH_NAME = "Almeto.Drones.Status";

        // Member data
        IFrameworkLogger logger_;
        
        IComxComponent component_;

        /// <summary>
        /// DevNull.Instance serves as the marker for "no store injected", which Initialize compares
        /// against.
        /// </summary>
        IPersistentDataStore2 pds_ = DevNull.Instance;

    }

}
