using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Almeto.Framework.Public;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Almeto.Tests
{
    /// <summary>
    /// Collects what reaches it: register it under a service to read the alerts sent there.
    /// </summary>
    public class Collector
    {
        private ArrayList received_ = new ArrayList();

        public void OnMsgDefaultHandler(GenericMessage msg)
        {
            lock (received_)
            {
                received_.Add(msg);
                Monitor.PulseAll(received_);
            }
        }

        /// <summary> Waits until a message passes the test, or fails after the time-out. </summary>
        public GenericMessage WaitFor(Predicate<GenericMessage> test, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (received_)
            {
                while (true)
                {
                    foreach (GenericMessage msg in received_)
                    {
                        if (test(msg))
                        {
                            return msg;
                        }
                    }
                    TimeSpan left = end - DateTime.Now;
                    Assert.True(left > TimeSpan.Zero, "no matching message arrived");
                    Monitor.Wait(received_, left);
                }
            }
        }

        public GenericMessage[] Received
        {
            get { lock (received_) { return (GenericMessage[])received_.ToArray(typeof(GenericMessage)); } }
        }
    }

    /// <summary> Starts each test with a fresh host and destroys it after. </summary>
    public abstract class HostTest : IDisposable
    {
        protected AlmetoFramework Host
        {
            get { return AlmetoFramework.Instance; }
        }

        protected object Load(string sid, Type type)
        {
            return Host.LoadDrone(new PersistentDroneInfo(sid, type.FullName));
        }

        protected Collector Listen(string service)
        {
            Collector collector = new Collector();
            Host.Register(service, collector);
            return collector;
        }

        /// <summary> Points the listener host at a free port, away from a running program's. </summary>
        protected int UseFreePort()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, IpcListenerHost.PortKey, port);
            return port;
        }

        public virtual void Dispose()
        {
            AlmetoFramework.Destroy();
        }
    }
}
