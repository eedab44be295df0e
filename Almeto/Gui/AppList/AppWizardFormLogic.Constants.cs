using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.AppList
{
    public partial class AppWizardFormLogic : PritaViaLogicBase
    {
        /// <summary>
        /// Names the wizard form and its panel stack as they appear in the form definitions; they
        /// must match those names exactly.
        /// </summary>
        public const string STRINGS2_XML = "strings2.xml";
        public const string APPLIST_WIZ_FORM = "AppListWizForm";
        internal const string WIZ_PANELSTACK = "WizPanelStack";
        /// <summary>
        /// Key for selected panel name in session data
        /// </summary>
        public const string APPWIZ_SELECTED_PANEL_NAME = "AppWizSelectedPanelName";

    }
}
