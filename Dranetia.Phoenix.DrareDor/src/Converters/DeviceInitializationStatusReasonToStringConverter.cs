/*
 * Turns the initialization failure reason of the selected devices into a status message. Convert
 * reads the selection as an IList<ICanConfig> and takes the reason from its first
 * DrareDorDeviceModel. Five connection-type reasons each map to their own message. Any other
 * reason falls back to a truly-unknown or a not-supported message. When more than one config is
 * selected, each message is swapped for a multi-select variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Converts the <see cref="DeviceInitializationStatusReason"/> of the selected devices to a <see cref="string"/>.
    /// </summary>
    public class DeviceInitializationStatusReasonToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList<ICanConfig> commonDevicesSelected = value as IList<ICanConfig>;
            // totalConfigs counts every selected ICanConfig, not only DrareDorDeviceModel entries.
            // A value that is not a list gives 0, but the null check below then returns DoNothing
            // anyway.
            IList<ICanConfig> devices = value is IList<ICanConfig> list ? list : new List<ICanConfig>();
            int totalConfigs = devices.Count;

            // Only the first DrareDorDeviceModel in the selection supplies the reason. Other
            // selected devices are counted but never inspected.
            DrareDorDeviceModel deviceConfig = commonDevicesSelected?.OfType<DrareDorDeviceModel>().FirstOrDefault();

            // No model, or a model with no reason, leaves the target unchanged.
            if (deviceConfig?.InitializationStatusReason == null)
            {
                return Binding.DoNothing;
            }

            // For these five reasons only the count decides the text. With 3 configs selected,
            // TIMED_OUT yields the generic multi-select text; with 1 selected it yields the
            // timed-out text.
            switch (deviceConfig.InitializationStatusReason)
            {
                case DeviceInitializationStatusReason.CONNECTION_FAILED:
                    return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonConnectionFailed;
                case DeviceInitializationStatusReason.NO_RESPONSE:
                    return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonNoResponse;
                case DeviceInitializationStatusReason.SERVER_OFFLINE:
                    return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonServerOffline;
                case DeviceInitializationStatusReason.SOAP_FAULT:
                    return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonSoapFault;
                case DeviceInitializationStatusReason.TIMED_OUT:
                    return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonTimedOut;
            }

            // Reasons not handled by the switch reach here. IsDeviceTruelyUnknown on the first
            // model chooses between the unknown and the not-supported texts, and each has its own
            // multi-select wording.
            if (deviceConfig.IsDeviceTruelyUnknown)
            {
                return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonUnknownMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonUnkown;
            }

            return totalConfigs > 1 ? PhoenixStrings.DeviceStatusIntializationReasonNotSupportedMultiSelect : PhoenixStrings.DeviceStatusIntializationReasonNotSupported;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
