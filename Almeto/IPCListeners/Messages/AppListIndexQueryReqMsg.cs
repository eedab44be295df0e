using System;
using Almeto.Framework.Public;

namespace Almeto.IPCListeners.Messages
{
   /// <summary>
   /// Summary description for AppListIndexQueryReqMsg.
   /// </summary>
   public class AppListIndexQueryReqMsg
   {
      
      public class Key
      {
         public const string Id =         "MSG_APP_LIST_INDEX_QUERY_REQ";
         public const string UniqueId =   "UNIQUE_ID";
         public const string IndexId =   "INDEX_ID";
      }
      
      private GenericMessage msg_;
      public AppListIndexQueryReqMsg( long index)
      {
         this.msg_   = new GenericMessage( Key.Id );
         // Zero is accepted as the first element; a negative index throws before the wrapper
         // exists.
         if (index >= 0)
            this.msg_.Set( Key.IndexId, index );
         else
            throw new Exception("Invalid index in AppListIndexQueryReqMsg c'tor");
      }
      
      public AppListIndexQueryReqMsg( GenericMessage msg)
      {
         Validate( msg);
         this.msg_   = msg;
      }
      
      private void Validate(GenericMessage msg)
      {
         // MSG_ID is mandatory and must equal Key.Id
         this.MustEqual( msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
         // Must contain an IndexId,
         object o = msg.Get(AppListIndexQueryReqMsg.Key.IndexId);
         // An incoming message must carry the index as a boxed long; an int of the same value
         // fails the type check that follows.
         if (o == null)
            throw new Exception("ERROR - app index was not specified");
         // be of type long,
         if (!(o is long))
            throw new Exception("ERROR - app index is not of type 'long'");
         // Must be non-negative.
         long index = (long)o;
         if (index < 0)
            throw new Exception("ERROR - app index is invalid, must be >= 0 and was " + index);
      }
      
      
      //--------------------------------------------
      // Operator overloads
      //--------------------------------------------
      public static implicit operator GenericMessage(AppListIndexQueryReqMsg msg)
      {
         return msg.msg_;
      }
      
      public string Id { get { return this.msg_.Id; } }
      
      /// <summary>
      /// A unique id to ensure messages are delivered and processed - can be any string
      /// </summary>
      public string UniqueId
      {
         get { return (string)this.msg_.Get(Key.UniqueId, string.Empty); }
         set { this.msg_.Set(Key.UniqueId, value); }
      }
      
      /// <summary>
      /// The element of the application list to get.  0-based index.
      /// </summary>
      public long Index
      {
         // No default is given, so if the field was removed or replaced after validation this cast
         // throws.
         get { return (long)this.msg_.Get(Key.IndexId); }
         set { this.msg_.Set(Key.IndexId, value); }
      }
      
      
      private void MustEqual(string a, string b, string errorMessage)
      {
         // Throws when exactly one side is null or both differ; two nulls count as equal.
         if (((a == null) ^ (b == null))
                ||
             ((a != null) && (b != null) && !a.Equals(b)))
            throw new Exception( errorMessage);
      }
   }
}
