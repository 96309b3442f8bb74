/*
 * Collects the individual performance options and answers, as a whole, whether every one is
 * optimal, or applies each option's optimal value. The main constructor builds a fixed list,
 * sharing one registry helper and one maintenance-service factory among the options that need
 * them; the second constructor takes a caller-supplied list.
 */
using Dranetia.Phoenix.UI.Util;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings.Options;
using Dranetia.Phoenix.Common.Windows.Registry;

namespace Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings
{
    public class WindowsPerformanceSettingsManager
    {
        private readonly List<IPerformanceOption> _performanceOptions;

        public WindowsPerformanceSettingsManager(IRegistryUtils registryUtils, IServiceClientFactory<global::Communication.Services.IMaintenanceService> maintenanceServiceFactory)
        {
            _performanceOptions = new List<IPerformanceOption>
            {
                new VisualEffectsOption(registryUtils),
                new ListBoxSmoothScrollingOption(),
                new AnimateComboBoxes(),
                new AnimateMenusOption(),
                new AnimateToolTips(),
                new ShowDropShadowsUnderMouseCursorOption(),
                new FadeOutMenuAfterSelectionOption(),
                new ShowDropShadowsUnderWindowOption(),
                new AnimateMinimizingAndMaximizingWindows(),
                new AnimateTaskBarAndStartMenuOption(registryUtils),
                new ShowTranslucentSelectionRectangle(registryUtils),
                new UseMirrorDriverOption(maintenanceServiceFactory)
            };

            // Composition and full-window dragging options are added only before Windows 8, so on
            // newer systems they are neither checked nor changed.
            if (!WindowsVersion.IsOSWindows8OrNewer)
            {
                _performanceOptions.Add(new DesktopCompositionOption());
                _performanceOptions.Add(new ShowWindowContentsWhileDraggingOption());
            }
        }

        public WindowsPerformanceSettingsManager(IList<IPerformanceOption> performanceOptions)
        {
            // Copying means later changes to the caller's list do not affect this manager.
            _performanceOptions = new List<IPerformanceOption>(performanceOptions);
        }

        public bool AreSettingsOptimal
        {
            // All stops at the first non-optimal option, so later options are not queried; an
            // empty list counts as optimal.
            get { return _performanceOptions.All(o => o.IsOptimal); }
        }

        public void SetOptimalSettings()
        {
            // Options are applied in list order, one after another; an exception from one stops
            // the remaining ones.
            _performanceOptions.ForEach(o => o.SetOptimalValue());
        }
    }
}
