/*
 * Defines command name strings, extending the base Cmd.Names. The top entries name general
 * commands, and the rest are grouped by feature (PhotoCard, Poster, MSPP, Print). Each feature
 * string has the form <Feature>PreviewPane<Action>Cmd, while the constant drops the PreviewPane
 * and Cmd parts, so PhotoCardPrint is 'PhotoCardPreviewPanePrintCmd'.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Cmd
{
	/// <summary>
	/// Summary description for Names.
	/// </summary>
	public class Names : Almeto.Gui.FunctionDefBase.Consts.Cmd.Names
	{
		public const String DiscoverDevices = "DiscoverDevices";
		public const String ReplyToMessage = "ReplyToMessage";
		public const String MCMFunctionInvokeCmd = "MCMFunctionInvokeCmd";
				/// <summary>
				/// 'Scan' is also the value of MsgAdptr.Scan.Name, so the two classes hold the same
				/// string.
				/// </summary>
				public const String Scan = "Scan";
		public const String FolderTreeDeleteCmd = "FolderTreeDeleteCmd";
		public const String FolderTreeNewFolderCmd = "FolderTreeNewFolderCmd";
		public const String FolderTreeRenameCmd = "FolderTreeRenameCmd";

		// PhotoCard

		public const String PhotoCardCreateLayout = "PhotoCardPreviewPaneCreateLayoutCmd";
		public const String PhotoCardDestroyLayout = "PhotoCardPreviewPaneDestroyLayoutCmd";
		public const String PhotoCardModifyLayout = "PhotoCardPreviewPaneModifyLayoutCmd";
		public const String PhotoCardPrint = "PhotoCardPreviewPanePrintCmd";
		public const String PhotoCardResizeLayout = "PhotoCardPreviewPaneResizeLayoutCmd";
		public const String PhotoCardSetImageName = "PhotoCardPreviewPaneSetImageNameCmd";

		// Poster

		public const String PosterCreateLayout = "PosterPreviewPaneCreateLayoutCmd";
		/// <summary>
		/// Poster has only create and resize commands, and MSPP below has only a create command.
		/// </summary>
		public const String PosterResizeLayout = "PosterPreviewPaneResizeLayoutCmd";

		// MSPP

		public const String MSPPCreateLayout = "MSPPPreviewPaneCreateLayoutCmd";

		// Print

		public const String PrintCreateLayout = "PrintPreviewPaneCreateLayoutCmd";
		public const String PrintGetFirstImage = "PrintPreviewPaneGetFirstImageCmd";
	}
}
