/*
 * Defines the string keys of the Cmd group, extending the base Cmd.Keys so that one class name
 * reaches both the inherited keys and these. The strings follow no single convention: some are
 * PascalCase, some upper or lower snake case, some camelCase, and one contains a space. The
 * constant name often differs from its string, so when adding or tracing a key, go by the exact
 * string value and not by the name.
 */
using System;

using Almeto.Gui.FunctionDefBase.Consts.Cmd;


namespace Almeto.Gui.FunctionDef3.Consts.Cmd
{
	/// <summary>
	/// Summary description for Keys.
	/// </summary>
	public class Keys : Almeto.Gui.FunctionDefBase.Consts.Cmd.Keys
	{
        /// <summary>
        /// The only value here that contains a space, so it is not 'AdapterName'; a key built by
        /// hand must include the space.
        /// </summary>
        public const String AdapterName = "Adapter Name";
        public const String ApplicationName = "ApplicationName"; 
		public const String AutoCropArea = "AutoCropArea";
		public const String ColorDepth = "COLOR_DEPTH";
		public const String DateModified = "DateModified";
		public const String Destination = "Destination";
        public const String FileNameList = "FileNameList";
		public const String FilterList = "FILTER_LIST";
        public const String Filtering = "FILTERING";
		public const String HorizontalRes = "HORIZONTAL_RES";
		public const String Image = "Image";
		public const String NewName = "NewName";
		public const String PercentComplete = "PercentComplete";
        public const String Preview = "PREVIEW";        
		public const String PreviewImageHeight = "PREVIEW_IMAGE_HEIGHT";
		public const String PreviewImageWidth = "PREVIEW_IMAGE_WIDTH"; 
		public const String PrinterSettings = "printer_settings";
		public const String Resolution = "resolution";
		public const String ReturnCode = "ReturnCode";
		public const String ScanAreaList = "SCAN_AREA_LIST";
        /// <summary>
        /// This is the same string as Scanning.Keys.UniqueID, not the lower-case 'unique_id' used
        /// by the Layout, Poster, MSPP and WorkFlow keys.
        /// </summary>
        public const String ScanUniqueID = "UNIQUE_ID";
		public const String Source = "Source";
        public const String SourcePath = "SourcePath";
		public const String Status = "Status";
		public const String UserResponse = "user_response";
		public const String VerticalRes = "VERTICAL_RES";
		public const String CardId = "card_id";
		public const String CardName = "card_name";
        public const String FileList = "file_list";
		public const String FrameName = "frame_name";
		public const String ImageName = "image_name";
		public const String IsPortrait = "is_portrait";
		public const String NewCardId = "new_card_id"; 
		public const String PaperSize = "paper_size";
        public const String Timeout = "timeout"; 
		public const String NumPages = "num_pages";
		public const String Column = "column";
        public const String DMMediaType = "dmMediaType";
        /// <summary>
        /// The DM* constants use camelCase strings, and DMPrinterSettings is 'printerSettings', a
        /// different string from PrinterSettings above ('printer_settings').
        /// </summary>
        public const String DMPrinterSettings = "printerSettings";
		public const String DMUniqueID = "uniqueID";
		public const String FitType = "fit_type";
        public const String ImagePerPage = "num_image_per_page";
		public const String FitTypeOverride = "fit_type_override";
        public const String FrameOffset = "frame_offset";
		public const String ImageDefinitionList = "image_definition_list";
        /// <summary>
        /// The three ImageDef* strings are short generic words, and 'file_name' is also
        /// Layout.Keys.FileName, so only the place where they are used tells them apart.
        /// </summary>
        public const String ImageDefCount = "count";
        public const String ImageDefFileName = "file_name";
        public const String ImageDefFrameSize ="frame_size";
		public const String LayoutType = "layout_type";
        public const String NewImageList = "newImageList";
		public const String PhotoSizeComboSelectedIndex = "photoSizeComboSelectedIndex";
        public const String ScaleByPercent = "scale_by_percent";
		/// <summary>
		/// The constant name and the string differ: the key is just 'target'.
		/// </summary>
		public const String TargetForLayout = "target";
        public const String Value = "value";
	}
}
