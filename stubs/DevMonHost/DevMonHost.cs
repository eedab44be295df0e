// Stands in for the device-monitor hub (another program), doing only the hub's part: it loads a
// monitor plug-in, hands it an action handler that carries SEND_TO_URI over .NET Remoting (to
// <URI>/<MSG_ID>, the listener's remote object), and passes the command line
// "DeviceMonitorRequest <id>" so the monitor reads its request file from the temp folder.
// Usage: mono DevMonHost.exe <monitor type> <request id>
using System;
using System.Threading;
using PritaVia.Monitor.Common;
using PritaVia.Monitor.MonitorIPCCommonObject;

namespace PritaVia.Monitor.Host
{
    public class DevMonHost : IActionHandler
    {
        private ManualResetEvent performed_ = new ManualResetEvent(false);

        public void PerformAction(IAction action)
        {
            string uri = ((string)action.Get("URI")).TrimEnd('/') + "/" + action.Get("MSG_ID");
            Console.WriteLine("{0} to {1} (target {2} {3}, next request time-out {4}):\n{5}", action.Name, uri,
                action.Get("TARGET_EXE"), action.Get("ARGS"), action.Get("NEXT_REQ_TIMEOUT"), action.Get("DATA"));
            try
            {
                ((IPCCommonObj)Activator.GetObject(typeof(IPCCommonObj), uri)).TriggerEvent((string)action.Get("DATA"));
                Console.WriteLine("Sent.");
            }
            catch (Exception e)
            {
                Console.WriteLine("Send failed: " + e.Message);
            }
            performed_.Set();
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: DevMonHost.exe <monitor type> <request id>");
                return 2;
            }
            IDeviceMonitor monitor = (IDeviceMonitor)Activator.CreateInstance(typeof(IDeviceMonitor).Assembly.GetType(args[0], true));
            DevMonHost host = new DevMonHost();
            GenericDeviceState init = new GenericDeviceState();
            init.Set("IActionHandler", host);
            GenericDeviceState request = new GenericDeviceState();
            request.Set("REQUEST_TYPE", "CMD_LINE");
            request.Set("PARAM_0", new string[] { monitor.supportedCmdLineList[0], args[1] });
            bool started = monitor.InitDevState(init) && monitor.StartDevMon() && monitor.SetDevState(request);
            Console.WriteLine("{0}: request {1} {2}", monitor.DevMonName, args[1], started ? "handed over" : "refused");
            bool performed = started && host.performed_.WaitOne(30000);
            if (started && !performed)
            {
                Console.WriteLine("No action within 30 s (see PritaVia.Monitor.log)");
            }
            monitor.StopDevMon();
            return performed ? 0 : 1;
        }
    }
}
