/*
 * Gives read-only access to a GenericMessage with id MSG_IMAGE_CREATE_RSP, the answer to an
 * image-create request. Nothing is validated and there are no setters, so the unique id, file name
 * and return code must be put on the GenericMessage directly. ReturnCodes lists the values a
 * sender is expected to place in RETURN_CODE.
 */
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	public class ImageCreateRspMsg
	{
		#region Key

		public class Key
		{
			public const string Id = "MSG_IMAGE_CREATE_RSP" ;
			public const string UniqueId = "UNIQUE_ID";
			public const string FileName = "FILE_NAME";
			public const string ReturnCode = "RETURN_CODE";
		}

		public class ReturnCodes
		{
			public const string Success = "ALMETO_SUCCESS";
			public const string Fail = "ALMETO_FAIL";
			public const string Cancelled = "ALMETO_USER_CANCEL";
			public const string InvalidParam = "ALMETO_INVALID_PARAM";
		}
		#endregion

		#region Data Members
		private GenericMessage msg_;
		#endregion

		#region Constructors
			
		public ImageCreateRspMsg( )
		{
			msg_ = new GenericMessage( ImageCreateRspMsg.Key.Id );
		}

		/// <summary>
		/// The message is kept as given, with no id check, so a message of any id can be wrapped.
		/// </summary>
		public ImageCreateRspMsg( GenericMessage msg )
		{
			msg_ = msg;
		}

		public static implicit operator GenericMessage( ImageCreateRspMsg parm )
		{
			return parm.msg_;
		}
	
		#endregion

		#region Public Properties

		public string Id
		{
			get { return msg_.Id; }
		}

		public string UniqueId
		{
			get 
			{ 
				// An absent unique id reads as the empty string.
				return (string)msg_.Get(ImageCreateRspMsg.Key.UniqueId, "");
			}
		}

		public string FileName
		{
			get { return (string)msg_.Get(ImageCreateRspMsg.Key.FileName); }
											
		}	

		public string ReturnCode
		{
			// Null when no return code is set; compare it with the ReturnCodes values.
			get { return (string)msg_.Get(ImageCreateRspMsg.Key.ReturnCode); }
		}

		#endregion

	}
}
