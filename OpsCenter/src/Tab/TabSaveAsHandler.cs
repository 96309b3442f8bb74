using System;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Unity;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Saves a tab under another name: while a header bar holds a tab, the tab's save-as requests open the
    /// save-as window over the header bar's window.
    /// </summary>
    public class TabSaveAsHandler
    {
        private TabViewModel _viewModel;
        private Window _ownerWindow;

        /// <summary>Follows the given tab (none when null) and owns the window it opens by the given window.</summary>
        public void SetViewModel(TabViewModel viewModel, Window ownerWindow)
        {
            Reset();
            _viewModel = viewModel;
            _ownerWindow = ownerWindow;
            if (_viewModel != null)
            {
                _viewModel.TabSaveAs += OnTabSaveAs;
            }
        }

        /// <summary>Stops following the tab.</summary>
        public void Reset()
        {
            if (_viewModel != null)
            {
                _viewModel.TabSaveAs -= OnTabSaveAs;
            }
            _viewModel = null;
            _ownerWindow = null;
        }

        private void OnTabSaveAs(object sender, EventArgs<TabSaveAsWindowViewModel> e)
        {
            ViewModelLocator.Container.Resolve<IGlobalWindowManager>().ShowTabSaveAsWindow(e.Parameter, _ownerWindow);
        }
    }
}
