using System;
using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
    /// <summary>
    /// Raises the shutdown count under SHUTDOWN_ID. Both constructors require a non-empty ID.
    /// </summary>
    public class ShutdownIncrementCountMsg
    {
        public class Key
        {
            public const string Id = "MSG_SHUTDOWN_INCREMENT_COUNT";
            public const string UniqueId = "UNIQUE_ID";
            public const string ShutdownId = "SHUTDOWN_ID";
        }
        
        /**
             * ctor
             * @param shutdownId The shutdown id.
             * @returns nothing
             */
        public ShutdownIncrementCountMsg(string shutdownId)
        {
            // The message is built before the check, but the constructor throws on a bad ID, so
            // the caller never gets a message without one.
            msg_ = new GenericMessage(Key.Id);

            // Both null and "" are rejected. The listeners pass ToString(), which is never empty.
            if (shutdownId == null || shutdownId == string.Empty)
            {
                throw new System.Exception("Shutdown Id cannot be null or an empty string");
            }

            ShutdownId = shutdownId;
                        
        }

        /**
         * @brief Initialize and create a message based on a message.
         * @param msg
         * @returns nothing
         */
        public ShutdownIncrementCountMsg(GenericMessage msg)
        {
            // Validation runs before the message is stored, so a rejected message is never
            // wrapped.
            Validate(msg);
            msg_ = msg;
        }

        /**
         * @brief Covnert into a GenericMessage.
         * @param nothing
         * @returns a generic message
         */
        public static implicit operator GenericMessage(ShutdownIncrementCountMsg msg)
        {
            // Returns the wrapped instance itself, so later Set calls on the wrapper show up in
            // the converted message.
            return (msg.msg_);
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
            // A missing UNIQUE_ID reads back as an empty string.
            get { return ((string)(msg_.Get(Key.UniqueId, string.Empty))); }
            set { msg_.Set(Key.UniqueId, value); }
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


        /**
         * @brief A helper function to validate the specific data in the message.
         * @param msg The message.
         * @returns nothing.
         * @exception Will thrown an exception if the message is not a valid message
         */
        private static void Validate(GenericMessage msg)
        {
            // message ID must match
            MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");            

            // ShutdownId must be specified
            MustBeSpecified(msg.Get(Key.ShutdownId) as string, Key.ShutdownId + " is a required field");
        }

        /**
         * @brief A helper function to check if an input is empty.
         * @param input The input string
         * @param errorMessage The error message
         * @returns nothing.
         * @exception Will thrown an exception if the input is invalid.
        */
        private static void MustBeSpecified(string input, string errorMessage)
        {
            // Both null and "" count as not specified.
            if (input == null || input.Length == 0)
            {
                throw new System.Exception(errorMessage);
            }
        }

        /**
         * @brief A helper function to check if two strings are equal.
         * @param a A string
         * @param b A string
         * @param errorMessage The error message
         * @returns nothing.
         * @exception Will thrown an exception if the a and b are not equal.
        */
        private static void MustEqual(string a, string b, string errorMessage)
        {
            // This throws when exactly one side is null or when an ordinal, case-sensitive compare
            // differs.
            if (((a == null) ^ (b == null)) || (!a.Equals(b)))
            {
                throw new System.Exception(errorMessage);
            }
        }
        
        // state        
        GenericMessage msg_;
                
    }
}
