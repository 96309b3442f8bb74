/*
 * Holds detail panel state for a selected camera: identity and hardware fields, recording targets,
 * watching users, statuses and tags, plus a snapshot and a PTZ lock query. Assigning DataSource
 * starts a tag reload from that source, which replaces the contents of Tags. Tags is registered
 * for cross-thread collection synchronization with a private lock. Section expansion flags map
 * inverted onto collapse settings held by the settings manager, so they persist there rather than
 * here. Launching the data source and loading tags log failures instead of throwing, and closing
 * is inherited from the details base.
 */
using System;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common.Logging;
using Common.ViewModel;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Prism.Commands;
using VxMap.UI.Infrastructure;
using VxMap.UI.Models;
using VxMap.UI.Services;
using System.Threading.Tasks;
using VxMap.VxAPI.Models;
using VxMap.UI.Resources;

namespace VxMap.UI.ViewModels
{
    public class CameraInfoViewModel : DetailsViewModel
    {
        private BitmapImage _snapshot;
        private ISerDataSource _dataSource;
        private readonly IApplicationModel _appModel;
        private readonly SettingsManager _settingsManager;
        private readonly ILogger _logger;

        public ICommand LaunchDataSourceCommand { get; }

        /// <summary>
        /// Lock object handed to WPF so that bindings on Tags can coordinate with changes made off
        /// the UI thread.
        /// </summary>
        private readonly object _tagsSyncLock = new object();
        private bool _isSnapshotLoading = true;

        /// <summary>
        /// None of the injected arguments is null-checked here.
        /// </summary>
        public CameraInfoViewModel(IApplicationModel appModel, ILogger logger, INavigationService navigationService, SettingsManager settingsManager) : base(navigationService)
        {
            _logger = logger;
            _appModel = appModel;
            _settingsManager = settingsManager;
            WatchedByUsers = new ObservableCollection<string>();
            RecordingTo = new ObservableCollection<DataStorageModel>();
            Statuses = new ObservableCollection<CameraStatusInfoModel>();
            Tags = new ObservableCollection<ISerTag>();
            LaunchDataSourceCommand = new DelegateCommand(LaunchDataSource);

            BindingOperations.EnableCollectionSynchronization(Tags, _tagsSyncLock);
        }

        /// <summary>
        /// The setter starts a tag reload on every assignment, even when the value is unchanged.
        /// The load task is not awaited, so the setter returns before the tags arrive.
        /// </summary>
        public ISerDataSource DataSource
        {
            get { return _dataSource; }
            set 
            { 
                Set(ref _dataSource, value);
                LoadTags();
            }
        }

        public String Name { get; set; }

        public Int32 Number { get; set; }

        public String Ip
        {
            get;set;
        }

        public String Id { get; set; }

        public ObservableCollection<DataStorageModel> RecordingTo { get; }

        public ObservableCollection<String> WatchedByUsers { get; }

        public String Model { get; set; }

        public String Serial { get; set; }

        public String SoftwareVersion { get; set; }

        public BitmapImage Snapshot
        {
            get { return _snapshot; }
            set { Set(ref _snapshot, value); }
        }

        public bool IsSnapshotLoading
        {
            get { return _isSnapshotLoading; }
            set { Set(ref _isSnapshotLoading, value); }
        }

        public Boolean IsOnline { get; set; }

        public Boolean IsPtz { get; set; }
        /// <summary>
        /// Returns false without contacting the server for non-PTZ cameras. Otherwise the result is
        /// the Locked flag of the controller fetched through DataSource.
        /// </summary>
        public async Task<bool> IsLocked()
        {
            return IsPtz && (await DataSource.GetPtzControllerFromServer()).Locked;
        }

        public ObservableCollection<CameraStatusInfoModel> Statuses { get; }

        public ObservableCollection<ISerTag> Tags { get; }

        /// <summary>
        /// The mapping is inverted: expanded true stores collapse false. These setters write the
        /// settings object directly and raise no change notification.
        /// </summary>
        public bool IsWatchedBySectionExpanded
        {
            get => !_settingsManager.Settings.CameraDetailsCollapseWatchedBy;
            set => _settingsManager.Settings.CameraDetailsCollapseWatchedBy = !value;
        }

        public bool IsTagSectionExpanded
        {
            get => !_settingsManager.Settings.CameraDetailsCollapseTags;
            set => _settingsManager.Settings.CameraDetailsCollapseTags = !value;
        }

        public bool IsDetailSectionExpanded
        {
            get => !_settingsManager.Settings.CameraDetailsCollapseDetails;
            set => _settingsManager.Settings.CameraDetailsCollapseDetails = !value;
        }

        /// <summary>
        /// Exceptions from launching by Id are logged and swallowed, so the command never throws
        /// into the UI.
        /// </summary>
        private void LaunchDataSource()
        {
            try
            {
                _appModel.LaunchContentById(Id);
            }
            catch(Exception ex)
            {
                _logger.Log(ex);
            }
        }

        /// <summary>
        /// Tags are cleared only after the fetch succeeds, so a failed fetch leaves the previous
        /// tags in place. Any failure inside the try, including one from a null DataSource, is
        /// logged.
        /// </summary>
        private async Task LoadTags()
        {
            try
            {
                var dsTags = await DataSource.GetTags();

                Tags.Clear();
                Tags.AddRange(dsTags);
            }
            catch(Exception ex)
            {
                _logger.Log(ex);
            }
        }
    }
}
