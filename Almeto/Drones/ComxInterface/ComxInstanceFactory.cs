/*
 * Defines the contract for a component that turns one request message into one reply, and the
 * contract for a factory that builds the printer marshal object. The default factory constructs a
 * new ComxMarshal on every call from the store, logger, printer name and driver folder, and it
 * caches nothing.
 */
namespace Almeto.Drones.ComxInterface
{
    using Almeto.Drones.ComxMarshalling;
    using Almeto.Framework.Public;

        public interface IComxComponent
        {
            GenericMessage ProcessMessage(GenericMessage msg);
        }

        public interface IInstanceFactory
        {
            IComxMarshal GetMarshallingObject(IPersistentDataStore2 pds, IFrameworkLogger logger, string friendlyName, string printerDriverDirectory);
        }

        public class ComxInstanceFactory : IInstanceFactory
        {
            public IComxMarshal GetMarshallingObject(IPersistentDataStore2 pds, IFrameworkLogger logger, string friendlyName, string printerDriverDirectory)
            {
                return new ComxMarshal(
                    pds,
                    logger,
                    friendlyName,
                    printerDriverDirectory);
            }
        }
}
