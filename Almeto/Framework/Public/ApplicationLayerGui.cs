using System;
using System.Threading;
using Almeto.Gui.Core;

namespace Almeto.Framework.Public
{
    public partial class ApplicationLayer
    {
        /// <summary>
        /// Runs the GUI layer on this thread until the run ends: a visible run shows the main window
        /// and ends when it closes; a silent one shows it on MSG_GUI_SHOW_UI and ends on MSG_APPSTOP.
        /// </summary>
        partial void StartGui()
        {
            GuiLayer gui = GuiLayer.Start(silent_);
            RegisteredWaitHandle wait = ThreadPool.RegisterWaitForSingleObject(stopEvent_, delegate { gui.Exit(); }, null, Timeout.Infinite, true);
            try
            {
                gui.Run();
            }
            finally
            {
                wait.Unregister(null);
                gui.Stop();
                stopEvent_.Set();
            }
        }
    }
}
