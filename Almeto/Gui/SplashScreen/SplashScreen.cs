using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Almeto.Framework.Public;

namespace Almeto.Gui.SplashScreen
{
    public interface ISplashScreen
    {
        void DisplaySplash();
    }

    /// <summary>
    /// A plain splash window, shown on a thread of its own while the program starts; it closes by
    /// itself after a few seconds.
    /// </summary>
    public class SplashScreen : ISplashScreen
    {
        public const int DisplayMilliseconds = 3000;

        private static SplashScreen instance_;
        // set while no splash shows; the GUI draws only then (libgdiplus draws text on one thread at a time)
        private static ManualResetEvent closed_ = new ManualResetEvent(true);
        private IFrameworkLogger logger_ = FrameworkLogger.Create("Almeto.Gui", "SplashScreen");

        public static ISplashScreen GetSplashScreenIF()
        {
            if (instance_ == null)
            {
                instance_ = new SplashScreen();
            }
            return instance_;
        }

        /// <summary> Waits until the splash, if any, has closed. </summary>
        public static void WaitClosed()
        {
            closed_.WaitOne();
        }

        public void DisplaySplash()
        {
            closed_.Reset();
            Thread thread = new Thread(Show);
            thread.Name = "SplashScreen";
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void Show()
        {
            try
            {
                Form form = new Form();
                form.Name = "SplashScreen";
                form.Text = "Starting";
                form.FormBorderStyle = FormBorderStyle.None;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Size = new Size(400, 200);
                form.BackColor = Color.White;
                Label label = new Label();
                label.Text = "Starting...";
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleCenter;
                form.Controls.Add(label);
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = DisplayMilliseconds;
                timer.Tick += delegate { timer.Stop(); form.Close(); };
                timer.Start();
                logger_.Log("Splash shown", LogLevel.INFO);
                System.Windows.Forms.Application.Run(form);
            }
            catch (Exception ex)
            {
                logger_.Log("Splash could not be shown", ex);
            }
            finally
            {
                closed_.Set();
            }
        }
    }
}
