/*
 * Tests for the clipboard drone and the file-info and image-manager services it relies on.
 * ClipboardHostTest loads all three services and listens on the clipboard alert and status
 * services. It creates a fresh temporary folder with two one-letter source files and a target
 * subfolder, and Dispose deletes that folder. ClipboardTests stage files with AddFiles, paste them
 * into the target, and follow the status start, status end and paste alerts.
 * FileAndImageServiceTests send file-modify and image requests straight to the services and watch
 * file-info alerts, using a named pipe to hold a copy partway through.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Almeto.Drones.Clipboard;
using Almeto.Drones.FileManager;
using Almeto.Drones.ImageMgr;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    /// <summary>
    /// Loads the clipboard drone with the file and image services it uses, as the program does.
    /// </summary>
    public abstract class ClipboardHostTest : HostTest
    {
        /// <summary>
        /// A new GUID with no dashes gives each test instance its own folder, so tests never share
        /// files.
        /// </summary>
        protected string dir_ = Path.Combine(Path.GetTempPath(), "AlmetoClip" + Guid.NewGuid().ToString("N"));
        protected string target_;
        protected Collector alerts_;
        protected Collector status_;
        /// <summary>
        /// Kept so a test can unregister the file service and listen in its place.
        /// </summary>
        protected object fileInfo_;

        protected ClipboardHostTest()
        {
            fileInfo_ = Load("SERVICE_FILE_INFO", typeof(FileInfoDrone));
            Load("SERVICE_IMAGE_MGR", typeof(ImageMgrDrone));
            Load("SERVICE_CLIPBOARD", typeof(ClipboardDrone));
            alerts_ = Listen("SERVICE_CLIPBOARD_ALERTS");
            status_ = Listen("SERVICE_STATUS");
            // CreateDirectory also creates every missing parent, including dir_, so the two file
            // writes below have a folder to go into.
            target_ = Directory.CreateDirectory(Path.Combine(dir_, "target")).FullName;
            File.WriteAllText(Path.Combine(dir_, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir_, "b.jpg"), "b");
        }

        public override void Dispose()
        {
            base.Dispose();
            // The recursive delete also removes the target folder and anything pasted into it.
            Directory.Delete(dir_, true);
        }

        protected string In(string name)
        {
            return Path.Combine(dir_, name);
        }

        /// <summary> A request/reply call that fails the test instead of hanging it. </summary>
        protected GenericMessage Call(string service, GenericMessage msg)
        {
            GenericMessage reply = null;
            // The worker thread writes the reply, and the test reads it only after Join succeeds.
            // If no reply comes within 30 seconds, the assertion fails and names the message id.
            Thread caller = new Thread(delegate() { reply = Host.SendWithReply(service, msg); });
            caller.Start();
            Assert.True(caller.Join(30000), msg.Id + " got no reply");
            return reply;
        }

        protected GenericMessage AddFiles(string operation, string uniqueId, params string[] names)
        {
            GenericMessage req = new GenericMessage("MSG_CLIPBOARD_ADD_FILES_REQ");
            req.Set("OPERATION", operation);
            req.Set("UNIQUE_ID", uniqueId);
            // Calling with no names sends an empty list, which the drone refuses (see
            // AddFilesRefusesAnEmptyListAndUnknownOperations).
            req.Set("NAME_LIST", new ArrayList(names));
            return Call("SERVICE_CLIPBOARD", req);
        }
    }

    public class ClipboardTests : ClipboardHostTest
    {
        private string Query(string filter)
        {
            GenericMessage req = new GenericMessage("MSG_CLIPBOARD_QUERY_INFO_REQ");
            req.Set("UNIQUE_ID", "Q");
            req.Set("FILE_TYPES_FILTER", filter);
            GenericMessage rsp = Call("SERVICE_CLIPBOARD", req);
            Assert.Equal("ALMETO_SUCCESS", rsp.Get("RETURN_CODE"));
            return (string)rsp.Get("CONTENT_TYPE");
        }

        private void Paste(string uniqueId)
        {
            GenericMessage paste = new GenericMessage("MSG_CLIPBOARD_PASTE");
            paste.Set("UNIQUE_ID", uniqueId);
            paste.Set("TARGET_DIRECTORY", target_);
            paste.Set("OPTIONS", "n");
            Host.Send("SERVICE_CLIPBOARD", paste);
        }

        protected GenericMessage Status(string id, string uniqueId)
        {
            // A status message matches only when both its id and its UNIQUE_ID match, with a
            // 30-second limit.
            return status_.WaitFor(m => m.Id == id && (string)m.Get("UNIQUE_ID") == uniqueId, 30000);
        }

        [Fact]
        public void CopiedFilesPasteAsCopiesWithAlertsAndStatus()
        {
            // The operation is sent in lower case and comes back as "COPY_TO", so the drone
            // accepts either case.
            GenericMessage rsp = AddFiles("copy_to", "C1", In("a.txt"), In("b.jpg"));
            Assert.Equal("MSG_CLIPBOARD_ADD_FILES_RSP", rsp.Id);
            Assert.Equal("ALMETO_SUCCESS", rsp.Get("RETURN_CODE"));
            Assert.Equal("COPY_TO", rsp.Get("OPERATION"));

            Paste("P1");
            Assert.Equal("MSG_CLIPBOARD_PASTE", Status("MSG_STATUS_START", "P1").Get("FROM_MSG_ID"));
            Status("MSG_STATUS_END", "P1");
            // The closing paste alert is the one at 100 percent, and it carries the overall
            // result.
            GenericMessage done = alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_PASTE_ALERT" && (int)m.Get("PROGRESS_PERCENTAGE") == 100);
            Assert.Equal("ALMETO_SUCCESS", done.Get("RETURN_CODE"));
            Assert.Equal("COPY_TO", done.Get("OPERATION"));
            // Each file also gets an in-progress alert naming its source and target paths. Here
            // a.txt is expected to go to target/a.txt.
            alerts_.WaitFor(m => (string)m.Get("RETURN_CODE") == "ALMETO_OP_INPROGRESS" && (string)m.Get("SOURCE_FILE_NAME") == In("a.txt")
                && (string)m.Get("TARGET_FILE_NAME") == Path.Combine(target_, "a.txt"));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target_, "b.jpg")));
            // A copy leaves both sources in place.
            Assert.True(File.Exists(Path.Combine(target_, "a.txt")) && File.Exists(In("a.txt")) && File.Exists(In("b.jpg")));
        }

        [Fact]
        public void CutFilesPasteAsAMove()
        {
            Assert.Equal("ALMETO_SUCCESS", AddFiles("CUT_TO", "X1", In("a.txt"), In("b.jpg")).Get("RETURN_CODE"));
            Paste("P2");
            Status("MSG_STATUS_END", "P2");
            Assert.Equal("CUT_TO", alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_PASTE_ALERT").Get("OPERATION"));
            // with no staged copies no delete phase follows, so the move itself reaches 100 %
            Assert.Equal("ALMETO_SUCCESS", alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_PASTE_ALERT" && (int)m.Get("PROGRESS_PERCENTAGE") == 100).Get("RETURN_CODE"));
            Assert.True(File.Exists(Path.Combine(target_, "a.txt")) && File.Exists(Path.Combine(target_, "b.jpg")));
            // After the move, neither source is left.
            Assert.False(File.Exists(In("a.txt")) || File.Exists(In("b.jpg")));
            // a cut pastes once: the clipboard is emptied after the move
            DateTime end = DateTime.Now.AddSeconds(10);
            // The clipboard can still report files for a moment after the final alert, so the
            // query is polled every 50 ms for up to 10 seconds. The assertion after the loop fails
            // if the clipboard never empties.
            while (Query("") != "NONE" && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            Assert.Equal("NONE", Query(""));
        }

        [Fact]
        public void QueryTellsWhatTheClipboardHolds()
        {
            // The system clipboard is cleared so content left by another test cannot change the
            // first query.
            System.Windows.Forms.Clipboard.Clear();
            Assert.Equal("NONE", Query(""));
            AddFiles("COPY_TO", "C2", In("a.txt"), In("b.jpg"));
            Assert.Equal("FILES", Query(""));
            // The filter is a comma-separated list of patterns. "*.JPG" still matches b.jpg, and
            // "*.png" alone matches neither a.txt nor b.jpg, so the result is NONE.
            Assert.Equal("FILES", Query("*.png,*.JPG"));
            Assert.Equal("NONE", Query("*.png"));
        }

        [Fact]
        public void AddFilesRefusesAnEmptyListAndUnknownOperations()
        {
            Assert.Equal("ALMETO_FAIL", AddFiles("COPY_TO", "E1").Get("RETURN_CODE"));
            // MOVE_TO is not an operation the drone accepts, even though the list is valid.
            Assert.Equal("ALMETO_FAIL", AddFiles("MOVE_TO", "E2", In("a.txt")).Get("RETURN_CODE"));
        }

        [Fact]
        public void ChangesAfterTheDronesOwnCopyRaiseActivityAlerts()
        {
            AddFiles("COPY_TO", "A1", In("a.txt"));
            AddFiles("COPY_TO", "A2", In("b.jpg"));
            // Staging A2 replaces A1's files, so an activity alert for A1 follows with IS_PASTE
            // false and A1's first name.
            GenericMessage alert = alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_ACTIVITY_ALERT" && (string)m.Get("UNIQUE_ID") == "A1");
            Assert.False((bool)alert.Get("IS_PASTE"));
            Assert.Equal(In("a.txt"), ((ArrayList)alert.Get("NAME_LIST"))[0]);

            // another program copies text
            System.Windows.Forms.Clipboard.SetText("text");
            // Text set by another program replaces A2's files, which raises the alert for A2.
            alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_ACTIVITY_ALERT" && (string)m.Get("UNIQUE_ID") == "A2", 30000);
        }

        [Fact]
        public void CancelEndsAPasteThatWaitsForTheFileService()
        {
            AddFiles("COPY_TO", "C3", In("a.txt"));
            // With the real file service unregistered and a collector in its place, the paste's
            // MSG_FILE_MODIFY gets no answer, so the paste stays open.
            Host.Unregister(fileInfo_);
            Collector fileInfo = Listen("SERVICE_FILE_INFO");
            Paste("P3");
            fileInfo.WaitFor(m => m.Id == "MSG_FILE_MODIFY" && (string)m.Get("UNIQUE_ID") == "P3");
            Cancel("P3");
            Status("MSG_STATUS_END", "P3");
            Assert.Equal("ALMETO_USER_CANCEL", alerts_.WaitFor(m => m.Id == "MSG_CLIPBOARD_PASTE_ALERT" && (string)m.Get("UNIQUE_ID") == "P3").Get("RETURN_CODE"));
            // The cancel is passed on to the file service for MSG_FILE_MODIFY under the paste's
            // own unique id.
            fileInfo.WaitFor(m => m.Id == "MSG_CANCEL" && (string)m.Get("MSG_ID") == "MSG_FILE_MODIFY" && (string)m.Get("UNIQUE_ID") == "P3");
        }

        [Fact]
        public void ACancelAfterAPasteLeavesTheNextPasteWaiting()
        {
            AddFiles("COPY_TO", "C4", In("a.txt"));
            Paste("P4");
            // P4 has already ended when its cancel arrives. Deleting the pasted copy lets P5 paste
            // into an empty target, and P5 must still succeed.
            Status("MSG_STATUS_END", "P4");
            Cancel("P4");
            File.Delete(Path.Combine(target_, "a.txt"));
            Paste("P5");
            GenericMessage done = alerts_.WaitFor(m => (string)m.Get("UNIQUE_ID") == "P5" && (int)m.Get("PROGRESS_PERCENTAGE") == 100);
            Assert.Equal("ALMETO_SUCCESS", done.Get("RETURN_CODE"));
        }

        private void Cancel(string uniqueId)
        {
            GenericMessage cancel = new GenericMessage("MSG_CANCEL");
            // A cancel names the id of the request it stops and that request's unique id.
            cancel.Set("MSG_ID", "MSG_CLIPBOARD_PASTE");
            cancel.Set("UNIQUE_ID", uniqueId);
            Host.Send("SERVICE_CLIPBOARD", cancel);
        }
    }

    /// <summary> The file and image services on their own, for what the clipboard does not reach. </summary>
    public class FileAndImageServiceTests : ClipboardHostTest
    {
        private Collector fileAlerts_;

        public FileAndImageServiceTests()
        {
            fileAlerts_ = Listen("SERVICE_FILE_INFO_ALERTS");
        }

        /// <summary> A named pipe: copying it blocks until Unblock opens it for writing. </summary>
        private string Fifo(string name)
        {
            // mkfifo runs as a separate process, and the test waits for it so the pipe exists
            // before it is used.
            Process.Start("mkfifo", In(name)).WaitForExit();
            return In(name);
        }

        /// <summary>
        /// Opens the pipe read-write (which never waits) from another process, as Mono keeps this
        /// one from a file it reads.
        /// </summary>
        private void Unblock(string fifo)
        {
            Process.Start("sh", "-c \"exec 3<> '" + fifo + "'\"").WaitForExit();
        }

        private void Modify(string operation, string uniqueId, params string[] names)
        {
            FileModifyMsg modify = new FileModifyMsg();
            modify.Operation = operation;
            modify.NameList = new ArrayList(names);
            // NewName is the destination, and IsDirectory marks it as a folder, so files keep
            // their own names inside target.
            modify.NewName = target_;
            modify.IsDirectory = true;
            modify.Unique_Id = uniqueId;
            Host.Send("SERVICE_FILE_INFO", modify);
        }

        private GenericMessage Final(string uniqueId)
        {
            // Only the alert at 100 percent for this unique id is taken as the result.
            return fileAlerts_.WaitFor(m => (string)m.Get("UNIQUE_ID") == uniqueId && (int)m.Get("PROGRESS_PERCENTAGE") == 100);
        }

        [Fact]
        public void DeleteRemovesFilesAndFoldersAndTellsOfTheFirstFailure()
        {
            // The list holds a.txt, the target folder, a missing path and b.jpg. The result code
            // reports the missing path, yet b.jpg after it is still deleted, so one failure does
            // not stop the rest.
            Modify("DELETE", "D1", In("a.txt"), target_, In("missing"), In("b.jpg"));
            Assert.Equal("ALMETO_FILE_MODIFY_SOURCE_FILE_DOES_NOT_EXIST", Final("D1").Get("RETURN_CODE"));
            Assert.False(File.Exists(In("a.txt")) || Directory.Exists(target_) || File.Exists(In("b.jpg")));
        }

        [Fact]
        public void CancelStopsAFileModifyBeforeItsNextFile()
        {
            string fifo = Fifo("pipe");
            // a.txt is copied, then the copy blocks on the pipe, so b.jpg is not reached before
            // the cancel.
            Modify("COPY", "M1", In("a.txt"), fifo, In("b.jpg"));
            fileAlerts_.WaitFor(m => (string)m.Get("UNIQUE_ID") == "M1" && (string)m.Get("RETURN_CODE") == "ALMETO_OP_INPROGRESS");
            GenericMessage cancel = new GenericMessage("MSG_CANCEL");
            cancel.Set("MSG_ID", "MSG_FILE_MODIFY");
            cancel.Set("UNIQUE_ID", "M1");
            // The cancel's reply comes back before the pipe is unblocked, so the cancel is
            // registered while the copy is still stuck.
            Host.SendWithReply("SERVICE_FILE_INFO", cancel);
            Unblock(fifo);
            Assert.Equal("ALMETO_USER_CANCEL", Final("M1").Get("RETURN_CODE"));
            Assert.True(File.Exists(Path.Combine(target_, "a.txt")));
            Assert.False(File.Exists(Path.Combine(target_, "b.jpg")));
        }

        [Fact]
        public void ImageManagerKeepsInfoCopiesAndCreatesImages()
        {
            GenericMessage setInfo = new Almeto.Drones.Common.Messages.ImageMgrImageSetInfoMsg("I1", In("b.jpg"), true, true);
            Host.SendWithReply("SERVICE_IMAGE_MGR", setInfo);
            ImageMgrImageInfoReqMsg infoReq = new ImageMgrImageInfoReqMsg();
            infoReq.FileName = In("b.jpg");
            ImageMgrImageInfoRspMsg info = new ImageMgrImageInfoRspMsg(Host.SendWithReply("SERVICE_IMAGE_MGR", infoReq));
            // The two true flags in the set-info message come back as DeleteOnDispose and
            // IsFromScanner, and IsModified stays false.
            Assert.True(info.DeleteOnDispose && info.IsFromScanner && !info.IsModified);
            Assert.Equal("ALMETO_SUCCESS", info.ReturnCode);

            GenericMessage copy = new GenericMessage("MSG_IMAGE_MGR_COPY_REQ");
            copy.Set("FILE_NAME", In("b.jpg"));
            copy.Set("NEW_NAME", Path.Combine(target_, "c.jpg"));
            Assert.Equal("ALMETO_SUCCESS", Host.SendWithReply("SERVICE_IMAGE_MGR", copy).Get("RETURN_CODE"));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target_, "c.jpg")));

            ImageCreateReqMsg create = new ImageCreateReqMsg();
            create.FileName = Path.Combine(target_, "new.bmp");
            // A DotNetImage source writes the in-memory bitmap given as Thumbnail to the file.
            create.SourceType = ImageCreateReqMsg.Key.DotNetImage;
            create.Thumbnail = new Bitmap(7, 5);
            Assert.Equal("ALMETO_SUCCESS", Host.SendWithReply("SERVICE_IMAGE_MGR", create).Get("RETURN_CODE"));
            // The using block releases the file before Dispose deletes the folder.
            using (Image saved = Image.FromFile(create.FileName))
            {
                Assert.Equal(new Size(7, 5), saved.Size);
            }
        }
    }
}
