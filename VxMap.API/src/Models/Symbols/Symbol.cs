/*
 * Empty remotable base shared by marker, line, fill and picture symbols.
 */
using VxMap.API.Util;

namespace VxMap.API.Models.Symbols
{
	public abstract class Symbol : MarshalByRefNoCleanup
	{
    }
}
