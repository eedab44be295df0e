using System;
using System.Reflection;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Hands an object's senders out by service id: InjectSERVICE_X gets a sender bound to X.
    /// </summary>
    public class DependencyResolver
    {
        private string sid_;

        private DependencyResolver(string sid)
        {
            sid_ = sid;
        }

        public static DependencyResolver Create(string sid)
        {
            return new DependencyResolver(sid);
        }

        public GenericMessage.Handler GetHandler(string service)
        {
            return delegate(GenericMessage msg) { AlmetoFramework.Instance.Send(service, msg); };
        }

        public GenericMessage.HandlerWithReply GetHandlerWithReply(string service)
        {
            return delegate(GenericMessage msg) { return AlmetoFramework.Instance.SendWithReply(service, msg); };
        }
    }

    /// <summary>
    /// Calls an object's public Inject methods before it is initialised: Inject(IFrameworkLogger),
    /// Inject(IPersistentDataStore2), Inject&lt;SERVICE_ID&gt;(Handler or HandlerWithReply, told apart
    /// by parameter type) and Inject&lt;IName&gt;(IName), which gets a new instance of the program's
    /// class that implements IName.
    /// </summary>
    public class DependencyInjector
    {
        public delegate void Injector(object target);

        /// <summary> Injects the object and makes it a receiver of its services. </summary>
        public static void RegisterServices(object target)
        {
            string[] services = AlmetoFramework.ServicesOf(target.GetType());
            string sid = services.Length > 0 ? services[0] : target.GetType().FullName;
            InjectDrone(DependencyResolver.Create(sid), target);
            AlmetoFramework.Instance.Register(target);
        }

        public static void InjectDrone(DependencyResolver resolver, object target)
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parms = method.GetParameters();
                if (!method.Name.StartsWith("Inject") || parms.Length != 1)
                {
                    continue;
                }
                Type type = parms[0].ParameterType;
                string name = method.Name.Substring("Inject".Length);
                object value = null;
                if (type == typeof(GenericMessage.Handler))
                {
                    value = resolver.GetHandler(name);
                }
                else if (type == typeof(GenericMessage.HandlerWithReply))
                {
                    value = resolver.GetHandlerWithReply(name);
                }
                else if (type == typeof(IFrameworkLogger) && name.Length == 0)
                {
                    value = new FrameworkLogger(target);
                }
                else if (type == typeof(IPersistentDataStore2) && name.Length == 0)
                {
                    value = AlmetoFramework.Instance.GetPersistentDataStore();
                }
                else if (type.IsInterface && name == type.Name)
                {
                    value = CreateImplementation(type);
                }
                if (value != null)
                {
                    method.Invoke(target, new object[] { value });
                }
            }
        }

        /// <summary> A new instance of the program's first class that implements the interface. </summary>
        private static object CreateImplementation(Type contract)
        {
            foreach (Type type in contract.Assembly.GetTypes())
            {
                if (contract.IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                    && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    return Activator.CreateInstance(type);
                }
            }
            return null;
        }
    }
}
