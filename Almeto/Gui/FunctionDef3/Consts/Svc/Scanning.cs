/*
 * Declares the scanning service's SID, four message IDs and three keys, with no base class. Its
 * keys are upper case apart from SendMsgTimeout, so DeviceName here is 'DEVICE_NAME', not the
 * 'device_name' of AppCtrl and DownloadAppList.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for Scanning.
	/// </summary>
	public class Scanning
	{
        public class MsgIDs
        {
            public const String EndAlert = "MSG_SCAN_END_ALERT";
            public const String OCR = "MSG_SCAN_OCR";
            public const String QueryReq = "MSG_SCAN_QUERY_REQ";
            public const String QueryRsp = "MSG_SCAN_QUERY_RSP";
        }

		public class Keys
		{
			public const String DeviceName = "DEVICE_NAME";
			public const String SendMsgTimeout = "SendMessageTimeout";
			public const String UniqueID = "UNIQUE_ID";
		}

		public class Values
		{
		}

		public const String SID = "SERVICE_SCANNING";
	}
}
