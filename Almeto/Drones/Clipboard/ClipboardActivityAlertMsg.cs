/*
 * Wraps a GenericMessage with the clipboard activity alert id and exposes typed properties that
 * read and write its named fields. The parameterless constructor starts a new message. The other
 * constructor validates an existing message and then keeps that same instance. The implicit
 * conversion returns the wrapped message, so the wrapper can be passed straight to any
 * GenericMessage handler.
 */
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{

    public class ClipboardActivityAlertMsg : BaseMsg
    {

        public ClipboardActivityAlertMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public ClipboardActivityAlertMsg(GenericMessage msg)
        {
            // Validate runs before msg_ is assigned, so the id check happens before the wrapper
            // stores the incoming message.
            Validate(msg);
            msg_ = msg;
        }

        public void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect Message Id. (expected MSG_CLIPBOARD_ACTIVITY_ALERT But received " + msg.Id);
        }

        public string Id
        {
            get
            {
                return msg_.Id;
            }
        }

        public string UniqueId
        {
            get
            {
                return msg_.Get(Key.UniqueId) as string;
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }

        public bool IsPaste
        {
            get
            {
                // Get is given false as the fallback for a missing IS_PASTE, and the cast expects
                // any stored value to be a bool.
                return (bool)msg_.Get(Key.IsPaste, false);
            }
            set
            {
                msg_.Set(Key.IsPaste, value);
            }
        }

        public ArrayList NameList
        {
            get
            {
                // A new empty ArrayList is the fallback, and the as cast yields null if the stored
                // value is some other type.
                return msg_.Get(Key.NameList, new ArrayList()) as ArrayList;
            }
            set
            {
                msg_.Set(Key.NameList, value);
            }
        }

        public static implicit operator GenericMessage(ClipboardActivityAlertMsg msg)
        {
            return msg.msg_;
        }


        /// <summary>
        /// Key holds the message id and the field names that the properties above read and write.
        /// </summary>
        public class Key
        {
            public const string Id = "MSG_CLIPBOARD_ACTIVITY_ALERT";
            public const string UniqueId = "UNIQUE_ID";
            public const string IsPaste = "IS_PASTE";
            public const string NameList = "NAME_LIST";
        }

    }

}
