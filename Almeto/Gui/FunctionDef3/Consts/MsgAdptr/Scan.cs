/*
 * Defines the scan strings of the MsgAdptr group. Unlike Clipboard and Thumbnail in this
 * namespace, it derives from no base class, so only these eight constants can be reached through
 * it.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.MsgAdptr
{
	/// <summary>
	/// Summary description for Scan.
	/// </summary>
	public class Scan
	{
		public const String Name = "Scan";
		public const String ScanEnd = "ScanEnd";
		public const String ScanPreview = "ScanPreview";
		public const String ScanProgress = "ScanProgress";
		public const String ScanStatus = "ScanStatus";
		public const String ScanUserQuery = "ScanUserQuery";

		public const String SilentScanQuery = "SilentScanQuery";
		public const String WorkflowMgrAppLaunch = "WorkflowMgrAppLaunch";
	}
}
