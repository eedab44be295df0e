namespace Almeto.IPCListeners.Messages
{
   using System.Collections;

   using Almeto.Framework.Public;
   
   /// <summary>
   /// Summary description for ScanEndSilentMsg.
   /// </summary>
   public class ScanEndSilentMsg
   {
      public class Key
      {
         public const string Id = "MSG_SCAN_END_SILENT";
         public const string UniqueId = "UNIQUE_ID";
         public const string DeviceName = "DEVICE_NAME";
         public const string NameList = "NAME_LIST";
      }
      
      private GenericMessage msg_;
      private ArrayList emptyNameList_ = new ArrayList();

      /// <summary>
      /// C'tor to create a new message
      /// </summary>
      public ScanEndSilentMsg()
      {
         // Only a constructor for new messages exists, so this wrapper never checks the identity
         // of an incoming message.
         this.msg_ = new GenericMessage(Key.Id);
      }
      
      
      private void Validate()
      {
      }
      
      
      //--------------------------------------------
      // Operator overloads
      //--------------------------------------------
      public static implicit operator GenericMessage(ScanEndSilentMsg msg)
      {
         // Hands out the wrapped message itself, so later property sets on this wrapper also
         // change the converted message.
         return msg.msg_;
      }
      
      
      //--------------------------------------------
      // Properties
      //--------------------------------------------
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
      /// which device to talk to
      /// Must be a valid device name (probably consisting of a string prefix followed by a POSIX path
      /// which is the actual location of the device)
      /// </summary>
      public string DeviceName
      {
         get { return (string)this.msg_.Get(Key.DeviceName, string.Empty); }
         set { this.msg_.Set(Key.DeviceName, value); }
      }
      
      /// <summary>
      /// ArrayList of device names
      /// Must be an # of valid device names (probably consisting of a string prefix followed by a POSIX path
      /// which is the actual location of the device)
      /// </summary>
      public ArrayList NameList
      {
         // When the field is absent the getter stores the instance's own empty list in the message
         // and returns it, so anything added to it is returned by later reads and carried by the
         // message.
         get
         {
            ArrayList list = (ArrayList)this.msg_.Get(Key.NameList, emptyNameList_);
            this.msg_.Set(Key.NameList, list);
            return list;
         }
         set { this.msg_.Set(Key.NameList, value); }
      }
   }
}
