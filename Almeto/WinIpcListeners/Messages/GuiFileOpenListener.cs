/*
 * Handles the OPEN_FILE IPC request. Receive raises the shutdown count, parses the incoming XML
 * into a GuiFileOpenIpcMsg, wraps it as a PostScanOperationSilentMsg and hands that to the
 * silent-scan handler. Every id this listener sends, on the increment, the forwarded message and
 * the decrement, is its own ToString() value. The logger and both handlers start as DevNull
 * placeholders and are replaced through the Inject methods. A failure at any step is logged and
 * followed by a decrement under that same id.
 */
using System;
using Almeto.Framework.Public;
using Almeto.WinIpcListeners.Messages;
using Almeto.WinIpcListeners.IpcMessages;
using System.Xml;
using System.IO;

namespace Almeto.WinIpcListeners.Messages
{
    [AlmetoIPCListener("OPEN_FILE")]
    public class GuiFileOpenListener : IIpcListener
    {
        // state
        private IFrameworkLogger logger_ = DevNull.Instance;
        private GenericMessage.Handler serviceShutdown_;
        /// <summary>
        /// Receives the PostScanOperationSilentMsg built in Receive; serviceShutdown_ gets only the
        /// count messages.
        /// </summary>
        private GenericMessage.Handler serviceSilentScan_;

        /// <summary>
        /// Sets all fields to DevNull placeholders so Receive can run before injection.
        /// </summary>
        public GuiFileOpenListener()
        {
            logger_ = DevNull.Instance;
            serviceShutdown_ = DevNull.MessageHandler;
            serviceSilentScan_ = DevNull.MessageHandler;
        }

        /**
         * @brief Inject the Logger dependency.
         * @param logger The framework logger.
         * @returns nothing.
         */
        public void Inject(IFrameworkLogger logger)
        {
            // Null is ignored, keeping the current logger.
            if (logger != null)
            {
                logger_ = logger;
            }
        }

        /**
         * @brief Inject shutdown Dependency.
         * @param service a message handler.
         * @returns nothing.
         */
        public void InjectSERVICE_SHUTDOWN(GenericMessage.Handler service)
        {
            if (service != null)
            {
                serviceShutdown_ = service;
            }
        }

        /**
         * @brief Inject scan silent service dependency.
         * @param service The message handler.
         * @returns nothing.
         */
        public void InjectSERVICE_SCAN_SILENT(GenericMessage.Handler service)
        {
            // Null is ignored, keeping the placeholder handler.
            if (service != null)
            {
                serviceSilentScan_ = service;
            }
        }

        /**
         * @brief Receive data.
         * @param data
         * @returns nothing.
         */
        public void Receive(string data)
        {
            logger_.LogEnter("Receive");
            try
            {
                //Increment Shutdown count
                ShutdownIncrementCountMsg inmsg = new ShutdownIncrementCountMsg(ToString());
                // Both the unique ID and the shutdown ID are ToString(), the full type name
                // "Almeto.WinIpcListeners.Messages.GuiFileOpenListener".
                inmsg.UniqueId = ToString();
                logger_.Log("Incrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                // The count is raised first, so every later failure has a count for the catch to
                // take back.
                serviceShutdown_(inmsg);

                logger_.Log("Received data: {0}", LogLevel.Info, data);
                TextReader reader = new StringReader(data);
                XmlTextReader textReader = new XmlTextReader(reader);
                // Clearing the resolver keeps the reader from fetching external DTDs or entities
                // named in the incoming text.
                textReader.XmlResolver = null;
                XmlReader xmlReader = textReader;
                GuiFileOpenIpcMsg ipcmsg = new GuiFileOpenIpcMsg(xmlReader);
                // The PostScanOperationSilentMsg constructor that takes a GenericMessage throws
                // unless the message id is MSG_POST_SCAN_OPERATION_SILENT, so input carrying any
                // other id ends in the catch.
                PostScanOperationSilentMsg msg = new PostScanOperationSilentMsg(ipcmsg);
                msg.UniqueId = ToString();
                // ShutdownId ties the forwarded request to the count raised above; on success this
                // method does not decrement.
                msg.ShutdownId = ToString();
                logger_.Log("Requesting The GUI to open files by sending GuiFileOpenListener", LogLevel.Info);
                serviceSilentScan_(msg);                
            }
            catch (Exception err)
            {
                // The decrement uses the same ToString() id and unique id as the increment, so the
                // two pair up.
                logger_.Log("Exception caught in GuiFileOpenListener", err);
                //Decrement Shutdown count
                ShutdownDecrementCountMsg decmsg = new ShutdownDecrementCountMsg(ToString());
                decmsg.UniqueId = ToString();
                logger_.Log("Decrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                serviceShutdown_(decmsg);
            }
            logger_.LogExit("Receive");
        }
    }
}
