/*
 * Wraps a generic message that requests image information, reading and writing its file name and
 * unique id through string keys. The message-taking constructor checks the id and the file name
 * before keeping the message, and the implicit conversion gives the wrapped message back for
 * sending.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    public class ImageMgrImageInfoReqMsg
    {
        public class Key
        {
            public const string Id = "MSG_IMAGE_MGR_IMAGE_INFO_REQ";
            public const string FileName = "FILE_NAME";
            public const string UniqueId = "UNIQUE_ID";
        }

        /// <summary>
        /// Nothing is validated here, so the file name and unique id stay unset until the
        /// properties are assigned.
        /// </summary>
        public ImageMgrImageInfoReqMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public ImageMgrImageInfoReqMsg(GenericMessage msg)
        {
            Validate (msg);
            msg_ = msg;
        }

        public string Id
        {
            get { return msg_.Id; }
        }

        public string UniqueId
        {
            // The cast to string throws if a non-string value was stored under this key.
            get { return (string)msg_.Get(Key.UniqueId,""); }
            set { msg_.Set(Key.UniqueId, value); }
        }
        public string FileName
        {
            get { return (string)msg_.Get(Key.FileName,""); }
            set { msg_.Set(Key.FileName, value); }
        }
        private void Validate(GenericMessage msg)
        {
           MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
           MustBeSpecified(msg.Get(Key.FileName), "When retrieving information on image, the file name must be specified");
        }
        private void MustBeSpecified(object input, string errorMessage)
        {
            if (input == null )
            {
                throw new Exception(errorMessage);
            }
        }
        private void MustEqual(string a, string b, string errorMessage)
        {
            if ((a == null) ^ (b == null) || (!a.ToUpperInvariant().Equals(b.ToUpperInvariant())))
            {
                throw new Exception(errorMessage);
            }
        }
        #region Conversion Operators
        public static implicit operator GenericMessage(ImageMgrImageInfoReqMsg msg)
        {
            return msg.msg_;
        }
        #endregion

        private GenericMessage msg_;
    }
}
