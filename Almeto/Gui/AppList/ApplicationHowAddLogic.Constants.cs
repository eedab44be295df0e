/*
 * Names the controls on the how-add panel that ApplicationHowAddLogic looks up, plus the key under
 * which the open-file command returns the chosen paths.
 */
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
   public partial class ApplicationHowAddLogic : PritaViaLogicBase
   {
        #region constants
       public const string PANEL_NAME = "ApplicationHowAddPanel";
       public const string HOW_ADD_AUTO_RADIO = "HowAddAutoRadio"; 
       public const string HOW_ADD_MANUAL_RADIO = "HowAddManualRadio";
       public const string OK_BTN = "OkBtn";
       public const string CANCEL_BTN = "CancelBtn";

       public const string FILE_NAMES = "FileNames";
       #endregion constants

     
    }
}
