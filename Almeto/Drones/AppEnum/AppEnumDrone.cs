using System;
using System.Collections;
using System.IO;
using Almeto.Framework.Public;
using Almeto.Drones.Common;

namespace Almeto.Drones.AppEnum
{
    /// <summary>
    /// Keeps the list of applications the screens offer for opening files, and detects installed
    /// applications from a registered list. Both lists are held in the persistent data store; the
    /// application list is written back when a batch of changes completes.
    /// </summary>
    [AlmetoDrone("SERVICE_APP_ENUM")]
    public class AppEnumDrone : IInitializable
    {
        /// <summary> Service ID of the application enumeration drone. </summary>
        public const string SERVICE_ID = "SERVICE_APP_ENUM";

        /// <summary> Store key (PRODUCT root) of the application list. </summary>
        public const string APP_LIST_KEY = "/AppEnum/ApplicationList/";

        /// <summary> Store folder (PRODUCT root) of the registered lists, named by a request's source. </summary>
        public const string REGISTERED_LISTS_KEY = "/AppEnum/";

        /// <summary> Message keys and return codes. </summary>
        public class Key
        {
            public const string UNIQUE_ID = "UNIQUE_ID";
            public const string RETURN_CODE = "RETURN_CODE";
            public const string SOURCE = "source";
            public const string APP_LIST = "app_list";
            public const string APP_INFO = "APP_INFO";
            public const string NAME = "NAME";
            public const string ALIAS = "ALIAS";
            public const string SUPPORTED_FILE_TYPE_LIST = "SUPPORTED_FILE_TYPE_LIST";
            public const string DEFAULT_AIO_APP = "DEFAULT_AIO_APP";
            public const string DEFAULT_TEXT_APP = "DEFAULT_TEXT_APP";
            public const string DEFAULT_FILE_TYPE_LIST = "DEFAULT_FILE_TYPE_LIST";
            public const string INDEX = "INDEX";
            public const string ALMETO_SUCCESS = "ALMETO_SUCCESS";
            public const string ALMETO_FAIL = "ALMETO_FAIL";
            public const string ALMETO_USER_CANCEL = "ALMETO_USER_CANCEL";
        }

        private IFrameworkLogger logger_;
        private PersistentDataStore pds_;
        // the application list as changed by the requests since it was last saved (DataStore entries)
        private ArrayList appList_ = new ArrayList();
        // unique id of each running detection -> true once it is cancelled
        private Hashtable searches_ = Hashtable.Synchronized(new Hashtable(StringComparer.OrdinalIgnoreCase));

        public AppEnumDrone()
        {
            logger_ = Logger.Create(this);
        }

        /// <summary> The store the lists are read from and the application list is saved to. </summary>
        public void Inject(IPersistentDataStore2 pds)
        {
            pds_ = pds as PersistentDataStore;
        }

        public bool Initialize()
        {
            logger_.LogEnter("Initialize");
            LoadAppList();
            logger_.LogExit("Initialize", appList_.Count);
            return pds_ != null;
        }

        /// <summary>
        /// Without a source, answers the application list; with one, the applications of the
        /// registered list of that name whose program is found on this machine.
        /// </summary>
        public GenericMessage OnMsgAPP_ENUM_GET_APP_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgAPP_ENUM_GET_APP_REQ", "source {0}", msg.Get(Key.SOURCE));
            GenericMessage rsp = Reply("MSG_APP_ENUM_GET_APP_RSP", msg, Key.ALMETO_SUCCESS);
            ArrayList found = new ArrayList();
            string source = msg.Get(Key.SOURCE) as string;
            if (source == null || source.Length == 0)
            {
                lock (appList_.SyncRoot)
                {
                    foreach (DataStore app in appList_)
                    {
                        found.Add(Complete(app));
                    }
                }
            }
            else
            {
                ArrayList registered = pds_.Get(PDSRootKey.PRODUCT, REGISTERED_LISTS_KEY + source) as ArrayList;
                string uniqueId = msg.Get(Key.UNIQUE_ID, string.Empty);
                searches_[uniqueId] = false;
                foreach (DataStore app in registered ?? new ArrayList())
                {
                    if ((bool)searches_[uniqueId])
                    {
                        rsp.Set(Key.RETURN_CODE, Key.ALMETO_USER_CANCEL);
                        found.Clear();
                        break;
                    }
                    string name = app.Get(Key.NAME) as string;
                    if (name != null && File.Exists(name))
                    {
                        found.Add(Complete(app));
                    }
                }
                searches_.Remove(uniqueId);
                if (registered == null)
                {
                    logger_.Log("No registered application list " + source, LogLevel.W);
                    rsp.Set(Key.RETURN_CODE, Key.ALMETO_FAIL);
                }
            }
            rsp.Set(Key.APP_LIST, found);
            logger_.LogExit("OnMsgAPP_ENUM_GET_APP_REQ", found.Count);
            return rsp;
        }

        /// <summary> Stops the running detection with the message's unique id. </summary>
        public void OnMsgCANCEL(GenericMessage msg)
        {
            string uniqueId = msg.Get(Key.UNIQUE_ID, string.Empty);
            logger_.Log("Cancel of " + uniqueId, LogLevel.INFO);
            lock (searches_.SyncRoot)
            {
                if (searches_.ContainsKey(uniqueId))
                {
                    searches_[uniqueId] = true;
                }
            }
        }

        /// <summary> Adds APP_INFO to the list, in place of an entry of the same NAME. </summary>
        public GenericMessage OnMsgAPP_ENUM_ADD_APP_REQ(GenericMessage msg)
        {
            DataStore info = msg.Get(Key.APP_INFO) as DataStore;
            string name = info == null ? null : info.Get(Key.NAME) as string;
            logger_.LogEnter("OnMsgAPP_ENUM_ADD_APP_REQ", "name {0}", name);
            if (name == null || name.Length == 0)
            {
                return Reply("MSG_APP_ENUM_ADD_APP_RSP", msg, Key.ALMETO_FAIL);
            }
            lock (appList_.SyncRoot)
            {
                int index = IndexOf(name);
                if (index < 0)
                {
                    appList_.Add(Complete(info));
                }
                else
                {
                    appList_[index] = Complete(info);
                }
            }
            return Reply("MSG_APP_ENUM_ADD_APP_RSP", msg, Key.ALMETO_SUCCESS);
        }

        /// <summary> Removes the entry whose NAME is the message's name. </summary>
        public GenericMessage OnMsgAPP_ENUM_DEL_APP_REQ(GenericMessage msg)
        {
            string name = msg.Get(Key.NAME) as string;
            logger_.LogEnter("OnMsgAPP_ENUM_DEL_APP_REQ", "name {0}", name);
            lock (appList_.SyncRoot)
            {
                int index = name == null ? -1 : IndexOf(name);
                if (index < 0)
                {
                    return Reply("MSG_APP_ENUM_DEL_APP_RSP", msg, Key.ALMETO_FAIL);
                }
                appList_.RemoveAt(index);
            }
            return Reply("MSG_APP_ENUM_DEL_APP_RSP", msg, Key.ALMETO_SUCCESS);
        }

        /// <summary> Orders the list by INDEX and saves it in the store. </summary>
        public GenericMessage OnMsgAPP_ENUM_CHANGES_COMPLETE(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgAPP_ENUM_CHANGES_COMPLETE");
            string code = Key.ALMETO_SUCCESS;
            lock (appList_.SyncRoot)
            {
                // a stable sort, so entries of one INDEX keep the order they came in
                ArrayList sorted = new ArrayList();
                foreach (DataStore app in appList_)
                {
                    int at = sorted.Count;
                    while (at > 0 && (long)((DataStore)sorted[at - 1]).Get(Key.INDEX) > (long)app.Get(Key.INDEX))
                    {
                        at--;
                    }
                    sorted.Insert(at, app);
                }
                appList_ = sorted;
                pds_.Set(PDSRootKey.PRODUCT, APP_LIST_KEY, Copy(appList_));
                try
                {
                    pds_.Save();
                }
                catch (Exception ex)
                {
                    logger_.Log("Saving the application list failed", ex);
                    code = Key.ALMETO_FAIL;
                }
            }
            logger_.LogExit("OnMsgAPP_ENUM_CHANGES_COMPLETE", code);
            return Reply("MSG_APP_ENUM_CHANGES_COMPLETE_RSP", msg, code);
        }

        /// <summary> Drops the changes not completed: the list is read again from the store. </summary>
        public GenericMessage OnMsgAPP_ENUM_REFRESH_REQ(GenericMessage msg)
        {
            logger_.LogEnter("OnMsgAPP_ENUM_REFRESH_REQ");
            LoadAppList();
            return Reply("MSG_APP_ENUM_REFRESH_RSP", msg, Key.ALMETO_SUCCESS);
        }

        private void LoadAppList()
        {
            ArrayList stored = pds_ == null ? null : pds_.Get(PDSRootKey.PRODUCT, APP_LIST_KEY) as ArrayList;
            lock (appList_.SyncRoot)
            {
                appList_ = Copy(stored ?? new ArrayList());
            }
        }

        private int IndexOf(string name)
        {
            for (int i = 0; i < appList_.Count; i++)
            {
                if (string.Equals(name, ((DataStore)appList_[i]).Get(Key.NAME) as string, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private static ArrayList Copy(ArrayList apps)
        {
            ArrayList copy = new ArrayList();
            foreach (DataStore app in apps)
            {
                copy.Add(Complete(app));
            }
            return copy;
        }

        /// <summary>
        /// A copy of an entry with every key the screens read, of the type they cast to: missing
        /// lists are empty, missing flags false, INDEX a long.
        /// </summary>
        private static DataStore Complete(DataStore app)
        {
            DataStore copy = new DataStore();
            copy.Set(Key.NAME, app.Get(Key.NAME));
            copy.Set(Key.ALIAS, app.Get(Key.ALIAS, (object)Path.GetFileNameWithoutExtension((string)app.Get(Key.NAME))));
            copy.Set(Key.SUPPORTED_FILE_TYPE_LIST, new ArrayList((ICollection)app.Get(Key.SUPPORTED_FILE_TYPE_LIST) ?? new ArrayList()));
            copy.Set(Key.DEFAULT_FILE_TYPE_LIST, new ArrayList((ICollection)app.Get(Key.DEFAULT_FILE_TYPE_LIST) ?? new ArrayList()));
            copy.Set(Key.DEFAULT_AIO_APP, app.Get(Key.DEFAULT_AIO_APP, false));
            copy.Set(Key.DEFAULT_TEXT_APP, app.Get(Key.DEFAULT_TEXT_APP, false));
            copy.Set(Key.INDEX, Convert.ToInt64(app.Get(Key.INDEX, (object)0L)));
            return copy;
        }

        private static GenericMessage Reply(string id, GenericMessage request, string code)
        {
            GenericMessage rsp = new GenericMessage(id);
            rsp.Set(Key.UNIQUE_ID, request.Get(Key.UNIQUE_ID));
            rsp.Set(Key.RETURN_CODE, code);
            return rsp;
        }
    }
}
