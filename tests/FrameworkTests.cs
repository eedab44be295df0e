/*
 * Tests the framework's message routing, drone injection, message keys and persistent store.
 * EchoDrone is declared with the AlmetoDrone attribute and exposes what the framework fills in.
 * Methods named Inject plus a service id receive a sender to that service, chosen by delegate
 * type. Inject overloads receive the logger and the store by parameter type. Initialize runs after
 * injection. OnMsg plus a message id handles that message, and OnMsgDefaultHandler takes the rest.
 * FrameworkTests check replies and fallbacks, key case handling, and settings that round-trip
 * through the store file with their types.
 */
using System;
using System.IO;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    [AlmetoDrone("SERVICE_TEST_ECHO")]
    public class EchoDrone : IInitializable
    {
        public GenericMessage.Handler Plain;
        public GenericMessage.HandlerWithReply WithReply;
        public IFrameworkLogger Logger;
        public IPersistentDataStore2 Store;
        public bool Initialized;
        public GenericMessage Defaulted;

        public void InjectSERVICE_TEST_TARGET(GenericMessage.Handler handler) { Plain = handler; }
        /// <summary>
        /// The two overloads differ only in delegate type, and each is filled with its own kind of
        /// sender.
        /// </summary>
        public void InjectSERVICE_TEST_TARGET(GenericMessage.HandlerWithReply handler) { WithReply = handler; }
        public void Inject(IFrameworkLogger logger) { Logger = logger; }
        public void Inject(IPersistentDataStore2 pds) { Store = pds; }
        /// <summary>
        /// Initialized is true only if both senders arrived before Initialize ran, which is how the
        /// test checks the order.
        /// </summary>
        public bool Initialize() { Initialized = Plain != null && WithReply != null; return true; }

        public GenericMessage OnMsgECHO_REQ(GenericMessage msg)
        {
            GenericMessage rsp = new GenericMessage("MSG_ECHO_RSP");
            // The request sets "VALUE" and this reads "value", which works because keys ignore
            // case.
            rsp.Set("VALUE", msg.Get("value"));
            return rsp;
        }

        public void OnMsgDefaultHandler(GenericMessage msg) { Defaulted = msg; }
    }

    public class FrameworkTests : HostTest
    {
        [Fact]
        public void RoutesByIdAndRepliesAndFallsBackToTheDefaultHandler()
        {
            EchoDrone drone = (EchoDrone)Load("SERVICE_TEST_ECHO", typeof(EchoDrone));
            GenericMessage req = new GenericMessage("MSG_ECHO_REQ");
            req.Set("VALUE", 42L);
            GenericMessage rsp = Host.SendWithReply("SERVICE_TEST_ECHO", req);
            Assert.Equal("MSG_ECHO_RSP", rsp.Id);
            // The 42L sent in comes back still typed as a long.
            Assert.IsType<long>(rsp.Get("value"));

            // The default handler returns nothing, so the reply is null. A service nobody
            // registered also yields null.
            Assert.Null(Host.SendWithReply("SERVICE_TEST_ECHO", new GenericMessage("MSG_OTHER")));
            Assert.Equal("MSG_OTHER", drone.Defaulted.Id);
            Assert.Null(Host.SendWithReply("SERVICE_NOBODY", new GenericMessage("MSG_ECHO_REQ")));
        }

        [Fact]
        public void InjectsSendersByParameterTypeThenInitializes()
        {
            EchoDrone drone = (EchoDrone)Load("SERVICE_TEST_ECHO", typeof(EchoDrone));
            Assert.True(drone.Initialized);
            Assert.NotNull(drone.Logger);
            Assert.NotNull(drone.Store);

            EchoDrone target = new EchoDrone();
            Host.Register("SERVICE_TEST_TARGET", target);
            GenericMessage req = new GenericMessage("MSG_ECHO_REQ");
            req.Set("VALUE", "x");
            // The sender reaches a target registered after the drone was injected.
            Assert.Equal("x", drone.WithReply(req).Get("VALUE"));

            Collector collector = Listen("SERVICE_TEST_TARGET");
            drone.Plain(new GenericMessage("MSG_PING"));
            collector.WaitFor(m => m.Id == "MSG_PING");
        }

        [Fact]
        public void MessageKeysIgnoreCaseAndKeepTheirType()
        {
            GenericMessage msg = new GenericMessage("MSG_X");
            msg.Set("unique_id", "a");
            msg.Set("COUNT", 3L);
            Assert.Equal("a", msg.Get("UNIQUE_ID"));
            // With a default given, a stored value is still returned in place of that default.
            Assert.Equal(3L, (long)msg.Get("count", (object)0L));
            Assert.Equal("dflt", msg.Get("MISSING", "dflt"));
            Assert.True(msg.Get("MISSING", true));
            Assert.Null(msg.Get("MISSING"));
        }

        [Fact]
        public void StoreFindsOneKeyUnderEverySpellingAndKeepsTypes()
        {
            string path = Path.GetTempFileName();
            // Each Value holds a root, a key and an optional type. A DroneList value holds Drone
            // elements with a sid and a type name.
            File.WriteAllText(path, "<Settings>"
                + "<Value root='Config' key='/Defaults/PrefixID/'>PV</Value>"
                + "<Value root='LOCAL_MACHINE' key='/a/port' type='Int32'>7788</Value>"
                + "<Value root='Config' key='/Framework/IpcListeners/List/' type='DroneList'><Drone sid='S' type='Almeto.Tests.EchoDrone'/></Value>"
                + "</Settings>");
            PersistentDataStore pds = new PersistentDataStore(path);
            // The lookup ignores case, slash direction and leading or trailing separators. The
            // root must match, though, so PRODUCT finds nothing.
            Assert.Equal("PV", pds.Get(PDSRootKey.Config, @"DEFAULTS\PrefixID"));
            Assert.Equal("PV", pds.Get(PDSRootKey.Config, "\\Defaults\\PrefixID"));
            Assert.Null(pds.Get(PDSRootKey.PRODUCT, "/Defaults/PrefixID/"));
            // type='Int32' makes the stored value an int, 7788.
            Assert.Equal(7788, (int)pds.Get(PDSRootKey.LOCAL_MACHINE, "A/PORT"));

            pds.Set(PDSRootKey.PRODUCT, "/x/when", 5L);
            // Save writes the file, and a new store reads it back. The long stays a long, and the
            // drone list is rebuilt into PersistentDroneInfo entries whose Constructor creates an
            // EchoDrone.
            pds.Save();
            PersistentDataStore reread = new PersistentDataStore(path);
            Assert.Equal(5L, reread.Get(PDSRootKey.PRODUCT, "x/when"));
            PersistentDroneInfo info = (PersistentDroneInfo)((System.Collections.ArrayList)reread.Get(PDSRootKey.Config, "/Framework/IpcListeners/List/"))[0];
            Assert.IsType<EchoDrone>(info.Constructor.CreateInstance());
            File.Delete(path);
        }
    }
}
