namespace Almeto.Framework.WindowsMsgService
{
    /// <summary>
    /// PdsKeys class bundles the Persistent Data Store keys for this service.
    /// </summary>
    public class PdsKeys
    {
        //
        // Well known keys 
        //

        // Product id prefix to be used to uniquely identify this service instance
        public const string ProductPrefixKey            = "/Defaults/PrefixID/";

        //
        // WindowsMsgService Keys
        //
        // Key structure: /Framework/WindowsMsgService/Defaults/key
        // 

        /// <summary>
        /// The Root node for  Windows Msg Service Keys
        /// </summary>
        public const string    RootKey            = "/Framework/WindowsMsgService/Defaults/";

        /// <summary>
        /// Hid Report File Name prefix relative key
        /// </summary>
        public const string    HidReportFileNamePrefix    = RootKey + "HidReportFileNamePrefix/";

        /// <summary>
        /// Hid Report Extention relative key
        /// </summary>
        public const string    HidReportFileExtention     = RootKey + "HidReportFileExtention/";

        /// <summary>
        /// Hidden Window Title relative key
        /// </summary>
        public const string    HiddenWindowTitle                  = RootKey + "HiddenWindowTitle/";

        /// <summary>
        /// Xml Element Tag name of the HidReportTypeXmlTagName primitive type
        /// </summary>
        public const string    HidReportTypeXmlTagName          = RootKey + "HidReportTypeXmlTagName/";

        /// <summary>
        /// Flag indicating to delete or not delete the Hid Report files.
        /// </summary>
        public const string    DeleteHidReports              = RootKey + "DeleteHidReports/";

        //
        // Ipc Listeners Keys
        //
        // Key structure: /Framework/IpcListeners/key
        // 

        /// <summary>
        /// Map of ipc listener interested node names to listener handlers.
        /// </summary>
        public const string    IpcListenersList = "/Framework/IpcListeners/List/";
    }
}
