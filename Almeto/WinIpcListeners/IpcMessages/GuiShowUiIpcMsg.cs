using System;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.IpcMessages
{
    /// <summary>
    /// This is the parsed GUI_SHOW_UI request. It carries no field of its own.
    /// </summary>
    public class GuiShowUiIpcMsg : IpcMessage
    {
        public class Key
        {
            public const string Id = "GUI_SHOW_UI";
        }

        public GuiShowUiIpcMsg(XmlReader reader)
            : base(reader, Key.Id)
        {
        }
    }
}
