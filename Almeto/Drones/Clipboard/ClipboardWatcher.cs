using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Almeto.Drones.Common;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Tells its observers of every change of the system clipboard while watching is on. On a
	/// thread of its own it runs a message loop for the HiddenForm of the clipboard viewer chain;
	/// where that chain does not exist (X11 under Mono) it listens to the X server's clipboard
	/// owner changes instead.
	/// </summary>
	internal class ClipboardWatcher
	{
		private static ClipboardWatcher instance_;
		private static object lockInstance_ = new object();

		private const int pollInterval_ = 50;

		/// <summary>
		/// Held by the observers told of a change and by the drone while they read the clipboard: Mono's
		/// clipboard waits for one reply at a time. Under X11 it is the toolkit's Xlib lock, so that no
		/// message loop of the program takes the replies meanwhile.
		/// </summary>
		internal static object ClipboardLock = new object();

		private Logger logger_;
		private Thread thread_;
		private ManualResetEvent ready_ = new ManualResetEvent(false);
		private Hashtable observers_ = new Hashtable();
		private HiddenForm form_;
		private volatile bool watching_;
		private volatile bool stop_;
		// X11: StartWatching asks the watcher's thread to drop the changes made before it
		private bool ownerChanges_;
		private volatile bool restart_;
		private AutoResetEvent restarted_ = new AutoResetEvent(false);

		private ClipboardWatcher()
		{
			logger_ = Logger.Create(this);
			try
			{
				Marshal.Prelink(typeof(HiddenForm).GetMethod("SetClipboardViewer"));
			}
			catch (Exception ex)
			{
				logger_.Log("No clipboard viewer chain ({0}); listening to the X server's clipboard owner changes", LogLevel.INFORM, ex.GetType().Name);
				ownerChanges_ = true;
				// Mono's toolkit runs message loops only on the thread it started on: start it here,
				// on the thread that makes the drone (the program's UI thread), not on the watcher's.
				System.Drawing.Point pointer = Control.MousePosition;
				ClipboardLock = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("XlibLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			}
			thread_ = new Thread(new ThreadStart(Run));
			thread_.Name = "ClipboardWatcher";
			thread_.IsBackground = true;
			thread_.SetApartmentState(ApartmentState.STA);
			thread_.Start();
			ready_.WaitOne();
		}

		public static ClipboardWatcher Instance
		{
			get
			{
				lock (lockInstance_)
				{
					if (instance_ == null)
					{
						instance_ = new ClipboardWatcher();
					}
					return instance_;
				}
			}
		}

		/// <summary> The clipboard's data object, read under ClipboardLock. </summary>
		public static IDataObject GetDataObject()
		{
			lock (ClipboardLock)
			{
				return System.Windows.Forms.Clipboard.GetDataObject();
			}
		}

		public void StartWatching()
		{
			logger_.Log("Clipboard watching on", LogLevel.FINE);
			// The X server tells of a change only once the watcher's thread looks: changes made
			// before watching starts are dropped there, as the viewer chain tells of none of them.
			if (ownerChanges_ && !watching_ && Thread.CurrentThread != thread_)
			{
				restart_ = true;
				restarted_.WaitOne(5000);
			}
			watching_ = true;
			if (form_ != null)
			{
				form_.WatchClipboard = true;
			}
		}

		public void StopWatching()
		{
			logger_.Log("Clipboard watching off", LogLevel.FINE);
			watching_ = false;
			if (form_ != null)
			{
				form_.WatchClipboard = false;
			}
		}

		/// <summary>
		/// Adds (or, under a key already used, replaces) the callback told of clipboard changes.
		/// </summary>
		public void AddClipboardActivityObserver(string key, ClipboardActivityUpdate callback)
		{
			lock (observers_.SyncRoot)
			{
				observers_[key] = callback;
			}
		}

		/// <summary>
		/// Ends the watcher's thread; the next Instance is a new watcher.
		/// </summary>
		public void Destroy()
		{
			lock (lockInstance_)
			{
				if (instance_ == this)
				{
					instance_ = null;
				}
			}
			stop_ = true;
			thread_.Join(5000);
		}

		private void Run()
		{
			logger_.LogEnter("Run");
			if (ownerChanges_)
			{
				WatchOwnerChanges();
				logger_.LogExit("Run");
				return;
			}
			form_ = new HiddenForm();
			form_.WatchClipboard = watching_;
			form_.Inject(new ClipboardActivityUpdate(NotifyObservers));
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = pollInterval_;
			timer.Tick += new EventHandler(OnTick);
			timer.Start();
			ready_.Set();
			System.Windows.Forms.Application.Run();
			timer.Dispose();
			form_.Destruct();
			form_.Dispose();
			logger_.LogExit("Run");
		}

		private void OnTick(object sender, EventArgs e)
		{
			if (stop_)
			{
				form_.ExitAppThread();
			}
		}

		/// <summary>
		/// X11: every change of the clipboard's owner, this process's own writes included, reaches
		/// a display connection of the watcher's own; one change of the clipboard is several owner
		/// changes (emptied, then one per format), so the observers hear of it once they stop.
		/// </summary>
		private void WatchOwnerChanges()
		{
			IntPtr display = IntPtr.Zero;
			IntPtr xevent = Marshal.AllocHGlobal(256);
			try
			{
				int eventBase;
				int errorBase;
				display = XOpenDisplay(IntPtr.Zero);
				if (display == IntPtr.Zero || !XFixesQueryExtension(display, out eventBase, out errorBase))
				{
					logger_.Log("No X display with the XFIXES extension: clipboard changes are not watched", LogLevel.ERROR);
					return;
				}
				XFixesSelectSelectionInput(display, XDefaultRootWindow(display), XInternAtom(display, "CLIPBOARD", false), XFixesSetSelectionOwnerNotifyMask);
				ready_.Set();
				bool changing = false;
				while (!stop_)
				{
					// The toolkit sends what it queued for the X server (the clipboard writes of this
					// process) only when it next talks to the server: reading the pointer makes it.
					System.Drawing.Point pointer = Control.MousePosition;
					bool restart = restart_;
					if (restart)
					{
						XSync(display, false);
					}
					bool changed = false;
					while (XPending(display) > 0)
					{
						XNextEvent(display, xevent);
						changed = !restart;
					}
					if (restart)
					{
						watching_ = true;
						restart_ = false;
						restarted_.Set();
					}
					else if (!changed && changing && watching_)
					{
						NotifyObservers();
					}
					changing = changed;
					Thread.Sleep(pollInterval_);
				}
			}
			catch (Exception ex)
			{
				logger_.Log("Clipboard changes are not watched", ex);
			}
			finally
			{
				ready_.Set();
				if (display != IntPtr.Zero)
				{
					XCloseDisplay(display);
				}
				Marshal.FreeHGlobal(xevent);
			}
		}

		private void NotifyObservers()
		{
			ArrayList callbacks;
			lock (observers_.SyncRoot)
			{
				callbacks = new ArrayList(observers_.Values);
			}
			foreach (ClipboardActivityUpdate callback in callbacks)
			{
				try
				{
					lock (ClipboardLock)
					{
						callback();
					}
				}
				catch (Exception ex)
				{
					logger_.Log(ex);
				}
			}
		}

		private const ulong XFixesSetSelectionOwnerNotifyMask = 1;

		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(IntPtr name);

		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr display);

		[DllImport("libX11.so.6")]
		private static extern IntPtr XDefaultRootWindow(IntPtr display);

		[DllImport("libX11.so.6")]
		private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

		[DllImport("libX11.so.6")]
		private static extern int XPending(IntPtr display);

		[DllImport("libX11.so.6")]
		private static extern int XSync(IntPtr display, bool discard);

		[DllImport("libX11.so.6")]
		private static extern int XNextEvent(IntPtr display, IntPtr xevent);

		[DllImport("libXfixes.so.3")]
		private static extern bool XFixesQueryExtension(IntPtr display, out int eventBase, out int errorBase);

		[DllImport("libXfixes.so.3")]
		private static extern void XFixesSelectSelectionInput(IntPtr display, IntPtr window, IntPtr selection, ulong eventMask);
	}
}
