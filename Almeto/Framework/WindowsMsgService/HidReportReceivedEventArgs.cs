namespace Almeto.Framework.WindowsMsgService
{
    using System;

    /// <summary>
    /// EventArgs class implementation for the Hid Report Received event.
    /// 
    /// </summary>
    /// 
    public class HidReportReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only after construction, so every handler of one event sees the same report number.
        /// </summary>
        private int hidReportNumber_;

        /// <summary>
        /// Default constructor.  Requires a hid report number to be passed in.
        /// </summary>
        /// <param name="hidReportNumber">
        /// The hid report number of the Hid Report Received event.
        /// </param>
        /// 
        public HidReportReceivedEventArgs(int hidReportNumber) 
        {
            // The number is stored as received, with no range check; the service formats it in
            // hexadecimal for the report file name.
            hidReportNumber_= hidReportNumber;
        }


        /// <summary>
        /// Returns the Hid Report Number.
        /// </summary>
        /// <value>
        /// The Hid Report Number.
        /// </value>
        /// 


        public int HidReportNumber 
        {
            get
            {
                return hidReportNumber_;
            }
        }

    }
}
