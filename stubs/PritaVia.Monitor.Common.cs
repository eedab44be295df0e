// Stands in for the device-monitor hub's SDK (PritaVia.Monitor.Common), which belongs to another
// program: the contracts a monitor plug-in (PritaVia.DevMons) and its host share, with only the members
// the monitors use.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace PritaVia.Monitor.Common
{
    /// <summary> Named values passed between the hub and a monitor. </summary>
    public interface IDevState
    {
        object Get(string key);
        void Set(string key, object value);
    }

    public class GenericDeviceState : IDevState
    {
        private Hashtable values_ = new Hashtable();

        public object Get(string key) { return values_[key]; }
        public void Set(string key, object value) { values_[key] = value; }
    }

    /// <summary> Something a monitor asks the hub to do, e.g. SEND_TO_URI {URI, MSG_ID, DATA}. </summary>
    public interface IAction : IDevState
    {
        string Name { get; }
    }

    public class GenericMonitorAction : GenericDeviceState, IAction
    {
        private string name_;

        public GenericMonitorAction(string name) { name_ = name; }

        public string Name { get { return name_; } }
    }

    /// <summary> The hub's side: carries out a monitor's actions. </summary>
    public interface IActionHandler
    {
        void PerformAction(IAction action);
    }

    /// <summary> A monitor plug-in as the hub loads it. </summary>
    public interface IDeviceMonitor
    {
        string DevMonName { get; }
        string[] supportedCmdLineList { get; }
        bool InitDevState(IDevState initDevState);
        bool StartDevMon();
        bool StopDevMon();
        bool SetDevState(IDevState devState);
        IDevState GetDevState(IDevState devState);
    }

    /// <summary>
    /// Reads a monitor's config file: each child element of the root is a key, its text the value.
    /// </summary>
    public class XMLConfigReader
    {
        /// <summary> The values, or null when the file cannot be read. </summary>
        public Hashtable ReadConfig(string fileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(fileName);
                Hashtable config = new Hashtable();
                foreach (XmlElement item in doc.DocumentElement.SelectNodes("*"))
                {
                    config[item.Name] = item.InnerText;
                }
                return config;
            }
            catch (Exception e)
            {
                MonitorLogger.Log("XMLConfigReader: " + e.Message, MonitorLogger.Level.ERROR);
                return null;
            }
        }
    }

    /// <summary> Writes the monitors' log lines to PritaVia.Monitor.log beside the host. </summary>
    public class MonitorLogger
    {
        public enum Level { ENTRY, EXIT, DEBUG, INFO, ALWAYS, ERROR }

        private static readonly object lock_ = new object();

        public static void Log(string text, Level level)
        {
            lock (lock_)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PritaVia.Monitor.log"),
                    string.Format("{0:HH:mm:ss.fff} {1,-6} {2}{3}", DateTime.Now, level, text, Environment.NewLine));
            }
        }
    }
}
