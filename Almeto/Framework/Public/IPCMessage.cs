using System;
using System.Xml;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// The base of the parsed IPC requests (Almeto.IPCListeners): the request's XML elements as keys of a
    /// GenericMessage, checked by Validate. It is Almeto.WinIpcListeners' IpcMessage under the framework's name.
    /// </summary>
    public abstract class IPCMessage : Almeto.WinIpcListeners.IpcMessages.IpcMessage
    {
        protected IPCMessage(XmlReader reader, string msgId) : base(reader, msgId)
        {
        }
    }
}
