using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Tags
{
    /// <summary>
    /// The view model of the tags window: the tags of the given sources (none from the menus that manage all tags)
    /// and the folder tag tree, on tabs.
    /// </summary>
    public class TagsWindowViewModel : CommonViewModelBase
    {
        private int _selectedTabIndex;

        public TagsWindowViewModel(IList<ISerDataSource> dataSources, ISecurityManager securityManager, IGlobalWindowManager globalWindowManager,
            FolderTagsViewModel folderTagsViewModel)
        {
            DataSources = dataSources ?? new List<ISerDataSource>();
            SecurityManager = securityManager;
            GlobalWindowManager = globalWindowManager;
            FolderTagsViewModel = folderTagsViewModel;
            folderTagsViewModel?.LoadAsync().RunAsync();
        }

        public IList<ISerDataSource> DataSources { get; }

        public ISecurityManager SecurityManager { get; }

        public IGlobalWindowManager GlobalWindowManager { get; }

        public FolderTagsViewModel FolderTagsViewModel { get; }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(ref _selectedTabIndex, value); }
        }
    }
}
