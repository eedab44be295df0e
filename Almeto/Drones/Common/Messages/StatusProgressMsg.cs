/*
 * Wraps a GenericMessage with id MSG_STATUS_PROGRESS, exposing identity fields and a numeric
 * progress value as properties. A sender constructs an empty instance and sets its fields. A
 * receiver wraps an incoming message, which throws unless its id matches, and then reads the
 * fields. Either side converts back implicitly to GenericMessage.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    public class StatusProgressMsg
    {
        public class Key
        {
            public const string Id = "MSG_STATUS_PROGRESS";
            public const string UniqueId = "UNIQUE_ID";
            public const string SessionId = "SESSION_ID";
            public const string FromService = "FROM_SERVICE";
            public const string ProgressPercentage = "PROGRESS_PERCENTAGE";
        }

        GenericMessage msg_;
        public StatusProgressMsg()
        {
            msg_ = new GenericMessage( "MSG_STATUS_PROGRESS" );
        }
        /// <summary>
        /// Validation runs before the field is assigned, so a message with the wrong id is never
        /// wrapped.
        /// </summary>
        public StatusProgressMsg( GenericMessage msg )
        {
            Validate( msg );
            msg_ = msg;
        }
        public static implicit operator GenericMessage( StatusProgressMsg msg )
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
        public long ProgressPercentage
        {
            // The getter unboxes to long, so the value must have been stored as a long, as this
            // setter does; the default is cast to long for the same reason. No range is checked.
            get { return (long) msg_.Get( Key.ProgressPercentage, (long) 0 ); }
            set { msg_.Set( Key.ProgressPercentage, value ); }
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
