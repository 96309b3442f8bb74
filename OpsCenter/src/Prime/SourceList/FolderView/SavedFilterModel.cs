using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// An entry of the source list's saved-filter combo: the current filter, a saved filter, an empty slot, or the
    /// "new" and "clear" actions. Filter entries wrap the server's filter object.
    /// </summary>
    public class SavedFilterModel : SeObservableObject
    {
        private bool _isSelectable = true;

        public SavedFilterModel(SavedFilterModelType type)
        {
            Type = type;
            if (type == SavedFilterModelType.CurrentFilter || type == SavedFilterModelType.DefaultFilter)
            {
                SerSavedFilter = new SerSavedFilter();
            }
        }

        public SavedFilterModel(ISerSavedFilter filter) : this(SavedFilterModelType.SavedFilter)
        {
            SerSavedFilter = filter ?? new SerSavedFilter();
        }

        public SavedFilterModelType Type { get; }

        public ISerSavedFilter SerSavedFilter { get; }

        public string Name => SerSavedFilter?.Name ?? Type.ToString();

        public bool IsSelectable
        {
            get { return _isSelectable; }
            set { _isSelectable = value; NotifyPropertyChanged(); }
        }

        public string FilterText
        {
            get { return SerSavedFilter?.FilterText; }
            set { SerSavedFilter.FilterText = value; }
        }

        public string SiteIdFilter => SerSavedFilter?.SiteIdFilter;

        public int StatusFilter => SerSavedFilter?.StatusFilter ?? 0;

        public int RecordingFilter => SerSavedFilter?.RecordingFilter ?? 0;

        public int StreamingFilter => SerSavedFilter?.StreamingFilter ?? 0;

        public int OnScreenFilter => SerSavedFilter?.OnScreenFilter ?? 0;

        public int OnboardStorageFilter => SerSavedFilter?.OnboardStorageFilter ?? 0;

        public int TypeFilter => SerSavedFilter?.TypeFilter ?? 0;

        public List<string> TagIDs => SerSavedFilter?.TagIDs;

        /// <summary>
        /// True when no criterion differs from its default (no text, all sites, every list at its first entry, no tags).
        /// </summary>
        public bool IsEmptyFilter()
        {
            return string.IsNullOrEmpty(FilterText) && (string.IsNullOrEmpty(SiteIdFilter) || SiteIdFilter == "0") &&
                   StatusFilter == 0 && RecordingFilter == 0 && StreamingFilter == 0 && OnScreenFilter == 0 &&
                   OnboardStorageFilter == 0 && TypeFilter == 0 && (TagIDs == null || TagIDs.Count == 0);
        }
    }
}
