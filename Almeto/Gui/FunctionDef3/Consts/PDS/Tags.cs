/*
 * Extends the base PDS.Tags with five tag strings. Most are upper case, but InstallHelper is
 * PascalCase, so spelling and case matter when matching one.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.PDS
{
	/// <summary>
	/// Summary description for Tags.
	/// </summary>
	public class Tags : Almeto.Gui.FunctionDefBase.Consts.PDS.Tags
	{
		public const String Fax = "FAX";
		public const String PaperSizes = "PAPERSIZES";
		public const String InstallHelper = "InstallHelper";
		public const String WaitHandler = "WAITHANDLER";
		public const String WWWLinks = "WWWLINKS";
	}
}
