/*
 * Tests the Comx interface drone with requests that use lower-case keys. The constructor writes a
 * temporary XML printer list with one printer, stores that file's path under the printer data key,
 * and then loads the drone, so the drone can find the list. The ink and service-tag tests read
 * from that list. The gauge test also writes registry keys under LocalMachine, which Dispose
 * removes together with the file. The DIMS test switches a stored flag between true, false and
 * null.
 */
using System.IO;
using Almeto.Drones.ComxInterface;
using Almeto.Drones.ComxMarshalling;
using Almeto.Framework.Public;
using Microsoft.Win32;
using Xunit;

namespace Almeto.Tests
{
    /// <summary>
    /// The Comx drone as the program loads it, asked the way the GUI asks: keys in lower case.
    /// </summary>
    public class ComxInterfaceTests : HostTest
    {
        /// <summary>
        /// The printer name carries a "(Copy 1)" suffix. The gauge test links it through
        /// OriginalFriendlyName to "AlmetoTest 100", the name used under the model key.
        /// </summary>
        private const string Printer = "AlmetoTest 100 (Copy 1)";
        private const string PrinterKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Print\Printers\" + Printer;
        private const string ModelKey = @"SOFTWARE\AlmetoTestInkjet";
        private string printers_ = Path.GetTempFileName();

        public ComxInterfaceTests()
        {
            // In this list cart1 40 comes back as the color level and cart2 75 as the photo black
            // level, both as long values.
            File.WriteAllText(printers_, "<Printers><Printer name='" + Printer + "' cart1='40' cart2='75' photo='true' serial='SN-100'/></Printers>");
            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, ComxMarshal.KeyPrinterDataFile, printers_);
            Load("SERVICE_COMX_INTERFACE", typeof(ComxInterfaceDrone));
        }

        public override void Dispose()
        {
            base.Dispose();
            File.Delete(printers_);
            // Passing false makes the delete skip a missing key instead of throwing, so tests that
            // never wrote the registry still clean up.
            Registry.LocalMachine.DeleteSubKeyTree(PrinterKey, false);
            Registry.LocalMachine.DeleteSubKeyTree(ModelKey, false);
        }

        private GenericMessage Ask(string id, string device)
        {
            GenericMessage req = new GenericMessage(id);
            req.Set("unique_id", "U1");
            req.Set("device_name", device);
            return Host.SendWithReply("SERVICE_COMX_INTERFACE", req);
        }

        [Fact]
        public void InkLevelsComeFromThePrinterData()
        {
            GenericMessage rsp = Ask("MSG_COMX_INK_PERCENTAGE_REQ", Printer);
            Assert.Equal("MSG_COMX_INK_PERCENTAGE_RSP", rsp.Id);
            Assert.Equal("U1", rsp.GetObject("unique_id"));
            Assert.Equal("ALMETO_SUCCESS", rsp.GetObject("return_code"));
            Assert.Equal(40L, rsp.GetObject("ink_level_color"));
            Assert.Equal(75L, rsp.GetObject("ink_level_photo_black"));
            Assert.Equal(true, rsp.GetObject("is_photo_cartridge"));
            Assert.Equal("REGULAR", rsp.GetObject("ink_gauge_bitmap_type_color"));

            rsp = Ask("MSG_COMX_INK_PERCENTAGE_REQ", "Unlisted Printer");
            Assert.Equal("ALMETO_FAIL", rsp.GetObject("return_code"));
            // An unlisted printer fails and leaves the level fields unset.
            Assert.Null(rsp.GetObject("ink_level_color"));
        }

        [Fact]
        public void GaugeStyleFollowsTheRegistryFlagsInTheirOrder()
        {
            Registry.LocalMachine.CreateSubKey(PrinterKey + @"\PrinterDriverData").SetValue("OriginalFriendlyName", "AlmetoTest 100");
            RegistryKey psw = Registry.LocalMachine.CreateSubKey(ModelKey + @"\IjPrtSettings\AlmetoTest 100\GUI\PSW");
            psw.SetValue("CompleteToPrint", 1);
            psw.SetValue("Cart1ReserveTankFlag", 1);
            // With CompleteToPrint and Cart1ReserveTankFlag both 1, photo black shows
            // COMPLETE_A_PRINT and color stays REGULAR.
            GenericMessage rsp = Ask("MSG_COMX_INK_PERCENTAGE_REQ", Printer);
            Assert.Equal("COMPLETE_A_PRINT", rsp.GetObject("ink_gauge_bitmap_type_photo_black"));
            Assert.Equal("REGULAR", rsp.GetObject("ink_gauge_bitmap_type_color"));

            psw.SetValue("CompleteToPrint", 0);
            psw.SetValue("Cart2ReserveTankFlag", 1);
            // CompleteToPrint goes to 0 and Cart2ReserveTankFlag to 1, with Cart1 still 1. Color
            // becomes RESERVE while photo black shows REGULAR.
            rsp = Ask("MSG_COMX_INK_PERCENTAGE_REQ", Printer);
            Assert.Equal("RESERVE", rsp.GetObject("ink_gauge_bitmap_type_color"));
            Assert.Equal("REGULAR", rsp.GetObject("ink_gauge_bitmap_type_photo_black"));

            psw.SetValue("Cart1ReserveTankFlag", 0);
            // Clearing Cart1ReserveTankFlag, with Cart2 still set, makes photo black RESERVE.
            rsp = Ask("MSG_COMX_INK_PERCENTAGE_REQ", Printer);
            Assert.Equal("RESERVE", rsp.GetObject("ink_gauge_bitmap_type_photo_black"));
        }

        [Fact]
        public void ServiceTagIsThePrintersSerialNumber()
        {
            GenericMessage rsp = Ask("MSG_COMX_SERVICE_TAG_REQ", Printer);
            Assert.Equal("MSG_COMX_SERVICE_TAG_RSP", rsp.Id);
            Assert.Equal("U1", rsp.GetObject("unique_id"));
            Assert.Equal("ALMETO_SUCCESS", rsp.GetObject("return_code"));
            Assert.Equal("SN-100", rsp.GetObject("service_tag"));

            rsp = Ask("MSG_COMX_SERVICE_TAG_REQ", "Unlisted Printer");
            Assert.Equal("ALMETO_FAIL", rsp.GetObject("return_code"));
            // An unlisted printer fails and leaves no service tag.
            Assert.Null(rsp.GetObject("service_tag"));
        }

        [Fact]
        public void DimsStatusIsTheStoredFlag()
        {
            // The reply reports the stored flag as it is. Once the flag is null, the request fails
            // (see the last assertion).
            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, ComxInterfaceComponent.KEY_DIMS_ENABLE, true);
            GenericMessage req = new GenericMessage("MSG_COMX_SERVICE_GET_DIMS_STATUS_REQ");
            req.Set("unique_id", "U2");
            GenericMessage rsp = Host.SendWithReply("SERVICE_COMX_INTERFACE", req);
            Assert.Equal("MSG_COMX_SERVICE_GET_DIMS_STATUS_RSP", rsp.Id);
            Assert.Equal("U2", rsp.GetObject("unique_id"));
            Assert.Equal("ALMETO_SUCCESS", rsp.GetObject("return_code"));
            Assert.True((bool)rsp.GetObject("is_dims_enable"));

            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, ComxInterfaceComponent.KEY_DIMS_ENABLE, false);
            Assert.False((bool)Host.SendWithReply("SERVICE_COMX_INTERFACE", req).GetObject("is_dims_enable"));
            Host.PersistentDataStore.Set(PDSRootKey.LOCAL_MACHINE, ComxInterfaceComponent.KEY_DIMS_ENABLE, null);
            Assert.Equal("ALMETO_FAIL", Host.SendWithReply("SERVICE_COMX_INTERFACE", req).GetObject("return_code"));
        }
    }
}
