/*
 * Shares one string callback across remoting: subscribers attach through RemoteEvent, and
 * TriggerEvent passes a string to each of them.
 */
using System;
using System.Runtime.CompilerServices;

namespace PritaVia.Monitor.MonitorIPCCommonObject
{
	public class IPCCommonObj:MarshalByRefObject
	{
		public IPCCommonObj()
		{
			
		}
		
		public delegate void RemoteCallBack(string ipcData);
		
		private RemoteCallBack objRemoteCallBack;
		
		public event RemoteCallBack RemoteEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				objRemoteCallBack += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				objRemoteCallBack -= value;
			}
		}
		
		public void TriggerEvent(string ipcData)
		{
			// With no subscribers the delegate is null, and invoking it would throw a
			// NullReferenceException.
			if(objRemoteCallBack != null)
			{
				objRemoteCallBack(ipcData);
			}
		}
		
		public override object InitializeLifetimeService()
		{
			// A null lease means the remoted object never expires by lease.
			return null;
		}
	}
}
