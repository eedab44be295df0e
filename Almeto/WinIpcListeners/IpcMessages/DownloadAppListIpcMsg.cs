/*
 * Wraps a DevMon request whose XML the base IpcMessage constructor parses into a GenericMessage
 * with the expected id SEND_APPLIST. Both the base check and the override of Validate run before
 * the constructor returns. Typed properties then read and write that message's fields under the
 * names in Key. Enum properties match stored text against member names, numeric ones parse stored
 * text as Int32, and each getter supplies a default when the field is absent.
 */
using Almeto.Framework.Public;
using System;
using System.Xml;

namespace Almeto.WinIpcListeners.IpcMessages
{
	// Summary:
	//     Represents the XML contained in a DevMon download-application-list request.
	public class DownloadAppListIpcMsg : IpcMessage
	{

		public enum DevmonRequestEnum
		{
			SCAN_TO_APP,		//	file or other destination
			SEND_APPLIST,
			HOST_BASE_COPY
		}

		public enum TransportTypeEnum
		{
			SC_TRANSPORT_LOCAL,
			SC_TRANSPORT_NETWORK
		}

		public enum ColorFormatEnum
		{
			THRESHOLD,
			GRAYSCALE,
			COLOR
		}

		public enum ScanContentEnum
		{
			NO_CONTENT,
			TEXT,
			PHOTO,
			MIXED,
			NEWSPAPER
		}

		public class Key {
			public const string Id = "SEND_APPLIST";
			public const string DevmonRequest = "Devmon_Request";
			public const string DeviceName = "Device_Name";
			public const string TransportType = "Transport_Type";
			public const string Pin = "Pin";
			public const string XResolution = "X_Resolution";
			public const string YResolution = "Y_Resolution";
			public const string XPos = "X_Pos";
			public const string YPos = "Y_Pos";
			public const string XExtent = "X_Extent";
			public const string YExtent = "Y_Extent";
			public const string ColorFormat = "Color_Format";
			public const string ScanContent = "Scan_Content";
			public const string ButtonId = "Button_Id";
			public const string AppIndex = "App_Index";
		}

		// Summary:
		//     Initializes a new instance with the values obtained from the given reader.
		public DownloadAppListIpcMsg(XmlReader reader) : base(reader, "SEND_APPLIST") { }

		// Summary:
		//     Ensures that this instance is valid.
		protected override void Validate(
			)
		{
			// The base check runs first, so a request field that does not match the message id
			// fails before the device name is examined.
			base.Validate();
			
        	// A missing Device_Name returns the empty default, and `as` turns a non-string value
        	// into null, so both throw below, as does an empty element.
        	string value = this.msg.Get("Device_Name", string.Empty) as string;
            if (value == string.Empty || value == null)
                throw new System.Exception("Device Name was not available. It is a required field.");

		}

		public string Id {
			set { msg.Id = value; }
			get { return msg.Id; }
		}

		public DevmonRequestEnum DevmonRequest {
			set { msg.Set(Key.DevmonRequest, value.ToString()); }
			get {
					// An absent field defaults to SEND_APPLIST; otherwise the text must equal a
					// member name exactly, case included, so "send_applist" reaches the throw. The
					// other enum getters follow the same pattern with their own defaults.
					string value = msg.Get(Key.DevmonRequest, DevmonRequestEnum.SEND_APPLIST.ToString()) as string;
					foreach(DevmonRequestEnum entry in Enum.GetValues(typeof(DevmonRequestEnum)))
					{
						if(value == entry.ToString())
							return entry;
					};
					throw new Exception("Invalid IpcMsgScan.DevmonRequest value");
			}
		}
		public ColorFormatEnum ColorFormat {
			set { msg.Set(Key.ColorFormat, value.ToString()); }
			get {
					// This getter casts instead of using as, so a stored non-string value throws
					// InvalidCastException rather than the invalid-value exception.
					string value = (string)msg.Get(Key.ColorFormat, ColorFormatEnum.COLOR.ToString());
					foreach(ColorFormatEnum entry in Enum.GetValues(typeof(ColorFormatEnum)))
					{
						if(value == entry.ToString())
							return entry;
					};
					throw new Exception("Invalid IpcMsgScan.ColorFormat value");
			}
		}
		public ScanContentEnum ScanContent {
			set { msg.Set(Key.ScanContent, value.ToString()); }
			get {
					string value = msg.Get(Key.ScanContent, ScanContentEnum.NO_CONTENT.ToString()) as string;
					foreach(ScanContentEnum entry in Enum.GetValues(typeof(ScanContentEnum)))
					{
						if(value == entry.ToString())
							return entry;
					};
					throw new Exception("Invalid IpcMsgScan.ScanContent value");
			}
		}  
		public TransportTypeEnum TransportType {
			set { msg.Set(Key.TransportType, value.ToString()); }
			get {
					string value = msg.Get(Key.TransportType, TransportTypeEnum.SC_TRANSPORT_LOCAL.ToString()) as string;
					foreach(TransportTypeEnum entry in Enum.GetValues(typeof(TransportTypeEnum)))
					{
						if(value == entry.ToString())
							return entry;
					};
					throw new Exception("Invalid IpcMsgScan.TransportType value");
			}
		}
		public string DeviceName {
			set { msg.Set(Key.DeviceName, value); }
			get { return (string)msg.Get(Key.DeviceName, "NO DEVICE"); }
		}
		public long AppIndex {
			set { msg.Set(Key.AppIndex, value); }
			get {
				// Setters store a long and parsed XML stores text; Convert.ToString turns both
				// into text, so 5L and "5" both give 5. Int32.Parse throws on non-numeric text or
				// on values outside the Int32 range, so setting 3000000000 makes this getter
				// throw. The other numeric getters work the same way.
				string number = Convert.ToString(msg.Get(Key.AppIndex, 0));
				return (long)Int32.Parse(number);
			}
		}
		public long XResolution {
			set { msg.Set(Key.XResolution, value); }
			get {
				// An absent resolution defaults to 600; absent positions and extents default to 0.
				string number = Convert.ToString(msg.Get(Key.XResolution, 600));
				return (long)Int32.Parse(number);
			}
		}
		public long YResolution {
			set { msg.Set(Key.YResolution, value); }
			get {
				string number = Convert.ToString(msg.Get(Key.YResolution, 600));
				return (long)Int32.Parse(number);
			}
		}
		public long XPos {
			set { msg.Set(Key.XPos, value); }
			get {
				string number = Convert.ToString(msg.Get(Key.XPos, 0));
				return (long)Int32.Parse(number);
			}
		}
		public long YPos {
			set { msg.Set(Key.YPos, value); }
			get {
				string number = Convert.ToString(msg.Get(Key.YPos, 0));
				return (long)Int32.Parse(number);
			}
		}
		public long XExtent {
			set { msg.Set(Key.XExtent, value); }
			get {
				string number = Convert.ToString(msg.Get(Key.XExtent, 0));
				return (long)Int32.Parse(number);
			}
		}
		public long YExtent {
			set { msg.Set(Key.YExtent, value); }
			get {
				string number = Convert.ToString(msg.Get(Key.YExtent, 0));
				return (long)Int32.Parse(number);
			}
		}
	}
}
