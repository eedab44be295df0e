using System;
using System.IO;

namespace Almeto.Framework.Public
{
    public class SystemUtils
    {
        /// <summary>
        /// A new, unique file name in the temp folder that starts with the prefix; the file is not
        /// created.
        /// </summary>
        public static string GetTempFileName(string prefix)
        {
            return Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + ".tmp");
        }
    }
}
