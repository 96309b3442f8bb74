namespace VxMap.UI.Controls.TagSelector
{
    /// <summary>
    /// Special tag selector item for representing creation of a new tag.
    /// TagName changes every time the user makes text changes to the NewItemTemplate editor.
    /// </summary>
    public class NewTagSelectorItem : TagSelectorItem
    {
        /// <summary>
        /// Backing field for FilterText; setting it always raises PropertyChanged, even when the
        /// value is unchanged.
        /// </summary>
        private string _filterText;

        /// <summary>
        /// Starts with an empty tag name and a null second argument.
        /// </summary>
        public NewTagSelectorItem() : base("", null)
        {
        }

        /// <summary>
        /// TagName is changed every time the text changes in this editor.
        /// </summary>
        public string FilterText
        {
            get { return _filterText; }
            set
            {
                _filterText = value;
                NotifyPropertyChanged(nameof(FilterText));
            }
        }
    }
}
