/*
 * NetworkCardMarshal is a singleton that forwards port and file operations to its current
 * NetworkCardMarshalState object, passing itself in so the state can read and update its fields.
 * Each public operation logs entry and exit through the static logger, using DevNull whenever that
 * logger is null. Most operations then pass the returned code to CheckForUnrecoverErrors, which on
 * code 40966 or 40967 replaces the state with NetworkCardMarshalOpenError. The constructor starts
 * in NetworkCardMarshalUnloaded and asks it to LoadPtp. NetCardFiles caches the file list and
 * refetches it through the state only when the cache is stale and refreshCache_ is set.
 */
using System.IO;

using System.Runtime.InteropServices;
using System;

using Almeto.Framework.Public;
using Almeto.Drones.FileNetworkCardCommon;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    public partial class NetworkCardMarshal : IDisposable
    {
        /// <summary>
        /// Runs from Dispose(true): drops the cached file list, unloads, then clears the static
        /// logger, so every later read of Logger across the process gets DevNull.
        /// </summary>
        private void ReleaseResources()
        {
            // Copying the static field to a local and substituting DevNull keeps logging from
            // dereferencing null; the same pattern repeats in every method here.
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("~NetworkCardMarshal");

            netCardFiles_ = null;

            UnloadPtp();

            // The logger is captured before it is cleared, so the exit message reaches the same
            // logger that recorded the entry.
            IFrameworkLogger logFinished = logger_;
            logger_ = null; // Clear reference for a pure C++ destructor
            if (logFinished != null)
            {
                logFinished.LogExit("~NetworkCardMarshal");
            }

        }


        /// <summary>
        /// Creates the instance on the first call; later calls return that same object until
        /// Destroy sets it back to null.
        /// </summary>
        public static NetworkCardMarshal Instance()
        {
            if (instance_ == null)
            {
                instance_ = new NetworkCardMarshal();
            }
            return instance_;
        }


        // Still need this for application to shutdown properly
        public static void Destroy()
        {
            // With an instance, closes the remembered port and unloads through the current state;
            // with none, it only leaves instance_ null.
            if (instance_ != null)
            {
                String portName = instance_.portName_;
                instance_.Close(portName);

                // Unload this to avoid hang
                instance_.state_.UnloadPtp(instance_);
            }

            instance_ = null;
        }


        /// <summary>
        /// A return of 0 marks the cache stale, so the next NetCardFiles read refetches if
        /// refreshCache_ is set. Example: in a state without an override, the base Open returns
        /// 8192, so the cache flag is left alone.
        /// </summary>
        public UInt32 Open(string portName)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("Open", "portName={0}", portName);

            UInt32 rv = state_.Open(this, portName);
            if (0 == rv)
            {
                cacheReady_ = false;
            }

            CheckForUnrecoverErrors(rv);

            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("Open", rv);
            return rv;
        }


        /// <summary>
        /// Unlike the other operations, Close does not pass its code to CheckForUnrecoverErrors, so
        /// no Close result can switch the state.
        /// </summary>
        public UInt32 Close(string portName)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("Close");

            UInt32 rv = state_.Close(this, portName);

            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("Close", rv);
            return rv;
        }


        /// <summary>
        /// Forwards to the state, then lets CheckForUnrecoverErrors switch states on code 40966 or
        /// 40967; Delete and both GetFileInfo overloads follow the same shape.
        /// </summary>
        public virtual UInt32 Copy(string src, string dest)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("Copy");
            
            UInt32 rv = state_.Copy(this, src, dest);

            CheckForUnrecoverErrors(rv);
            
            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("Copy", rv);
            return rv;
        }


        public virtual UInt32 Delete(string srcFile)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("Delete");
            
            UInt32 rv = state_.Delete(this, srcFile);

            CheckForUnrecoverErrors(rv);
            
            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("Delete", rv);
            return rv;
        }


        /// <summary>
        /// Passes the caller's callback to the state's callback overload of GetFileInfo.
        /// </summary>
        public virtual UInt32 GetFileInfo(FileInfoCallBack fileinfoCallBack)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("GetFileInfo");
            
            UInt32 rv = state_.GetFileInfo(this, fileinfoCallBack);

            CheckForUnrecoverErrors(rv);
            
            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("GetFileInfo", rv);
            return rv;
        }


        /// <summary>
        /// Uses the state's overload without a callback, the same one the NetCardFiles getter
        /// calls.
        /// </summary>
        public virtual UInt32 GetFileInfo()
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("GetFileInfo");

            UInt32 rv = state_.GetFileInfo(this);

            CheckForUnrecoverErrors(rv);

            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = DevNull.Instance;
            }
            logger2.LogExit("GetFileInfo", rv);
            return rv;
        }


        /// <summary>
        /// MarshalAs U1 marshals the bool as a single byte.
        /// </summary>
        public bool IsSessionOpen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return isSessionOpen_;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                isSessionOpen_ = value;
            }
        }


        /// <summary>
        /// Replacing the state changes where every later operation is forwarded; no other field is
        /// reset.
        /// </summary>
        public NetworkCardMarshalState State
        {
            get
            {
                return state_;
            }
            set
            {
                state_ = value;
            }
        }


        public unsafe HINSTANCE__* PtpModule
        {
            get
            {
                return hPtpModule_;
            }
            set
            {
                hPtpModule_ = value;
            }
        }

        public string PortName
        {
            get
            {
                return portName_;
            }
            set
            {
                portName_ = value;
            }
        }


        /// <summary>
        /// Write-only flag that the NetCardFiles getter checks before refetching; it starts false.
        /// </summary>
        public bool RefreshCache
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                refreshCache_ = value;
            }
        }


        public UInt32 PtpErrorCode
        {
            get
            {
                return ptpErrorCode_;
            }
            set
            {
                ptpErrorCode_ = value;
            }
        }


        /// <summary>
        /// The getter returns netCardFiles_ whether or not a refetch succeeds. Example: with
        /// cacheReady_ false and refreshCache_ true, the flag is set true before the fetch, so a
        /// nested read during GetFileInfo does not fetch again. A nonzero return sets the flag back
        /// to false and returns the previous list.
        /// </summary>
        public FileInfoList NetCardFiles
        {
            get
            {
                IFrameworkLogger logger = logger_;
                if (logger == null)
                {
                    logger = DevNull.Instance;
                }
                logger.LogEnter("get_NetCardFiles");

                if (!cacheReady_)
                {
                    if (refreshCache_)
                    {
                        cacheReady_ = true;
                        IFrameworkLogger logger2 = logger_;
                        if (logger2 == null)
                        {
                            logger2 = DevNull.Instance;
                        }
                        logger2.Log("Cache was not ready, trying to get file information", LogLevel.DEBUG);

                        NetworkCardMarshalState mState = state_;
                        // This calls the state directly, so its code bypasses
                        // CheckForUnrecoverErrors and never changes the state.
                        UInt32 rv = mState.GetFileInfo(this);
                        if (0 != rv)
                        {
                            // Recheck if failed
                            cacheReady_ = false;
                        }
                    }
                }

                IFrameworkLogger logger3 = logger_;
                if (logger3 == null)
                {
                    logger3 = DevNull.Instance;
                }
                logger3.LogExit("get_NetCardFiles");
                return netCardFiles_;
            }
            set
            {
                // Assigning a list counts as a fresh cache, so the getter will not refetch until
                // Open succeeds again.
                cacheReady_ = true;
                netCardFiles_ = value;
            }
        }


        public unsafe CPtpi* GetPtp()
        {
            return ptpInterface_;
        }


        public unsafe void SetPtp(CPtpi* netCard)
        {
            ptpInterface_ = netCard;
        }


        /// <summary>
        /// The getter never returns null. The setter ignores null, so only ReleaseResources can
        /// clear the shared logger.
        /// </summary>
        public static IFrameworkLogger Logger
        {
            get
            {
                if (logger_ == null)
                {
                    return DevNull.Instance;
                }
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


        public Int64 StoreAvailTimeOut
        {
            get
            {
                return storeTimeOut_;
            }
            set
            {
                storeTimeOut_ = value;
            }
        }

        // Use this to ensure single reference
        private unsafe NetworkCardMarshal()
        {
            IFrameworkLogger devNull = DevNull.Instance;
            // The logger from FrameworkLogger.Create replaces the static one only when non-null;
            // otherwise the earlier value, initially DevNull, stays.
            IFrameworkLogger devLog = FrameworkLogger.Create(this);
            if (devLog != null)
            {
                logger_ = devLog;
            }

            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("NetworkCardMarshal ctor");
            
            // Start in a clean slate
            hPtpModule_ = null;
            fpCreate_ = IntPtr.Zero;
            fpDestroy_ = IntPtr.Zero;
            ptpInterface_ = null;
            cacheReady_ = false;
            isSessionOpen_ = false;
            refreshCache_ = false;
            // Starts with an empty list rather than null, so NetCardFiles returns a usable object
            // before any fetch.
            netCardFiles_ = new FileInfoList(new System.Collections.ArrayList(), 0, new System.Collections.ArrayList());

            // Each state receives a clone of the logger built for that state object, and the state
            // must have it before LoadPtp runs, because the state uses its logger without a null
            // check.
            NetworkCardMarshalUnloaded s = new NetworkCardMarshalUnloaded();
            state_ = s;
            NetworkCardMarshalState ns = s;
            IFrameworkLogger l = logger_;
            if (l == null)
            {
                l = devNull;
            }
            state_.Logger = l.Clone(ns);
             
            // Do a soft load and check for errors
            state_.LoadPtp(this);

            IFrameworkLogger logger2 = logger_;
            if (logger2 == null)
            {
                logger2 = devNull;
            }
            logger2.LogExit("NetworkCardMarshal ctor");
        }


        
        private UInt32 GetInfo()
        {
            // Forwards without logging or error checking.
            return state_.GetFileInfo(this);
        }


        /// <summary>
        /// Example: rv 40966 logs at CRITICAL, stores 40966 in ptpErrorCode_ and installs a new
        /// NetworkCardMarshalOpenError with its own cloned logger. Any other code, including 0,
        /// leaves the state and error code unchanged.
        /// </summary>
        private void CheckForUnrecoverErrors(UInt32 rv)
        {
            IFrameworkLogger logger = logger_;
            if (logger == null)
            {
                logger = DevNull.Instance;
            }
            logger.LogEnter("CheckForUnrecoverErrors");
            
            if (40966 == rv ||
                40967 == rv)
            {
                IFrameworkLogger logger2 = logger_;
                if (logger2 == null)
                {
                    logger2 = DevNull.Instance;
                }
                logger2.Log("Detected an unrecoverable error.", LogLevel.CRITICAL);
                ptpErrorCode_ = rv;

                NetworkCardMarshalOpenError o = new NetworkCardMarshalOpenError();
                state_ = o;
                NetworkCardMarshalState no = o;
                IFrameworkLogger l = logger_;
                if (l == null)
                {
                    l = DevNull.Instance;
                }
                state_.Logger = l.Clone(no);
            }
            
            IFrameworkLogger logger3 = logger_;
            if (logger3 == null)
            {
                logger3 = DevNull.Instance;
            }
            logger3.LogExit("CheckForUnrecoverErrors");
        }


        // Dispose() calls Dispose(true)
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
        {
            if (t)
            {
                // free managed resources
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            // call the core dispose/finalize method
            Dispose(true);

            // tell the GC that the Finalize process no longer needs to be run for this object.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Static, so one logger is shared by all code in the class; it starts as DevNull and the
        /// constructor may replace it.
        /// </summary>
        private static IFrameworkLogger logger_ = DevNull.Instance;
        private string portName_;

        // This is the DLL
        private unsafe HINSTANCE__* hPtpModule_;   // The PtpModule's handle
        /// <summary>
        /// Raw pointer kept as given by SetPtp; the null in the constructor is the only other
        /// assignment here.
        /// </summary>
        private unsafe CPtpi* ptpInterface_; // The PtpModule's CPtpi wrapper
            
        // Singleton state
        private static NetworkCardMarshal instance_;
        
        // Open, Closed, etc
        private NetworkCardMarshalState state_;
        
        // Store the current list of files
        private FileInfoList netCardFiles_;
        
        // If we need to update
        [MarshalAs(UnmanagedType.U1)]
        private bool cacheReady_;
        /// <summary>
        /// Left false by the constructor, so NetCardFiles never fetches on its own until
        /// RefreshCache is set to true.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        private bool refreshCache_;

        // To remember how we are supposed to be
        [MarshalAs(UnmanagedType.U1)]
        private bool isSessionOpen_;

        // Semaphore lock for singleton	
        private static Int32 lockSingleton = 0;

        /// <summary>
        /// Written by CheckForUnrecoverErrors when it switches to the error state, and through
        /// PtpErrorCode.
        /// </summary>
        private UInt32 ptpErrorCode_;

        /// <summary>
        /// Only stored and returned through StoreAvailTimeOut.
        /// </summary>
        private Int64 storeTimeOut_;
    }

}
