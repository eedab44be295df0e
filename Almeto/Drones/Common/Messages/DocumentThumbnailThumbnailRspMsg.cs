/*
 * Builds the reply to a document thumbnail request: a message with the reply id, filled through
 * setters and then handed on as a GenericMessage by the implicit conversion.
 */
namespace Almeto.Drones.Common.Messages
{
    using Almeto.Framework.Public;

    /// <summary>
    /// Typed view over a document thumbnail reply: the image file made for the document and
    /// the DocThumbnailResponseEnum name as the return code.
    /// </summary>
    public class DocumentThumbnailThumbnailRspMsg
    {
        public class Key
        {
            public const string Id = "MSG_DOC_THUMBNAIL_THUMBNAIL_RSP";
            public const string UniqueId = "UNIQUE_ID";
            public const string FileName = "FILE_NAME";
            public const string ImageFileName = "IMAGE_FILE_NAME";
            public const string ReturnCode = "RETURN_CODE";
        }

        GenericMessage msg_;

        public DocumentThumbnailThumbnailRspMsg()
        {
            msg_ = new GenericMessage(DocumentThumbnailThumbnailRspMsg.Key.Id);
        }

        /// <summary>
        /// Returns the wrapped message object, so setters used after the conversion still change
        /// it.
        /// </summary>
        public static implicit operator GenericMessage(DocumentThumbnailThumbnailRspMsg msg)
        {
            return msg.msg_;
        }

        public string UniqueId
        {
            set { msg_.Set(Key.UniqueId, value); }
        }

        public string FileName
        {
            set { msg_.Set(Key.FileName, value); }
        }

        public string ImageFileName
        {
            set { msg_.Set(Key.ImageFileName, value); }
        }

        public string ReturnCode
        {
            // ReturnCode is the only value that can be read back; it is empty text until set.
            get { return msg_.Get(Key.ReturnCode, ""); }
            set { msg_.Set(Key.ReturnCode, value); }
        }
    }
}
