/*
 * Remotable base whose null lifetime service means leases never expire.
 */
using System;

namespace VxMap.API.Util
{
	public abstract class MarshalByRefNoCleanup:MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
