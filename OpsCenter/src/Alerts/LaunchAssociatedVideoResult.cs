/*
 * Bundles what launching associated video yields: the tab window, data sources, cell grid layout
 * and screen, all set in the constructor with private setters.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class LaunchAssociatedVideoResult
    {
        public ISerCellGridDefinition Layout { get; private set; }
        public ScreenWrapper Screen { get; private set; }
        public List<ISerDataSource> SerDataSources { get; private set; }
        public ITabWindow TabWindow { get; private set; }
        public TabContainerViewModelBase TabContainerViewMode { get; private set; }
                
        /// <summary>
        /// The references are stored as given; the list is not copied, so later changes by the
        /// caller show through SerDataSources.
        /// </summary>
        public LaunchAssociatedVideoResult(ITabWindow tabWindow, 
            List<ISerDataSource> serDataSources, 
            ISerCellGridDefinition layout, 
            ScreenWrapper screen)
        {
            TabWindow = tabWindow;
            SerDataSources = serDataSources;
            Layout = layout;            
            Screen = screen;            
        }
    }
}
