namespace VxMap.UI.Models
{
	/// <summary>
	/// Which map to open at start-up.
	/// </summary>
	public enum MapLoadOptions
	{
		AskEveryTime,
		LastSelectedMap,
		AlwaysLoadSameMap,

		// The names the main view model gives the first two options.
		AlwaysAskWhichMap = AskEveryTime,
		AlwaysLoadDefault = LastSelectedMap
	}
}
