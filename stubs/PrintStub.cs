// Stands in for the printer driver's preferences behind SERVICE_PRINT: no driver can be had here,
// so MSG_PRINT_SHOW_PREFERENCE_REQ shows, in a small window, the print settings the store holds
// for the named device, Config "/Devices/<name>/PrintSettings/". A device the store does not list
// gets ALMETO_DEVICE_NOT_FOUND and no window.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Gui.Core;

namespace Almeto.Stubs
{
    [AlmetoDrone("SERVICE_PRINT")]
    public class PrintStub
    {
        private IFrameworkLogger logger_ = DevNull.Instance;
        private IPersistentDataStore2 pds_ = DevNull.Instance;

        public void Inject(IFrameworkLogger logger) { logger_ = logger; }
        public void Inject(IPersistentDataStore2 pds) { pds_ = pds; }

        public GenericMessage OnMsgPRINT_SHOW_PREFERENCE_REQ(GenericMessage msg)
        {
            string device = msg.Get("device_name", string.Empty);
            GenericMessage rsp = new GenericMessage("MSG_PRINT_SHOW_PREFERENCE_RSP");
            rsp.Set("unique_id", msg.Get("unique_id"));
            ArrayList devices = pds_.Get(PDSRootKey.Config, "/Devices/List/") as ArrayList ?? new ArrayList();
            if (!devices.Contains(device))
            {
                logger_.Log("Printing preferences asked for unknown device '{0}'", LogLevel.W, device);
                rsp.Set("return_code", "ALMETO_DEVICE_NOT_FOUND");
                return rsp;
            }
            ArrayList settings = pds_.Get(PDSRootKey.Config, "/Devices/" + device + "/PrintSettings/") as ArrayList ?? new ArrayList();
            logger_.Log("Printing preferences of {0}: {1}", LogLevel.INFO, device, string.Join(", ", (string[])settings.ToArray(typeof(string))));
            // shown on the GUI's thread: libgdiplus draws text on one thread at a time
            GuiLayer gui = GuiLayer.Instance;
            if (gui != null)
            {
                gui.BeginInvoke(delegate
                {
                    Form form = new Form();
                    form.Name = "PrintingPreferences";
                    form.Text = device + " Printing Preferences";
                    form.ClientSize = new Size(320, 200);
                    ListBox list = new ListBox();
                    list.Dock = DockStyle.Fill;
                    list.Items.AddRange(settings.ToArray());
                    form.Controls.Add(list);
                    form.Show();
                });
            }
            rsp.Set("return_code", "ALMETO_SUCCESS");
            return rsp;
        }
    }
}
