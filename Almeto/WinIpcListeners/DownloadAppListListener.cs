/*
 * Handles the SEND_APPLIST IPC request. Receive first sends a shutdown-count increment, then
 * parses the incoming XML text into a DownloadAppListIpcMsg, and DoSendAppList passes its device
 * name to the download-app-list handler in a DownloadAppListMsg. The logger and both handlers
 * start as DevNull placeholders and are replaced through the Inject methods. If any step throws,
 * the failure is logged and a matching decrement is sent under the same id, taking back the count
 * raised at the start.
 */
using System;
using Almeto.WinIpcListeners.Messages;
using Almeto.WinIpcListeners.IpcMessages;
using Almeto.Framework.Public;
using System.Xml;
using System.IO;

namespace Almeto.WinIpcListeners
{
    [AlmetoIPCListener("SEND_APPLIST")]
    public class DownloadAppListListener : IIpcListener
    {
        // state
        private IFrameworkLogger logger_;
        /// <summary>
        /// Target for the DownloadAppListMsg built in DoSendAppList; serviceShutdown_ below
        /// receives only the increment and decrement messages.
        /// </summary>
        private GenericMessage.Handler serviceDownloadAppList_;
        private GenericMessage.Handler serviceShutdown_;

        /// <summary>
        /// Sets every field to a DevNull placeholder so Receive can run even if an Inject method is
        /// never called.
        /// </summary>
        public DownloadAppListListener()
        {
            logger_ = DevNull.Instance;
            serviceDownloadAppList_ = DevNull.MessageHandler;
            serviceShutdown_ = DevNull.MessageHandler;
        }

        /**
         * @brief Inject Dependencies.
         * @param logger The FrameworkLogger
         * @returns nothing.
         */
        public void Inject(IFrameworkLogger logger)
        {
            // A null argument is ignored, so the current logger stays in place and the field is
            // never left null for Receive to use.
            if (logger != null)
            {
                logger_ = logger;
            }
        }

        /**
         * @brief Inject Download App service dependency.
         * @param service The message handler.
         * @returns nothing.
         */
        public void InjectSERVICE_DOWNLOAD_APP_LIST(GenericMessage.Handler service)
        {
            // Null is ignored here too, so the placeholder handler stays in place.
            if (service != null)
            {
                serviceDownloadAppList_ = service;                
            }
        }
        
        /**
         * @brief Inject Shutdown service dependency.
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
            // One try covers the increment, the parse and the forward, so a failure in any of them
            // reaches the catch and sends the decrement.
            try
            {
                //Increment Shutdown count
                ShutdownIncrementCountMsg inmsg = new ShutdownIncrementCountMsg(ToString());
                inmsg.UniqueId = "DownloadAppListListener";
                logger_.Log("Incrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                // The count is raised before parsing. On success nothing in this method lowers it;
                // the same ToString() value goes on as the ShutdownId of the forwarded message.
                serviceShutdown_(inmsg);


                logger_.Log("Received data: {0}", LogLevel.Info, data);
                TextReader reader = new StringReader(data);
                XmlTextReader textReader = new XmlTextReader(reader);
                // Clearing the resolver stops the reader from fetching external DTDs or entities
                // that the incoming text refers to.
                textReader.XmlResolver = null;
                XmlReader xmlReader = textReader;
                // Any exception from reading or checking the XML here goes to the catch and undoes
                // the increment.
                DownloadAppListIpcMsg ipcmsg = new DownloadAppListIpcMsg(xmlReader);
                DoSendAppList(ipcmsg, ToString());

                
            }
            catch (Exception err)
            {
                // Only the failure path decrements, using the same ToString() id as the increment
                // so the two pair up.
                logger_.Log("Exception caught in DownloadAppListListener", err);
                //Decrement Shutdown count
                ShutdownDecrementCountMsg decmsg = new ShutdownDecrementCountMsg(ToString());
                decmsg.UniqueId = "DownloadAppListListener";
                logger_.Log("Decrementing Shutdown Count with ID : {0}", LogLevel.Info, ToString());
                serviceShutdown_(decmsg);
            }

            logger_.LogExit("Receive");
        }
        /**
         * @brief Send DownloadAppList.
         * @param ipcmsg The IPC message.
         * @param shutdownId The shutdown id.
         * @returns nothing.
         */
        private void DoSendAppList(DownloadAppListIpcMsg ipcmsg,string shutdownId)
        {
            logger_.LogEnter("DoSendAppList");

            DownloadAppListMsg msg = new DownloadAppListMsg();

            msg.DeviceName = ipcmsg.DeviceName;
            msg.UniqueId = "IPC Listener";
            // SendShutdown and ShutdownId carry the id that Receive used for the increment, so the
            // forwarded request stays tied to that count.
            msg.SendShutdown = true;
            msg.ShutdownId = shutdownId;

            logger_.Log("Requesting DownloadAppList Drone to Download the app list", LogLevel.Info);
            serviceDownloadAppList_(msg);

            logger_.LogExit("DoSendAppList");
        }
    }
}
