using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Common
{
    /// <summary>
    /// The drones' logger: a framework logger named after the object that logs.
    /// </summary>
    public class Logger : FrameworkLogger
    {
        private Logger(object logee) : base("Almeto.Drones", logee.GetType().FullName)
        {
        }

        public static Logger Create(object logee)
        {
            return new Logger(logee);
        }
    }

    /// <summary>
    /// The framework's persistent data store, for drones that make their own.
    /// </summary>
    public class DataStore2 : IPersistentDataStore2
    {
        public object Get(PDSRootKey root, string key)
        {
            return AlmetoFramework.Instance.GetPersistentDataStore().Get(root, key);
        }
    }
}
