/*
 * Code-behind that ties the export playlist control to its ExportViewModel. It follows DataContext
 * changes to hook PropertyChanged and hand this view to the view model, and it mirrors Loaded and
 * Unloaded into the view model's IsEnabled. It keeps the retrim clip selected, scrolled into view
 * and marked by one arrow adorner. Whenever RetrimClip changes, the size changes or the list
 * scrolls, UpdateRetrimListBoxItem looks up the clip's current ListBoxItem, stores it on the view
 * model, and then creates, moves or removes the adorner to match.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// The export playlist to assist in creating clips/bookmarks using either the legacy
  /// bookmark editor or the new clip trimmer for standalone export.
  /// </summary>
  public partial class ExportPlaylistView : UserControl
  {
    private RetrimArrowAdorner _retrimArrowAdorner;

    public ExportPlaylistView()
    {
      // Subscribed before InitializeComponent so that a DataContext assigned while the XAML loads
      // is still seen.
      DataContextChanged += ExportPlaylistView_DataContextChanged;
      InitializeComponent();

      // Context menus sit outside the control's visual tree, so they are given this control's name
      // scope to let names used inside them resolve.
      NameScope.SetNameScope(gearButton.DropDownContextMenu, NameScope.GetNameScope(this));
      NameScope.SetNameScope(clipsListView.ContextMenu, NameScope.GetNameScope(this));

      Loaded += ExportPlaylistView_Loaded;
      Unloaded += ExportPlaylistView_Unloaded;
      SizeChanged += ExportPlaylistView_SizeChanged;
    }

    /// <summary>
    /// Do localization
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ExportPlaylistView_Loaded(object sender, RoutedEventArgs e)
    {
      // The inlines are copied to a list before clearing and then re-added in the same order, so
      // the text block rebuilds the same content.
      var items = clipCountTextBlock.Inlines.ToList();
      clipCountTextBlock.Inlines.Clear();
      clipCountTextBlock.Inlines.AddRange(items);

      if (ViewModel != null)
      {
        ViewModel.IsEnabled = true;
      }
    }

    private void ExportPlaylistView_Unloaded(object sender, RoutedEventArgs e)
    {

      if (ViewModel != null)
      {
        ViewModel.IsEnabled = false;
      }
    }

    private void ExportPlaylistView_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      UpdateRetrimListBoxItem(true);
    }

    private void ExportPlaylistView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var previousViewModel = e.OldValue as ExportViewModel;
      if (previousViewModel != null)
      {
        previousViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        previousViewModel.IsEnabled = false;
      }

      var currentViewModel = e.NewValue as ExportViewModel;
      if (currentViewModel != null)
      {
        // Removing the handler first keeps a single subscription even when the same view model is
        // assigned again.
        currentViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        currentViewModel.PropertyChanged += ViewModel_PropertyChanged;
        currentViewModel.ExportPlaylistView = this;
        // Follows the control's current loaded state, since Loaded may already have fired before
        // this view model arrived.
        currentViewModel.IsEnabled = IsLoaded;
      }
    }

    private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (ViewModel == null)
        return;

      if (e.PropertyName.Equals("RetrimClip"))
      {
        if (ViewModel.RetrimClip != null)
        {
          clipsListView.ListBox.SelectedItem = ViewModel.RetrimClip;
          UpdateRetrimListBoxItem(true);
        }
        else
        {
          ViewModel.RetrimListBoxItem = null;
          UpdateRetrimClipAdornerArrow(null);
        }
      }
    }

    private void UpdateRetrimClipAdornerArrow(ListBoxItem item)
    {
      // the adorner cannot be kept in view model as it needs access to "this.FindResource(key)";
      var myAdornerLayer = AdornerLayer.GetAdornerLayer(this);
      
      //removing the adorner from adornerLayer if RetrimClip is null
      if (item == null)
      {
        // GetAdornerLayer returns null when no adorner decorator is above the control; the field
        // is cleared in either case.
        if (_retrimArrowAdorner != null && myAdornerLayer != null)
        {
          myAdornerLayer.Remove(_retrimArrowAdorner);
        }
        _retrimArrowAdorner = null;
      }
      else
      {
        //creating Retrim Arrow Adorner if it doesn't exist and add it to adornerLayer
        if (_retrimArrowAdorner == null)
        {
          // One adorner is reused; later calls only retarget it to the new container through Item.
          _retrimArrowAdorner = new RetrimArrowAdorner(this, item);
          _retrimArrowAdorner.Margin = new Thickness(2, 0, 0, 0);
          myAdornerLayer.Add(_retrimArrowAdorner);
        }
        else
        {
          //if _retrimArrowAdorner already exists we change its container
          _retrimArrowAdorner.Item = item;
        }
      }
    }

    private ExportViewModel ViewModel
    {
      get { return this.DataContext as ExportViewModel; }
    }

    /// <summary>
    /// Scrolling changes which container shows the retrim clip, so the arrow is retargeted without
    /// scrolling back.
    /// </summary>
    private void clipsListView_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      UpdateRetrimListBoxItem();
    }

    /// <summary>
    /// With scrollIntoView set, the selected item is scrolled into view first; on the RetrimClip
    /// path that item is the retrim clip. ContainerFromItem yields null when no container exists
    /// for the clip, such as when it is scrolled out of a virtualized list, and that removes the
    /// arrow until the clip is visible again.
    /// </summary>
    private void UpdateRetrimListBoxItem(bool scrollIntoView = false)
    {
      if (ViewModel != null && ViewModel.RetrimClip != null)
      {
        if (scrollIntoView)
        {
          clipsListView.ListBox.ScrollIntoView(clipsListView.ListBox.SelectedItem);
        }

        ViewModel.RetrimListBoxItem = clipsListView.PART_itemContainer.ItemContainerGenerator.ContainerFromItem(ViewModel.RetrimClip) as ListBoxItem;
        UpdateRetrimClipAdornerArrow(ViewModel.RetrimListBoxItem);
      }
    }
  }
}
