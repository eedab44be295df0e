namespace Almeto.Gui.FunctionDef3.Consts
{
	/// <summary>
	/// This class holds the names for various screen level objects.
	/// </summary>
	public class ScreenNames: Almeto.Gui.FunctionDefBase.Consts.ScreenNames
	{
        /// <summary>
        /// Hides the base constants of the same names; lookups through the base class still return
        /// the base values.
        /// </summary>
        public new  const string OtherActivitiesPanel      = @"OtherActivitiesPanel";
        public new const string MSPPPanel = "MSPPPanel";
        public new const string SettingsPanel = "SettingsPanel";
	}//end class ScreenNames
}//end namespace Almeto.Gui.FunctionDef3.Consts
