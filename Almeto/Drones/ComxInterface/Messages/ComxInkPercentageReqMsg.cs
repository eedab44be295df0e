/*
 * Wraps a GenericMessage as the ink-level request, storing each field under a string key in that
 * message. Missing fields read back as empty strings. The parameterless constructor starts a new
 * message with the right ID. Wrapping an existing message checks its ID first and throws on a
 * mismatch. The implicit conversion hands back the wrapped message itself, so values set through
 * the wrapper appear in it.
 */
namespace Almeto.Drones.ComxInterface.Messages
{
    using System;
    using Almeto.Framework.Public;

    public class ComxInkPercentageReqMsg
    {
        public class Key
        {
            public const string Id = "MSG_COMX_INK_PERCENTAGE_REQ";
            public const string UniqueId = "UNIQUE_ID";
            public const string DeviceName = "DEVICE_NAME";
        }

        GenericMessage msg_;

        public ComxInkPercentageReqMsg()
        {
            msg_ = new GenericMessage(ComxInkPercentageReqMsg.Key.Id);
        }

        /// <summary>
        /// Validate runs before msg_ is assigned, so a message with the wrong ID never produces a
        /// wrapper.
        /// </summary>
        public ComxInkPercentageReqMsg(GenericMessage msg)
        {
            this.Validate(msg);
            this.msg_ = msg;
        }

        /// <summary>
        /// Returns the wrapped instance, not a new message.
        /// </summary>
        public static implicit operator GenericMessage(ComxInkPercentageReqMsg msg)
        {
            return msg.msg_;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            // The default of "" covers a request that never set the field.
            get { return (string) msg_.Get(ComxInkPercentageReqMsg.Key.UniqueId, ""); }
            set { msg_.Set(ComxInkPercentageReqMsg.Key.UniqueId, value); }
        }

        public string DeviceName
        {
            get { return (string) msg_.Get(ComxInkPercentageReqMsg.Key.DeviceName, ""); }
            set { msg_.Set(ComxInkPercentageReqMsg.Key.DeviceName, value); }
        }

        void Validate(GenericMessage msg)
        {
            this.MustEqual(msg.Id, ComxInkPercentageReqMsg.Key.Id, 
                "Incorrect message ID (expected MSG_COMX_INK_PERCENTAGE_REQ but found " +
                msg.Id + ")");
        }

        void MustEqual(string a, string b, string errorMessage)
        {
            // Throws when exactly one string is null or when the two differ under ordinal
            // comparison. For example, a null message ID or "MSG_COMX_SERVICE_TAG_REQ" both fail
            // here.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new Exception(errorMessage);
            }
        }
    }
}
