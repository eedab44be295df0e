/*
 * Wraps a GenericMessage with id MSG_STATUS_END that carries the unique id, session id and sending
 * service as string properties. The parameterless constructor starts a fresh message, and the
 * other adopts a received one after an id check. The implicit conversion gives the message back.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    public class StatusEndMsg
    {
        public class Key
        {
            public const string Id = "MSG_STATUS_END";
            public const string UniqueId = "UNIQUE_ID";
            public const string SessionId = "SESSION_ID";
            public const string FromService = "FROM_SERVICE";
        }

        GenericMessage msg_;
        public StatusEndMsg()
        {
            msg_ = new GenericMessage( "MSG_STATUS_END" );
        }
        public StatusEndMsg( GenericMessage msg )
        {
            Validate( msg );
            msg_ = msg;
        }
        public static implicit operator GenericMessage( StatusEndMsg msg )
        {
            return msg.msg_;
        }
        public string Id
        {
            get { return msg_.Id; }
        }
        public string UniqueId
        {
            // The explicit cast makes a non-string value under this key throw
            // InvalidCastException; "" is the default handed to Get.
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
        void Validate( GenericMessage msg )
        {
            MustEqual( msg.Id, Key.Id, "Incorrect message ID (expected "+Key.Id+" but found " + msg.Id + ")" );
        }
        void MustEqual( string a, string b, string errorMessage )
        {
            // With the constant id as b, a null a fails the XOR test and throws; otherwise Equals
            // compares ordinally and case-sensitively.
            if ( ( a == null ^ b == null ) || !a.Equals( b ) )
            {
                throw new Exception( errorMessage );
            }
        }
    }
}
