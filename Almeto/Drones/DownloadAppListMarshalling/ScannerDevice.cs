/*
 * Wraps native scan-core objects held as raw pointers, with a logger and data store that default
 * to DevNull until Inject replaces them. The constructor starts every pointer at null, and
 * IsLoaded counts the object as loaded once the scan core pointer is set. Dispose(true) calls
 * FreeScwDll, then drops the logger and store references.
 */
using System;
using Almeto.Framework.Public;
using System.Runtime.InteropServices;

namespace Almeto.Drones.DownloadAppListMarshalling
{
    [Serializable]
    public unsafe partial class ScannerDevice : IScannerDevice, IDisposable
    {
        private HINSTANCE__* hScwModule_;
        private CScanCoreInterface* pScanCore_;
        private CScanInfo* pScanInfo_;
        private CAppListInterface* pAppListInterface_;
        private IFrameworkLogger logger_;
        private IPersistentDataStore2 pds_;

        public ScannerDevice()
        {
            hScwModule_ = null;
            fpCreateSCObject_ = null;
            fpDestroySCObject_ = null;
            pScanCore_ = null;
            pScanInfo_ = null;
            pAppListInterface_ = null;
            // DevNull stands in so the logger and store can be called before any Inject without
            // null checks.
            pds_ = DevNull.Instance;
            logger_ = DevNull.Instance;
        }

        private void ReleaseResources()
        {
            FreeScwDll();
            pds_ = null;
            logger_ = null;
        }

        public virtual void Inject(IFrameworkLogger logger)
        {
            // A null argument is ignored and the current logger is kept.
            if (null != logger)
            {
                logger_ = logger;
            }
        }

        public virtual void Inject(IPersistentDataStore2 pds)
        {
            if (null != pds)
            {
                pds_ = pds;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsLoaded()
        {
            // Only the scan core pointer is checked; the info and app list pointers are not
            // consulted.
            return pScanCore_ != null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool t)
        {
            // When the flag is false, nothing is released.
            if (t)
            {
                FreeScwDll();
                pds_ = null;
                logger_ = null;
                return;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // This tells the garbage collector not to call a finalizer for this object, since its
            // resources were already released above.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
