/*
 * Drives a print screen that lays several selected images onto each page. It wires events for the
 * film strip, preview pane, combo boxes, buttons and context menus, keeps the file lists in step,
 * and sends requests to a layout service. Three lists are shared state: the base class's active
 * file list, savedList (every name shown in the film strip) and selectedList (the names selected
 * there, which are the ones laid out). On show, the layout service is started before defaults and
 * thumbnails are set, because CreateMSPPLayout does nothing until IsLayoutMgrStarted is true. Cut,
 * paste and remove handlers edit the lists, then rebuild the film strip and the layout.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Almeto.Framework.Public;
using Almeto.Gui.Core;
using Almeto.Gui.FunctionDefBase;

namespace Almeto.Gui.FunctionDef3
{
	/// <summary>
	/// MSPP UI Logic.
	/// </summary>
	public class MultipleScansPerPage : PritaViaMainScreenLogicBase
	{
		#region Constructor/Destructor

		// constructor
		public MultipleScansPerPage()
		{
		}

		#endregion

		#region Public Methods

		// Shares control registration work with LoadMainScreen
		public override bool RegisterEvents (IGuiContainerControl containerControl)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.RegisterEvents", GuiLogger.Level.Flow);
				GuiLogger.Log("containerControl: {0}", GuiLogger.Level.Debug,
					containerControl);
			}

			// result starts false and stays false when containerControl is null, because base
			// registration is then skipped. Each later &= can only keep or clear it, so one failed
			// registration makes the whole call return false.
			bool result = false;

			// First, register control events for base class
			if (null != containerControl)
			{
				result = base.RegisterEvents (containerControl);
			}

			// Verify that the thumbnail registration is successful
			if (null == RegisterThumbnailArrived ())
			{
				// Clearing here makes the method report failure, but the remaining registrations
				// still run.
				result = false;
			}

			ListCtrl = containerControl.LookupControl("MSPPFilmStrip1_List");

			// The pane is cached as a container for ClearPrintPreviewPane, CreateMSPPLayout and
			// PostLayoutMgrGetThumbnailsMsg. If the control is missing or is not a container, the
			// cast yields null, and the clear and thumbnail methods then skip their work.
			MSPPPreviewPane = Controls[IMAGE_PANE] as IGuiContainerControl;

			// LayoutCreated leads to a page-thumbnail request. Resize re-runs the layout and
			// VisibleCanvasChanged re-requests thumbnails, each only while the pane is visible.
			result &= CtrlUtil.RegisterControlEvent (IMAGE_PANE,
				"LayoutCreated", new EventHandler (OnPrintPreviewPaneLayoutCreated));

			result &= CtrlUtil.RegisterControlEvent (IMAGE_PANE,
				"Resize", new EventHandler (OnMSSPPreviewPaneResize));

			result &= CtrlUtil.RegisterControlEvent (IMAGE_PANE,
				"VisibleCanvasChanged", new EventHandler (OnMSPPPreviewPaneVisibleCanvasChanged));

			result &= CtrlUtil.RegisterControlEvent (PRINTBTN,
				"Click", new EventHandler (OnPrintButtonClick));

			result &= CtrlUtil.RegisterControlEvent (RETURN_TO_WELCOME_BTN,
				"Click", new EventHandler(OnStartOver));

			result &= CtrlUtil.RegisterControlEvent (SCAN_PER_PAGR_COMBOBOX,
				"SelectedIndexChanged", new EventHandler (OnScanPerPageComboChanged));

			result &= CtrlUtil.RegisterControlEvent (PAPER_SIZE_COMBOBOX,
				"SelectedIndexChanged", new EventHandler (OnPaperSizeSelectedIndexChanged));


			result &= CtrlUtil.RegisterControlEvent (ADD_PHOTO_LIB_BTN,
				"Click", new EventHandler (OnAddAnotherFromPhotoLibraryBtnClicked));

			result &= CtrlUtil.RegisterControlEvent (ADD_NEW_FILE_BTN,
				"Click", new EventHandler (OnAddAnotherNewFileBtnClicked));

			result &= CtrlUtil.RegisterControlEvent (ADD_NEW_SCAN_BTN,
				"Click", new EventHandler (OnAddAnotherNewScanBtnClicked));

			result &= CtrlUtil.RegisterControlEvent (FILM_STRIP,
				"SelectionChanged", new EventHandler (OnUpdateSelectedThumbnailList));

			result &= CtrlUtil.RegisterControlEvent (FILM_STRIP,
				"ItemClick", new EventHandler (OnFilmstripItemClick));


			// Each clipboard ID is suffixed with the container's full name, giving strings such as
			// "MSPPLogicCutUniqueID." followed by that name. The OnClipboard overrides match
			// callbacks to this screen by exact string comparison against these values.
			UniqueID_ClipboardCut = UNIQUEID_CLIPBOARDCUT + "." +
				ContainerControl.GetFullName();

			UniqueID_ClipboardCopy = UNIQUEID_CLIPBOARDCOPY + "." +
				ContainerControl.GetFullName();

			UniqueID_ClipboardPaste = UNIQUEID_CLIPBOARDPASTE + "." +
				ContainerControl.GetFullName();

			UniqueID_ImageMGR_Purge = UNIQUE_ID_IMAGE_MANAGER_PURGE + "." +
				ContainerControl.GetFullName();

			// The Click handler for this help entry is attached in OnShown and detached in
			// OnHidden, so it is only live while the screen is shown.
			helpCurrentScreenMenu = Controls["Help_with_Current_Screen"];


			// context menu
			filmStripContextMenu = CtrlUtil.GetProperty (FILM_STRIP, "ContextMenu")
				as ContextMenu;
			// In the film strip's background menu, item 0 is treated as Paste. Popup enables that
			// item only when the clipboard holds pasteable images (see OnMenuPopup).
			if (null != filmStripContextMenu)
			{
				filmStripContextMenu.MenuItems[0].Click +=
					new EventHandler(OnPasteClicked);

				filmStripContextMenu.Popup +=
					new EventHandler(OnMenuPopup);
			}

			IGuiControl contentControl = null;
			IGuiControl ContentItemMenusControl = null;
			System.Windows.Forms.ContextMenu itemContextMenus = null;
			// The per-item menu is reached through film strip, then List, then
			// DefaultItemProperties, then ContextMenu. Any step may be null, and the item menu
			// then stays unwired.
			IGuiControl filmStripControl = Controls[FILM_STRIP];
			if(null != filmStripControl)
			{
				// Get the list control from film strip
				contentControl = filmStripControl.GetProperty("List") as IGuiControl;
				if(null != contentControl)
				{
					// Get the default item property controls from the list
					ContentItemMenusControl = contentControl.GetProperty("DefaultItemProperties") as IGuiControl;
				}

				if(null != ContentItemMenusControl)
				{
					// Get the context menu from the item properties control
					itemContextMenus = ContentItemMenusControl.GetProperty("ContextMenu") as ContextMenu;
				}

				if(null != itemContextMenus)
				{
					// Handlers are bound by position: 0 cut, 1 copy, 2 properties, 3 remove.
					// Reordering the menu items changes which handler each item runs, and a menu
					// with fewer than four items makes the indexer throw.
					itemContextMenus.MenuItems[0].Click += 
						new EventHandler(OnCutClicked);
					itemContextMenus.MenuItems[1].Click +=
						new EventHandler(OnCopyClicked);
					itemContextMenus.MenuItems[2].Click +=
						new EventHandler (OnSelectContextMenuProperties);
					itemContextMenus.MenuItems[3].Click +=
						new EventHandler(OnSelectContextMenuRemove);
				}

				if (GuiLogger.IsLoggingOn)
				{
					GuiLogger.Log (result, GuiLogger.Level.Verbose);
					GuiLogger.Log("MultipleScansPerPage.RegisterEvents", GuiLogger.Level.Info);
				}
			}

			return result;
		}

		/// <summary>
		/// Overrides OnShown
		/// </summary>
		protected override void OnShown()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnShown", GuiLogger.Level.Flow);
			}

			// Starting the layout service first ensures IsLayoutMgrStarted is set by the time
			// CreateMSPPLayout runs at the end of this method. If the start request fails, that
			// final layout step does nothing.
			StartLayoutMgr();

			base.OnShown ();

			// We may not have an image out of the degenerate case of accessing MSPP
			// from the Welcome Screen.  If we come from any other place, there will 
			// be at least one image in proccessed file's list.
			// Anyway, enable/disable the other controls accordingly!
			EnableMSPPControls();	
			
			// Set MSPP Defaults
			SetMSPPDefaults();

			// The handler is attached on every show and removed in OnHidden, which keeps one
			// handler per visible period. Removal with a new delegate works because delegates for
			// the same method and target compare equal.
			if(null != helpCurrentScreenMenu)
			{
				helpCurrentScreenMenu.AddEventHandler ("Click",
					new EventHandler (OnHelp));
			}

			// Returning from the photo library keeps the existing thumbnails; any other entry
			// clears the film strip before RetouchThumbnailsInFilmStrip rebuilds it.
			// SetMSPPDefaults also reads FromPhotoLibrary, so this reset must stay after that
			// call.
			if (!FromPhotoLibrary)
			{
				FilmStripUtil.RemoveAllThumbnailsInFilmStrip (FILM_STRIP);
			}
			else
			{
				FromPhotoLibrary = false;
			}

			// The film strip and selection are rebuilt before the layout is requested, so
			// selectedList is current when CreateMSPPLayout reads it.
			RetouchThumbnailsInFilmStrip();
			CreateMSPPLayout();

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnShown", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Overrides OnHidden
		/// </summary>
		protected override void OnHidden()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnHidden", GuiLogger.Level.Flow);
			}

			base.OnHidden();
			if(null != helpCurrentScreenMenu)
			{
				helpCurrentScreenMenu.RemoveEventHandler("Click", 
					new EventHandler(OnHelp));
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnHidden", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Overrides OnClipboardActivityArrived
		/// </summary>
		protected override void OnClipboardActivityArrived(string uniqueID, 
			bool isPaste, ArrayList nameList)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardActivityArrived", 
					GuiLogger.Level.Flow);

				GuiLogger.Log("uniqueID: {0}", GuiLogger.Level.Debug, uniqueID);
				GuiLogger.Log("isPaste {0}", GuiLogger.Level.Debug, isPaste);
				GuiLogger.Log("nameList: {0}", GuiLogger.Level.Debug, nameList);
			}
			
			// Only a paste notification for this screen's cut ID is handled. The cut files count
			// as gone: they are dropped from all three lists and purged from the image manager,
			// then the film strip is rebuilt from the active list. Other IDs, and activity that is
			// not a paste, are ignored.
			if(uniqueID == UniqueID_ClipboardCut && null != nameList && isPaste)
			{
				foreach(string filename in nameList)
				{
					if(ActiveFileList != null)
					{
						ActiveFileList.Remove(filename);
					}
					savedList.Remove(filename);
					selectedList.Remove(filename);
				}
				
				ImageOpUtil.PostImageManagerPurgeFileMsg(UniqueID_ImageMGR_Purge, 
					nameList);
				
				// The index returns to 0 because the previously selected position may no longer
				// exist after removal.
				selectedFileIndex = 0;
				FilmStripUtil.RemoveAllThumbnailsInFilmStrip(FILM_STRIP);
				LoadImageFileList();
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardActivityArrived", 
					GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Overrides OnClipboardProgressArrived
		/// </summary>
		protected override void OnClipboardProgressArrived(string uniqueID, 
			string returnCode, string sourceFilename, string targetFilename,
			string operation, int progress_percent)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardEndArrived", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("uniqueID: {0},  ReturnCode: {1}", GuiLogger.Level.Debug,
					uniqueID, returnCode);
				GuiLogger.Log("targetFilename: {0}", GuiLogger.Level.Debug,
					targetFilename);
				GuiLogger.Log("sourceFilename: {0}", GuiLogger.Level.Debug, 
					sourceFilename);
				GuiLogger.Log("Operation {0}", GuiLogger.Level.Debug, operation);
				GuiLogger.Log("progress_percent {0}", GuiLogger.Level.Debug, 
					progress_percent);
			}

			// While a paste for this screen is in progress, each notification carrying a target
			// name adds that file to all three lists. The file gets a placeholder thumbnail and is
			// marked selected, so it joins the next layout.
			if (uniqueID == UniqueID_ClipboardPaste && 
				returnCode == "ALMETO_OP_INPROGRESS")
			{
				if (savedList != null && targetFilename != null)
				{
					if(ActiveFileList != null)
					{
						ActiveFileList.Add(targetFilename);
					}
					savedList.Add (targetFilename);
					selectedList.Add (targetFilename);
					Image image = ResReader.GetImage(
						"ImageTable.DEFAULT_THUMBNAIL");
					FilmStripUtil.AddThumbnailToFilmStrip(FILM_STRIP, image, 
						targetFilename);
				}
			}
			else if (uniqueID == UniqueID_ClipboardPaste &&
				returnCode == ALMETO_SUCCESS)
			{
				// On final success, thumbnails are requested for the active list, the selection
				// built up during the paste is reapplied in the film strip, and the layout is
				// rebuilt.
				LoadImageFileList();
				FilmStripUtil.SelectThumbnailInFilmStrip(FILM_STRIP, true, 
					selectedList);
				CreateMSPPLayout();
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardProgressArrived", 
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// Overrides OnClipboardAddEndArrived
		/// </summary>
		protected override void OnClipboardAddEndArrived (string uniqueID, 
			string returnCode, ArrayList nameList, string operation)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardEndArrived", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("UniqueID: {0}  ReturnCode: {1}", GuiLogger.Level.Debug,
					uniqueID, returnCode);
				GuiLogger.Log("NameList: {0}", GuiLogger.Level.Debug, nameList);
				GuiLogger.Log("Operation {0}", GuiLogger.Level.Debug, operation);
			}


			// For a cut, names leave this screen's lists only when the operation reports
			// ALMETO_SUCCESS and all three lists are non-null; any other result leaves the lists
			// unchanged.
			if (uniqueID == UniqueID_ClipboardCut)
			{
				if (returnCode == ALMETO_SUCCESS &&
					selectedList != null && savedList != null &&
					nameList != null)
				{
					// We will clone a List to keep the orginal "nameList" Intact
					ArrayList namesList = new ArrayList(nameList);
					
					foreach(string filename in namesList)
					{
						if(ActiveFileList != null)
						{
							ActiveFileList.Remove(filename);
						}
						savedList.Remove (filename);
						selectedList.Remove (filename);
					}
					
					// Send information to picture scan canvas.
					ImageOpUtil.PostImageManagerPurgeFileMsg(UniqueID_ImageMGR_Purge,
						namesList);
					
					// The index is reset and the strip emptied so that LoadImageFileList can add
					// placeholders for the remaining active files only.
					selectedFileIndex = 0;			
					FilmStripUtil.RemoveAllThumbnailsInFilmStrip(FILM_STRIP);

					// Render new collection of Images
					LoadImageFileList();
					CreateMSPPLayout();
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnClipboardEndArrived", 
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// Overrides ReadSessionData
		/// </summary>
		protected override void ReadSessionData()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.ReadSessionData",
					GuiLogger.Level.Flow);
			}

			/// read session data from base class
			base.ReadSessionData ();

			/// read session data from the linked edit photo screen
			ArrayList list = ActiveFileList;
			// The active list is replaced only when Get returns true and gives a non-null list.
			// Otherwise the current list, passed in through ref, is kept. LoadImageFileList then
			// queues placeholders and thumbnail requests for the result.
			if (SessionData.Get("ActiveFileList",
				ref list, SessionDataType.Clone) && list != null )
			{
				ActiveFileList = list;
			}

			LoadImageFileList();

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.ReadSessionData",
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// Overrides OnThumbnailArrived
		/// </summary>
		protected override void OnThumbnailArrived (string uniqueID, 
			string fileName, System.Drawing.Image image)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnThumbnailArrived", GuiLogger.Level.Flow);
				GuiLogger.Log("uniqueID: {0}", GuiLogger.Level.Debug, uniqueID);
				GuiLogger.Log("fileName: {0}", GuiLogger.Level.Debug, fileName);
				GuiLogger.Log("image: {0}", GuiLogger.Level.Debug, image);	
			}

			// Thumbnail replies carry the ID used in the request. LoadImageFileList and
			// RetouchThumbnailsInFilmStrip both request with FILM_STRIP, so only their replies
			// reach the film strip here.
			if (uniqueID == FILM_STRIP)
			{
				FilmStripUtil.AddThumbnailToFilmStrip (FILM_STRIP, image, fileName);
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnThumbnailArrived", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Overrides WriteDestinationSessionData, in MSPP we want to clear the screen mode to force the page to
		/// swap back to the default (scan) view.
		/// </summary>
		/// <param name="destinationPanel"></param>
		protected override void WriteDestinationSessionData (string destinationPanel, 
			PritaViaMainScreenLogicBase.TransitionMode transitionMode)
		{
			// The base writes its destination data first. Removing ScreenMode afterwards ensures
			// the key is absent whatever the base added.
			base.WriteDestinationSessionData (destinationPanel, transitionMode);
			SessionData.Remove ("ScreenMode", SessionDataType.Clone);
			GuiLogger.Log ("MultipleScansPerPage.WriteDestinationSessionData",
				GuiLogger.Level.Info);
		}

		/// <summary>
		/// Overrides SteppedOverByBreadtrail
		/// </summary>
		protected override void SteppedOverByBreadtrail ()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.SteppedOverByBreadtrail",
					GuiLogger.Level.Flow);
			}

			base.SteppedOverByBreadtrail ();

			// clear selectList and photoList
			base.UpdateActiveFileList(new ArrayList(), false);
			savedList.Clear();
			selectedList.Clear();
			NoOfUnselectedPhotos = 0;

			// Preview canvases are cleared before the layout service is ended. EndLayoutMgr also
			// clears IsLayoutMgrStarted, so the next OnShown sends a fresh start request.
			ClearPrintPreviewPane();
			EndLayoutMgr ();

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.SteppedOverByBreadtrail",
					GuiLogger.Level.Info);
			}
		}

		#endregion // public methods

		#region Private Methods

		/// <summary>
		/// Clears any previews from the Print Preview Pane
		/// </summary>
		private void ClearPrintPreviewPane()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.ClearPrintPreviewPane", GuiLogger.Level.Flow);
			}

			if (null != MSPPPreviewPane)	// If not, we are done
			{
				// The pane is cleared by invoking its named function through a command; the return
				// code is not examined.
				IGuiCommand cmd = CmdFactory.CreateCommand("FunctionInvoke");
				if (null != cmd)
				{
					object retCode = null;
					cmd.Set("Function Name", REMOVE_ALL_CANVASES);
					cmd.Set("Target Control", MSPPPreviewPane);
					cmd.Execute(ref retCode);
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.ClearPrintPreviewPane", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Starts the Layout Manager
		/// </summary>
		private bool StartLayoutMgr()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.StartLayoutMgr", GuiLogger.Level.Flow);
			}

			bool result = false;

			// The start request is sent only while the flag is false. Once started, the method
			// returns true without sending a message.
			if (!IsLayoutMgrStarted)
			{
				IGuiCommand propertyCmd;
				propertyCmd = CmdFactory.CreateCommand("SendMessage");
				if(null != propertyCmd)
				{
					object sendReturn = null;
					propertyCmd.Set("MessageID", "MSG_LAYOUT_MGR_START_REQ");
					propertyCmd.Set("ServiceID", "SERVICE_LAYOUT_MGR");
					// SendMessage waits for a reply, bounded by SendMessageTimeout, so sendReturn
					// can carry the service's answer.
					propertyCmd.Set("SendMessageTimeout", 15000);
					propertyCmd.Set("unique_id", UniqueId);
					result = propertyCmd.Execute(ref sendReturn);
					// Success requires a reply whose return_code equals ALMETO_SUCCESS, and the
					// Execute result is overwritten in both branches. A null or failing reply
					// therefore yields false and leaves the flag unset, so the next show tries
					// again.
					if(null != sendReturn)
					{
						string msgReturn = (sendReturn as GenericMessage).Get("return_code") as string;
						if(ALMETO_SUCCESS == msgReturn)
						{
							result = true;
							IsLayoutMgrStarted = true;
						}
						else
						{
							result = false;
						}
					}
					else
					{
						result = false;
					}
				}
			}
			else	// IsLayoutMgrStarted is true guaranteeing start up success
			{
				result = true;
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log (result, GuiLogger.Level.Verbose);
				GuiLogger.Log("MultipleScansPerPage.StartLayoutMgr", GuiLogger.Level.Info);
			}

			return result;
		}



		/// <summary>
		/// Set default values for the MultipleScansPerPage controls
		/// </summary>
		private void SetMSPPDefaults()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.SetMSPPDefaults", GuiLogger.Level.Flow);
			}
            // Select the Photos Tab
			TabStripUtil.ChangeSelectedTabInTabStrip(MSPP_LEFT_TABSTRIP, MSPP_PHOTOS_TAB);

			// Default scans per page
			if(!FromPhotoLibrary)
			{
				// Normal entry selects the first combo entry. Returning from the photo library
				// instead sets the item from ScanPerPage, which reads the combo's current
				// selection, so the count is not reset to index 0.
				CtrlUtil.SetProperty(SCAN_PER_PAGR_COMBOBOX, "SelectedIndex", MSPP_DEFAULT_INDEX);
			}
			else
			{
				CtrlUtil.SetProperty(SCAN_PER_PAGR_COMBOBOX, "SelectedItem", ScanPerPage);
			}
			
			// Set the Media types from the Printer capabilities

			// first get the priq list
			object retCode = null;
			// The combos are filled in sequence: print quality list first, then default media
			// type, then default paper size.
			IGuiCommand priqcmd = CmdFactory.CreateCommand("FunctionInvoke");
			if(null != priqcmd)
			{
				priqcmd.Set("Function Name", GET_PRINT_QUALITY_LIST);
				priqcmd.Set("Target Control", Controls[QUALITY_COMBOBOX]);
				priqcmd.Set(UNIQUEID, QUALITY_COMBOBOX);
				priqcmd.Execute(ref retCode);		
			}

			// Then order of functions to be called is important
			object mediaListRetCode = null;
			IGuiCommand mediaListCmd = CmdFactory.CreateCommand("FunctionInvoke");
			if(null != mediaListCmd)
			{
				mediaListCmd.Set("Function Name", SET_DEFAULT_MEDIA_TYPE);
				mediaListCmd.Set("Target Control", Controls[MEDIATYPE_COMBOBOX]);
				mediaListCmd.Execute(ref mediaListRetCode);
			}

			// Then order of functions to be called is important
			object paperListRetCode = null;
			IGuiCommand paperListCmd = CmdFactory.CreateCommand("FunctionInvoke");
			if(null != paperListCmd)
			{
				paperListCmd.Set("Function Name", SET_DEFAULT_PAPER_SIZE);
				paperListCmd.Set("Target Control", Controls[PAPER_SIZE_COMBOBOX]);
				paperListCmd.Execute(ref paperListRetCode);
			}

			// The pane's PaperSize is taken from the paper combo, so it must follow
			// SET_DEFAULT_PAPER_SIZE. If no PaperSize item is selected, null is passed.
			CtrlUtil.SetProperty (IMAGE_PANE, "PaperSize", 
				SelectedPaperSize);
			
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.SetMSPPDefaults", GuiLogger.Level.Info);
			}
		}
		/// <summary>
		/// Ends the Layout Manager
		/// </summary>
		private void EndLayoutMgr()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.EndLayoutMgr", GuiLogger.Level.Flow);
			}

			IGuiCommand propertyCmd;
			propertyCmd = CmdFactory.CreateCommand("SendMessage");
			if(null != propertyCmd)
			{
				object sendReturn = null;
				propertyCmd.Set("MessageID", "MSG_LAYOUT_MGR_END_REQ");
				propertyCmd.Set("ServiceID", "SERVICE_LAYOUT_MGR");
				propertyCmd.Set("SendMessageTimeout", 15000);
				propertyCmd.Set("unique_id", UniqueId);
				// The reply is ignored and the flag is cleared either way, so a failed end request
				// still lets the next OnShown send a start. If no command can be created, the flag
				// stays set.
				propertyCmd.Execute(ref sendReturn);
				IsLayoutMgrStarted = false;
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.EndLayoutMgr", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Creates Multi-image Layout
		/// </summary>
		private void CreateMSPPLayout()
		{
			object layoutRetCode = null;
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.CreateMSPPLayout",
					GuiLogger.Level.Flow);
			}

			// Nothing is sent until StartLayoutMgr has set this flag. Calls made before then, or
			// after EndLayoutMgr, are silently skipped.
			if (IsLayoutMgrStarted)
			{
				ArrayList imageDefinitionList;
				string imageName;
				DataStore ID;
				IGuiCommand createRearrangeLayoutCmd = 
					CmdFactory.CreateCommand("MSPPPreviewPaneCreateLayoutCmd");
				if (null != createRearrangeLayoutCmd)
				{
					createRearrangeLayoutCmd.Set("target", MSPPPreviewPane);
					// Appending the tick count gives every layout request a distinct ID: "MSPP"
					// followed by the current DateTime ticks.
					createRearrangeLayoutCmd.Set("unique_id", 
						UniqueId + DateTime.Now.Ticks.ToString());
					// Reading PrinterSettings applies the media type chosen in the combo each
					// time, so the layout uses the user's current media choice.
					createRearrangeLayoutCmd.Set("printer_settings", PrinterSettings);
					createRearrangeLayoutCmd.Set("layout_type", 
						MULTIPLE_SCAN_PER_PAGE);
					createRearrangeLayoutCmd.Set("fit_type", "FIT_LARGEST");
					// The images-per-page value comes from the scans-per-page combo, or 2 when
					// nothing is selected there.
					createRearrangeLayoutCmd.Set("num_image_per_page", 
						(long)ScanPerPage);

					// The list holds one entry per selected file, each with count 1, in selection
					// order. An empty selection still sends a request, with an empty list.
					imageDefinitionList = new ArrayList();
					foreach (string filename in selectedList)
					{
						imageName = filename;
						ID = new DataStore();
						ID.Set("file_name", imageName);
						ID.Set("count", 1L);
						imageDefinitionList.Add(ID);
					}

					createRearrangeLayoutCmd.Set("image_definition_list", 
						imageDefinitionList);
					// A failed layout is only logged. When the pane raises LayoutCreated,
					// OnPrintPreviewPaneLayoutCreated requests thumbnails for the visible page.
					if(createRearrangeLayoutCmd.Execute(ref layoutRetCode) == false)
					{
						if (GuiLogger.IsLoggingOn)
						{
							GuiLogger.Log("MultipleScansPerPage.CreateMSPPLayout - Failed to Create Layout",
								GuiLogger.Level.RelError);
						}
					}
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.CreateMSPPLayout", GuiLogger.Level.Info);
			}

		}

		/// <summary>
		/// Enables or disable a group of MSPP controls
		/// </summary>
		private void EnableMSPPControls ()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.EnableMSPPControls", GuiLogger.Level.Flow);
			}

			// Print is enabled exactly when at least one film-strip image is selected. This is
			// checked on show and again after each layout is created.
			if (0 == selectedList.Count)
			{
				CtrlUtil.EnableControl (false, PRINTBTN);
			}
			else
			{
				CtrlUtil.EnableControl (true, PRINTBTN);
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.EnableMSPPControls", GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Loads the processed Image File List returned by MPP editing...
		/// </summary>
		private void LoadImageFileList()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.LoadImageFileList", GuiLogger.Level.Flow);
			}

			ArrayList list = ActiveFileList;
			// selectedIndex is fixed at 0, so the first active file is both selectedInBatch and
			// the first thumbnail requested. For example, [a, b, c] gives priorityList [a, b, c],
			// the same order.
			int selectedIndex = 0;
			// A null or empty active list does nothing and leaves the film strip as it was.
			if (null != list && list.Count > selectedIndex)
			{
				ArrayList priorityList = new ArrayList();
				// Load selected image as a preview image first, then others.
				priorityList.Add (list[selectedIndex]);               
                
				selectedInBatch = list[selectedIndex] as string;

				for (int index = 0; index < list.Count; index++)
				{
					if (index != selectedIndex)
					{
						priorityList.Add (list[index]);
					}
				}

				// Every file first gets a placeholder. The 300 by 300 request then returns real
				// images through OnThumbnailArrived in priority order.
				Image defaultImage = this.ResReader.GetImage(
					"ImageTable.DEFAULT_THUMBNAIL");
				foreach (string filename in list) 
				{
					FilmStripUtil.AddThumbnailToFilmStrip 
						(FILM_STRIP, defaultImage, filename);
				}

				ImageOpUtil.PostGetThumbnailMsg (FILM_STRIP, PIXELS_300, 
					PIXELS_300, priorityList);
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.LoadImageFileList", 
					GuiLogger.Level.Info);
			}

		}

		/// <summary>
		/// Fetches the image(s) for Print Preview from Canvas-manager
		/// </summary>
		private bool PostLayoutMgrGetThumbnailsMsg ()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.PostLayoutMgrGetThumbnailsMsg", 
					GuiLogger.Level.Flow);
			}

			bool result = false;
			object sendReturn = null;
			IGuiCommand getThumbnailsCmd = 
				CmdFactory.CreateCommand("PostMessage");
			if (null != getThumbnailsCmd)
			{
				getThumbnailsCmd.Set("MessageID", "MSG_LAYOUT_MGR_GET_THUMBNAILS");
				getThumbnailsCmd.Set("ServiceID", "SERVICE_LAYOUT_MGR");
				getThumbnailsCmd.Set("unique_id", UniqueId);

				// Without a preview pane, no request is made and the method returns false.
				if (null != MSPPPreviewPane)
				{
					object visibleCanvasIndex = 
						MSPPPreviewPane.GetProperty("VisibleCanvasIndex");
					// When the visible page is known, the pending thumbnail request is cancelled
					// and only that page is requested. For example, VisibleCanvasIndex 2 sends
					// current_page 2 with only_current true. Otherwise the request goes out
					// without page fields.
					if (visibleCanvasIndex is int)
					{
						// Purge existing work request from the Layout Manager
						PostCancelMsg ();

						int pageNum = (int) visibleCanvasIndex;
						getThumbnailsCmd.Set("current_page", (long)pageNum);
						getThumbnailsCmd.Set("only_current", true);
					}

					// No reply is read here, unlike the start request, so the result is Execute's
					// own return value.
					result = getThumbnailsCmd.Execute (ref sendReturn);
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log (result, GuiLogger.Level.Verbose);
				GuiLogger.Log("MultipleScansPerPage.PostLayoutMgrGetThumbnailsMsg", 
					GuiLogger.Level.Info);
			}

			return result;
		}

		/// <summary>
		/// Posts a message to the layout manager to cancel the create layout
		/// request.  This prevents an async thread from changing a control
		/// after the breadtrail has advanced past selection.
		/// </summary>
		private void PostCancelLayoutMsg ()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.PostCancelMsg", 
					GuiLogger.Level.Flow);
			}
			IGuiCommand cancelCmd = 
					CmdFactory.CreateCommand ("PostMessage");
			
			if (null != cancelCmd)
			{
				object sendReturn = null;
				cancelCmd.Set("MessageID","MSG_CANCEL");
				cancelCmd.Set("ServiceID","SERVICE_LAYOUT_MGR");
				cancelCmd.Set("unique_id",UniqueId);
				// MSG_ID names which kind of request for this UniqueId is cancelled: here the
				// create-layout request, so a layout in progress cannot land after items are
				// removed.
				cancelCmd.Set("MSG_ID","MSG_LAYOUT_MGR_CREATE_LAYOUT_REQ");
				cancelCmd.Execute (ref sendReturn);
			}
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.PostCancelMsg", 
					GuiLogger.Level.Info);
			}

		}

		/// <summary>
		/// Posts a message to the layout manager to cancel the get thumbnails
		/// request.  This prevents an async thread from changing a control
		/// after the breadtrail has advanced past selection.
		/// </summary>
		private void PostCancelMsg ()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.PostCancelMsg", 
					GuiLogger.Level.Flow);
			}
			IGuiCommand cancelCmd = 
					CmdFactory.CreateCommand ("PostMessage");
			
			if (null != cancelCmd)
			{
				object sendReturn = null;
				cancelCmd.Set("MessageID","MSG_CANCEL");
				cancelCmd.Set("ServiceID","SERVICE_LAYOUT_MGR");
				cancelCmd.Set("unique_id",UniqueId);
				// This cancels the get-thumbnails request. It runs before each page request so
				// that work only continues for the most recently visible page.
				cancelCmd.Set("MSG_ID","MSG_LAYOUT_MGR_GET_THUMBNAILS");
				cancelCmd.Execute (ref sendReturn);
			}
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.PostCancelMsg", 
					GuiLogger.Level.Info);
			}
		}

		/// <summary>
		/// Retouch thumbnails in film strip when the user switch from Main Scan page
		/// </summary>
		protected void RetouchThumbnailsInFilmStrip()
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.RetouchThumbnailsInFilmStrip",
					GuiLogger.Level.Flow);
			}

			// Always start off with a question mark icon.
			Image defaultImage = this.ResReader.GetImage("ImageTable.DEFAULT_THUMBNAIL");
			// Placeholders are re-added for every name already saved, and the saved selection is
			// restored, before any new names are considered.
			foreach(string filename in savedList)
			{
				FilmStripUtil.AddThumbnailToFilmStrip 
					(FILM_STRIP, defaultImage, filename);
			}

			FilmStripUtil.SelectThumbnailInFilmStrip (
				FILM_STRIP, true, selectedList);

			// Names in the active list that are not yet saved are appended to savedList, shown and
			// selected, so new files join the layout. For example, saved [a, b] and active [a, b,
			// c] leaves saved [a, b, c], with c added and selected in the strip.
			foreach(string filename in ActiveFileList) // ids
			{
				if (!savedList.Contains(filename))
				{
					savedList.Add(filename);
					FilmStripUtil.AddThumbnailToFilmStrip 
						(FILM_STRIP, defaultImage, filename);
					FilmStripUtil.SelectThumbnailInFilmStrip
						(FILM_STRIP, true, filename);
				}
			}

			// Fill in the filmstrip with the appropriate images
			ImageOpUtil.PostGetThumbnailMsg (FILM_STRIP, PIXELS_300, 
				PIXELS_300, savedList);

			// The active list becomes a clone of savedList, so both hold the same names but are
			// separate list objects. The selected file index then returns to 0.
			ActiveFileList = savedList.Clone() as ArrayList;
			UpdateActiveFileList (ActiveFileList, false);
			selectedFileIndex = 0;
			SetSelectedFileIndex (selectedFileIndex);
			
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.RetouchThumbnailsInFilmStrip",
					GuiLogger.Level.Info);
			}
		}
        #region Events and Handlers

		/// <summary>
		/// This event handler is called when the user selects thumbnail(s) in Film strip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnUpdateSelectedThumbnailList(object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnUpdateSelectedThumbnailList",
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			IGuiControl filmStrip = sender as IGuiControl;
			if (null != filmStrip)
			{
				// selectedList is replaced by the film strip's SelectedImageNames whenever the
				// property is non-null. The layout is not rebuilt here; it is rebuilt by the
				// item-click and combo handlers.
				object nameList = filmStrip.GetProperty("SelectedImageNames");
                    
				if (null != nameList)
				{
					selectedList = nameList as ArrayList;
					NoOfUnselectedPhotos = 0;
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnUpdateSelectedThumbnailList",
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// Handler for a layout created in the preview pane
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPrintPreviewPaneLayoutCreated (object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPrintPreviewPaneLayoutCreated", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// Thumbnails are requested only while the pane is visible. The Print button state is
			// refreshed whatever the visibility.
			if (CtrlUtil.IsControlVisible (IMAGE_PANE))
			{
				PostLayoutMgrGetThumbnailsMsg ();
			}
			EnableMSPPControls();	

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log 
					("MultipleScansPerPage.OnPrintPreviewPaneLayoutCreated", 
					GuiLogger.Level.Info);
			}
		}

		private void OnScanPerPageComboChanged (object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPosterSizeComboChanged", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// The layout is rebuilt with the new count, which CreateMSPPLayout reads through
			// ScanPerPage.
			CreateMSPPLayout();
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPosterSizeComboChanged", 
					GuiLogger.Level.Info);
			}
		}

		private void OnPaperSizeSelectedIndexChanged (object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPaperSizeSelectedIndexChanged", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// The pane size is set before the layout is rebuilt, so the new layout uses the new
			// page; this is the same order as in SetMSPPDefaults.
			CtrlUtil.SetProperty (IMAGE_PANE, "PaperSize", 
				SelectedPaperSize);

			CreateMSPPLayout();
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log 
					("MultipleScansPerPage.OnPaperSizeSelectedIndexChanged", 
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// This event handler is called when print button click 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPrintButtonClick (object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPrintButtonClick", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			IGuiCommand printCmd = CmdFactory.CreateCommand("PostMessage");
			if (null != printCmd)
			{
				object sendReturn = null;
				printCmd.Set("ServiceID", "SERVICE_LAYOUT_MGR");
				printCmd.Set("MessageID", "MSG_LAYOUT_MGR_PRINT");
				printCmd.Set("unique_id", UniqueId);
				// Printing is handed to the layout service for this UniqueId, with settings that
				// include the media type applied by the PrinterSettings getter. Nothing is read
				// back.
				printCmd.Set("printer_settings", PrinterSettings);
				
				printCmd.Execute(ref sendReturn);
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPrintButtonClick", 
					GuiLogger.Level.Info);
			}
		}

		private void OnPasteClicked(object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnPasteClicked", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// Pasted files go to the system temp folder with the overwrite flag "n". Results
			// arrive through OnClipboardProgressArrived under UniqueID_ClipboardPaste.
			string tempPath = Path.GetTempPath();
			string overwrite = "n";

			FileUtil.PostClipboardPasteMsg(UniqueID_ClipboardPaste,
				tempPath, overwrite);

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPasteClicked", 
					GuiLogger.Level.Info);
			}
		}

		private void OnCutClicked(object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnCutClicked", 
					GuiLogger.Level.Flow);
				GuiLogger.Log ("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log ("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// Cut is posted as a copy under the cut ID, passing selectedList itself. Files leave
			// this screen's lists only when OnClipboardAddEndArrived reports success for that ID,
			// or when a paste is reported through OnClipboardActivityArrived.
			ArrayList cutList = selectedList;

			FileUtil.PostClipboardCopyMsg(UniqueID_ClipboardCut, cutList);

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnCutClicked", 
					GuiLogger.Level.Info);
			}
		}

		private void OnCopyClicked(object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnCopyClicked", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			ArrayList copyList = selectedList;

			// No handler here matches the copy ID, so copying never changes this screen's lists.
			FileUtil.PostClipboardCopyMsg(UniqueID_ClipboardCopy, copyList);

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnCopyClicked", 
					GuiLogger.Level.Info);
			}
		}

		protected virtual void OnSelectContextMenuProperties(object sender, EventArgs e)
		{			
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnSelectContextMenuProperties", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}
			
			// FILE_NAME is present only around the dialog call. The file is chosen by
			// selectedFileIndex, which OnFilmstripItemClick sets, and not by selectedList.
			SessionData.Set("FILE_NAME", ActiveFileList[selectedFileIndex], 
				SessionDataType.Clone);
			CommonCmdWrapper.DisplayPopupDialog("PopupEXIF.xml",
				"PopupEXIFLayout.PopupEXIFDlg", SessionData);
			SessionData.Remove("FILE_NAME", SessionDataType.Clone);

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnSelectContextMenuProperties", 
					GuiLogger.Level.Info);
			}
		}

		private void OnSelectContextMenuRemove(object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnSelectContextMenuRemove", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// Purge existing work request from the Layout Manager
			PostCancelLayoutMsg ();

			// A copy is iterated because selectedList itself is edited inside the loop, and an
			// ArrayList throws if it changes while being enumerated.
			ArrayList removeList = new ArrayList(selectedList);
			
			if ((removeList != null) && (removeList.Count > 0) && 
				savedList != null)
			{
				foreach(string filename in removeList)
				{
					if(ActiveFileList != null)
					{
						ActiveFileList.Remove(filename);
					}

					savedList.Remove (filename);
					selectedList.Remove (filename);
					FileToSaveList.Remove (filename);
				}
				
				selectedFileIndex = 0;
				// Only the selected thumbnails are removed, so the rest of the strip stays as it
				// is. The layout is then rebuilt without the removed files.
				FilmStripUtil.RemoveAllSelectedThumbnailsInFilmStrip(FILM_STRIP);
				CreateMSPPLayout();
			}
			
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnSelectContextMenuRemove", 
					GuiLogger.Level.Info);
			}
		}

		private void OnMenuPopup(object sender, EventArgs e)
		{					
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnMenuPopup", 
					GuiLogger.Level.Flow);
				GuiLogger.Log ("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log ("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}

			// Paste is enabled only when the clipboard query for the image file filter succeeds.
			// The check runs again each time the menu opens, so the state follows the current
			// clipboard.
			bool clipboardResetInformation = FileUtil.QueryClipboardPaste(
				UNIQUEID_CLIPBOARDINFORMATION,
				SupportedFileTypes.GetFilterString("Images"));

			filmStripContextMenu.MenuItems[0].Enabled = clipboardResetInformation;

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnMenuPopup", 
					GuiLogger.Level.Info);
			}
		}


		private void OnMSSPPreviewPaneResize (object sender, EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPrintPreviewPaneResize", 
					GuiLogger.Level.Flow);
				GuiLogger.Log ("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log ("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}
			// The layout is recalculated on resize only while the pane is visible, so resizes
			// while hidden post no layout requests.
			if (CtrlUtil.IsControlVisible (IMAGE_PANE))
			{
				CreateMSPPLayout();
			}
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPrintPreviewPaneResize", 
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// Handler for visible canvas change
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMSPPPreviewPaneVisibleCanvasChanged (object sender, 
			EventArgs e)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPrintPreviewPaneVisibleCanvasChanged", 
					GuiLogger.Level.Flow);
				GuiLogger.Log ("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log ("EventArgs: {0}", GuiLogger.Level.Debug, e);
			}
			// Paging through the preview requests thumbnails for the newly visible page only.
			if (CtrlUtil.IsControlVisible (IMAGE_PANE))
			{
				PostLayoutMgrGetThumbnailsMsg ();
			}
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnPrintPreviewPaneVisibleCanvasChanged", 
					GuiLogger.Level.Info);
			}
		}

		protected void OnAddAnotherFromPhotoLibraryBtnClicked(object sender, EventArgs args)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnAddAnotherFromPhotoLibraryBtnClicked",
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, args);
			}

			// The flag makes the next OnShown keep the film strip and the scans-per-page choice.
			// The unselected count is the active files minus the selected ones; for example, 5
			// active and 3 selected gives 2.
			FromPhotoLibrary = true;
			NoOfUnselectedPhotos = (ActiveFileList.Count - 
				selectedList.Count);
			MenuFormUtil.HideMenuForm (MSPPP_FILMSTRIP_BUTTON);
			ProceedToScreenAsTask("PhotoPanel");

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnAddAnotherFromPhotoLibraryBtnClicked",
					GuiLogger.Level.Info);
			}
		}

		protected void OnAddAnotherNewFileBtnClicked(object sender, EventArgs args)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnAddAnotherNewFileBtnClicked", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, args);
			}

			MenuFormUtil.HideMenuForm (MSPPP_FILMSTRIP_BUTTON);
			NoOfUnselectedPhotos = (ActiveFileList.Count - selectedList.Count);
			
			// When the open succeeds, the film strip is merged with the active list and the layout
			// is rebuilt. When it fails, nothing is redrawn.
			if (FileOpenToScreen("MSPPPanel", FILE_FILTER_NO_SLIDESHOW))
			{
				RetouchThumbnailsInFilmStrip();
				CreateMSPPLayout();
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnAddAnotherNewFileBtnClicked", 
					GuiLogger.Level.Info);
			}
		}

		protected virtual void OnAddAnotherNewScanBtnClicked(object sender, EventArgs args)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnAddAnotherNewScanBtnClicked", 
					GuiLogger.Level.Flow);
				GuiLogger.Log ("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log ("EventArgs: {0}", GuiLogger.Level.Debug, args);
			}

			MenuFormUtil.HideMenuForm (MSPPP_FILMSTRIP_BUTTON);
			NoOfUnselectedPhotos = (ActiveFileList.Count - selectedList.Count);
			
			// Sets a transition property in SessionData to MSPP.
			// This tells the scan system to return to MSPP when
			// a successful scan is completed.
			if (null != SessionData)
			{
				SessionData.Set ("Destination", "MSPP", SessionDataType.Clone);
				// These keys stay in session data after the dialog returns. OCR is switched off
				// for scans started from this screen.
				SessionData.Set ("AllowOCR", false, SessionDataType.Clone);

				if (DisplayScanDialog(SessionData))
				{
					RetouchThumbnailsInFilmStrip();
					CreateMSPPLayout();
				}
			}

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnAddAnotherNewScanBtnClicked", 
					GuiLogger.Level.Info);
			}
		}


		/// <summary>
		/// This event handler is called when the user selects thumbnail(s) in Film strip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected void OnFilmstripItemClick(object sender, EventArgs args)
		{
			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log("MultipleScansPerPage.OnFilmstripItemClick", 
					GuiLogger.Level.Flow);
				GuiLogger.Log("sender: {0}", GuiLogger.Level.Debug, sender);
				GuiLogger.Log("EventArgs: {0}", GuiLogger.Level.Debug, args);
			}
			IGuiControl item = sender as IGuiControl;

			if(null != item)   // There must be an item
			{
				// Get the filemane from the 'item'
				object filename = item.GetProperty ("ImageFileName");

				int i = 0;
				foreach (object o in ActiveFileList) // ids
				{
					if (o.Equals(filename))
					{
						selectedFileIndex = i;
						break;
					}

					i++;
				}
			}

			// Create the mspp with the updated selected item fileIndex
			CreateMSPPLayout();

			if (GuiLogger.IsLoggingOn)
			{
				GuiLogger.Log ("MultipleScansPerPage.OnFilmstripItemClick", 
					GuiLogger.Level.Info);
			}
		}
        #endregion
        #endregion

        #region Properties
		protected override string BreadTrailString
		{
			get { return GenericUtil.LoadString(MSPP_BREADTRAIL_RES_ID); }
		}

		protected override string[] MenuNames
		{
			get { return MENU_NAMES; }
		}

		protected override string ContainerName
		{
			get { return "MSPPPanel"; }
		}

		protected override string HelpTopicID
		{
			get { return GenericUtil.LoadString("HelpTopicIDTable.2041"); }
		}

		protected ArrayList ActiveFileList
		{
			// The list is held by the base class. Assigning it goes through UpdateActiveFileList
			// with false, the same call made directly in SteppedOverByBreadtrail and
			// RetouchThumbnailsInFilmStrip.
			get { return this.GetActiveFileList(); }
			set { UpdateActiveFileList(value, false); }
		}


		/// <summary>
		/// Return default printer settings
		/// </summary>
		protected override System.Drawing.Printing.PrinterSettings PrinterSettings
		{
			get 
			{
				// Each read starts from the base settings and invokes SetMediaType on the media
				// combo with those settings and its selected item. Every caller therefore gets the
				// current media choice; the command's return code is ignored.
				System.Drawing.Printing.PrinterSettings printerSettings = base.PrinterSettings;

				// Get the settings for Media Type intent set by the user	
				IGuiCommand setMediaTypeCmd = CmdFactory.CreateCommand("FunctionInvoke");
				if (null != setMediaTypeCmd)
				{
					object selectedMediaType = CtrlUtil.GetProperty(MEDIATYPE_COMBOBOX, "SelectedItem");

					object setMediaRetCode = null;
					setMediaTypeCmd.Set("Function Name", SET_MEDIA_TYPE);
					setMediaTypeCmd.Set("Target Control", Controls[MEDIATYPE_COMBOBOX]);
					setMediaTypeCmd.Set("printerSettings", printerSettings);
					setMediaTypeCmd.Set("dmMediaType", selectedMediaType);
					setMediaTypeCmd.Execute(ref setMediaRetCode);
				}
			
				return printerSettings; 
			}
		}


		private bool IsLayoutMgrStarted
		{
			get { return isLayoutMgrStarted; }
			set { isLayoutMgrStarted = value; }
		}

		private	int ScanPerPage
		{
			get 
			{
				// The value is 2 when the combo has no string selection; otherwise the text is
				// parsed, so "4" gives 4. int.Parse throws FormatException for text that is not a
				// number.
				int	scanPerPage = DEFAULT_MSPP_SIZE;

				// Precalculate Photos to Layout.
				if (null != CtrlUtil.GetProperty (SCAN_PER_PAGR_COMBOBOX, 
					"SelectedItem") as string)
				{
					string perpage = CtrlUtil.GetProperty (SCAN_PER_PAGR_COMBOBOX, 
						"SelectedItem") as string;

					scanPerPage = int.Parse(perpage);
				}

				return scanPerPage;
			}
		}

		/// <summary>
		/// Parse PaperSize text loaded into combobox, and create a generic paper
		/// size object showing the corresponding dimensions
		/// </summary>
		protected override System.Drawing.Printing.PaperSize SelectedPaperSize
		{
			get 
			{ 
				// No parsing happens here. The combo's selected item is returned when it is a
				// PaperSize, and null otherwise or when nothing is selected.
				return CtrlUtil.GetProperty (PAPER_SIZE_COMBOBOX, 
					"SelectedItem") as PaperSize; 
			}
		}
        /// <summary>
		/// Return selected Print quality before printing(InShort: when PRINT btn. pressed )
		/// </summary>
		protected override PrinterResolution SelectedPrintQuality
		{
			get { 
                // This is null when the quality combo's selected item is not a PrinterResolution.
                PrinterResolution printQualityPrinterResolution = CtrlUtil.GetProperty (QUALITY_COMBOBOX, 
                    "SelectedItem") as PrinterResolution; 
                return printQualityPrinterResolution;}
		}
        #endregion
        #region  Private Data

        //MSPP hosting listctrl and control

		/// <summary>
		/// Length of MENU_NAMES is zero indicating no menu dividers are required
		/// for this screen.
		/// </summary>
		private string [] MENU_NAMES = new string [] {};

		#region const
        
		#region accessing MSPP from PhotoLibrary Mode
		/// <summary>
		/// Set when leaving for the photo library and cleared in OnShown, after it has kept the
		/// film strip and the scan count.
		/// </summary>
		private bool FromPhotoLibrary = false;
		/// <summary>
		/// Active files not selected when the screen was left to add images. It is reset to 0 on a
		/// selection change and on a breadtrail step-over.
		/// </summary>
		private int NoOfUnselectedPhotos = 0;

		#endregion

		/// <summary>
		/// Position in the active list used by the properties dialog. It is reset to 0 whenever
		/// files are removed or the strip is rebuilt.
		/// </summary>
		private int selectedFileIndex=0;

		/// <summary>
		/// Control names used to look up children in the container; each must match the name of a
		/// control on this screen.
		/// </summary>
		private const string	ADD_PHOTO_LIB_BTN			= "AddPhotoFromLibraryBtn";
		private const string	ADD_NEW_FILE_BTN			= "AddNewFileBtn";
		private const string	ADD_NEW_SCAN_BTN			= "AddNewScanBtn";
		private const string	MSPPP_FILMSTRIP_BUTTON	    = "MSPP_FilmStripButton";
        private const string    IMAGE_PANE			        = "MSPPPreviewPane1";
		private const string	MSPP_BREADTRAIL_RES_ID		= "MSPPPanelTable.BREADTRAILSTRING";
		private const string	PRINTBTN					= "MSPPPrintButton";
		private const string	MSPP_LEFT_TABSTRIP			= "MSPPLeftTabStrip";
		private const string	MSPP_PHOTOS_TAB				= "MSPPPhotosTab";
		private const string    MSPP_PREVIEW_PANE			= "MSPPPreviewPane";
		private const string	MSPP_SETTINGS_TAB			= "MSPPSettingsTab";
		private const string	RETURN_TO_WELCOME_BTN		= "MSPPReturnToWelcomeBtn";
		private const string	THUMBNAIL_LIST				= "MSPPThumbnailListCtrl";
		private const string	FILM_STRIP					= "MSPPFilmStrip1";
        private const string    PAPER_SIZE_COMBO_LABEL      = "PaperSizeToPrint";
        private const string    MSPP_QUALITY_LABEL          = "QualityLabel";
		private const string    PAPER_SIZE_COMBOBOX         = "MSPPPaperSizeComboBox";
        private const string    MEDIATYPE_COMBOBOX          = "MSPPMediaTypeComboBox";
        private const string    QUALITY_COMBOBOX            = "MSPPQualityComboBox";
        private const string    SCAN_PER_PAGR_COMBOBOX      = "ScanPerPageComboBox";
        private const string    MULTIPLE_SCAN_PER_PAGE      = "MULTIPLE_SCAN_PER_PAGE";

		private const string	GET_PRINT_QUALITY_LIST		= "FetchPrintQualityList";
		/// <summary>
		/// Return code compared by string equality with replies from the layout service and with
		/// clipboard callbacks.
		/// </summary>
		private const string	ALMETO_SUCCESS				= "ALMETO_SUCCESS";
		private const string	REMOVE_ALL					= "RemoveAll";
		private const string	UNIQUEID					= "uniqueID";
		private const string	UNIQUEID_CLIPBOARDCUT		= "MSPPLogicCutUniqueID";
		private const string	UNIQUEID_CLIPBOARDCOPY		= "MSPPLogicCopyUniqueID";
		private const string	UNIQUEID_CLIPBOARDPASTE		= "MSPPLogicPasteUniqueID";
		private const string	UNIQUEID_CONTEXTMENU_CLIPBOARDCUT	= "ContextMenuMSPPLogicCutUniqueID";
		private const string	UNIQUEID_CONTEXTMENU_CLIPBOARDCOPY	= "ContextMenuMSPPLogicCopyUniqueID";
		private const string	UNIQUEID_CONTEXTMENU_CLIPBOARDPASTE	= "ContextMenuMSPPLogicPasteUniqueID";
		private const string	UNIQUEID_CLIPBOARDINFORMATION = "ContextMenuMSPPLogicIdentificationUniqueID";
		private const string	UNIQUE_ID_IMAGE_MANAGER_PURGE = "imagemgr_purge";
		private const string	SET_MEDIA_TYPE				= "SetMediaType";
        private const string    REMOVE_ALL_CANVASES         = "RemoveAllCanvases";
        private const string    SET_DEFAULT_MEDIA_TYPE      = "SetDefaultMediaType";
        private const string    SET_DEFAULT_PAPER_SIZE      = "SetDefaultPaperSize";

		/// <summary>
		/// Scans per page used when the combo has no selection.
		/// </summary>
		private const int		DEFAULT_MSPP_SIZE			= 2;
        private const int       MSPP_DEFAULT_INDEX          = 0;
		private const string	SELECTED_TAB				= "SelectedTab";
		private const string	SELECTION_CHANGE			= "SelectionChange";
		/// <summary>
		/// Width and height, in pixels, of the thumbnails requested for the film strip.
		/// </summary>
		private const int		PIXELS_300					= 300;


        #endregion

		#region file globals

		/// <summary>
		/// Filter for the file-open dialog, written as description and pattern pairs separated by
		/// '|'.
		/// </summary>
		private const string FILE_FILTER_NO_SLIDESHOW = "Bitmap (*.BMP)|*.BMP|" +
			"Exif (*.EXF)|*.EXF|" +
			"GIF (*.GIF)|*.GIF|" +
			"Jpeg (*.JFIF;*.JPE;*.JPG;*.JPEG;*.JTF)|*.JFIF;*.JPE;*.JPG;*.JPEG;*.JTF|" +
			"Kodak (*.FPX)|*.FPX|" +
			"PCX (*.PCX;*.DCX)|*.PCX;*.DCX|" +
			"Portable Network Graphics (*.PNG)|*.PNG|" +
			"Tif (*.TIF;*.TIFF)|*.TIF;*.TIFF|" +
			"Truevision TARGA (*.TGA)|*.TGA|" +
			"Windows Metafile (*.WMF)|*.WMF";

		#endregion


        /// <summary>
        /// Names selected in the film strip, in order. These are the images laid out, and the
        /// targets of cut, copy and remove.
        /// </summary>
        private System.Collections.ArrayList selectedList = 
                    new System.Collections.ArrayList();
		// This is used to maintain a list of all the images loaded in the film strip.
		private System.Collections.ArrayList savedList = 
			new System.Collections.ArrayList();

		IGuiControl ListCtrl;
	
		private bool isLayoutMgrStarted = false;
		/// <summary>
		/// Identifies this screen to the layout service in start, end, cancel, thumbnail and print
		/// messages; layout requests add a tick suffix to it.
		/// </summary>
		private string UniqueId = "MSPP";
		private string UniqueID_ClipboardCut;
		private string UniqueID_ClipboardInformation;
		private string UniqueID_ClipboardCopy;
		private string UniqueID_ClipboardPaste;
		private string UniqueID_ImageMGR_Purge;

		private ContextMenu filmStripContextMenu = null;

		private IGuiControl helpCurrentScreenMenu;

		/// <summary>
		/// Container control object
		/// </summary>
		IGuiContainerControl MSPPPreviewPane;

        private bool isDestPhotoPackages = false;

        // Selected image for preview
        private string selectedInBatch = null;
        
		#endregion // Private Data
	}
}
