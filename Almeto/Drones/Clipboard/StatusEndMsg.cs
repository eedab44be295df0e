/*
 * Builds and reads the message that signals the end of a status report, holding the unique id,
 * session id and originating service under string keys. The three-argument constructor fills a
 * fresh message through the property setters and then validates it, so a missing session or
 * service id throws before the object is usable. Wrapping an existing message validates it first,
 * and the implicit conversion returns the wrapped message.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    public class StatusEndMsg
    {
        public class Key
        {
            // Destination
            public const string SendToService = "SERVICE_STATUS";
            // Identifier 
            public const string Id = "MSG_STATUS_END";
            // UNIQUE_ID 
            public const string UniqueId = "UNIQUE_ID";
            // SESSION_ID 
            public const string SessionId = "SESSION_ID";
            // FROM_SERVICE 
            public const string FromService = "FROM_SERVICE";
        }

        public StatusEndMsg(string unique_id, string session_id, string from_service)
        {
            // Create a new message
            msg_ = new GenericMessage(StatusEndMsg.Key.Id);

            UniqueId = unique_id;
            SessionId = session_id;
            FromService = from_service;
            // Validation runs after the setters because it reads the values back from the message;
            // the unique id is not checked, so an empty one is accepted.
            Validate(msg_);
        }

        public StatusEndMsg(GenericMessage msg)
        {
            // Verify that this is a correct message
            Validate(msg);

            msg_ = msg;
        }

        public static implicit operator GenericMessage (StatusEndMsg msg)
        {
            return msg.msg_;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            get { return (string)msg_.Get(Key.UniqueId, String.Empty); }
            set { msg_.Set(Key.UniqueId, value); }
        }
        public string SessionId
        {
            get { return (string)msg_.Get(Key.SessionId, String.Empty); }
            set { msg_.Set(Key.SessionId, value); }
        }
        public string FromService
        {
            get { return (string)msg_.Get(Key.FromService, String.Empty); }
            set { msg_.Set(Key.FromService, value); }
        }
        private void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
            // The direct cast throws if a non-string value is stored; a missing or empty value
            // reaches MustBeSpecified and throws there.
            MustBeSpecified((string)msg.Get(Key.SessionId), "Session ID must be specified");
            MustBeSpecified((string)msg.Get(Key.FromService), "From service ID must be specified");
        }

        private void MustBeSpecified(string input, string errorMessage)
        {
            if (input == null || input.Length == 0)
            {
                throw new Exception(errorMessage);
            }
        }

        private void MustEqual(string a, string b, string errorMessage)
        {
            // Unlike the image-manager wrappers, this comparison is case-sensitive, so
            // "msg_status_end" is rejected.
            if ((a == null) ^ (b == null) || (!a.Equals(b)))
            {
                throw new Exception(errorMessage);
            }
        }

        private GenericMessage msg_;
    }
}
