/*
 * NetworkCardMarshalOpen is the state for a port that is already open. Its Open override rejects a
 * second open with code 8222. Disposal clears the browse callback pointer before handing off to
 * the base class.
 */
using System.Runtime.InteropServices;
using System;

using Almeto.Framework.Public;
using Almeto.Drones.FileNetworkCardCommon;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    public partial class NetworkCardMarshalOpen : NetworkCardMarshalState
    {
        private unsafe void ReleaseResources()
        {
            Logger.LogEnter("~NetworkCardMarshalOpen");

            Logger.LogExit("~NetworkCardMarshalOpen");

            // Avoid delegate GC
            browseFileCallbackFuncPtr_ = IntPtr.Zero;
        }


        /// <summary>
        /// Returns 8222 without changing the marshal. The CRITICAL log records the requested port
        /// name and the one already open.
        /// </summary>
        public override UInt32 Open(NetworkCardMarshal marshal, string portName)
        {
            Object[] args = new Object[2];
            args[0] = this.ToString();
            args[1] = portName;
            Logger.LogEnter("Open", "State = {0}, PortName = {1}", args);
            Object[] t;

            t = new Object[2];
            t[0] = portName;
            t[1] = marshal.PortName;
            Logger.Log("Attempting to open port '{0} when port '{1}' is already open", LogLevel.CRITICAL, t);
            Logger.LogExit("Open", 8222u);
            return 8222u;
        }   


        /// <summary>
        /// The Cdecl attribute lets native code call the delegate with that convention; the
        /// localCallback_ field keeps any delegate stored in it reachable.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        // Pointer to the actual callback function
        unsafe delegate UInt32 PtpBrowseFilesCallback(CPtpiFileInfo* pFileInfo, UInt32 param);
        NetworkCardMarshalOpen.PtpBrowseFilesCallback localCallback_;

        private FileInfoCallBack fileinfoCallBack_;


        /// <summary>
        /// The finally makes base.Dispose(true) run even if ReleaseResources throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
        {
            if (t)
            {
                // free managed resources
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
   }
}
