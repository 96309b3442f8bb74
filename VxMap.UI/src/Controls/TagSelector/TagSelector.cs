/*
 * A WPF tag-picking control. It shows the objects in the bound SelectedItems list as chips in a
 * templated ListBox, and lets the user add more from AvailableItems through a placeholder item
 * appended to the end of the chips. Each object is wrapped in a TagSelectorItem and kept in
 * VisibleItems. Replacing SelectedItems, or CollectionChanged events from it, are mirrored into
 * VisibleItems and refresh a filtered view of the AvailableItems that are not yet chosen; that
 * view's count decides whether an add session may start. Keyboard, focus, mouse and drop-down
 * events arrive through SimpleCommand instances and preview handlers, which move selection and
 * focus between chips, open and close the placeholder, and show or hide delete buttons through a
 * delayer and time thresholds. IsReadOnly blocks most of the paths that change anything, and the
 * ListBox property resolves the template part lazily, so the navigation helpers expect the
 * template to be applied.
 */
namespace VxMap.UI.Controls.TagSelector
{
    using Common.Command;
    using Dranetia.Phoenix.Common.Behaviors;
    using Dranetia.Phoenix.Common.Components.ComboBoxes;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
    using Dranetia.Phoenix.Common.Threading;
    using DispatcherWrapper = Dranetia.Phoenix.Common.Instrumentation.Dispatcher.DispatcherWrapper;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// The template must provide a ListBox named PART_ListBox. The ListBox property fetches it by
    /// that name, and the keyboard and focus helpers dereference it without a null check.
    /// </summary>
    [TemplatePart(Name = "PART_ListBox", Type = typeof(ListBox))]
    public class TagSelector : Control, INotifyPropertyChanged, ICustomizeIgnoreMouseWheelBehavior
    {
        /// <summary>
        /// Replacing this list rebuilds the filtered view of remaining items. Changes inside the
        /// same list show up only when that view is refreshed, which happens on every SelectedItems
        /// change.
        /// </summary>
        public static readonly DependencyProperty AvailableItemsProperty = DependencyProperty.Register("AvailableItems",
                                                                                                       typeof(IList),
                                                                                                       typeof(TagSelector),
                                                                                                       new FrameworkPropertyMetadata(AvailableItemsPropertyChanged));

        /// <summary>
        /// The control changes this list directly through Add, Remove and Clear, so the bound list
        /// must be writable. If it implements INotifyCollectionChanged, the control subscribes to
        /// keep the chips in step.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems",
                                                                                                      typeof(IList),
                                                                                                      typeof(TagSelector),
                                                                                                      new FrameworkPropertyMetadata(SelectedItemsPropertyChanged));

        /// <summary>
        /// The key stays private so only this control can assign VisibleItems. It is registered in
        /// the static constructor, which also fills VisibleItemsProperty from it.
        /// </summary>
        private static readonly DependencyPropertyKey VisibleItemsPropertyKey;
        public static readonly DependencyProperty VisibleItemsProperty;

        /// <summary>
        /// Defaults to false. The throttle in the CLR setter applies only when code sets the
        /// property; bindings and direct SetValue calls bypass it.
        /// </summary>
        public static readonly DependencyProperty ShowItemDeleteButtonsProperty = DependencyProperty.Register("ShowItemDeleteButtons",
                                                                                                               typeof(bool),
                                                                                                               typeof(TagSelector),
                                                                                                               new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The Loaded handler forces this to false whenever the host window moves or is resized.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register("HeaderText",
                                                                                                   typeof(string),
                                                                                                   typeof(TagSelector),
                                                                                                   new FrameworkPropertyMetadata());

        public static readonly DependencyProperty BackgroundTextProperty = DependencyProperty.Register("BackgroundText",
                                                                                                       typeof(string),
                                                                                                       typeof(TagSelector),
                                                                                                       new FrameworkPropertyMetadata());

        /// <summary>
        /// Defaults to an empty string rather than null, so the template's text binding has a value
        /// before anything is set.
        /// </summary>
        public static readonly DependencyProperty NoItemsFoundTextProperty = DependencyProperty.Register("NoItemsFoundText",
                                                                                                         typeof(string),
                                                                                                         typeof(TagSelector),
                                                                                                         new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty HeaderBarVisibleProperty = DependencyProperty.Register("HeaderBarVisible",
                                                                                                         typeof(bool),
                                                                                                         typeof(TagSelector),
                                                                                                         new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Read by the keyboard, focus, mouse and command handlers. While it is true, the
        /// ShowItemDeleteButtons setter stores false whatever value is requested.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Supplied by the host. It is invoked through InternalCreatePersonalTagCommand after the
        /// placeholder is removed, with the string parameter passed on unchanged.
        /// </summary>
        public static readonly DependencyProperty CreatePersonalTagCommandProperty =
            DependencyProperty.Register("CreatePersonalTagCommand", typeof(SimpleCommand<string>), typeof(TagSelector), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Supplied by the host. It is invoked through InternalCreateGlobalTagCommand in the same
        /// way as the personal variant.
        /// </summary>
        public static readonly DependencyProperty CreateGlobalTagCommandProperty = DependencyProperty.Register("CreateGlobalTagCommand",
                                                                                                               typeof(SimpleCommand<string>),
                                                                                                               typeof(TagSelector),
                                                                                                               new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Together with CanAddGlobalTag or CanAddPersonalTag, this lets StartNewItemCommand run
        /// even when no available items remain to pick.
        /// </summary>
        public static readonly DependencyProperty CreateTagButtonsVisibleProperty = DependencyProperty.Register("CreateTagButtonsVisible",
                                                                                                                typeof(bool),
                                                                                                                typeof(TagSelector),
                                                                                                                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CanAddGlobalTagProperty =
            DependencyProperty.Register("CanAddGlobalTag", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CanAddPersonalTagProperty =
            DependencyProperty.Register("CanAddPersonalTag", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ShowItemContextMenuProperty =
            DependencyProperty.Register("ShowItemContextMenu", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty DeleteTagCommandProperty = DependencyProperty.Register("DeleteTagCommand",
                                                                                                         typeof(SimpleCommand<TagSelectorItem>),
                                                                                                         typeof(TagSelector),
                                                                                                         new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Optional extra predicate, applied last in RemainingAvailableItemsFilter; null adds no
        /// restriction. No change callback is registered, so a new predicate takes effect at the
        /// next refresh of the remaining-items view.
        /// </summary>
        public static readonly DependencyProperty AvailableItemsCustomFilterProperty = DependencyProperty.Register("AvailableItemsCustomFilter",
                                                                                                                   typeof(Func<object, bool>),
                                                                                                                   typeof(TagSelector));

        /// <summary>
        /// When false, items whose ITagModel.IsOwnedByAnotherUser is true are left out of the
        /// remaining items. Objects that are not ITagModel are not affected.
        /// </summary>
        public static readonly DependencyProperty ShowTagsOwnedByAnotherUserProperty = DependencyProperty.Register("ShowTagsOwnedByAnotherUser",
                                                                                                                   typeof(bool),
                                                                                                                   typeof(TagSelector),
                                                                                                                   new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register("HeaderBackground",
                                                                                                         typeof(Brush),
                                                                                                         typeof(TagSelector),
                                                                                                         new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ListBoxStyleProperty = DependencyProperty.Register("ListBoxStyle",
                                                                                                     typeof(Style),
                                                                                                     typeof(TagSelector),
                                                                                                     new FrameworkPropertyMetadata());

        public static readonly DependencyProperty ClearButtonStyleProperty = DependencyProperty.Register("ClearButtonStyle",
                                                                                                          typeof(Style),
                                                                                                          typeof(TagSelector),
                                                                                                          new FrameworkPropertyMetadata());

        /// <summary>
        /// Attached style slot with no default, read and written through the static accessors
        /// below.
        /// </summary>
        public static readonly DependencyProperty DeleteButtonStyleProperty = DependencyProperty.RegisterAttached("DeleteButtonStyle", typeof(Style), typeof(TagSelector), new FrameworkPropertyMetadata());

        /// <summary>
        /// Registered with Inherits, so a value set on the selector flows down to descendant
        /// elements such as item templates unless they set their own value.
        /// </summary>
        public static readonly DependencyProperty ShowGlobalTagImageProperty = DependencyProperty.RegisterAttached("ShowGlobalTagImage",
                                                                                                                    typeof(bool),
                                                                                                                    typeof(TagSelector),
                                                                                                                    new FrameworkPropertyMetadata(false,
                                                                                                                                                  FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Inheritable like ShowGlobalTagImage, but it defaults to true, so images show unless
        /// someone turns them off.
        /// </summary>
        public static readonly DependencyProperty ShowTagImagesProperty = DependencyProperty.RegisterAttached("ShowTagImages",
                                                                                                               typeof(bool),
                                                                                                               typeof(TagSelector),
                                                                                                               new FrameworkPropertyMetadata(true,
                                                                                                                                             FrameworkPropertyMetadataOptions.Inherits));


        /// <summary>
        /// Attached image slots with no default, read through the static Get accessors wherever the
        /// template needs them.
        /// </summary>
        public static readonly DependencyProperty GlobalTagImageProperty = DependencyProperty.RegisterAttached("GlobalTagImage", typeof(ImageSource), typeof(TagSelector), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty FolderTagImageProperty = DependencyProperty.RegisterAttached("FolderTagImage", typeof(ImageSource), typeof(TagSelector), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty MyTagImageProperty = DependencyProperty.RegisterAttached("MyTagImage", typeof(ImageSource), typeof(TagSelector), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty UserTagImageProperty = DependencyProperty.RegisterAttached("UserTagImage", typeof(ImageSource), typeof(TagSelector), new FrameworkPropertyMetadata());


        /// <summary>
        /// Registered as attached but also exposed as an instance property. When true, items whose
        /// IsFolderTag is true are left out of the remaining items.
        /// </summary>
        public static readonly DependencyProperty FolderTagsDisabledProperty =
            DependencyProperty.RegisterAttached("FolderTagsDisabled", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// One placeholder instance is reused for every add session. Whether it is in VisibleItems
        /// is exactly what IsNewTagSelectorItemVisible tests, and its FilterText carries the text
        /// that started the session.
        /// </summary>
        private readonly NewTagSelectorItem _newTagSelectedItem = new NewTagSelectorItem();
        /// <summary>
        /// Filtered view over AvailableItems. It is null while AvailableItems is null, and in that
        /// case CanExecuteStartNewItemCommand treats items as available.
        /// </summary>
        private CollectionView _remainingAvailableItemsView;

        /// <summary>
        /// Latest hover state from IsMouseOverChangedCommand. The deferred lambdas read this field
        /// when they run, so they apply the value current at that moment, not the one at queue
        /// time.
        /// </summary>
        private bool _isMouseOver;

        /// <summary>
        ///     Used to enforce a delay when setting ShowItemDeleteButtons = false.  This fixes problems
        ///     that can occur as DropDown's open/close (via mouse leaving / mouse entering).
        /// </summary>
        private ActionDelayer _delayer = new ActionDelayer(TimeSpan.FromMilliseconds(100), false, true);

        /// <summary>
        /// GotFocus starts an add session by itself only after this moment. Item removal and every
        /// drop-down open or close push it 500 ms ahead.
        /// </summary>
        private DateTime _nextAllowAutoDropDownOnFocusTime = DateTime.UtcNow;
        /// <summary>
        /// Until this moment, requests to show delete buttons are dropped. After an Enter selection
        /// reopens the placeholder, it is set one second ahead.
        /// </summary>
        private DateTime _nextAllowShowItemDeleteButtons = DateTime.UtcNow;

        private ListBox _listBox;
        /// <summary>
        /// The FilterSelectorBox inside the placeholder's container, reported by
        /// NewItemSelectorLoadedCommand. It is cleared whenever the placeholder is added or
        /// removed, so a box from an earlier session is never reopened.
        /// </summary>
        private FilterSelectorBox _activeNewItemSelector;
        /// <summary>
        /// True only during the synchronous close in ExecuteItemContainerSizeChanged. It keeps that
        /// programmatic close from ending the add session or toggling the delete buttons.
        /// </summary>
        private bool _ignoreIsDropDownOpenChanges;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Registers the read-only VisibleItems property. It also points DefaultStyleKey at this
        /// type, so WPF looks up the control's default style and template by TagSelector.
        /// </summary>
        static TagSelector()
        {
            VisibleItemsPropertyKey = DependencyProperty.RegisterReadOnly("VisibleItems",
                                                                          typeof(IList<TagSelectorItem>),
                                                                          typeof(TagSelector),
                                                                          new FrameworkPropertyMetadata());

            VisibleItemsProperty = VisibleItemsPropertyKey.DependencyProperty;

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TagSelector), new FrameworkPropertyMetadata(typeof(TagSelector)));
        }

        /// <summary>
        /// Raised by RemoveNewTagSelectorItem each time the placeholder actually leaves
        /// VisibleItems, whether through Escape, a selection, tag creation or the drop-down
        /// closing.
        /// </summary>
        public event EventHandler NewItemSelectorClosed;

        /// <summary>
        /// Creates the command objects the template binds to and an empty VisibleItems collection
        /// owned by this instance. It also hooks the preview key, text input and focus events on
        /// the control itself, so input inside the control reaches these handlers before child
        /// elements act on it.
        /// </summary>
        public TagSelector()
        {
            RemoveItemCommand = new SimpleCommand<TagSelectorItem>(ExecuteRemoveItemCommand, CanExecuteRemoveItemCommand);
            StartNewItemCommand = new SimpleCommand<string>(ExecuteStartNewItemCommand, CanExecuteStartNewItemCommand);
            NewItemSelectedCommand = new SimpleCommand<ItemSelectedEventArgs>(ExecuteNewItemSelectedCommand);
            ClearSelectedCommand = new SimpleCommand(ExecuteClearSelectedCommand, CanExecuteClearSelectedCommand);
            IsMouseOverChangedCommand = new SimpleCommand<bool>(ExecuteIsMouseOverChangedCommand);
            IsDropDownOpenChangedCommand = new SimpleCommand<bool>(ExecuteIsDropDownOpenChangedCommand);
            NewItemSelectorLoadedCommand = new SimpleCommand<RoutedEventArgs>(ExecuteNewItemSelectorLoadedCommand);
            ItemContainerSizeChanged = new SimpleCommand<SizeChangedEventArgs>(ExecuteItemContainerSizeChanged);
            InternalCreatePersonalTagCommand = new SimpleCommand<string>(ExecuteInternalCreatePersonalTagCommand);
            InternalCreateGlobalTagCommand = new SimpleCommand<string>(ExecuteInternalCreateGlobalTagCommand);
            MouseDownOnEmptySpaceCommand = new SimpleCommand<MouseButtonEventArgs>(ExecuteMouseDownOnEmptySpaceCommand);

            VisibleItems = new ObservableCollection<TagSelectorItem>();

            // Exposes the same predicate the remaining-items view uses, so callers of
            // AvailableItemsFilter see exactly the items the control would offer.
            AvailableItemsFilter = RemainingAvailableItemsFilter;

            PreviewKeyDown += TagSelector_PreviewKeyDown;
            GotFocus += TagSelector_GotFocus;
            PreviewTextInput += TagSelector_PreviewTextInput;

            Loaded += TagSelector_Loaded;
        }

        /// <summary>
        /// Collapses IsExpanded when the hosting window moves or is resized. If the control has no
        /// Window ancestor, it returns without hooking anything.
        /// </summary>
        private void TagSelector_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);

            if (w == null)
            {
                return;
            }

            w.LocationChanged += (s, args) =>
                                 {
                                     IsExpanded = false;
                                 };

            w.SizeChanged += (s, args) =>
                             {
                                 IsExpanded = false;
                             };
        }

        /// <summary>
        /// The template binds to this wrapper rather than to CreatePersonalTagCommand, so that the
        /// placeholder is removed before the host command runs.
        /// </summary>
        public SimpleCommand<string> InternalCreatePersonalTagCommand { get; private set; }

        public SimpleCommand<string> InternalCreateGlobalTagCommand { get; private set; }

        /// <summary>
        /// Removes the placeholder without moving focus, so NewItemSelectorClosed fires before the
        /// host's command. The host command runs only if it is set and can execute.
        /// </summary>
        private void ExecuteInternalCreateGlobalTagCommand(string parameter)
        {
            RemoveNewTagSelectorItem(false);

            CreateGlobalTagCommand?.ExecuteIfCan(parameter);
        }

        private void ExecuteInternalCreatePersonalTagCommand(string parameter)
        {
            RemoveNewTagSelectorItem(false);

            CreatePersonalTagCommand?.ExecuteIfCan(parameter);
        }

        /// <summary>
        /// The instance overload receives the new value and the old value, each cast to IList. A
        /// value that is not an IList arrives as null.
        /// </summary>
        private static void AvailableItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TagSelector)
                .AvailableItemsPropertyChanged(e.NewValue as IList, e.OldValue as IList);
        }

        public IList AvailableItems
        {
            get { return (IList)GetValue(AvailableItemsProperty); }
            set { SetValue(AvailableItemsProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance overload, which moves the collection subscription and rebuilds
        /// the chips.
        /// </summary>
        private static void SelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TagSelector).SelectedItemsPropertyChanged(e.NewValue as IList, e.OldValue as IList);
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Holds the chip wrappers and, during an add session, the placeholder at the end. The
        /// collection is assigned once in the constructor and otherwise changed only in place.
        /// </summary>
        public IList<TagSelectorItem> VisibleItems
        {
            get { return (IList<TagSelectorItem>)GetValue(VisibleItemsProperty); }
            private set { SetValue(VisibleItemsPropertyKey, value); }
        }
        public bool ShowItemDeleteButtons
        {
            get { return (bool)GetValue(ShowItemDeleteButtonsProperty); }
            set
            {
                // In read-only mode the stored value is forced to false, so delete buttons never
                // appear. Showing is also dropped while the throttle window is open; for example,
                // if an Enter selection set it to now plus 1 s, a hover 300 ms later leaves the
                // buttons hidden, while hiding is always applied.
                if (!IsReadOnly)
                {
                    // When setting to true, throttle this frequently triggered event
                    if (value && DateTime.UtcNow < _nextAllowShowItemDeleteButtons)
                    {
                        return;
                    }

                    SetValue(ShowItemDeleteButtonsProperty, value);
                }
                else
                {
                    SetValue(ShowItemDeleteButtonsProperty, false);
                }
            }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public string BackgroundText
        {
            get { return (string)GetValue(BackgroundTextProperty); }
            set { SetValue(BackgroundTextProperty, value); }
        }

        public string NoItemsFoundText
        {
            get { return (string)GetValue(NoItemsFoundTextProperty); }
            set { SetValue(NoItemsFoundTextProperty, value); }
        }

        public bool HeaderBarVisible
        {
            get { return (bool)GetValue(HeaderBarVisibleProperty); }
            set { SetValue(HeaderBarVisibleProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public SimpleCommand<string> CreatePersonalTagCommand
        {
            get { return (SimpleCommand<string>)GetValue(CreatePersonalTagCommandProperty); }
            set { SetValue(CreatePersonalTagCommandProperty, value); }
        }

        public SimpleCommand<string> CreateGlobalTagCommand
        {
            get { return (SimpleCommand<string>)GetValue(CreateGlobalTagCommandProperty); }
            set { SetValue(CreateGlobalTagCommandProperty, value); }
        }

        public bool CreateTagButtonsVisible
        {
            get { return (bool)GetValue(CreateTagButtonsVisibleProperty); }
            set { SetValue(CreateTagButtonsVisibleProperty, value); }
        }

        public bool CanAddGlobalTag
        {
            get { return (bool)GetValue(CanAddGlobalTagProperty); }
            set { SetValue(CanAddGlobalTagProperty, value); }
        }

        public bool CanAddPersonalTag
        {
            get { return (bool)GetValue(CanAddPersonalTagProperty); }
            set { SetValue(CanAddPersonalTagProperty, value); }
        }

        public bool ShowItemContextMenu
        {
            get { return (bool)GetValue(ShowItemContextMenuProperty); }
            set { SetValue(ShowItemContextMenuProperty, value); }
        }

        public SimpleCommand<TagSelectorItem> DeleteTagCommand
        {
            get { return (SimpleCommand<TagSelectorItem>)GetValue(DeleteTagCommandProperty); }
            set { SetValue(DeleteTagCommandProperty, value); }
        }

        public Func<object, bool> AvailableItemsCustomFilter
        {
            get { return (Func<object, bool>)GetValue(AvailableItemsCustomFilterProperty); }
            set { SetValue(AvailableItemsCustomFilterProperty, value); }
        }

        public bool ShowTagsOwnedByAnotherUser
        {
            get { return (bool)GetValue(ShowTagsOwnedByAnotherUserProperty); }
            set { SetValue(ShowTagsOwnedByAnotherUserProperty, value); }
        }

        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public Style ListBoxStyle
        {
            get { return (Style)GetValue(ListBoxStyleProperty); }
            set { SetValue(ListBoxStyleProperty, value); }
        }

        public Style ClearButtonStyle
        {
            get { return (Style)GetValue(ClearButtonStyleProperty); }
            set { SetValue(ClearButtonStyleProperty, value); }
        }

        public static Style GetDeleteButtonStyle(DependencyObject obj)
        {
            return (Style)obj.GetValue(DeleteButtonStyleProperty);
        }

        public static void SetDeleteButtonStyle(DependencyObject obj, Style value)
        {
            obj.SetValue(DeleteButtonStyleProperty, value);
        }
        
        public static bool GetShowGlobalTagImage(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowGlobalTagImageProperty);
        }

        public static void SetShowGlobalTagImage(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowGlobalTagImageProperty, value);
        }


        public static bool GetShowTagImages(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowTagImagesProperty);
        }

        public static void SetShowTagImages(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowTagImagesProperty, value);
        }


        public static ImageSource GetGlobalTagImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(GlobalTagImageProperty);
        }

        public static void SetGlobalTagImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(GlobalTagImageProperty, value);
        }

        public static ImageSource GetFolderTagImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(FolderTagImageProperty);
        }

        public static void SetFolderTagImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(FolderTagImageProperty, value);
        }

        public static ImageSource GetMyTagImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(MyTagImageProperty);
        }

        public static void SetMyTagImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(MyTagImageProperty, value);
        }

        public static ImageSource GetUserTagImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(UserTagImageProperty);
        }

        public static void SetUserTagImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(UserTagImageProperty, value);
        }


        public bool FolderTagsDisabled
        {
            get { return (bool)GetValue(FolderTagsDisabledProperty); }
            set { SetValue(FolderTagsDisabledProperty, value); }
        }

        /// <summary>
        /// Typing a letter or digit while no add session is open starts one, using the typed text
        /// as the placeholder's FilterText. The input is marked handled, so the character is
        /// consumed here. Only the first character of the text is checked.
        /// </summary>
        private void TagSelector_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (IsReadOnly)
            {
                return;
            }

            if (!IsNewTagSelectorItemVisible &&
                !string.IsNullOrWhiteSpace(e.Text) &&
                char.IsLetterOrDigit(e.Text[0]) &&
                StartNewItemCommand.CanExecute(e.Text))
            {
                StartNewItemCommand.Execute(e.Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Works in two modes. While the placeholder is shown, only Escape is handled here;
        /// otherwise the keys drive chip navigation, deletion and the start of an add session.
        /// </summary>
        private void TagSelector_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsReadOnly)
            {
                return;
            }

            if (this.IsNewTagSelectorItemVisible)
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        // Removes the placeholder and moves focus to the chip on its left. It then
                        // clears the ListBox selection so no chip stays highlighted.
                        RemoveNewTagSelectorItem(true);
                        ListBox.SelectedItems.Clear();
                        e.Handled = true;
                        break;
                    default:
                        // Handled by NewItemSelectorBox
                        break;
                }
            }
            else
            {
                switch (e.Key)
                {
                    // Return and Space start an add session with no filter text, but only when
                    // StartNewItemCommand allows it; otherwise the key is not handled.
                    case Key.Return:
                    case Key.Space:
                        if (StartNewItemCommand.CanExecute(null))
                        {
                            StartNewItemCommand.Execute(null);
                            e.Handled = true;
                        }

                        break;

                    case Key.Back:
                    case Key.Delete:
                        // Selected chips are copied to a list first, because removing them changes
                        // the ListBox selection while the loop runs. With nothing selected, the
                        // first press only selects the last chip, so a second press deletes it.
                        if (ListBox.SelectedItems.Count > 0)
                        {
                            foreach (var item in ListBox.SelectedItems.OfType<TagSelectorItem>().ToList())
                            {
                                RemoveItem(item);
                            }

                            e.Handled = true;
                        }
                        else
                        {
                            SelectAndFocusLastItem();
                            e.Handled = true;
                        }

                        break;
                }

                if (!e.Handled)
                {
                    // Arrow keys are handled only when Shift is not held down; with Shift down
                    // they are left to the ListBox.
                    if (!Dranetia.Phoenix.UI.Util.Keyboard.KeysDown.IsShiftKeyHeldDown())
                    {
                        // Only key handling is left

                        switch (e.Key)
                        {
                            case Key.Right:
                                // From the last chip, Right starts an add session. Otherwise it
                                // first turns the focused container into the selection if nothing
                                // is selected, then steps right. If neither works, it selects the
                                // last chip.
                                if (ListBox.SelectedItem != null && VisibleItems.Count > 0  && ListBox.SelectedItem == (object)VisibleItems.LastOrDefault())
                                {
                                    // Last item selected.

                                    // Move to create item
                                    if (StartNewItemCommand.CanExecute(null))
                                    {
                                        StartNewItemCommand.Execute(null);
                                        e.Handled = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (ListBox.SelectedItem == null)
                                    {
                                        if (SelectFocusedItem())
                                        {
                                            e.Handled = true;
                                            break;
                                        }
                                    }

                                    if (FocusNextItem(ListBox.SelectedItem as TagSelectorItem, FocusNavigationDirection.Right, true) != null)
                                    {
                                        e.Handled = true;
                                        break;
                                    }
                                    
                                    if (SelectAndFocusLastItem())
                                    {
                                        e.Handled = true;
                                        break;
                                    }
                                    
                                }

                                break;

                            case Key.Left:
                            {
                                // Same steps as Right but moving left. If stepping fails and there
                                // are chips, the result of selecting the first chip decides
                                // whether the key counts as handled.
                                if (ListBox.SelectedItem == null)
                                {
                                    if (SelectFocusedItem())
                                    {
                                        e.Handled = true;
                                        break;
                                    }
                                }

                                if (FocusNextItem(ListBox.SelectedItem as TagSelectorItem, FocusNavigationDirection.Left, true) != null)
                                {
                                    e.Handled = true;
                                    break;
                                }

                                if (VisibleItems.Count > 0)
                                {
                                    e.Handled = SelectAndFocusItem(VisibleItems.FirstOrDefault());
                                    break;
                                }
                            }

                                break;

                            case Key.Up:
                            case Key.Down:
                                // Up and Down only turn the focused container into the selection
                                // when nothing is selected; otherwise they are not handled here.
                                if (ListBox.SelectedItem == null)
                                {
                                    e.Handled = SelectFocusedItem();
                                }

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and leaves the selection alone when the item has no generated container,
        /// for example before its container has been created.
        /// </summary>
        private bool SelectAndFocusItem(TagSelectorItem item)
        {
            if (ListBox.ItemContainerGenerator.ContainerFromItem(item) is ListBoxItem itemContainer)
            {
                ListBox.SelectedItems.Clear();
                itemContainer.IsSelected = true;
                itemContainer.Focus();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Makes the keyboard-focused ListBoxItem the only selection, without changing focus. It
        /// returns false when focus is not on a ListBoxItem.
        /// </summary>
        private bool SelectFocusedItem()
        {
            if (Keyboard.FocusedElement is ListBoxItem itemContainer)
            {
                ListBox.SelectedItems.Clear();
                itemContainer.IsSelected = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works on ListBox.Items, so when an add session is open its last container is the
        /// placeholder's.
        /// </summary>
        private bool SelectAndFocusLastItem()
        {
            if (ListBox.Items.Count > 0)
            {
                if (ListBox.ItemContainerGenerator.ContainerFromIndex(ListBox.Items.Count - 1) is ListBoxItem lastItemContainer)
                {
                    ListBox.SelectedItems.Clear();
                    lastItemContainer.IsSelected = true;
                    lastItemContainer.Focus();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The index is clamped at both ends, so stepping past either end refocuses the same
        /// container and still returns it. For example, with 3 chips and the item at index 2, Right
        /// gives 3, clamped to 2. For an item not in VisibleItems, IndexOf gives -1: Left gives -2,
        /// clamped to 0, and Right gives 0. VisibleItems indices are passed to ContainerFromIndex,
        /// so they match only while the ListBox shows VisibleItems in order.
        /// </summary>
        private ListBoxItem FocusNextItem(TagSelectorItem item, FocusNavigationDirection direction, bool selectItem = false)
        {
            if (item == null)
            {
                return null;
            }

            int curIndex = VisibleItems.IndexOf(item);

            int nextIndex;
            switch (direction)
            {
                case FocusNavigationDirection.Left:
                    nextIndex = curIndex - 1;
                    if (nextIndex < 0)
                    {
                        nextIndex = 0;
                    }

                    break;
                case FocusNavigationDirection.Right:
                    nextIndex = curIndex + 1;
                    if (nextIndex > VisibleItems.Count - 1)
                    {
                        nextIndex = VisibleItems.Count - 1;
                    }

                    break;
                case FocusNavigationDirection.First:
                    nextIndex = 0;
                    break;
                case FocusNavigationDirection.Last:
                    nextIndex = VisibleItems.Count - 1;
                    break;
                default:
                    // Up, Down, Next and Previous are rejected; only Left, Right, First and Last
                    // have a meaning here.
                    throw new ArgumentException("Invalid FocusNavigationDirection");
            }

            // Guards the empty case, where Count - 1 is -1 and no index can be valid.
            if (nextIndex >= 0 && nextIndex <= VisibleItems.Count - 1)
            {
                if (ListBox.ItemContainerGenerator.ContainerFromIndex(nextIndex) is ListBoxItem nextItemContainer)
                {
                    nextItemContainer.Focus();
                    if (selectItem)
                    {
                        ListBox.SelectedItems.Clear();
                        nextItemContainer.IsSelected = true;
                    }

                    return nextItemContainer;
                }
            }

            return null;
        }

        public SimpleCommand<string> StartNewItemCommand { get; private set; }

        /// <summary>
        /// Visible create buttons with at least one add permission allow a session even when
        /// nothing is left to pick. Otherwise a session needs at least one remaining available
        /// item, or AvailableItems must be unset. For example, with 5 available items all selected
        /// and no create rights, the view count is 0, so the result is false.
        /// </summary>
        private bool CanExecuteStartNewItemCommand(string filterText)
        {
            if (IsReadOnly)
            {
                return false;
            }

            if (CreateTagButtonsVisible)
            {
                if (CanAddGlobalTag || CanAddPersonalTag)
                {
                    return true;
                }
            }

            return _remainingAvailableItemsView == null || _remainingAvailableItemsView.Count > 0;
        }

        /// <summary>
        /// Clears the chip selection so no chip stays highlighted while the placeholder session is
        /// open.
        /// </summary>
        private void ExecuteStartNewItemCommand(string filterText)
        {
            ListBox.SelectedItems.Clear();
            AddNewTagSelectorItem(filterText);
        }

        public SimpleCommand<TagSelectorItem> RemoveItemCommand { get; private set; }


        /// <summary>
        /// Expects a non-null item, since CanRemove is read from it directly.
        /// </summary>
        private bool CanExecuteRemoveItemCommand(TagSelectorItem item)
        {
            return !IsReadOnly && item.CanRemove;
        }

        private void ExecuteRemoveItemCommand(TagSelectorItem item)
        {
            RemoveItem(item);
        }

        /// <summary>
        /// Repeats the read-only and CanRemove checks, so keyboard deletions that bypass the
        /// command get the same guards.
        /// </summary>
        private void RemoveItem(TagSelectorItem item)
        {
            if (IsReadOnly)
            {
                return;
            }

            if (!item.CanRemove)
            {
                return;
            }

            // ListBox won't attempt to move focus when removed item is last item
            // code the desired behaviour here
            if (VisibleItems.LastOrDefault() == item)
            {
                FocusNextItem(item, FocusNavigationDirection.Left);
            }

            // Holds off the GotFocus auto-open. For example, removing the only chip leaves
            // SelectedItems empty, and a GotFocus caused by the removal would otherwise start a
            // new add session at once.
            UpdateNextAllowAutoDropDownOnFocusTime();

            // The placeholder is not in SelectedItems, so it is taken out of VisibleItems
            // directly. Real chips are removed from SelectedItems, and for an observable list the
            // CollectionChanged handler then drops the chip.
            if (item is NewTagSelectorItem)
            {
                RemoveNewTagSelectorItem(true);
            }
            else
            {
                if (item.WrappedObject != null)
                {
                    SelectedItems.Remove(item.WrappedObject);
                }
            }
        }

        /// <summary>
        /// Rebuilds the chips from the new list, moves the CollectionChanged subscription from the
        /// old list to the new one, then refreshes the remaining-items view. The rebuild also drops
        /// any open placeholder without raising NewItemSelectorClosed.
        /// </summary>
        private void SelectedItemsPropertyChanged(IList newValue, IList oldValue)
        {
            ResyncVisibleItems();

            if (oldValue is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= SelectedItems_CollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += SelectedItems_CollectionChanged;
            }

            RefreshRemainingAvailableItemsView();
        }

        /// <summary>
        /// Wraps each selected object in a new TagSelectorItem, in list order. A null or empty
        /// SelectedItems leaves VisibleItems empty, and the placeholder is removed either way.
        /// </summary>
        private void ResyncVisibleItems()
        {
            VisibleItems.Clear();
            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    VisibleItems.Add(new TagSelectorItem(item, this));
                }
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset rebuilds everything. Other actions remove chips whose wrapped object is in
            // OldItems and append chips for NewItems that are not already wrapped. New chips
            // always go to the end whatever the starting index, so a Move removes the chip and
            // adds it again as the last one.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ResyncVisibleItems();
            }
            else
            {
                if (e.OldItems != null)
                {
                    // Takes a snapshot with ToList before removing, because VisibleItems cannot be
                    // changed while it is being enumerated. Matching uses Contains, so it follows
                    // the wrapped objects' equality.
                    foreach (var item in VisibleItems.Where(i => e.OldItems.Contains(i.WrappedObject)).ToList())
                    {
                        VisibleItems.Remove(item);
                    }
                }

                if (e.NewItems != null)
                {
                    // Built once, before the loop. Objects already shown as chips are skipped, but
                    // an object repeated inside NewItems is added once for each time it appears.
                    IList existingWrappedObjects = VisibleItems.Where(i => e.NewItems.Contains(i.WrappedObject)).Select(i => i.WrappedObject).ToList();
                    foreach (var item in e.NewItems)
                    {
                        if (!existingWrappedObjects.Contains(item))
                        {
                            VisibleItems.Add(new TagSelectorItem(item, this));
                        }
                    }
                }
            }

            // Runs after every change, so newly selected objects leave the remaining-items view
            // and removed ones return to it.
            RefreshRemainingAvailableItemsView();
        }

        /// <summary>
        /// True from AddNewTagSelectorItem until RemoveNewTagSelectorItem or a full resync takes
        /// the placeholder out again.
        /// </summary>
        public bool IsNewTagSelectorItemVisible
        {
            get { return VisibleItems.Contains(_newTagSelectedItem); }
        }

        /// <summary>
        /// Leaves an item out when it is already selected, owned by another user while such tags
        /// are hidden, a folder tag while folder tags are disabled, or rejected by the custom
        /// filter. Objects that are not ITagModel skip the two tag checks, because the
        /// null-conditional comparisons on a null tag give false.
        /// </summary>
        private bool RemainingAvailableItemsFilter(object obj)
        {
            ITagModel tag = obj as ITagModel;

            if (SelectedItems != null && SelectedItems.IndexOf(obj) != -1)
            {
                return false;
            }

            if (!ShowTagsOwnedByAnotherUser && tag?.IsOwnedByAnotherUser == true)
            {
                return false;
            }

            if (FolderTagsDisabled && tag?.IsFolderTag == true)
            {
                return false;
            }

            return AvailableItemsCustomFilter == null || AvailableItemsCustomFilter(obj);
        }

        public SimpleCommand<MouseButtonEventArgs> MouseDownOnEmptySpaceCommand { get; private set; }

        /// <summary>
        /// Marks the click handled only when an add session actually started, so other clicks keep
        /// routing.
        /// </summary>
        private void ExecuteMouseDownOnEmptySpaceCommand(MouseButtonEventArgs e)
        {
            if (StartNewItemCommand.ExecuteIfCan(null) && e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the session quietly and adds the chosen object to SelectedItems; for an observable
        /// list this appends its chip. It then asks the selector to close its drop-down, scrolls to
        /// the new last chip and focuses it.
        /// </summary>
        private void ExecuteNewItemSelectedCommand(ItemSelectedEventArgs e)
        {
            RemoveNewTagSelectorItem(false);
            SelectedItems.Add(e.Item);
            e.CloseDropDown = true;
            ScrollToBottom();
            FocusLastItem();

            if (e.SourceEventArgs is KeyEventArgs args && args.Key == Key.Return)
            {
                // If user hit Enter to select a tag in a context menu
                // then re-open tag list so user can add another

                DispatcherWrapper.InvokeAsync(() =>
                {
                    // Runs later through the Dispatcher, after the current selection and drop-down
                    // close have been processed. CanExecute is checked again at that point, since
                    // the chosen item may have used up the remaining choices.
                    if (StartNewItemCommand.CanExecute(null))
                    {
                        // Blocks delete buttons from showing for one second while the reopened
                        // drop-down settles under the mouse.
                        _nextAllowShowItemDeleteButtons = DateTime.UtcNow.AddSeconds(1);
                        StartNewItemCommand.Execute(null);
                    }
                }, Dispatcher);
            }
        }

        /// <summary>
        /// Focusing a ListBoxItem can also select it. If nothing was selected before, that
        /// selection is undone, so the new chip ends up focused but not highlighted.
        /// </summary>
        private void FocusLastItem()
        {
            if (ListBox.Items.Count > 0)
            {
                if (ListBox.ItemContainerGenerator.ContainerFromIndex(ListBox.Items.Count - 1) is ListBoxItem lastItemContainer)
                {
                    int contContextMenuqcount = ListBox.SelectedItems.Count;
                    lastItemContainer.Focus();

                    if (contContextMenuqcount == 0 && ListBox.SelectedItems.Count > 0)
                    {
                        ListBox.SelectedItems.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls to the last entry of VisibleItems, which during a session is the placeholder. It
        /// does nothing when there are no items.
        /// </summary>
        private void ScrollToBottom()
        {
            if (VisibleItems.Count > 0)
            {
                ListBox.ScrollIntoView(VisibleItems.Last());
            }
        }

        /// <summary>
        /// Appends the shared placeholder once; a second call while it is shown only scrolls.
        /// _activeNewItemSelector is cleared, so only the Loaded command from the new container
        /// sets it again.
        /// </summary>
        private void AddNewTagSelectorItem(string filterText)
        {
            if (IsReadOnly)
            {
                return;
            }

            if (!IsNewTagSelectorItemVisible)
            {
                _activeNewItemSelector = null;
                _newTagSelectedItem.FilterText = filterText;
                VisibleItems.Add(_newTagSelectedItem);
            }

            ScrollToBottom();
        }

        /// <summary>
        /// Does nothing when the placeholder is not shown, so NewItemSelectorClosed fires at most
        /// once per session. Focus moves first, while the placeholder still sits in VisibleItems
        /// and has a left neighbour to step to.
        /// </summary>
        private void RemoveNewTagSelectorItem(bool setFocusToClosestItem)
        {
            if (IsNewTagSelectorItemVisible)
            {
                if (setFocusToClosestItem)
                {
                    FocusNextItem(_newTagSelectedItem, FocusNavigationDirection.Left);
                }

                VisibleItems.Remove(_newTagSelectedItem);
                _activeNewItemSelector = null;
                NewItemSelectorClosed?.Invoke(this, new EventArgs());
            }
        }
        
        public SimpleCommand<ItemSelectedEventArgs> NewItemSelectedCommand { get; private set; }

        public SimpleCommand ClearSelectedCommand { get; private set; }

        /// <summary>
        /// Only read-only mode disables clearing; an empty or null list is allowed and simply leads
        /// to no change.
        /// </summary>
        private bool CanExecuteClearSelectedCommand()
        {
            return !IsReadOnly;
        }

        /// <summary>
        /// Clearing an ObservableCollection raises Reset, which rebuilds the chips and drops any
        /// open placeholder.
        /// </summary>
        private void ExecuteClearSelectedCommand()
        {
            if (SelectedItems?.Count > 0)
            {
                SelectedItems.Clear();
            }
        }

        /// <summary>
        /// Re-runs RemainingAvailableItemsFilter over AvailableItems. It does nothing while no view
        /// exists.
        /// </summary>
        private void RefreshRemainingAvailableItemsView()
        {
            _remainingAvailableItemsView?.Refresh();
        }

        /// <summary>
        /// Builds a new ListCollectionView with the remaining-items filter over each new list. A
        /// null list removes the view, which lets CanExecuteStartNewItemCommand allow sessions
        /// again.
        /// </summary>
        private void AvailableItemsPropertyChanged(IList newValue, IList oldValue)
        {
            if (newValue != null)
            {
                _remainingAvailableItemsView = new ListCollectionView(newValue)
                                               {
                                                   Filter = RemainingAvailableItemsFilter
                                               };
            }
            else
            {
                _remainingAvailableItemsView = null;
            }
        }

        public SimpleCommand<bool> IsMouseOverChangedCommand { get; private set; }

        /// <summary>
        /// Stores the hover state, then routes the show or hide through the delayer. The deferred
        /// lambda reads _isMouseOver when it runs, so it applies the hover state current at that
        /// moment.
        /// </summary>
        private void ExecuteIsMouseOverChangedCommand(bool isMouseOver)
        {
            if (IsReadOnly)
            {
                return;
            }

            _isMouseOver = isMouseOver;
            _delayer.Execute(() => { ShowItemDeleteButtons = _isMouseOver; });
        }

        public SimpleCommand<bool> IsDropDownOpenChangedCommand { get; private set; }

        private void ExecuteIsDropDownOpenChangedCommand(bool isDropDownOpen)
        {
            // Prevents focus "bounce", where we re-show drop down, that just got closed below
            UpdateNextAllowAutoDropDownOnFocusTime();

            // Skipped during the programmatic close in ExecuteItemContainerSizeChanged, so that
            // close neither ends the session nor changes the delete buttons.
            if (_ignoreIsDropDownOpenChanges)
            {
                return;
            }
            

            // Opening hides the delete buttons. Closing ends the add session and sets the buttons
            // to match the current hover state.
            if (isDropDownOpen)
            {
                _delayer.Execute(() => { ShowItemDeleteButtons = false; });
            }
            else
            {
                RemoveNewTagSelectorItem(false);
                _delayer.Execute(() => { ShowItemDeleteButtons = _isMouseOver; });
            }
        }

        /// <summary>
        /// Resolved from the template on first access and kept after that. Before the template is
        /// applied, GetTemplateChild returns null; that result is not kept, so the lookup is tried
        /// again on the next access.
        /// </summary>
        public ListBox ListBox
        {
            get
            {
                if (_listBox == null)
                {
                    _listBox = GetTemplateChild("PART_ListBox") as ListBox;
                }

                return _listBox;
            }
        }

        public SimpleCommand<RoutedEventArgs> NewItemSelectorLoadedCommand { get; private set; }

        /// <summary>
        /// Records the FilterSelectorBox whose Loaded event reached the command; any other source
        /// gives null.
        /// </summary>
        private void ExecuteNewItemSelectorLoadedCommand(RoutedEventArgs e)
        {
            _activeNewItemSelector = e.Source as FilterSelectorBox;
        }

        public SimpleCommand<SizeChangedEventArgs> ItemContainerSizeChanged { get; private set; }

        /// <summary>
        /// When a chip container resizes while the add drop-down is open, the drop-down is scrolled
        /// to the bottom and closed at once, then reopened at Render priority so it lays out
        /// against the new position. The flag covers only the synchronous close; the later reopen
        /// runs after the finally block and is handled as a normal open.
        /// </summary>
        private void ExecuteItemContainerSizeChanged(SizeChangedEventArgs e)
        {
            if (IsNewTagSelectorItemVisible &&
                _activeNewItemSelector != null &&
                _activeNewItemSelector.IsDropDownOpen)
            {
                _ignoreIsDropDownOpenChanges = true;
                try
                {
                    ScrollToBottom();
                    _activeNewItemSelector.IsDropDownOpen = false;

                    DispatcherWrapper.InvokeAsync(() =>
                                                  {
                                                      // The null check covers the placeholder being
                                                      // removed before the deferred call runs, since
                                                      // removal clears _activeNewItemSelector.
                                                      if (_activeNewItemSelector != null)
                                                      {
                                                          // Workaround for dropdown getting stuck below when quickly repositioning ListBox
                                                          _activeNewItemSelector.IsDropDownOpen = true;
                                                      }
                                                  },
                                                  Dispatcher,
                                                  DispatcherPriority.Render);
                }
                finally
                {
                    _ignoreIsDropDownOpenChanges = false;
                }
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged for the calling member's name, and raises nothing when HasValue
        /// reports no value for that name.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (propertyName.HasValue())
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Focus that lands on a Button is ignored, so clicking a button inside the control does
        /// not start a session. Otherwise, with no chips, no open session and the 500 ms hold-off
        /// past, a session is started later through the Dispatcher. SelectedItems must be non-null
        /// here, since its Count is read directly.
        /// </summary>
        private void TagSelector_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button)
            {
                return;
            }

            if (IsReadOnly)
            {
                return;
            }

            if (!IsNewTagSelectorItemVisible &&
                SelectedItems.Count == 0 &&
                DateTime.UtcNow > _nextAllowAutoDropDownOnFocusTime)
            {
                DispatcherWrapper.InvokeAsync(() =>
                                              {
                                                  if (StartNewItemCommand.CanExecute(null))
                                                  {
                                                      StartNewItemCommand.Execute(null);
                                                  }
                                              },
                                              Dispatcher);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        
        /// <summary>
        /// For example, a removal at time t sets the threshold to t plus 500 ms, so a GotFocus at t
        /// plus 200 ms does not auto-open the add session.
        /// </summary>
        private void UpdateNextAllowAutoDropDownOnFocusTime()
        {
            _nextAllowAutoDropDownOnFocusTime = DateTime.UtcNow.AddMilliseconds(500);
        }

        private ScrollViewer _scrollViewer;
        /// <summary>
        /// The first ScrollViewer found below the ListBox, kept once found. While the ListBox or
        /// ScrollViewer is missing, the result stays null and the search runs again on the next
        /// access.
        /// </summary>
        private ScrollViewer ScrollViewer => _scrollViewer ?? (_scrollViewer = ListBox?.FindVisualChildren<ScrollViewer>().FirstOrDefault());
        public bool ShouldIgnoreMouseWheel(MouseWheelEventArgs e)
        {
            // ListBox.ScrollIntoView(...) causes bouncing effect
            // so never ignore when adding a new item (eg. TagSearchBox, ComboBox) 
            // to ensure latest item always visible
            if (IsNewTagSelectorItemVisible)
            {
                return false;
            }

            // With a visible vertical scrollbar the list can scroll itself, so the wheel is kept.
            // If no ScrollViewer is found, the comparison is false and the method falls through to
            // ignoring the wheel.
            if (ScrollViewer?.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set once in the constructor to RemainingAvailableItemsFilter, and read-only to callers
        /// outside the control.
        /// </summary>
        public Func<object, bool> AvailableItemsFilter { get; private set; }
    }
}
