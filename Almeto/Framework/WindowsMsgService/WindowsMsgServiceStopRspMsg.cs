/*
 * Typed view of a MSG_WINDOWS_MSG_SERVICE_STOP_RSP reply, with string UNIQUE_ID and RETURN_CODE
 * fields kept in a wrapped GenericMessage. The stop handler fills one from the request's UNIQUE_ID
 * and the outcome of stopping the message pump: Success, Failure, or InvalidParam when the request
 * could not be wrapped. Accessors read and write the wrapped message directly, and the implicit
 * conversion returns it to callers expecting a GenericMessage.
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
	public class WindowsMsgServiceStopRspMsg
	{
		/// <summary>
		/// Set by the default constructor to a new message, or by the other constructor to its
		/// argument only after Validate has passed.
		/// </summary>
		private GenericMessage msg_;

		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStopRspMsg"/> instance.
		/// </summary>
		public WindowsMsgServiceStopRspMsg()
		{
			msg_ = new GenericMessage("MSG_WINDOWS_MSG_SERVICE_STOP_RSP");
		}
		
		/// <summary>
		/// Creates a new <see cref="WindowsMsgServiceStopRspMsg"/> instance.
		/// </summary>
		/// <param name="msg">
		/// A <see cref="GenericMessage"/>
		/// </param>
		public WindowsMsgServiceStopRspMsg(GenericMessage msg)
		{
			// throws an Exception if validation fails
			Validate(msg);

			// save the message
			msg_ = msg;
		}

		public static implicit operator GenericMessage(WindowsMsgServiceStopRspMsg msg)
		{
			return msg.msg_;
		}
		
	    // attribute definition keys for the WindowsMsgServiceStopRspMsg message
        public class Key
        {
			public const string Id = "MSG_WINDOWS_MSG_SERVICE_STOP_RSP";

			public const string UniqueId = "UNIQUE_ID";
			public const string ReturnCode = "RETURN_CODE";
        }

		public string Id {
			get { return msg_.Id; }
		}

		public string UniqueId {
			get {
				// Reads with string.Empty as the fallback, and the as-cast turns any non-string
				// value into null, which is then mapped back to string.Empty.
				string value = msg_.Get("UNIQUE_ID", string.Empty) as string;
				return value == null ? string.Empty : value;
			}
			set { msg_.Set("UNIQUE_ID", value); }
		}
		public string ReturnCode {
			get {
				string value = msg_.Get("RETURN_CODE", string.Empty) as string;
				return value == null ? string.Empty : value;
			}
			set { msg_.Set("RETURN_CODE", value); }
		}

		private static void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, "MSG_WINDOWS_MSG_SERVICE_STOP_RSP", "Incorrect message ID expected MSG_WINDOWS_MSG_SERVICE_STOP_RSP but actual ID = " + msg.Id);
            MustBeCorrectType(msg.Get("UNIQUE_ID", string.Empty), "string", "UNIQUE_ID");
        }
        
        private static void MustBeCorrectType(object input, object expected, string name)
        {
            // Exact runtime types are compared, taken from the sample passed in as expected; for
            // UNIQUE_ID that sample is a string, so any other stored type throws with the field
            // name at the start of the text.
            if (input.GetType() != expected.GetType())
            {
                StringBuilder sb = new StringBuilder(name);
                sb.AppendFormat(" is incorrect type.\n Expected: '{0}' actual: '{1}'", expected.GetType(), input.GetType());
                throw new Exception(sb.ToString()); 
           }
        }

        private static void MustEqual(string a, string b, string errorMessage)
        {            
            if ((a == null ^ b == null) || !(a.Equals(b)))
            {
                throw new Exception(errorMessage);
            }
        } 
    }
}
