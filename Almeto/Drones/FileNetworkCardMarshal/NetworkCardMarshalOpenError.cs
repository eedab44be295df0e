using System.Runtime.InteropServices;

using Almeto.Drones.Common;
using Almeto.Drones.FileNetworkCardCommon;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    /// <summary>
    /// 
    ///  The OpenError state for a Network Card Marshal object. 
    /// </summary>
    public class NetworkCardMarshalOpenError : NetworkCardMarshalState
    {
        /// <summary>
        ///
        /// Destructor
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Used to dispose the network card marshal object. <br/>
        /// <b> Post-condition </b><br/>
        /// 1. All resources and memory associated with the class has been released and <br/>
        /// the object destructed.<br/>
        /// 
        /// </remarks>
        ///
        /// </summary>
        private void Destroy()
        {
            // Tell everyong about this class
            Logger.LogEnter("~NetworkCardMarshalOpenError");
            // Destroy only logs; this state owns no resources of its own to release.
            Logger.LogExit("~NetworkCardMarshalOpenError");
         }

        /// <summary>
        ///
        /// Open the network card marshal component for communication
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Returns the driver's open error code. 
        /// 
        /// </remarks>
        /// </summary>
        ///
        /// <param name="marshal">
        /// NetworkCardMarshal object reference.
        /// </param>
        ///
        /// <param name="portName">
        /// The name of the port.
        /// </param>
        /// 
        /// <returns>
        /// Driver Open error code.
        /// </returns>
        public override uint Open(NetworkCardMarshal marshal, string portName)
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("Open", "State={0}", ToString());
            // Every operation in this state ends the same way: the error kept on the marshal from
            // the failed open is handed back, and the driver is never called.
            uint errCode = marshal.PtpErrorCode;
            Logger.LogExit("Open", errCode);
            return errCode;
        }

        /// <summary>
        ///
        /// Copy a file from one location to another. 
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Returns the driver's open error code. 
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <param name="marshal">
        /// NetworkCardMarshal object reference.
        /// </param>
        ///
        /// <param name="src">
        /// Source to copy
        /// </param>
        ///
        /// <param name="dest">
        /// Destination to copy to.
        /// </param>
        /// 
        /// <returns>
        /// Error code
        /// </returns>
        public override uint Copy(NetworkCardMarshal marshal, string src, string dest)
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("Copy", "State={0}", ToString());
            // No copy is attempted; the caller gets the stored open error so the failure reason
            // keeps being reported.
            uint errCode = marshal.PtpErrorCode;
            Logger.LogExit("Copy", errCode);
            return errCode;
        }

        /// <summary>
        ///
        /// Delete a specific file 
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Returns the driver's open error code. 
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <param name="marshal">
        /// NetworkCardMarshal object reference.
        /// </param>
        ///
        /// <param name="srcFile">
        /// Source file to delete
        /// </param>
        ///
        /// <returns>
        /// Driver Open error code.
        /// </returns>
        public override uint Delete(NetworkCardMarshal marshal, string srcFile)
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("Delete", "State={0}", ToString());
            // No delete is attempted; the stored open error is returned in place of a driver
            // result.
            uint errCode = marshal.PtpErrorCode;
            Logger.LogExit("Delete", errCode);
            return errCode;
        }

        /// <summary>
        ///
        /// Asynchronous call to obtain list of files from a  card. 
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Returns the driver's open error code. 
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <param name="marshal">
        /// NetworkCardMarshal object reference.
        /// </param>
        ///
        /// <param name="fileInfoCallback">
        /// Call back reference.
        /// </param>
        ///
        /// <returns>
        /// Driver Open error code.
        /// </returns>
        public override uint GetFileInfo(NetworkCardMarshal marshal, FileInfoCallBack fileInfoCallback)
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("Delete", "State={0}", ToString());
            // The callback is never invoked in this state, so a caller waiting on it gets only
            // this returned error code.
            uint errCode = marshal.PtpErrorCode;
            Logger.LogExit("Delete", errCode);
            return errCode;
        }

        /// <summary>
        ///
        /// Returns the list of file names found.
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalOpenError state </b> <br/>
        /// Returns the driver's open error code. 
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <param name="marshal">
        /// NetworkCardMarshal object reference.
        /// </param>
        ///
        /// <returns>
        /// Driver Open error code.
        /// </returns>
        public override uint GetFileInfo(NetworkCardMarshal marshal)
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("Delete", "State={0}", ToString());
            // No file list is produced; the stored open error is the only result.
            uint errCode = marshal.PtpErrorCode;
            Logger.LogExit("Delete", errCode);
            return errCode;
        }

        /// <summary>
        ///
        /// Dispose pattern. See the Dispose interface and VC exception
        /// </summary>
        protected override void Dispose([MarshalAs( UnmanagedType.U1 )] bool disposing)
        {
            // Only an explicit Dispose runs Destroy; the finalizer path calls the base class
            // directly.
            if ( disposing ) 
            {
                // The finally makes sure base disposal still happens if Destroy throws.
                try
                {
                    // Dispose managed resources originally in the destructor.
                    Destroy();
                }
                finally {
                    // C# Finallizer invocation.
                    base.Dispose(true);
                }
            }
            else
            {
                // C# Finallizer invocation.
                base.Dispose(false);
            }
        }
    } // End Class
}
