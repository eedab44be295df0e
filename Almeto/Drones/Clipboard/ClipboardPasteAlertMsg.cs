/*
 * Typed view over a GenericMessage with id MSG_CLIPBOARD_PASTE_ALERT that reports the outcome of a
 * paste. Each property reads or writes one key of the wrapped message. The implicit conversion
 * hands that message on wherever a GenericMessage is expected. The parameterless constructor
 * starts an empty message with the id set. Wrapping a received message first checks its id and
 * that it carries a return code.
 */
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    public class ClipboardPasteAlertMsg : BaseMsg
    {
        /// <summary>
        /// Key.Id is the message id. The other constants are the field names inside the message.
        /// </summary>
        public class Key
        {
            public const string Id = "MSG_CLIPBOARD_PASTE_ALERT";
            public const string UniqueId = "UNIQUE_ID";
            public const string Operation = "OPERATION";
            public const string TargetFileName = "TARGET_FILE_NAME";
            public const string SourceFileName = "SOURCE_FILE_NAME";
            public const string ProgressPercentage = "PROGRESS_PERCENTAGE";
            public const string ReturnCode = "RETURN_CODE";
        }
        /// <summary>
        /// Values for Operation. They match the opType strings "COPY_TO" and "CUT_TO" that the
        /// clipboard states record.
        /// </summary>
        public class OperationKey
        {
            public const string CopyTo = "COPY_TO";
            public const string CutTo = "CUT_TO";
        }
        public ClipboardPasteAlertMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public ClipboardPasteAlertMsg(GenericMessage msg)
        {
            // Validation runs before the message is kept, so a rejected message never becomes this
            // wrapper's msg_.
            Validate(msg);
            msg_ = msg;
        }

        private void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect Message Id. (expected " + Key.Id + " But received " + msg.Id);
            // A missing return code, an empty one, or a value that is not a string all fail. The
            // "as" cast turns a non-string into null.
            MustBeSpecified(msg.Get(Key.ReturnCode) as string, "Invalid return code string. Valid return code must be specified.");
        }
        // ----- Special Properites -----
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
                // String getters use "as", so a missing key or a value of another type reads as
                // null, not as an exception.
                return msg_.Get(Key.UniqueId) as string;
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }

        public string SourceFileName
        {
            get
            {
                return msg_.Get(Key.SourceFileName) as string;
            }
            set
            {
                msg_.Set(Key.SourceFileName, value);
            }
        }

        public string TargetFileName
        {
            get
            {
                return msg_.Get(Key.TargetFileName) as string;
            }
            set
            {
                msg_.Set(Key.TargetFileName, value);
            }
        }

        public string Operation
        {
            get
            {
                return msg_.Get(Key.Operation) as string;
            }
            set
            {
                msg_.Set(Key.Operation, value);
            }
        }

        public int ProgressPercentage
        {
            get
            {
                // Defaults to 0 when the key is missing. The unboxing cast needs a boxed int,
                // which is what the setter stores.
                return (int)msg_.Get(Key.ProgressPercentage, 0);
            }
            set
            {
                msg_.Set(Key.ProgressPercentage, value);
            }
        }

        public string ReturnCode
        {
            get
            {
                return msg_.Get(Key.ReturnCode) as string;
            }
            set 
            {
                msg_.Set(Key.ReturnCode, value);
            }
        }

        public static implicit operator GenericMessage(ClipboardPasteAlertMsg msg)
        {
            // Returns the wrapped msg_ of this wrapper.
            return msg.msg_;
        }
    }
}
