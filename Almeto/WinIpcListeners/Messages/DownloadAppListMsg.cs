/*
 * Wraps a GenericMessage with id MSG_DOWNLOAD_APP_LIST and exposes its fields as typed properties.
 * Validation runs both when wrapping an existing message and when converting back to
 * GenericMessage. An instance made with the parameterless constructor must therefore have a
 * non-empty DeviceName and ShutdownId set before conversion, or the conversion throws.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
	public class DownloadAppListMsg
	{
		public const string ErrorDeviceNameMissing = "The scanner device friendly name must be specified in order to download an application list";

		private GenericMessage msg_;

		public class Key {
			public const string Id = "MSG_DOWNLOAD_APP_LIST";
			public const string UniqueId = "UNIQUE_ID";
			public const string DeviceName = "DEVICE_NAME";
			public const string AlwaysSaveAppList = "ALWAYS_SAVE_APP_LIST";
			public const string ShutdownId = "SHUTDOWN_ID";
			public const string SendShutdown = "SEND_SHUTDOWN";
		}

		public DownloadAppListMsg()
		{
			msg_ = new GenericMessage ("MSG_DOWNLOAD_APP_LIST");
		}

		public DownloadAppListMsg(GenericMessage msg)
		{
			Validate(msg);
			msg_ = msg;
		}

		public static implicit operator GenericMessage(DownloadAppListMsg msg)
		{
			Validate(msg.msg_);
			return msg.msg_;
		}
	
		public string Id {
			get { return msg_.Id; }
		}
	
		public string UniqueId {
			get { return (string)msg_.Get(Key.UniqueId, string.Empty); }
			set { msg_.Set(Key.UniqueId, value); }
		}

		public string DeviceName {
			get { return (string)msg_.Get(Key.DeviceName, string.Empty); }
			set { msg_.Set(Key.DeviceName, value); }
		}
	
		public bool AlwaysSaveAppList {
			// The cast assumes any stored value is a bool; the false default covers only an absent
			// field.
			get { return (bool)msg_.Get(Key.AlwaysSaveAppList, false); }
			set { msg_.Set(Key.AlwaysSaveAppList, value); }
		}

		public string ShutdownId {
			get { return (string)msg_.Get(Key.ShutdownId, string.Empty); }
			set { msg_.Set(Key.ShutdownId, value); }
		}

		public bool SendShutdown {
			get { return (bool)msg_.Get(Key.SendShutdown, false); }
			set { msg_.Set(Key.SendShutdown, value); }
		}

		private static void Validate(GenericMessage msg)
		{
			// Checks run in order, so the first failing one decides the exception, and `as string`
			// makes non-string values count as missing. An empty SHUTDOWN_ID fails here, unlike in
			// ShutdownDecrementCountMsg.
			MustEqual(msg.Id, "MSG_DOWNLOAD_APP_LIST", "Incorrect message ID (expected MSG_DOWNLOAD_APP_LIST but found " + msg.Id + ")");		
			MustBeSpecified(msg.Get("DEVICE_NAME") as string, ErrorDeviceNameMissing);
			MustBeSpecified(msg.Get("SHUTDOWN_ID") as string, "SHUTDOWN_ID is a required field");
		}

		private static void MustBeSpecified(string input, string errorMessage)
		{
			if ((input == null) || (input.Length == 0))
				throw new Exception (errorMessage);	
		}

		private static void MustEqual(string a, string b, string errorMessage)
		{
			// The exclusive-or throws when exactly one side is null; callers here always pass a
			// literal as b, so a null id is caught before Equals runs.
			if ((a == null) ^ (b == null)) throw new Exception(errorMessage);
			if (!a.Equals(b)) throw new Exception(errorMessage);
		}
	}
}
