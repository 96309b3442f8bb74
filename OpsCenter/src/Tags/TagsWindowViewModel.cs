using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
            LoadTagsAsync().RunAsync();
        }

        /// <summary>The tags (not folder tags) linked to the given sources, or all of them when no source is given.</summary>
        public ObservableCollection<OCCTagModel> Tags { get; } = new ObservableCollection<OCCTagModel>();

        private async Task LoadTagsAsync()
        {
            var ids = DataSources.Select(d => d.ID).ToList();
            foreach (var system in SecurityManager.Repository.ConnectionStore.GetConnectedSystems())
            {
                foreach (var tag in await system.GetAllNonFolderTags())
                {
                    if (ids.Count == 0 || tag.LinkedResourceIds.Any(ids.Contains))
                    {
                        Tags.Add(new OCCTagModel(tag));
                    }
                }
            }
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
