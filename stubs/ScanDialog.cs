// Stands in for the scanner and its scan dialog: no scanner can be had here. The dialog shows the
// page that lies on the device's scanner glass, the image file the store names, Config
// "/Devices/<name>/ScannerGlass" (a name without a folder is beside the program; an empty glass is
// a blank white Letter page at 100 dpi), and Scan hands that page back as a new PNG file in the
// temp folder.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Almeto.Framework.Public;

namespace Almeto.Stubs
{
	public class ScanDialog : Form
	{
		private Image glass_;
		private string device_;
		private string scannedFile_;

		public ScanDialog(string device)
		{
			device_ = device;
			glass_ = Glass(device);
			Name = "ScanDialog";
			Text = "Scan from " + device;
			ClientSize = new Size(300, 360);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			PictureBox preview = new PictureBox();
			preview.SetBounds(10, 10, 280, 300);
			preview.SizeMode = PictureBoxSizeMode.Zoom;
			preview.BorderStyle = BorderStyle.FixedSingle;
			preview.Image = glass_;
			Button scan = new Button();
			scan.Name = "ScanBtn";
			scan.Text = "Scan";
			scan.SetBounds(110, 322, 85, 28);
			scan.Click += OnScan;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.SetBounds(205, 322, 85, 28);
			cancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { preview, scan, cancel });
			AcceptButton = scan;
			CancelButton = cancel;
		}

		/// <summary> The file of the page scanned. </summary>
		public string ScannedFile
		{
			get { return scannedFile_; }
		}

		private static Image Glass(string device)
		{
			string file = AlmetoFramework.Instance.GetPersistentDataStore().Get(PDSRootKey.Config, "/Devices/" + device + "/ScannerGlass") as string;
			if (!string.IsNullOrEmpty(file))
			{
				file = Path.Combine(Path.GetDirectoryName(typeof(ScanDialog).Assembly.Location), file);
				if (File.Exists(file))
				{
					using (Image image = Image.FromFile(file))
					{
						return new Bitmap(image);
					}
				}
			}
			Bitmap blank = new Bitmap(850, 1100);
			blank.SetResolution(100, 100);
			using (Graphics graphics = Graphics.FromImage(blank))
			{
				graphics.Clear(Color.White);
			}
			return blank;
		}

		private void OnScan(object sender, EventArgs e)
		{
			scannedFile_ = Path.Combine(Path.GetTempPath(), "Scan-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".png");
			glass_.Save(scannedFile_, ImageFormat.Png);
			FrameworkLogger.Create("Almeto.Stubs", "ScanDialog").Log("Scanned the glass of {0} into {1}", LogLevel.INFO, device_, scannedFile_);
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				glass_.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
