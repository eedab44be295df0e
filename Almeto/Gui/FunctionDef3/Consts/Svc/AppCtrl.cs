/*
 * Extends the base AppCtrl service constants. Its nested MsgIDs, Keys and Values derive from the
 * base nested classes of the same names. Each one therefore replaces the base type under this name
 * while keeping every inherited constant reachable.
 */
using System;

using Almeto.Gui.FunctionDefBase.Consts.Svc;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for AppCtrl.
	/// </summary>
	public class AppCtrl : Almeto.Gui.FunctionDefBase.Consts.Svc.AppCtrl
	{
        public class MsgIDs : Almeto.Gui.FunctionDefBase.Consts.Svc.AppCtrl.MsgIDs
		{
		}

		public class Keys : Almeto.Gui.FunctionDefBase.Consts.Svc.AppCtrl.Keys
		{
			public const String CmdLineParams = "cmd_line_params";
			public const String DeviceName = "device_name";
			public const String TopicID = "topic_id";
			public const String UrlParam = "url_param";
		}

		public class Values : Almeto.Gui.FunctionDefBase.Consts.Svc.AppCtrl.Values
		{
			public const String InvokeFSU = "InvokeFSU";
			public const String ToBrowser = "to_browser";
			/// <summary>
			/// 'to_email' and 'to_fax' are the same strings as SessionData.Values.ToEmail and
			/// ToFax.
			/// </summary>
			public const String ToEmail = "to_email";
			public const String ToBackground = "to_background";
			public const String ToFax = "to_fax";
			public const String ToLSC = "to_lsc";
			public const String Name = "/Name";
		}

		/// <summary>
		/// This is named SID1, not SID as in the other service classes here.
		/// </summary>
		public const String SID1 = "SERVICE_APP_CTRL_ALERTS";
	}
}
