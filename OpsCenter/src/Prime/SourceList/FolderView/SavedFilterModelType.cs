namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// What an entry of the saved-filter combo stands for.
    /// </summary>
    public enum SavedFilterModelType
    {
        None,
        CurrentFilter,
        DefaultFilter,
        SavedFilter,
        NewFilter,
        ClearSavedFilters
    }
}
