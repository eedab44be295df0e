/*
 * Wraps a GenericMessage as the service-tag request, with the unique ID and the device name kept
 * under string keys and read back as empty when absent. Building from an existing message checks
 * its ID and throws on any other. The implicit conversion returns the wrapped message itself.
 */
namespace Almeto.Drones.ComxInterface.Messages
{
    using System;
    using Almeto.Framework.Public;

    public class ComxServiceTagReqMsg
    {
        public class Key
        {
            public const string Id = "MSG_COMX_SERVICE_TAG_REQ";
            public const string UniqueId = "UNIQUE_ID";
            public const string DeviceName = "DEVICE_NAME";
        }

        GenericMessage msg_;

        public ComxServiceTagReqMsg()
        {
            msg_ = new GenericMessage(ComxServiceTagReqMsg.Key.Id);
        }

        /// <summary>
        /// Throws before storing anything if the message is not a service-tag request.
        /// </summary>
        public ComxServiceTagReqMsg(GenericMessage msg)
        {
            this.Validate(msg);
            this.msg_ = msg;
        }

        /// <summary>
        /// The conversion gives back the same message object, with no copy made.
        /// </summary>
        public static implicit operator GenericMessage(ComxServiceTagReqMsg msg)
        {
            return msg.msg_;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            get { return (string) msg_.Get(ComxServiceTagReqMsg.Key.UniqueId, ""); }
            set { msg_.Set(ComxServiceTagReqMsg.Key.UniqueId, value); }
        }

        public string DeviceName
        {
            // The component passes this name to the factory unchanged.
            get { return (string) msg_.Get(ComxServiceTagReqMsg.Key.DeviceName, ""); }
            set { msg_.Set(ComxServiceTagReqMsg.Key.DeviceName, value); }
        }

        void Validate(GenericMessage msg)
        {
            this.MustEqual(msg.Id, ComxServiceTagReqMsg.Key.Id, 
                "Incorrect message ID (expected MSG_COMX_SERVICE_TAG_REQ but found " +
                msg.Id + ")");
        }

        void MustEqual(string a, string b, string errorMessage)
        {
            // Fails for a null ID against the constant, or for any text that differs by ordinal
            // comparison.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new Exception(errorMessage);
            }
        }
    }
}
