/*
 * Starts the program from command-line flags and lets only one background run and one windowed run
 * exist per install directory. Each kind of run holds its own named mutex, and the mutex name is
 * built from the base directory. The first holder shows an optional splash screen, configures the
 * application-layer singleton, blocks until that layer's thread ends, tears down the layer and the
 * framework, and then releases its mutex. A later windowed launch that finds the mutex already
 * held runs nothing itself; it restores or flashes the windows of processes that share its name.
 */
using System;
using System.Threading;
using System.IO;
using Almeto.Application;

// project references
using Almeto.Framework.Public;

using Almeto.Gui.SplashScreen;
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace Almeto.Application
{
    class Application
    {
        /// <summary>
        /// Win32 imports used only by SetProcessVisible to bring an already running copy to the
        /// user's attention.
        /// </summary>
        [DllImport("User32.dll")]
        protected static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        protected static extern IntPtr SetActiveWindow(IntPtr hWnd);
        
        [DllImport("user32.dll")]
        protected static extern bool FlashWindowEx(ref FLASHWINFO fInfo);

        [DllImport("user32.dll")]
        protected static extern bool IsIconic(IntPtr hWnd);
        
        public const Int32 FLASHW_STOP = 0; //Stop flashing. The system restores the window to its original state.
        public const Int32 FLASHW_CAPTION = 1; // Flash the window caption.
        public const Int32 FLASHW_TRAY = 2; // Flash the taskbar button.
        public const Int32 FLASHW_ALL = 3; // Flash both the window caption and taskbar button.
                                           // This is equivalent to setting the FLASHW_CAPTION | FLASHW_TRAY flags.
        public const Int32 FLASHW_TIMER = 4; // Flash continuously, until the FLASHW_STOP flag is set.
        public const Int32 FLASHW_TIMERNOFG = 12; // Flash continuously until the window comes to the foreground.



        /// <summary>
        /// Passed as FLASHWINFO.uCount; a rate of zero means the default cursor blink rate.
        /// </summary>
        private const int flashNumberTimes = 10;
        private const int flashRate = 0;
        private const string MUTEX_DEFAULT_NAME = "defaultSemaphoreName";
        private const string UNDERBAR = "_";
        
        private const String SILENT_MUTEX_NAME = "SilentMutex";
        private const String VISIBLE_MUTEX_NAME = "VisibleMutex";
        [STAThread]
        static void Main(string[] args)
        {
	        bool silentMode = false;
            bool installMode = false;
            bool displaySplash = true;
            bool firstSilentInstance = false;
            bool firstVisibleInstance = false;
            bool discoveryDronesMode = false;
            bool discoveryListenersMode = false;

            Mutex silentMutex = null;
            Mutex visibleMutex = null;

            ApplicationArguments Args = new ApplicationArguments(args);

            // Only the presence of a flag is tested, never its value, so "/s=false" still enables
            // silent mode. The parser stores a bare flag as "true", and the indexer returns null
            // for a missing key.
            if ((Args["silent"] != null) || (Args["s"] != null))
                silentMode = true;

            if ((Args["install"] != null) || (Args["i"] != null))
                installMode = true;

            // The discovery flag is the only thing that sets these two modes, and it always sets
            // them together.
            if ((Args["discovery"] != null) || (Args["d"] != null))
            {
                discoveryDronesMode = true;
                discoveryListenersMode = true;
            }
            
            if ((Args["nosplash"] != null) || (Args["n"] != null))
                displaySplash = false;

            // The returned base directory becomes part of both mutex names, so copies installed in
            // different folders do not block each other.
            string baseDirPathName = SetWorkingDirectory();

            string silentMutexName = CleanMutexName(baseDirPathName, SILENT_MUTEX_NAME);
            string visibleMutexName = CleanMutexName(baseDirPathName, VISIBLE_MUTEX_NAME);
            // Silent, install and discovery runs share one mutex, and windowed runs share the
            // other. This lets one run of each kind be active at the same time.
            if ((silentMode) || (installMode)
                || (discoveryDronesMode) || (discoveryListenersMode))
            {
                // Ownership is granted only if this call creates the mutex; otherwise the out flag
                // stays false and the mutex is never released here.
                silentMutex = new Mutex(true, silentMutexName, out firstSilentInstance);
            }
            else
            {
                visibleMutex = new Mutex(true, visibleMutexName, out firstVisibleInstance);
            }
            // At most one of these flags can be true, because only one mutex is created per run.
            if ((firstSilentInstance) || (firstVisibleInstance))
            {
                if (!silentMode  && !installMode && !discoveryDronesMode
                    && !discoveryListenersMode)
                {
                    if (displaySplash == true)
                    {
                        ISplashScreen SplashIHM = SplashScreen.GetSplashScreenIF();
                        if (SplashIHM != null)
                        {
                            SplashIHM.DisplaySplash();
                        }
                    }
                }
                ApplicationLayer AppLayer = ApplicationLayer.Instance;
                if (AppLayer != null)
                {
                    AppLayer.IsInstall = installMode;
                    AppLayer.DiscoverListeners = discoveryListenersMode;
                    AppLayer.DiscoverDrones = discoveryDronesMode;
                    // The three mode properties are assigned before Initialize so they are already
                    // set when it runs.
                    AppLayer.Initialize(silentMode);
                    if (AppLayer.AppLayerThread != null)
                    {
                        // Blocks Main until the application layer's thread finishes, so teardown
                        // and mutex release wait for the application to end.
                        AppLayer.AppLayerThread.Join();
                    }
                    AppLayer.Destroy();
                    AppLayer = null;
                }
                Thread.Sleep(3000);
                // Any exception from framework teardown is swallowed so the mutex release below is
                // still reached.
                try
                {
                    AlmetoFramework.Destroy();
                }
                catch (Exception)
                {
                }
                if (firstSilentInstance)
                {
                    // ReleaseMutex must run on the thread that acquired the mutex, which is this
                    // Main thread.
                    silentMutex.ReleaseMutex();
                }
                if (firstVisibleInstance)
                {
                    visibleMutex.ReleaseMutex();
                }
            }
            else if ((!firstVisibleInstance) && (!silentMode) && (!installMode))
            {
                // Reached when the mutex was already held and neither the silent nor the install
                // flag is set.
                Process currentProcess = Process.GetCurrentProcess();

                if ((currentProcess != null) && (currentProcess.ProcessName != null))
                {
                    string processName = currentProcess.ProcessName.ToLower();

                    SetProcessVisible(processName);
                }
            }
        }

        /// <summary>
        /// Compares lowercased names against every running process, including the current one. A
        /// minimized match flashes its caption and taskbar button; any other match is brought to
        /// the foreground and activated.
        /// </summary>
        private static void SetProcessVisible(string processName)
        {
            string processNameTest;
            foreach (Process process in Process.GetProcesses())
            {
                if ((process != null) && (process.ProcessName !=null))
                {
                    processNameTest = process.ProcessName.ToLower();
                    if ((processNameTest != null) && (processName == processNameTest))
                    {
                        IntPtr ptrWin = process.MainWindowHandle;

                        if (IsIconic(ptrWin))
                        {
                            FLASHWINFO info = new FLASHWINFO();
                            // 3 | 12 gives 15: flash both caption and taskbar button until the
                            // window comes to the foreground.
                            info.dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG;
							info.uCount = flashNumberTimes;
                            info.dwTimeout = flashRate;
                            info.hwnd = ptrWin;
                            // The size field must be set before the call, and it is measured from
                            // the filled struct.
                            info.cbSize = Marshal.SizeOf(info);

                            FlashWindowEx(ref info);
                        }
                        else
                        {
                            SetForegroundWindow(ptrWin);
                            SetActiveWindow(ptrWin);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a directory path into a mutex-name prefix. For example, "C:\Program Files\App\"
        /// plus "SilentMutex" becomes "C__Program_Files_App_SilentMutex". A null path yields the
        /// bare name, and a null or empty name falls back to the default.
        /// </summary>
        private static string CleanMutexName(string pathName, string mutexName)
        {
            string result = "";

            if ((mutexName == null) || (mutexName == ""))
            {
                mutexName = MUTEX_DEFAULT_NAME;
            }
            if (pathName != null)
            {
                string encodedPath = pathName.Replace(":", UNDERBAR);
                encodedPath = encodedPath.Replace("/", UNDERBAR);
                // Windows reads a backslash in a mutex name as a namespace separator, so
                // backslashes are replaced here too.
                encodedPath = encodedPath.Replace("\\", UNDERBAR);
                encodedPath = encodedPath.Replace(" ", UNDERBAR);
                result = encodedPath + mutexName;
            }
            else
            {
                result = mutexName;
            }
            return result;
        }
		
        /// <summary>
        /// The working directory is changed only when the base directory is non-empty and differs
        /// from it. The base directory is returned either way.
        /// </summary>
        private static string SetWorkingDirectory()
        {
            string baseDirPathName = AppDomain.CurrentDomain.BaseDirectory;
            if ((baseDirPathName != null) && (baseDirPathName != "") && (baseDirPathName != Directory.GetCurrentDirectory()))
            {
                Directory.SetCurrentDirectory(baseDirPathName);
            }
            return baseDirPathName;
        }

        /// <summary>
        /// Field order and types follow the Win32 FLASHWINFO layout that FlashWindowEx reads.
        /// </summary>
        public struct FLASHWINFO
        {
            public Int32 cbSize; //The size of the structure in bytes.
            public IntPtr hwnd; //A Handle to the Window to be Flashed. The window can be either opened or minimized.
            public Int32 dwFlags; //The Flash Status.
            public UInt32 uCount; // number of times to flash the window
            public Int32 dwTimeout; //The rate at which the Window is to be flashed, in milliseconds. If Zero, the function uses the default cursor blink rate.
        }
    }
}
