/*
 * Wraps a GenericMessage as the ink-level reply. Each field lives under a string key in the
 * wrapped message, and every getter supplies a default when the field was never set: empty
 * strings, 0 levels, false for the photo flag, and Regular for both gauges. The component fills it
 * on the ink request path and returns it through the implicit conversion, which yields the same
 * message object. Wrapping an existing message checks for the reply ID and throws on any other.
 */
namespace Almeto.Drones.ComxInterface.Messages
{
    using System;
    using Almeto.Framework.Public;

    public class ComxInkPercentageRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_COMX_INK_PERCENTAGE_RSP";
            public const string UniqueId = "UNIQUE_ID";
            public const string InkLevelColor = "INK_LEVEL_COLOR";
            public const string InkLevelPhotoBlack = "INK_LEVEL_PHOTO_BLACK";
            public const string IsPhotoCartridge = "IS_PHOTO_CARTRIDGE";
            public const string InkGaugeBitmapTypeColor = "INK_GAUGE_BITMAP_TYPE_COLOR";
            public const string InkGaugeBitmapTypePhotoBlack = "INK_GAUGE_BITMAP_TYPE_PHOTO_BLACK";
            public const string ReturnCode = "RETURN_CODE";
        }

        /// <summary>
        /// These are the gauge bitmap names the component chooses between. Regular is also what the
        /// getters report when no type was set.
        /// </summary>
        public class BitmapType
        {
            public const string Regular = "REGULAR";
            public const string Reserve = "RESERVE";
            public const string CompleteAPrint = "COMPLETE_A_PRINT";
        }

        GenericMessage msg_;

        /// <summary>
        /// Starts an empty reply that carries only the reply ID.
        /// </summary>
        public ComxInkPercentageRspMsg()
        {
            msg_ = new GenericMessage(ComxInkPercentageRspMsg.Key.Id);
        }

        /// <summary>
        /// Validation precedes the assignment, so a request message cannot be wrapped as this
        /// reply.
        /// </summary>
        public ComxInkPercentageRspMsg(GenericMessage msg)
        {
            this.Validate(msg);
            this.msg_ = msg;
        }

        public static implicit operator GenericMessage(ComxInkPercentageRspMsg msg)
        {
            return msg.msg_;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            get { return (string) msg_.Get(ComxInkPercentageRspMsg.Key.UniqueId, ""); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.UniqueId, value); }
        }

        public long InkLevelColor
        {
            // Reads back 0 when unset, which is what a failed reply carries. The cast needs a
            // stored long, and the setter always stores one.
            get { return (long) msg_.Get(ComxInkPercentageRspMsg.Key.InkLevelColor, (long)(0)); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.InkLevelColor, value); }
        }

        public long InkLevelPhotoBlack
        {
            // Same default and cast rule as the color level.
            get { return (long) msg_.Get(ComxInkPercentageRspMsg.Key.InkLevelPhotoBlack, (long)(0)); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.InkLevelPhotoBlack, value); }
        }

        public bool IsPhotoCartridge
        {
            // Reads false when unset, so a failed reply also reports no photo cartridge.
            get { return (bool) msg_.Get(ComxInkPercentageRspMsg.Key.IsPhotoCartridge, (bool)(false)); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.IsPhotoCartridge, value); }
        }

        public string InkGaugeBitmapTypeColor
        {
            // When unset this reads Regular, but the component always sets both gauge types.
            get { return (string)msg_.Get(ComxInkPercentageRspMsg.Key.InkGaugeBitmapTypeColor, BitmapType.Regular); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.InkGaugeBitmapTypeColor, value); }
        }

        public string InkGaugeBitmapTypePhotoBlack
        {
            get { return (string)msg_.Get(ComxInkPercentageRspMsg.Key.InkGaugeBitmapTypePhotoBlack, BitmapType.Regular); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.InkGaugeBitmapTypePhotoBlack, value); }
        }

        public string ReturnCode
        {
            // Holds the name of a ReturnCode value as text, not its number, and reads empty when
            // never set.
            get { return (string) msg_.Get(ComxInkPercentageRspMsg.Key.ReturnCode, ""); }
            set { msg_.Set(ComxInkPercentageRspMsg.Key.ReturnCode, value); }
        }

        void Validate(GenericMessage msg)
        {
            this.MustEqual(msg.Id, ComxInkPercentageRspMsg.Key.Id, 
                "Incorrect message ID (expected MSG_COMX_INK_PERCENTAGE_RSP but found " +
                msg.Id + ")");
        }

        void MustEqual(string a, string b, string errorMessage)
        {
            // The XOR catches a single null ID, and any other mismatch is caught by the ordinal
            // Equals.
            if ((a == null) ^ (b == null) || !a.Equals(b))
            {
                throw new Exception(errorMessage);
            }
        }
    }
}
