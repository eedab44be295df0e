/*
 * Extends the base ImageMgr service constants with image-operation message IDs, extra keys and
 * colour values. Each nested class derives from its base namesake, so base constants stay
 * reachable. A constant marked new hides a base member of the same name, and code that names it
 * through these classes gets the value given here.
 */
using System;

using Almeto.Gui.FunctionDefBase.Consts.Svc;

namespace Almeto.Gui.FunctionDef3.Consts.Svc
{
	/// <summary>
	/// Summary description for ImageMgr.
	/// </summary>
	public class ImageMgr : Almeto.Gui.FunctionDefBase.Consts.Svc.ImageMgr
	{
        public class MsgIDs : Almeto.Gui.FunctionDefBase.Consts.Svc.ImageMgr.MsgIDs
		{
			public const String AutoCrop = "MSG_IMAGE_AUTOCROP";
			public const String AutoCropQueryReq = "MSG_IMAGE_AUTO_CROP_QUERY_REQ";
			public const String AutoDeskew = "MSG_IMAGE_AUTO_DESKEW";
			public const String Brightness = "MSG_IMAGE_BRIGHTNESS";
			public const String Crop = "MSG_IMAGE_CROP";
			public const String Descreen = "MSG_IMAGE_DESCREEN";
			public const String Gamma = "MSG_IMAGE_GAMMA";
			public const String MagicChopReq = "MSG_IMAGE_MAGIC_CHOP_REQ";
			public const String ReduceNoise = "MSG_IMAGE_REDUCE_BACKGROUND_NOISE";
			public const String RedEye = "MSG_IMAGE_REDEYE";
			public const String Scale = "MSG_IMAGE_SCALE";
			/// <summary>
			/// SaveReq, SaveRsp and SetInfo are marked new to hide base members of the same names,
			/// so naming them through the base MsgIDs type gives the base values instead.
			/// </summary>
			public new const String SaveReq = "MSG_IMAGE_MGR_SAVE_REQ";
			public new const String SaveRsp = "MSG_IMAGE_MGR_SAVE_RSP";
			public new const String SetInfo = "MSG_IMAGE_MGR_IMAGE_SET_INFO";
			public const String SetColorDepth = "MSG_IMAGE_MGR_SET_COLOR_DEPTH";
			public const String StatusAlert = "MSG_IMAGE_MGR_STATUS_ALERT";
			/// <summary>
			/// StatusAlerts and ServiceStatus sit with the message IDs but use the SERVICE_ prefix
			/// seen in service and alert IDs such as Layout.MsgIDs.ServiceAlerts.
			/// </summary>
			public const String StatusAlerts = "SERVICE_IMAGE_MGR_STATUS_ALERTS";
			public const String ServiceStatus = "SERVICE_STATUS";
			public const String Thumbnail = "MSG_IMAGE_THUMBNAIL";
			public const String ThumbnailAlert = "MSG_IMAGE_THUMBNAIL_ALERT";
		}
		
		public class Keys : Almeto.Gui.FunctionDefBase.Consts.Svc.ImageMgr.Keys
		{
			/// <summary>
			/// This is the lower-case 'color_depth', a different string from Cmd.Keys.ColorDepth
			/// ('COLOR_DEPTH').
			/// </summary>
			public const String ColorDepth = "color_depth";
			public new const String DeleteOnDispose = "delete_on_dispose";
			public const String IsFromScanner = "is_from_scanner";
			public const String IsCopy = "is_copy";
			public const String NameList = "name_list";
			public const String PercentHorz = "percent_horz";
			public const String PercentVert = "percent_vert";
			public const String PreserveAspectRatio = "preserve_aspect_ratio";
			public const String ScaleBy = "scale_by";
		}
		
		public class Values : Almeto.Gui.FunctionDefBase.Consts.Svc.ImageMgr.Values
		{
			public const String BlackWhite = "BLACKANDWHITE";
			public const String Color = "COLOR";
			public const String GrayScale = "GRAYSCALE";
			/// <summary>
			/// This is the same string as Cmd.Keys.ScaleByPercent.
			/// </summary>
			public const String ScaleByPercent = "scale_by_percent";
		}
	}
}
