/*
 * Keeps settings as values addressed by a root and a path-like key, loaded from and saved back to
 * one XML file of Value elements. Each entry is filed under a normalized key for case- and
 * separator-free lookup, while it also holds the root and key as given, so Save writes that
 * spelling back. Read and Write convert recursively between elements and typed values, using a
 * type attribute for Int32, Int64, Boolean, List, DataStore and DroneList. A missing or
 * unrecognized type attribute reads as text. PersistentDroneInfo pairs a service id with a
 * DroneConstructor, which finds a type by full name among the loaded assemblies and creates it.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Almeto.Framework.Public
{
    /// <summary> The roots the store's keys hang under. </summary>
    public enum PDSRootKey
    {
        LOCAL_MACHINE,
        PRODUCT,
        Config,
        Provider,
        PDSRootKey_ExactMatch
    }

    /// <summary> Read access to the persistent data store. </summary>
    public interface IPersistentDataStore2
    {
        /// <summary> The value stored under the key, or null. </summary>
        object Get(PDSRootKey root, string key);
    }

    /// <summary>
    /// A drone or listener as the store lists it: its service id and the class to create.
    /// </summary>
    [Serializable]
    public class PersistentDroneInfo
    {
        private string sid_;
        /// <summary>
        /// Holds only the type name; the type is looked up when CreateInstance runs.
        /// </summary>
        private DroneConstructor constructor_;

        public PersistentDroneInfo(string sid, string typeName)
        {
            sid_ = sid;
            constructor_ = new DroneConstructor(typeName);
        }

        public string Sid
        {
            get { return sid_; }
        }

        public DroneConstructor Constructor
        {
            get { return constructor_; }
        }

        /// <summary>
        /// Creates the class by its full name; a class without a public constructor is taken from
        /// its static Instance property.
        /// </summary>
        [Serializable]
        public class DroneConstructor
        {
            private string typeName_;

            public DroneConstructor(string typeName)
            {
                typeName_ = typeName;
            }

            public string TypeName
            {
                get { return typeName_; }
            }

            public object CreateInstance()
            {
                Type type = FindType(typeName_);
                if (type == null)
                {
                    throw new TypeLoadException("Type not found: " + typeName_);
                }
                // GetConstructor with EmptyTypes finds only a public parameterless constructor.
                // Without one, a public static Instance property supplies the object, so
                // singletons are returned instead of created. Without that property either,
                // Activator.CreateInstance throws MissingMethodException.
                if (type.GetConstructor(Type.EmptyTypes) == null)
                {
                    PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
                    if (instance != null)
                    {
                        return instance.GetValue(null, null);
                    }
                }
                return Activator.CreateInstance(type);
            }

            public static Type FindType(string typeName)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    // Needs the namespace-qualified name. Only assemblies already loaded are
                    // searched, the first one defining the type wins, and throwOnError false turns
                    // a miss into null.
                    Type type = assembly.GetType(typeName, false);
                    if (type != null)
                    {
                        return type;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// The store, kept in one XML file (AlmetoSettings.xml beside the executable). Keys ignore case,
    /// the separator may be / or \ and leading or trailing separators do not count. Values keep
    /// their type: String, Int32, Int64, Boolean, List (of Item), DataStore (of Item with a key) and
    /// DroneList (of Drone).
    /// </summary>
    public class PersistentDataStore : IPersistentDataStore2
    {
        public const string SettingsFileName = "AlmetoSettings.xml";

        /// <summary>
        /// Maps a normalized key to a DictionaryEntry whose Key is "root|key as given" and whose
        /// Value is the stored value. Save splits that Key back apart.
        /// </summary>
        private Hashtable values_ = new Hashtable();
        private string path_;

        public PersistentDataStore(string path)
        {
            path_ = path;
            // A missing file gives an empty store. An unparsable file, or a Value whose root is
            // not a PDSRootKey name, throws out of the constructor.
            if (File.Exists(path))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlElement value in doc.DocumentElement.SelectNodes("Value"))
                {
                    // Root names match ignoring case, so root="local_machine" reads as
                    // LOCAL_MACHINE.
                    PDSRootKey root = (PDSRootKey)Enum.Parse(typeof(PDSRootKey), value.GetAttribute("root"), true);
                    // Goes through Set, so a later Value whose key differs only in case or
                    // separators replaces the earlier one.
                    Set(root, value.GetAttribute("key"), Read(value));
                }
            }
        }

        public static string DefaultPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(PersistentDataStore).Assembly.Location), SettingsFileName); }
        }

        private static string Normalize(PDSRootKey root, string key)
        {
            // Example: LOCAL_MACHINE with "\framework\ipclisteners\defaults\port\" becomes
            // "LOCAL_MACHINE/FRAMEWORK/IPCLISTENERS/DEFAULTS/PORT". Only the key is upper-cased;
            // the root keeps its enum name.
            return root + "/" + key.Replace('\\', '/').Trim('/').ToUpperInvariant();
        }

        public object Get(PDSRootKey root, string key)
        {
            lock (values_.SyncRoot)
            {
                // A missing key gives null from the Hashtable, which the as-cast turns into an
                // empty nullable, so Get returns null.
                DictionaryEntry? entry = values_[Normalize(root, key)] as DictionaryEntry?;
                return entry.HasValue ? entry.Value.Value : null;
            }
        }

        public void Set(PDSRootKey root, string key, object value)
        {
            lock (values_.SyncRoot)
            {
                // the key is kept as first written so that Save writes it back the same way
                values_[Normalize(root, key)] = new DictionaryEntry(root + "|" + key, value);
            }
        }

        /// <summary> Writes every value back to the settings file. </summary>
        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement settings = doc.CreateElement("Settings");
            doc.AppendChild(settings);
            lock (values_.SyncRoot)
            {
                // A sorted copy of the normalized keys makes the file list values in the same
                // order on every save.
                ArrayList keys = new ArrayList(values_.Keys);
                keys.Sort();
                foreach (string normalized in keys)
                {
                    DictionaryEntry entry = (DictionaryEntry)values_[normalized];
                    // Splits at the first '|' only, so a key that itself contains '|' is written
                    // back whole.
                    string[] rootAndKey = ((string)entry.Key).Split(new char[] { '|' }, 2);
                    // Nested Item elements carry no root or key, so only this top-level element
                    // gets those attributes.
                    XmlElement value = Write(doc, "Value", entry.Value);
                    value.SetAttribute("root", rootAndKey[0]);
                    value.SetAttribute("key", rootAndKey[1]);
                    settings.AppendChild(value);
                }
            }
            // Overwrites the file at the path given to the constructor with the whole store.
            doc.Save(path_);
        }

        private static object Read(XmlElement element)
        {
            string type = element.GetAttribute("type");
            // The trimmed text feeds the number and boolean parsers. The default case returns the
            // untrimmed InnerText, so strings keep their surrounding whitespace.
            string text = element.InnerText.Trim();
            switch (type)
            {
                // Invariant culture makes parsing independent of the machine's settings. Text that
                // does not parse throws FormatException and stops the whole load.
                case "Int32": return int.Parse(text, CultureInfo.InvariantCulture);
                case "Int64": return long.Parse(text, CultureInfo.InvariantCulture);
                // bool.Parse ignores case, so "True" and "false" both parse.
                case "Boolean": return bool.Parse(text);
                case "List":
                    ArrayList items = new ArrayList();
                    foreach (XmlElement item in element.SelectNodes("Item"))
                    {
                        items.Add(Read(item));
                    }
                    return items;
                case "DataStore":
                    DataStore record = new DataStore();
                    foreach (XmlElement item in element.SelectNodes("Item"))
                    {
                        // Each Item's key attribute names the entry, and its value is read
                        // recursively, so lists and records can nest.
                        record.Set(item.GetAttribute("key"), Read(item));
                    }
                    return record;
                case "DroneList":
                    ArrayList drones = new ArrayList();
                    foreach (XmlElement drone in element.SelectNodes("Drone"))
                    {
                        // Only sid and type are kept; any content of a Drone element is ignored.
                        drones.Add(new PersistentDroneInfo(drone.GetAttribute("sid"), drone.GetAttribute("type")));
                    }
                    return drones;
                default: return element.InnerText;
            }
        }

        private static XmlElement Write(XmlDocument doc, string name, object value)
        {
            XmlElement element = doc.CreateElement(name);
            ArrayList list = value as ArrayList;
            // The first element decides DroneList. An empty list is written as List with no items,
            // and both forms read back as an empty ArrayList.
            if (list != null && list.Count > 0 && list[0] is PersistentDroneInfo)
            {
                element.SetAttribute("type", "DroneList");
                foreach (PersistentDroneInfo info in list)
                {
                    XmlElement drone = doc.CreateElement("Drone");
                    drone.SetAttribute("sid", info.Sid);
                    drone.SetAttribute("type", info.Constructor.TypeName);
                    element.AppendChild(drone);
                }
            }
            else if (list != null)
            {
                element.SetAttribute("type", "List");
                foreach (object item in list)
                {
                    element.AppendChild(Write(doc, "Item", item));
                }
            }
            else if (value is DataStore)
            {
                element.SetAttribute("type", "DataStore");
                ArrayList keys = new ArrayList(((DataStore)value).Keys);
                // Sorted ignoring case so a record's items come out in a stable order.
                keys.Sort(StringComparer.OrdinalIgnoreCase);
                foreach (string key in keys)
                {
                    XmlElement item = Write(doc, "Item", ((DataStore)value).Get(key));
                    item.SetAttribute("key", key);
                    element.AppendChild(item);
                }
            }
            else
            {
                // Strings get no type attribute, which Read's default case takes as text. Other
                // values get their short type name, such as Int32 for 5.
                if (!(value is string))
                {
                    element.SetAttribute("type", value.GetType().Name);
                }
                // Invariant culture matches Read's parsing. Booleans are written as "True" or
                // "False", which bool.Parse accepts.
                element.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return element;
        }
    }
}
