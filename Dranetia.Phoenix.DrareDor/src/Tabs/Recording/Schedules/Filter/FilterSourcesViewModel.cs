using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Recording.Schedules.Filter
{
    /// <summary>
    /// View-Model for the FilterSourcesView
    /// </summary>
    public class FilterSourcesViewModel : FilterBaseViewModel
    {
        private const string APPLICATION_NAME = "VxToolbox";
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IClientService _clientService;
        private IList<CollapsedTagsModel> _availableTags; //tags from the available sources

        //SourceType should not be null or "None".  SourceType is the enumeration type of the Source.
        private Enum _defaultSourceTypeValue;
        // The enumeration representing the Source's type.  It should not be null.
        private Enum _selectedSourceType;
        // The enumeration type of the Source as defined by SourceType
        private Type _sourceType;

        /// <summary>
        /// Gets a value for ClearSourceTypeFilterCommand
        /// </summary>
        public ICommand ClearSourceTypeFilterCommand { get; private set; }

        #region Private fields
        private string _filterOrHintText = String.Empty;

        private readonly ObservableCollection<ITagModel> _selectedTags = new ObservableCollection<ITagModel>();
        #endregion

        #region private fields for supporting collections

        private bool _enableTagFiltering = true;
        private bool _enableTypeFiltering = true;
        /// <summary>
        /// None is listed so the type picker offers a choice that means no type filter.
        /// </summary>
        private readonly List<Enum> _availableTypes = new List<Enum>()
        {
            DeviceType.None,
            DeviceType.AnalogCamera,
            DeviceType.Joystick
        };

        #endregion

        /// <summary>
        /// Initializes a new instance of FilterSourcesViewModel.
        /// </summary>
        /// <param name="windowMgr"></param>
        /// <param name="clientService"></param>
        public FilterSourcesViewModel(IGlobalWindowManager windowMgr, IClientService clientService)
        {
            _windowMgr = windowMgr;
            _clientService = clientService;
            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand, CanExecuteClearAllFilterCommand);
            // The CanExecute delegates are only re-queried when WPF's command manager asks, so
            // button state can lag behind property changes.
            ClearSourceTypeFilterCommand = new RelayCommand(ExecuteClearSourceTypeFilterCommand, CanExecuteClearSourceTypeFilterCommand); 
            FilterDetails = new FilterDataSourceModel();
            // Clear runs after FilterDetails is set so the model's Clear is reached;
            // SelectedSourceType becomes DefaultSourceTypeValue, which is still null here.
            Clear();
        }

        /// <summary>
        /// Gets a FilterDataSourceModel converted from the FilterDetails property.
        /// </summary>
        public FilterDataSourceModel FilterDataSourceModel =>
            FilterDetails as FilterDataSourceModel;

        /// <summary>
        /// Gets the localized list of device types available for filtering.
        /// </summary>
        public IList AvailableTypes =>
            EnumExtensions.GetLocalizedDescriptionList(typeof(DeviceType), _availableTypes);

        public IList AvailableStatus =>
            EnumExtensions.GetLocalizedDescriptionList(typeof(DeviceState));

        public IList AvailableTagFilterTypes =>
           EnumExtensions.GetLocalizedDescriptionList(typeof(TagFilterType));

        /// <summary>
        /// Collapsed Tags that are available for selection from the tag list
        /// OBS: That's only here due the tag selection special behavior - never do something like that again
        /// instead
        /// </summary>
        public IList<CollapsedTagsModel> AvailableTags
        {
            get => _availableTags;
            private set => Set(ref _availableTags, value);
        }

        /// <summary>
        /// View model property to store the evaluated text to filter the device
        /// </summary>
        public string FilterOrHintText
        {
            get => _filterOrHintText;
            set => Set(ref _filterOrHintText, value);
        }

        /// <summary>
        /// Enumeration representing the Source's type.  It should not be null.
        /// </summary>
        public Enum SelectedSourceType
        {
            get => _selectedSourceType;
            set
            {
                // SourceTypeFilterOn is derived, so it is raised by hand only when the selection
                // really changed.
                if (Set(ref _selectedSourceType, value))
                    NotifyPropertyChanged(nameof(SourceTypeFilterOn));
            }
        }

        /// <summary>
        /// A null selection counts as no filter here, matching a selection equal to the default.
        /// </summary>
        public bool SourceTypeFilterOn => SelectedSourceType != null && !SelectedSourceType.Equals(DefaultSourceTypeValue);

        /// <summary>
        /// View model property to store the tags selected for filtering
        /// </summary>
        public ObservableCollection<ITagModel> SelectedTags => _selectedTags;

        /// <summary>
        /// The enumeration type of the Source as defined by SourceType
        /// </summary>
        public Type SourceType
        {
            get => _sourceType;
            set
            {
                // AvailableSourceTypes is rebuilt from SourceType, so the list must be re-read
                // when the type changes.
                if (Set(ref _sourceType, value))
                    NotifyPropertyChanged(nameof(AvailableSourceTypes));
            }
        }

        /// <summary>
        /// SourceType should not be null or "None".  SourceType is the enumeration type of the Source.
        /// </summary>
        public Enum DefaultSourceTypeValue
        {
            get => _defaultSourceTypeValue;
            set => Set(ref _defaultSourceTypeValue, value);
        }

        /// <summary>
        /// Gets or sets if tag filtering is enabled.
        /// </summary>
        public bool EnableTagFiltering
        {
            get => _enableTagFiltering;
            set => Set(ref _enableTagFiltering, value);
        }

        /// <summary>
        /// Gets or sets if TYPE filtering is enabled.
        /// </summary>
        public bool EnableTypeFiltering
        {
            get => _enableTypeFiltering;
            set => Set(ref _enableTypeFiltering, value);
        }

        /// <summary>
        /// Gets or sets the filter delegate for allowable Source types
        /// </summary>
        public Predicate<object> SourceTypeListFilter { get; set; }

        /// <summary>
        /// Cleans up the view model and clears the filter.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            // Clear the filter details
            AvailableTags?.Clear();
            // Tags are emptied before the model so nothing bound to AvailableTags keeps showing
            // stale entries.
            FilterDataSourceModel?.Clear();
        }

        public void Clear()
        {
            FilterDataSourceModel?.Clear();
            SelectedSourceType = DefaultSourceTypeValue;
        }

        public void ClearTags()
        {
            FilterDataSourceModel?.ClearTagsDetails();
        }

        /// <summary>
        /// CanExecute method of ClearSourceTypeFilterCommand
        /// </summary>
        private bool CanExecuteClearSourceTypeFilterCommand()
        {
            return SourceTypeFilterOn;
        }

        /// <summary>
        /// Execute the ClearSourceTypeFilterCommand.
        /// It clears the source type selection.
        /// </summary>
        private void ExecuteClearSourceTypeFilterCommand()
        {
            SelectedSourceType = DefaultSourceTypeValue;
        }

        /// <summary>
        /// Command to return true if a clear all command can be executed.
        /// </summary>
        /// <returns></returns>
        private bool CanExecuteClearAllFilterCommand()
        {
            // FilterEnabled comes from the base class; the command is disabled whenever it reports
            // no filter.
            return FilterEnabled;
        }

        /// <summary>
        /// Command to clear all filter information from the filter box.
        /// </summary>
        private void ExecuteClearAllFilterCommand()
        {
            // Clear already sets the default source type; the explicit call keeps the clear-type
            // command's behaviour in step if either changes.
            Clear();
            ExecuteClearSourceTypeFilterCommand();
            // The view model's own tag collection is separate from the model's SelectedTags, so it
            // is cleared here too.
            SelectedTags.Clear();
            FilterOrHintText = null;
        }

        /// <summary>
        /// Async method used to load tags and other filter behavior
        /// </summary>
        /// <returns></returns>
        public async Task LoadFilterInfo()
        {
            // Tags are only loaded for a client service of this kind; otherwise AvailableTags
            // stays as it was, possibly null.
            if (_clientService is ISerenityClientService)
            {
                // GetTags is awaited before collapsing, so AvailableTags is set on the caller's
                // context after the call returns.
                var tags = TagFilterHelper.CollapseTags(await (_clientService as ISerenityClientService).GetTags());
                AvailableTags = tags;
            }
        }

        /// <summary>
        /// View model property to store the allowable device types
        /// </summary>
        public IList AvailableSourceTypes
        {
            get
            {
                // With no SourceType set, DataSourceType members are listed by default.
                var thisSourceType = SourceType ?? typeof(DataSourceType);
                return GetSourceTypeLabels(thisSourceType);
            }
        }

        /// <summary>
        /// Indicates whether this FilterViewModel is enabled or disabled
        /// </summary>
        /// <returns></returns>
        public bool IsFilterEnabled()
        {
            // A null selection counts as unfiltered, since the null-coalescing true is negated to
            // false.
            return
                !(SelectedSourceType?.Equals(DefaultSourceTypeValue) ?? true) ||
                !FilterOrHintText.IsNullOrEmpty() ||
                SelectedTags.Any();
        }

        /// <summary>
        /// Given a type of enumeration, descriptions of all members of that enumeration are returned, each bundled
        /// as a key-value pair, as a System.Collections.IList.  The description is available from the
        /// System.Collections.Generic.KeyValuePair's Value.  The enumeration itself is accessible through the Key.
        /// </summary>
        /// <param name="type">The enumeration type.  It should not be null.</param>
        /// <returns>An System.Collections.IList.  No nulls for either keys or values in the key-value pairs.</returns>
        public IList GetSourceTypeLabels(Type type)
        {
            // Enum.GetValues needs an enum type; a non-enum type throws ArgumentException from it.
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var list = new ArrayList();
            foreach (Enum item in Enum.GetValues(type))
            {
                // Without a SourceTypeListFilter every member is kept.
                if (SourceTypeListFilter?.Invoke(item) ?? true)
                {
                    var description = item.GetLocalizedDescription();
                    // Members with no localized description are left out so the list never shows
                    // blank labels.
                    if (!string.IsNullOrEmpty(description))
                        list.Add(new KeyValuePair<Enum, string>(item, description));
                }
            }
            var comparer = new SourceTypeComparer();
            // Sorting is by label text, ignoring case, not by enum value, so order follows the
            // current language.
            list.Sort(comparer);
            return list;
        }


        /// <summary>
        /// This class provides a comparer for comparing description labels of enumeration items.
        /// A comparer is required for sorting System.Collections.Generic.KeyValuePairs.
        /// </summary>
        private class SourceTypeComparer : IComparer
        {
            /// <summary>
            /// Comparer used for sorting System.Collections.Generic.KeyValuePair
            /// </summary>
            /// <param name="lhs">The left hand side of the compare.  It should not be null.</param>
            /// <param name="rhs">The right hand side of the compare.  It should not be null.
            /// SourceType LeftType = ((KeyValuePair&lt;Enum, string&gt;) lhs)
            /// SourceType RightType = ((KeyValuePair&lt;Enum, string&gt;) rhs)</param>
            /// <returns>Less than, 0, greater than 0.
            ///     0 == lhs == rhs
            ///     less than 0 == lhs &lt; rhs
            ///     greater than 0 == Lhs &gt; rhs</returns>
            int IComparer.Compare(object lhs, object rhs)
            {
                var leftOperand = (KeyValuePair<Enum, string>)lhs;
                var rightOperand = (KeyValuePair<Enum, string>)rhs;
                // The cast fails with InvalidCastException if the list holds anything but
                // KeyValuePair<Enum, string>.
                return new System.Collections.CaseInsensitiveComparer().Compare(leftOperand.Value, rightOperand.Value);
            }
        }
    }
}
