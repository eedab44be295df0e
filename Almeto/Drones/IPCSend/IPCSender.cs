/*
 * Acts as a drone that turns incoming generic messages into IPC send requests and answers each
 * with a response message. Every IPCSender shares the one IPCSendComponent. So a store injected
 * through one sender applies to all of them, and disposing any sender destroys the shared
 * component for the others.
 */
using System;
using Almeto.Framework.Public;
using Almeto.Drones.Common.Messages;

namespace Almeto.Drones.IPCSend
{    
    [AlmetoDroneAttribute("SERVICE_IPC_SENDER")]
    public class IPCSender : IDisposable
    {
        private IPCSendComponent component_;        
        private string tsName_ =  "IPC_SEND_DRONE";
        private FrameworkLogger logger_;

        /// <summary>
        /// Constructor
        /// </summary>
        public IPCSender()
        {
            logger_ = FrameworkLogger.Create(tsName_, ToString());

            logger_.LogEnter("IPC_SEND_DRONE Constructor");
            component_ = IPCSendComponent.Instance;

            logger_.LogExit("IPC_SEND_DRONE Constructor");
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            logger_.LogEnter("Dispose");
            
            // After this, Inject throws on the null component. OnMsgIPC_SEND_REQ instead replies
            // with failure, because its call sits inside the try.
            component_ = null;
            IPCSendComponent.Destroy();

            logger_.LogExit("Dispose");
        }


        /// <summary>
        /// Injects the persistent data store object.
        /// </summary>
        /// <param name="pds">The persistent data store object.</param>
        public void Inject(IPersistentDataStore2 pds)
        {
            logger_.LogEnter("Inject::IPersistentDataStore2");

            // A null store is ignored, leaving whatever store the component already holds.
            if (pds != null)
            {
                component_.PersistentDataStore = pds;
            }

            logger_.LogExit("Inject::IPersistentDataStore2");
        }

        /// <summary>
        /// On Message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public GenericMessage OnMsgIPC_SEND_REQ(GenericMessage message)
        {
            logger_.LogEnter("OnMsgIPC_SEND_REQ");

            IPCSendRspMsg rsmsg = new IPCSendRspMsg();
            // The reply defaults to failure and changes only on success. The text "ALMETO_FAIL"
            // is not the enum name ALMETO_FAILURE.
            rsmsg.ReturnCode = "ALMETO_FAIL";

            ReturnCode returnCode = ReturnCode.ALMETO_FAILURE;
            try
            {
                IPCSendReqMsg sendReqMsg = new IPCSendReqMsg(message);
                returnCode = component_.SendMessage(sendReqMsg);
                // UniqueId is copied only when parsing and sending finish without an exception. An
                // exception thrown while SendMessage builds the target address also lands in the
                // catch below.
                rsmsg.UniqueId = sendReqMsg.UniqueId;
                if ((int)returnCode == (int)ReturnCode.ALMETO_SUCCESS)
                {
                    rsmsg.ReturnCode = "ALMETO_SUCCESS";
                }
            }
            catch (Exception e)
            {
                logger_.Log(e.Message, FrameworkLogger.Level.LOG_ERROR);
                logger_.Log("OnMsgIPC_SEND_REQ", FrameworkLogger.Level.LOG_ERROR);

            }
            logger_.LogExit("OnMsgIPC_SEND_REQ");
            // The response is always returned. Failures show only in its ReturnCode text, never as
            // an exception to the caller.
            return rsmsg;
        }

    }
}
