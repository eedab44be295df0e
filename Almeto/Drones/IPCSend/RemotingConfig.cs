/*
 * Holds the protocol, host and port used to build an IPC address, starting from tcp, localhost and
 * 7788. InitializeFromStore can replace them with values stored under a given key. Callers may
 * then override each value through its property, and the string properties never hand out null.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.IPCSend
{
    /// <summary>
    /// IPC Remoting Configuration
    /// </summary>
    public class RemotingConfig
    {
        private FrameworkLogger logger;
        private int port_ = 7788;
        private string hostname_ = "localhost";
        private string protocol_ = "tcp";        
        private string tsName_ = "IPC_SEND_DRONE";

        /// <summary>
        /// Constructor
        /// </summary>
        public RemotingConfig()
        {
            logger = FrameworkLogger.Create(tsName_, this.ToString());
            logger.LogExit("Constructor");
        }

        /// <summary>
        /// IniaializeFromStore
        /// </summary>
        /// <param name="pdskey"></param>
        /// <param name="pds"></param>
        public void InitializeFromStore(string pdskey, IPersistentDataStore2 pds)
        {
            logger.LogEnter("InitializeFromStore");


            // With no store, the built-in defaults stay as they are.
            if (pds == null)
            {
                logger.LogExit("InitializeFromStore - PDS-NULL!");
                return;
            }

            try
            {
                // The port is unboxed with a cast, so a value that is not a boxed int throws
                // before host and protocol are read, and the catch leaves those at their defaults.
                // The strings use as, so a non-string value becomes null, which the getters report
                // as empty.
                port_ = (int)pds.Get(PDSRootKey.LOCAL_MACHINE, pdskey + "/defaults/port");
                hostname_ = pds.Get(PDSRootKey.LOCAL_MACHINE, pdskey + "/defaults/hostname") as string;
                protocol_ = pds.Get(PDSRootKey.LOCAL_MACHINE, pdskey + "/defaults/protocol") as string;
                logger.Log("InitializeFromStore - Retrieved from PDS" + String.Format("Port # = {0} and Host = {1}", port_, hostname_),
                    FrameworkLogger.Level.LOG_INFO);

            }
            catch (Exception e)
            {

                logger.Log("Faild to Read settings from PDS" + e.Message,
                    LogLevel.LOG_ERROR);
            }

            logger.LogExit("InitializeFromStore");
        }

        /// <summary>
        /// Port
        /// </summary>
        public int Port
        {
            get { return port_; }
            set { port_ = value; }
        }
        /// <summary>
        /// HostName
        /// </summary>
        public string HostName
        {
            // The setter stores null as empty and this getter reads null as empty, so callers
            // formatting an address never get null.
            get { return hostname_ == null ? String.Empty : hostname_; }
            set { if (value == null) { hostname_ = String.Empty; } else hostname_ = value; }
        }
        /// <summary>
        /// Protocol
        /// </summary>
        public string Protocol
        {
            get { return protocol_ == null ? String.Empty : protocol_; }
            set { if (value == null) { protocol_ = String.Empty; } else protocol_ = value; }
        }

    }//end of class
}//end of namespace
