// Stands in for the memory-card services SERVICE_MCM (a card came in) and SERVICE_MCM_USER (copy
// or move from a card, and the screens' memory-card adapter): no card reader can be had here, so
// it logs what it was asked and gives back the shutdown count.
using System;
using System.Collections;
using Almeto.Framework.Public;
using Almeto.WinIpcListeners.Messages;

namespace Almeto.Stubs
{
    [AlmetoDrone("SERVICE_MCM"), AlmetoServices("SERVICE_MCM_USER")]
    public class MemoryCardStub
    {
        private IFrameworkLogger logger_ = DevNull.Instance;
        private GenericMessage.Handler shutdown_ = DevNull.MessageHandler;

        public void Inject(IFrameworkLogger logger) { logger_ = logger; }
        public void InjectSERVICE_SHUTDOWN(GenericMessage.Handler service) { shutdown_ = service; }

        public void OnMsgMCM_CARD_STATUS_CHANGE(GenericMessage msg)
        {
            logger_.Log("Card status change: {0} card at {1}", LogLevel.INFO,
                msg.Get("IS_LOCAL", false) ? "local" : "network", msg.Get("PORT_NAME"));
            string shutdownId = msg.Get("SHUTDOWN_ID", string.Empty);
            if (shutdownId.Length > 0)
            {
                shutdown_(new ShutdownDecrementCountMsg(msg.Get("UNIQUE_ID", string.Empty), shutdownId));
            }
        }

        public void OnMsgMCM_POST_TASK_SILENT(GenericMessage msg)
        {
            ArrayList sources = (ArrayList)msg.Get("SOURCE_LIST", (object)new ArrayList());
            logger_.Log("Card task {0} ({1}): {2}", LogLevel.INFO, msg.Get("OPERATION"),
                msg.Get("IS_DIRECTORY", false) ? "directories" : "files", string.Join(", ", (string[])sources.ToArray(typeof(string))));
        }

        /// <summary> A function of the screens' memory-card adapter (e.g. TransferBtnClick). </summary>
        public void OnMsgMCM_FUNCTION_INVOKE(GenericMessage msg)
        {
            logger_.Log("Memory-card adapter {0}: {1} for {2}", LogLevel.INFO, msg.Get("ADAPTER_NAME"), msg.Get("FUNCTION_NAME"), msg.Get("DEVICE_NAME"));
        }
    }
}
