namespace Almeto.Gui.FunctionDef3
{
    /// <summary> The place of each screen logic in FunctionDefinition's logic array. </summary>
    public enum FormType
    {
        TorritixWelcomeScreenPanel = 0,
        OtherActivitiesPanel = 1,
        MultipleScansPerPagePanel = 2,
        SettingsPanel = 3,
        HelpTroubleshootPanel = 4
    }
}
