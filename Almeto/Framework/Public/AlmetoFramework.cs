using System;
using System.Collections;
using System.Reflection;
using System.Threading;

namespace Almeto.Framework.Public
{
    public interface IAlmetoFramework
    {
        IPersistentDataStore2 GetPersistentDataStore();
    }

    /// <summary>
    /// The drone host: holds the store, the drones and every receiver by service id, and carries
    /// messages between them. A message given to a service reaches each receiver's
    /// OnMsg&lt;Id without "MSG_"&gt;, else its OnMsgDefaultHandler.
    /// </summary>
    public class AlmetoFramework : IAlmetoFramework
    {
        private static readonly object lockObject_ = new object();
        private static AlmetoFramework instance_;

        private PersistentDataStore pds_;
        private FrameworkLogger logger_;
        // service id -> ArrayList of receivers
        private Hashtable receivers_ = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // receiver -> the worker thread of the last one-way message sent to it
        private Hashtable lastDelivery_ = new Hashtable();
        public const int OrderWaitMilliseconds = 500;
        // drones created by the host, disposed at Destroy
        private ArrayList drones_ = new ArrayList();

        private AlmetoFramework(PersistentDataStore pds)
        {
            pds_ = pds;
            logger_ = FrameworkLogger.Create("Almeto.Framework", "AlmetoFramework");
            WorkController.Instance.Restart();
        }

        public static AlmetoFramework Instance
        {
            get
            {
                lock (lockObject_)
                {
                    if (instance_ == null)
                    {
                        instance_ = new AlmetoFramework(new PersistentDataStore(PersistentDataStore.DefaultPath));
                    }
                    return instance_;
                }
            }
        }

        public IPersistentDataStore2 GetPersistentDataStore()
        {
            return pds_;
        }

        /// <summary> The store with its write access, for install mode. </summary>
        public PersistentDataStore PersistentDataStore
        {
            get { return pds_; }
        }

        public IInterfaceLogger GetInterfaceLogger()
        {
            return logger_;
        }

        /// <summary> The services an object receives, from its attributes. </summary>
        public static string[] ServicesOf(Type type)
        {
            ArrayList services = new ArrayList();
            AlmetoDroneAttribute drone = (AlmetoDroneAttribute)Attribute.GetCustomAttribute(type, typeof(AlmetoDroneAttribute));
            if (drone != null)
            {
                services.Add(drone.Sid);
            }
            AlmetoServicesAttribute alerts = (AlmetoServicesAttribute)Attribute.GetCustomAttribute(type, typeof(AlmetoServicesAttribute));
            if (alerts != null)
            {
                services.AddRange(alerts.Services);
            }
            return (string[])services.ToArray(typeof(string));
        }

        /// <summary> Adds the object as a receiver of the services its attributes name. </summary>
        public void Register(object receiver)
        {
            lock (receivers_.SyncRoot)
            {
                foreach (string service in ServicesOf(receiver.GetType()))
                {
                    Register(service, receiver);
                }
            }
        }

        /// <summary> Adds the object as a receiver of one service. </summary>
        public void Register(string service, object receiver)
        {
            lock (receivers_.SyncRoot)
            {
                ArrayList list = receivers_[service] as ArrayList;
                if (list == null)
                {
                    receivers_[service] = list = new ArrayList();
                }
                if (!list.Contains(receiver))
                {
                    list.Add(receiver);
                }
            }
        }

        public void Unregister(object receiver)
        {
            lock (receivers_.SyncRoot)
            {
                foreach (ArrayList list in receivers_.Values)
                {
                    list.Remove(receiver);
                }
            }
        }

        private object[] ReceiversOf(string service)
        {
            lock (receivers_.SyncRoot)
            {
                ArrayList list = receivers_[service] as ArrayList;
                return list == null ? new object[0] : list.ToArray();
            }
        }

        /// <summary>
        /// Creates a drone, injects it, initialises it and makes it a receiver of its services.
        /// </summary>
        public object LoadDrone(PersistentDroneInfo info)
        {
            object drone = info.Constructor.CreateInstance();
            DependencyInjector.InjectDrone(DependencyResolver.Create(info.Sid), drone);
            IInitializable initializable = drone as IInitializable;
            if (initializable != null && !initializable.Initialize())
            {
                logger_.Log("Drone {0} did not initialise", LogLevel.W, info.Sid);
            }
            lock (drones_.SyncRoot)
            {
                drones_.Add(drone);
            }
            Register(drone);
            logger_.Log("Loaded drone {0} ({1})", LogLevel.INFO, info.Sid, info.Constructor.TypeName);
            return drone;
        }

        /// <summary>
        /// One-way send: each receiver gets the message on a worker thread of its own. A receiver
        /// gets its messages in the order they were sent, unless the one before is still being
        /// handled after OrderWaitMilliseconds (a handler that waits for another message).
        /// </summary>
        public void Send(string service, GenericMessage msg)
        {
            object[] receivers = ReceiversOf(service);
            if (receivers.Length == 0)
            {
                logger_.Log("No receiver for {0} sent to {1}", LogLevel.W, msg.Id, service);
            }
            foreach (object receiver in receivers)
            {
                object target = receiver;
                lock (lastDelivery_)
                {
                    Thread previous = lastDelivery_[target] as Thread;
                    Thread worker = new Thread(delegate()
                    {
                        if (previous != null)
                        {
                            previous.Join(OrderWaitMilliseconds);
                        }
                        Deliver(target, msg);
                    });
                    worker.IsBackground = true;
                    worker.Name = service + " " + msg.Id;
                    lastDelivery_[target] = worker;
                    worker.Start();
                }
            }
        }

        /// <summary>
        /// Request/reply call on the caller's thread: the first reply a receiver gives, or null.
        /// </summary>
        public GenericMessage SendWithReply(string service, GenericMessage msg)
        {
            GenericMessage reply = null;
            object[] receivers = ReceiversOf(service);
            if (receivers.Length == 0)
            {
                logger_.Log("No receiver for {0} sent to {1}", LogLevel.W, msg.Id, service);
            }
            foreach (object receiver in receivers)
            {
                GenericMessage answer = Deliver(receiver, msg);
                if (reply == null)
                {
                    reply = answer;
                }
            }
            return reply;
        }

        /// <summary> Calls the receiver's handler for the message; its reply, if any. </summary>
        public GenericMessage Deliver(object receiver, GenericMessage msg)
        {
            string id = msg.Id ?? string.Empty;
            if (id.StartsWith("MSG_", StringComparison.OrdinalIgnoreCase))
            {
                id = id.Substring(4);
            }
            Type type = receiver.GetType();
            Type[] parms = new Type[] { typeof(GenericMessage) };
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            MethodInfo handler = type.GetMethod("OnMsg" + id, flags, null, parms, null)
                ?? type.GetMethod("OnMsgDefaultHandler", flags, null, parms, null);
            if (handler == null)
            {
                logger_.Log("{0} has no handler for {1}", LogLevel.W, type.Name, msg.Id);
                return null;
            }
            try
            {
                return handler.Invoke(receiver, new object[] { msg }) as GenericMessage;
            }
            catch (TargetInvocationException ex)
            {
                logger_.Log(type.Name + "." + handler.Name + " failed", ex.InnerException);
                return null;
            }
        }

        /// <summary> Disposes (or destroys) every drone the host created and forgets every receiver. </summary>
        public static void Destroy()
        {
            AlmetoFramework framework;
            lock (lockObject_)
            {
                framework = instance_;
                instance_ = null;
            }
            if (framework == null)
            {
                return;
            }
            object[] drones;
            lock (framework.drones_.SyncRoot)
            {
                drones = framework.drones_.ToArray();
                framework.drones_.Clear();
            }
            Array.Reverse(drones);
            foreach (object drone in drones)
            {
                IDisposable disposable = drone as IDisposable;
                // a singleton drone (private constructor, static Instance) ends through its static Destroy
                MethodInfo destroy = drone.GetType().GetMethod("Destroy", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                try
                {
                    if (destroy != null)
                    {
                        destroy.Invoke(null, null);
                    }
                    else if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    framework.logger_.Log("Dispose of " + drone.GetType().Name + " failed", ex);
                }
            }
            lock (framework.receivers_.SyncRoot)
            {
                framework.receivers_.Clear();
            }
        }
    }
}
