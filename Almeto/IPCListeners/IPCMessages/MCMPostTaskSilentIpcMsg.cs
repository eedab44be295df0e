using System;
using System.Xml;
using Almeto.Framework.Public;

namespace Almeto.IPCListeners.IPCMessages
{
   /// <summary>
   /// The parsed IPC_MSG_MCM_POST_TASK_SILENT request: an operation (MOVE or COPY) on the paths
   /// in Data_0, Data_1, ...
   /// </summary>
   public class MCMPostTaskSilentIpcMsg : IPCMessage
   {
      public new class Key
      {
         public const string   Id                  = "IPC_MSG_MCM_POST_TASK_SILENT";

         public const string   Operation           = "Operation";                  // "MOVE" or "COPY"
         public const string   IsDirectory         = "Is_Directory";               // Optional. "true" or "false"
         public const string   Data                = "Data_";                      // Data_0, Data_1, ...
      }

      /// <summary>
      /// Construct this object from a valid XMLReader instance
      /// </summary>
      public MCMPostTaskSilentIpcMsg( XmlReader reader)
         : base( reader, Key.Id)
      {
      }

      protected override void Validate()
      {
      }

      public string Operation
      {
         get { return this.msg.Get( Key.Operation, string.Empty); }
      }

      public bool IsDirectory
      {
         get { return Convert.ToBoolean( this.msg.Get( Key.IsDirectory, "false")); }
      }

      /// <summary>
      /// The i-th path; empty past the last one.
      /// </summary>
      public string GetData( int i)
      {
         return this.msg.Get( Key.Data + i, string.Empty);
      }
   }
}
