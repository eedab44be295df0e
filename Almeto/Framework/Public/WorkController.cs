using System;
using System.Collections;
using System.Threading;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Keeps track of the messages being worked on, so that a cancel for one of them, or the
    /// drone's exit, stops the thread doing that work at its next ThrowIfSignalled.
    /// </summary>
    public class WorkController : IDisposable
    {
        public class CancelException : Exception
        {
            public CancelException(string message) : base(message) { }
        }

        public class ExitException : Exception
        {
            public ExitException(string message) : base(message) { }
        }

        private static readonly WorkController instance_ = new WorkController(null, null);

        [ThreadStatic]
        private static WorkController current_;

        // work items in progress
        private ArrayList work_ = new ArrayList();
        private bool exiting_;

        private string uniqueId_;
        private string msgId_;
        private bool cancelled_;
        private WorkController previous_;

        private WorkController(string uniqueId, string msgId)
        {
            uniqueId_ = uniqueId;
            msgId_ = msgId;
        }

        public static WorkController Instance
        {
            get { return instance_; }
        }

        /// <summary>
        /// Marks the message as work in progress on this thread until the result is disposed.
        /// </summary>
        public WorkController WorkingOn(GenericMessage msg)
        {
            WorkController item = new WorkController(msg.Get("UNIQUE_ID", string.Empty), msg.Id);
            item.previous_ = current_;
            lock (work_.SyncRoot)
            {
                work_.Add(item);
            }
            current_ = item;
            return item;
        }

        /// <summary> Cancels the work on the message with that unique id (and id, when given). </summary>
        public void DoCancel(string uniqueIdToCancel, string msgIdToCancel)
        {
            lock (instance_.work_.SyncRoot)
            {
                foreach (WorkController item in instance_.work_)
                {
                    if (item.uniqueId_ == uniqueIdToCancel
                        && (string.IsNullOrEmpty(msgIdToCancel) || string.Equals(item.msgId_, msgIdToCancel, StringComparison.OrdinalIgnoreCase)))
                    {
                        item.cancelled_ = true;
                    }
                }
            }
        }

        /// <summary> Stops all work in progress: the drone is going away. </summary>
        public void DoExit()
        {
            instance_.exiting_ = true;
        }

        /// <summary> Lets work run again: a new host starts after an earlier one's drones exited. </summary>
        internal void Restart()
        {
            instance_.exiting_ = false;
        }

        /// <summary> Throws when the work of this thread was cancelled or the drone is exiting. </summary>
        public void ThrowIfSignalled()
        {
            if (instance_.exiting_)
            {
                throw new ExitException("Work abandoned: exiting");
            }
            WorkController item = current_;
            if (item != null && item.cancelled_)
            {
                throw new CancelException("Work cancelled: " + item.msgId_ + " " + item.uniqueId_);
            }
        }

        public void Dispose()
        {
            if (this == instance_)
            {
                return;
            }
            lock (instance_.work_.SyncRoot)
            {
                instance_.work_.Remove(this);
            }
            if (current_ == this)
            {
                current_ = previous_;
            }
        }
    }
}
