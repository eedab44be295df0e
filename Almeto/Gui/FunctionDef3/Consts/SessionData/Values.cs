using System;

using Almeto.Gui.FunctionDefBase.Consts.SessionData;

namespace Almeto.Gui.FunctionDef3.Consts.SessionData
{
	/// <summary>
	/// Summary description for Values.
	/// </summary>
	public class Values : Almeto.Gui.FunctionDefBase.Consts.SessionData.Values
	{
		/// <summary>
		/// The Almeto* results are stored as session values, for example as a user's answer to a
		/// prompt.
		/// </summary>
		public const String AlmetoCancel = "ALMETO_CANCEL";
		public const String AlmetoRetry = "ALMETO_RETRY";
		public const String AlmetoSkip = "ALMETO_SKIP";
		public const String AlmetoSuccess = "ALMETO_SUCCESS";
		public const String AlmetoSuccessSaveAllWithFileName = "ALMETO_SUCCESS_SAVE_ALL_WITH_FILE_NAME";
		/// <summary>
		/// ToEmail and ToFax repeat the Svc.AppCtrl.Values strings of the same names.
		/// </summary>
		public const String ToEmail = "to_email";
		public const String MSPP = "MSPP";
		public const String ToFax = "to_fax";
		public const String ToFile = "to_file";
		public const String ToWordApp = "to_word_app";
		/// <summary>
		/// The Activities* values name activity pages. They are compared exactly.
		/// </summary>
		public const String ActivitiesMultiScanPage = "ActivitiesMultiScanPage";
		public const String ActivitiesResizeScannedImage = "ActivitiesResizeScannedImage";
		public const String ActivitiesScanMultiplePhotos = "ActivitiesScanMultiplePhotos";
		public const String ActivitiesEditPicture = "ActivitiesEditPicture";
	}
}
