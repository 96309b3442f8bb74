/*
 * Dialog for choosing an analysis resolution limit from a fixed list, exposing IsValid to say
 * whether a concrete resolution has been picked. XResolution and IsValid are dependency
 * properties, so the XAML can bind to them. IsValid is recomputed by ValidateXResolution whenever
 * XResolution is assigned in code or the change command runs. Clicking the set button sets
 * DialogResult to true, which closes the dialog when it was shown modally.
 */
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public partial class ServerResolutionLimitWindow : HighVisibilityDialog, ICloseable
    {
        public static readonly DependencyProperty XResolutionProperty = DependencyProperty.Register(
           "XResolution",
           typeof(CustomVideoResolutionType),
           typeof(ServerResolutionLimitWindow),
           new FrameworkPropertyMetadata(CustomVideoResolutionType.ANALYSIS_RESOLUTION_CHOOSE_ONE));

        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            "IsValid",
            typeof(bool),
            typeof(ServerResolutionLimitWindow),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// ANALYSIS_RESOLUTION_CHOOSE_ONE comes first as the placeholder entry, and it fails
        /// validation.
        /// </summary>
        public IList<CustomVideoResolutionType> CustomVideoResolutionItems { get; } = new List<CustomVideoResolutionType>
        {
            CustomVideoResolutionType.ANALYSIS_RESOLUTION_CHOOSE_ONE,
            CustomVideoResolutionType.ANALYSIS_RESOLUTION_640,
            CustomVideoResolutionType.ANALYSIS_RESOLUTION_800,
            CustomVideoResolutionType.ANALYSIS_RESOLUTION_1280,
            CustomVideoResolutionType.ANALYSIS_RESOLUTION_2048
        };

        public ServerResolutionLimitWindow()
        {
            CustomVideoResolutionTypeChangedCommand = new RelayCommand(ExecuteCustomVideoResolutionTypeChangedCommand);
            // Runs before InitializeComponent, so bindings created from XAML start from the
            // placeholder with IsValid false.
            XResolution = CustomVideoResolutionType.ANALYSIS_RESOLUTION_CHOOSE_ONE;
            IsValid = false;
            InitializeComponent();
        }

        public RelayCommand CustomVideoResolutionTypeChangedCommand { get; private set; }  

        /// <summary>
        /// WPF bindings write a dependency property through SetValue without calling the
        /// XResolution CLR setter. This command is what re-runs validation on the current value for
        /// changes that arrive that way.
        /// </summary>
        void ExecuteCustomVideoResolutionTypeChangedCommand()
        {
             IsValid = IsValid = ValidateXResolution(XResolution);
        }


        public CustomVideoResolutionType XResolution
        {
            get { return (CustomVideoResolutionType)GetValue(XResolutionProperty); }
            set
            {
                SetValue(XResolutionProperty, value);
                IsValid = ValidateXResolution(value);
            }
        }

        /// <summary>
        /// Only the four concrete resolutions return true; the placeholder and any other enum value
        /// fall through to false.
        /// </summary>
        public bool ValidateXResolution(CustomVideoResolutionType value)
        {
            switch (value)
            {
                case CustomVideoResolutionType.ANALYSIS_RESOLUTION_640:
                case CustomVideoResolutionType.ANALYSIS_RESOLUTION_800:
                case CustomVideoResolutionType.ANALYSIS_RESOLUTION_1280:
                case CustomVideoResolutionType.ANALYSIS_RESOLUTION_2048:
                    return true;
                   
            }
            return false;
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
