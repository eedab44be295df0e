/*
 * Declares one service ID, one message ID and one key for the download-app-list service, with no
 * base class; Values is empty.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for DownloadAppList.
	/// </summary>
	public class DownloadAppList
	{
		public class MsgIDs
		{
			public const String DownloadAppList = "MSG_DOWNLOAD_APP_LIST";
		}

		public class Keys
		{
			public const String DeviceName = "device_name";
		}

		public class Values
		{
		}

		public const String SID = "SERVICE_DOWNLOAD_APP_LIST";
	}
}
