/*
 * Handles the GUI_SHOW_UI IPC request. It raises the shutdown count, parses the incoming XML into
 * a GuiShowUiIpcMsg whose content is not used further, and sends a new GuiShowUiMsg to the GUI
 * handler. The GUI message carries this listener's ToString() value as its ShutdownId, the same id
 * given to the increment. The logger and handlers begin as DevNull placeholders and are swapped in
 * by the Inject methods. Any exception in the sequence is logged and answered with a decrement
 * under that id.
 */
using System;
using Almeto.WinIpcListeners.Messages;
using Almeto.WinIpcListeners.IpcMessages;
using Almeto.Framework.Public;
using System.Xml;
using System.IO;

namespace Almeto.WinIpcListeners
{
    [AlmetoIPCListener("GUI_SHOW_UI")]
    public class GuiShowUiListener : IIpcListener
    {
        // state
        private IFrameworkLogger logger_ = DevNull.Instance;
        /// <summary>
        /// Receives the GuiShowUiMsg built in Receive; serviceShutdown_ gets only the count
        /// messages.
        /// </summary>
        private GenericMessage.Handler serviceGui_ = DevNull.MessageHandler;
        private GenericMessage.Handler serviceShutdown_;

        /// <summary>
        /// Resets all three fields to DevNull placeholders so Receive works before any injection.
        /// </summary>
        public GuiShowUiListener()
        {
            logger_ = DevNull.Instance;
            serviceGui_ = DevNull.MessageHandler;
            serviceShutdown_ = DevNull.MessageHandler;
        }

        /**
         * @brief Inject dependencies.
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
         * @brief Inject GUI Service dependency.
         * @param handler the message handler.
         * @returns nothing.
         */
        public void InjectSERVICE_GUI(GenericMessage.Handler handler)
        {
            // Null is ignored, keeping the placeholder handler.
            if (handler != null)
            {
                serviceGui_ = handler;                
            }
        }

        /**
         * @brief Inject Shutdown Service dependency.
         * @param service The message handler.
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
         * @brief Receive IPC messages.
         * @param data The data.
         * @returns nothing.
         */
        public void Receive(string data)
        {
            logger_.LogEnter("Receive");
            try
            {
                //Increment Shutdown count
                ShutdownIncrementCountMsg inmsg = new ShutdownIncrementCountMsg(ToString());
                inmsg.UniqueId = "GuiShowUiListener";
                logger_.Log("Incrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                // Raised before parsing; on success this method does not lower it again, and the
                // id travels on as the GUI message's ShutdownId.
                serviceShutdown_(inmsg);

                logger_.Log("Received data: {0}", LogLevel.Info, data);
                TextReader reader = new StringReader(data);
                XmlTextReader textReader = new XmlTextReader(reader);
                // Clearing the resolver keeps the reader from fetching external DTDs or entities
                // named in the incoming text.
                textReader.XmlResolver = null;
                // Its result is unused, but the parse that follows makes malformed input throw
                // before any GUI message is sent.
                XmlReader xmlReader = textReader;
                //We dont need the incoming message.
                GuiShowUiIpcMsg ipcmsg = new GuiShowUiIpcMsg(xmlReader);
                //process
                GuiShowUiMsg msg = new GuiShowUiMsg();
                msg.UniqueId = "GuiShowUiListener";
                // The GuiShowUiMsg constructor that takes a GenericMessage rejects a message
                // without SHUTDOWN_ID, so this value keeps the message valid for that check.
                msg.ShutdownId = ToString();
                logger_.Log("Requesting The GUI to show UI by sending GuiShowUiMsg", LogLevel.Info);
                serviceGui_(msg);
                
            }
            catch (Exception err)
            {
                // The decrement uses the same ToString() id as the increment, so it takes back the
                // count raised at the start of Receive.
                logger_.Log("Exception caught in LocalMemoryCardListener", err);
                //Decrement Shutdown count
                ShutdownDecrementCountMsg decmsg = new ShutdownDecrementCountMsg(ToString());
                decmsg.UniqueId = "GuiShowUiListener";
                logger_.Log("Decrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                serviceShutdown_(decmsg);
            }

            logger_.LogExit("Receive");
        }
    }
}
