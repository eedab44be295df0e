/*
 * Wraps a NETWORK_CARD_INSERTED IPC message read from XML, exposing its id, PORT_NAME and
 * LCS_HANDLE fields. Validation refuses a message whose port name is missing, empty or not a
 * string. The LCS handle is optional and reads as an empty string when absent.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.IpcMessages
{
    public class McmNetworkCardInsertedIpcMsg : IpcMessage
    {
        public class Key
        {
            public const string Id = "NETWORK_CARD_INSERTED";
            public const string LcsHandle = "LCS_HANDLE";
            public const string PortName = "PORT_NAME";
        }

        public McmNetworkCardInsertedIpcMsg(XmlReader reader)
            : base(reader, Key.Id)
        {
        }

        protected override void Validate()
        {
            base.Validate();
            
            // Unlike the local-card message, a missing port name throws here instead of being
            // replaced by a placeholder.
            string portName = msg.Get(Key.PortName, string.Empty) as string;                        
            if ((portName == string.Empty) || (portName == null))            
            {
                throw new System.Exception("Port Name was not available. It is a required field.");
            }
        }

        // Accessors
        public string Id
        {
            get { return (msg.Id); }
            set { msg.Id = value; }
        }

        public string PortName
        {
            get { return ((msg.Get(Key.PortName)).ToString()); }
            // value.ToString() throws on a null value, so PortName cannot be cleared through this
            // setter.
            set { msg.Set(Key.PortName, value.ToString()); }
        }

        public string LcsHandle
        {
            get { return ((msg.Get(Key.LcsHandle, string.Empty)).ToString()); }
            set { msg.Set(Key.LcsHandle, value); }
        }
    }        
}
