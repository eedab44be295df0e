/*
 * NetworkCardMarshalState is the abstract base for the marshal's states. Each virtual operation
 * logs the state name and returns a fixed result: LoadPtp false, IsLoaded true, Close 0, and 8192
 * for Open, Copy, Delete and both GetFileInfo overloads. Subclasses override only what their state
 * supports. logger_ is used without a null check, so Logger must be set before any operation;
 * NetworkCardMarshal does this right after creating each state.
 */
using System;

using System.Runtime.InteropServices;

using Almeto.Framework.Public;
using Almeto.Drones.FileNetworkCardCommon;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    public abstract class NetworkCardMarshalState : IDisposable
    {
        private IFrameworkLogger logger_;

        /// <summary>
        /// Returns ToString, which is the type name unless a subclass overrides it.
        /// </summary>
        public string GetStateName()
        {
            return this.ToString();
        }


        /// <summary>
        /// The base cannot load anything, so it reports false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool LoadPtp(NetworkCardMarshal marshal)
        {
            Object[] oargs = new Object[1];
            oargs[0] = this.ToString();
            logger_.LogEnter("LoadPtp", "State = {0}", oargs);

            logger_.LogExit("LoadPtp", false);
            return false;
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsLoaded()
        {
            return true;
        }


        public virtual UInt32 Open(NetworkCardMarshal marshal, string portName)
        {
            Object[] oargs = new Object[2];
            oargs[0] = this.ToString();
            oargs[1] = portName;
            logger_.LogEnter("Open", "State = {0}, PortName = {1}", oargs);

            logger_.LogExit("Open", 8192u);
            return 8192u;
        }


        /// <summary>
        /// Close succeeds with 0 in any state that does not override it.
        /// </summary>
        public virtual UInt32 Close(NetworkCardMarshal marshal, string portName)
        {
            Object[] oargs = new Object[2];
            oargs[0] = this.ToString();
            oargs[1] = portName;
            logger_.LogEnter("Close", "State = {0}, PortName = {1}", oargs);

            logger_.LogExit("Close", 0u);
            return 0u;
        }


        public virtual UInt32 Copy(NetworkCardMarshal marshal, string src, string dest)
        {
            Object[] oargs = new Object[1];
            oargs[0] = this.ToString();
            logger_.LogEnter("Copy", "State = {0}", oargs);

            logger_.LogExit("Copy", 8192u);
            return 8192u;
        }


        public virtual UInt32 Delete(NetworkCardMarshal marshal, string srcFile)
        {
            Object[] oargs = new Object[1];
            oargs[0] = this.ToString();
            logger_.LogEnter("Delete", "State = {0}", oargs);

            logger_.LogExit("Delete", 8192u);
            return 8192u;
        }


        public virtual UInt32 GetFileInfo(NetworkCardMarshal marshal, FileInfoCallBack fileInfoCallback )
        {
            Object[] oargs = new Object[1];
            oargs[0] = this.ToString();
            logger_.LogEnter("GetFileInfo", "State = {0}", oargs);

            logger_.LogExit("GetFileInfo", 8192u);
            return 8192u;
        }


        public virtual UInt32 GetFileInfo(NetworkCardMarshal marshal)
        {
            Object[] oargs = new Object[1];
            oargs[0] = this.ToString();
            logger_.LogEnter("GetFileInfo", "State = {0}", oargs);

            logger_.LogExit("GetFileInfo", 8192u);
            return 8192u;
        }


        /// <summary>
        /// The setter ignores null, so a logger once assigned cannot be cleared through it.
        /// </summary>
        public IFrameworkLogger Logger
        {
            get
            {
                return logger_;
            }
            set
            {
                if (value != null)
                {
                    logger_ = value;
                }
            }
        }


        /// <summary>
        /// Leaves logger_ null until Logger is assigned.
        /// </summary>
        protected NetworkCardMarshalState()
        {
        }


        // Dispose() calls Dispose(true)
        protected virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool t )
        {
        }


        public void Dispose()
        {
            // call the core dispose/finalize method
            Dispose(true);

            // tell the GC that the Finalize process no longer needs to be run for this object.
            GC.SuppressFinalize(this);
        }
   }
}
