namespace Almeto.IPCListeners.Messages
{
	using System;
	using Almeto.Framework.Public;

	/// <summary>
	/// Generic message to send to a "device"
	/// </summary>
	public class MCMPostTaskSilentMsg
   {
      public class Key
      {
         public const string Id = "MSG_MCM_POST_TASK_SILENT";
         public const string UniqueId              = "UNIQUE_ID";
         public const string Operation             = "OPERATION";
         public const string IsDirectory           = "IS_DIRECTORY";
         public const string SourceList            = "SOURCE_LIST";
      }
      
      
      private GenericMessage msg_;

      /// <summary>
      /// C'tor for new messages to be sent
      /// </summary>
      public MCMPostTaskSilentMsg()
      {
         this.msg_ = new GenericMessage(Key.Id);
      }
      
      /// <summary>
      /// C'tor to create a message from a previously validated message.
      /// </summary>
      public MCMPostTaskSilentMsg(GenericMessage msg)
      {
         // Only the ID is checked; Operation, IsDirectory and SourceList may be absent or of any
         // type.
         Validate(msg);
         msg_ = msg;
      }
      
      
      //--------------------------------------------
      // Operator overloads
      //--------------------------------------------
      public static implicit operator GenericMessage(MCMPostTaskSilentMsg msg)
      {
         return msg.msg_;
      }
      
      public string Id { get { return this.msg_.Id; } }
      
      /// <summary>
      /// A unique id to ensure messages are delivered and processed - can be any string
      /// </summary>
      public string UniqueId
      {
         get { return (string)this.msg_.Get(Key.UniqueId, ""); }
         set { this.msg_.Set(Key.UniqueId, value); }
      }
      
      /// <summary>
      /// Operation to perform.  Must be either "MOVE" or "COPY".
      /// </summary>
      public string Operation
      {
         get { return (string)this.msg_.Get(Key.Operation, ""); }
         set { this.msg_.Set(Key.Operation, value); }
      }
      
      /// <summary>
      /// True if working with directories.  False if working with files.
      /// </summary>
      public bool IsDirectory
      {
         // Throws on the cast if the field holds anything other than a boxed bool, such as the
         // string "true".
         get { return (bool)this.msg_.Get(Key.IsDirectory, false); }
         set { this.msg_.Set(Key.IsDirectory, value); }
      }
      
      /// <summary>
      /// 2 element array list of source and destination POSIX paths or NETWORK paths/
      /// </summary>
      public System.Collections.ArrayList SourceList
      {
         // Returns null when absent, so callers must check before indexing the expected two paths.
         get { return (System.Collections.ArrayList)this.msg_.Get(Key.SourceList); }
         set { this.msg_.Set(Key.SourceList, value); }
      }


      //--------------------------------------------
      // Private methods
      //--------------------------------------------
      /// <summary>
      /// Verify everything is OK with the message
      /// </summary>
      /// <param name="msg">The message to validate</param>
      private void Validate(GenericMessage msg)
      {
         // MSG_ID is mandatory and must equal Key.Id
         MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
      }
      
      
      //--------------------------------------------
      // Private methods
      //--------------------------------------------
      private void MustEqual(string a, string b, string errorMessage)
      {
         // Two null IDs pass this check; exactly one null or differing text throws.
         if (((a == null) ^ (b == null))
                ||
             ((a != null) && (b != null) && !a.Equals(b)))
            throw new Exception( errorMessage);
      }
   }
}
