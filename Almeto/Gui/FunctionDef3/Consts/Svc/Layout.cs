/*
 * Declares the layout manager service's SID, message IDs and keys, with no base class. The message
 * IDs come as _REQ/_RSP pairs for create, end, file-name mapping, initialize and start. There are
 * also one-way IDs for frame updates, thumbnails, image operations and printing. Values is empty.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for Layout.
	/// </summary>
	public class Layout
	{
		public class MsgIDs
		{
			public const String CreateReq = "MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ";
			public const String CreateRsp = "MSG_LAYOUT_MGR_CREATE_LAYOUT_RSP";
			public const String EndReq = "MSG_LAYOUT_MGR_END_REQ";
			public const String EndRsp = "MSG_LAYOUT_MGR_END_RSP";
			public const String FileNameMappingReq = "MSG_LAYOUT_MGR_FILE_NAME_MAPPING_REQ";
			public const String FileNameMappingRsp = "MSG_LAYOUT_MGR_FILE_NAME_MAPPING_RSP";
			public const String FrameUpdate = "MSG_LAYOUT_MGR_FRAME_UPDATE";
			public const String GetThumbnails = "MSG_LAYOUT_MGR_GET_THUMBNAILS";
			public const String ImageOperation = "MSG_LAYOUT_MGR_IMAGE_OPERATION";
			public const String InitializeReq = "MSG_LAYOUT_MGR_INITIALIZE_REQ";
			public const String InitializeRsp = "MSG_LAYOUT_MGR_INITIALIZE_RSP";
			public const String Print = "MSG_LAYOUT_MGR_PRINT";
			public const String PrintAlert = "MSG_LAYOUT_MGR_PRINT_ALERT";
			public const String StartReq = "MSG_LAYOUT_MGR_START_REQ";
			public const String StartRsp = "MSG_LAYOUT_MGR_START_RSP";
			public const String ThumbnailAlert = "MSG_LAYOUT_MGR_THUMBNAIL_ALERT";
			/// <summary>
			/// ServiceAlerts has the SERVICE_..._ALERTS form rather than the MSG_LAYOUT_MGR_ prefix
			/// of the others.
			/// </summary>
			public const String ServiceAlerts = "SERVICE_LAYOUT_MGR_ALERTS";
		}

		public class Keys
		{
			public const String CurrentPage = "current_page";
			public const String FileName = "file_name";
			public const String FileNameMappingList = "file_name_mapping_list";
			public const String OnlyCurrent = "only_current";
			public const String PrinterSettings = "printer_settings";
			/// <summary>
			/// 'SendMessageTimeout' is also the timeout key in Poster, MSPP and Scanning, and
			/// unlike the other keys here it is PascalCase.
			/// </summary>
			public const String SendMsgTimeout = "SendMessageTimeout";
			public const String TempFileName = "temp_file_name";
			/// <summary>
			/// This is the lower-case 'unique_id', unlike Scanning.Keys.UniqueID ('UNIQUE_ID').
			/// </summary>
			public const String UniqueID = "unique_id";

		}

		public class Values
		{

		}

		public const String SID = "SERVICE_LAYOUT_MGR";
	}
}
