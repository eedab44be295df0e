/*
 * Typed view of a MSG_WINDOWS_MSG_SERVICE_START_RSP reply carrying UNIQUE_ID and RETURN_CODE
 * strings in a wrapped GenericMessage. The start handler builds one with the parameterless
 * constructor, copies the request's UNIQUE_ID, sets RETURN_CODE to an AlmetoReturnCodes value and
 * hands it back through the implicit conversion. Setters write into the wrapped message, so the
 * converted result carries every value set before the conversion.
 */
using System;
using System.Text;
using Almeto.Framework.Public;

namespace Almeto.Framework.WindowsMsgService
{
    /// <remarks>
    /// 
    ///    <UNIQUE_ID primitive type="string"/>
    ///    <RETURN_CODE primitive type="string"/>
    ///
    /// </remarks>
	public class WindowsMsgServiceStartRspMsg
	{
		private GenericMessage msg_;

		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStartRspMsg"/> instance.
		/// </summary>
		public WindowsMsgServiceStartRspMsg()
		{
			msg_ = new GenericMessage("MSG_WINDOWS_MSG_SERVICE_START_RSP");
		}
		
		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStartRspMsg"/> instance.
		/// </summary>
		/// <param name="msg">
		/// A <see cref="GenericMessage"/>
		/// </param>
		public WindowsMsgServiceStartRspMsg(GenericMessage msg)
		{
			// throws an Exception if validation fails
			Validate(msg);

			// save the message
			msg_ = msg;
		}

		/// <summary>
		/// Returns the wrapped message object itself, so setter calls made on the wrapper
		/// afterwards still change it.
		/// </summary>
		public static implicit operator GenericMessage(WindowsMsgServiceStartRspMsg msg)
		{
			return msg.msg_;
		}
		
	    // attribute definition keys for the WindowsMsgServiceStartRspMsg message
        public class Key
        {
			public const string Id = "MSG_WINDOWS_MSG_SERVICE_START_RSP";

			public const string UniqueId = "UNIQUE_ID";
			public const string ReturnCode = "RETURN_CODE";
        }

		public string Id {
			get { return msg_.Id; }
		}

		public string UniqueId {
			get {
				string value = msg_.Get("UNIQUE_ID", string.Empty) as string;
				return value == null ? string.Empty : value;
			}
			set { msg_.Set("UNIQUE_ID", value); }
		}
		public string ReturnCode {
			get {
				// A missing or non-string RETURN_CODE reads as string.Empty, so callers can
				// compare against AlmetoReturnCodes.Success without a null check.
				string value = msg_.Get("RETURN_CODE", string.Empty) as string;
				return value == null ? string.Empty : value;
			}
			set { msg_.Set("RETURN_CODE", value); }
		}

		private static void Validate(GenericMessage msg)
        {
            // Only the ID and the type of UNIQUE_ID are checked here; RETURN_CODE is left to its
            // getter's fallback.
            MustEqual(msg.Id, "MSG_WINDOWS_MSG_SERVICE_START_RSP", "Incorrect message ID expected MSG_WINDOWS_MSG_SERVICE_START_RSP but actual ID = " + msg.Id);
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
            // Exactly one null side fails through the XOR; otherwise the strings must match
            // ordinally, so an ID of "MSG_WINDOWS_MSG_SERVICE_STOP_RSP" throws with the given
            // message.
            if ((a == null ^ b == null) || !(a.Equals(b)))
            {
                throw new Exception(errorMessage);
            }
        } 
    }
}
