/*
 * Wraps a GenericMessage with id MSG_SHUTDOWN_DECREMENT_COUNT carrying a shutdown id and a unique
 * id. The string constructors turn null arguments into empty strings, so both fields are stored.
 * Wrapping an existing message validates it, while the implicit conversion returns the wrapped
 * message without further checks.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
	
	public class ShutdownDecrementCountMsg
	{
		private GenericMessage msg_;
		public class Key 
		{
			public const string Id = "MSG_SHUTDOWN_DECREMENT_COUNT";
			public const string UniqueId = "UNIQUE_ID";
			public const string ShutdownId = "SHUTDOWN_ID";
		}

		public ShutdownDecrementCountMsg(string shutdownId)
		{
			msg_ = new GenericMessage ("MSG_SHUTDOWN_DECREMENT_COUNT");
			UniqueId = "";
			if(null==shutdownId) { ShutdownId = "";} else { ShutdownId = shutdownId; }
		}
		public ShutdownDecrementCountMsg(string uniqueId, string shutdownId)
		{
			msg_ = new GenericMessage ("MSG_SHUTDOWN_DECREMENT_COUNT");
			if(null==shutdownId) { ShutdownId = "";} else { ShutdownId = shutdownId; }
			if(null==uniqueId) { UniqueId = "";} else { UniqueId = uniqueId; }
		}
		public ShutdownDecrementCountMsg(GenericMessage msg)
		{
			Validate(msg);
			msg_ = msg;
		}
		
		public static implicit operator GenericMessage(ShutdownDecrementCountMsg msg)
		{
			return msg.msg_;
		}

		public string UniqueId
		{
			// Defaults to empty when absent, matching what the constructors store for null.
			get { return (string)msg_.Get(Key.UniqueId, ""); }
			set { msg_.Set(Key.UniqueId, value); }
		}
		public string ShutdownId
		{
			get { return (string)msg_.Get(Key.ShutdownId, ""); }
			set { msg_.Set(Key.ShutdownId, value); }
		}

		private void Validate(GenericMessage msg)
		{
			MustEqual(msg.Id, ShutdownDecrementCountMsg.Key.Id, "Validation failure: Wrong msg ID (should="+ShutdownDecrementCountMsg.Key.Id+", got="+msg.Id+")");
			// Only presence is required: an empty SHUTDOWN_ID passes, and the cast throws
			// InvalidCastException if the stored value is not a string.
			MustBeSpecified((string)msg.Get(ShutdownDecrementCountMsg.Key.ShutdownId),     "Validation failure: A shutdown_id is required.");
		}

		private void MustEqual(string a, string b, string errMsg)
		{
			if ((a == null) ^ (b == null)) throw new Exception (errMsg);
			if (!a.Equals(b)) throw new Exception (errMsg);
		}
		private void MustBeSpecified(object input, string errMsg)
		{
			if (null == input )
				throw new Exception (errMsg);	
		}
	}
}
