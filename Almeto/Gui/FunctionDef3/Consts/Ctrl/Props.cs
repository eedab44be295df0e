/*
 * Declares string keys for control properties, each spelled exactly like its member name. Being
 * const, every value is copied into each assembly that uses it when that assembly is compiled. A
 * changed value therefore reaches other assemblies only after they are rebuilt, and the base
 * class's values are still used by any code that names the base class.
 */
namespace Almeto.Gui.FunctionDef3.Consts.Ctrl {
	/// <summary>
	/// This class holds the properties for various controls.
	/// </summary>
	public class Props: Almeto.Gui.FunctionDefBase.Consts.Ctrl.Props {

        /// <summary>
        /// These "new" constants hide the base Props members of the same names; referring to them
        /// through Almeto.Gui.FunctionDefBase.Consts.Ctrl.Props gives the base values, not these.
        /// </summary>
        public new const   string ActualImageSize                = @"ActualImageSize";
        /// <summary>
        /// Each value matches its identifier letter for letter, so a key can be found by searching
        /// for the member name. Changing only the identifier, or only the string, breaks that
        /// one-to-one match for later readers and callers.
        /// </summary>
        public new const   string Button                         = @"Button";
        public new const   string ContextMenu                    = @"ContextMenu";
        public new const   string DefaultItemProperties          = @"DefaultItemProperties";
        public new const   string DisplaySelectionRect           = @"DisplaySelectionRect";
        public new const   string DisplayText                    = @"DisplayText";
        public new const   string DroppedImages                  = @"DroppedImages";
        public new const   string EditMode                       = @"EditMode";
        public new const   string Focused                        = @"Focused";
        public new const   string FocusedItem                    = @"FocusedItem";
        public new const   string Image                          = @"Image";
        public new const   string ImageFileName                  = @"ImageFileName";
        public new const   string ImageNameList                  = @"ImageNameList";
        public new const   string ImageSize                      = @"ImageSize";
        public new const   string ItemsCount                     = @"ItemsCount";
        public new const   string ItemViewStyleAsString          = @"ItemViewStyleAsString";
        public new const   string List                           = @"List";
        public new const   string ListBoxItems                   = @"ListBoxItems";
        public new const   string PaperSize                      = @"PaperSize";
        public new const   string PhotoSizeComboBox              = @"PhotoSizeComboBox";
        /// <summary>
        /// Kept as a separate key from PhotoSizeComboBox; the two strings differ, so setting or
        /// reading one has no effect on the other when properties are looked up by name.
        /// </summary>
        public new const   string PhotoSizeComboBoxColumnIndex   = @"PhotoSizeComboBoxColumnIndex";
        public new const   string PreviewBandHeight              = @"PreviewBandHeight";
        public new const   string PreviewVerticalRes             = @"PreviewVerticalRes";
        public new const   string SaveCheckedValue               = @"SaveCheckedValue";
        public new const   string SaveSelectedItem               = @"SaveSelectedItem";
        public new const   string ScanBedSize                    = @"ScanBedSize";
        public new const   string SelectedAppPath                = @"SelectedAppPath";
        public new const   string SelectedImages                 = @"SelectedImages";
        public new const   string SelectedImageNames             = @"SelectedImageNames";
        public new const   string SelectedPath                   = @"SelectedPath";
        public new const   string SelectedPoint                  = @"SelectedPoint";
        public new const   string SelectionContextMenu           = @"SelectionContextMenu";
        public new const   string SelectionRects                 = @"SelectionRects";
        public new const   string SortStyle                      = @"SortStyle";
        public new const   string SortType                       = @"SortType";
        public new const   string ThumbnailImage                 = @"ThumbnailImage";
        public new const   string VisibleCanvasIndex             = @"VisibleCanvasIndex";
		/// <summary>
		/// Written as an ordinary literal rather than a verbatim one like the others. The text has
		/// no backslashes or quotes, so both forms produce the same string and behave identically
		/// in lookups.
		/// </summary>
		public new const	string Name	= "Name";
	}//end class Props
}//end namespace Almeto.Gui.FunctionDef3.Consts.Ctrl
