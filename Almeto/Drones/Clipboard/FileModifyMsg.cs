/*
 * Typed view over a GenericMessage with id MSG_FILE_MODIFY that describes a file operation. Each
 * property reads or writes one key. Getters fall back to an empty list, an empty string, false or
 * -1 when a key is missing or holds a value of another type. Operation and Options come back
 * upper-cased, so callers can compare them with the Operations and Option constants whatever
 * casing the sender used. Wrapping a received message checks only its id.
 */
using System;
using System.Collections;

using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    public class FileModifyMsg
    {
        /// <summary>
        /// Compare these with the Operation getter, which upper-cases the stored value. A stored
        /// "move" reads as "MOVE" and matches Move.
        /// </summary>
        public class Operations
        {
            public const string Move = "MOVE";
            public const string Copy = "COPY";
            public const string Delete = "DELETE";
            public const string Rename = "RENAME";
            public const string Create = "CREATE";
        }

        /// <summary>
        /// Compare with the upper-cased Options getter. A stored "f" reads as "F" and matches
        /// Force.
        /// </summary>
        public class Option
        {
            public const string Force = "F";
            public const string Recursive = "R";
        }

        public class Key
        {
            public const string Id = "MSG_FILE_MODIFY";
            public const string NameList = "NAME_LIST";
            public const string IsGallery = "IS_GALLERY";
            public const string IsDirectory = "IS_DIRECTORY";
            public const string Options = "OPTIONS";
            public const string Operation = "OPERATION";
            public const string UniqueId = "UNIQUE_ID";
            public const string NewName = "NEW_NAME";
            public const string TimeModified = "TIME_MODIFIED";
        }

        /// <summary>
        /// Set once in a constructor. Every property reads or writes through it.
        /// </summary>
        private GenericMessage msg_;

        public FileModifyMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public FileModifyMsg(GenericMessage msg)
        {
            Validate(msg);
            msg_ = msg;
        }

        // ----- Special Properites -----

        public string Id
        {
            get
            {
                // Returns the constant, not the wrapped message's own id. For a received message
                // the two agree, because Validate requires it.
                return Key.Id;
            }
        }
        public ArrayList NameList
        {
            get
            {
                // The default covers a missing key. The "as" cast turns a non-list value into
                // null, which the check below replaces, so callers never see null.
                ArrayList names = msg_.Get(Key.NameList, new ArrayList()) as ArrayList;
                if (names == null)
                {
                    return new ArrayList();
                }
                return names;
            }
            set
            {
                msg_.Set(Key.NameList, value);
            }
        }
        public string Operation
        {
            get
            {
                string operation = msg_.Get(Key.Operation, string.Empty) as string;
                if (operation == null)
                {
                    return string.Empty;
                }
                // Upper-cased with the invariant culture, so the result does not depend on the
                // machine's locale.
                return operation.ToUpperInvariant();
            }
            set
            {
                msg_.Set(Key.Operation, value);
            }
        }
 
        public string NewName
        {
            get
            {
                string nname = msg_.Get(Key.NewName, string.Empty) as string;
                if (nname == null)
                {
                    return string.Empty;
                }
                return nname;
            }
            set
            {
                msg_.Set(Key.NewName, value);
            }
        }

        public bool IsGallery
        {
            get
            {
                object result = msg_.Get(Key.IsGallery, false);
                // Only a stored bool true yields true. A missing key gives the default false, and
                // another type, such as the string "true", also reads as false.
                return (result is bool) && ((bool)result);
            }
            set
            {
                msg_.Set(Key.IsGallery, value);
            }
        }
        public bool IsDirectory
        {
            get
            {
                object result = msg_.Get(Key.IsDirectory, false);
                return (result is bool) && ((bool)result);
            }
            set
            {
                msg_.Set(Key.IsDirectory, value);
            }
        }
        public string Options
        {
            get
            {
                string options = msg_.Get(Key.Options, string.Empty) as string;
                if (options == null)
                {
                    return string.Empty;
                }
                // Upper-cased in the same way as Operation.
                return options.ToUpperInvariant();
            }
            set
            {
                msg_.Set(Key.Options, value);
            }
        }

        public string Unique_Id
        {
            get
            {
                // Reads the UNIQUE_ID key without any case change.
                string unique_Id = msg_.Get(Key.UniqueId, string.Empty) as string;
                if (unique_Id == null)
                {
                    return string.Empty;
                }
                return unique_Id;
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }
        // ----- System Properties -----
 
        public long TimeModified
        {
            get
            {
                // The default -1 is a boxed int, so it fails "is long" and ends at the -1 below. A
                // stored int also reads as -1. Only a long, as the setter stores, comes back as
                // written.
                object time = msg_.Get(Key.TimeModified, -1);
                if (time is long)
                {
                    return (long)time;
                }
                return -1;
            }
            set
            {
                msg_.Set(Key.TimeModified, value);
            }
        }
        /// <summary>
        /// Only the id is checked. Every field may be absent, and the getters cover that with
        /// defaults.
        /// </summary>
        private static void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id);
        }

        private static void MustEqual(string a, string b, string errorMessage) 
        {
            // The comparison is ordinal and case-sensitive. If exactly one side is null, that
            // counts as a mismatch.
            if ((a == null) ^ (b == null) || !a.Equals(b)) 
            {
                throw new Exception(errorMessage);
            }
        }

        // ----- Conversion Operators -----

        public static implicit operator GenericMessage(FileModifyMsg msg)
        {
            // Returns the wrapped msg_ so the message can be sent wherever a GenericMessage is
            // expected.
            return msg.msg_;
        }
    }
}
