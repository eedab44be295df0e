using System;
using System.Collections;
using Almeto.Framework.Public;
using Almeto.WinIpcListeners.Messages;

namespace Almeto.Drones.Shutdown
{
    /// <summary>
    /// Counts the work that keeps a silent run alive: MSG_SHUTDOWN_INCREMENT_COUNT and
    /// MSG_SHUTDOWN_DECREMENT_COUNT by SHUTDOWN_ID. When the count falls back to zero in a silent
    /// run, the run ends (MSG_APPSTOP to APP_LAYER_ALERTS).
    /// </summary>
    [AlmetoDrone("SERVICE_SHUTDOWN")]
    public class ShutdownDrone
    {
        private IFrameworkLogger logger_ = DevNull.Instance;
        private GenericMessage.Handler appLayer_ = DevNull.MessageHandler;
        // SHUTDOWN_ID -> count
        private Hashtable counts_ = new Hashtable();
        private int total_;

        public void Inject(IFrameworkLogger logger)
        {
            if (logger != null)
            {
                logger_ = logger;
            }
        }

        public void InjectAPP_LAYER_ALERTS(GenericMessage.Handler service)
        {
            if (service != null)
            {
                appLayer_ = service;
            }
        }

        public void OnMsgSHUTDOWN_INCREMENT_COUNT(GenericMessage msg)
        {
            Count(new ShutdownIncrementCountMsg(msg).ShutdownId, 1);
        }

        public void OnMsgSHUTDOWN_DECREMENT_COUNT(GenericMessage msg)
        {
            Count(new ShutdownDecrementCountMsg(msg).ShutdownId, -1);
        }

        /// <summary>
        /// Senders post on worker threads, so a decrement may come before its increment: the run
        /// ends whenever the total comes back to zero.
        /// </summary>
        private void Count(string shutdownId, int step)
        {
            lock (counts_)
            {
                int count = (counts_[shutdownId] is int ? (int)counts_[shutdownId] : 0) + step;
                counts_[shutdownId] = count;
                total_ += step;
                logger_.Log("Shutdown count of {0}: {1} (total {2})", LogLevel.INFO, shutdownId, count, total_);
                if (total_ == 0 && ApplicationLayer.Instance.IsSilent)
                {
                    logger_.Log("Shutdown count is back to zero: stopping the silent run", LogLevel.INFO);
                    GenericMessage stop = new GenericMessage("MSG_APPSTOP");
                    stop.Set("UNIQUE_ID", "SERVICE_SHUTDOWN");
                    appLayer_(stop);
                }
            }
        }
    }
}
