/*
 * On an alarm, either ask which map to load or switch to the first.
 */
namespace VxMap.UI.Models
{
	public enum AlarmMapLoadOptions
	{
		AskWhichMapToLoad,
		SwitchToFirstMap
	}
}
