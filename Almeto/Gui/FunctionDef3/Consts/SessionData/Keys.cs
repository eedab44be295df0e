/*
 * Adds session-data key strings to the base SessionData.Keys. Most strings equal the constant name
 * in PascalCase, but the last four differ: two are short upper-case words, one is upper snake
 * case, and one mixes cases with underscores.
 */
using System;

using Almeto.Gui.FunctionDefBase.Consts.SessionData;

namespace Almeto.Gui.FunctionDef3.Consts.SessionData
{
	/// <summary>
	/// Summary description for Keys.
	/// </summary>
	public class Keys : Almeto.Gui.FunctionDefBase.Consts.SessionData.Keys
	{
		public const String DeviceNameList = "DeviceNameList";
		public const String SelectedFaxDriver = "SelectedFaxDriver";
		public const String HelpFileName = "HelpFileName";
		public const String PreferenceListIndex = "PreferenceListIndex";
		public const String ActiveFile = "ActiveFile";
		public const String ActiveFileName = "ActiveFileName";
        public const String AddFromPhotoLibrary = "AddFromPhotoLibrary";
		public const String AllowOCR = "AllowOCR";
		/// <summary>
		/// This is the same string as Cmd.Keys.DateModified, although the two belong to different
		/// key sets.
		/// </summary>
		public const String DateModified = "DateModified";
		public const String DirectoryPath = "DirectoryPath";
		public const String DisplayAllFileTypes = "DisplayAllFileTypes";
		public const String EnhancementAdjustListIndex = "EnhancementAdjustListIndex";
		public const String EnhancementImageFileName = "EnhancementImageFileName";
		public const String FromCardTransfer = "FromCardTransfer";
		public const String IsNewScan = "IsNewScan";
		public const String IsSilentScanPath = "IsSilentScanPath";
		public const String LayoutInitialized = "LayoutInitialized";
		public const String NewFolderName = "NewFolderName";
		public const String OCRToFile = "OCRToFile";
		public const String SourceIsDocument = "SourceIsDocument";
        public const String StartAllFileName = "StartAllFileName";
		public const String TargetName = "TargetName";
		public const String FromOtherActivities = "FromOtherActivities";
		/// <summary>
		/// The constant name and the string differ: this key is 'ALIAS', and AppPathName below is
		/// 'NAME'.
		/// </summary>
		public const String applicationAliasName = "ALIAS";
		public const String AppPathName = "NAME";
		public const String DIMSStatus = "DIMS_STATUS";
		public const String TitleBarText = "Title_Bar_Text";
	}
}
