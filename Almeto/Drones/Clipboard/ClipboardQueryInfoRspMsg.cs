using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Typed view of the reply to a clipboard query: what the clipboard holds, NONE, FILES or IMAGE.
	/// </summary>
	public class ClipboardQueryInfoRspMsg : BaseMsg
	{
		#region Key
		public class Key
		{
			public const string Id = "MSG_CLIPBOARD_QUERY_INFO_RSP";
			public const string UniqueId = "UNIQUE_ID";
			public const string ReturnCode = "RETURN_CODE";
			public const string ContentType = "CONTENT_TYPE";
		}
		#endregion

		#region Constructors
		public ClipboardQueryInfoRspMsg()
		{
			msg_ = new GenericMessage(Key.Id);
		}

		public ClipboardQueryInfoRspMsg(GenericMessage msg)
		{
			MustEqual(msg.Id, Key.Id, "Incorrect Message Id. (expected " + Key.Id + " But received " + msg.Id);
			msg_ = msg;
		}
		#endregion

		#region Public Properties
		public string UniqueId
		{
			get { return msg_.Get(Key.UniqueId) as string; }
			set { msg_.Set(Key.UniqueId, value); }
		}

		public string ReturnCode
		{
			get { return msg_.Get(Key.ReturnCode) as string; }
			set { msg_.Set(Key.ReturnCode, value); }
		}

		/// <summary> NONE when the query never got as far as the clipboard. </summary>
		public string ContentType
		{
			get { return (msg_.Get(Key.ContentType, "NONE") as string) ?? "NONE"; }
			set { msg_.Set(Key.ContentType, value); }
		}
		#endregion

		public static implicit operator GenericMessage(ClipboardQueryInfoRspMsg msg)
		{
			return msg.msg_;
		}
	}
}
