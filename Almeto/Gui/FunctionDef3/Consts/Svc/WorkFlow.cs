/*
 * Declares the workflow manager service's SID, its alert ID, message IDs and keys, with no base
 * class. AlertID is a separate string from SID.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for WorkFlow.
	/// </summary>
	public class WorkFlow
	{
		public class MsgIDs
		{
			public const String AppLaunch = "MSG_WORKFLOW_MGR_APP_LAUNCH";
			public const String AppLaunchAlert = "MSG_WORKFLOW_MGR_APP_LAUNCH_ALERT";
			/// <summary>
			/// Cancel is the only message ID here without the MSG_WORKFLOW_MGR_ prefix.
			/// </summary>
			public const String Cancel = "MSG_CANCEL";
			public const String SaveReq = "MSG_WORKFLOW_MGR_SAVE_REQ";
			public const String SaveRsp = "MSG_WORKFLOW_MGR_SAVE_RSP";
			public const String ScanEndAlert = "MSG_WORKFLOW_MGR_SCAN_END_ALERT";
			public const String ScanStart = "MSG_WORKFLOW_MGR_SCAN_START";
		}

		public class Keys
		{
			public const String Args = "args";
			public const String ApplicationName = "application_name";
			/// <summary>
			/// This is the only upper-case key in this class.
			/// </summary>
			public const String MsgId = "MSG_ID";
			public const String NameList = "name_list";
			public const String UniqueID = "unique_id";
		}

		public class Values
		{
		}

		public const String SID = "SERVICE_WORKFLOW_MGR";
		public const String AlertID = "SERVICE_WORKFLOW_MGR_ALERTS";
	}
}
