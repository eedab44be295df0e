/*
 * Wraps a GenericMessage with id MSG_STATUS_START, giving typed access to session identity,
 * nesting depth, a timeout and the kind of status reporting wanted. Building a fresh instance
 * starts an empty message. Wrapping a received one runs Validate, which checks the id and that any
 * status type present is one of the StatusTypeDef values. The implicit conversion returns the
 * wrapped message for sending.
 */
using System;

using Almeto.Framework.Public;

namespace Almeto.Drones.Common.Messages
{
    public class StatusStartMsg
    {
        public class Key
        {
            public const string Id = "MSG_STATUS_START";
            public const string UniqueId = "UNIQUE_ID";
            public const string SessionId = "SESSION_ID";
            public const string FromService = "FROM_SERVICE";
            public const string FromMsgId = "FROM_MSG_ID";
            public const string NoOfLevelsBelow = "NUM_OF_SUB_LEVELS";
            public const string TimeOutInMillisecond = "TIME_OUT";
            public const string StatusType = "STATUS_TYPE";
        }
        /// <summary>
        /// These are the allowed texts for STATUS_TYPE; ValidateStatusType compares against them
        /// exactly.
        /// </summary>
        public class StatusTypeDef
        {
            public const string Progress = "PROGRESS";
            public const string Raindrop = "RAINDROP";
        }

        GenericMessage msg_;
        public StatusStartMsg()
        {
            msg_ = new GenericMessage( "MSG_STATUS_START" );
        }
        public StatusStartMsg( GenericMessage msg )
        {
            Validate( msg );
            msg_ = msg;
        }
        public static implicit operator GenericMessage( StatusStartMsg msg )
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
        public long NoOfLevelsBelow
        {
            get { return (long) msg_.Get( Key.NoOfLevelsBelow, (long) 0 ); }
            set { msg_.Set( Key.NoOfLevelsBelow, value ); }
        }
        public long TimeOutInMillisecond
        {
            // The default is 60 * 1000 = 60000 milliseconds. The cast applies to 60, so the
            // product is a long and matches the unboxing in the getter.
            get { return (long) msg_.Get( Key.TimeOutInMillisecond, (long) 60 * 1000 ); }
            set { msg_.Set( Key.TimeOutInMillisecond, value ); }
        }
        public string StatusType
        {
            // The default is Progress. The setter stores any string; only messages wrapped through
            // the GenericMessage constructor have their type checked.
            get { return (string) msg_.Get( Key.StatusType, StatusTypeDef.Progress ); }
            set { msg_.Set( Key.StatusType, value ); }
        }
        void Validate( GenericMessage msg )
        {
            MustEqual( msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")" );
            ValidateStatusType( msg, "Incorrect status_type" );
        }
        void MustEqual( string a, string b, string errorMessage )
        {
            if ( ( a == null ^ b == null ) || !a.Equals( b ) )
            {
                throw new Exception( errorMessage );
            }
        }
        void ValidateStatusType( GenericMessage msg, string errorMessage )
        {
            // A non-string value here throws InvalidCastException rather than the Exception below.
            string type = (string) msg.Get( Key.StatusType );
            // Null and empty mean no type was given, and they pass. Otherwise the match is
            // case-sensitive, so "progress" throws while "PROGRESS" and "RAINDROP" pass.
            if ( type != null &&
                !type.Equals( String.Empty ) &&
                !type.Equals( StatusTypeDef.Raindrop ) &&
                !type.Equals( StatusTypeDef.Progress ) )
            {
                throw new Exception( errorMessage );
            }
        }
    }
}
