/*
 * Lists the .xml script file names, extending the base Scripts.FileNames. Most are PascalCase, but
 * AboutPromptDlg maps to the lower-case 'promptdlgs.xml'. Some constants differ slightly from
 * their DlgNames counterparts, for example ImageEnhancementsDlg here against ImageEnhancementDlg
 * there, so match them by exact name.
 */
using System;

namespace Almeto.Gui.FunctionDef3.Consts.Scripts
{
    public class FileNames : Almeto.Gui.FunctionDefBase.Consts.Scripts.FileNames
    {
        public const String HelpTroubleshootDlg = "HelpTroubleshootScreen.xml";
        public const String AboutPromptDlg = "promptdlgs.xml";
        public const String AppListDlgForm = "AppListDlgForm.xml";
        public const String ColorEffectsDlg = "ColorEffectsDlg.xml";
        public const String ImageEnhancementsDlg = "ImageEnhancementsDlg.xml";
        public const String ImagePatternDlg = "ImagePatternDlg.xml";
        public const String MCMErrorMessageBoxes = "MCMErrorMessageBoxes.xml";
        public const String PopupChangeDate = "PopupChangeDate.xml";
        public const String PopupCreateNewFolder = "PopupCreateNewFolder.xml";
        public const String PopupEXIF = "PopupEXIF.xml";
        public const String PopupImageResizeDlg = "PopupImageResizeDlg.xml";
        public const String PopupRename = "PopupRename.xml";
        public const String PreferenceDlg = "PreferenceDlg.xml";
    }
}
