/*
 * Tests the document thumbnail drone with thumbnail requests that use lower-case keys. Each test
 * instance gets its own temporary folder, which Dispose deletes. An image file is scaled to the
 * asked height and width. Thumbnails are kept apart by file path and by size. A text file is drawn
 * at the default size read from the store. A missing file and a missing name return distinct
 * codes, and the unique id is echoed back.
 */
using System;
using System.Drawing;
using System.IO;
using Almeto.Drones.DocumentThumbnail;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    /// <summary>
    /// The document thumbnail drone as the program loads it, with its document engine's generator injected.
    /// </summary>
    public class DocumentThumbnailTests : HostTest
    {
        /// <summary>
        /// A new GUID makes the folder unique to each test instance.
        /// </summary>
        private string dir_ = Path.Combine(Path.GetTempPath(), "thumbtest" + Guid.NewGuid().ToString("N"));

        public DocumentThumbnailTests()
        {
            Directory.CreateDirectory(dir_);
            Load("SERVICE_DOC_THUMBNAIL", typeof(DocumentThumbnailDrone));
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(dir_, true);
        }

        private GenericMessage Ask(string file, object height, object width)
        {
            GenericMessage req = new GenericMessage("MSG_DOC_THUMBNAIL_THUMBNAIL_REQ");
            req.Set("unique_id", "U1");
            req.Set("file_name", file);
            req.Set("height", height);
            req.Set("width", width);
            return Host.SendWithReply("SERVICE_DOC_THUMBNAIL", req);
        }

        [Fact]
        public void ImageFileIsScaledToTheAskedSizeIntoAThumbnailOfItsOwn()
        {
            string photo = Photo(dir_, Color.Red);
            // The height is sent as a long and the width as the string "80", and both are read as
            // numbers, giving an 80 by 50 bitmap whose center pixel (40, 25) is red.
            GenericMessage rsp = Ask(photo, 50L, "80");
            Assert.Equal("MSG_DOC_THUMBNAIL_THUMBNAIL_RSP", rsp.Id);
            Assert.Equal("ALMETO_SUCCESS", rsp.GetObject("return_code"));
            Assert.Equal("U1", rsp.GetObject("unique_id"));
            Assert.Equal(photo, rsp.GetObject("file_name"));
            using (Bitmap thumbnail = new Bitmap((string)rsp.GetObject("image_file_name")))
            {
                Assert.Equal(new Size(80, 50), thumbnail.Size);
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(40, 25).ToArgb());
            }
            // a file of the same name in another folder has a thumbnail of its own
            Ask(Photo(Directory.CreateDirectory(Path.Combine(dir_, "two")).FullName, Color.Blue), 50L, "80");
            using (Bitmap thumbnail = new Bitmap((string)Ask(photo, 50L, "80").GetObject("image_file_name")))
            {
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(40, 25).ToArgb());
            }
            // the same document asked at another size is drawn again at that size
            using (Bitmap thumbnail = new Bitmap((string)Ask(photo, 20L, "30").GetObject("image_file_name")))
            {
                Assert.Equal(new Size(30, 20), thumbnail.Size);
            }
        }

        private static string Photo(string dir, Color color)
        {
            string photo = Path.Combine(dir, "photo.png");
            // A solid 300 by 200 PNG, so any scaled pixel has the fill color.
            using (Bitmap bitmap = new Bitmap(300, 200))
            {
                Graphics.FromImage(bitmap).Clear(color);
                bitmap.Save(photo);
            }
            return photo;
        }

        [Fact]
        public void TextFileIsDrawnAtTheStoredDefaultSize()
        {
            // These key paths are spelled the way the drone looks them up. Height 60 and width 40
            // give the 40 by 60 bitmap checked below.
            Host.PersistentDataStore.Set(PDSRootKey.PDSRootKey_ExactMatch, @"\Drones\DocumnetThumbnailDrone\Defaults\DefaultThumbnailHeight\", 60L);
            Host.PersistentDataStore.Set(PDSRootKey.PDSRootKey_ExactMatch, @"\Drones\DocumnetThumbnailDrone\Defaults\DefaultThumbnailWidth\", 40L);
            string notes = Path.Combine(dir_, "notes.txt");
            File.WriteAllText(notes, "MMMM MMMM\nWWWW WWWW\n");
            // With no height and no width in the request, the stored defaults apply.
            GenericMessage rsp = Ask(notes, null, null);
            Assert.Equal("ALMETO_SUCCESS", rsp.GetObject("return_code"));
            using (Bitmap thumbnail = new Bitmap((string)rsp.GetObject("image_file_name")))
            {
                Assert.Equal(new Size(40, 60), thumbnail.Size);
                int dark = 0;
                // Row 6 is scanned across the full width. Any pixel with brightness under 0.5
                // counts as drawn text near the top.
                for (int x = 0; x < 40; x++)
                {
                    dark += thumbnail.GetPixel(x, 6).GetBrightness() < 0.5 ? 1 : 0;
                }
                Assert.True(dark > 0, "no text drawn");
                // The bottom-right pixel (39, 59) stays white, the background outside the text.
                Assert.Equal(Color.White.ToArgb(), thumbnail.GetPixel(39, 59).ToArgb());
            }
        }

        [Fact]
        public void MissingFileAndMissingNameAreReported()
        {
            GenericMessage rsp = Ask(Path.Combine(dir_, "absent.pdf"), 10L, 10L);
            Assert.Equal("ALMETO_FILE_NOT_FOUND", rsp.GetObject("return_code"));
            Assert.Equal("U1", rsp.GetObject("unique_id"));

            GenericMessage req = new GenericMessage("MSG_DOC_THUMBNAIL_THUMBNAIL_REQ");
            req.Set("unique_id", "U2");
            // With no file_name at all, the drone reports an invalid parameter rather than a
            // missing file.
            rsp = Host.SendWithReply("SERVICE_DOC_THUMBNAIL", req);
            Assert.Equal("ALMETO_INVALID_PARAM", rsp.GetObject("return_code"));
            Assert.Equal("U2", rsp.GetObject("unique_id"));
        }
    }
}
