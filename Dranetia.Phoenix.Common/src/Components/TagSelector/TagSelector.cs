using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    /// <summary>
    /// Lists the tags that can be picked (<see cref="AvailableItems"/>) and keeps the bound
    /// <see cref="SelectedTags"/> list equal to the ones the user has picked.
    /// </summary>
    public class TagSelector : ListBox
    {
        public static readonly DependencyProperty AvailableItemsProperty =
            DependencyProperty.Register(nameof(AvailableItems), typeof(IList), typeof(TagSelector),
                new FrameworkPropertyMetadata(null, (d, e) => ((TagSelector)d).ItemsSource = (IList)e.NewValue));

        public static readonly DependencyProperty SelectedTagsProperty =
            DependencyProperty.Register(nameof(SelectedTags), typeof(IList), typeof(TagSelector),
                new FrameworkPropertyMetadata(null, (d, e) => ((TagSelector)d).ShowSelectedTags()));

        private bool _updating;

        public TagSelector()
        {
            SelectionMode = SelectionMode.Multiple;
            DisplayMemberPath = nameof(ITagModel.Name);
        }

        public IList AvailableItems
        {
            get => (IList)GetValue(AvailableItemsProperty);
            set => SetValue(AvailableItemsProperty, value);
        }

        public IList SelectedTags
        {
            get => (IList)GetValue(SelectedTagsProperty);
            set => SetValue(SelectedTagsProperty, value);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ShowSelectedTags();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            IList tags = SelectedTags;
            if (_updating || tags == null)
            {
                return;
            }

            foreach (object removed in e.RemovedItems)
            {
                tags.Remove(removed);
            }
            foreach (object added in e.AddedItems)
            {
                if (!tags.Contains(added))
                {
                    tags.Add(added);
                }
            }
        }

        /// <summary>Selects in the list the tags that the bound list already holds.</summary>
        private void ShowSelectedTags()
        {
            _updating = true;
            try
            {
                UnselectAll();
                if (SelectedTags != null)
                {
                    foreach (object tag in SelectedTags)
                    {
                        if (Items.Contains(tag))
                        {
                            SelectedItems.Add(tag);
                        }
                    }
                }
            }
            finally
            {
                _updating = false;
            }
        }
    }
}
