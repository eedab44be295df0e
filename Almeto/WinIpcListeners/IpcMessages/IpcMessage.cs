using System;
using Almeto.Framework.Public;
using System.Xml;
using Almeto.WinIpcListeners.Messages;

namespace Almeto.WinIpcListeners.IpcMessages
{
	// Summary:
	//     Represents the XML contained in a DevMon request and that of its response.
	public abstract class IpcMessage
	{
		public const string XmlRootKey = "Hid_Report";
		public const string XmlHidId = "DevMon_Request";
		protected GenericMessage msg;

		// Summary:
		//     Initializes a new instance with no values.
		public IpcMessage()
		{
		}

		// Summary:
		//     Initializes a new instance with the specified values.
		public IpcMessage(XmlReader reader, string msgid)
		{
			// Each leaf element is stored under its own tag name; a repeated tag keeps only the
			// last value.
			this.msg = new GenericMessage (msgid);

			string nodename = string.Empty, nodevalue = string.Empty;

			while (reader.Read ()) {
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						nodename = reader.Name;
						nodevalue = string.Empty;
						break;
					case XmlNodeType.Text:
						nodevalue = reader.Value;
						break;
					case XmlNodeType.EndElement:
						// Only the root end tag is skipped; other end tags store the most recent
						// element name with its text.
						if (reader.Name.ToUpperInvariant() != IpcMessage.XmlRootKey.ToUpperInvariant())
							this.msg.Set(nodename, nodevalue);
						break;
				}
			}
			// Validate runs from the base constructor, before a derived constructor body, so
			// overrides must rely only on msg.
			this.Validate();
		}

		public static implicit operator GenericMessage(IpcMessage msg)
		{
			return msg.msg;
		}

		// Summary:
		//     Ensures that this instance is valid.
		protected virtual void Validate()
		{
			// Looks up the upper-cased key DEVMON_REQUEST, so the stored key must match that
			// casing for the check to pass.
			string value = this.msg.Get(IpcMessage.XmlHidId.ToUpperInvariant(), string.Empty) as string;
			if (value != this.msg.Id)
				throw new System.Exception("Expected DevMon_Request - " + this.msg.Id + " but was " + value);
		}
	}
}
