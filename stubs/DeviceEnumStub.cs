// Stands in for device enumeration (SERVICE_DEVICE_ENUM): no printer, scanner or fax can be found
// here, so it lists the devices the store names, Config "/Devices/List/", each with its port,
// "/Devices/<name>/Port".
using System;
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Stubs
{
    [AlmetoDrone("SERVICE_DEVICE_ENUM")]
    public class DeviceEnumStub
    {
        private IFrameworkLogger logger_ = DevNull.Instance;
        private IPersistentDataStore2 pds_ = DevNull.Instance;

        public void Inject(IFrameworkLogger logger) { logger_ = logger; }
        public void Inject(IPersistentDataStore2 pds) { pds_ = pds; }

        /// <summary> Replies MSG_DEVICE_ENUM_RSP with DEVICE_LIST (DEVICE_NAME, PORT_NAME). </summary>
        public GenericMessage OnMsgDEVICE_ENUM_REQ(GenericMessage msg)
        {
            ArrayList devices = new ArrayList();
            if (msg.Get("ENUM_PRINTERS", false) || msg.Get("ENUM_SCANNERS", false) || msg.Get("ENUM_FAXES", false))
            {
                foreach (string name in pds_.Get(PDSRootKey.Config, "/Devices/List/") as ArrayList ?? new ArrayList())
                {
                    DataStore device = new DataStore();
                    device.Set("DEVICE_NAME", name);
                    device.Set("PORT_NAME", pds_.Get(PDSRootKey.Config, "/Devices/" + name + "/Port") as string ?? string.Empty);
                    devices.Add(device);
                }
            }
            logger_.Log("Device enumeration: {0} devices", LogLevel.INFO, devices.Count);
            GenericMessage rsp = new GenericMessage("MSG_DEVICE_ENUM_RSP");
            rsp.Set("RETURN_CODE", "ALMETO_SUCCESS");
            rsp.Set("DEVICE_LIST", devices);
            return rsp;
        }
    }
}
