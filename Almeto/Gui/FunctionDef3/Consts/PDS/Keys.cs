/*
 * Extends the base PDS.Keys with six more key strings. Several share a stem with a tag in
 * PDS.Tags, such as FaxExeName with Fax and InstallHelperName with InstallHelper, but nothing in
 * these classes links them.
 */
using System;

using Almeto.Gui.FunctionDef3.Consts.PDS;

namespace Almeto.Gui.FunctionDef3.Consts.PDS
{
	/// <summary>
	/// Summary description for Keys.
	/// </summary>
	public class Keys : Almeto.Gui.FunctionDefBase.Consts.PDS.Keys
	{
		public const String FaxExeName = "FaxExeName";
		public const String PaperSizeLegal = "PaperSize_Legal";
		public const String PaperSizeLegalBorderless = "PaperSize_Legal_Borderless";
		public const String InstallHelperName = "InstallHelperName";
		public const String UseWaitCursorStatus = "UseWaitCursorStatus";
		public const String PrinterCode = "PRINTERCODE";
	}
}
