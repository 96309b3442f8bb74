/*
 * Builds tab definition models from saved tabs or from a single data source and pushes them into
 * the saved view launcher window. Each model is created with the injected layout, security,
 * workspace, keyboard shortcut and login managers, plus the current user. The single-source path
 * builds a one-cell tab, wraps it with the same method used for lists of tabs, and forwards the
 * result to the launcher. Both send methods log exceptions and swallow them, so callers get no
 * failure signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.Salvo.Models;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

using TabType = Dranetia.Serenity.Interfaces.Custom.TabType;

namespace Dranetia.Phoenix.UI.Util
{
    public class SendToHelper : ISendToHelper
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ITabLayoutManager _layoutManager;
        private readonly ISecurityManager _securityManager;
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;

        public SendToHelper(
            IGlobalWindowManager globalWindowManager,
            ITabLayoutManager layoutManager,
            ISecurityManager securityManager,
            IWorkspaceManager workspaceManager,
            IKeyboardShortcutManager keyboardShortcutManager,
            ILoginManager loginManager)
        {
            _globalWindowManager = globalWindowManager;
            _layoutManager = layoutManager;
            _securityManager = securityManager;
            _workspaceManager = workspaceManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;
        }

        /// <summary>
        /// Returns one model per input tab, in input order; an empty list gives an empty list.
        /// </summary>
        public IList<TabDefinitionModel> WrapSerTabsInTabDefinitionModels(IList<ISerTab> tabsList)
        {
            IList<TabDefinitionModel> returnList = new List<TabDefinitionModel>();
            foreach (ISerTab tabResource in tabsList)
            {
                // The layout is looked up by the tab's layout id converted to its type string.
                ISerCellGridDefinition layoutResource = _layoutManager.GetLayout(tabResource.CurrentLayoutId.ToLayoutTypeString());
                if (layoutResource == null)
                {
                    // An unknown layout does not drop the tab: it is logged, and the tab is shown
                    // in the four-up layout instead.
                    Log.Debug($"unknown layout {tabResource.CurrentLayoutId.ToLayoutTypeString()}");
                    layoutResource = _layoutManager.FourUpLayout;
                }

                // Every model shares the same manager instances and the security manager's current
                // SerUser.
                returnList.Add(new TabDefinitionModel(
                    tabResource,
                    layoutResource,
                    _securityManager.SerUser,
                    _securityManager,
                    _workspaceManager,
                    _keyboardShortcutManager,
                    _loginManager));
            }
            return returnList;
        }

        /// <summary>
        /// Builds a tiled, one-up tab named after the data source, with one camera cell that is
        /// active at index 0.
        /// </summary>
        public TabDefinitionModel CreateTabDefinitionModelForDataSource(ISerDataSource dataSource, ISerPlaybackState playbackState = null)
        {
            ISerTab newTab = new SerTab();
            newTab.TabType = TabType.Tiled;
            newTab.Name = dataSource.Name;
            newTab.CurrentLayoutId = LayoutType.OneUp;
            newTab.ActiveCellIndex = 0;

            ISerCell zerothCell = new SerCell();
            // A fresh Guid gives each created cell a distinct identity, even when the same data
            // source is sent twice.
            zerothCell.Id = Guid.NewGuid();
            zerothCell.ContentType = CellContentType.Camera;
            zerothCell.DataSourceID = dataSource.ID;
            // A null playbackState is stored as-is; GetInitialPlayParameter then treats the cell
            // as live.
            zerothCell.SinglePlaybackState = playbackState;

            newTab.Cells.Add(zerothCell);

            IList<ISerTab> newSavedViewList = new List<ISerTab>();
            newSavedViewList.Add(newTab);

            // The wrapper adds exactly one model per tab, so this is the model for the tab just
            // built.
            return WrapSerTabsInTabDefinitionModels(newSavedViewList).FirstOrDefault();
        }

        /// <summary>
        /// Convenience path: data source to one-cell model, then to the launcher at the given
        /// position.
        /// </summary>
        public void SendDataSourceToSavedViewLauncher(ISerDataSource dataSource, SavedViewLauncherPosition savedViewLauncherPosition, ISerPlaybackState playbackState = null)
        {
            try
            {
                TabDefinitionModel tabDefinitionModel = CreateTabDefinitionModelForDataSource(dataSource, playbackState);

                SendTabToSavedViewLauncher(tabDefinitionModel, savedViewLauncherPosition);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        public void SendTabToSavedViewLauncher(ITabDefinitionModel tabDefinitionModel, SavedViewLauncherPosition savedViewLauncherPosition)
        {
            try
            {
                // The model is wrapped as a saved definition before the launcher is shown, so a
                // constructor failure stops the send before any window is opened.
                var savedTabDefinitionModel = new SavedTabDefinitionModel(tabDefinitionModel);
                // this will show the launcher if it is not visible, and bring its window to the top...
                if (_globalWindowManager.ShowSavedViewLauncherWindow(savedViewLauncherPosition) is SavedViewLauncherWindow savedViewLauncherWindow)
                {
                    // Nothing is added unless the window is a SavedViewLauncherWindow whose
                    // DataContext is the expected view model; otherwise the call ends silently.
                    if (savedViewLauncherWindow.DataContext is SavedViewLauncherWindowViewModel savedViewLauncherWindowViewModel)
                    {
                        savedViewLauncherWindowViewModel.AddToSavedViewsCollectionAndMakeSelected(savedTabDefinitionModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }
    }
}
