namespace Almeto.Drones.ComxInterface.Messages
{
    using Almeto.Framework.Public;

    // Provides a type safe mechanism to create properly formatted
    // ComxServiceGetDIMSStatusReqMsg messages.
    //
    // A ComxServiceGetDIMSStatusReqMsg is a GenericMessage that stores individual
    // values for a number of keys. This class provides a convient type safe
    // way to read and write those values. Also provided are constants for the
    // keys so the names of the defined keys are documented.
    //
    // Since a ComxServiceGetDIMSStatusReqMsg is a GenericMessage, it can be
    // used with any method which accepts a GenericMessage.
    //
    public class ComxServiceGetDIMSStatusReqMsg
    {
        // Holds the actual GenericMessage.
        private GenericMessage msg_;

        // Constructs a new ComxServiceGetDIMSStatusReqMsg message.
        public ComxServiceGetDIMSStatusReqMsg()
        {
            // This literal must stay equal to Key.Id, or wrapping the new message again with the
            // other constructor would throw.
            msg_ = new GenericMessage("MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ");
        }

        // Constructs a new ComxServiceGetDIMSStatusReqMsg around an existing GenericMessage.
        public ComxServiceGetDIMSStatusReqMsg(GenericMessage msg)
        {
            // Validation runs before the assignment, so a rejected message is never stored. A null
            // msg throws here when its Id is read.
            Validate(msg);
            msg_ = msg;
        }

        // Returns this ComxServiceGetDIMSStatusReqMsg as a GenericMessage.
        // Allows a ComxServiceGetDIMSStatusReqMsg to be used directly as a GenericMessage.
        public static implicit operator GenericMessage(ComxServiceGetDIMSStatusReqMsg msg)
        {
            // Returns the wrapped instance itself, so later setter calls affect the GenericMessage
            // already handed out.
            return msg.msg_;
        }

        // Constants for Keys and Values for this message.
        public class Key
        {
            // Key and Value definetions for common message fields.
            public const string Id = "MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ";
            /// <summary>
            /// This key text is the same as in the response message.
            /// </summary>
            public const string UniqueId = "UNIQUE_ID";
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
                // A missing unique id reads as an empty string, not null.
                return msg_.Get(Key.UniqueId, "");
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }

        //
        // Validation and helper methods.
        //

        // Validates that the given GenericMessage can be used as a ComxServiceGetDIMSStatusReqMsg.
        private void Validate(GenericMessage msg)
        {
            // Only the message Id is checked. Other fields are not required.
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
        }

        // Throws an exception if a and b are different.
        private void MustEqual(string a, string b, string errorMessage)
        {
            // If exactly one side is null, this throws errorMessage. Otherwise the comparison is
            // ordinal and case-sensitive.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new System.Exception(errorMessage);
            }
        }
    }
}
