using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Almeto.Drones.Clipboard;
using Almeto.Drones.Common;
using Almeto.Drones.Common.Messages;
using Almeto.Framework.Public;

namespace Almeto.Drones.ImageMgr
{
	/// <summary>
	/// The image manager, with what the clipboard asks of it: the information it keeps on an image
	/// file (MSG_IMAGE_MGR_IMAGE_SET_INFO sets it, MSG_IMAGE_MGR_IMAGE_INFO_REQ reads it), copies of
	/// image files (MSG_IMAGE_MGR_COPY_REQ) and image files made from an image in memory
	/// (MSG_IMAGE_CREATE_REQ); and what the screens ask of it: thumbnails (MSG_IMAGE_THUMBNAIL) and
	/// forgetting files that left a screen (MSG_IMAGE_MGR_PURGE_FILE). Nothing here edits an image,
	/// so none reads as modified.
	/// </summary>
	[AlmetoDrone("SERVICE_IMAGE_MGR")]
	public class ImageMgrDrone
	{
		private const string success_ = "ALMETO_SUCCESS";
		private const string fail_ = "ALMETO_FAIL";

		private Logger logger_;
		private GenericMessage.Handler alerts_ = DevNull.MessageHandler;
		// full file name -> ImageMgrImageSetInfoMsg with what was last set for that file
		private Hashtable images_ = Hashtable.Synchronized(new Hashtable(StringComparer.Ordinal));

		public ImageMgrDrone()
		{
			logger_ = Logger.Create(this);
		}

		public void InjectSERVICE_IMAGE_MGR_ALERTS(GenericMessage.Handler handler)
		{
			alerts_ = handler;
		}

		/// <summary>
		/// Sends a thumbnail of each file of name_list, as large as fits width x height, as
		/// MSG_IMAGE_THUMBNAIL_ALERT (unique_id, file_name, image); a file that is no image gets none.
		/// </summary>
		public void OnMsgIMAGE_THUMBNAIL(GenericMessage msg)
		{
			int width = Convert.ToInt32(msg.Get("width"));
			int height = Convert.ToInt32(msg.Get("height"));
			foreach (string fileName in (ArrayList)msg.Get("name_list"))
			{
				try
				{
					Bitmap thumbnail;
					using (Image image = Image.FromFile(fileName))
					{
						float scale = Math.Min(1f, Math.Min((float)width / image.Width, (float)height / image.Height));
						thumbnail = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
					}
					GenericMessage alert = new GenericMessage("MSG_IMAGE_THUMBNAIL_ALERT");
					alert.Set("unique_id", msg.Get("unique_id"));
					alert.Set("file_name", fileName);
					alert.Set("image", thumbnail);
					alerts_(alert);
				}
				catch (Exception ex)
				{
					logger_.Log("No thumbnail of " + fileName, ex);
				}
			}
		}

		/// <summary> Forgets what it keeps on the files of name_list. </summary>
		public void OnMsgIMAGE_MGR_PURGE_FILE(GenericMessage msg)
		{
			foreach (string fileName in (ArrayList)msg.Get("name_list"))
			{
				images_.Remove(Path.GetFullPath(fileName));
			}
		}

		public void OnMsgIMAGE_MGR_IMAGE_SET_INFO(GenericMessage msg)
		{
			ImageMgrImageSetInfoMsg info = new ImageMgrImageSetInfoMsg(msg);
			logger_.Log("{0}: delete on dispose = {1}, from scanner = {2}", LogLevel.INFORM, info.FileName, info.DeleteOnDispose, info.IsFromScanner);
			images_[Path.GetFullPath(info.FileName)] = info;
		}

		public GenericMessage OnMsgIMAGE_MGR_IMAGE_INFO_REQ(GenericMessage msg)
		{
			ImageMgrImageInfoReqMsg request = new ImageMgrImageInfoReqMsg(msg);
			ImageMgrImageSetInfoMsg info = images_[Path.GetFullPath(request.FileName)] as ImageMgrImageSetInfoMsg;
			GenericMessage rsp = new GenericMessage(ImageMgrImageInfoRspMsg.Key.Id);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.FileName, request.FileName);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.UniqueId, request.UniqueId);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.IsModified, false);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.DeleteOnDispose, info != null && info.DeleteOnDispose);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.IsFromScanner, info != null && info.IsFromScanner);
			rsp.Set(ImageMgrImageInfoRspMsg.Key.ReturnCode, File.Exists(request.FileName) ? success_ : fail_);
			return rsp;
		}

		public GenericMessage OnMsgIMAGE_MGR_COPY_REQ(GenericMessage msg)
		{
			ImageMgrCopyReqMsg request = new ImageMgrCopyReqMsg(msg);
			ImageMgrCopyRspMsg rsp = new ImageMgrCopyRspMsg();
			rsp.FileName = request.NewName;
			rsp.UniqueId = request.UniqueId;
			rsp.ReturnCode = fail_;
			try
			{
				File.Copy(request.FileName, request.NewName, true);
				rsp.ReturnCode = success_;
			}
			catch (Exception ex)
			{
				logger_.Log("Copy of " + request.FileName + " failed", ex);
			}
			return rsp;
		}

		/// <summary>
		/// Saves the image the request carries (SOURCE_TYPE NET_IMAGE) under FILE_NAME, in the format
		/// its extension names.
		/// </summary>
		public GenericMessage OnMsgIMAGE_CREATE_REQ(GenericMessage msg)
		{
			ImageCreateReqMsg request = new ImageCreateReqMsg(msg);
			GenericMessage rsp = new GenericMessage(ImageCreateRspMsg.Key.Id);
			rsp.Set(ImageCreateRspMsg.Key.FileName, request.FileName);
			rsp.Set(ImageCreateRspMsg.Key.UniqueId, request.UniqueId);
			rsp.Set(ImageCreateRspMsg.Key.ReturnCode, ImageCreateRspMsg.ReturnCodes.InvalidParam);
			if (request.SourceType != ImageCreateReqMsg.Key.DotNetImage || request.Thumbnail == null || string.IsNullOrEmpty(request.FileName))
			{
				logger_.Log("Image create needs a {0} image and a file name", LogLevel.ERROR, ImageCreateReqMsg.Key.DotNetImage);
				return rsp;
			}
			try
			{
				request.Thumbnail.Save(request.FileName, FormatOf(request.FileName));
				rsp.Set(ImageCreateRspMsg.Key.ReturnCode, ImageCreateRspMsg.ReturnCodes.Success);
			}
			catch (Exception ex)
			{
				logger_.Log("Saving " + request.FileName + " failed", ex);
				rsp.Set(ImageCreateRspMsg.Key.ReturnCode, ImageCreateRspMsg.ReturnCodes.Fail);
			}
			return rsp;
		}

		public void OnMsgDefaultHandler(GenericMessage msg)
		{
			logger_.Log("Unhandled message : {0} ", LogLevel.ERROR, msg.Id);
		}

		private static ImageFormat FormatOf(string fileName)
		{
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".png": return ImageFormat.Png;
				case ".jpg":
				case ".jpeg": return ImageFormat.Jpeg;
				case ".tif":
				case ".tiff": return ImageFormat.Tiff;
				case ".gif": return ImageFormat.Gif;
				default: return ImageFormat.Bmp;
			}
		}
	}
}
