/*
 * Holds the free-text filter and tag selection for a list and raises FilterChanged with both
 * whenever either changes. The available tags come from the repository through RefreshTags.
 * SelectedTags is observed directly, so any add, remove or clear triggers an event.
 * IsFilterEnabled is re-announced with each change, and the item counts are plain bound values set
 * by the consumer.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System;
using System.Linq;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using DataTypes.EventArgs;
using Dranetia.Serenity.Interfaces;
using VxMap.VxAPI.Services;
using VxMap.UI.Controls.TagSelector;

namespace VxMap.UI.ViewModels
{
    public class FilterViewModel : BaseViewModel
    {
        private readonly VxRepository _repo;
        private string _filterText;
        private int _totalItemCount;
        private int _displayItemCount;

        public event EventHandler<FilterEventArgs> FilterChanged;

        public FilterViewModel(VxRepository repo)
        {
            _repo = repo;
            Tags = new ObservableCollection<TagModel>();
            SelectedTags = new ObservableCollection<TagModel>();
            SelectedTags.CollectionChanged += SelectedTags_CollectionChanged;

            ClearFilterCommand = new SimpleCommand(ClearFilter);
        }

        public ObservableCollection<TagModel> Tags { get; }

        public ObservableCollection<TagModel> SelectedTags { get; }

        public SimpleCommand ClearFilterCommand { get; }

        public string FilterText
        {
            get { return _filterText; }
            set
            {
                // Null, empty and whitespace count as the same empty state, so switching between
                // them raises no event. For example, null to "" is ignored, but "a" to null goes
                // through.
                if (string.IsNullOrWhiteSpace(_filterText) && string.IsNullOrWhiteSpace(value))
                    return;

                if (Set(ref _filterText, value))
                {
                    OnFilterChanged();
                }
            }
        }

        public int TotalItemCount
        {
            get { return _totalItemCount; }
            set { Set(ref _totalItemCount, value); }
        }

        public int DisplayItemCount
        {
            get { return _displayItemCount; }
            set { Set(ref _displayItemCount, value); }
        }

        /// <summary>
        /// Tags is replaced only after the fetch returns. Each repository tag is wrapped in a new
        /// TagModel, so earlier instances, including any still in SelectedTags, are not reused.
        /// </summary>
        public async Task RefreshTags()
        {
            var tags = await _repo.GetTags();
            Tags.Clear();

            foreach (var tag in tags)
            {
                Tags.Add(new TagModel(tag));
            }
        }

        public bool IsFilterEnabled => !string.IsNullOrWhiteSpace(FilterText) || SelectedTags.Any();

        /// <summary>
        /// Clearing an ObservableCollection raises a Reset even when it is already empty, so
        /// SelectedTags.Clear always raises FilterChanged. One clear therefore yields one or two
        /// events.
        /// </summary>
        public void ClearFilter()
        {
            FilterText = null;
            SelectedTags.Clear();
            NotifyPropertyChanged(nameof(IsFilterEnabled));
        }

        protected virtual void OnFilterChanged()
        {
            // Tag names are copied into a new list, so handlers receive a snapshot that later
            // selection changes do not alter.
            var e = new FilterEventArgs(FilterText, (from t in SelectedTags
                                                     select t.Name).ToList());
            FilterChanged?.Invoke(this, e);
            NotifyPropertyChanged(nameof(IsFilterEnabled));
        }

        private void SelectedTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnFilterChanged();
        }
    }
}
