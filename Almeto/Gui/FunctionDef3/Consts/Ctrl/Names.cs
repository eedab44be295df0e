namespace Almeto.Gui.FunctionDef3.Consts.Ctrl {
	/// <summary>
	/// This class holds the names for various objects.
	/// Name is Here to satisfy the Almeto Architecture.
	/// </summary>
    public class Names : Almeto.Gui.FunctionDefBase.Consts.Ctrl.Names
    {
        /// <summary>
        /// Hides the base Main; the base value is used when reached through the base class.
        /// </summary>
        public new  const string Main = "Main";
        public new  const string PritaViaMain = "PritaVia.Main";
        /// <summary>
        /// Not marked "new", so this name is added here rather than replacing a base one.
        /// </summary>
        public const string OtherSoftwareMenu = "OtherSoftwareMenu";
	}
}//end namespace Almeto.Gui.FunctionDef3.Consts.Ctrl
