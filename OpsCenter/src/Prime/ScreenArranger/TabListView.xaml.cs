/*
 * Code-behind for the tab list user control, plus two one-way WPF value converters for workspace
 * and tab presets. Given a preset, PresetShortcutTextConverter returns its keyboard shortcut text
 * and PresetShortcutTextTooltipConverter returns tooltip text. Both converters run the same
 * lookup. A global preset is flagged when its shortcut is also bound to a personal workspace or
 * tab owned by the current user. The flag becomes a "*" suffix in the text and an
 * overridden-shortcut tooltip. Each converter resolves IWorkspaceManager from
 * ViewModelLocator.Container when it is constructed, and ConvertBack always throws.
 */
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.UI.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Converters;
using System.Globalization;
using Unity;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    /// <summary>
    /// Interaction logic for TabListView.xaml
    /// </summary>
    public partial class TabListView : UserControl
    {
        public TabListView()
        {
            InitializeComponent();
        }

        /// <summary>Cleared when an item's edit button is pressed.</summary>
        public bool IsFocusOnIndividualEditTextBox { get; set; }
    }

    /// <summary>
    /// Returns the shortcut label for a WorkspaceDefinitionModel or TabDefinitionModel; null, any
    /// other type, or a preset with no shortcut gives an empty string.
    /// </summary>
    public class PresetShortcutTextConverter : IValueConverter
    {
        /// <summary>
        /// Resolved once per converter instance as the instance is constructed, so the container
        /// must already be set up whenever XAML creates this converter.
        /// </summary>
        private readonly Dranetia.Phoenix.UI.Util.IWorkspaceManager _workspaceManager = ViewModelLocator.Container.Resolve<Util.IWorkspaceManager>();
        /// <summary>
        /// Appended to a global preset's shortcut when the current user also has a personal preset
        /// on that same shortcut.
        /// </summary>
        private const string GLOBAL_INDICATOR = "*";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var shortcutText = string.Empty;

            if (value == null)
            {
                return shortcutText;
            }

            // Stays false for personal presets, so they never get the marker; only global ones are
            // checked.
            var isUsedForPersonalPreset = false;
            if (value is WorkspaceDefinitionModel workspace)
            {
                if (string.IsNullOrEmpty(workspace.KeyboardShortcut))
                {
                    return shortcutText;
                }

                // Example: a global workspace on "Ctrl+1", while the current user owns a personal
                // tab also on "Ctrl+1", yields "Ctrl+1*"; with no such personal preset it yields
                // "Ctrl+1".
                if (workspace.SaveAsGlobalWorkspace)
                {
                    isUsedForPersonalPreset = IsUsedForPersonalPreset(workspace.KeyboardShortcut);
                }

                shortcutText = isUsedForPersonalPreset ? workspace.KeyboardShortcut + GLOBAL_INDICATOR : workspace.KeyboardShortcut;
            }

            // A value that is neither model type skips both blocks and falls through to the empty
            // string.
            if (value is TabDefinitionModel tab)
            {
                if (string.IsNullOrEmpty(tab.KeyboardShortcut))
                {
                    return shortcutText;
                }

                if (tab.SaveAsGlobalTab)
                {
                    isUsedForPersonalPreset = IsUsedForPersonalPreset(tab.KeyboardShortcut);
                }

                shortcutText = isUsedForPersonalPreset ? tab.KeyboardShortcut + GLOBAL_INDICATOR : tab.KeyboardShortcut;
            }

            return shortcutText;
        }

        /// <summary>
        /// Searches personal workspaces first and then personal tabs, looking for one that matches
        /// the shortcut and is owned by the current user; the tab search only runs when no
        /// workspace matched.
        /// </summary>
        private bool IsUsedForPersonalPreset(string shortcut)
        {
            bool isUsedForPersonalPreset = false;

            // Shortcut and owner comparisons are ordinal and case-sensitive; presets with no owner
            // are excluded, and the IsNullOrEmpty guard keeps Equals from being called on a null
            // Owner.
            isUsedForPersonalPreset = _workspaceManager.WorkspaceDefinitions.Any(w => w.KeyboardShortcut == shortcut && w.SaveAsGlobalWorkspace == false
                && !string.IsNullOrEmpty(w.Owner) && w.Owner.Equals(_workspaceManager.CurrentUser.Name));

            if (!isUsedForPersonalPreset)
            {
                isUsedForPersonalPreset = _workspaceManager.TabDefinitions.Any(t => t.KeyboardShortcut == shortcut && t.SaveAsGlobalTab == false
                           && !string.IsNullOrEmpty(t.Owner) && t.Owner.Equals(_workspaceManager.CurrentUser.Name));
            }

            return isUsedForPersonalPreset;
        }

        /// <summary>
        /// One-way converter: any attempt to convert back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Mirrors PresetShortcutTextConverter's decision. It returns the overridden-global tooltip
    /// exactly where that converter would add "*", and otherwise the general workspaces or tabs
    /// tooltip; null or another type gives an empty string.
    /// </summary>
    public class PresetShortcutTextTooltipConverter : IValueConverter
    {
        private readonly Dranetia.Phoenix.UI.Util.IWorkspaceManager _workspaceManager = ViewModelLocator.Container.Resolve<Util.IWorkspaceManager>();
        private const string GLOBAL_INDICATOR = "*";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var shortcutText = string.Empty;

            if (value == null)
            {
                return shortcutText;
            }

            var isUsedForPersonalPreset = false;
            if (value is WorkspaceDefinitionModel workspace)
            {
                if (string.IsNullOrEmpty(workspace.KeyboardShortcut))
                {
                    // Unlike the text converter, a preset with no shortcut still gets the general
                    // tooltip rather than an empty string.
                    return PhoenixStrings.WorkspacesTooltip;
                }

                if (workspace.SaveAsGlobalWorkspace)
                {
                    isUsedForPersonalPreset = IsUsedForPersonalPreset(workspace.KeyboardShortcut);
                }

                shortcutText = isUsedForPersonalPreset ? PhoenixStrings.OverridenGlobalShortcutTooltip : PhoenixStrings.WorkspacesTooltip;
            }

            if (value is TabDefinitionModel tab)
            {
                if (string.IsNullOrEmpty(tab.KeyboardShortcut))
                {
                    return PhoenixStrings.TabsTooltip;
                }

                if (tab.SaveAsGlobalTab)
                {
                    isUsedForPersonalPreset = IsUsedForPersonalPreset(tab.KeyboardShortcut);
                }

                shortcutText = isUsedForPersonalPreset ? PhoenixStrings.OverridenGlobalShortcutTooltip : PhoenixStrings.TabsTooltip;
            }

            return shortcutText;
        }

        /// <summary>
        /// Same lookup as in PresetShortcutTextConverter; the two copies must stay in step, or the
        /// "*" marker and the tooltip will disagree.
        /// </summary>
        private bool IsUsedForPersonalPreset(string shortcut)
        {
            bool isUsedForPersonalPreset = false;

            isUsedForPersonalPreset = _workspaceManager.WorkspaceDefinitions.Any(w => w.KeyboardShortcut == shortcut && w.SaveAsGlobalWorkspace == false
                && !string.IsNullOrEmpty(w.Owner) && w.Owner.Equals(_workspaceManager.CurrentUser.Name));

            if (!isUsedForPersonalPreset)
            {
                isUsedForPersonalPreset = _workspaceManager.TabDefinitions.Any(t => t.KeyboardShortcut == shortcut && t.SaveAsGlobalTab == false
                           && !string.IsNullOrEmpty(t.Owner) && t.Owner.Equals(_workspaceManager.CurrentUser.Name));
            }

            return isUsedForPersonalPreset;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
