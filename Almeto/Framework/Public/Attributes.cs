using System;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Marks a drone: the host creates it and routes the messages of its service to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AlmetoDroneAttribute : Attribute
    {
        private string sid_;

        public AlmetoDroneAttribute(string sid)
        {
            sid_ = sid;
        }

        public string Sid
        {
            get { return sid_; }
        }
    }

    /// <summary>
    /// Marks an object that also receives the messages of the named services (alerts and
    /// mailboxes).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AlmetoServicesAttribute : Attribute
    {
        private string[] services_;

        public AlmetoServicesAttribute(params string[] services)
        {
            services_ = services;
        }

        public string[] Services
        {
            get { return services_; }
        }
    }

    /// <summary>
    /// Marks an IPC listener reachable under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AlmetoIPCListenerAttribute : Attribute
    {
        private string name_;

        public AlmetoIPCListenerAttribute(string name)
        {
            name_ = name;
        }

        public string Name
        {
            get { return name_; }
        }
    }

    /// <summary>
    /// Parameter for one inject method; -1 asks for a reply sender that waits as long as the
    /// receiver takes, which is what every reply sender of this host does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AlmetoInjectionParmsAttribute : Attribute
    {
        public AlmetoInjectionParmsAttribute(int parm)
        {
        }
    }
}
