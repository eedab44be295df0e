/*
 * Re-exposes the base FileInfo service constants under this namespace. The three empty nested
 * classes derive from their base namesakes, so FileInfo.Keys and the others here still reach every
 * inherited constant.
 */
using Almeto.Gui.FunctionDefBase.Consts.Svc;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for FileInfo.
	/// </summary>
	public class FileInfo : Almeto.Gui.FunctionDefBase.Consts.Svc.FileInfo
	{
        public class MsgIDs : Almeto.Gui.FunctionDefBase.Consts.Svc.FileInfo.MsgIDs
		{
		}

		public class Keys : Almeto.Gui.FunctionDefBase.Consts.Svc.FileInfo.Keys
		{
		}

		public class Values : Almeto.Gui.FunctionDefBase.Consts.Svc.FileInfo.Values
		{
		}
	}
}
