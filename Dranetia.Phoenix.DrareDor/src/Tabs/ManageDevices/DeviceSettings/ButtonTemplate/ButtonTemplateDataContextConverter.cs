/*
 * Builds the view model behind a device setting's button template from the values of a WPF
 * multi-binding. Convert reads the settings view model from the first bound value and the setting
 * from the third; the second value is never read. A short array, a value of the wrong type or any
 * exception yields Binding.DoNothing, so the bound target keeps its current value. The converter
 * works one way only.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.ButtonTemplate
{
    public class ButtonTemplateDataContextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Both services are resolved once, when the type is first used, and are shared by every
        /// view model this converter creates.
        /// </summary>
        static readonly IGlobalWindowManager GlobalWindowManager = ViewModelLocator.Resolve<IGlobalWindowManager>();
        static readonly IClientService ClientService = ViewModelLocator.Resolve<ISerenityClientService>();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null array counts as length zero, so it also returns DoNothing and never
                // throws.
                if ((values?.Length ?? 0) < 3)
                    return Binding.DoNothing;

                var settingsViewModel = values[0] as DeviceSettingsViewModel;
                var setting = values[2] as DeviceSettingModel;

                // ignore schema view model
                if (setting == default || settingsViewModel == default)
                    return Binding.DoNothing;

                // Each conversion creates a new view model and hands it the settings view model's
                // current selection of devices.
                return CreateViewModel(setting, settingsViewModel.SelectedItems);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so control falls through to the DoNothing
                // return below.
                Log.Error("Error converting the viewmodel for button schema type.", ex);
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private ButtonTemplateViewModelBase CreateViewModel(DeviceSettingModel deviceSetting, IList<ICanConfig> selectedDevices)
        {
            return new ButtonTemplateViewModelBase(deviceSetting, isVisible: true, GlobalWindowManager, ClientService, selectedDevices);
        }
    }
}
