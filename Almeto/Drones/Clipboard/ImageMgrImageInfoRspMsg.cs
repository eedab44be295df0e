/*
 * Wraps a generic message carrying the image manager's reply about one image: undo and redo
 * counts, origin and copy flags, colour depth, filter, modification state, file name, unique id
 * and return code. Each property reads its own key with a fallback and writes straight back to the
 * same message. The message-taking constructor runs Validate first, which needs the expected id
 * and a non-empty string file name.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    /// <summary>
    /// Response carrying image details; missing fields read as defaults such as zero counts,
    /// "COLOR", "PHOTO" and "ALMETO_FAIL".
    /// </summary>
    public class ImageMgrImageInfoRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_IMAGE_MGR_IMAGE_INFO_RSP";
            public const string UndoCount = "UNDO_COUNT";
            public const string RedoCount = "REDO_COUNT";
            public const string IsFromScanner = "IS_FROM_SCANNER";
            public const string DeleteOnDispose = "DELETE_ON_DISPOSE";
            public const string ColorDepth = "COLOR_DEPTH";
            public const string Filter = "FILTER";
            public const string IsCopy = "IS_COPY";
            public const string ReturnCode = "RETURN_CODE";
            public const string FileName = "FILE_NAME";
            public const string IsModified = "IS_MODIFIED";
            public const string UniqueId = "UNIQUE_ID";
        }

        public ImageMgrImageInfoRspMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public ImageMgrImageInfoRspMsg(GenericMessage msg)
        {
            Validate(msg);

            msg_ = msg;
        }
        /// <summary>
        /// Being public, it can also be called on a message without wrapping it; failure is
        /// signalled only by an exception.
        /// </summary>
        public void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");

            // The as-cast turns a non-string value into null, so a file name stored as any other
            // type fails the same way as a missing or empty one.
            MustBeSpecified(msg.Get(Key.FileName) as string, "When retrieving information on image, the file name must be specified");
        }

        public long UndoCount
        {
            // The fallback is boxed as long so the unboxing cast succeeds; a plain 0 would box as
            // int and make the (long) cast throw when the key is missing.
            get { return (long)msg_.Get(Key.UndoCount, (long)0); }
            set { msg_.Set(Key.UndoCount, value); }
        }
        public long RedoCount
        {
            get { return (long)msg_.Get(Key.RedoCount, (long)0); }
            set { msg_.Set(Key.RedoCount, value); }
        }
        public bool IsFromScanner
        {
            // Unboxing casts like this throw if the key holds a value of another type, for example
            // the string "true".
            get { return (bool)msg_.Get(Key.IsFromScanner, false); }
            set { msg_.Set(Key.IsFromScanner, value); }
        }
        public bool DeleteOnDispose
        {
            get { return (bool)msg_.Get(Key.DeleteOnDispose, false); }
            set { msg_.Set(Key.DeleteOnDispose, value); }
        }
        public string ColorDepth
        {
            get { return (string)msg_.Get(Key.ColorDepth, "COLOR"); }
            set { msg_.Set(Key.ColorDepth, value); }
        }
        public string Filter
        {
            get { return (string)msg_.Get(Key.Filter, "PHOTO"); }
            set { msg_.Set(Key.Filter, value); }
        }
        public bool IsCopy
        {
            get { return (bool)msg_.Get(Key.IsCopy, false); }
            set { msg_.Set(Key.IsCopy, value); }
        }
        public string UniqueId
        {
            get { return (string)msg_.Get(Key.UniqueId, ""); }
            set { msg_.Set(Key.UniqueId, value); }
        }

        public string FileName
        {
            get { return (string)msg_.Get(Key.FileName, ""); }
            set { msg_.Set(Key.FileName, value); }
        }

        public string ReturnCode
        {
            get { return (string)msg_.Get(Key.ReturnCode, "ALMETO_FAIL"); }
            set { msg_.Set(Key.ReturnCode, value); }
        }
        public bool IsModified
        {
            get { return (bool)msg_.Get(Key.IsModified, false); }
            set { msg_.Set(Key.IsModified, value); }
        }

        /// <summary>
        /// Unlike the checks in the request and copy-response wrappers, this rejects an empty
        /// string as well as null.
        /// </summary>
        public static void MustBeSpecified(string input, string errorMessage)
        {
            if (input == null || input.Length == 0)
            {
                throw new Exception(errorMessage);
            }
        }
        private void MustEqual(string a, string b, string errorMessage)
        {
            // Case is ignored, so an id differing only in letter case is accepted.
            if ((a == null) ^ (b == null) || (!a.ToUpperInvariant().Equals(b.ToUpperInvariant())))
            {
                throw new Exception(errorMessage);
            }
        }

        private GenericMessage msg_;
    }
}
