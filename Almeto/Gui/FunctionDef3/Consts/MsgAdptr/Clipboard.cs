namespace Almeto.Gui.FunctionDef3.Consts.MsgAdptr
{
	/// <summary>
	/// Summary description for Clipboard.
	/// </summary>
	public class Clipboard : Almeto.Gui.FunctionDefBase.Consts.MsgAdptr.Clipboard
	{
	}
}
