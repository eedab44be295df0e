using System;
using System.Collections;
using PritaVia.Monitor.Common;
using System.IO;

namespace PritaVia.DevMons.NetworkCardDevMon
{
    /// <summary>
    /// This class holds the configuration of the
    /// Network Card device monitor
    /// </summary>
    class DeviceConfig
    {
        private const string file_name = "PritaVia.NetworkCardDevMon.Config.xml";

        public const string HID_FILE_DIR = "HID_FILE_DIR";

        /// <summary>
        /// Lazily created on first access with no locking, so two threads touching Instance at once
        /// could each build and load a config.
        /// </summary>
        protected static DeviceConfig Instance_ = null;
        public static DeviceConfig Instance
        {
            get
            {
                if (Instance_ == null)
                {
                    Instance_ = new DeviceConfig();
                }
                return Instance_;
            }
        }

        private Hashtable dataStore_;

        private string sXmlConfigFileName_ = string.Empty;

        /// <summary>
        /// Protected constructor
        /// Singleton design pattern should be followed.
        /// </summary>
        protected DeviceConfig()
        {
            sXmlConfigFileName_ = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file_name);
            dataStore_ = new Hashtable();
            LoadConfig();
        }
        public object GetConfig(string key)
        {
            return dataStore_[key];
        }
        protected void SetConfig(string key, object obj)
        {
            dataStore_[key] = obj;
        }

        protected virtual bool LoadConfig()
        {
            bool bRet = false;
            XMLConfigReader reader = new XMLConfigReader();
            // ReadConfig replaces the Hashtable built in the constructor; on failure dataStore_
            // is reset to an empty table so later GetConfig calls return null.
            dataStore_ = reader.ReadConfig(sXmlConfigFileName_);
            if (dataStore_ != null)
            {
                bRet = true;
                // HID_FILE_DIR is always overwritten with the user temp folder, so any value for
                // that key in the XML file is ignored.
                dataStore_[HID_FILE_DIR] = System.IO.Path.GetTempPath();
            }
            else
            {
                MonitorLogger.Log("DeviceConfig.LoadConfig() - Failed To load Config File.", MonitorLogger.Level.ERROR);
                dataStore_ = new Hashtable();
            }

            return bRet;
        }
    }
}
