/*
 * Wraps a LOCAL_CARD_INSERTED IPC message read from XML and exposes its id and DRIVE_NAME field.
 * When the drive name is missing, its validation puts in a placeholder instead of rejecting the
 * message.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Almeto.WinIpcListeners.IpcMessages
{
    public class McmLocalCardInsertedIpcMsg : IpcMessage
    {
        public class Key
        {
            public const string Id = "LOCAL_CARD_INSERTED";
            public const string DriveLetter = "DRIVE_NAME";
        }
        public McmLocalCardInsertedIpcMsg(XmlReader reader)
            : base(reader, Key.Id)
        {
        }

        protected override void Validate()
        {
            base.Validate();
            
            // A non-string value becomes null through as and is handled like a missing name.
            // DriveLetter then reads back the DriveLetterUnavailable text.
            string driveName = msg.Get(Key.DriveLetter, string.Empty) as string;
            if ((driveName == string.Empty) || (driveName == null))
            {
                msg.Set(Key.DriveLetter, DriveLetterUnavailable);
            }
        }

        // Accessors
        public string Id
        {
            get { return (msg.Id); }
            set { msg.Id = value; }
        }
        public string DriveLetter
        {
            get { return ((msg.Get(Key.DriveLetter, string.Empty)).ToString()); }
            set { msg.Set(Key.DriveLetter, value); }
        }

        public const string DriveLetterUnavailable = "DriveLetterUnavailable";

    }        
}
