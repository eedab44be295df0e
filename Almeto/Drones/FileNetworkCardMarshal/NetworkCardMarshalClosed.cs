using System.Runtime.InteropServices;

using Almeto.Drones.Common;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    /// <summary>
    /// 
    ///  The Closed state for a Network Card Marshal object. 
    ///  Note: Direct transition from Closed to Unloaded state is not permitted.
    /// </summary>
    public class NetworkCardMarshalClosed : NetworkCardMarshalState
    {
        /// <summary>
        ///
        /// Destructor
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalClosed state </b> <br/>
        /// Used to dispose the network card marshal object. <br/>
        /// <b> Post-condition </b><br/>
        /// 1. All resources and memory associated with the class is released and <br/>
        /// the object destructed.<br/>
        /// 
        /// </remarks>
        ///
        /// </summary>
        private void Destroy()
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("~NetworkCardMarshalClosed");
            // Destroy only logs; the Closed state holds no resources to release.
            Logger.LogExit("~NetworkCardMarshalClosed");
        }

        /// <summary>
        ///
        /// Dispose pattern. See the Dispose interface and VC exception
        /// </summary>
        protected override void Dispose([MarshalAs( UnmanagedType.U1 )] bool disposing)
        {
            // Destroy runs only on an explicit Dispose; finalization goes directly to the base
            // class.
            if ( disposing ) 
            {
                // The finally makes sure the base class is disposed even if Destroy throws.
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
