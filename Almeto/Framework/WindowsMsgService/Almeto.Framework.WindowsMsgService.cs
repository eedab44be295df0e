/*
 * Two message-passing helpers sit here. A typed wrapper around a GenericMessage reads and writes
 * its UNIQUE_ID field and checks the ID and field type of a message it is given. IpcDispatcher
 * loads an XML file and finds the value of the first element named by its dispatch key. It then
 * hands the whole XML text to the listener registered under that value and, if set, deletes the
 * file afterwards. Disposing the dispatcher raises DisposingEvent, which disposes each registered
 * listener that implements IDisposable.
 */
using System.Text;
using System;
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Framework.WindowsMsgService
{

	 public class WindowsMsgServiceStopReqMsg
	 {
	 	/// <summary>
	 	/// Holds the message ID and the field name used as keys in the wrapped message.
	 	/// </summary>
	 	public class Key
	 	{
	 	public  const string Id = @"MSG_WINDOWS_MSG_SERVICE_STOP_REQ";
	 	public  const string UniqueId = @"UNIQUE_ID";
	 	}
	 	private  GenericMessage msg_;

	 	public WindowsMsgServiceStopReqMsg()
	 	{
	 		msg_ = new GenericMessage(@"MSG_WINDOWS_MSG_SERVICE_STOP_REQ");
	 	}

	 	/// <summary>
	 	/// Throws before wrapping if the message ID differs or UNIQUE_ID holds a non-string value.
	 	/// </summary>
	 	public WindowsMsgServiceStopReqMsg(GenericMessage msg)
	 	{
	 		Validate(msg);
	 		msg_ = msg;
	 	}

	 	public string Id
	 	{
	 		get { return msg_.Id; }
	 	}

	 	public string UniqueId
	 	{
	 		// A value that is not a string reads as empty, as does a null.
	 		get { return msg_.Get(Key.UniqueId, string.Empty) as string ?? string.Empty; }
	 		set { msg_.Set(Key.UniqueId , value); }
	 	}

	 	private static void Validate( GenericMessage msg)
	 	{
	 		MustEqual(msg.Id, @"MSG_WINDOWS_MSG_SERVICE_STOP_REQ", "Incorrect message ID expected MSG_WINDOWS_MSG_SERVICE_STOP_REQ but actual ID = " + msg.Id );
	 		// The empty string is passed as the default, so the type check compares against
	 		// string.
	 		MustBeCorrectType(msg.Get(Key.UniqueId, String.Empty), @"string", "UNIQUE_ID");
	 	}

	 	/// <summary>
	 	/// Only runtime types are compared, so expected is a sample value: the literal "string"
	 	/// demands a string.
	 	/// </summary>
	 	private static void MustBeCorrectType(object input, object expected, string name)
	 	{
	 		if (input.GetType() != expected.GetType())
	 		{
	 			var output = new StringBuilder(name);
	 			output.AppendFormat(" is incorrect type.\n Expected: '{0}' actual: '{1}'", expected.GetType(), input.GetType());
	 			throw new Exception(output.ToString());
	 		}
	 	}

	 	private static void MustEqual(string a, string b, string errorMessage)
	 	{
	 		// Throws when exactly one side is null or the ordinal comparison fails.
	 		if ((a == null ^ b == null) || (!a.Equals(b)))
	 		{
	 			throw new Exception(errorMessage);
	 		}
	 	}

	 	/// <summary>
	 	/// Lets the wrapper be passed wherever a GenericMessage is expected.
	 	/// </summary>
	 	public static implicit operator GenericMessage(WindowsMsgServiceStopReqMsg msg)
	 	{
	 		return msg.msg_;
	 	}

	 }

	[Serializable()]
		public class IpcDispatcher  : INotifiedDisposable
		{

		private string dispatchKey_;
		private Hashtable dispatchLookUpTable_;
		[NonSerialized()]
		private IFrameworkLogger logger_ = DevNull.Instance;
		private bool deleteIpcMsgFile_;

		public IpcDispatcher(string dispatchKey, bool deleteIpcMsgFile)
		{
			dispatchLookUpTable_ = new Hashtable();
			dispatchKey_ = dispatchKey;
			deleteIpcMsgFile_ = deleteIpcMsgFile;
		}

		public void Inject( IFrameworkLogger logger )
		{
			if ( null != logger )
			{
				logger_ = logger;
			}
		}

		/// <summary>
		/// The first listener registered for a sid keeps it and later ones are refused. Disposable
		/// listeners are tied to this dispatcher's lifetime. Must not be called after Dispose,
		/// which clears the table.
		/// </summary>
		public bool Register(IIpcListener ipcListener , string sid)
		{
			using (logger_.Enter("Register"))
			{
				if (null == ipcListener)
				{
					logger_.Log("Unable to register SID : '{0}' as IIpcListner = null", LogLevel.Error, sid);
					return true;
				}

				if (dispatchLookUpTable_.Contains(sid))
				{
					logger_.Log("'{0}' already has an IPC Listener registered with it, hence not registering current listener", LogLevel.Error, sid);
					return false;
				}

				dispatchLookUpTable_[sid] = ipcListener;
				var disposable = ipcListener as IDisposable;
				if (null != disposable)
				{
					DisposingEvent += new Disposing(disposable.Dispose); //subscribe the child disposable object to this disposing event so it is disposed along with this dispatcher
				}
				logger_.Log("'{0} has been successfully registered to receive '{1}'", LogLevel.Debug, ipcListener, sid);
				return true;
			}
		}

		public bool Dispatch(string ipcMsgFileName)
		{
			using (logger_.Enter("Dispatch"))
			{
				try
				{
					// Every return path, including this one and a missing listener, passes through
					// the finally block, so deletion applies to unhandled files too.
					if (!System.IO.File.Exists(ipcMsgFileName))
					{
						logger_.Log("Failed to dispatch as File '{0}' does not exist", LogLevel.Error, ipcMsgFileName);
						return false;
					}

					var xmlDoc = new System.Xml.XmlDocument();
					// Stops Load from fetching external resources that the file refers to.
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(ipcMsgFileName);

					var hidReport = xmlDoc.InnerXml;
					// For example, with dispatch key "sid" and content <msg><Sid>A1</Sid></msg>,
					// the key is "A1", and the table lookup then matches case-sensitively.
					var key = GetListenerSid(xmlDoc.ChildNodes, dispatchKey_);
					if (!dispatchLookUpTable_.Contains(key))
					{
						logger_.Log("No IPC Listener registered to handle '{0}', discarding HID {1}", LogLevel.Error, key, hidReport);
						return false;
					}

					var listenerToDispatch = dispatchLookUpTable_[key] as IIpcListener;
					logger_.Log("Dispatching HID to '{0}'", LogLevel.Debug, listenerToDispatch);
					listenerToDispatch.Receive(hidReport);
				}
				catch (Exception exp)
				{
					logger_.Log("Failed to dispatch HID Report : '" + ipcMsgFileName + "'", exp);
					return false;
				}
				finally
				{
					if (deleteIpcMsgFile_)
					{
						try
						{
							System.IO.File.Delete(ipcMsgFileName);
							logger_.Log("Successfully deleted HID Report '{0}'", LogLevel.Debug, ipcMsgFileName);
						}
						catch (Exception exp)
						{
							logger_.Log("Failed to delete HID Report file : '" + ipcMsgFileName + "'", exp);
						}
					}
					else
					{
						logger_.Log("HID Report '{0}' was NOT deleted", LogLevel.Debug, ipcMsgFileName);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Searches depth-first in document order and compares names case-insensitively. It returns
		/// the first match's inner text, or empty if nothing matches.
		/// </summary>
		private string GetListenerSid(System.Xml.XmlNodeList xmlNodeList, string nodeName)
		{
			using (logger_.Enter("GetDispacherId"))
			{
				nodeName = nodeName.ToUpperInvariant();
				foreach (System.Xml.XmlNode node in xmlNodeList)
				{
					if (node.Name.ToUpperInvariant() == nodeName)
					{
						logger_.Log("Found key '{0}' and returning '{1}'", LogLevel.Debug, nodeName, node.InnerText);
						return node.InnerText;
					}
					var innerResult = GetListenerSid(node.ChildNodes, nodeName);
					// A nested match with empty text looks like no match, so the search goes on to
					// later siblings.
					if (string.Empty != innerResult)
					{
						return innerResult;
					}
				}
			}
			logger_.Log("Did not find node '{0}' in the XmlNodeList", LogLevel.Debug, nodeName);
			return string.Empty;
		}

		#region IDisposable Members

		//Event handler for the Disposing event
		[field:NonSerialized()]
		public event Disposing DisposingEvent;
	
		public void Dispose()
		{
			logger_.LogEnter("Dispose");
			// Each subscriber is a listener's Dispose, so all of them are disposed before the
			// table is dropped.
			if (null != DisposingEvent) //If dispose event has at least one subscriber (child object) then fire it
			{
				DisposingEvent();
			}
			dispatchLookUpTable_ = null;
			dispatchKey_ = null;
			deleteIpcMsgFile_ = true;
			logger_.LogExit("Dispose");
			// Logging is switched off after the exit entry so later calls write nothing.
			logger_ = DevNull.Instance;
		}

		#endregion
	}

	/// <summary>
	/// Handler signature carrying the sender and the received HID report arguments.
	/// </summary>
	public delegate void HidReportReceivedHandler( object sender, HidReportReceivedEventArgs hidEventArgs);
}
