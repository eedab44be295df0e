/*
 * Wraps a GenericMessage whose id is MSG_CANCEL and exposes its two target fields as string
 * properties. A new instance builds an empty cancel message. The other constructor validates an
 * incoming message before adopting it. The implicit conversion hands the wrapped message back for
 * sending.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    public class CancelMsg
    {
        public class Key
        {
            public const string Id = "MSG_CANCEL";
            public const string MsgIdToCancel = "MSG_ID";
            public const string UniqueIdToCancel = "UNIQUE_ID";
        }

        GenericMessage msg_;
        public CancelMsg()
        {
            msg_ = new GenericMessage("MSG_CANCEL");
        }
        /// <summary>
        /// Throws a plain Exception if the id differs or MSG_ID is null or empty; UNIQUE_ID is not
        /// required.
        /// </summary>
        public CancelMsg(GenericMessage msg)
        {
            Validate(msg);
            msg_ = msg;
        }
        public static implicit operator GenericMessage(CancelMsg msg)
        {
            return msg.msg_;
        }
        public string Id
        {
            get { return msg_.Id; }
        }
        public string MsgIdToCancel
        {
            // The as-cast with ?? turns a null or non-string value into an empty string instead of
            // throwing.
            get { return (msg_.Get(CancelMsg.Key.MsgIdToCancel, string.Empty) as string) ?? string.Empty; }
            set { msg_.Set(CancelMsg.Key.MsgIdToCancel, value); }
        }
        public string UniqueIdToCancel
        {
            get { return (msg_.Get(CancelMsg.Key.UniqueIdToCancel, string.Empty) as string) ?? string.Empty; }
            set { msg_.Set(CancelMsg.Key.UniqueIdToCancel, value); }
        }
        void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, CancelMsg.Key.Id, "Incorrect message ID (expected " + CancelMsg.Key.Id +" but found " + msg.Id + ")");
            MustBeSpecified((string)msg.Get(CancelMsg.Key.MsgIdToCancel), "When cancelling, a message id must be given.");
        }
        void MustEqual(string a, string b, string errorMessage)
        {
            // b is always a non-null constant here, so a null id trips the XOR test and throws
            // before Equals is reached.
            if ((a == null ^ b == null) || !a.Equals(b))
            {
                throw new Exception(errorMessage);
            }
        }
        void MustBeSpecified(string input, string errorMessage)
        {
            if (input == null || input.Length == 0)
            {
                throw new Exception(errorMessage);
            }
        }
    }
}
