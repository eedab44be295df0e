using System;
using System.Collections;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// A bag of named values. Keys compare without case; values keep the CLR type they were set
    /// with.
    /// </summary>
    public interface IDataStore
    {
        object Get(string key);
        void Set(string key, object value);
    }

    /// <summary>
    /// Case-insensitive key/value store; the base of every message.
    /// </summary>
    [Serializable]
    public class DataStore : IDataStore
    {
        private Hashtable values_ = new Hashtable(StringComparer.OrdinalIgnoreCase);

        /// <summary> Returns null when the key is absent. </summary>
        public object Get(string key)
        {
            lock (values_.SyncRoot)
            {
                return values_[key];
            }
        }

        /// <summary> Returns the default when the key is absent. </summary>
        public object Get(string key, object defaultValue)
        {
            object value = Get(key);
            return value == null ? defaultValue : value;
        }

        public string Get(string key, string defaultValue)
        {
            object value = Get(key);
            return value == null ? defaultValue : Convert.ToString(value);
        }

        public bool Get(string key, bool defaultValue)
        {
            object value = Get(key);
            return value == null ? defaultValue : Convert.ToBoolean(value);
        }

        public object GetObject(string key)
        {
            return Get(key);
        }

        public void Set(string key, object value)
        {
            lock (values_.SyncRoot)
            {
                values_[key] = value;
            }
        }

        /// <summary> The keys held, in no particular order. </summary>
        public ICollection Keys
        {
            get
            {
                lock (values_.SyncRoot)
                {
                    return new ArrayList(values_.Keys);
                }
            }
        }
    }

    /// <summary>
    /// The unit every drone, listener and screen exchanges: an id plus keyed values.
    /// </summary>
    [Serializable]
    public class GenericMessage : DataStore
    {
        /// <summary> One-way send to a service. </summary>
        public delegate void Handler(GenericMessage msg);

        /// <summary> Request/reply call to a service; null when nobody answered. </summary>
        public delegate GenericMessage HandlerWithReply(GenericMessage msg);

        private string id_;

        public GenericMessage(string id)
        {
            id_ = id;
        }

        public string Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        public override string ToString()
        {
            return id_;
        }
    }
}
