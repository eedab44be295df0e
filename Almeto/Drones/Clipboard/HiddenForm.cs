/*
 * A hidden window that joins the system clipboard viewer chain and turns clipboard-change messages
 * into calls to injected delegates. The constructor creates the handle and registers it, keeping
 * the window returned as the next one in the chain. WndProc forwards each chain message so later
 * viewers still see it, then calls the delegates while watching is on. Handlers are attached with
 * Inject and silenced with WatchClipboard or Destruct; the window leaves the chain on Dispose.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Almeto.Drones.Clipboard
{
    public class HiddenForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Window that follows this one in the viewer chain; every forwarded message goes here, so
        /// it must track chain changes.
        /// </summary>
        IntPtr nextClipboardViewingWindow_;
        ClipboardActivityUpdate alertDelegate_;
        private bool watchClipboardFlag_ = true;

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetClipboardViewer(IntPtr hWnd);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
                // Removing this window from the chain links its successor in its place; this runs
                // only when disposing with a non-null container.
                UnregisterClipboardWindowHandle();
            }
            base.Dispose( disposing );
        }

		public HiddenForm()
		{
            //
			// Required for Windows Form Designer support
			//
            CreateHandle();
			// The handle is created just before this call, so the registration inside
			// InitializeComponent hands a live window handle to SetClipboardViewer.
			InitializeComponent();
            watchClipboardFlag_ = true;
		}

        public bool WatchClipboard
        {
            get { return watchClipboardFlag_; }
            set { watchClipboardFlag_ = value; }
        }
        public void Inject(ClipboardActivityUpdate del)
        {
            // The first handler is wrapped in a new delegate and later ones are combined, so each
            // clipboard change calls every injected handler in the order added.
            if (alertDelegate_ == null)
            {
                alertDelegate_ = new ClipboardActivityUpdate(del);
            }
            else
            {
                alertDelegate_ += del;
            }
        }

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "HiddenForm";
            RegisterClipboardWindowHandle();
        }

        void RegisterClipboardWindowHandle()
        {
            nextClipboardViewingWindow_ =  SetClipboardViewer(this.Handle);
        }
        void UnregisterClipboardWindowHandle()
        {
            ChangeClipboardChain(this.Handle, nextClipboardViewingWindow_);
        }

        public void Destruct()
        {
            //
            // Ensure Worker thread goes and doesnt stay along waiting
            // for clipboard to be set
            //
            alertDelegate_ = null;
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0308:
                    SendMessage(nextClipboardViewingWindow_, m.Msg, m.WParam, m.LParam);
                    // Forwarding happens before this check, so other viewers are informed even
                    // when watching is off or the handlers were cleared by Destruct.
                    if ((alertDelegate_ != null) && watchClipboardFlag_)
                    {
                        alertDelegate_();
                    }
                    break;
                case 0x0030D:
                    {
                        // When the window being removed is our successor, its successor becomes
                        // ours; otherwise the message is passed down the chain toward the window
                        // that can act on it.
                        if (m.WParam == nextClipboardViewingWindow_)
                        {
                            nextClipboardViewingWindow_ = m.LParam;
                        }
                        else
                        {
                            SendMessage(nextClipboardViewingWindow_, m.Msg, m.WParam, m.LParam);
                        }
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        public void ExitAppThread()
        {
            Application.ExitThread();
        }
	}
}
