/*
 * Holds what a video launch produced: the tab window and, for a new tab, the sources, layout and
 * screen. Any of these may be null; for example, bringing an existing window forward fills only
 * the window.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Util.Workspace
{
    public class LaunchAssociatedVideoResult
    {
        public ISerCellGridDefinition Layout { get; private set; }
        public ScreenWrapper Screen { get; private set; }
        public IList<ISerDataSource> SerDataSources { get; private set; }
        public ITabWindow TabWindow { get; private set; }
        public TabContainerViewModelBase TabContainerViewMode { get; private set; }

        /// <summary>
        /// Stores each value as given, with no null checks.
        /// </summary>
        public LaunchAssociatedVideoResult(ITabWindow tabWindow, IList<ISerDataSource> serDataSources, ISerCellGridDefinition layout, ScreenWrapper screen)
        {
            TabWindow = tabWindow;
            SerDataSources = serDataSources;
            Layout = layout;
            Screen = screen;
        }
    }
}
