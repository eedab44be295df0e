using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Almeto.Framework.Public;

namespace Almeto.Gui.Core
{
    /// <summary> Creates the commands the screens ask for by name. </summary>
    public class CommandFactory : ICommandFactory
    {
        private static Hashtable kinds_ = Hashtable.Synchronized(new Hashtable());

        static CommandFactory()
        {
            AddCommand("PostMessage", typeof(PostMessageCommand));
            AddCommand("SendMessage", typeof(SendMessageCommand));
            AddCommand("FunctionInvoke", typeof(FunctionInvokeCommand));
            AddCommand("OpenFileDlg", typeof(OpenFileDlgCommand));
            AddCommand("InkCanisterSetInfoCmd", typeof(InkCanisterSetInfoCommand));
            AddCommand("MCMFunctionInvokeCmd", typeof(MCMFunctionInvokeCommand));
            AddCommand("MSPPPreviewPaneCreateLayoutCmd", typeof(PreviewPaneCreateLayoutCommand));
        }

        /// <summary> Makes a kind of command known under its name. </summary>
        public static void AddCommand(string name, Type type)
        {
            kinds_[name] = type;
        }

        public IGuiCommand CreateCommand(string name)
        {
            Type type = kinds_[name] as Type;
            if (type == null)
            {
                GuiLogger.Log("No command {0}", GuiLogger.Level.ERROR, name);
                return null;
            }
            return (IGuiCommand)Activator.CreateInstance(type);
        }
    }

    /// <summary> A command: named values set by the screen, then Execute. </summary>
    public abstract class GuiCommand : IGuiCommand
    {
        protected DataStore values_ = new DataStore();

        public void Set(string key, object value)
        {
            values_.Set(key, value);
        }

        public bool Get(string key, out object value)
        {
            value = values_.Get(key);
            return value != null;
        }

        public abstract bool Execute(ref object result);

        /// <summary> A message with every value set but the named ones. </summary>
        protected GenericMessage Message(string id, params string[] leaveOut)
        {
            GenericMessage msg = new GenericMessage(id);
            foreach (string key in values_.Keys)
            {
                if (Array.IndexOf(leaveOut, key) < 0)
                {
                    msg.Set(key, values_.Get(key));
                }
            }
            return msg;
        }

        /// <summary> The WinForms object behind a control the screen set under the key. </summary>
        protected object TargetOf(string key)
        {
            object target = values_.Get(key);
            GuiControl control = target as GuiControl;
            return control != null ? control.Target : target;
        }
    }

    /// <summary>
    /// PostMessage: sends MessageID with the other values to ServiceID without waiting; a reply
    /// goes to the messenger's handlers.
    /// </summary>
    public class PostMessageCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            string service = values_.Get("ServiceID") as string;
            string id = values_.Get("MessageID") as string;
            if (service == null || id == null)
            {
                return false;
            }
            GenericMessage msg = Message(id, "ServiceID", "MessageID");
            AlmetoFramework framework = AlmetoFramework.Instance;
            GuiLayer layer = GuiLayer.Instance;
            ThreadPool.QueueUserWorkItem(delegate
            {
                GenericMessage reply = framework.SendWithReply(service, msg);
                if (reply != null && layer != null)
                {
                    layer.Messenger.Dispatch(reply);
                }
            });
            return true;
        }
    }

    /// <summary>
    /// SendMessage: sends MessageID to ServiceID and waits up to SendMessageTimeout ms (30 s
    /// unless set); the result is the reply.
    /// </summary>
    public class SendMessageCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            string service = values_.Get("ServiceID") as string;
            string id = values_.Get("MessageID") as string;
            if (service == null || id == null)
            {
                return false;
            }
            GenericMessage msg = Message(id, "ServiceID", "MessageID", "SendMessageTimeout");
            AlmetoFramework framework = AlmetoFramework.Instance;
            GenericMessage reply = null;
            Thread worker = new Thread(delegate() { reply = framework.SendWithReply(service, msg); });
            worker.IsBackground = true;
            worker.Start();
            bool done = worker.Join(Convert.ToInt32(values_.Get("SendMessageTimeout", (object)30000)));
            result = reply;
            return done;
        }
    }

    /// <summary>
    /// FunctionInvoke: calls the public method "Function Name" of the Target Control's own
    /// control, which takes the command's values; the result is what it returns.
    /// </summary>
    public class FunctionInvokeCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            object target = TargetOf("Target Control");
            string function = values_.Get("Function Name") as string;
            MethodInfo method = target == null || function == null ? null : target.GetType().GetMethod(function, new Type[] { typeof(DataStore) });
            if (method == null)
            {
                GuiLogger.Log("No function {0} on {1}", GuiLogger.Level.ERROR, function, target);
                return false;
            }
            result = method.Invoke(target, new object[] { values_ });
            return true;
        }
    }

    /// <summary>
    /// OpenFileDlg: lets the user pick files (Filter, Title, or those of the dialog DlgName of the
    /// script ScriptName); the result is whether they did, FileNames holds them.
    /// </summary>
    public class OpenFileDlgCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            string script = values_.Get("ScriptName") as string;
            if (script != null)
            {
                using (GuiForm named = ScriptLoader.Load(script, (string)values_.Get("DlgName")))
                {
                    values_.Set("Title", named.Text);
                    values_.Set("Filter", named.GetProperty("Filter"));
                }
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = values_.Get("Filter", "All files (*.*)|*.*");
                dialog.Title = values_.Get("Title", string.Empty);
                bool chosen = dialog.ShowDialog() == DialogResult.OK;
                values_.Set("FileNames", chosen ? dialog.FileNames : new string[0]);
                result = chosen;
            }
            return true;
        }
    }

    /// <summary>
    /// InkCanisterSetInfoCmd: asks SERVICE_COMX_INTERFACE for the ink levels of DeviceName and
    /// hands the reply to the target ink control.
    /// </summary>
    public class InkCanisterSetInfoCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            IGuiControl target = values_.Get("target") as IGuiControl;
            if (target == null)
            {
                return false;
            }
            GenericMessage msg = new GenericMessage("MSG_COMX_INK_PERCENTAGE_REQ");
            msg.Set("UNIQUE_ID", values_.Get("unique_id"));
            msg.Set("DEVICE_NAME", values_.Get("DeviceName"));
            AlmetoFramework framework = AlmetoFramework.Instance;
            GuiLayer layer = GuiLayer.Instance;
            ThreadPool.QueueUserWorkItem(delegate
            {
                GenericMessage reply = framework.SendWithReply("SERVICE_COMX_INTERFACE", msg);
                layer.BeginInvoke(delegate { target.SetProperty("InkInfo", reply ?? new GenericMessage("MSG_COMX_INK_PERCENTAGE_RSP")); });
            });
            return true;
        }
    }

    /// <summary>
    /// MCMFunctionInvokeCmd: asks the memory-card adapter "Adapter Name" (SERVICE_MCM_USER,
    /// MSG_MCM_FUNCTION_INVOKE) to run "Function Name" for the selected device.
    /// </summary>
    public class MCMFunctionInvokeCommand : GuiCommand
    {
        public override bool Execute(ref object result)
        {
            IGuiCommand post = new PostMessageCommand();
            post.Set("ServiceID", "SERVICE_MCM_USER");
            post.Set("MessageID", "MSG_MCM_FUNCTION_INVOKE");
            post.Set("FUNCTION_NAME", values_.Get("Function Name"));
            post.Set("ADAPTER_NAME", values_.Get("Adapter Name"));
            post.Set("DEVICE_NAME", DeviceInfoUtil.SelectedDevice);
            return post.Execute(ref result);
        }
    }
}
