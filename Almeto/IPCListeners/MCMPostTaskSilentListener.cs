/*
 * Turns an XML IPC payload into a silent post-task message and hands it to the injected
 * SERVICE_MCM_USER handler. Receive parses the text into MCMPostTaskSilentIpcMsg and copies its
 * operation, directory flag and indexed source entries into an MCMPostTaskSilentMsg with a new
 * GUID. It relies on InjectSERVICE_MCM_USER having run first.
 */
using System;
using Almeto.Framework.Public;
using System.Xml;
using System.IO;
using Almeto.IPCListeners.Messages;
using System.Collections;
using Almeto.IPCListeners.IPCMessages;

namespace Almeto.IPCListeners
{
	[AlmetoIPCListener("IPC_MSG_MCM_POST_TASK_SILENT")]
	public class MCMPostTaskSilentListener : IIpcListener
	{
		/// <summary>
		/// Starts as DevNull so Receive can log even if Inject is never called.
		/// </summary>
		private IFrameworkLogger logger_ = DevNull.Instance;

		private GenericMessage.Handler serviceMCMUser_;
		
		//inject function will be needed for each service used
		public void Inject(IFrameworkLogger  logger)
		{
			// A null logger is swapped for DevNull, so logger_ stays usable after injection.
			if (logger == null) logger = DevNull.Instance;
			logger_ = logger;
		}

		public void InjectSERVICE_MCM_USER(GenericMessage.Handler service)
		{
			// A null service falls back to DevNull.MessageHandler, so Receive can call the handler
			// without a null check.
			if (service == null) service = DevNull.MessageHandler;
			serviceMCMUser_ = service;
		}

		#region IIpcListener Members

		public void Receive(string data)
		{
			logger_.LogEnter("Receive");

			try
			{

				logger_.Log("Received data: {0}", LogLevel.V, data);

				//Parse XML
				TextReader txtreader = new StringReader(data);
				// With XmlResolver set to null, the reader resolves no external entities or DTD
				// references named in the payload.
				XmlReader reader = new XmlTextReader(txtreader) { XmlResolver = null };
				MCMPostTaskSilentIpcMsg ipcmsg = new MCMPostTaskSilentIpcMsg(reader);

				MCMPostTaskSilentMsg mcmmsg = new MCMPostTaskSilentMsg();

				mcmmsg.UniqueId = Guid.NewGuid().ToString();

				// Setup the object
				mcmmsg.Operation = ipcmsg.Operation;
				mcmmsg.IsDirectory = ipcmsg.IsDirectory;

				ArrayList sourceList = new ArrayList();

				bool bContinue = true;

				int i = 0;

				// Reads sources at indices 0, 1, 2 and so on up to the first null or empty one;
				// for "a", "b", "" the list holds two entries, and anything after the gap is never
				// read.
				while (bContinue)
				{
					string source = ipcmsg.GetData(i);

					if(source != null && source.Length > 0)
					{
						sourceList.Add(source);
					}
					else
					{
						bContinue = false;
					}

					i++;
				}

				mcmmsg.SourceList = sourceList;

				serviceMCMUser_(mcmmsg);

			}
			catch(Exception exc)
			{
				// Any parse or handler failure is logged as a warning and swallowed, so the sender
				// gets no error and LogExit still runs.
				logger_.Log("Exception caught in MCMPostTaskSilentListener", LogLevel.W);
				logger_.Log(exc.Message, LogLevel.W);
			}
			logger_.LogExit("Receive");
		}

		#endregion
	}
}
