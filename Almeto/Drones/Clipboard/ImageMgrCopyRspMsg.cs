/*
 * Wraps a generic message carrying an image-copy response, exposing its file name, unique id and
 * return code as typed properties over string keys. Building from an existing message validates it
 * first, and the implicit conversion hands the wrapped message back for sending.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
    class ImageMgrCopyRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_IMAGE_MGR_COPY_RSP";
            public const string FileName = "FILE_NAME";
            public const string UniqueId = "UNIQUE_ID";
            public const string ReturnCode = "RETURN_CODE";
        }

        public ImageMgrCopyRspMsg()
        {
            msg_ = new GenericMessage(Key.Id);
        }

        public ImageMgrCopyRspMsg(GenericMessage msg)
        {
            // Validation runs before the field is assigned, so a message with the wrong id or no
            // file name throws and no wrapper is built.
            Validate(msg);

            msg_ = msg;
        }

        public string Id
        {
            get { return msg_.Id; }
        }
        public string UniqueId
        {
            get { return (string)msg_.Get(Key.UniqueId,""); }
            set { msg_.Set(Key.UniqueId, value); }
        }

        public string FileName
        {
            get { return (string)msg_.Get(Key.FileName,""); }
            set { msg_.Set(Key.FileName, value); }
        }

        public string ReturnCode
        {
            get { return (string)msg_.Get(Key.ReturnCode,""); }
            set { msg_.Set(Key.ReturnCode, value); }
        }
        
        private void Validate(GenericMessage msg)
        {
           MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
           MustBeSpecified(msg.Get(Key.FileName), "When retrieving information on image, the file name must be specified");
        }
        private void MustBeSpecified(object input, string errorMessage)
        {
            // Only null is rejected here; an empty file name still passes.
            if (input == null)
            {
                throw new Exception(errorMessage);
            }
        }
        private void MustEqual(string a, string b, string errorMessage)
        {
            // The id check ignores case: an id of "msg_image_mgr_copy_rsp" matches, while a null
            // on exactly one side throws.
            if ((a == null) ^ (b == null) || (!a.ToUpperInvariant().Equals(b.ToUpperInvariant())))
            {
                throw new Exception(errorMessage);
            }
        }
        #region Conversion Operators
        public static implicit operator GenericMessage(ImageMgrCopyRspMsg msg)
        {
            return msg.msg_;
        }
        #endregion

        private GenericMessage msg_;
    }
}
