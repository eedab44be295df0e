/*
 * Wraps a GenericMessage with id MSG_STATUS_ALERT, mapping each keyed field to a typed property.
 * Callers either build a fresh alert and fill it through the setters, or wrap a received message,
 * which is checked only for its id. The implicit conversion returns the wrapped message for
 * passing on. Each getter passes Get the default it reads for that field.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    public class StatusAlertMsg
    {
        public class Key
        {
            public const string Id = "MSG_STATUS_ALERT";
            public const string UniqueId = "UNIQUE_ID";
            public const string SessionId = "SESSION_ID";
            public const string FromService = "FROM_SERVICE";
            public const string FromMsgId = "FROM_MSG_ID";
            public const string ProgressPercentage = "PROGRESS_PERCENTAGE";
            public const string StatusType = "STATUS_TYPE";
            public const string ReturnCode = "RETURN_CODE";
        }

        GenericMessage msg_;
        public StatusAlertMsg()
        {
            msg_ = new GenericMessage( "MSG_STATUS_ALERT" );
        }
        /// <summary>
        /// Only the id is checked. A field holding the wrong type surfaces later, as an
        /// InvalidCastException from its getter.
        /// </summary>
        public StatusAlertMsg( GenericMessage msg )
        {
            Validate( msg );
            msg_ = msg;
        }
        public static implicit operator GenericMessage( StatusAlertMsg msg )
        {
            return msg.msg_;
        }
        public string Id
        {
            get { return msg_.Id; }
        }
        public string UniqueId
        {
            get { return (string) msg_.Get( Key.UniqueId, "" ); }
            set { msg_.Set( Key.UniqueId, value ); }
        }
        public string SessionId
        {
            get { return (string) msg_.Get( Key.SessionId, "" ); }
            set { msg_.Set( Key.SessionId, value ); }
        }
        public string FromService
        {
            get { return (string) msg_.Get( Key.FromService, "" ); }
            set { msg_.Set( Key.FromService, value ); }
        }
        public string FromMsgId
        {
            get { return (string) msg_.Get( Key.FromMsgId, "" ); }
            set { msg_.Set( Key.FromMsgId, value ); }
        }
        public long ProgressPercentage
        {
            // The stored value must be a boxed long, because unboxing another numeric type such as
            // an int throws. The setter stores whatever it is given, so values outside 0–100 pass
            // through.
            get { return (long) msg_.Get( Key.ProgressPercentage, (long) 0 ); }
            set { msg_.Set( Key.ProgressPercentage, value ); }
        }
        public string StatusType
        {
            // The default is PROGRESS, the same text as StatusStartMsg.StatusTypeDef.Progress, but
            // this class accepts any string.
            get { return (string) msg_.Get( Key.StatusType, "PROGRESS" ); }
            set { msg_.Set( Key.StatusType, value ); }
        }
        public string ReturnCode
        {
            get { return (string) msg_.Get( Key.ReturnCode, "" ); }
            set { msg_.Set( Key.ReturnCode, value ); }
        }
        void Validate( GenericMessage msg )
        {
            MustEqual( msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")" );
        }
        void MustEqual( string a, string b, string errorMessage )
        {
            if ( ( a == null ^ b == null ) || !a.Equals( b ) )
            {
                throw new Exception( errorMessage );
            }
        }
    }
}
