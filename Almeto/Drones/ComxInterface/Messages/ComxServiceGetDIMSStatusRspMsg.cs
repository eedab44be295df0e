namespace Almeto.Drones.ComxInterface.Messages
{
    using Almeto.Framework.Public;

    // Provides a type safe mechanism to create properly formatted
    // ComxServiceGetDIMSStatusRspMsg messages.
    //
    // A ComxServiceGetDIMSStatusRspMsg is a GenericMessage that stores individual
    // values for a number of keys. This class provides a convient type safe
    // way to read and write those values. Also provided are constants for the
    // keys so the names of the defined keys are documented.
    //
    // Since a ComxServiceGetDIMSStatusRspMsg is a GenericMessage, it can be
    // used with any method which accepts a GenericMessage.
    //
    public class ComxServiceGetDIMSStatusRspMsg
    {
        // Holds the actual GenericMessage.
        private GenericMessage msg_;

        // Constructs a new ComxServiceGetDIMSStatusRspMsg message.
        public ComxServiceGetDIMSStatusRspMsg()
        {
            // This literal must stay equal to Key.Id, or wrapping the new message again with the
            // other constructor would throw.
            msg_ = new GenericMessage("MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP");
        }

        // Constructs a new ComxServiceGetDIMSStatusRspMsg around an existing GenericMessage.
        public ComxServiceGetDIMSStatusRspMsg(GenericMessage msg)
        {
            // Validation runs before the assignment, so a rejected message leaves no half-built
            // wrapper. A null msg throws here when its Id is read.
            Validate(msg);
            msg_ = msg;
        }

        // Returns this ComxServiceGetDIMSStatusRspMsg as a GenericMessage.
        // Allows a ComxServiceGetDIMSStatusRspMsg to be used directly as a GenericMessage.
        public static implicit operator GenericMessage(ComxServiceGetDIMSStatusRspMsg msg)
        {
            // Returns the wrapped instance itself, so later setter calls on this wrapper also
            // change the GenericMessage handed out.
            return msg.msg_;
        }

        // Constants for Keys and Values for this message.
        public class Key
        {
            // Key and Value definetions for common message fields.
            public const string Id = "MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP";
            /// <summary>
            /// The same key text is used by the request message.
            /// </summary>
            public const string UniqueId = "UNIQUE_ID";

            // Key and Value definitions for fields that are specific to this message.
            public const string IsDIMSEnable = "IS_DIMS_ENABLE";
            public const string ReturnCode = "RETURN_CODE";
        }

        // Property for get Message Id.
        public string Id
        {
            get
            {
                return msg_.Id;
            }
        }

        // Property for get/set UniqueId.
        public string UniqueId
        {
            get
            {
                return msg_.Get(Key.UniqueId, "");
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }

        // Property for get/set IsDIMSEnable.
        public bool IsDIMSEnable
        {
            get
            {
                // A message with no IS_DIMS_ENABLE value reads as false, the same as "disabled".
                return msg_.Get(Key.IsDIMSEnable, false);
            }
            set
            {
                msg_.Set(Key.IsDIMSEnable, value);
            }
        }

        // Property for get/set ReturnCode.
        public string ReturnCode
        {
            get
            {
                // A missing return code reads as an empty string, not null.
                return msg_.Get(Key.ReturnCode, "");
            }
            set
            {
                msg_.Set(Key.ReturnCode, value);
            }
        }

        //
        // Validation and helper methods.
        //

        // Validates that the given GenericMessage can be used as a ComxServiceGetDIMSStatusRspMsg.
        private void Validate(GenericMessage msg)
        {
            // Only the message Id is checked. Missing field values are accepted and fall back to
            // the property defaults.
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
        }

        // Throws an exception if a and b are different.
        private void MustEqual(string a, string b, string errorMessage)
        {
            // If exactly one side is null, this throws errorMessage. Otherwise string.Equals
            // compares ordinally, so a difference only in case is a mismatch.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new System.Exception(errorMessage);
            }
        }
    }
}
