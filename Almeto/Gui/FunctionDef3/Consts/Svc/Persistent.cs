/*
 * Re-exposes the base Persistent service constants here. The three empty nested classes derive
 * from their base namesakes, so names such as Persistent.Keys keep every inherited constant while
 * pointing at this namespace's types.
 */
using Almeto.Gui.FunctionDefBase.Consts.Svc;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for Persistent.
	/// </summary>
	public class Persistent : Almeto.Gui.FunctionDefBase.Consts.Svc.Persistent
	{
        public class MsgIDs : Almeto.Gui.FunctionDefBase.Consts.Svc.Persistent.MsgIDs
        {
        }

        public class Keys : Almeto.Gui.FunctionDefBase.Consts.Svc.Persistent.Keys
        {
        }

        public class Values : Almeto.Gui.FunctionDefBase.Consts.Svc.Persistent.Values
        {
        }
 	}
}
