/*
 * Re-exposes the base PhotoCard service constants through three empty nested classes derived from
 * their base namesakes, so every inherited constant stays reachable here.
 */
using Almeto.Gui.FunctionDefBase.Consts.Svc;


namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
    public class PhotoCard : Almeto.Gui.FunctionDefBase.Consts.Svc.PhotoCard
    {
        public class MsgIDs : Almeto.Gui.FunctionDefBase.Consts.Svc.PhotoCard.MsgIDs
        {
        }

        public class Keys : Almeto.Gui.FunctionDefBase.Consts.Svc.PhotoCard.Keys
        {
        }

        public class Values : Almeto.Gui.FunctionDefBase.Consts.Svc.PhotoCard.Values
        {
        }
    }
}
