/*
 * Lists three product kinds: Toolbox, OpsCenter and ProServer.
 */
using Prism.Logging;

namespace CustomBundleUI.Core
{
	public enum ProductType
	{
		Toolbox,
		OpsCenter,
		ProServer
	}
}
