/*
 * Wraps an ID, a name and an availability flag as an observable item that satisfies ISourceTag.
 * SourceID, SourceName and SourceNameWithProperty read the backing fields of ID and Name, and the
 * icon name and property are always empty.
 */
using Dranetia.Phoenix.Common.ViewModel;
using System;

namespace Dranetia.Phoenix.DrareDor.Components.Dialogs
{
    public class UnavailableSelectedSourceModel : SeObservableObject, ISourceTag
    {
        private string _id;
        private string _name;
        private bool _isSourceAvailable;

        public string ID
        {
            get { return _id; }
            set { Set(ref _id, value, nameof(ID)); }
        }

        public bool IsSourceAvailable
        {
            get { return _isSourceAvailable; }
            set { Set(ref _isSourceAvailable, value, nameof(IsSourceAvailable)); }
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, nameof(Name)); }
        }

        /// <summary>
        /// Id of the Source
        /// </summary>
        public string SourceID => _id;

        /// <summary>
        /// Name of the Source
        /// </summary>
        public string SourceName => _name;

        public string SourceImageIconName => string.Empty;

        public string SourceNameWithProperty => _name;

        public string SourceProperty => string.Empty;

        public bool IsFilterByText(string filterText)
        {
            // Null or empty names and a null filter never match. Otherwise the trimmed filter is
            // searched case-insensitively in the name, so "  cam " matches "Lobby Camera". An
            // all-space filter trims to empty and so matches any non-empty name.
            return !string.IsNullOrEmpty(_name)
                && filterText != null
                && _name.IndexOf(filterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
