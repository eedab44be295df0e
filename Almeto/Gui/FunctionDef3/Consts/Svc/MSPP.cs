/*
 * Declares service constants under the MSPP name, but every message ID, every key and the SID hold
 * exactly the same strings as Poster in this namespace. A message built from either class
 * therefore carries the same strings. Cmd.Names still keeps separate MSPP and Poster command
 * names.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for MSPP.
	/// </summary>
	public class MSPP
	{
		public class MsgIDs
		{
			public const String CreateReq = "MSG_POSTER_MGR_CREATE_LAYOUT_REQ";
			public const String CreateRsp = "MSG_POSTER_MGR_CREATE_LAYOUT_RSP";
			public const String EndReq = "MSG_POSTER_MGR_END_REQ";
			public const String EndRsp = "MSG_POSTER_MGR_END_RSP";
			public const String GetThumbnails = "MSG_POSTER_MGR_GET_THUMBNAILS";
			public const String Print = "MSG_POSTER_MGR_PRINT";
			/// <summary>
			/// Resize and SetImageName have Req/Rsp pairs like Create, End and Start, while
			/// GetThumbnails, Print and ThumbnailAlert have no response ID.
			/// </summary>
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
