/*
 * Wraps a SCAN_TO_APP IPC message read from XML and gives typed access to its scan settings. Each
 * field is a keyed value in the underlying message. Enum properties store the member name as text
 * and match it back by name, and numeric properties go through Convert.ToString and int.Parse.
 * Each getter supplies its own default for a missing key, for example 600 for both resolutions and
 * COLOR for the color format. Validation rejects a message with no device name or with a negative
 * app index.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.IpcMessages
{
    public class ScanIpcMsg : IpcMessage
    {
        /// <summary>
        /// The constants are the field names used with msg.Get and msg.Set; Id is also the message
        /// id passed to the base constructor.
        /// </summary>
        public class Key
        {
            public const string Id = "SCAN_TO_APP";
            public const string DevmonRequest = "Devmon_Request";
            public const string DeviceName = "Device_Name";
            public const string TransportType = "Transport_Type";
            public const string Pin = "Pin";
            public const string XResolution = "X_Resolution";
            public const string YResolution = "Y_Resolution";
            public const string XPos = "X_Pos";
            public const string YPos = "Y_Pos";
            public const string XExtent = "X_Extent";
            public const string YExtent = "Y_Extent";
            public const string ColorFormat = "Color_Format";
            public const string ScanContent = "Scan_Content";
            public const string ButtonId = "Button_Id";
            public const string AppIndex = "App_Index";
        }

        /// <summary>
        /// The getters and setters store and compare these enums by member name, never by number.
        /// Renaming a member therefore changes which stored text is accepted.
        /// </summary>
        public enum DevmonRequestEnum
        {
            SCAN_TO_APP = 0,
            SEND_APPLIST,
            HOST_BASE_COPY
        };

        public enum TransportTypeEnum
        {
            SC_TRANSPORT_LOCAL = 0,
            SC_TRANSPORT_NETWORK
        };

        public enum ColorFormatEnum
        {
            THRESHOLD = 0,
            GRAYSCALE,
            COLOR
        };

        public enum ScanContentEnum
        {
            NO_CONTENT = 0,
            TEXT,
            PHOTO,
            MIXED,
            NEWSPAPER
        };

        public ScanIpcMsg(XmlReader reader)
            : base(reader, Key.Id)
        {
        }

        protected override void Validate()
        {
            base.Validate();

            // A missing key, an empty string or a non-string value, which becomes null through as,
            // all count as absent and throw.
            string deviceName = msg.Get(Key.DeviceName, string.Empty) as string;
            if ((deviceName == string.Empty) || (deviceName == null))
            {
                throw new System.Exception("Device Name was not available. It is a required field.");
            }
            // Reading AppIndex also runs its int.Parse, so non-numeric text in App_Index throws a
            // FormatException here, before the range test is reached.
            if (AppIndex < 0)
            {
                throw new System.Exception("Invalid App Index found in the HID report");
            }
        }

        // Accessors
        public string Id
        {
            get { return (msg.Id); }
            set { msg.Id = value; }
        }

        public DevmonRequestEnum DevmonRequest
        {
            get
            {
                // A missing key defaults to SEND_APPLIST. A stored value that is not a string
                // becomes null through as, matches no member and throws below.
                string retVal = msg.Get(Key.DevmonRequest, DevmonRequestEnum.SEND_APPLIST.ToString()) as string;
                // The match is exact and case-sensitive: stored text SCAN_TO_APP returns
                // SCAN_TO_APP, while scan_to_app matches nothing and ends in the exception.
                foreach (DevmonRequestEnum e in Enum.GetValues(typeof(DevmonRequestEnum)))
                    {
                        if (retVal == e.ToString())
                        {
                            return e;
                        }
                    }
                    throw new System.Exception("Invalid IpcMsgScan.DevmonRequest value");
                }
            set { msg.Set(Key.DevmonRequest, value.ToString()); }
        }
        public ColorFormatEnum ColorFormat
        {
            get
            {
                // This uses a direct cast instead of as, so a non-string stored value throws
                // InvalidCastException rather than the invalid-value exception. A missing key
                // yields COLOR.
                string retVal = (string)msg.Get(Key.ColorFormat, ColorFormatEnum.COLOR.ToString());
                foreach (ColorFormatEnum e in Enum.GetValues(typeof(ColorFormatEnum)))
                {
                    if (retVal == e.ToString())
                    {
                        return e;
                    }
                }
                throw new System.Exception("Invalid IpcMsgScan.ColorFormat value");
            }
            set { msg.Set(Key.ColorFormat, value.ToString()); }
        }
        public ScanContentEnum ScanContent
        {
            get
            {
                // A missing key yields NO_CONTENT; other text is matched by name as in
                // DevmonRequest.
                string retVal = msg.Get(Key.ScanContent, ScanContentEnum.NO_CONTENT.ToString()) as string;
                foreach (ScanContentEnum e in Enum.GetValues(typeof(ScanContentEnum)))
                {
                    if (retVal == e.ToString())
                    {
                        return e;
                    }
                }
                throw new System.Exception("Invalid IpcMsgScan.ScanContent value");
            }
            set { msg.Set(Key.ScanContent, value.ToString()); }
        }
        public TransportTypeEnum TransportType
        {
            get
            {
                // A missing key yields SC_TRANSPORT_LOCAL; only the two member names are accepted.
                string retVal = msg.Get(Key.TransportType, TransportTypeEnum.SC_TRANSPORT_LOCAL.ToString()) as string;
                foreach (TransportTypeEnum e in Enum.GetValues(typeof(TransportTypeEnum)))
                {
                    if (retVal == e.ToString())
                    {
                        return e;
                    }
                }
                throw new System.Exception("Invalid IpcMsgScan.TransportType value");
            }
            set { msg.Set(Key.TransportType, value.ToString()); }
        }
        public string DeviceName
        {
            // Defaults to NO DEVICE when the key is absent; the direct cast throws if a non-string
            // value is stored.
            get { return ((string)(msg.Get(Key.DeviceName, "NO DEVICE"))); }
            set { msg.Set(Key.DeviceName, value); }
        }

        public long AppIndex
        {
            get
            {
                // The stored object, whatever its type, is turned into text and parsed as an int,
                // then widened to long. For example, stored 3 or "3" gives 3, while "3.0" or a
                // value beyond the int range throws.
                string retVal = Convert.ToString(msg.Get(Key.AppIndex, 0));
                int r = int.Parse(retVal);
                return (r);
            }
            // Stores the long itself. Reading it back goes through int.Parse, so a value above
            // int.MaxValue set here throws on the next read.
            set { msg.Set(Key.AppIndex, value); }
        }
        public long XResolution
        {
            get
            {
                // Defaults to 600 when X_Resolution is absent; parsing follows the same rules as
                // AppIndex.
                string retVal = Convert.ToString(msg.Get(Key.XResolution, 600));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.XResolution, value); }
        }

        public long YResolution
        {
            get
            {
                // Defaults to 600 as well, so a message with neither resolution reads as 600 by
                // 600.
                string retVal = Convert.ToString(msg.Get(Key.YResolution, 600));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.YResolution, value); }
        }

        public long XPos
        {
            get
            {
                // XPos, YPos, XExtent and YExtent each default to 0 and parse the same way as
                // AppIndex.
                string retVal = Convert.ToString(msg.Get(Key.XPos, 0));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.XPos, value); }
        }
        public long YPos
        {
            get
            {
                string retVal = Convert.ToString(msg.Get(Key.YPos, 0));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.YPos, value); }
        }
        public long XExtent
        {
            get
            {
                string retVal = Convert.ToString(msg.Get(Key.XExtent, 0));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.XExtent, value); }
        }
        public long YExtent
        {
            get
            {
                string retVal = Convert.ToString(msg.Get(Key.YExtent, 0));
                int r = int.Parse(retVal);
                return (r);
            }
            set { msg.Set(Key.YExtent, value); }
        }
    }
}
