namespace Almeto.IPCListeners.Messages
{
   using System.Collections;

   using Almeto.Framework.Public;

   /// <summary>
   /// Asks SERVICE_SCAN_SILENT to scan without showing the GUI and hand the image to the
   /// destination (and application, for to_application).
   /// </summary>
   public class ScanStartSilentMsg
   {
      public class Key
      {
         public const string Id = "MSG_SCAN_START_SILENT";
         public const string UniqueId = "UNIQUE_ID";
         public const string DeviceName = "DEVICE_NAME";
         public const string ColorDepth = "COLOR_DEPTH";
         public const string ScanAreaList = "SCAN_AREA_LIST";
         public const string HorizontalRes = "HORIZONTAL_RES";
         public const string VerticalRes = "VERTICAL_RES";
         public const string Destination = "DESTINATION";
         public const string Application = "APPLICATION";
      }

      public enum ColorDepthEnum
      {
         COLOR,
         GRAYSCALE,
         THRESHOLD
      };

      private GenericMessage msg_;

      /// <summary>
      /// C'tor to create a new message
      /// </summary>
      public ScanStartSilentMsg()
      {
         this.msg_ = new GenericMessage(Key.Id);
      }

      //--------------------------------------------
      // Operator overloads
      //--------------------------------------------
      public static implicit operator GenericMessage(ScanStartSilentMsg msg)
      {
         return msg.msg_;
      }

      //--------------------------------------------
      // Properties
      //--------------------------------------------
      /// <summary>
      /// Travels as the member name.
      /// </summary>
      public ColorDepthEnum ColorDepth
      {
         set { this.msg_.Set(Key.ColorDepth, value.ToString()); }
      }

      /// <summary>
      /// ArrayList of IDataStore {size_horz, size_vert, top_left_x, top_left_y}
      /// </summary>
      public ArrayList ScanAreaList
      {
         set { this.msg_.Set(Key.ScanAreaList, value); }
      }

      public long HorizontalRes
      {
         set { this.msg_.Set(Key.HorizontalRes, value); }
      }

      public long VerticalRes
      {
         set { this.msg_.Set(Key.VerticalRes, value); }
      }

      public string DeviceName
      {
         set { this.msg_.Set(Key.DeviceName, value); }
      }

      /// <summary>
      /// One of the app list's destinations (to_application, to_file, ...).
      /// </summary>
      public string Destination
      {
         get { return (string)this.msg_.Get(Key.Destination, string.Empty); }
         set { this.msg_.Set(Key.Destination, value); }
      }

      /// <summary>
      /// Friendly name of the application, for to_application only.
      /// </summary>
      public string Application
      {
         get { return (string)this.msg_.Get(Key.Application, string.Empty); }
         set { this.msg_.Set(Key.Application, value); }
      }
   }
}
