using System;
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
    
     /// <summary>
     /// A typed wrapper for MSG_POST_SCAN_OPERATION_SILENT. Only the message ID is validated; every
     /// other field is optional.
     /// </summary>
     public class PostScanOperationSilentMsg
     {			
	    public class Key
	    {
		    public const string Id = "MSG_POST_SCAN_OPERATION_SILENT";
		    public const string UniqueId = "UNIQUE_ID";
		    public const string DeviceName = "DEVICE_NAME";	    
		    public const string NameList = "NAME_LIST";	 
            public const string ShutdownId = "SHUTDOWN_ID";   
	    }
        
        /**
        * ctor
        * @param NONE
        * @returns nothing
        */
        public PostScanOperationSilentMsg()
        {
            // A message made here has every field unset, and each getter returns its default.
            msg_ = new GenericMessage(Key.Id);
        }

        /**
         * @brief Initialize and create a message based on a message.
         * @param msg
         * @returns nothing
         */
         public PostScanOperationSilentMsg(GenericMessage msg)
        {
            // Only the ID is checked here, so a message without a SHUTDOWN_ID is accepted.
            Validate(msg);
            msg_ = msg;
        }

        /**
         * @brief Covnert into a GenericMessage.
         * @param nothing
         * @returns a generic message
         */
        public static implicit operator GenericMessage(PostScanOperationSilentMsg msg)
        {
            // Returns the wrapped instance itself, so setting UniqueId and ShutdownId afterwards
            // changes the message that is sent.
            return (msg.msg_);
        }        

        /**
         * @brief A helper function to validate the specific data in the message.
         * @param msg The message.
         * @returns nothing.
         * @exception Will thrown an exception if the message is not a valid message
         */
        private void Validate(GenericMessage msg)
        {
            // message ID must match
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");            
        }

        /**
         * @brief A helper function to check if two strings are equal.
         * @param a A string
         * @param b A string
         * @param errorMessage The error message
         * @returns nothing.
         * @exception Will thrown an exception if the a and b are not equal.
        */
        private void MustEqual(string a, string b, string errorMessage)
        {
            // This throws when exactly one side is null or when an ordinal, case-sensitive compare
            // differs.
            if (((a == null) ^ (b == null)) || (!a.Equals(b)))
            {
                throw new System.Exception(errorMessage);
            }
        }

        /**
         * @brief Get the ID for the message.
         * @param msg The message.
         * @returns nothing
         */
        public string Id { get { return (msg_.Id); } }

        /**
         * @brief Gets/Sets to the message's UNIQUE_ID.
         * @param nothing.
         * @returns nothing          
         */
        public string UniqueId
        {
            get { return ((string)(msg_.Get(Key.UniqueId, string.Empty))); }
            set { msg_.Set(Key.UniqueId, value); }
        }

        /**
         * @brief Gets/Sets to the message's DeviceName.
         * @param nothing.
         * @returns nothing          
         */
        public string DeviceName
        {
            // A missing DEVICE_NAME reads back as "".
            get { return ((string)(msg_.Get(Key.DeviceName, ""))); }
            set { msg_.Set(Key.DeviceName, value); }
        }            

        /**
         * @brief Gets/Sets to the message's NameList.
         * @param nothing.
         * @returns nothing          
         */
        public ArrayList NameList
        {
            get
            {
                // A missing key gives a new empty list that is not stored, so adding to it leaves
                // the message unchanged. A stored value of another type gives null.
                ArrayList retVal = msg_.Get(Key.NameList, new ArrayList()) as ArrayList;
                return(retVal);
            }

            set { msg_.Set(Key.NameList, value); }
        }
        
        /**
         * @brief Gets/Sets to the message's SHUTDOWN_ID.
         * @param nothing.
         * @returns nothing          
         */
        public string ShutdownId
        {
            // A missing SHUTDOWN_ID reads back as an empty string.
            get { return ((string)(msg_.Get(Key.ShutdownId, string.Empty))); }
            set { msg_.Set(Key.ShutdownId, value); }
        }
        
        // state
        GenericMessage msg_;
     }
}
