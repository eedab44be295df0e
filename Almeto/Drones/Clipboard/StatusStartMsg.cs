/*
 * Builds or wraps a MSG_STATUS_START GenericMessage. The message carries a request's unique id and
 * session id, the originating service and message id, a sub-level count, a timeout and a status
 * type. The building constructors all call CreateMsg first, which starts a new message with 0
 * sub-levels and a 60000 timeout. They then override whichever optional values they take and
 * validate last, so a missing session id, from-service or from-message id throws only after the
 * message is built. Wrapping a received message validates it first and then keeps it.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    public class StatusStartMsg
    {
        public class Key 
        {
            public const string SendToService = "SERVICE_STATUS";

            public const string Id = "MSG_STATUS_START";
            public const string UniqueId = "UNIQUE_ID";
            public const string SessionId = "SESSION_ID";
            public const string FromService = "FROM_SERVICE";
            public const string FromMessageID = "FROM_MSG_ID";
            public const string NumberOfSubLevels = "NUM_OF_SUB_LEVELS";
            public const string Timeout = "TIME_OUT";
            public const string StatusType = "STATUS_TYPE";
        }

        /// <summary>
        /// Values for StatusType. When the key is missing, the getter reads Progress.
        /// </summary>
        public class StatusTypeDef
        {
            public const string Progress = "PROGRESS";
            public const string Raindrop = "RAINDROP";
        }
        private GenericMessage msg_;

        /// <summary>
        /// The unique id is stored as given and is not validated, so it may be null or empty.
        /// </summary>
        public StatusStartMsg(string unique_id, string session_id, string from_service, string from_message_id)
        {
            CreateMsg(unique_id, session_id, from_service, from_message_id);
            Validate(msg_);
        }
        public StatusStartMsg(string unique_id, string session_id, string from_service, string from_message_id, long num_sub_levels)
        {
            CreateMsg(unique_id, session_id, from_service, from_message_id);
            // Overrides the 0 that CreateMsg stored.
            NumberOfSubLevels = num_sub_levels;
            Validate(msg_);
        }

        public StatusStartMsg(string unique_id, string session_id, string from_service, string from_message_id, long num_sub_levels, long timeout)
        {
            CreateMsg(unique_id, session_id, from_service, from_message_id);
            NumberOfSubLevels = num_sub_levels;
            // Overrides the 60000 that CreateMsg stored.
            Timeout = timeout;
            Validate(msg_);
        }

        public StatusStartMsg(string unique_id, string session_id, string from_service, string from_message_id, long num_sub_levels, long timeout, string status_type)
        {
            CreateMsg(unique_id, session_id, from_service, from_message_id);
            NumberOfSubLevels = num_sub_levels;
            Timeout = timeout;
            StatusType = status_type;
            Validate(msg_);
        }
        public StatusStartMsg(GenericMessage msg)
        {
            // A received message is checked before it is kept, while the building constructors
            // check after they build.
            Validate(msg);
            msg_ = msg;
        }
        public static implicit operator GenericMessage(StatusStartMsg msg)
        {
            return msg.msg_;
        }
        // ----- Special Properites -----
        public string Id
        {
            get
            {
                // For a message built here this is always Key.Id, because CreateMsg sets it.
                return msg_.Id;
            }
        }
        public string UniqueId
        {
            get
            {
                // A missing key reads as "". A stored value that is not a string makes the direct
                // cast throw.
                return (string) msg_.Get(Key.UniqueId, string.Empty);
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }
        public string SessionId
        {
            get
            {
                return (string) msg_.Get(Key.SessionId, string.Empty);
            }
            set
            {
                msg_.Set(Key.SessionId, value);
            }
        }

        public string FromService
        {
            get
            {
                return (string) msg_.Get(Key.FromService, string.Empty);
            }
            set
            {
                msg_.Set(Key.FromService, value);
            }
        }
        public string FromMessageID
        {
            get
            {
                return (string) msg_.Get(Key.FromMessageID, string.Empty);
            }
            set
            {
                msg_.Set(Key.FromMessageID, value);
            }
        }

        public long Timeout
        {
            get
            {
                // The default 60000 is a long, so the cast to long holds if the key is
                // missing, as it can be in received messages.
                return (long) msg_.Get(Key.Timeout, 60000L);
            }
            set
            {
                // The property type is long, so even an int literal such as CreateMsg's 60000 is
                // stored as a boxed long, which the getter's cast needs.
                msg_.Set(Key.Timeout, value);
            }
        }
        // How many nested complex tasks
        // like filecopy exists
        public long NumberOfSubLevels
        {
            get
            {
                // As with Timeout, the default 0 is a long so it can be cast
                // straight to long.
                return (long) msg_.Get(Key.NumberOfSubLevels, 0L);
            }
            set
            {
                msg_.Set(Key.NumberOfSubLevels, value);
            }
        }
        public string StatusType
        {
            get
            {
                // A missing key reads as "PROGRESS".
                return (string) msg_.Get(Key.StatusType, StatusTypeDef.Progress);
            }
            set
            {
                msg_.Set(Key.StatusType, value);
            }
        }
 
        /// <summary>
        /// Checks run in order: id, session id, from-message id, from-service. The first failure
        /// throws. Unique id, timeout and sub-levels are not checked.
        /// </summary>
        private void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
            // A stored value that is not a string makes this cast throw InvalidCastException
            // before MustBeSpecified runs.
            MustBeSpecified((string)msg.Get(Key.SessionId), "Session ID must be specified");
            MustBeSpecified((string)msg.Get(Key.FromMessageID), "From message ID must be specified");
            MustBeSpecified((string)msg.Get(Key.FromService), "From service ID must be specified");
        }

        private void MustBeSpecified(string input, String errorMessage)
        {
            // Both null and "" fail.
            if (input == null || input.Length == 0)
            {
                throw new Exception(errorMessage);
            }
        }

        private void MustEqual(string a, string b, string errorMessage) 
        {
            // The comparison is ordinal and case-sensitive, unlike the upper-cased id check in
            // ImageMgrCopyReqMsg. If exactly one side is null, that counts as a mismatch.
            if ((a == null) ^ (b == null) || !a.Equals(b)) 
            {
                throw new Exception(errorMessage);
            }
        }

        private void CreateMsg(string unique_id, string session_id, string from_service, string from_message_id)
        {
            // Always starts a new message, replacing any earlier msg_. The fields are then set
            // through the properties so the key names come from Key.
            msg_ = new GenericMessage(StatusStartMsg.Key.Id);
            UniqueId = unique_id;
            SessionId = session_id;
            FromMessageID = from_message_id;
            FromService = from_service;
            // These defaults are written explicitly, so a built message always carries both keys.
            // The constructors that take these values overwrite them afterwards.
            NumberOfSubLevels = 0;
            Timeout = 60000;
        }
    }
}
