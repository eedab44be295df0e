using System;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
    /// <summary>
    /// Tells SERVICE_MCM that a memory card came in: a local drive or a network card at PORT_NAME.
    /// SHUTDOWN_ID is the count the sender raised.
    /// </summary>
    public class MCMCardStatusChangeMsg
    {
        public class Key
        {
            public const string Id = "MSG_MCM_CARD_STATUS_CHANGE";
            public const string UniqueId = "UNIQUE_ID";
            public const string IsLocal = "IS_LOCAL";
            public const string PortName = "PORT_NAME";
            public const string ShutdownId = "SHUTDOWN_ID";
        }

        /**
         * ctor
         * @param NONE
         * @returns nothing
         */
        public MCMCardStatusChangeMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        /**
         * @brief Covnert into a GenericMessage.
         * @param nothing
         * @returns a generic message
         */
        public static implicit operator GenericMessage(MCMCardStatusChangeMsg msg)
        {
            return (msg.msg_);
        }

        public bool IsLocal
        {
            set { msg_.Set(Key.IsLocal, value); }
        }

        public string PortName
        {
            set { msg_.Set(Key.PortName, value); }
        }

        public string UniqueId
        {
            set { msg_.Set(Key.UniqueId, value); }
        }

        public string ShutdownId
        {
            set { msg_.Set(Key.ShutdownId, value); }
        }

        // state
        GenericMessage msg_;
    }
}
