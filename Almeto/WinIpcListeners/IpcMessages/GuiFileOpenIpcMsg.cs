/*
 * Builds a MSG_POST_SCAN_OPERATION_SILENT message from a DevMon open-file XML request. It fills
 * the device name and the file-name list through a PostScanOperationSilentMsg built over the new
 * message. Because the parameterless base constructor is used, no Validate call happens during
 * construction.
 */
using System;
using Almeto.Framework.Public;
using System.Xml;
using Almeto.WinIpcListeners.Messages;

namespace Almeto.WinIpcListeners.IpcMessages
{
	// Summary:
	//     Represents the XML contained in a DevMon open request
	public class GuiFileOpenIpcMsg : IpcMessage
	{
		//	The content of the DEVMON_REQUEST tag must be MSG_POST_SCAN_OPERATION_SILENT

		public class Key {
			public const string Id = "OPEN_FILE";
		}

		public const string XmlFileTag = "FILE";

		public GuiFileOpenIpcMsg(XmlReader reader)
		{
			this.msg = new GenericMessage ("MSG_POST_SCAN_OPERATION_SILENT");
			PostScanOperationSilentMsg postmsg = new PostScanOperationSilentMsg(this.msg);
			postmsg.NameList = new System.Collections.ArrayList();

			string nodename = string.Empty, nodevalue = string.Empty;

			while (reader.Read()) {
				switch (reader.NodeType) {
					case XmlNodeType.Element:
						nodename = reader.Name;
						nodevalue = string.Empty;
						break;
					case XmlNodeType.Text:
						nodevalue = reader.Value;
						break;
					case XmlNodeType.EndElement:
						// Closing tags of the root and of DevMon_Request are skipped, compared
						// case-insensitively. Each FILE close appends its text, so several FILE
						// elements give a list in document order. An empty element adds an empty
						// string because its opening tag reset nodevalue.
						if ((reader.Name.ToUpperInvariant() == IpcMessage.XmlRootKey.ToUpperInvariant()) || (reader.Name.ToUpperInvariant() == IpcMessage.XmlHidId.ToUpperInvariant()))
							continue;
						switch (reader.Name.ToUpperInvariant()) {
							case "DEVICE_NAME":
								postmsg.DeviceName = nodevalue;
								break;
							case XmlFileTag:
								postmsg.NameList.Add(nodevalue);
								break;
							default:
								continue;	//	Unknown entry, skip it
						}
						break;
				}
			}
		}

		// Summary:
		//     Ensures that this instance is valid.
		protected override void Validate()
		{
			base.Validate();
		}

		public string Id {
			set { msg.Id = value; }
			get { return msg.Id; }
		}
	}
}
