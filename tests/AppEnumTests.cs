/*
 * Tests the app-enumeration drone through the test host: the constructor seeds the PRODUCT store
 * with one app, "/opt/a" at index 0, and loads the drone, and each test sends request messages and
 * checks the reply's code and app list. Adds, deletes and refreshes change the drone's list in
 * memory; only MSG_APP_ENUM_CHANGES_COMPLETE writes it to the store's file, so that test restores
 * the file afterwards.
 */
using System.Collections;
using System.IO;
using Almeto.Drones.AppEnum;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    public class AppEnumTests : HostTest
    {
        private const string Service = "SERVICE_APP_ENUM";

        public AppEnumTests()
        {
            Host.PersistentDataStore.Set(PDSRootKey.PRODUCT, AppEnumDrone.APP_LIST_KEY, new ArrayList { App("/opt/a", 0L) });
            Load(Service, typeof(AppEnumDrone));
        }

        private static DataStore App(string name, object index)
        {
            DataStore app = new DataStore();
            app.Set("NAME", name);
            app.Set("INDEX", index);
            return app;
        }

        /// <summary>
        /// Builds a message with the fixed unique_id "T" and at most one extra field, and returns
        /// the drone's reply.
        /// </summary>
        private GenericMessage Send(string id, string key = null, object value = null)
        {
            GenericMessage msg = new GenericMessage(id);
            msg.Set("unique_id", "T");
            if (key != null)
            {
                msg.Set(key, value);
            }
            return Host.SendWithReply(Service, msg);
        }

        private ArrayList Names(GenericMessage rsp)
        {
            ArrayList names = new ArrayList();
            foreach (DataStore app in (ArrayList)rsp.Get("app_list"))
            {
                names.Add(app.Get("NAME"));
            }
            return names;
        }

        private void AssertCode(string code, GenericMessage rsp)
        {
            Assert.Equal(code, rsp.Get("RETURN_CODE"));
        }

        [Fact]
        public void AddAndDeleteChangeTheListGiven()
        {
            // The index is an int here but a long for "/OPT/A", so both value types must be taken.
            AssertCode("ALMETO_SUCCESS", Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", App("/opt/b", 1)));
            AssertCode("ALMETO_SUCCESS", Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", App("/OPT/A", 2L)));
            // Adding "/OPT/A" replaced "/opt/a" rather than adding a third entry, so names are
            // expected to match regardless of case.
            Assert.Equal(new ArrayList { "/OPT/A", "/opt/b" }, Names(Send("MSG_APP_ENUM_GET_APP_REQ")));
            // Deleting "/opt/a" removes the "/OPT/A" entry, so deletes match regardless of case
            // too; the second delete finds nothing and fails, as does adding an app with no
            // fields.
            AssertCode("ALMETO_SUCCESS", Send("MSG_APP_ENUM_DEL_APP_REQ", "name", "/opt/a"));
            AssertCode("ALMETO_FAIL", Send("MSG_APP_ENUM_DEL_APP_REQ", "name", "/opt/a"));
            AssertCode("ALMETO_FAIL", Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", new DataStore()));
            Assert.Equal(new ArrayList { "/opt/b" }, Names(Send("MSG_APP_ENUM_GET_APP_REQ")));
        }

        [Fact]
        public void ChangesCompleteSavesTheListInIndexOrder()
        {
            string path = PersistentDataStore.DefaultPath;
            // The save writes the file every test host reads, so its text is put back in the
            // finally block.
            string shipped = File.ReadAllText(path);
            try
            {
                Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", App("/opt/b", 2L));
                Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", App("/opt/c", 1));
                AssertCode("ALMETO_SUCCESS", Send("MSG_APP_ENUM_CHANGES_COMPLETE"));
                ArrayList saved = (ArrayList)new PersistentDataStore(path).Get(PDSRootKey.PRODUCT, AppEnumDrone.APP_LIST_KEY);
                DataStore first = (DataStore)saved[0];
                // Indexes 0, 2 and 1 save in the order /opt/a, /opt/c, /opt/b, and the seeded
                // entry gains DEFAULT_AIO_APP false and an empty SUPPORTED_FILE_TYPE_LIST.
                Assert.Equal(new object[] { "/opt/a", 0L, false, 0 }, new object[] { first.Get("NAME"), first.Get("INDEX"),
                    first.Get("DEFAULT_AIO_APP"), ((ArrayList)first.Get("SUPPORTED_FILE_TYPE_LIST")).Count });
                Assert.Equal(new object[] { "/opt/c", "/opt/b" }, new object[] { ((DataStore)saved[1]).Get("NAME"), ((DataStore)saved[2]).Get("NAME") });
            }
            finally
            {
                File.WriteAllText(path, shipped);
            }
        }

        [Fact]
        public void RefreshDropsTheChangesNotCompleted()
        {
            Send("MSG_APP_ENUM_DEL_APP_REQ", "name", "/opt/a");
            Send("MSG_APP_ENUM_ADD_APP_REQ", "APP_INFO", App("/opt/b", 1L));
            // The delete and add were never completed, so refresh brings back the seeded list.
            GenericMessage rsp = Send("MSG_APP_ENUM_REFRESH_REQ");
            Assert.Equal("MSG_APP_ENUM_REFRESH_RSP", rsp.Id);
            AssertCode("ALMETO_SUCCESS", rsp);
            Assert.Equal(new ArrayList { "/opt/a" }, Names(Send("MSG_APP_ENUM_GET_APP_REQ")));
        }

        [Fact]
        public void DetectsTheRegisteredProgramsFoundHere()
        {
            // GetTempFileName creates the file, so this path exists and is kept as a found
            // program, while "/no/such/program" is dropped; the file is deleted in the finally
            // block.
            string program = Path.GetTempFileName();
            try
            {
                DataStore found = App(program, null);
                found.Set("SUPPORTED_FILE_TYPE_LIST", new ArrayList { ".jpg" });
                Host.PersistentDataStore.Set(PDSRootKey.PRODUCT, "/AppEnum/TEST_LIST/", new ArrayList { App("/no/such/program", 0L), found });
                GenericMessage rsp = Send("MSG_APP_ENUM_GET_APP_REQ", "source", "TEST_LIST");
                Assert.Equal("MSG_APP_ENUM_GET_APP_RSP", rsp.Id);
                AssertCode("ALMETO_SUCCESS", rsp);
                DataStore app = (DataStore)Assert.Single((ArrayList)rsp.Get("app_list"));
                // A null index comes back as 0L, the alias is the file name without its extension,
                // and the defaults are false and empty.
                Assert.Equal(new object[] { program, Path.GetFileNameWithoutExtension(program), ".jpg", false, false, 0L, 0 },
                    new object[] { app.Get("NAME"), app.Get("ALIAS"), ((ArrayList)app.Get("SUPPORTED_FILE_TYPE_LIST"))[0],
                        app.Get("DEFAULT_AIO_APP"), app.Get("DEFAULT_TEXT_APP"), app.Get("INDEX"), ((ArrayList)app.Get("DEFAULT_FILE_TYPE_LIST")).Count });

                // A source with no list in the store fails but still answers with an empty
                // app_list.
                GenericMessage unknown = Send("MSG_APP_ENUM_GET_APP_REQ", "source", "NO_SUCH_LIST");
                AssertCode("ALMETO_FAIL", unknown);
                Assert.Empty((ArrayList)unknown.Get("app_list"));
            }
            finally
            {
                File.Delete(program);
            }
        }
    }
}
