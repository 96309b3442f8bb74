/*
 * Picks an alarm input's marker icon from its alarm type (fire, intrusion or other) and its alarm
 * state. Each type has its own set of active, inactive and offline icon names.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using static DataTypes.Constants.AlarmInputIconNames;

namespace VxMap.VxAPI.Extensions
{
	public static class AlarmInputExtensions
	{
		public static string GetAlarmInputMarkerIcon(this ISerAlarmInput alarmInput, bool isOffline = false)
		{
			string icon = UNKNOWN_ALARM_INPUT_INACTIVE;
			var state = alarmInput.State;
			// In every branch, any state other than ACTIVE or INACTIVE selects that type's offline
			// icon. Types other than fire and intrusion use the unknown icon set.
			if (alarmInput.AlarmType == AlarmInputType.Fire)
			{
				if (state == AlarmState.ACTIVE)
					icon = FIRE_ALARM_INPUT_ACTIVE;
				else if (state == AlarmState.INACTIVE)
					icon = FIRE_ALARM_INPUT_INACTIVE;
				else
					icon = FIRE_ALARM_INPUT_OFFLINE;
			}
			else if (alarmInput.AlarmType == AlarmInputType.Intrusion)
			{
				if (state == AlarmState.ACTIVE)
					icon = ALARM_INPUT_ACTIVE;
				else if (state == AlarmState.INACTIVE)
					icon = ALARM_INPUT_INACTIVE;
				else
					icon = ALARM_INPUT_OFFLINE;
			}
			else
			{
				if (state == AlarmState.ACTIVE)
					icon = UNKNOWN_ALARM_INPUT_ACTIVE;
				else if (state == AlarmState.INACTIVE)
					icon = UNKNOWN_ALARM_INPUT_INACTIVE;
				else
					icon = UNKNOWN_ALARM_INPUT_OFFLINE;
			}
			return icon;
		}
	}
}
