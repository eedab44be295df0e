/*
 * Holds the settings for a scan (area offsets, size, resolutions, device filter and colour depth)
 * together with the native state used to reach a scan core in an unmanaged DLL: a module handle,
 * create and destroy delegates, and pointers to a scan core interface and a scan info object. The
 * constructor clears every value and pointer, then takes a persistent data store from the
 * framework singleton and creates a logger. IsLoaded treats a non-null scan core pointer as
 * loaded. InterpretDeviceStatus turns a native status bit mask into named entries on a DeviceInfo,
 * and Dispose hands cleanup to ReleaseResources.
 */
using System;
using Almeto.Framework.Public;
using Almeto.Drones.Common;
using Almeto.Drones.ScanCommon;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Almeto.Drones.ScanMarshalling
{
    /// <summary>
    /// This class implements the IScanMarshal interface using an underlying
    /// scan core available as an unmanged C++ DLL.
    /// </summary>
    public partial class ScanMarshal : IScanMarshal, IDisposable
    {
        #region Private member data

        // scanner status flags
        private const uint ALMETO_SCANNER_READY = 1;
        private const uint ALMETO_SCANNER_BUSY = 2;
        private const uint ALMETO_SCANNER_ERROR = 4;
        private const uint ALMETO_SCANNER_WARMING = 8;
        private const uint ALMETO_SCANNER_OFFLINE = 16;
        private const uint ALMETO_SCANNER_POWERSAVE = 32;
        private const uint ALMETO_SCANNER_ADF_SUPPORTED = 64;
        private const uint ALMETO_SCANNER_PAPER_IN_ADF = 128;
        private const uint ALMETO_SCANNER_ADF_PAPER_JAM = 256;

        // scan core general members
        private int horizontalOffset_;
        private int verticalOffset_;
        private int width_;
        private int height_;
        private int horizontalRes_;
        private int verticalRes_;
        /// <summary>
        /// Points at a null-terminated ANSI copy of the device name in unmanaged memory, or is null
        /// when the name was set to empty.
        /// </summary>
        private unsafe sbyte* deviceName_;
        private string deviceFilter_;
        private string colorDepth_;        

        /// <summary>
        /// The module handle and both delegates start null in the constructor and are not set
        /// anywhere in this class.
        /// </summary>
        private unsafe HINSTANCE__* hScwModule_;
        private delegate_CreateScanCoreObject fpCreateSCObject_;
        private delegate_DestroyScanCoreObject fpDestroySCObject_;

        // c++ pointers
        private unsafe CScanCoreInterface* pScanCore_;
        /// <summary>
        /// These native objects are reached only through raw pointers; a non-null pScanCore_ is
        /// what IsLoaded reports as loaded.
        /// </summary>
        private unsafe CScanInfo* pScanInfo_;

        private IFrameworkLogger logger_;
        private IPersistentDataStore2 pds_;
        #endregion
    
        #region Constructor/Destructor
        /// <summary>
        /// Starts with all geometry at zero, both strings empty and every native pointer null, so
        /// IsLoaded is false.
        /// </summary>
        public unsafe ScanMarshal()
        {
            horizontalOffset_ = 0;
            verticalOffset_ = 0;
            width_ = 0;
            height_ = 0;
            horizontalRes_ = 0;
            verticalRes_ = 0;
            deviceFilter_ = string.Empty;
            colorDepth_ = string.Empty;
            deviceName_ = (sbyte*)0;
            hScwModule_ = (HINSTANCE__*)0;
            fpCreateSCObject_ = null;
            fpDestroySCObject_ = null;
            pScanCore_ = (CScanCoreInterface*)0;
            pScanInfo_ = (CScanInfo*)0;
 
            // The data store and logger come from framework-wide services here; the Pds and Logger
            // setters let callers substitute their own afterwards.
            IAlmetoFramework almetoFramework = AlmetoFramework.Instance;
            pds_ = almetoFramework.GetPersistentDataStore();
            logger_ = Common.Logger.Create(this);
        }
        #endregion

        #region Public Properies
        /// <summary>
        /// Write-only: the stored form is a native char pointer rather than a managed string.
        /// </summary>
        public virtual unsafe string DeviceName
        {
            set
            {
                // An empty name is stored as a null pointer rather than as an empty native string;
                // a null value throws here because Equals is called on it.
                if (value.Equals(string.Empty))
                {
                    deviceName_ = (sbyte*)0;
                }
                else
                {
                    // StringToHGlobalAnsi allocates a new unmanaged buffer on each non-empty
                    // assignment, and such a buffer is freed only by Marshal.FreeHGlobal, not by
                    // the garbage collector.
                    IntPtr deviceNamePtr = Marshal.StringToHGlobalAnsi(value);
                    deviceName_ = (sbyte*)deviceNamePtr.ToPointer();
                    
                }
            }
        }

        /// <summary>
        /// Geometry and resolution are kept as ints but exposed as longs: the getter widens
        /// exactly, while in an unchecked context the setter keeps only the low 32 bits, so
        /// 4294967297 (2^32 + 1) is stored as 1.
        /// </summary>
        public virtual long HorizontalOffset
        {
            get { return Convert.ToInt64(horizontalOffset_); }
            set { horizontalOffset_ = (int)value; }
        }

        public virtual long VerticalOffset
        {
            get { return Convert.ToInt64(verticalOffset_); }
            set { verticalOffset_ = (int)value; }
        }

        public virtual long Width
        {
            get { return Convert.ToInt64(width_); }
            set { width_ = (int)value; }
        }

        public virtual long Height
        {
            get { return Convert.ToInt64(height_); }
            set { height_ = (int)value; }
        }

        public virtual long HorizontalRes
        {
            get { return Convert.ToInt64(horizontalRes_); }
            set { horizontalRes_ = (int)value; }
        }

        public virtual long VerticalRes
        {
            get { return Convert.ToInt64(verticalRes_); }
            set { verticalRes_ = (int)value; }
        }

        public virtual string DeviceFilter
        {
            get { return deviceFilter_; }
            set { deviceFilter_ = value; }
        }

        public virtual string ColorDepth
        {
            get { return colorDepth_; }
            set { colorDepth_ = value; }
        }

        public IPersistentDataStore2 Pds
        {
            set { pds_ = value; }
        }

        public IFrameworkLogger Logger
        {
            set { logger_ = value; }
        }
        #endregion

       
        #region Private Methods
        /// <summary>
        /// The module handle alone does not count as loaded.
        /// </summary>
        unsafe private bool IsLoaded()
        {
            return pScanCore_ != null;
        }

        private void InterpretDeviceStatus(DeviceInfo devInfo, UInt32 deviceStatus, UInt32 lampWarmTimeLeft)
        {
            // The status is boxed into a one-element array to fill the {0} placeholder in the
            // logger's format string.
            Object[] parameters = new Object[1];
            parameters[0] = deviceStatus;
            logger_.LogEnter("InterpretDeviceStatus", "deviceStatus={0}", parameters);
            // Each flag is a distinct power of two, so masking and comparing isolates one bit; for
            // example a status of 129 (1 + 128) adds ALMETO_SCANNER_READY and
            // ALMETO_SCANNER_PAPER_IN_ADF, and a status of 0 adds nothing. Entries are appended in
            // ascending bit order, and bits above 256 are ignored.
            if ((deviceStatus & ALMETO_SCANNER_READY ) ==  ALMETO_SCANNER_READY )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_READY" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_READY", LogLevel.TRACE);

            }
            if ((deviceStatus & ALMETO_SCANNER_BUSY ) ==  ALMETO_SCANNER_BUSY )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_BUSY" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_BUSY", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_ERROR ) ==  ALMETO_SCANNER_ERROR )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_ERROR" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_ERROR", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_WARMING) ==  ALMETO_SCANNER_WARMING)
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_WARMING");
                // LampWarmTime is written only when the warming bit is set, so otherwise devInfo
                // keeps its earlier value; the uint-to-int cast turns values above int.MaxValue
                // negative before widening.
                devInfo.LampWarmTime = Convert.ToInt64((int)lampWarmTimeLeft);
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_WARMING", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_OFFLINE ) ==  ALMETO_SCANNER_OFFLINE )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_OFFLINE" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_OFFLINE", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_POWERSAVE ) ==  ALMETO_SCANNER_POWERSAVE)
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_POWERSAVE");
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_POWERSAVE", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_ADF_SUPPORTED ) ==  ALMETO_SCANNER_ADF_SUPPORTED )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_ADF_SUPPORTED" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_ADF_SUPPORTED", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_PAPER_IN_ADF ) ==  ALMETO_SCANNER_PAPER_IN_ADF)
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_PAPER_IN_ADF" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_PAPER_IN_ADF", LogLevel.TRACE);
            }
            if ((deviceStatus & ALMETO_SCANNER_ADF_PAPER_JAM ) ==  ALMETO_SCANNER_ADF_PAPER_JAM )
            {
                devInfo.StatusList.Add("ALMETO_SCANNER_ADF_PAPER_JAM" );
                logger_.Log("Scanner status contains : " + "ALMETO_SCANNER_ADF_PAPER_JAM", LogLevel.TRACE);
            }
            logger_.LogExit("InterpretDeviceStatus");
	}
	#endregion
	#region IDispose Implementation

	/// <summary>
	/// With disposing false nothing is released.
	/// </summary>
	protected virtual void Dispose(
		Boolean disposing)
	{
		if (disposing)
		{
			ReleaseResources();
		}
	}

	/// <summary>
	/// SuppressFinalize tells the runtime that this object no longer needs finalization once
	/// ReleaseResources has run through Dispose(true).
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

        #endregion
    }
}
