/*
 * Typed wrappers over a GenericMessage for the IPC send request and its reply: each wrapper keeps
 * one message and reads or writes its fields by the key strings in its nested Key class, and a
 * missing field reads as an empty string or 0. A request is validated twice: when an existing
 * message is wrapped, and again when the wrapper is converted back to a GenericMessage. So a
 * request built with the parameterless constructor must have MESSAGE_ID and DATA set before it is
 * converted. The reply is never validated.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    /// <summary>
    /// Asks the IPC sender (SERVICE_IPC_SENDER) to send DATA to the listener named MESSAGE_ID.
    /// Host, port and protocol left empty or 0 take the store's values. MESSAGE_ID and DATA are
    /// required.
    /// </summary>
    public class IPCSendReqMsg
    {
        public class Key
        {
            /// <summary>
            /// Validate compares the wrapped message's id with this value, so only a
            /// MSG_IPC_SEND_REQ message can be wrapped or handed on.
            /// </summary>
            public const string Id = "MSG_IPC_SEND_REQ";
            public const string UniqueId = "UNIQUE_ID";
            public const string MessageID = "MESSAGE_ID";
            public const string Data = "DATA";
            public const string HostName = "HOST_NAME";
            public const string PortNumber = "PORT_NUMBER";
            public const string Protocol = "PROTOCOL";
            public const string RetryCount = "RETRY_COUNT";
            public const string RetryInterval = "RETRY_INTERVAL";
        }

        /// <summary>
        /// Every property reads and writes this message rather than a field of its own.
        /// </summary>
        private GenericMessage msg_;

        /// <summary>
        /// The new message has only its id, so converting it now would throw until MESSAGE_ID and
        /// DATA are set.
        /// </summary>
        public IPCSendReqMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        /// <summary>
        /// Throws on a wrong id or an empty MESSAGE_ID or DATA, so a wrapped message always carries
        /// both required fields.
        /// </summary>
        public IPCSendReqMsg(GenericMessage msg)
        {
            Validate(msg);
            msg_ = msg;
        }

        /// <summary>
        /// Validates again because the parameterless constructor skips the checks; for example, a
        /// new request with only Data set throws "MESSAGE_ID is a required field" here.
        /// </summary>
        public static implicit operator GenericMessage(IPCSendReqMsg msg)
        {
            Validate(msg.msg_);
            return msg.msg_;
        }

        public string UniqueId
        {
            get { return msg_.Get(Key.UniqueId, string.Empty); }
            set { msg_.Set(Key.UniqueId, value); }
        }

        /// <summary> The listener name, the last part of the remote object's URI. </summary>
        public string MessageID
        {
            get { return msg_.Get(Key.MessageID, string.Empty); }
            set { msg_.Set(Key.MessageID, value); }
        }

        /// <summary> The XML the listener receives. </summary>
        public string Data
        {
            get { return msg_.Get(Key.Data, string.Empty); }
            set { msg_.Set(Key.Data, value); }
        }

        public string HostName
        {
            get { return msg_.Get(Key.HostName, string.Empty); }
            set { msg_.Set(Key.HostName, value); }
        }

        public long PortNumber
        {
            // The default is boxed as a long and the stored value goes through Convert.ToInt64, so
            // any numeric value stored under PORT_NUMBER reads as a long, and a missing one reads
            // as 0.
            get { return Convert.ToInt64(msg_.Get(Key.PortNumber, (object)0L)); }
            set { msg_.Set(Key.PortNumber, value); }
        }

        public string Protocol
        {
            get { return msg_.Get(Key.Protocol, string.Empty); }
            set { msg_.Set(Key.Protocol, value); }
        }

        /// <summary> Further attempts after a failed one. </summary>
        public long RetryCount
        {
            get { return Convert.ToInt64(msg_.Get(Key.RetryCount, (object)0L)); }
            set { msg_.Set(Key.RetryCount, value); }
        }

        /// <summary> Milliseconds to wait after a failed attempt. </summary>
        public long RetryInterval
        {
            get { return Convert.ToInt64(msg_.Get(Key.RetryInterval, (object)0L)); }
            set { msg_.Set(Key.RetryInterval, value); }
        }

        /// <summary>
        /// The checks run in order (id, MESSAGE_ID, DATA), and only the first one that fails is
        /// reported.
        /// </summary>
        private static void Validate(GenericMessage msg)
        {
            if (msg.Id != Key.Id)
                throw new Exception("Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
            // The "as string" cast makes a value that is not a string count as missing, just like
            // null.
            MustBeSpecified(msg.Get(Key.MessageID) as string, Key.MessageID + " is a required field");
            MustBeSpecified(msg.Get(Key.Data) as string, Key.Data + " is a required field");
        }

        /// <summary>
        /// Both null and "" are rejected, but a string of spaces passes.
        /// </summary>
        private static void MustBeSpecified(string input, string errorMessage)
        {
            if (input == null || input.Length == 0)
                throw new Exception(errorMessage);
        }
    }

    /// <summary>
    /// The IPC sender's reply: RETURN_CODE is ALMETO_SUCCESS or ALMETO_FAIL.
    /// </summary>
    public class IPCSendRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_IPC_SEND_RSP";
            public const string UniqueId = "UNIQUE_ID";
            public const string ReturnCode = "RETURN_CODE";
        }

        private GenericMessage msg_;

        public IPCSendRspMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        /// <summary>
        /// Unlike the request, nothing is checked, so a reply with no RETURN_CODE is passed on as
        /// it is.
        /// </summary>
        public static implicit operator GenericMessage(IPCSendRspMsg msg)
        {
            return msg.msg_;
        }

        public string UniqueId
        {
            get { return msg_.Get(Key.UniqueId, string.Empty); }
            set { msg_.Set(Key.UniqueId, value); }
        }

        public string ReturnCode
        {
            get { return msg_.Get(Key.ReturnCode, string.Empty); }
            set { msg_.Set(Key.ReturnCode, value); }
        }
    }
}
