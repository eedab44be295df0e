using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using Almeto.Drones.Common;
using Almeto.Drones.Common.Messages;
using Almeto.Framework.Public;
using Almeto.Stubs;

namespace Almeto.Drones.LayoutMgr
{
	/// <summary>
	/// The layout manager of the multiple-scans-per-page screen: between MSG_LAYOUT_MGR_START_REQ
	/// and MSG_LAYOUT_MGR_END_REQ it holds the layout last created (MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ,
	/// from the preview pane's command), sends the pictures of its pages to
	/// SERVICE_LAYOUT_MGR_ALERTS (MSG_LAYOUT_MGR_GET_THUMBNAILS) and prints them
	/// (MSG_LAYOUT_MGR_PRINT).
	/// </summary>
	[AlmetoDrone("SERVICE_LAYOUT_MGR")]
	public class LayoutMgrDrone
	{
		public class Key
		{
			public const string StartRsp = "MSG_LAYOUT_MGR_START_RSP";
			public const string EndRsp = "MSG_LAYOUT_MGR_END_RSP";
			public const string CreateRsp = "MSG_LAYOUT_MGR_CREATE_LAYOUT_RSP";
			public const string ThumbnailAlert = "MSG_LAYOUT_MGR_THUMBNAIL_ALERT";
			public const string PrintAlert = "MSG_LAYOUT_MGR_PRINT_ALERT";
			public const string UniqueId = "unique_id";
			public const string ReturnCode = "return_code";
			public const string PrinterSettings = "printer_settings";
			public const string PaperSize = "paper_size";
			public const string ImagePerPage = "num_image_per_page";
			public const string ImageDefinitionList = "image_definition_list";
			public const string NumPages = "num_pages";
			public const string CurrentPage = "current_page";
			public const string OnlyCurrent = "only_current";
			public const string Thumbnail = "thumbnail";
		}

		/// <summary> Resolution of the page pictures for the preview, in dots per inch. </summary>
		public const int ThumbnailDpi = 72;
		/// <summary> Resolution of the pages handed to the printer when no print quality was set, in dots per inch. </summary>
		public const int PrintDpi = 150;

		private const string success_ = "ALMETO_SUCCESS";
		private const string fail_ = "ALMETO_FAIL";

		private Logger logger_;
		private GenericMessage.Handler alerts_ = DevNull.MessageHandler;
		private object lock_ = new object();
		private bool started_;
		private PageLayout layout_;

		public LayoutMgrDrone()
		{
			logger_ = Logger.Create(this);
		}

		public void InjectSERVICE_LAYOUT_MGR_ALERTS(GenericMessage.Handler handler)
		{
			alerts_ = handler;
		}

		public GenericMessage OnMsgLAYOUT_MGR_START_REQ(GenericMessage msg)
		{
			lock (lock_)
			{
				started_ = true;
				layout_ = null;
			}
			logger_.Log("Layout manager started for {0}", LogLevel.INFO, msg.Get(Key.UniqueId));
			return Reply(msg, Key.StartRsp, success_);
		}

		public GenericMessage OnMsgLAYOUT_MGR_END_REQ(GenericMessage msg)
		{
			lock (lock_)
			{
				started_ = false;
				layout_ = null;
			}
			logger_.Log("Layout manager ended for {0}", LogLevel.INFO, msg.Get(Key.UniqueId));
			return Reply(msg, Key.EndRsp, success_);
		}

		/// <summary>
		/// Lays the images out N to a page (num_image_per_page) and answers with the page count.
		/// </summary>
		public GenericMessage OnMsgLAYOUT_MGR_CREATE_LAYOUT_REQ(GenericMessage msg)
		{
			GenericMessage rsp = Reply(msg, Key.CreateRsp, fail_);
			PaperSize paper = PaperOf(msg);
			if (paper == null)
			{
				logger_.Log("No paper to lay {0} out on", LogLevel.ERROR, msg.Get(Key.UniqueId));
				return rsp;
			}
			try
			{
				PageLayout layout = new PageLayout(paper, (int)(long)msg.Get(Key.ImagePerPage),
					(ArrayList)msg.Get(Key.ImageDefinitionList));
				lock (lock_)
				{
					if (!started_)
					{
						logger_.Log("Layout asked before the layout manager started", LogLevel.ERROR);
						return rsp;
					}
					layout_ = layout;
				}
				logger_.Log("Layout {0}: {1} pages of {2}", LogLevel.INFO, msg.Get(Key.UniqueId), layout.PageCount, paper);
				rsp.Set(Key.NumPages, (long)layout.PageCount);
				rsp.Set(Key.ReturnCode, success_);
			}
			catch (Exception ex)
			{
				logger_.Log("Layout " + msg.Get(Key.UniqueId) + " failed", ex);
			}
			return rsp;
		}

		/// <summary>
		/// Sends a picture of each page (only current_page when only_current) as
		/// MSG_LAYOUT_MGR_THUMBNAIL_ALERT; a cancel stops it between pages.
		/// </summary>
		public void OnMsgLAYOUT_MGR_GET_THUMBNAILS(GenericMessage msg)
		{
			PageLayout layout = layout_;
			if (layout == null)
			{
				logger_.Log("No layout to show for {0}", LogLevel.ERROR, msg.Get(Key.UniqueId));
				return;
			}
			int first = 0;
			int last = layout.PageCount - 1;
			if (msg.Get(Key.OnlyCurrent, false))
			{
				first = last = (int)(long)msg.Get(Key.CurrentPage);
			}
			try
			{
				using (WorkController.Instance.WorkingOn(msg))
				{
					for (int page = Math.Max(first, 0); page <= last && page < layout.PageCount; page++)
					{
						GenericMessage alert = Reply(msg, Key.ThumbnailAlert, success_);
						alert.Set(Key.CurrentPage, (long)page);
						alert.Set(Key.NumPages, (long)layout.PageCount);
						alert.Set(Key.Thumbnail, layout.Compose(page, ThumbnailDpi));
						alerts_(alert);
						WorkController.Instance.ThrowIfSignalled();
					}
				}
			}
			catch (WorkController.CancelException ex)
			{
				logger_.Log(ex.Message, LogLevel.INFO);
			}
		}

		/// <summary>
		/// Composes every page of the layout and hands them to the printer; MSG_LAYOUT_MGR_PRINT_ALERT
		/// tells how it went. With no layout, or one without pages, nothing is printed.
		/// </summary>
		public void OnMsgLAYOUT_MGR_PRINT(GenericMessage msg)
		{
			GenericMessage alert = Reply(msg, Key.PrintAlert, fail_);
			PageLayout layout = layout_;
			if (layout == null || layout.PageCount == 0)
			{
				logger_.Log("Nothing to print for {0}", LogLevel.ERROR, msg.Get(Key.UniqueId));
			}
			else
			{
				Bitmap[] pages = new Bitmap[layout.PageCount];
				PrinterResolution quality = PagePrinter.Resolution(msg.Get(Key.PrinterSettings) as PrinterSettings);
				int dpi = quality == null ? PrintDpi : quality.X;
				logger_.Log("Printing {0} at {1} dpi", LogLevel.INFO, msg.Get(Key.UniqueId), dpi);
				try
				{
					for (int page = 0; page < pages.Length; page++)
					{
						pages[page] = layout.Compose(page, dpi);
					}
					PagePrinter.Print(msg.Get(Key.PrinterSettings) as PrinterSettings, (string)msg.Get(Key.UniqueId), pages);
					alert.Set(Key.NumPages, (long)pages.Length);
					alert.Set(Key.ReturnCode, success_);
				}
				catch (Exception ex)
				{
					logger_.Log("Printing " + msg.Get(Key.UniqueId) + " failed", ex);
				}
				foreach (Bitmap page in pages)
				{
					if (page != null)
					{
						page.Dispose();
					}
				}
			}
			alerts_(alert);
		}

		public void OnMsgCANCEL(GenericMessage msg)
		{
			CancelMsg cancel = new CancelMsg(msg);
			WorkController.Instance.DoCancel(cancel.UniqueIdToCancel, cancel.MsgIdToCancel);
		}

		public void OnMsgDefaultHandler(GenericMessage msg)
		{
			logger_.Log("Unhandled message : {0} ", LogLevel.ERROR, msg.Id);
		}

		/// <summary>
		/// The paper the preview pane shows (paper_size); else the printer settings' paper, which
		/// can be read only while a printer is installed.
		/// </summary>
		private static PaperSize PaperOf(GenericMessage msg)
		{
			PaperSize paper = msg.Get(Key.PaperSize) as PaperSize;
			PrinterSettings settings = msg.Get(Key.PrinterSettings) as PrinterSettings;
			return paper == null && settings != null && settings.IsValid ? settings.DefaultPageSettings.PaperSize : paper;
		}

		private static GenericMessage Reply(GenericMessage msg, string id, string returnCode)
		{
			GenericMessage reply = new GenericMessage(id);
			reply.Set(Key.UniqueId, msg.Get(Key.UniqueId));
			reply.Set(Key.ReturnCode, returnCode);
			return reply;
		}
	}
}
