namespace Almeto.Gui.FunctionDef3.Consts.PDS
{
	/// <summary>
	/// Summary description for Types.
	/// </summary>
	public class Types : Almeto.Gui.FunctionDefBase.Consts.PDS.Types
	{
	}
}
