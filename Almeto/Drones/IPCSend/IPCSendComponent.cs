/*
 * Sends a request's data to a remote listener through one shared, lazily created component,
 * retrying on failure. The persistent data store set through its property is read on every send.
 * GetTargetUri builds the address from stored remoting settings, overridden by the request's own
 * values. SendMessage then creates a fresh IPCWkoFinder for each attempt and hands it that address
 * and the store.
 */
using System;
using System.Threading;
using Almeto.Framework.Public;
using Almeto.Drones.Common;
using Almeto.Drones.Common.Messages;

namespace Almeto.Drones.IPCSend
{
    class IPCSendComponent : IDisposable
    {
        /// <summary>
        /// Shared by every caller of Instance. Destroy only clears it, so the next Instance access
        /// builds a new component whose store is back to DevNull.Instance.
        /// </summary>
        static IPCSendComponent instance_;
        private const string settings_key = "/FRAMEWORK/IPCLISTENERS";
        
        /// <summary>
        /// Starts as DevNull.Instance and changes only through PersistentDataStore. GetTargetUri
        /// and each IPCWkoFinder read settings from it.
        /// </summary>
        private IPersistentDataStore2 pds_ = DevNull.Instance;
        private string tsName_ = "IPC_SEND_DRONE";

        private FrameworkLogger logger_;

        /// <summary>
        /// Constructor
        /// </summary>
        private IPCSendComponent()
        {
            logger_ = FrameworkLogger.Create(tsName_, this.ToString());
            logger_.LogEnter("IPCSendComponent construction");
            
            logger_.LogExit("IPCSendComponent construction");
        }

        /// <summary>
        /// Instance
        /// </summary>
        public static IPCSendComponent Instance
        {
            get 
            {
                if (instance_ == null)
                {
                    lock (typeof(IPCSendComponent))
                    {
                        if (instance_ == null)
                        {
                            instance_ = new IPCSendComponent();
                        }
                    }
                }
                return instance_;

            }
        }

        /// <summary>
        /// PersistentDataStore
        /// </summary>
        public IPersistentDataStore2 PersistentDataStore
        {
            get { return pds_; }
            set { pds_ = value; }
        }

        /// <summary>
        /// Destroy
        /// </summary>
        public static void Destroy()
        {
            if (instance_ != null)
            {
                lock (typeof(IPCSendComponent))
                {
                    if (instance_ != null)
                    {
                        // Only the reference is dropped. Dispose is not called on the old
                        // component, and callers that kept it can still use it.
                        instance_ = null;
                    }
                }
            }
        }
       
        /// <summary>
        /// Send Message
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public ReturnCode SendMessage(IPCSendReqMsg msg)
        {
            logger_.LogEnter("SendMessage");
            ReturnCode returnCode = ReturnCode.ALMETO_FAILURE;
            // This runs outside the try, so an exception while building the address reaches the
            // caller with no attempt made.
            string targetUri = this.GetTargetUri(msg);
            long count = msg.RetryCount;            
            do
            {               
                try
                {
                    // Each attempt gets a new finder, which re-reads the names from the store and
                    // reconnects to targetUri.
                    IPCWkoFinder finder = new IPCWkoFinder(targetUri, pds_);
                    returnCode = finder.Send(msg.Data);
                   
                    finder = null;                    
                }
                catch (Exception e)
                {
                    // The wait happens only after an exception. A send that returns failure
                    // without throwing is retried at once.
                    int millisecond = (int)msg.RetryInterval;
                    Thread.Sleep(millisecond);
                    Console.WriteLine(e.ToString());                    
                    //Log
                    logger_.Log(e.Message, LogLevel.LOG_ERROR);
                }
            }
            while ((count-- > 0) && ((int)returnCode != (int)ReturnCode.ALMETO_SUCCESS));
            logger_.LogExit("SendMessage");
            return returnCode;
        }

        /// <summary>
        /// Get Target Uri
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private string GetTargetUri(IPCSendReqMsg msg)
        {
            logger_.LogEnter("GetTargetUri");
            RemotingConfig config = new RemotingConfig();
            config.InitializeFromStore(settings_key, pds_);
            // Request values win only when set. A null HostName is not equal to string.Empty, so
            // it is passed on and the setter turns it into an empty host.
            if (msg.HostName != string.Empty)
            {
                config.HostName = msg.HostName;
            }

            if (msg.PortNumber != 0)
            {
                config.Port = (int)msg.PortNumber;
            }
            if (msg.Protocol != string.Empty)
            {
                config.Protocol = msg.Protocol;
            }

            //Create a TargetUri
            string targetUri = string.Format("{0}://{1}:{2}/{3}", config.Protocol, config.HostName, config.Port,msg.MessageID);
            logger_.Log("URI Name " + targetUri, LogLevel.LOG_DEBUG);
            logger_.LogExit("GetTargetUri");
            return targetUri;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            logger_.LogEnter("Dispose");
            logger_.LogExit("Dispose");
        }
    }
}
