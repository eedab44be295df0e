using System;
using System.Collections;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// The values the screens of one window (and the dialogs it opens) hand each other. A key holds
    /// one value whatever SessionDataType it is set, read or removed with.
    /// </summary>
    public class GuiSessionData
    {
        private Hashtable values_ = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public void Set(string key, object value, SessionDataType type)
        {
            lock (values_.SyncRoot)
            {
                values_[key] = value;
            }
        }

        /// <summary> True, with the value, when the key is held with a value of type T (or null). </summary>
        public bool Get<T>(string key, ref T value, SessionDataType type)
        {
            return Get(key, ref value);
        }

        public bool Get<T>(string key, ref T value)
        {
            lock (values_.SyncRoot)
            {
                if (!values_.ContainsKey(key))
                {
                    return false;
                }
                object held = values_[key];
                if (held == null || held is T)
                {
                    value = held == null ? default(T) : (T)held;
                    return true;
                }
                return false;
            }
        }

        public void Remove(string key, SessionDataType type)
        {
            lock (values_.SyncRoot)
            {
                values_.Remove(key);
            }
        }
    }

    /// <summary> The out form of Get, for the screens that call it so. </summary>
    public static class GuiSessionDataExtensions
    {
        public static bool Get<T>(this GuiSessionData session, string key, out T value, SessionDataType type)
        {
            value = default(T);
            return session.Get(key, ref value);
        }
    }
}
