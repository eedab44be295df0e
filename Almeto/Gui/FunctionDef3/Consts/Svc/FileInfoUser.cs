/*
 * Declares a request and response message ID pair and the SID of the file-info-user service. Keys
 * and Values are empty, and there is no base class.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for FileInfoUser.
	/// </summary>
	public class FileInfoUser
	{
		public class MsgIDs
		{
			public const String QueryReq = "MSG_FILE_MODIFY_QUERY_USER_REQ";
			public const String QueryRsp = "MSG_FILE_MODIFY_USER_QUERY_RSP";
		}

		public class Keys
		{
		}

		public class Values
		{
		}

		public const String SID = "SERVICE_FILEINFO_USER";
	}
}
