/*
 * Loads key-value settings from an XML file in the application's base directory into a hashtable,
 * through one instance created on first use of Instance. The constructor builds the path and loads
 * at once, so every GetConfig call reads the values fixed at that first access. After a successful
 * load, HID_FILE_DIR is set to the system temp path, replacing any value the file gave it.
 */
using System;
using System.Collections;
using System.IO;
using PritaVia.Monitor.Common;

namespace PritaVia.DevMons.ScanDevMon
{
	/// <summary>
	/// Summary description for ScanDeviceConfig.
	/// </summary>
	internal class ScanDeviceConfig
	{
		private const string file_name	= "PritaVia.ScanDevMon.Config.xml";
		public const string HID_FILE_DIR = "HID_FILE_DIR" ;
		protected static ScanDeviceConfig Instance_ ;

		public static ScanDeviceConfig Instance
		{
			get
			{
				// The first call creates and loads the instance; later calls return that same
				// object.
				if(Instance_ == null)
				{
					Instance_ = new ScanDeviceConfig();
				}
				return Instance_;

			}
		}
		private string sXmlConfigFileName_	= String.Empty;
		private Hashtable dataStore_;
		
		protected ScanDeviceConfig()
		{
			this.sXmlConfigFileName_ = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file_name);
			this.dataStore_			= new Hashtable();
			this.LoadConfig();

		}

		public object GetConfig(string key)
		{
			// The Hashtable indexer returns null for a key it does not hold, so callers must
			// accept null.
			return this.dataStore_[key];
		}

		protected void SetConfig(string key, object obj)
		{
			this.dataStore_[key] = obj;
		}

		protected virtual bool LoadConfig()
		{
			bool bOk = false;
			//load config
			XMLConfigReader reader = new XMLConfigReader();

			// If the reader returns null, dataStore_ is reset to an empty table so later GetConfig
			// calls return null.
			this.dataStore_ = reader.ReadConfig(sXmlConfigFileName_);
			if (this.dataStore_ != null)
			{
				bOk = true;
				// Set only on the success path, so after a failed load the key is absent and
				// GetConfig returns null for it.
				dataStore_[HID_FILE_DIR] = Path.GetTempPath();
			}
			else
			{
				MonitorLogger.Log("ScanDeviceConfig.LoadConfig() - Failed To load Config File.",MonitorLogger.Level.ALWAYS);
				this.dataStore_ = new Hashtable();
			}
	
			return bOk;
		}
	}
}
