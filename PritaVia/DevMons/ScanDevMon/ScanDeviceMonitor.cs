/*
 * Connects scan requests to the host's IDeviceMonitor contract. InitDevState must run first: it
 * takes the action handler from the supplied state, and StartDevMon succeeds only once that
 * handler is set. SetDevState turns a command-line request into a ScanHidRequestHandler, which
 * works on the second element of the first parameter array. GetDevState answers config queries
 * from the ScanDeviceConfig instance and wraps the value in a new state object under the requested
 * name. StopDevMon holds no resources and always reports success.
 */
using System;
using PritaVia.Monitor.Common;

namespace PritaVia.DevMons.ScanDevMon
{
	/// <summary>
	/// Summary description for ScanDeviveMonitor.
	/// </summary>
	public class ScanDeviceMonitor : IDeviceMonitor
	{
		private const string DEVICE_MON_NAME = "SCAN_DEVICE_MONITOR";

		/// <summary>
		/// Stores handler for D2C
		/// </summary>
		private IActionHandler actionHandler;

		public ScanDeviceMonitor()
		{
			MonitorLogger.Log("ScanDeviveMonitor.ctor",MonitorLogger.Level.DEBUG);
			MonitorLogger.Log("ScanDeviveMonitor.ctor",MonitorLogger.Level.INFO);
		}

		#region IDeviceMonitor Members

		public string DevMonName
		{
			get
			{
				return DEVICE_MON_NAME;
			}
		}

		public string[] supportedCmdLineList
		{
			get
			{
				// A new array is built on each read, so a caller that changes it does not change
				// later results.
				string[] supCmdLine = new string[]{"DeviceMonitorRequest"};
				return supCmdLine;
			}
		}

		public bool InitDevState(IDevState initDevState)
		{
			MonitorLogger.Log("ScanDeviveMonitor.InitDevState",MonitorLogger.Level.DEBUG);

			bool bRet = false;
			if(initDevState != null)
			{
				// The cast throws if the stored object does not implement IActionHandler; a null
				// entry leaves the handler null and the method returns false.
				actionHandler = (IActionHandler) initDevState.Get("IActionHandler");
				if(this.actionHandler != null)
				{
					bRet = true;
				}
			}
			MonitorLogger.Log("ScanDeviveMonitor.InitDevState",MonitorLogger.Level.INFO);
			return bRet;
		}

		/// <summary>
		/// Starts the device monitor.
		/// </summary>
		public bool StartDevMon()
		{
			bool bRet = false;

			MonitorLogger.Log("ScanDeviveMonitor.StartDevMon()",MonitorLogger.Level.DEBUG);

			// Starting does no work of its own; it only reports whether InitDevState stored a
			// handler.
			if(actionHandler != null)
			{
				bRet = true;
			}


			MonitorLogger.Log("ScanDeviveMonitor.StartDevMon()",MonitorLogger.Level.INFO);
			return bRet;
		}

		/// <summary>
		/// Stops the device monitor. 
		/// </summary>
		public bool StopDevMon()
		{
			bool bRet = true;

			MonitorLogger.Log("ScanDeviveMonitor.StopDevMon()",MonitorLogger.Level.DEBUG);

			MonitorLogger.Log("ScanDeviveMonitor.StopDevMon()",MonitorLogger.Level.INFO);
			return bRet;
		}

		/// <summary>
		/// Sets the device state. A command line request starts handling
		/// of the scan request named by its parameter.
		/// </summary>
		public bool SetDevState(IDevState devState)
		{
			MonitorLogger.Log("ScanDeviveMonitor.SetDevState()",MonitorLogger.Level.DEBUG);

			bool bOk = false;
			string sReqType = devState.Get("REQUEST_TYPE") as string;

			// Requests of any other type are ignored and the method returns false.
			if(sReqType != null && sReqType == "CMD_LINE")
			{
				string paramKey = string.Format("PARAM_{0}",0); //Just Take First param
				string[] strParams = (string[]) devState.Get(paramKey);
				// Exactly two elements are expected, and index 1 carries the request data; for
				// example, a second element of "42" makes the handler read ScanMsgData_42.lxk.
				if(strParams.Length ==2)
				{
					ScanHidRequestHandler req = new ScanHidRequestHandler(actionHandler, strParams[1]);
					// The return value only shows that the request was handed off: the work runs
					// on a separate thread, or is skipped when no URI is configured.
					req.HandleHidRequest();
					bOk = true ;
				}
				else
				{
					MonitorLogger.Log("Invalid Cmd Line ",MonitorLogger.Level.ALWAYS);
				}
				
			}

			MonitorLogger.Log("ScanDeviveMonitor.SetDevState()",MonitorLogger.Level.INFO);
			return bOk;
		}

		/// <summary>
		/// Gets the current state of the device.
		/// </summary>
		public IDevState GetDevState(IDevState devState)
		{
			IDevState retVal = null;
			MonitorLogger.Log("ScanDeviveMonitor.GetDevState()",MonitorLogger.Level.DEBUG);
			if(devState != null)
			{
				String type = devState.Get("REQUEST_TYPE") as String;
				
				// Only config requests are answered; any other request type, or a null state,
				// returns null.
				if(type != null && type.CompareTo("REQUEST_TYPE_CONFIG") == 0)
				{
					string configName = devState.Get("REQUEST_CONFIG_NAME") as string;
					object retObj = ScanDeviceConfig.Instance.GetConfig(configName);
									
					retVal = new GenericDeviceState();
					// The value is stored under the requested name, and a missing config key
					// stores null.
					retVal.Set(configName,retObj);
				}
			}
			MonitorLogger.Log("ScanDeviveMonitor.GetDevState()",MonitorLogger.Level.INFO);

			return retVal;
		}


		#endregion
	}
}
