using Dranetia.Phoenix.Common.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Window that hosts tabs.
    /// </summary>
    public interface ITabWindow
    {
        ContentControl DockableWindowContent { get; }
        bool IsLoaded { get; }
        bool IsVisible { get; }
        bool Activate();
        /// <summary>
        /// Screen on which the window is shown.
        /// </summary>
        ScreenWrapper GetScreen();

        /// <summary>
        /// playbackState is optional and defaults to null.
        /// </summary>
        TabViewModelBase AddTab(IList<ISerDataSource> serDataSources, ISerCellGridDefinition layout, Util.TabCellsPlaybackState playbackState = null);

        /// <summary>
        /// <para><see cref="TabViewModelBase.Select"/></para>
        /// <para>Moved this method from TabWindow to this interface for 2 reasons:
        /// 1) To break a circular reference so that TabViewModelBase can work with Search and playback.
        /// TabViewModelBase should not have dependency on TabWindow</para>
        /// <para>2) To avoid adding methods onto the TabWindow class. TabWindow
        /// already has way too many methods. Try to create a dockable window class
        /// and put all the methods using that dockable window there. Over time try to 
        /// move the methods on TabWindow whever is possible to a class that implements it
        /// </para>
        /// </summary>
        /// <param name="tvm"></param>
        void SetSelectedTabViewModel(TabViewModelBase tvm);

        /// <summary>
        /// Closes the window.
        /// </summary>
        void CloseWindow();

    }
}
