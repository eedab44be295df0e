using System;
using System.IO;
using System.Runtime.InteropServices;
using Almeto.Framework.Public;

namespace Almeto.Drones.FileNetworkCardMarshal
{
    /// <summary>
    /// 
    ///  The Unloaded state for a Network Card Marshal object. 
    ///  Note: Direct transition from Unloaded to Closed state is not permitted.
    /// </summary>
    public class NetworkCardMarshalUnloaded : NetworkCardMarshalState
    {
        /// <summary>
        ///
        /// Destructor
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalUnloaded state </b> <br/>
        /// Used to dispose the network card marshal object. <br/>
        /// <b> Post-condition </b><br/>
        /// 1. All resources and memory associated with the class are released and <br/>
        /// the object destructed.<br/>
        /// 
        /// </remarks>
        ///
        /// </summary>
        private void Destroy()
        {
        }

        /// <summary>
        ///
        /// Is Loaded
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalUnloaded state
        /// Checks if the driver is loaded. </b> <br/>
        /// 
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <returns>
        /// Returns true if driver is loaded.
        /// </returns>
        [return: MarshalAs( UnmanagedType.U1 )]
        public override bool IsLoaded()
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("IsLoaded", "State = {0}", ToString());
            // The Unloaded state never has a driver, so this always reports false without asking
            // the marshal.
            Logger.LogExit("IsLoaded", false);
            return false;
        }

        /// <summary>
        ///
        /// Gets the name of the dll that must be loaded.
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalUnloaded state </b> <br/>
        ///  Checks the PDS to see if the developer has requested a
        ///  Mock dll.  If so, the name of the dll is created. <br/>
        ///  If all else fails, the default MockPTP.dll is returned.
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <returns>
        /// String containing dll name.
        /// </returns>
        private string GetDllName()
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("GetDllName");

            // Create the default dll name.
            string prefix = "Mock";
            // The name is always built as prefix plus this suffix; the default is "Mock" +
            // "PTP.dll" = "MockPTP.dll", returned whenever no store or no product prefix is found.
            string suffix = "PTP.dll";
            string dllName = prefix + suffix;

            // Obtain the persistent data store
            IPersistentDataStore2 pds = AlmetoFramework.Instance.GetPersistentDataStore();
            // Without a persistent data store the default name is returned at once, so loading can
            // still go ahead with the mock library.
            if (null == pds)
            {
                Logger.Log("Unable to obtain the Pds");
                Logger.LogExit("GetDllName", dllName);
                return dllName;
            }

            // See if there's a MockID to use as prefix.
            try
            {
                // Find the product prefix
                Object productPrefix = pds.Get(PDSRootKey.LOCAL_MACHINE, "\\Defaults\\PrefixID");
                // The product prefix is read first and gates everything after it: if it is absent,
                // a MockID is never consulted, even when one is set.
                if (null == productPrefix)
                {
                    Logger.Log("Unable to obtain the product prefix from the PDS");
                    Logger.LogExit("GetDllName", dllName);
                    return dllName;
                }

                // Check for a mock ID
                Object mockId = pds.Get(PDSRootKey.LOCAL_MACHINE, "\\Drones\\FileNetworkCard\\MockID");

                // If the mockID is not null, then use it to replace the prefix.
                if (null != mockId)
                {
                    // Convert.ToString turns any stored type into text, so a numeric MockID such
                    // as 7 gives "7PTP.dll".
                    string mockName = Convert.ToString(mockId);
                    Logger.Log("Found MockID={0} in PDS", LogLevel.Debug, mockName);
                    // An empty MockID is treated as absent and falls through to the product prefix
                    // rather than producing the bare suffix.
                    if (mockName != null && mockName != "")
                    {
                        // A non-empty MockID takes priority over the product prefix; for a MockID
                        // of "Test" the result is "TestPTP.dll".
                        prefix = Convert.ToString(mockName);
                        dllName = prefix + suffix;
                        Logger.LogExit("GetDllName", dllName);
                        return dllName;
                    }
                }
                // Reached only when there is a product prefix and no usable MockID; for a prefix
                // of "Abc" the name is "AbcPTP.dll".
                prefix = Convert.ToString(productPrefix);
                dllName = prefix + suffix;

            }
            catch (System.Exception e)
            {
                // On an exception, dllName keeps whatever was last assigned, which is the default
                // unless the failure came after the prefix was applied.
                Logger.Log(e);
            }

            Logger.LogExit("GetDllName", dllName);
            return dllName;
        }

        /// <summary>
        ///
        /// Gets the storage availability timeout
        ///
        /// <remarks>
        /// <b> Execution Context   </b> - NTVDM Dialog Thread <br/> <br/>
        /// 
        /// <b> NetworkCardMarshalUnloaded state </b> <br/>
        ///  Checks the PDS to see if the developer has requested 
        ///  a particular timeout value.  If not, or if an exception
        ///  occurs, a default value will be returned.
        /// </remarks>
        ///
        /// </summary>
        ///
        /// <returns>
        /// Returns a long, containing the timeout value.
        /// </returns>
        private long GetStorageAvailableTimeout()
        {
            // Logging Entry to Exit using log level Debug.
            Logger.LogEnter("GetStorageAvailableTimeout");

            // Obtain the persistent data store
            IPersistentDataStore2 pds = AlmetoFramework.Instance.GetPersistentDataStore();
            // The default of 6000 is used when there is no store, no stored value, or a value that
            // cannot be converted.
            long timeout = 6000;
            if (null == pds)
            {
                Logger.Log("Unable to obtain the Pds");
                Logger.LogExit("GetStorageAvailableTimeout", 6000L);
                return 6000;
            }

            try
            {
                // The key is under "\Drones\File" rather than "\Drones\FileNetworkCard", so this
                // timeout is read from a separate setting from the MockID.
                Object obj = pds.Get(PDSRootKey.LOCAL_MACHINE, "\\Drones\\File\\StorageAvailableTimeout");
                if ( null == obj )
                {
                    Logger.Log("Unable to obtain the timeout from the PDS");
                }
                else
                {
                    // Convert.ToInt64 accepts numeric types and numeric strings; a non-numeric
                    // value throws, is logged below, and leaves the default in place.
                    timeout = Convert.ToInt64(obj);
                }
            }
            catch (System.Exception e)
            {
                Logger.Log(e);
            }

            Logger.LogExit("GetStorageAvailableTimeout", timeout);
            return timeout;
        }

        /// <summary>
        ///
        /// Dispose pattern. See the Dispose interface and VC exception
        /// </summary>
        protected override void Dispose([MarshalAs( UnmanagedType.U1 )] bool disposing)
        {
            // Only an explicit Dispose runs Destroy; the finalizer path skips it and goes straight
            // to the base class.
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
