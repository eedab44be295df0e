/*
 * Connects to a remote object through .NET Remoting and calls its TriggerEvent method with a
 * message string, finding the object's type by reflection. The constructor first resolves the
 * assembly and type names from the store or the defaults. It then loads the assembly, type and
 * method, and creates a proxy for the URI, which Send uses. Assembly, type and method are cached
 * in static fields for the whole AppDomain, while each finder holds its own proxy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;

using Almeto.Framework.Public;

namespace Almeto.Drones.IPCSend
{
    /// <summary>
    /// Well-known remoting object finder and sender
    /// </summary>
    public class IPCWkoFinder
    {
        const string wkoSendMethod_ = "TriggerEvent";

        const string key_wko_assembly_name = "/ALMETO/FRAMEWORK/IPCLISTENERS/defaults/wko/assembly";
        const string key_wko_type_name = "/ALMETO/FRAMEWORK/IPCLISTENERS/defaults/wko/type";

        const string default_wko_assembly_name = "PritaVia.Framework.Public.dll";
        const string default_wko_type_name = "Almeto.Framework.Public.GenericIPMessage";

        /// <summary>
        /// Once set, these are reused by every later finder. Assembly or type names read from the
        /// store afterwards have no effect on parts already cached.
        /// </summary>
        static Assembly wkoAssembly_;
        static Type wkoType_;
        static MethodInfo wkoMethod_;
        object wkoObject_;

        string wkoAssemblyName_ = String.Empty;
        string wkoTypeName_ = String.Empty;

        private string tsName_ = "IPC_SEND_DRONE";        
        private IFrameworkLogger logger_;

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="uri"></param>
        public IPCWkoFinder(string uri, IPersistentDataStore2 pds)
        {
            logger_ = FrameworkLogger.Create(tsName_, this.ToString());

            logger_.LogEnter("IPCWkoFinder construction");
            logger_.Log("URI =" + uri, LogLevel.LOG_DEBUG);
            // The names must be resolved before LoadWko, which uses them only for parts not yet
            // cached.
            this.InitializeLoadInfo(pds);
            this.LoadWko();

            // The proxy is built on the cached wkoType_. Whether the remote end answers is learned
            // only when Send invokes the method.
            wkoObject_ = RemotingServices.Connect(wkoType_, uri);
            logger_.LogExit("IPCWkoFinder construction");
        }

        /// <summary>
        /// Send
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public ReturnCode Send(string msg)
        {
            logger_.LogEnter("Send");
            logger_.Log("MSG = " + msg, LogLevel.LOG_DEBUG);

            ReturnCode returnCode = ReturnCode.ALMETO_FAILURE;

            if ((wkoMethod_ != null) && (wkoObject_ != null))
            {
                // The invoked method's return value is ignored, so success means only that Invoke
                // returned. Any exception it throws goes to the caller, which retries.
                wkoMethod_.Invoke(wkoObject_, new object[] { msg });
                returnCode = ReturnCode.ALMETO_SUCCESS;
            }
            else
            {
                logger_.Log("Invalid WKO object/Method Info", LogLevel.LOG_ERROR);
            }
            logger_.LogExit("Send");
            return returnCode;
        }

        /// <summary>
        /// LoadWko
        /// </summary>
        private void LoadWko()
        {
            logger_.LogEnter("LoadWko");
            //Load Wko method  
            if (wkoAssembly_ == null)
            {
                // The assembly file is resolved against the application's base directory, not the
                // working directory.
                string assemblyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, wkoAssemblyName_);
                wkoAssembly_ = Assembly.LoadFrom(assemblyFile);
            }

            //Type 
            if (wkoType_ == null)
            {
                // If the type is not found this stays null and the next line throws. Nothing was
                // cached, so the next finder tries again.
                wkoType_ = wkoAssembly_.GetType(wkoTypeName_);
            }

            //Method
            if (wkoMethod_ == null)
            {
                // A null result is left for Send, which then logs and returns failure instead of
                // throwing.
                wkoMethod_ = wkoType_.GetMethod(wkoSendMethod_);
            }

            logger_.LogExit("LoadWko");
        }

        /// <summary>
        /// Initialize Load Info
        /// </summary>
        /// <param name="pds"></param>
        private void InitializeLoadInfo(IPersistentDataStore2 pds)
        {            
            logger_.LogEnter("InitializeLoadInfo");
            //read PDS
            //NULL => Use default
            //set default at first
            wkoAssemblyName_ = null;
            wkoTypeName_ = null;

            //Set or Reset default
            if (pds != null)
            {
                // These casts throw if a stored value is not a string.
                wkoAssemblyName_ = (string)pds.Get(PDSRootKey.LOCAL_MACHINE, key_wko_assembly_name);
                wkoTypeName_ = (string)pds.Get(PDSRootKey.LOCAL_MACHINE, key_wko_type_name);
            }

            //pass on default to the engine when the strings are either uninitialized
            //or null
            if (wkoAssemblyName_ == null ||
                wkoTypeName_ == null)
            {
                // If either name is missing, both fall back together, so a stored assembly is
                // never paired with the default type or the reverse.
                wkoAssemblyName_ = default_wko_assembly_name;
                wkoTypeName_ = default_wko_type_name;
            }
            logger_.LogExit("Assembly " + wkoAssemblyName_, LogLevel.LOG_DEBUG);
            logger_.LogExit("Type " + wkoTypeName_, LogLevel.LOG_DEBUG);
            logger_.LogExit("InitializeLoadInfo");
        }


    }//end of class
}//end of namespace
