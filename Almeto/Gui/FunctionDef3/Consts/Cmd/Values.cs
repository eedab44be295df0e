/*
 * Defines string values for the Cmd group, extending the base Cmd.Values. They fall into a few
 * groups: a thumbnail reference, the ALMETO_ status codes, the FIT_ fit modes, upper-case mode
 * names such as DOCUMENT and PHOTO_CARD, and one PascalCase value.
 */
using System;

using Almeto.Gui.FunctionDefBase.Consts.Cmd;

namespace Almeto.Gui.FunctionDef3.Consts.Cmd
{
	/// <summary>
	/// Summary description for Values.
	/// </summary>
	public class Values : Almeto.Gui.FunctionDefBase.Consts.Cmd.Values
	{
		/// <summary>
		/// This is the only dotted value here: a qualifier followed by an upper-case name.
		/// </summary>
		public const String DefaultImageThumbnail = "ImageTable.DEFAULT_THUMBNAIL";
		/// <summary>
		/// The Almeto* values share one "ALMETO_" upper-snake namespace with
		/// SessionData.Values. The two sets must not reuse a string with a different meaning.
		/// </summary>
		public const String AlmetoCounterfeitDetected = "ALMETO_COUNTERFEIT_DETECTED";
		public const String AlmetoInsufficientResources = "ALMETO_INSUFFICIENT_RESOURCES";		
		public const String AlmetoOCRMissing = "ALMETO_OCR_MISSING";
		public const String AlmetoPreviewFromADFDisallowed = "ALMETO_PREVIEW_FROM_ADF_DISALLOWED";
		public const String AlmetoProcessInputIdle = "ALMETO_PROCESS_INPUT_IDLE";
		public const String AlmetoProcessTerminated = "ALMETO_PROCESS_TERMINATED";
		public const String AlmetoScannerADFPaperJam = "ALMETO_SCANNER_ADF_PAPER_JAM";
		public const String AlmetoScannerError = "ALMETO_SCANNER_ERROR";
		public const String AlmetoScannerNothingOnGlass = "ALMETO_SCANNER_NOTHING_ON_GLASS";
		public const String AlmetoScannerPaperInADF = "ALMETO_SCANNER_PAPER_IN_ADF";
		public const String AlmetoScanningBegin = "ALMETO_SCANNING_BEGIN";
		public const String AlmetoUserCancel = "ALMETO_USER_CANCEL";
		/// <summary>
		/// NOTLOCKED is written as one word, unlike the underscored words of the other
		/// ALMETO_SCANNER_ values.
		/// </summary>
		public const String AlmetoScannerNotLocked = "ALMETO_SCANNER_NOTLOCKED";
		public const String Document = "DOCUMENT";
		/// <summary>
		/// The four Fit* values share the FIT_ prefix. Their names suggest they go with
		/// Cmd.Keys.FitType, but these classes do not enforce that link.
		/// </summary>
		public const String FitLargest = "FIT_LARGEST";
		public const String FitOriginal = "FIT_ORIGINAL";
		public const String FitScale = "FIT_SCALE";
		public const String FitSmallest = "FIT_SMALLEST";		
		public const String MCM = "MCM";	
		public const String PhotoSimple = "PHOTO_SIMPLE";
		public const String PhotoCombo = "PHOTO_COMBO";
		public const String PhotoCard = "PHOTO_CARD";
		public const String SlideShow = "SLIDESHOW";
		/// <summary>
		/// This is the only PascalCase value in this class.
		/// </summary>
		public const String TransferBtnClick = "TransferBtnClick";
	}
}
