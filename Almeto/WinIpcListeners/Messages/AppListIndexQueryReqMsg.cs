using System;

using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
	// Summary:
	//     Represents a message to query info for a specific application in the applist
	public class AppListIndexQueryReqMsg
	{
		private GenericMessage msg_;

		public class Key {
			public const string Id = "MSG_APP_LIST_INDEX_QUERY_REQ";
			public const string UniqueId = "UNIQUE_ID";
			public const string IndexId  = "INDEX_ID";
		}
		// Summary:
		//     Initializes a new instance with the specified values.
		//     This message is used to request info about a specific app listed in the applist.				
		public AppListIndexQueryReqMsg(long index)
		{
			msg_ = new GenericMessage ("MSG_APP_LIST_INDEX_QUERY_REQ");
			// Zero is a valid index; negative values throw before the message is used.
			if (index >= 0)
			{
				msg_.Set("INDEX_ID", index);
			}
			else
				throw new Exception("Invalid index in AppListIndexQueryReqMsg c'tor");
		}

		public AppListIndexQueryReqMsg(GenericMessage msg)
		{
			Validate(msg);
			msg_ = msg;
		}
		
		public static implicit operator GenericMessage(AppListIndexQueryReqMsg msg)
		{
			return msg.msg_;
		}

		public string Id {
			get { return msg_.Id; }
		}

		public string UniqueId {
			get { return (string)msg_.Get("UNIQUE_ID", string.Empty); }
			set { msg_.Set("UNIQUE_ID", value); }
		}

		//	Index into the application list
		public long Index {
			// Throws if INDEX_ID is missing or not boxed as long, as the cast unboxes directly.
			get { return (long)msg_.Get("INDEX_ID"); }
			set { msg_.Set("INDEX_ID", value); }
		}

		// Summary:
		//     Checks that the given AppListIndexQueryReqMsg message is valid	
		private void Validate(GenericMessage msg)
		{
			MustEqual(msg.Id, "MSG_APP_LIST_INDEX_QUERY_REQ", "Incorrect message ID (expected MSG_APP_LIST_INDEX_QUERY_REQ but found " + msg.Id + ")");
			
			object objIndex = msg.Get("INDEX_ID");
			if (objIndex == null)
				throw new Exception("ERROR - app index was not specified");

			// The value must be boxed as long exactly; an int or a numeric string fails, because
			// the Index getter unboxes without conversion.
			if (objIndex is long == false)
				throw new Exception("ERROR - app index is not of type 'long'");

			long index = (long)objIndex;
			// A negative index is rejected here, matching the constructor's rule.
			if (index < 0)
				throw new Exception(String.Concat("ERROR - app index is invalid, must be >= 0 and was ", index));				

		}

		// Summary:
		//     Ensures that two strings are equal.
		private void MustEqual(string a, string b, string errorMessage)
		{
			if ((a == null) ^ (b == null)) throw new Exception(errorMessage);
			if (!a.Equals(b)) throw new Exception(errorMessage);
		}

	}
}
