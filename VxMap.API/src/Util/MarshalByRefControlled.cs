/*
 * Remotable base whose Dispose disconnects the object from remoting, so it no longer receives
 * remote calls.
 */
using System;
using System.Runtime.Remoting;

namespace VxMap.API.Util
{
	public abstract class MarshalByRefControlled : MarshalByRefNoCleanup, IDisposable
	{
		public void Dispose()
		{
			RemotingServices.Disconnect(this);
		}
	}
}
