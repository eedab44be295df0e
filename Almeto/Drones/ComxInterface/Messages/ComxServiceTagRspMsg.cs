/*
 * Wraps a GenericMessage as the service-tag reply. The component sets the unique ID, then either
 * the tag plus success or only failure. Getters fall back to empty strings for fields never set.
 * Wrapping checks for the reply ID, and the implicit conversion returns the wrapped message
 * itself.
 */
namespace Almeto.Drones.ComxInterface.Messages
{
    using System;
    using Almeto.Framework.Public;

    public class ComxServiceTagRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_COMX_SERVICE_TAG_RSP";
            public const string UniqueId = "UNIQUE_ID";
            public const string ServiceTag = "SERVICE_TAG";
            public const string ReturnCode = "RETURN_CODE";
        }
        
        GenericMessage msg_;

        /// <summary>
        /// Starts a reply with only its ID set.
        /// </summary>
        public ComxServiceTagRspMsg()
        {
            msg_ = new GenericMessage(ComxServiceTagRspMsg.Key.Id);
        }

        /// <summary>
        /// A message of any other ID throws here instead of being wrapped.
        /// </summary>
        public ComxServiceTagRspMsg(GenericMessage msg)
        {
            this.Validate(msg);
            this.msg_ = msg;
        }

        public static implicit operator GenericMessage(ComxServiceTagRspMsg msg)
        {
            return msg.msg_;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            get { return (string) msg_.Get(ComxServiceTagRspMsg.Key.UniqueId, ""); }
            set { msg_.Set(ComxServiceTagRspMsg.Key.UniqueId, value); }
        }

        public string ServiceTag
        {
            // Stays empty on a failed reply, because the component sets it only on success.
            get { return (string) msg_.Get(ComxServiceTagRspMsg.Key.ServiceTag, ""); }
            set { msg_.Set(ComxServiceTagRspMsg.Key.ServiceTag, value); }
        }

        public string ReturnCode
        {
            // Holds the ReturnCode enum name, "ALMETO_SUCCESS" or "ALMETO_FAIL". It is empty when
            // never set.
            get { return (string) msg_.Get(ComxServiceTagRspMsg.Key.ReturnCode, ""); }
            set { msg_.Set(ComxServiceTagRspMsg.Key.ReturnCode, value); }
        }

        void Validate(GenericMessage msg)
        {
            // The error text includes the ID that was found, to show which message was wrongly
            // wrapped.
            this.MustEqual(msg.Id, ComxServiceTagRspMsg.Key.Id, 
                "Incorrect message ID (expected MSG_COMX_SERVICE_TAG_RSP but found " +
                msg.Id + ")");
        }

        void MustEqual(string a, string b, string errorMessage)
        {
            // A single null or any ordinal difference throws; matching IDs pass silently.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new Exception(errorMessage);
            }
        }
    }
}
