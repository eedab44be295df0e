namespace Almeto.Drones.Common.Messages
{
    using System;
    using Almeto.Framework.Public;

    /// <summary>
    /// Typed view over a document thumbnail request: the document and the thumbnail's size.
    /// Wrapping throws unless the id matches and a file name is given.
    /// </summary>
    public class DocumentThumbnailThumbnailReqMsg
    {
        public class Key
        {
            public const string Id = "MSG_DOC_THUMBNAIL_THUMBNAIL_REQ";
            public const string UniqueId = "UNIQUE_ID";
            public const string FileName = "FILE_NAME";
            public const string Height = "HEIGHT";
            public const string Width = "WIDTH";
        }

        GenericMessage msg_;

        /// <summary>
        /// Throws if the ID is not MSG_DOC_THUMBNAIL_THUMBNAIL_REQ or FILE_NAME is missing.
        /// </summary>
        public DocumentThumbnailThumbnailReqMsg(GenericMessage msg)
        {
            this.Validate(msg);
            this.msg_ = msg;
        }

        public string UniqueId
        {
            get { return msg_.Get(Key.UniqueId, ""); }
        }

        public string FileName
        {
            get { return msg_.Get(Key.FileName, ""); }
        }

        /// <summary>
        /// The height as text, whatever type it was sent as; empty when not given.
        /// </summary>
        public string Height
        {
            get { return msg_.Get(Key.Height, ""); }
        }

        /// <summary>
        /// The width as text, whatever type it was sent as; empty when not given.
        /// </summary>
        public string Width
        {
            get { return msg_.Get(Key.Width, ""); }
        }

        void Validate(GenericMessage msg)
        {
            if (msg.Id != Key.Id)
            {
                throw new Exception("Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
            }
            if (msg.Get(Key.FileName) == null)
            {
                throw new Exception("The document's file name must be specified");
            }
        }
    }
}
