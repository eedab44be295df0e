/*
 * Wraps an incoming IPC scan request, built by the base class from an XmlReader and the expected
 * Key.Id, and exposes its string-keyed fields as typed properties. Enum-valued fields are stored
 * as the names of their members and read back by matching the stored name against each member.
 * Numeric fields are read as text and parsed, and every getter falls back to a fixed default when
 * its field is absent. Validate adds no checks, so a malformed value surfaces only when its
 * property is read.
 */
using System;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.IPCListeners.IPCMessages
{
   /// <summary>
   /// Summary description for ScanIpcMsg.
   /// </summary>
   public class ScanIpcMsg : IPCMessage
   {
      public new class Key
      {
         /// <summary>
         /// Key.Id goes to the base constructor; the other keys name fields inside the message, and
         /// getters and setters share these exact strings.
         /// </summary>
         public const string   Id                  = "IPC_MSG_SCAN_START_SILENT";    // MANDATORY Valid content "IPC_MSG_SCAN_START_SILENT"

         public const string   DevmonRequest       = "Devmon_Request";             // Optional.  
         public const string   DeviceName          = "Device_Name";                // Optional.   
         public const string   TransportType       = "Transport_Type";             // Optional.  
         public const string   Pin                 = "Pin";                          // Optional.  Pin/Password for password-enabled scanners.
         public const string   XResolution         = "X_Resolution";                 // Optional.   
         public const string   YResolution         = "Y_Resolution";                 // Optional.  
         public const string   XPos                = "X_Pos";                        // Optional.   
         public const string   YPos                = "Y_Pos";                        // Optional.  
         public const string   XExtent             = "X_Extent";                     // Optional.   
         public const string   YExtent             = "Y_Extent";                     // Optional.  
         public const string   ColorFormat         = "Color_Format";                 // Optional.   
         public const string   ScanContent         = "Scan_Content";                 // Optional.   
         public const string   ButtonId            = "Button_Id";                    // Optional.   
         /// <summary>
         /// Nothing here enforces this pairing: no getter or Validate checks that AppIndex is
         /// present, and it reads as 0 when absent.
         /// </summary>
         public const string   AppIndex            = "App_Index";                    // Mandatory for DevmomRequest 'SCAN_TO_APP'
      }


      /// <summary>
      /// Member names, not numbers, travel in the message: setters store value.ToString() and
      /// getters compare against each name, so renaming a member changes the text read and written
      /// while reordering members does not.
      /// </summary>
      public enum DevmonRequestEnum
      {
         SCAN_TO_APP,
         SEND_APPLIST,
         HOST_BASE_COPY,
      };

      public enum ScanContentEnum
      {
         NO_CONTENT,
         TEXT,
         PHOTO,
         MIXED,
         NEWSPAPER
      };

      public enum TransportTypeEnum
      {
         SC_TRANSPORT_LOCAL,
         SC_TRANSPORT_NETWORK
      };

      public enum ColorFormatEnum
      {
         THRESHOLD,
         GRAYSCALE,
         COLOR
      };


      /// <summary>
      /// Construct this object from a valid XMLReader instance
      /// </summary>
      /// <param name="reader">An XmlReader instance: it must be an ipc_msg</param>
      public ScanIpcMsg( XmlReader reader)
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

      /// <summary>
      /// An absent field reads as SCAN_TO_APP. A stored "SEND_APPLIST" matches the second member
      /// and is returned, while "send_applist" matches none because the comparison is exact and
      /// case-sensitive, so the getter throws. Each read also writes the raw text to the console.
      /// </summary>
      public DevmonRequestEnum DevmonRequest
      {
         get {  string sVal = (string)this.msg.Get(Key.DevmonRequest, DevmonRequestEnum.SCAN_TO_APP.ToString());
            System.Console.WriteLine("DevmonRequest = {0}", sVal);
            foreach (DevmonRequestEnum e in Enum.GetValues(typeof(DevmonRequestEnum)))
               if (sVal == e.ToString())
                  return e;
            throw new Exception("Invalid IpcMsgScan.DevmonRequest value");
         }
         set {  this.msg.Set( Key.DevmonRequest, value.ToString()); }
      }

      public ColorFormatEnum ColorFormat
      {
         // Same scheme as DevmonRequest, defaulting to COLOR, but nothing is written to the
         // console.
         get {  string sVal = (string)this.msg.Get(Key.ColorFormat, ColorFormatEnum.COLOR.ToString());
            foreach (ColorFormatEnum e in Enum.GetValues(typeof(ColorFormatEnum)))
               if (sVal == e.ToString())
                  return e;
            throw new Exception("Invalid IpcMsgScan.ColorFormat value");
         }
         set {  this.msg.Set( Key.ColorFormat, value.ToString()); }
      }

      public ScanContentEnum ScanContent
      {
         get {  string sVal = (string)this.msg.Get(Key.ScanContent, ScanContentEnum.NO_CONTENT.ToString());
            System.Console.WriteLine("ScanContent = {0}", sVal);
            foreach (ScanContentEnum e in Enum.GetValues(typeof(ScanContentEnum)))
               if (sVal == e.ToString())
                  return e;
            throw new Exception("Invalid IpcMsgScan.ScanContent value");
         }
         set {  this.msg.Set( Key.ScanContent, value.ToString()); }
      }

      public TransportTypeEnum TransportType
      {
         get {  string sVal = (string)this.msg.Get(Key.TransportType, TransportTypeEnum.SC_TRANSPORT_LOCAL.ToString());
            System.Console.WriteLine("TransportType = {0}", sVal);
            foreach (TransportTypeEnum e in Enum.GetValues(typeof(TransportTypeEnum)))
               if (sVal == e.ToString())
                  return e;
            throw new Exception("Invalid IpcMsgScan.TransportType value");
         }
         set {  this.msg.Set( Key.TransportType, value.ToString()); }
      }
      

      public string DeviceName
      {
         // The cast expects a string; an absent name reads as "NO DEVICE" rather than empty.
         get { return (string)this.msg.Get(Key.DeviceName, "NO DEVICE"); }
         set { this.msg.Set( Key.DeviceName, value); }
      }


      public long AppIndex
      {
         // Reading through text accepts any stored numeric type: a stored long 3 becomes "3" and
         // parses to 3. Int32.Parse limits reads to the int range, so a value above 2147483647
         // stored by the setter throws OverflowException on read, and non-numeric text throws
         // FormatException.
         get { string sz = Convert.ToString(this.msg.Get(Key.AppIndex, 0));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.AppIndex, value); }
      }

      public long XResolution
      {
         // Absent resolutions default to 600 in each direction, while position and extent fields
         // default to 0.
         get { string sz = Convert.ToString(this.msg.Get(Key.XResolution, 600));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.XResolution, value); }
      }

      public long YResolution
      {
         get { string sz = Convert.ToString(this.msg.Get(Key.YResolution, 600));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.YResolution, value); }
      }

      public long XPos
      {
         get { string sz = Convert.ToString(this.msg.Get(Key.XPos, 0));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.XPos, value); }
      }

      public long YPos
      {
         get { string sz = Convert.ToString(this.msg.Get(Key.YPos, 0));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.YPos, value); }
      }

      public long XExtent
      {
         get { string sz = Convert.ToString(this.msg.Get(Key.XExtent, 0));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.XExtent, value); }
      }

      public long YExtent
      {
         get { string sz = Convert.ToString(this.msg.Get(Key.YExtent, 0));
               return Int32.Parse( sz);  }
         set { this.msg.Set( Key.YExtent, value); }
      }
      
   }
}
