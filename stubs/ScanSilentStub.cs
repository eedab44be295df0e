// Stands in for the scanner behind SERVICE_SCAN_SILENT (silent scan and post-scan operation):
// no scanner can be had here, so it logs what it was asked and gives back the shutdown count.
using System;
using System.Collections;
using Almeto.Framework.Public;
using Almeto.WinIpcListeners.Messages;

namespace Almeto.Stubs
{
    [AlmetoDrone("SERVICE_SCAN_SILENT")]
    public class ScanSilentStub
    {
        private IFrameworkLogger logger_ = DevNull.Instance;
        private GenericMessage.Handler shutdown_ = DevNull.MessageHandler;

        public void Inject(IFrameworkLogger logger) { logger_ = logger; }
        public void InjectSERVICE_SHUTDOWN(GenericMessage.Handler service) { shutdown_ = service; }

        /// <summary> A scan of one area of the device, to the destination. </summary>
        public void OnMsgSCAN_START_SILENT(GenericMessage msg)
        {
            ArrayList areas = (ArrayList)msg.Get("SCAN_AREA_LIST", (object)new ArrayList());
            if (areas.Count == 0)
            {
                logger_.Log("Scan asked of {0}: whole glass, to {1}", LogLevel.INFO, msg.Get("DEVICE_NAME"), msg.Get("DESTINATION"));
            }
            foreach (IDataStore area in areas)
            {
                logger_.Log("Scan asked of {0}: {1} at {2}x{3} dpi, area {4}x{5} at ({6},{7}), to {8} {9}", LogLevel.INFO,
                    msg.Get("DEVICE_NAME"), msg.Get("COLOR_DEPTH"), msg.Get("HORIZONTAL_RES"), msg.Get("VERTICAL_RES"),
                    area.Get("size_horz"), area.Get("size_vert"), area.Get("top_left_x"), area.Get("top_left_y"),
                    msg.Get("DESTINATION"), msg.Get("APPLICATION"));
            }
        }

        /// <summary> Opening the named files as a post-scan operation; ends the sender's count. </summary>
        public void OnMsgPOST_SCAN_OPERATION_SILENT(GenericMessage msg)
        {
            PostScanOperationSilentMsg post = new PostScanOperationSilentMsg(msg);
            logger_.Log("Post-scan operation asked for {0}: {1}", LogLevel.INFO, post.DeviceName,
                string.Join(", ", (string[])post.NameList.ToArray(typeof(string))));
            if (post.ShutdownId.Length > 0)
            {
                shutdown_(new ShutdownDecrementCountMsg(post.UniqueId, post.ShutdownId));
            }
        }
    }
}
