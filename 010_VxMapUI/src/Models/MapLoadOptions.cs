namespace VxMap.UI.Models
{
	/// <summary>
	/// Which map to open at start-up.
	/// </summary>
	public enum MapLoadOptions
	{
		AskEveryTime,
		LastSelectedMap,
		AlwaysLoadSameMap
	}
}
