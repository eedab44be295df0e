/*
 * Typed view over a GenericMessage with id MSG_IMAGE_MGR_COPY_REQ that carries a file name, a new
 * name and a unique id. Getters return "" for a missing key. Their direct string cast throws
 * InvalidCastException if a value of another type is stored. Wrapping a received message checks
 * the id without regard to case and requires FileName and NewName to be non-null. Empty strings
 * pass that check.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Almeto.Drones.Common;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    internal class ImageMgrCopyReqMsg
    {
        public class Key
        {
            public const string Id = "MSG_IMAGE_MGR_COPY_REQ";
            public const string FileName = "FILE_NAME";
            public const string NewName = "NEW_NAME";
            public const string UniqueId = "UNIQUE_ID";
        }

        private GenericMessage msg_;

        public ImageMgrCopyReqMsg()
        {
            // Same text as Key.Id, so a message built here passes Validate.
            msg_ = new GenericMessage("MSG_IMAGE_MGR_COPY_REQ");
        }

        public ImageMgrCopyReqMsg(GenericMessage msg)
        {
            Validate(msg);
            msg_ = msg;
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
                // The default "" covers a missing key. A stored value that is not a string makes
                // the cast throw.
                return (string)msg_.Get(Key.UniqueId, "");
            }
            set
            {
                msg_.Set(Key.UniqueId, value);
            }
        }
        public string FileName
        {
            get
            {
                return (string)msg_.Get(Key.FileName, "");
            }
            set
            {
                msg_.Set(Key.FileName, value);
            }
        }
        public string NewName
        {
            get
            {
                return (string)msg_.Get(Key.NewName, "");
            }
            set
            {
                msg_.Set(Key.NewName, value);
            }
        }

        private void Validate(GenericMessage msg)
        {
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
            // Only a null value from Get fails. A stored "" is accepted.
            MustBeSpecified(msg.Get(Key.FileName), "When retrieving information on image, the file name must be specified");
            MustBeSpecified(msg.Get(Key.NewName), "When retrieving information on image, the file name must be specified");
        }

        /// <summary>
        /// Only null fails. Unlike the string checks in the other message classes, an empty string
        /// passes.
        /// </summary>
        private void MustBeSpecified(object input, String errorMessage)
        {
            if (input == null)
            {
                throw new Exception(errorMessage);
            }
        }

        private void MustEqual(string a, string b, string errorMessage)
        {
            // Both sides are upper-cased before comparing, so "msg_image_mgr_copy_req" is accepted
            // as the id.
            if ((a == null) ^ (b == null) || !a.ToUpperInvariant().Equals(b.ToUpperInvariant()))
            {
                throw new Exception(errorMessage);
            }
        }

        public static implicit operator GenericMessage(ImageMgrCopyReqMsg msg)
        {
            return msg.msg_;
        }
    }
}
