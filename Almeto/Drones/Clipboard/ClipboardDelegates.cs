#region Using directives

using System.Collections.Generic;
using System.Drawing;
using System.Collections;

using Microsoft.Win32;

using Almeto.Framework.Public;
using System.Collections.Generic;
using System.Collections;
using Almeto.Framework.Public;
using System.Drawing;
using System.Windows.Forms;

using Almeto.Drones.Common;

#endregion

namespace Almeto.Drones.Clipboard {
    #region Delegates

    /// <summary>
    /// this delegate is used to handle sending clipboard activity alert messages
    /// </summary>
    internal delegate void ClipboardActivityAlertSender(bool isPaste, ArrayList fileList, string uniqueId);

    /// <summary>
    /// Used for marshalling events to the UI thread
    /// </summary>
    public delegate void ClipboardActivityUpdate();

    /// <summary>
    /// Used for filter events status
    /// </summary>
    internal delegate void FileInfoAlertHandler(ClipboardContext context, GenericMessage msg);

    /// <summary>
    /// Delegate type for a handler that sends a cancellation for a file-modify operation. The
    /// operation is identified only by uniqueId, so callers must pass the same id they gave
    /// FileModifyMsgSender.
    /// </summary>
    internal delegate void FileModifyCancelMsgSender(string uniqueId);

    /// <summary>
    /// Delegate type for a handler that sends a file-modify message. fileList is a non-generic
    /// ICollection, so any list of file entries fits, and the element type is not checked when it
    /// compiles. The operation, destDir and userOptions strings are passed through as they are.
    /// uniqueId is the key a later FileModifyCancelMsgSender call uses to refer to this operation.
    /// </summary>
    internal delegate void FileModifyMsgSender(ICollection fileList, string operation, string destDir, string userOptions, string uniqueId);

    /// <summary>
    /// Used for sending an imageMgr a message to copy file from source to the target.
    /// </summary>
    internal delegate string ImageMgrCopyFileMsgSender(string source, string target, string uniqueId);

    /// <summary>
    /// Used for sending an imageMgr a message to know the status of residual changes to the current image
    /// </summary>
    internal delegate bool ImageMgrIsImageModified(string filename, string uniqueId);

    /// <summary>
    /// Used for sending an imageMgr a message to write a particular bitmap to disk
    /// </summary>
    internal delegate void ImgMgrSaveBitmapMsgSender(string fileName,
                                                     Image thumbnail,
                                                     string uniqueId,
                                                     out string returnCode);

    /// <summary>
    /// this delegate is used to handle sending paste progress messages
    /// </summary>
    internal delegate void PasteAlertMsgSender(string fileName,
                                               string sourceFileName,
                                               string operationType,
                                               int progressPercentage,
                                               string returnCode,
                                               string uniqueId);

    /// <summary>
    /// this delegate is used to handle sending status end messages
    /// </summary>
    internal delegate void StatusEndMsgSender(string uniqueId);

    /// <summary>
    /// this delegate is used to handle sending status start messages
    /// </summary>
    internal delegate void StatusStartMsgSender(string uniqueId, long num_sub_levels);
    #endregion
}
