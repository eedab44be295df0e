using System;
using System.Collections;
using System.Windows.Forms;
using Almeto.Framework.Public;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// The list of the application list window: one line per application (its ALIAS, marked when it
    /// is the default), fetched from SERVICE_APP_ENUM. ApplicationInfoList gives a copy of the list
    /// of Hashtables, so a dialog that adds to it changes the box only when it is set back.
    /// </summary>
    public class AppListBox : ListBox
    {
        private ArrayList apps_ = new ArrayList();

        public ArrayList ApplicationInfoList
        {
            get { return new ArrayList(apps_); }
            set { apps_ = new ArrayList(value ?? new ArrayList()); Fill(); }
        }

        /// <summary> The selected application's ALIAS, or an empty string. </summary>
        public string SelectedItemText
        {
            get { return SelectedIndex < 0 ? string.Empty : Convert.ToString(((Hashtable)apps_[SelectedIndex])["ALIAS"]); }
        }

        public Hashtable SelectedItemValue
        {
            get { return SelectedIndex < 0 ? null : (Hashtable)apps_[SelectedIndex]; }
        }

        private void Fill()
        {
            int selected = SelectedIndex;
            Items.Clear();
            foreach (Hashtable app in apps_)
            {
                Items.Add(app["ALIAS"] + (true.Equals(app["DEFAULT_AIO_APP"]) ? "  (default)" : string.Empty));
            }
            SelectedIndex = Math.Min(selected, Items.Count - 1);
        }

        /// <summary> Fills the box with the list SERVICE_APP_ENUM keeps; false when it did not answer. </summary>
        public object FetchApplicationList(DataStore args)
        {
            GenericMessage request = new GenericMessage("MSG_APP_ENUM_GET_APP_REQ");
            request.Set("UNIQUE_ID", Name);
            GenericMessage reply = AlmetoFramework.Instance.SendWithReply("SERVICE_APP_ENUM", request);
            ArrayList apps = new ArrayList();
            foreach (DataStore app in reply == null ? new ArrayList() : reply.Get("app_list") as ArrayList ?? new ArrayList())
            {
                Hashtable entry = new Hashtable();
                foreach (string key in app.Keys)
                {
                    entry[key] = app.Get(key);
                }
                apps.Add(entry);
            }
            ApplicationInfoList = apps;
            return reply != null;
        }

        public object Remove(DataStore args)
        {
            apps_.RemoveAt(Convert.ToInt32(args.Get("itemIndex")));
            Fill();
            return true;
        }

        public object RemoveAll(DataStore args)
        {
            apps_.Clear();
            Fill();
            return true;
        }

        /// <summary> Swaps the entries at newIndex and oldIndex; false when either is outside the list. </summary>
        public object SwapIndex(DataStore args)
        {
            int newIndex = Convert.ToInt32(args.Get("newIndex"));
            int oldIndex = Convert.ToInt32(args.Get("oldIndex"));
            if (newIndex < 0 || oldIndex < 0 || newIndex >= apps_.Count || oldIndex >= apps_.Count)
            {
                return false;
            }
            object moved = apps_[oldIndex];
            apps_[oldIndex] = apps_[newIndex];
            apps_[newIndex] = moved;
            Fill();
            return true;
        }
    }

    /// <summary>
    /// A checked list of DataStore items: CheckedListBoxItemText is shown, CheckedListBoxValue kept,
    /// CheckedListBoxCheckState the check mark. A script gives its items as Entries="text|value;...".
    /// ItemCheck reaches its handlers once the check mark has changed.
    /// </summary>
    public class DataStoreCheckedListBox : CheckedListBox
    {
        public const string ItemText = "CheckedListBoxItemText";
        public const string ItemValue = "CheckedListBoxValue";
        public const string ItemCheckState = "CheckedListBoxCheckState";

        /// <summary> An item: its DataStore, shown by its text. </summary>
        private class Item
        {
            public DataStore Data;

            public override string ToString()
            {
                return Convert.ToString(Data.Get(ItemText));
            }
        }

        public DataStoreCheckedListBox()
        {
            CheckOnClick = true;
        }

        public string Entries
        {
            get { return string.Empty; }
            set
            {
                ArrayList items = new ArrayList();
                foreach (string entry in value.Split(';'))
                {
                    string[] textAndValue = entry.Split('|');
                    DataStore data = new DataStore();
                    data.Set(ItemText, textAndValue[0]);
                    data.Set(ItemValue, textAndValue[textAndValue.Length - 1]);
                    items.Add(data);
                }
                DataStore args = new DataStore();
                args.Set("listOfDataStore", items);
                ClearAndAddItems(args);
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(delegate { base.OnItemCheck(e); }));
            }
            else
            {
                base.OnItemCheck(e);
            }
        }

        /// <summary> Replaces the items by the DataStores of listOfDataStore. </summary>
        public object ClearAndAddItems(DataStore args)
        {
            Items.Clear();
            foreach (DataStore data in (ArrayList)args.Get("listOfDataStore"))
            {
                Item item = new Item();
                item.Data = data;
                Items.Add(item, data.Get(ItemCheckState, false));
            }
            return true;
        }

        /// <summary> The DataStores of the checked items. </summary>
        public object GetCheckedItems(DataStore args)
        {
            ArrayList checkedItems = new ArrayList();
            foreach (Item item in CheckedItems)
            {
                item.Data.Set(ItemCheckState, true);
                checkedItems.Add(item.Data);
            }
            return checkedItems;
        }

        /// <summary>
        /// Sets the check marks to a list: the items whose value valToCheck holds get checkState,
        /// the others the opposite.
        /// </summary>
        public object SetItemCheck(DataStore args)
        {
            ArrayList values = args.Get("valToCheck") as ArrayList ?? new ArrayList();
            bool checkState = args.Get("checkState", true);
            for (int i = 0; i < Items.Count; i++)
            {
                SetItemChecked(i, values.Contains(((Item)Items[i]).Data.Get(ItemValue)) == checkState);
            }
            return true;
        }
    }
}
