/*
 * Maps dialog constants to script dialog names of the form Group.Dialog, extending the base
 * DlgNames. The part before the dot groups the dialogs (ErrorDlgs, PromptDlgs, MCMMessageBox, or a
 * layout name such as ColorEffectsLayout), and the part after it names the dialog. Several
 * constants share a name with one in Scripts.FileNames, which holds .xml file names, but that
 * pairing is by name only.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Scripts
{
	/// <summary>
	/// Summary description for DlgNames.
	/// </summary>
	public class DlgNames : Almeto.Gui.FunctionDefBase.Consts.Scripts.DlgNames
	{
		// General
		public const String HelpTroubleshootDlg = "PopupHelpTroubleShootLayout.PopupHelpTroubleshoot";
		public const String AboutPromptDlg = "PromptDlgs.AboutPromptDlg";
        public const String ColorEffectsDlg = "ColorEffectsLayout.ColorEffectsDlg";
		public const String AppNotFoundErrorDlg = "ErrorDlgs.AppNotFoundErrorDlg";
		/// <summary>
		/// The constant drops the Error prefix that the string's dialog part keeps, and
		/// LoadLegalDlg below drops Prompt the same way, so search by string value when tracing a
		/// dialog.
		/// </summary>
		public const String DeviceBusyDlg = "ErrorDlgs.ErrorDeviceBusyDlg";
		public const String EmailSendPromptDlg = "PromptDlgs.EmailSendPromptDlg";
		public const String ErrorAppMissingDlg = "ErrorDlgs.ErrorAppMissingDlg";
		public const String ErrorBrokenLinkDlg = "ErrorDlgs.ErrorBrokenLinkDlg";
		public const String ErrorFaxMissingDlg = "ErrorDlgs.ErrorFaxMissingDlg";
		public const String ErrorOCRProgramMissingDlg = "ErrorDlgs.ErrorOCRProgramMissingDlg";
		public const String ErrorNetworkScanFailedDlg = "ErrorDlgs.ErrorNetworkScanFailedDlg";
		public const String ErrorNoADFPreviewDlg = "ErrorDlgs.ErrorNoADFPreviewDlg";
		public const String ErrorTooManyPhotosDlg = "ErrorDlgs.ErrorTooManyPhotosDlg";
		public const String FaxNothingOnScannerDlg = "ErrorDlgs.FaxNothingOnScannerDlg";
        public const String ImageEnhancementDlg = "ImageEnhancementLayout.ImageEnhancementDlg";
        public const String ImagePatternDlg = "ImagePatternLayout.ImagePatternDlg";
		public const String LoadLegalDlg = "PromptDlgs.PromptLoadLegalDlg";
        public const String PopupChangeDate = "ChangeDateLayout.PopupChangeDate";
        public const String PopupEXIFDlg = "PopupEXIFLayout.PopupEXIFDlg";
        public const String PopupImageResizeDlg = "PopupImageResizeLayout.PopupImageResizeDlg";
        public const String PopupNewFolder = "PopupNewFolderLayout.PopupNewFolder";
        public const String PopupRename = "RenamePhotosLayout.PopupRename";
        public const String PrintAllOrOnePromptDlg = "PromptDlgs.PrintAllOrOnePromptDlg";
		/// <summary>
		/// This is the only dialog here in the MCMMessageBox group.
		/// </summary>
		public const String PromptDeleteFolder = "MCMMessageBox.PromptDeleteFolder";
		public const String PreferenceDlg = "PreferenceLayout.PreferenceDlg";
		public const String ScannerADFPaperJamDlg = "ErrorDlgs.ScannerADFPaperJamDlg";
		public const String ScanFailedDlg = "ErrorDlgs.ScanFailedDlg";
		/// <summary>
		/// ScanNothingOnScannerDlg and FaxNothingOnScannerDlg are separate dialogs in the same
		/// ErrorDlgs group.
		/// </summary>
		public const String ScanNothingOnScannerDlg ="ErrorDlgs.ScanNothingOnScannerDlg";
		/// <summary>
		/// The two ScanTooBig prompts, AllowFile and Fail, are distinct entries, and both are under
		/// PromptDlgs.
		/// </summary>
		public const String ScanTooBigAllowFilePromptDlg = "PromptDlgs.ScanTooBigAllowFilePromptDlg";
		public const String ScanTooBigFailPromptDlg = "PromptDlgs.ScanTooBigFailPromptDlg";
		/// <summary>
		/// This is the prompt shown before previewing from the ADF. It sits alongside
		/// Values.AlmetoPreviewFromADFDisallowed and ErrorNoADFPreviewDlg.
		/// </summary>
		public const String PromptBeforePreviewADFDlg = "PromptDlgs.PromptBeforePreviewADFDlg";
    } 
}
