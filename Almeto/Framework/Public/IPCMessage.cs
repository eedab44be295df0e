using System;
using System.Xml;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// The base of the parsed IPC requests (010): the request's XML elements as keys of a
    /// GenericMessage, checked by Validate. It is 018's IpcMessage under the framework's name.
    /// </summary>
    public abstract class IPCMessage : Almeto.WinIpcListeners.IpcMessages.IpcMessage
    {
        protected IPCMessage(XmlReader reader, string msgId) : base(reader, msgId)
        {
        }
    }
}
