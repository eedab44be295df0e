/*
 * Tests run the ApplicationLayer singleton in two modes, started with Initialize(true). In a
 * silent run the run thread stays alive until an MSG_APPSTOP alert arrives, and meanwhile a status
 * drone from the shipped settings answers a status start. In an install run, discovery fills an
 * emptied settings file, the thread ends by itself, and the test rereads the file for the drone
 * list it wrote. Both tests use Instance and call Destroy only after the thread has joined.
 */
using System.Collections;
using System.IO;
using Almeto.Drones.Status;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    public class ApplicationLayerTests : HostTest
    {
        [Fact]
        public void SilentRunLoadsTheListedDronesAndEndsOnAppStop()
        {
            UseFreePort();
            ApplicationLayer layer = ApplicationLayer.Instance;
            layer.Initialize(true);
            // A one-second join that returns false shows the silent run does not end on its own.
            Assert.False(layer.AppLayerThread.Join(1000));
            StatusAnswers();
            Host.Send("APP_LAYER_ALERTS", new GenericMessage("MSG_APPSTOP"));
            // Once MSG_APPSTOP reaches APP_LAYER_ALERTS, the run thread has ten seconds to finish.
            Assert.True(layer.AppLayerThread.Join(10000));
            layer.Destroy();
        }

        /// <summary> A drone listed in the shipped settings answers once the run is up. </summary>
        private void StatusAnswers()
        {
            // The collector is created before the start message goes out.
            Collector alerts = Listen("SERVICE_STATUS_ALERTS");
            GenericMessage start = new GenericMessage("MSG_STATUS_START");
            start.Set("SESSION_ID", "P");
            start.Set("UNIQUE_ID", "P");
            start.Set("FROM_SERVICE", "SERVICE_TEST");
            start.Set("FROM_MSG_ID", "MSG_TEST");
            start.Set("NUM_OF_SUB_LEVELS", 0L);
            start.Set("TIME_OUT", 60000L);
            Host.Send("SERVICE_STATUS", start);
            // The answer is matched by the session id "P" set on the start message.
            alerts.WaitFor(m => (string)m.Get("SESSION_ID") == "P");
        }

        [Fact]
        public void InstallWritesWhatDiscoveryFindsIntoTheStore()
        {
            string path = PersistentDataStore.DefaultPath;
            // The shipped file is read first so the finally block can write it back, even when an
            // assertion fails.
            string shipped = File.ReadAllText(path);
            try
            {
                // An empty Settings element leaves no listed drones, so any drone in the saved
                // list must come from discovery.
                File.WriteAllText(path, "<Settings/>");
                ApplicationLayer layer = ApplicationLayer.Instance;
                layer.IsInstall = true;
                layer.Initialize(true);
                Assert.True(layer.AppLayerThread.Join(10000));
                layer.Destroy();
                // A new store built on the same path shows the list reached the file on disk.
                ArrayList drones = (ArrayList)new PersistentDataStore(path).Get(PDSRootKey.Config, ApplicationLayer.DronesListKey);
                Assert.Contains(drones.ToArray(), d => ((PersistentDroneInfo)d).Sid == "SERVICE_STATUS"
                    && ((PersistentDroneInfo)d).Constructor.TypeName == typeof(StatusDrone).FullName);
            }
            finally
            {
                File.WriteAllText(path, shipped);
            }
        }
    }
}
