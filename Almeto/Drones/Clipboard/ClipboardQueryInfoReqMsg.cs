using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Typed view of a request for what the clipboard holds; only the message id is checked on wrap.
	/// </summary>
	public class ClipboardQueryInfoReqMsg : BaseMsg
	{
		#region Key
		public class Key
		{
			public const string Id = "MSG_CLIPBOARD_QUERY_INFO_REQ";
			public const string UniqueId = "UNIQUE_ID";
			public const string FileTypesFilter = "FILE_TYPES_FILTER";
		}
		#endregion

		#region Constructors
		public ClipboardQueryInfoReqMsg()
		{
			msg_ = new GenericMessage(Key.Id);
		}

		public ClipboardQueryInfoReqMsg(GenericMessage msg)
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

		/// <summary>
		/// Extensions to look for ("*.jpg,*.png"); empty, never null, when not given.
		/// </summary>
		public string FileTypesFilter
		{
			get { return (msg_.Get(Key.FileTypesFilter, string.Empty) as string) ?? string.Empty; }
			set { msg_.Set(Key.FileTypesFilter, value); }
		}
		#endregion

		public static implicit operator GenericMessage(ClipboardQueryInfoReqMsg msg)
		{
			return msg.msg_;
		}
	}
}
