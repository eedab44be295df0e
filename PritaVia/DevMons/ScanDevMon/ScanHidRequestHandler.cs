/*
 * Serves one scan request. It reads an XML request file named from the request data and checks the
 * request type against a fixed list. It then forwards the hid_report element to a configured URI
 * through the action handler and deletes the file. HandleHidRequest starts a thread only when a
 * URI is configured, and that thread runs the read, send and delete steps in order. The field
 * initializers read the URI, target executable and file directory from ScanDeviceConfig once for
 * each handler.
 */
using System;
using System.Xml;
using System.IO;
using PritaVia.Monitor.Common;

namespace PritaVia.DevMons.ScanDevMon
{
	/// <summary>
	/// Summary description for ScanHidRequestHandler.
	/// </summary>
	internal class ScanHidRequestHandler
	{
		private const string file_ext		= ".lxk";
		private const string file_prefix	= "ScanMsgData_";

		/// <summary>
		/// Sent as MSG_ID with every action this handler builds.
		/// </summary>
		protected const string ipc_msg_name	= "IPC_MSG_SCAN_START_SILENT";

		private IActionHandler actionHandler_;
		/// <summary>
		/// A missing or non-string value gives null, and a null or empty URI makes HandleHidRequest
		/// do nothing.
		/// </summary>
		private string sendToUri_			= ScanDeviceConfig.Instance.GetConfig("URI") as string;
		private string exeToLaunch_			= ScanDeviceConfig.Instance.GetConfig("TARGET_PROCESSS_EXE") as string;
		/// <summary>
		/// After a successful config load this is the temp path; when it is empty, GetHidFileName
		/// falls back to the temp path itself.
		/// </summary>
		private string hidRequestFileDir_	= ScanDeviceConfig.Instance.GetConfig("HID_FILE_DIR") as string;
		private string requestData_			= String.Empty;

		private string xmltag_devmon_request	= "Devmon_Request" ;
		private string xmltag_hid_report		= "hid_report" ;

		/// <summary>
		/// Matched without regard to case against the text of the Devmon_Request element.
		/// </summary>
		private string[] supportedReqList = new string[3]{"SCAN_TO_APP", "SEND_APPLIST", "HOST_BASE_COPY"};

		/// <summary>
		/// c'tor.
		/// </summary>
		public ScanHidRequestHandler(IActionHandler actionHandler, string requestData)
		{
			MonitorLogger.Log("HidRequestHandler.Ctor", MonitorLogger.Level.DEBUG);
			actionHandler_	= actionHandler;
			requestData_	= requestData; 
			MonitorLogger.Log("HidRequestHandler.Ctor", MonitorLogger.Level.INFO);
		}

		/// <summary>
		/// Handles the Scan request. This interfaces DevMon with UI.
		/// </summary>
		public void HandleHidRequest()
		{
			MonitorLogger.Log("HidRequestHandler.HandleScanRequest()",MonitorLogger.Level.INFO);

			if(sendToUri_ != null && sendToUri_.Length != 0 )
			{
				// The caller returns without waiting, and no reference to the thread is kept.
				System.Threading.ThreadStart threadStart = new System.Threading.ThreadStart(HidRequestHandlerThraed);
				System.Threading.Thread thread = new System.Threading.Thread(threadStart);
				thread.Start();
			}
		
			MonitorLogger.Log("HidRequestHandler.HandleScanRequest()",MonitorLogger.Level.DEBUG);
		}

		private void HidRequestHandlerThraed()
		{
			MonitorLogger.Log("HidRequestHandler.HidRequestHandlerThraed()",MonitorLogger.Level.DEBUG);

			//Read the file and get the message	
			string cmdInxml = GetHidData();
			
			//Prepare a Request to Quick Launch
			if(cmdInxml != null && cmdInxml.Length > 0)
			{
				// Empty data from an invalid file, an unsupported type or a read error skips both
				// sending and deletion, so the file stays in place.
				IAction action = new GenericMonitorAction("SEND_TO_URI");
				action.Set("URI", sendToUri_);
				action.Set("DATA", cmdInxml) ;
				action.Set("MSG_ID", ipc_msg_name);
				action.Set("TARGET_EXE", exeToLaunch_);

				// ARGS is added only when non-empty, while NEXT_REQ_TIMEOUT is set even when its
				// value is null.
				string args = ScanDeviceConfig.Instance.GetConfig("TARGET_PROCESSS_ARGS") as string;
				string timeout = ScanDeviceConfig.Instance.GetConfig("NEXT_REQ_TIMEOUT") as string;
				action.Set("NEXT_REQ_TIMEOUT", timeout) ;
				if(args != null && args.Length > 0)
				{
					action.Set("ARGS", args);
				}

				//Call the action Handler
				actionHandler_.PerformAction(action);

				//Delete the files
				DeleteHidFile();		
			}

			MonitorLogger.Log("HidRequestHandler.HidRequestHandlerThraed()",MonitorLogger.Level.INFO);
		}

		private string GetHidFileName()
		{
			MonitorLogger.Log("HidRequestHandler.GetHidFileName()",MonitorLogger.Level.DEBUG);

			//Dat File name
			string fileName = file_prefix + this.requestData_ + file_ext;
			string baseDir;

			if (hidRequestFileDir_ != null && hidRequestFileDir_.Length != 0)
			{
				baseDir = hidRequestFileDir_;
			}
			else
			{
				baseDir = System.IO.Path.GetTempPath();
			}
			// For example, request data "42" with base "C:\Temp" gives
			// "C:\Temp\ScanMsgData_42.lxk".
			fileName = System.IO.Path.Combine(baseDir,fileName);

			// Request data "a\b" gives "C:\Temp\ScanMsgData_a\b.lxk", whose directory is not the
			// base, so the name is rejected and null is returned.
			if (!IsInsideDirectory(fileName, baseDir))
			{
				MonitorLogger.Log("Invalid HID file name",MonitorLogger.Level.ALWAYS);
				fileName = null;
			}

			MonitorLogger.Log("HidRequestHandler.GetHidFileName()",MonitorLogger.Level.INFO);
			return fileName ;
		}

		private static bool IsInsideDirectory(string filePath, string baseDir)
		{
			char[] separators = new char[]{System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar};
			// Trailing separators are trimmed on both sides, so "C:\Temp\" and "C:\Temp" compare
			// equal; case is ignored.
			string fullBase = System.IO.Path.GetFullPath(baseDir).TrimEnd(separators);
			string fullDir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filePath));
			// GetDirectoryName returns null for a root path, and that case counts as outside.
			if (fullDir == null)
			{
				return false;
			}
			return string.Equals(fullDir.TrimEnd(separators), fullBase, StringComparison.OrdinalIgnoreCase);
		}

		private string GetHidData()
		{
			MonitorLogger.Log("HidRequestHandler.GetHidFileName()",MonitorLogger.Level.DEBUG);
			string hidData = string.Empty;

			bool supportedReg = false;
			string fileName	= GetHidFileName();
			// The empty string returned here is what the thread treats as no request.
			if (fileName == null)
			{
				return hidData;
			}
			try
			{
				XmlTextReader xtr			= new XmlTextReader(fileName);
				// With a null resolver, neither the reader nor the document fetches external DTDs
				// or entities referenced by the file.
				xtr.XmlResolver				= null;
				XmlDocument xdocHidData		= new XmlDocument();
				xdocHidData.XmlResolver		= null;
				xdocHidData.Load(xtr);

				XmlNodeList nodeList = xdocHidData.GetElementsByTagName(xmltag_devmon_request);
				// Exactly one Devmon_Request element is required; zero or several leave the
				// request unsupported.
				if(nodeList.Count == 1)
				{
					foreach (string reqRegistered in this.supportedReqList)
					{
						if(reqRegistered.ToLowerInvariant() == nodeList[0].InnerText.ToLowerInvariant())
						{
							supportedReg =true ;
							break;
						}
					}				
				}

				if(supportedReg)
				{

					nodeList = xdocHidData.GetElementsByTagName(xmltag_hid_report);
					// Exactly one hid_report element is required as well, otherwise the result
					// stays empty.
					if(nodeList.Count == 1)
					{
						// OuterXml keeps the report with its children, one XML document that is
						// forwarded as the DATA value.
						hidData = nodeList[0].OuterXml;
					}
					else
					{
						MonitorLogger.Log("Invalid HID xml",MonitorLogger.Level.ALWAYS);
					}

				}
				else
				{
					MonitorLogger.Log("Un supported HID report",MonitorLogger.Level.ERROR);
				}

				xdocHidData = null;
				xtr.Close();
				xtr = null;
			}
			catch(Exception ex)
			{
				// Any load or parse failure is logged and yields the empty string.
				MonitorLogger.Log("Exception During File Read" + ex.Message, MonitorLogger.Level.ALWAYS);
				supportedReg = false;
			}

			MonitorLogger.Log("HidRequestHandler.GetHidFileName()",MonitorLogger.Level.ALWAYS);
			return hidData;
		}

		private void DeleteHidFile()
		{
			MonitorLogger.Log("HidRequestHandler.DeleteHidFile()",MonitorLogger.Level.DEBUG);

			// The name is rebuilt from the same request data and directory, so it points at the
			// file just read.
			string fileName	= GetHidFileName();
			try
			{

				// FileInfo.Delete does not throw when the file is already gone; other failures are
				// logged and swallowed, so the thread ends normally.
				FileInfo fileInfo = new FileInfo(fileName);
				fileInfo.Delete();
			}
			catch(Exception ex)
			{
				MonitorLogger.Log("Exception During File Delete" + ex.Message, MonitorLogger.Level.ALWAYS);
				//Nothing to do
			}
			MonitorLogger.Log("HidRequestHandler.DeleteHidFile()",MonitorLogger.Level.INFO);
		}

	}
}
