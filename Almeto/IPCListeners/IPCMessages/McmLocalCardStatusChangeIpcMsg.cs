using System;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.IPCListeners.IPCMessages
{
   public class McmLocalCardStatusChangeIpcMsg : IPCMessage
   {
      public new class Key
      {
         public const string   Id                  = "IPC_MSG_MCM_LOCAL_CARD_STATUS_CHANGE";    // Valid content

         public const string   DriveLetter         = "DRIVE_NAME";             // Mandatory
         public const string   Event               = "EVENT";             // Mandatory

      }

      public enum DriveEventEnum
      {
         DRIVE_INSERTED,
         DRIVE_REMOVED,
      };

      /// <summary>
      /// Construct this object from a valid XMLReader instance
      /// </summary>
      /// <param name="reader">An XmlReader instance: it must be an ipc_msg</param>
      public McmLocalCardStatusChangeIpcMsg( XmlReader reader)
         : base( reader, Key.Id)
      {
      }

      /// <summary>
      /// Validate the contents of the generic message and throw an exception if something is not quite right
      /// </summary>
      protected override void Validate()
      {
      }

      //--------------------------------------------
      // Properties
      //--------------------------------------------

      /// <summary>
      /// Message ID - must match 'Key.Id'
      /// </summary>
      public string Id
      {
         get { return this.msg.Id; }
         set { this.msg.Id = value; }
      }
      

      public DriveEventEnum Event
      {
         // A missing field reads as DRIVE_INSERTED; any stored text that is not an exact,
         // case-sensitive enum name throws.
         get {  string sVal = (string)this.msg.Get(Key.Event, DriveEventEnum.DRIVE_INSERTED.ToString());
            // The label printed here says DevmonRequest although the value is the drive event.
            System.Console.WriteLine("DevmonRequest = {0}", sVal);
            foreach (DriveEventEnum e in Enum.GetValues(typeof(DriveEventEnum)))
               if (sVal == e.ToString())
                  return e;
            throw new Exception("Invalid McmLocalCardStatusChangeIpcMsg.CardStatus value");
         }
         set {  this.msg.Set( Key.Event, value.ToString()); }
      }
      

      public string DriveLetter
      {
         get { return this.msg.Get( Key.DriveLetter, string.Empty).ToString(); }
         // Only the first character is kept, so "E:\" is stored as "E"; an empty string throws an
         // IndexOutOfRangeException and null throws a NullReferenceException.
         set { this.msg.Set( Key.DriveLetter, value.ToString()[0].ToString()); }
      }
   }
}
