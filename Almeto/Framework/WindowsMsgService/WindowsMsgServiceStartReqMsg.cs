/*
 * Wraps a GenericMessage as a typed MSG_WINDOWS_MSG_SERVICE_START_REQ request holding a string
 * UNIQUE_ID. The parameterless constructor builds a new message, while the other constructor
 * validates an incoming message and then keeps that same object, so reads and writes go straight
 * to it. When the service wraps a request and validation throws, its wrapper variable stays null
 * and the reply carries INVALID_PARAM.
 */
using System;
using System.Text;
using Almeto.Framework.Public;

namespace Almeto.Framework.WindowsMsgService
{
    /// <remarks>
    /// 
    ///    <UNIQUE_ID primitive type="string"/>
    ///
    /// </remarks>
	public class WindowsMsgServiceStartReqMsg
	{
		private GenericMessage msg_;

		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStartReqMsg"/> instance.
		/// </summary>
		public WindowsMsgServiceStartReqMsg()
		{
			msg_ = new GenericMessage("MSG_WINDOWS_MSG_SERVICE_START_REQ");
		}
		
		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStartReqMsg"/> instance.
		/// </summary>
		/// <param name="msg">
		/// A <see cref="GenericMessage"/>
		/// </param>
		public WindowsMsgServiceStartReqMsg(GenericMessage msg)
		{
			// throws an Exception if validation fails
			Validate(msg);

			// save the message
			msg_ = msg;
		}

		public static implicit operator GenericMessage(WindowsMsgServiceStartReqMsg msg)
		{
			return msg.msg_;
		}
		
	    // attribute definition keys for the WindowsMsgServiceStartReqMsg message
        public class Key
        {
			public const string Id = "MSG_WINDOWS_MSG_SERVICE_START_REQ";

			public const string UniqueId = "UNIQUE_ID";
        }

		public string Id {
			get { return msg_.Id; }
		}

		public string UniqueId {
			get {
				// A value that is missing or is not a string comes back as string.Empty rather
				// than null.
				string value = msg_.Get("UNIQUE_ID", string.Empty) as string;
				return value == null ? string.Empty : value;
			}
			set { msg_.Set("UNIQUE_ID", value); }
		}

		private static void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, "MSG_WINDOWS_MSG_SERVICE_START_REQ", "Incorrect message ID expected MSG_WINDOWS_MSG_SERVICE_START_REQ but actual ID = " + msg.Id);
            // The expected argument is only a sample; its runtime type, System.String, is what the
            // stored value's type is compared against.
            MustBeCorrectType(msg.Get("UNIQUE_ID", string.Empty), "string", "UNIQUE_ID");
        }
        
        private static void MustBeCorrectType(object input, object expected, string name)
        {
            if (input.GetType() != expected.GetType())
            {
                StringBuilder sb = new StringBuilder(name);
                sb.AppendFormat(" is incorrect type.\n Expected: '{0}' actual: '{1}'", expected.GetType(), input.GetType());
                throw new Exception(sb.ToString()); 
           }
        }

        private static void MustEqual(string a, string b, string errorMessage)
        {            
            // True when exactly one side is null, or when the ordinal, case-sensitive Equals
            // fails, so an ID of "msg_windows_msg_service_start_req" is rejected.
            if ((a == null ^ b == null) || !(a.Equals(b)))
            {
                throw new Exception(errorMessage);
            }
        } 
    }
}
