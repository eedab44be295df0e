/*
 * Handles the NETWORK_CARD_INSERTED IPC request. Receive raises the shutdown count, parses the
 * incoming XML into a McmNetworkCardInsertedIpcMsg, and sends the MCM handler an
 * MCMCardStatusChangeMsg marking a network card, not a local one, at the reported port. The
 * increment and the forwarded message share this listener's ToString() value as their shutdown id.
 * The logger and handlers begin as DevNull placeholders and are replaced through the Inject
 * methods, which ignore null. If any step throws, the exception is logged and a decrement under
 * the same id is sent.
 */
using System;
using Almeto.Framework.Public;
using Almeto.WinIpcListeners.Messages;
using Almeto.WinIpcListeners.IpcMessages;
using System.Xml;
using System.IO;

namespace Almeto.WinIpcListeners
{
    [AlmetoIPCListener("NETWORK_CARD_INSERTED")]
    public class NetworkMemoryCardInsertedListener : IIpcListener
    {
        // state
        private IFrameworkLogger logger_ = DevNull.Instance;
        /// <summary>
        /// Receives the MCMCardStatusChangeMsg built in Receive; serviceShutdown_ gets only the
        /// increment and decrement messages.
        /// </summary>
        private GenericMessage.Handler serviceMcm_ = DevNull.MessageHandler;
        private GenericMessage.Handler serviceShutdown_ = DevNull.MessageHandler;

        /// <summary>
        /// Resets every field to its DevNull placeholder so Receive works even without injection.
        /// </summary>
        public NetworkMemoryCardInsertedListener()
        {
            logger_ = DevNull.Instance;
            serviceMcm_ = DevNull.MessageHandler;
            serviceShutdown_ = DevNull.MessageHandler;
        }

        /**
         * @brief Inject the Logger dependency.
         * @param logger The framework logger.
         * @returns nothing.
         */
        public void Inject(IFrameworkLogger logger)
        {
            if (logger != null)
            {
                logger_ = logger;
            }
        }

        /**
         * @brief Inject MCM Service.
         * @param handler msg handler.
         * @returns nothing.
         */
        public void InjectSERVICE_MCM(GenericMessage.Handler handler)
        {
            // Null is ignored, so the placeholder handler stays in place.
            if (handler != null)
            {
                serviceMcm_ = handler;
            }
        }

        /**
         * @brief Inject shutdown service.
         * @param handler msg handler.
         * @returns nothing.
         */
        public void InjectSERVICE_SHUTDOWN(GenericMessage.Handler handler)
        {
            if (handler != null)
            {
                serviceShutdown_ = handler;                
            }
        }
        
        /**
         * @brief Receive IPC messages.
         * @param data The data.
         * @returns nothing.
         */
        public void Receive(string data)
        {
            logger_.LogEnter("Receive");
            // One try covers the increment, the parse and the dispatch, so a failure in any of
            // them sends the decrement.
            try
            {
                //Increment Shutdown count
                ShutdownIncrementCountMsg inmsg = new ShutdownIncrementCountMsg(ToString());
                inmsg.UniqueId = "NetworkMemoryCardInsertedListener";
                logger_.Log("Incrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                // Raised before parsing; on success this method does not lower it, and the id
                // travels on as the forwarded ShutdownId.
                serviceShutdown_(inmsg);

                
                logger_.Log("Received data: {0}", LogLevel.Info, data);
                TextReader reader = new StringReader(data);
                XmlTextReader textReader = new XmlTextReader(reader);
                // Clearing the resolver keeps the reader from fetching external DTDs or entities
                // named in the incoming text.
                textReader.XmlResolver = null;
                XmlReader xmlReader = textReader;
                // Any exception from constructing the parsed message goes to the catch and undoes
                // the increment.
                McmNetworkCardInsertedIpcMsg ipcmsg = new McmNetworkCardInsertedIpcMsg(xmlReader);
                //process
                MCMCardStatusChangeMsg msg = new MCMCardStatusChangeMsg();
                // IsLocal false marks the card as a network card; the port name comes from the
                // parsed IPC message.
                msg.IsLocal = false;
                msg.PortName = ipcmsg.PortName;
                msg.UniqueId = "NetworkMemoryCardInsertedListener";
                // Same ToString() id as the increment, tying the status change to the count raised
                // above.
                msg.ShutdownId = ToString();
                logger_.Log("DevmonRequest Network card is inserted at PortName : {0}", LogLevel.Info, ipcmsg.PortName);
                //dispatch
                logger_.Log("Sending MCMCardStatusChangeMsg indicating network card insertion", LogLevel.Info);
                serviceMcm_(msg);
            }
            catch (Exception err)
            {
                // Both the decrement and the increment carry the unique id
                // NetworkMemoryCardInsertedListener and the ToString() shutdown id.
                logger_.Log("Exception caught in NetworkMemoryCardInsertedListener", err);
                //Decrement Shutdown count
                ShutdownDecrementCountMsg decmsg = new ShutdownDecrementCountMsg(ToString());
                decmsg.UniqueId = "NetworkMemoryCardInsertedListener";
                logger_.Log("Decrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                serviceShutdown_(decmsg);
            }

            logger_.LogExit("Receive");
        }
    }
}
