/*
 * Declares the poster manager service's SID, message IDs and keys, with no base class. The strings
 * are identical to those in MSPP, so a change made to only one class leaves the two out of step.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for Poster.
	/// </summary>
	public class Poster
	{
		public class MsgIDs
		{
			public const String CreateReq = "MSG_POSTER_MGR_CREATE_LAYOUT_REQ";
			public const String CreateRsp = "MSG_POSTER_MGR_CREATE_LAYOUT_RSP";
			public const String EndReq = "MSG_POSTER_MGR_END_REQ";
			public const String EndRsp = "MSG_POSTER_MGR_END_RSP";
			public const String GetThumbnails = "MSG_POSTER_MGR_GET_THUMBNAILS";
			public const String Print = "MSG_POSTER_MGR_PRINT";
			public const String ResizeReq = "MSG_POSTER_MGR_RESIZE_LAYOUT_REQ";
			public const String ResizeRsp = "MSG_POSTER_MGR_RESIZE_LAYOUT_RSP";
			public const String SetImageNameReq = "MSG_POSTER_MGR_SET_IMAGE_NAME_REQ";
			public const String SetImageNameRsp = "MSG_POSTER_MGR_SET_IMAGE_NAME_RSP";
			public const String StartReq = "MSG_POSTER_MGR_START_REQ";
			public const String StartRsp = "MSG_POSTER_MGR_START_RSP";
			public const String ThumbnailAlert = "MSG_POSTER_MGR_THUMBNAIL_ALERT";
			public const String ServiceAlerts = "SERVICE_POSTER_MGR_ALERTS";
		}

		public class Keys
		{
			public const String NameList = "name_list";
			/// <summary>
			/// NameList is 'name_list', the same string as the NameList keys in ImageMgr and
			/// WorkFlow. PrinterSettings matches Cmd.Keys.PrinterSettings and
			/// Layout.Keys.PrinterSettings.
			/// </summary>
			public const String PagesToPrint = "pages_to_print";
			public const String PrinterSettings = "printer_settings";
			public const String SendMsgTimeout = "SendMessageTimeout";
			public const String UniqueID = "unique_id";
		}

		public class Values
		{
		}

		public const String SID = "SERVICE_POSTER_MGR";
	}
}
