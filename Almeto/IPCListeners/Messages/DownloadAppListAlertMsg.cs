using Almeto.Framework.Public;
using System;

namespace Almeto.IPCListeners.Messages
{
   /// <summary>
   /// Summary description for DownloadAppListAlertMsg.
   /// </summary>
   public class DownloadAppListAlertMsg
   {
      public class Key
      {
         public const string        Id                     = "MSG_DOWNLOAD_APP_LIST_ALERT";

         public const string        UniqueId               = "UNIQUE_ID";
         public const string        DeviceName             = "DEVICE_NAME";
         public const string        ReturnCode             = "RETURN_CODE";
      };

      /// <summary>
      /// Return code values compared against ReturnCode, which is always read in upper case.
      /// </summary>
      public const string           Success                = "ALMETO_SUCCESS";
      public const string           SuccessAppListTruncated = "ALMETO_SUCCESS_APP_LIST_TRUNCATED";
      public const string           Failure                = "ALMETO_FAIL";
      public const string           UserCancel             = "ALMETO_USER_CANCEL";

      private GenericMessage        msg;

      /// <summary>
      /// C'tor to create a new message
      /// </summary>
      public DownloadAppListAlertMsg()
      {
         this.msg = new GenericMessage(Key.Id);
      }

      /// <summary>
      /// C'tor to create a message from a previously unpackaged message
      /// </summary>
      public DownloadAppListAlertMsg(GenericMessage msg)
      {
         Validate(msg);
         this.msg = msg;
      }

      /// <summary>
      /// Validate the contents the message
      /// </summary>
      private static void Validate(GenericMessage msg)
      {
         // MSG_ID is mandatory and must equal Key.Id
         MustEqual(msg.Id, Key.Id, "Incorrect message ID (expected " + Key.Id + " but found " + msg.Id + ")");
      }


      /// <summary>
      /// Treats null and empty alike as not specified.
      /// </summary>
      private static void MustBeSpecified(string input, string errorMessage)
      {
         if (input == null  ||  input.Length == 0)
            throw new Exception(errorMessage);
      }


      private static void MustEqual(string a, string b, string errorMessage)
      {
         if (((a == null) ^ (b == null))
                ||
             ((a != null) && (b != null) && !a.Equals(b)))
            throw new Exception( errorMessage);
      }
      
      
      //--------------------------------------------
      // Operator overloads
      //--------------------------------------------
      public static implicit operator GenericMessage(DownloadAppListAlertMsg msg)
      {
         // Conversion re-checks the identity, so the alert cannot be sent out with an ID that does
         // not match Key.Id.
         DownloadAppListAlertMsg.Validate(msg.msg);
         return msg.msg;
      }


      //--------------------------------------------
      // Properties
      //--------------------------------------------
      /// <summary>
      /// The id for this message 
      /// </summary>
      public string Id
      {
         get { return this.msg.Id; }
      }

      /// <summary>
      /// A unique id to ensure messages are delivered and processed - can be any string
      /// </summary>
      public string UniqueId
      {
         get { return (string)this.msg.Get(Key.UniqueId, string.Empty); }
         set { this.msg.Set(Key.UniqueId, value); }
      }

      /// <summary>
      /// which device to talk to
      /// Must be a valid device name (probably consisting of a string prefix followed by a POSIX path
      /// which is the actual location of the device)
      /// </summary>
      public string DeviceName
      {
         get { return (string)this.msg.Get(Key.DeviceName, string.Empty); }
         set { this.msg.Set(Key.DeviceName, value); }
      }

      public string ReturnCode
      {
         // Upper-casing lets mixed-case codes such as "almeto_fail" compare equal to the constants
         // above; a missing code reads as an empty string.
         get { return ((string)this.msg.Get(Key.ReturnCode, string.Empty)).ToUpperInvariant(); }
         set { this.msg.Set(Key.ReturnCode, value); }
      }
   }
}
