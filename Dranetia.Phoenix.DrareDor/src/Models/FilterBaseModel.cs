using Dranetia.Phoenix.Common.ViewModel;
using System.Text.RegularExpressions;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Base class for filter models.
    /// <para>
    /// Provides generic implementation of <see cref="FilterText"/> property which is shared between all derived models.</para>
    /// </summary>
    public class FilterBaseModel : SeObservableObject
    {
        /// <summary>
        /// Regular expression to determine if <see cref="FilterText"/> is dranetia5-style camera IP "#1", "#2", "#10", etc...
        /// </summary>
        private readonly Regex _specialCameraFilterRegex = new Regex(@"^#\d+");

        private string _filterOrHintText;

        public FilterBaseModel() { }

        /// <summary>
        /// Gets value indicating if any criteria is set by the end user
        /// </summary>
        public virtual bool IsFilterEnabled { get; }

        /// <summary>
        /// Gets value indicating if <see cref="FilterText"/> starts with a camera number such as "#1"
        /// </summary>
        public bool IsSpecialCameraNumberFilterText
        {
            // A null FilterText is treated as empty so the regex never gets null.
            get { return _specialCameraFilterRegex.IsMatch(FilterText ?? ""); }
        }

        /// <summary>
        /// Gets or sets text that the end user wants to use to filter the data
        /// </summary>
        public string FilterText { get { return _filterOrHintText; } set { base.Set(ref _filterOrHintText, value); } }

        /// <summary>
        /// Resets any custom values set by the end user to any filter
        /// <para>Resetting FilterText should be implemented only by the derived models.</para>
        /// </summary>
        public virtual void Clear() { }
    }
}
