/*
 * Chooses a tab header icon from a TabDefinitionModel and an active flag. Every icon is read from
 * application resources and frozen when a converter instance is created. Convert first rejects
 * unset or wrongly typed inputs. It then switches on TabType. Standard tabs check alarm sequence
 * mode, then sequence mode, then scope.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
    public class SpecialTabsIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// Property initializers run when the converter is constructed, so Application.Current and
        /// every resource key must already be available at that point.
        /// </summary>
        private ImageSource GlobalIcon { get; set; } =
            GetIcon("Global12x12StatusAImage");

        private ImageSource InvestigationIcon { get; set; } =
            GetIcon("Lookback12x14WarnAImage");

        private ImageSource CollaborativeIcon { get; set; } =
            GetIcon("CollabTab12x12Mode3AImage");

        private ImageSource SequenceIcon { get; set; } =
            GetIcon("Sequence12x12StatusAImage");

        private ImageSource InactiveGlobalIcon { get; set; } =
            GetIcon("Global12x12StatusB1Image");

        private ImageSource InactiveInvestigationIcon { get; set; } =
            GetIcon("Lookback12x14WarnB1Image");

        private ImageSource InactiveCollaborativeIcon { get; set; } =
            GetIcon("CollabTab12x12StatusMode3B1Image");

        private ImageSource InactiveSequenceIcon { get; set; } =
            GetIcon("Sequence12x12StatusB1Image");

        private ImageSource AlarmSequenceIcon { get; set; } =
            GetIcon("Watch14x12AlertAImage");

        private ImageSource InactiveAlarmSequenceIcon { get; set; } =
            GetIcon("Watch14x12AlertB1Image");

        private ImageSource MonitorWallIcon { get; set; } =
            GetIcon("Monwall14x14ActiveC1Image");

        private ImageSource InactiveMonitorWallIcon { get; set; } =
            GetIcon("Monwall14x14B1Image");

        private ImageSource TrafficXpertIcon { get; set; } =
            GetIcon("TxLogo12x14Mode6C1Image");

        private ImageSource InactiveTrafficXpertIcon { get; set; } =
            GetIcon("TxLogo12x14Mode6B1Image");


        /// <summary>
        /// The as cast yields null for a missing key or for a resource that is not an ImageSource.
        /// Reading CanFreeze on that null throws, which makes construction fail.
        /// </summary>
        private static ImageSource GetIcon(string key) {
            var icon = Application.Current.Resources[key] as ImageSource;
            // A frozen Freezable is read-only and can be shared across threads; images that cannot
            // be frozen are returned as they are.
            if (icon.CanFreeze){
                icon.Freeze();
            }
            return icon;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the target's current icon in place while either binding is
            // still unset.
            if (values == null || values.Length < 2 || ReferenceEquals(values[0], DependencyProperty.UnsetValue) ||
                ReferenceEquals(values[1], DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }
            // Inputs of the wrong type give null, so no icon is shown; unset inputs keep the
            // previous icon instead.
            if (!(values[0] is TabDefinitionModel) || !(values[1] is bool))
            {
                return null;
            }

            var tabModel = (TabDefinitionModel) values[0];
            var isActive = (bool) values[1];

            var tabMode = tabModel.TabMode;
            // Each case pairs an active and an inactive icon. For example, a Standard,
            // Collaborative tab with isActive false returns InactiveCollaborativeIcon.
            switch (tabModel.TabType)
            {
                case TabType.Investigation:
                    if (!isActive) return InactiveInvestigationIcon;
                    return InvestigationIcon;
                case TabType.Standard:
                    {
                        // Alarm Sequences are special...handle those first.
                        if (tabMode is AlarmSequenceTabModeModel)
                        {
                            if (!isActive) return InactiveAlarmSequenceIcon;
                            return AlarmSequenceIcon;
                        }

                        // Sequences
                        if (tabMode is SequenceTabModeModel)
                        {
                            if (!isActive) return InactiveSequenceIcon;
                            return SequenceIcon;
                        }

                        // Reached only when the mode is neither alarm sequence nor sequence.
                        // Because the modes are tested first, a Global tab in sequence mode gets
                        // the sequence icon, not the global one.
                        switch (tabModel.TabScope)
                        {
                            case TabScope.Global:
                                if (!isActive) return InactiveGlobalIcon;
                                return GlobalIcon;
                            case TabScope.Collaborative:
                                if (!isActive) return InactiveCollaborativeIcon;
                                return CollaborativeIcon;
                        }
                    }
                    // A Standard tab whose scope is neither Global nor Collaborative leaves the
                    // switch and falls through to null.
                    break;
                case TabType.MonitorWall:
                    if (!isActive) return InactiveMonitorWallIcon;
                    return MonitorWallIcon;
                case TabType.Transportation:
                    if (!isActive) return InactiveTrafficXpertIcon;
                    return TrafficXpertIcon;
            }

            // Also the result for any TabType without a case here.
            return null;
        }

        /// <summary>
        /// Throws, so this converter only supports one-way bindings.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
