using System;
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Gui.Core
{
    /// <summary>
    /// How a session value is meant to live. The screens were written against several names; the
    /// session keeps one value per key whatever type it is set, read or removed with.
    /// </summary>
    public enum SessionDataType
    {
        Shared, Unshared, Volatile, Clone, String, Object, Serializable, Runtime, Permanent, Temporary, Persistent
    }

    /// <summary>
    /// A control of a form built from a script: its properties and events by name. A property the
    /// control does not have is kept by the layer (MouseOverText, SessionData...).
    /// </summary>
    public interface IGuiControl
    {
        object GetProperty(string name);
        bool SetProperty(string name, object value);
        /// <summary> The handler gets the IGuiControl as its sender. </summary>
        bool AddEventHandler(string eventName, EventHandler handler);
        bool RemoveEventHandler(string eventName, EventHandler handler);
        string[] SupportedProperties { get; }
    }

    /// <summary> A control that holds others: a form or a panel. </summary>
    public interface IGuiContainerControl : IGuiControl
    {
        /// <summary> The named control inside this one (or this one), or null. </summary>
        IGuiControl LookupControl(string name);
        /// <summary> The names from the form down to this control, joined by dots. </summary>
        string GetFullName();
    }

    public interface IGuiForm : IGuiContainerControl
    {
        void Close();
    }

    public interface IGuiCommand
    {
        void Set(string key, object value);
        bool Get(string key, out object value);
        bool Execute(ref object result);
    }

    public interface ICommandFactory
    {
        /// <summary> A new command of the named kind, or null when there is none. </summary>
        IGuiCommand CreateCommand(string name);
    }

    /// <summary> The out form of Execute, for the screens that call it so. </summary>
    public static class GuiCommandExtensions
    {
        public static bool Execute(this IGuiCommand command, out object result)
        {
            result = null;
            return command.Execute(ref result);
        }
    }

    public class GuiMessengerEventArgs : EventArgs
    {
        private GenericMessage msg_;

        public GuiMessengerEventArgs(GenericMessage msg)
        {
            msg_ = msg;
        }

        public string MessageID
        {
            get { return msg_.Id; }
        }

        public GenericMessage GenericMessageObj
        {
            get { return msg_; }
        }

        public override string ToString()
        {
            return msg_.Id;
        }
    }

    public delegate void GUIEventHandler(object sender, GuiMessengerEventArgs e);

    /// <summary>
    /// Brings messages to the screens on the UI thread: replies to PostMessage, messages to
    /// SERVICE_GUI and to the mailboxes registered here reach the handlers added for their id.
    /// </summary>
    public interface IGuiMessenger
    {
        bool RegisterGUIMailBox(string[] services);
        void AddEventHandler(string msgId, GUIEventHandler handler);
        void RemoveEventHandler(string msgId, GUIEventHandler handler);
    }

    public class FunctionDefEventArgs : EventArgs
    {
        private string formName_;

        public FunctionDefEventArgs(string formName)
        {
            formName_ = formName;
        }

        public string FormName
        {
            get { return formName_; }
        }

        public override string ToString()
        {
            return formName_;
        }
    }

    public delegate void CreateForm(object sender, FunctionDefEventArgs e);

    public interface IFormManager
    {
        /// <summary> Raised for each form built, with the form as sender, before it shows. </summary>
        event CreateForm OnCreateFormEventHandler;
        /// <summary> The open form of that name, or null. </summary>
        IGuiForm GetForm(string name);
    }

    /// <summary> Values the product keeps for the screens, by root and key. </summary>
    public interface IGuiDataStore
    {
        object GetRootData(string root, string key, string type);
    }

    /// <summary> A module of screens: created at start, StartUp binds its logic to forms. </summary>
    public interface IGuiFunctionDefinition
    {
        bool StartUp();
        bool ShutDown();
    }

    public interface IGuiService
    {
    }

    public interface IContainerLogic
    {
        bool RegisterEvents(IGuiContainerControl containerControl);
    }

    public interface IFrameworkHandler
    {
        bool RegisterMsgs();
    }

    /// <summary> Event names of the controls. </summary>
    public class IGuiControlEvent
    {
        public const string Click = "Click";
        public const string MouseHover = "MouseHover";
        public const string MouseLeave = "MouseLeave";
    }

    /// <summary> Property names of the controls. </summary>
    public class IGuiControlProperty
    {
        public const string Text = "Text";
        public const string MouseOverText = "MouseOverText";
    }

    /// <summary> Finds the layer's services by interface. </summary>
    public static class CoreFactory
    {
        private static Hashtable services_ = Hashtable.Synchronized(new Hashtable());

        public static object GetService(Type type)
        {
            return services_[type];
        }

        public static void SetService(Type type, object service)
        {
            services_[type] = service;
        }
    }

    /// <summary>
    /// The screens' log: lines go to the program's log. The screens use many level names; those
    /// with "err" in them are errors, the rest detail.
    /// </summary>
    public static class GuiLogger
    {
        public enum Level
        {
            TRACE, DEBUG, VERBOSE, ERROR, EXIT, trace, extrainfo, debug, info, error, DBG, INFO, TMP, END, ERR,
            Flow, Debug, Verbose, Info, RelError, Enter, Low, High, Exit, Error, Trace, Tier, method,
            Debug2, Debug3, Debug5, Debug6, Tier3, Tier4, Tier6, method_enter, method_leave, method_param
        }

        private static FrameworkLogger logger_ = FrameworkLogger.Create("Almeto.Gui", "GuiLogger");

        public static bool IsLoggingOn
        {
            get { return true; }
        }

        public static void Log(object msg, Level level, params object[] args)
        {
            LogLevel logLevel = level.ToString().IndexOf("err", StringComparison.OrdinalIgnoreCase) >= 0 ? LogLevel.ERROR : LogLevel.DEBUG;
            logger_.Log(Convert.ToString(msg), logLevel, args);
        }
    }
}
