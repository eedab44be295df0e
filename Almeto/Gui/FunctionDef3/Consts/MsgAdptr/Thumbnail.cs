namespace Almeto.Gui.FunctionDef3.Consts.MsgAdptr
{
	/// <summary>
	/// Summary description for Thumbnail.
	/// </summary>
	public class Thumbnail : Almeto.Gui.FunctionDefBase.Consts.MsgAdptr.Thumbnail
	{
	}
}
