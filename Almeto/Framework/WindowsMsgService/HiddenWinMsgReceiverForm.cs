using System;
using System.ComponentModel;
using System.Windows.Forms;

using Almeto.Framework.Public;

namespace Almeto.Framework.WindowsMsgService {
    /// <summary>
    /// Hidden form used for receiving Windows messages
    /// </summary>
    public class HiddenWinMsgReceiverForm : Form {
        #region Constants
        private const int WM_APP = 0x8000;
        /// <summary>
        /// This evaluates to 0x8009. WM_APP numbers are private to the application, so the sender
        /// must post exactly this value.
        /// </summary>
        private const int WM_HID_REPORT_RECEIVED = WM_APP + 9;
        #endregion Constants

        #region Data Members
        private IContainer components;
        #endregion Data Members

        #region Injected Properties
        [NonSerialized]
        private IFrameworkLogger logger_;
        #endregion Injected Properties

        protected override void Dispose(bool disposing) {
            if (disposing && ( components != null )) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "WindowsMessagesForm";
        }

        #region Dependent Events
        [NonSerialized]
        HidReportReceivedHandler hidReportReceived_;
        public event HidReportReceivedHandler HidReportReceived {
            // Synchronized locks on this instance, so add and remove on different threads cannot
            // lose a handler.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { hidReportReceived_ += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { hidReportReceived_ -= value; }
        }
        #endregion Dependent Events

        #region Constructor & Dependent Injection
        public HiddenWinMsgReceiverForm() {
            // Defaulted so WndProc can log before Inject is called.
            logger_ = DevNull.Instance;
            // This is needed in order to form to be hidden off-screen; 
            // without the handle, the parent will always be repositioned 
            // to the centre of the main screen
            CreateHandle();
            InitializeComponent();
        }

        public void Inject(IFrameworkLogger logger) {
            // A null logger is ignored, and the current logger stays in place.
            if (logger != null) { logger_ = logger; }
        }
        #endregion

        #region Windows
        protected override void WndProc(ref Message windowsMessage) {
          using (logger_.Enter("WndProc")) {
            if (windowsMessage.Msg == WM_HID_REPORT_RECEIVED) {
                logger_.Log("Received a WM_HID_REPORT_RECEIVED", LogLevel.Debug);
                // raise event HidReportReceived.

                if (hidReportReceived_ != null) {
                    // On a 64-bit process ToInt32 throws OverflowException if LParam holds a value
                    // outside the int range.
                    int hidReportNumber = windowsMessage.LParam.ToInt32();
                    logger_.Log("hidReportNumber={0}", LogLevel.Debug, hidReportNumber);
                    HidReportReceivedEventArgs e = new HidReportReceivedEventArgs(hidReportNumber);
                    
                    hidReportReceived_(this, e);
                }
            }

            // Every message, including the report message, still reaches the base handler so
            // default processing runs.
            base.WndProc(ref windowsMessage);
          }
        }
        #endregion

        #region Control
        /// <summary>
        /// This method needs to be called in order to 
        /// ensure the message handler thread exits in the case where the service
        /// is running under interactive user control.
        /// </summary>
        public void ExitAppThread() {
            // This ends the message loop of the calling thread only, so it must run on the thread
            // that pumps this form.
            Application.ExitThread();
        }
        #endregion Control
    }
}
