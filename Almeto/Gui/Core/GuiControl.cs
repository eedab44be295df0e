/*
 * Wraps WinForms components so script-built screens can reach them by string names. GuiControl
 * reads and writes properties through reflection, keeps names the component lacks in its own
 * case-insensitive table, and relays events through a small Relay object so handlers see the
 * wrapper rather than the raw component as sender. GuiForm is both the Form and, through its own
 * GuiControl, the IGuiForm of the screen. Each wrapper built for a form is registered with
 * GuiForm.Add, and LookupControl searches that list through the form passed to the wrapper's
 * constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// An IGuiControl over a WinForms control or menu item: properties and events by name through
    /// the control's own members; a property it lacks is kept here. Handlers get this wrapper (for
    /// a form, the form) as sender.
    /// </summary>
    public class GuiControl : IGuiContainerControl
    {
        /// <summary>
        /// A Component rather than a Control, so menus and menu items can be wrapped too; members
        /// that need a Control check for one first.
        /// </summary>
        private Component target_;
        private GuiForm form_;
        /// <summary>
        /// Values for names the component has no writable property for; the comparer makes
        /// "mouseovertext" and "MouseOverText" the same entry.
        /// </summary>
        private Hashtable kept_ = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // entries of { event name, handler, relay delegate }
        private ArrayList relays_ = new ArrayList();

        /// <summary>
        /// The form is needed later by LookupControl, which searches its NamedControls.
        /// </summary>
        public GuiControl(Component target, GuiForm form)
        {
            target_ = target;
            form_ = form;
        }

        /// <summary> The WinForms object this wraps. </summary>
        public Component Target
        {
            get { return target_; }
        }

        public GuiForm Form
        {
            get { return form_; }
        }

        public string Name
        {
            get { return Convert.ToString(ReadMember("Name")); }
        }

        /// <summary>
        /// Gives null for a missing, write-only or indexed property instead of throwing, so Name
        /// and GetProperty work on any component.
        /// </summary>
        private object ReadMember(string name)
        {
            PropertyInfo property = target_.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property == null || !property.CanRead || property.GetIndexParameters().Length > 0 ? null : property.GetValue(target_, null);
        }

        public object GetProperty(string name)
        {
            lock (kept_.SyncRoot)
            {
                // The kept table wins over the component, so a name once stored here (for example
                // one whose property is read-only) keeps returning the stored value.
                if (kept_.ContainsKey(name))
                {
                    return kept_[name];
                }
            }
            return ReadMember(name);
        }

        public bool SetProperty(string name, object value)
        {
            PropertyInfo property = target_.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite)
            {
                // Script attributes arrive as strings, so they go through the property type's
                // converter with invariant culture; for example "False" becomes false for a bool
                // property.
                if (value is string && property.PropertyType != typeof(string) && property.PropertyType != typeof(object))
                {
                    value = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)value);
                }
                property.SetValue(target_, value, null);
                return true;
            }
            // No writable public property of that name: the value is stored here and the call
            // still reports success.
            lock (kept_.SyncRoot)
            {
                kept_[name] = value;
            }
            return true;
        }

        public string[] SupportedProperties
        {
            get
            {
                ArrayList names = new ArrayList();
                foreach (PropertyInfo property in target_.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    names.Add(property.Name);
                }
                lock (kept_.SyncRoot)
                {
                    // A name kept because its property is read-only can appear twice in the
                    // result.
                    names.AddRange(kept_.Keys);
                }
                return (string[])names.ToArray(typeof(string));
            }
        }

        /// <summary> Passes an event on with the wrapper as sender. </summary>
        private class Relay
        {
            private object sender_;
            private EventHandler handler_;

            public Relay(object sender, EventHandler handler)
            {
                sender_ = sender;
                handler_ = handler;
            }

            public void Fire(object sender, EventArgs e)
            {
                handler_(sender_, e);
            }
        }

        public bool AddEventHandler(string eventName, EventHandler handler)
        {
            EventInfo info = target_.GetType().GetEvent(eventName);
            if (info == null || handler == null)
            {
                GuiLogger.Log("{0} has no event {1}", GuiLogger.Level.ERROR, Name, eventName);
                return false;
            }
            // A form's own wrapper passes the GuiForm itself as sender, which is also an
            // IGuiControl; any other component passes this wrapper.
            object sender = target_ is GuiForm ? (object)target_ : this;
            // Binds Relay.Fire to the event's own delegate type, so events whose arguments derive
            // from EventArgs can take it as well as plain EventHandler events.
            Delegate relay = Delegate.CreateDelegate(info.EventHandlerType, new Relay(sender, handler), typeof(Relay).GetMethod("Fire"));
            info.AddEventHandler(target_, relay);
            lock (relays_.SyncRoot)
            {
                // The relay is remembered with its name and handler because only that exact
                // delegate instance can later be detached from the component.
                relays_.Add(new object[] { eventName, handler, relay });
            }
            return true;
        }

        public bool RemoveEventHandler(string eventName, EventHandler handler)
        {
            EventInfo info = target_.GetType().GetEvent(eventName);
            lock (relays_.SyncRoot)
            {
                foreach (object[] entry in relays_)
                {
                    // Only the first matching entry is removed; returning at once also keeps the
                    // foreach from going on over the list it just changed.
                    if (info != null && eventName.Equals(entry[0]) && handler.Equals(entry[1]))
                    {
                        info.RemoveEventHandler(target_, (Delegate)entry[2]);
                        relays_.Remove(entry);
                        return true;
                    }
                }
            }
            return false;
        }

        public IGuiControl LookupControl(string name)
        {
            Control container = target_ as Control;
            foreach (GuiControl control in form_.NamedControls)
            {
                Control inner = control.Target as Control;
                // A form or non-Control target matches any control of the form with that name; a
                // Control target matches only itself or controls nested inside it.
                if (control.Name == name && (container == null || container is Form || control == this
                    || (inner != null && container.Contains(inner))))
                {
                    return control;
                }
            }
            return null;
        }

        public string GetFullName()
        {
            string fullName = Name;
            Control control = target_ as Control;
            // Unnamed parents are skipped; a button "ok" in panel "body" on form "Main" gives
            // "Main.body.ok".
            for (Control parent = control == null ? null : control.Parent; parent != null; parent = parent.Parent)
            {
                if (!string.IsNullOrEmpty(parent.Name))
                {
                    fullName = parent.Name + "." + fullName;
                }
            }
            return fullName;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A form built from a script: it is the WinForms form and its own IGuiControl, holds its named
    /// controls and the session data its screens share.
    /// </summary>
    public class GuiForm : Form, IGuiForm
    {
        private GuiControl self_;
        private ArrayList controls_ = new ArrayList();
        private GuiSessionData session_;

        public GuiForm()
        {
            // The form wraps itself, so every IGuiControl member of GuiForm goes through this one
            // wrapper.
            self_ = new GuiControl(this, this);
        }

        public GuiSessionData Session
        {
            get { return session_; }
            set { session_ = value; }
        }

        /// <summary> Adds a control of this form; one name may stand in several panels. </summary>
        public GuiControl Add(Component component)
        {
            // Returns the form's existing wrapper instead of a second one, so NamedControls and
            // the form's own members share one kept table.
            GuiControl control = component == this ? self_ : new GuiControl(component, this);
            controls_.Add(control);
            return control;
        }

        /// <summary> The first control of that name (or this form), or null. </summary>
        public GuiControl Find(string name)
        {
            foreach (GuiControl control in controls_)
            {
                if (control.Name == name)
                {
                    return control;
                }
            }
            return null;
        }

        /// <summary> The wrappers of the form and its controls. </summary>
        public ICollection NamedControls
        {
            get { return controls_; }
        }

        /// <summary>
        /// The last client size asked for, kept so OnLoad can set it again.
        /// </summary>
        private Size clientSize_;

        protected override void SetClientSizeCore(int x, int y)
        {
            clientSize_ = new Size(x, y);
            base.SetClientSizeCore(x, y);
        }

        /// <summary> Mono leaves out the menu from a client size set before the window exists: set it again. </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Only when a size was set and the form now reports a different one.
            if (!clientSize_.IsEmpty && ClientSize != clientSize_)
            {
                ClientSize = clientSize_;
            }
            base.OnLoad(e);
        }

        public object GetProperty(string name) { return self_.GetProperty(name); }
        public bool SetProperty(string name, object value) { return self_.SetProperty(name, value); }
        public bool AddEventHandler(string eventName, EventHandler handler) { return self_.AddEventHandler(eventName, handler); }
        public bool RemoveEventHandler(string eventName, EventHandler handler) { return self_.RemoveEventHandler(eventName, handler); }
        public string[] SupportedProperties { get { return self_.SupportedProperties; } }
        public IGuiControl LookupControl(string name) { return self_.LookupControl(name); }
        /// <summary>
        /// Unlike GuiControl, gives only the form's name, as a form has no named parents.
        /// </summary>
        public string GetFullName() { return Name; }
    }
}
