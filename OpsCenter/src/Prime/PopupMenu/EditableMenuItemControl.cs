/*
 * Provides a WPF content control for a popup-menu panel that switches between display, edit,
 * new-entity and empty-content states through MenuItemMode. Each real mode change, and each
 * template application, runs OnModeChanged. It copies the matching per-mode template, selector,
 * header and info text into shared output properties. It also recomputes the create-new, save
 * context-menu, edit, save, cancel and delete visibilities, each from a Required flag and a
 * per-mode table. Selection runs the other way: a change to SelectedItem runs
 * SelectedItemChangedCommand, resets SelectedItem to null and clears highlights in the first
 * ListBox under the control, so the same item can be chosen again. The save context-menu button is
 * the one template part handled in code; clicks open and close its menu under the button.
 */
using Dranetia.Phoenix.Common.Components.Buttons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Extensions;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Prime.PopupMenu
{
    /// <summary>
    /// A popup-menu panel whose header, info text, item template and button visibilities are all
    /// recalculated from MenuItemMode. Those derived properties are overwritten on every mode
    /// change, so any values set for them directly last only until the next change.
    /// </summary>
    public class EditableMenuItemControl : ContentControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set in OnApplyTemplate to the template part named SaveContextMenuButton, or to null when
        /// the template has no such part or the part is not a HoverImageButton. The only thing this
        /// class does with it is attach the Click handler.
        /// </summary>
        private HoverImageButton _saveContextMenuButton;
        /// <summary>
        /// Output property: OnModeChanged overwrites it with the template for the current mode. To
        /// change what a mode shows, set the per-mode templates further down rather than this one.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
                DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(EditableMenuItemControl), new PropertyMetadata(null));
        /// <summary>
        /// Output property like ItemTemplate, written by OnModeChanged from either
        /// DisplayItemTemplateSelector or EditItemTemplateSelector.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Copied into ItemTemplateSelector only when OnModeChanged runs. Replacing it while the
        /// mode stays the same leaves the old selector in use until the next mode change or
        /// template application.
        /// </summary>
        public static readonly DependencyProperty DisplayItemTemplateSelectorProperty =
            DependencyProperty.Register("DisplayItemTemplateSelector", typeof(DataTemplateSelector), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Source for ItemTemplateSelector in Edit mode only. Like the other per-mode sources, it
        /// has no change callback of its own.
        /// </summary>
        public static readonly DependencyProperty EditItemTemplateSelectorProperty =
            DependencyProperty.Register("EditItemTemplateSelector", typeof(DataTemplateSelector), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Per-mode template that GetItemTemplate picks for Display and for any mode without its
        /// own case. A later change does not reach ItemTemplate until OnModeChanged runs again.
        /// </summary>
        public static readonly DependencyProperty DisplayDataTemplateProperty =
            DependencyProperty.Register("DisplayDataTemplate", typeof(DataTemplate), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Template copied into ItemTemplate while MenuItemMode is Edit.
        /// </summary>
        public static readonly DependencyProperty EditDataTemplateProperty =
            DependencyProperty.Register("EditDataTemplate", typeof(DataTemplate), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Template copied into ItemTemplate while MenuItemMode is NewEntity.
        /// </summary>
        public static readonly DependencyProperty NewDataTemplateProperty =
            DependencyProperty.Register("NewDataTemplate", typeof(DataTemplate), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Template copied into ItemTemplate while MenuItemMode is EmptyContent. A null here gives
        /// a null ItemTemplate in that mode, with no fallback to the display template.
        /// </summary>
        public static readonly DependencyProperty EmptyDataTemplateProperty =
            DependencyProperty.Register("EmptyDataTemplate", typeof(DataTemplate), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Defaults to Vertical. No code in this class reads or changes it.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceOrientationProperty =
            DependencyProperty.Register("ItemsSourceOrientation", typeof(Orientation), typeof(EditableMenuItemControl),
                new PropertyMetadata(Orientation.Vertical));
        /// <summary>
        /// Defaults to a zero Thickness on all four sides. Like ItemsSourceOrientation, it has no
        /// logic attached in this class.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceMarginProperty =
            DependencyProperty.Register("ItemsSourceMargin", typeof(Thickness), typeof(EditableMenuItemControl),
                new PropertyMetadata(new Thickness(0)));
        /// <summary>
        /// Written by OnModeChanged. EditModeHeader is used in Edit and DisplayModeHeader in every
        /// other mode. For example, with DisplayModeHeader "Views" and EditModeHeader "Edit view",
        /// switching from Edit to NewEntity shows "Views".
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Read only inside OnModeChanged. A header set after the mode has settled appears only
        /// after the next mode change or template application.
        /// </summary>
        public static readonly DependencyProperty DisplayModeHeaderProperty =
            DependencyProperty.Register("DisplayModeHeader", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Source header, used only while MenuItemMode is Edit.
        /// </summary>
        public static readonly DependencyProperty EditModeHeaderProperty =
            DependencyProperty.Register("EditModeHeader", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty NewEntityModeHeaderProperty =
            DependencyProperty.Register("NewEntityModeHeader", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty EmptyContentModeHeaderProperty =
            DependencyProperty.Register("EmptyContentModeHeader", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Defaults to false. Nothing in this class changes it, so it keeps whatever the caller
        /// sets.
        /// </summary>
        public static readonly DependencyProperty IsListHeaderVisibleProperty =
            DependencyProperty.Register("IsListHeaderVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty ListHeaderHeaderProperty =
            DependencyProperty.Register("ListHeaderHeader", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));

        /// <summary>
        /// Output property: OnModeChanged writes the info text for the current mode. In NewEntity,
        /// or in any mode without its own case, that text is an empty string.
        /// </summary>
        public static readonly DependencyProperty InfoTextProperty =
            DependencyProperty.Register("InfoText", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// This visibility and those below default to true, but OnModeChanged recalculates them.
        /// </summary>
        public static readonly DependencyProperty IsInfoTextVisibleProperty =
            DependencyProperty.Register("IsInfoTextVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Info text source for EmptyContent mode. A null or empty value also hides the info block
        /// in that mode.
        /// </summary>
        public static readonly DependencyProperty EmptyModeInfoTextProperty =
            DependencyProperty.Register("EmptyModeInfoText", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Info text source for Display mode. A null or empty value also hides the info block in
        /// that mode.
        /// </summary>
        public static readonly DependencyProperty DisplayModeInfoTextProperty =
            DependencyProperty.Register("DisplayModeInfoText", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Info text source for Edit mode. A null or empty value also hides the info block in that
        /// mode.
        /// </summary>
        public static readonly DependencyProperty EditModeInfoTextProperty =
            DependencyProperty.Register("EditModeInfoText", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Recomputed by GetCreateNewButtonVisibility. It is true only in Display or EmptyContent,
        /// and only while IsCreateNewButtonRequired is true.
        /// </summary>
        public static readonly DependencyProperty IsCreateNewButtonVisibleProperty =
            DependencyProperty.Register("IsCreateNewButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Recomputed by GetSaveContextMenuButtonVisibility. IsSaveContextMenuButtonRequired
        /// defaults to false, so this turns false at the first recalculation even though it is
        /// registered as true.
        /// </summary>
        public static readonly DependencyProperty IsSaveContextMenuButtonVisibleProperty =
            DependencyProperty.Register("IsSaveContextMenuButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// OnModeChanged does not assign this property, so it keeps its registered true default or
        /// whatever a caller sets.
        /// </summary>
        public static readonly DependencyProperty IsSaveMenuButtonVisibleProperty =
            DependencyProperty.Register("IsSaveMenuButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Recomputed by GetEditButtonVisibility. It is true only in Display mode with
        /// IsEditButtonRequired set.
        /// </summary>
        public static readonly DependencyProperty IsEditButtonVisibleProperty =
            DependencyProperty.Register("IsEditButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Recomputed by GetCancelButtonVisibility. It is true only in Edit or NewEntity with
        /// IsCancelButtonRequired set.
        /// </summary>
        public static readonly DependencyProperty IsCancelButtonVisibleProperty =
            DependencyProperty.Register("IsCancelButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Recomputed by GetSaveButtonVisibility, using the same Edit-or-NewEntity rule as the
        /// cancel button.
        /// </summary>
        public static readonly DependencyProperty IsSaveButtonVisibleProperty =
            DependencyProperty.Register("IsSaveButtonVisible", typeof(bool), typeof(EditableMenuItemControl), 
                new PropertyMetadata(true));
        /// <summary>
        /// Recomputed by GetDeleteButtonVisibility, gated by IsDeleteButtonRequired.
        /// </summary>
        public static readonly DependencyProperty IsDeleteButtonVisibleProperty =
            DependencyProperty.Register("IsDeleteButtonVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Required flags have no change callback. Turning one off while the mode stays the same
        /// leaves its button visibility unchanged until the next mode change or template
        /// application. For example, clearing this flag in Display mode keeps the create-new button
        /// visible for now.
        /// </summary>
        public static readonly DependencyProperty IsCreateNewButtonRequiredProperty =
           DependencyProperty.Register("IsCreateNewButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
               new PropertyMetadata(true));
        /// <summary>
        /// Unlike the other Required flags, this one defaults to false, so the save context-menu
        /// button stays hidden unless a caller opts in.
        /// </summary>
        public static readonly DependencyProperty IsSaveContextMenuButtonRequiredProperty =
           DependencyProperty.Register("IsSaveContextMenuButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
               new PropertyMetadata(false));
        /// <summary>
        /// Gate for IsEditButtonVisible. When false, the edit button is hidden in every mode from
        /// the next recalculation on.
        /// </summary>
        public static readonly DependencyProperty IsEditButtonRequiredProperty =
            DependencyProperty.Register("IsEditButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Gate for IsCancelButtonVisible. It takes effect only at the next recalculation.
        /// </summary>
        public static readonly DependencyProperty IsCancelButtonRequiredProperty =
            DependencyProperty.Register("IsCancelButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Gate for IsSaveButtonVisible. It takes effect only at the next recalculation.
        /// </summary>
        public static readonly DependencyProperty IsSaveButtonRequiredProperty =
            DependencyProperty.Register("IsSaveButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Gate for IsDeleteButtonVisible. It takes effect only at the next recalculation.
        /// </summary>
        public static readonly DependencyProperty IsDeleteButtonRequiredProperty =
            DependencyProperty.Register("IsDeleteButtonRequired", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(true));

        /// <summary>
        /// The change callback fires only when the mode actually changes. Because the default is
        /// Display, the derived properties are also computed when the template is applied.
        /// </summary>
        public static readonly DependencyProperty MenuItemModeProperty =
            DependencyProperty.Register("MenuItemMode", typeof(MenuItemMode), typeof(EditableMenuItemControl),
                new PropertyMetadata(MenuItemMode.Display, MenuItemModeChanged));

        /// <summary>
        /// The registered change callback takes no action. Swapping the list does not touch
        /// SelectedItem, the mode or any derived property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IList), typeof(EditableMenuItemControl),
                new PropertyMetadata(ItemsSourceChanged));

        /// <summary>
        /// Uses FrameworkPropertyMetadata with no options. Bindings to it therefore default to
        /// one-way unless the binding states its own mode.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(EditableMenuItemControl),
                new FrameworkPropertyMetadata(SelectedItemChanged));

        /// <summary>
        /// Whether this list has items decides IsFilterVisible. Its change callback takes no
        /// action.
        /// </summary>
        public static readonly DependencyProperty FilterSourceProperty =
            DependencyProperty.Register("FilterSource", typeof(IList), typeof(EditableMenuItemControl), 
            new PropertyMetadata(FilterSourceChanged));
        /// <summary>
        /// An int that starts at the type's default of 0. No range check is applied, and its change
        /// callback takes no action.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterIndexProperty =
            DependencyProperty.Register("SelectedFilterIndex", typeof(int), typeof(EditableMenuItemControl),
                new FrameworkPropertyMetadata(SelectedFilterIndexChanged));

        /// <summary>
        /// Second filter list. IsFilter2Visible reads it the same way IsFilterVisible reads
        /// FilterSource.
        /// </summary>
        public static readonly DependencyProperty FilterSource2Property =
            DependencyProperty.Register("FilterSource2", typeof(IList), typeof(EditableMenuItemControl),
            new PropertyMetadata(FilterSource2Changed));
        /// <summary>
        /// Index for the second filter. It starts at 0, with no range check and no action on
        /// change.
        /// </summary>
        public static readonly DependencyProperty SelectedFilterIndex2Property =
            DependencyProperty.Register("SelectedFilterIndex2", typeof(int), typeof(EditableMenuItemControl),
                new FrameworkPropertyMetadata(SelectedFilterIndex2Changed));

        public static readonly DependencyProperty FilterToolTipProperty =
            DependencyProperty.Register("FilterToolTip", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty FilterToolTip2Property =
            DependencyProperty.Register("FilterToolTip2", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Stored only. This class applies no filtering to ItemsSource based on this text.
        /// </summary>
        public static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register("FilterText", typeof(string), typeof(EditableMenuItemControl), new PropertyMetadata(null));
        public static readonly DependencyProperty FilterTextToolTipProperty =
            DependencyProperty.Register("FilterTextToolTip", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty FilterTextHintProperty =
            DependencyProperty.Register("FilterTextHint", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Defaults to false. It is not tied to MenuItemMode, so OnModeChanged never changes it.
        /// </summary>
        public static readonly DependencyProperty ShowClearFilterButtonProperty =
            DependencyProperty.Register("ShowClearFilterButton", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(false));
        /// <summary>
        /// Typed as RelayCommand, so the property system rejects an assigned command of any other
        /// class.
        /// </summary>
        public static readonly DependencyProperty ClearFilterTextCommandProperty =
            DependencyProperty.Register("ClearFilterTextCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty ClearFilterCommandProperty =
            DependencyProperty.Register("ClearFilterCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// The filtering flag and the indicator values below are set by the caller. Nothing here
        /// derives them from FilterText or the selected filter indexes.
        /// </summary>
        public static readonly DependencyProperty IsFilteringActiveProperty =
            DependencyProperty.Register("IsFilteringActive", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(false));
        public static readonly DependencyProperty IsFilterIndicatorVisibleProperty =
            DependencyProperty.Register("IsFilterIndicatorVisible", typeof(bool), typeof(EditableMenuItemControl),
                new PropertyMetadata(false));
        public static readonly DependencyProperty FilterIndicatorTextProperty =
            DependencyProperty.Register("FilterIndicatorText", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty FilterIndicatorTooltipProperty =
            DependencyProperty.Register("FilterIndicatorTooltip", typeof(string), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Typed as ICommand. SelectedItemChanged checks CanExecute with the new item before
        /// running it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemChangedCommandProperty =
            DependencyProperty.Register("SelectedItemChangedCommand", typeof(ICommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Neither this command nor any of the commands after it is executed by code in this class.
        /// They are stored on the control only.
        /// </summary>
        public static readonly DependencyProperty SaveConfirmationCommandProperty =
           DependencyProperty.Register("SaveConfirmationCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
               new PropertyMetadata(null));
        public static readonly DependencyProperty NewEntityModeCommandProperty =
            DependencyProperty.Register("NewEntityModeCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty EditModeCommandProperty =
            DependencyProperty.Register("EditModeCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty SaveCommandProperty =
            DependencyProperty.Register("SaveCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        public static readonly DependencyProperty CancelChangesCommandProperty =
            DependencyProperty.Register("CancelChangesCommand", typeof(RelayCommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Typed as ICommand, so any command implementation can be assigned here. The neighbouring
        /// commands must be RelayCommand instances.
        /// </summary>
        public static readonly DependencyProperty DeleteCommandProperty =
            DependencyProperty.Register("DeleteCommand", typeof(ICommand), typeof(EditableMenuItemControl),
                new PropertyMetadata(null));

        static EditableMenuItemControl()
        {
            // Points the default style lookup at this type, so the theme style for
            // EditableMenuItemControl supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableMenuItemControl),
                new FrameworkPropertyMetadata(typeof(EditableMenuItemControl)));
        }

        /// <summary>
        /// Hooks the save context-menu button each time a template is applied. A later template
        /// with a new part gets its own handler.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The MenuItemMode callback does not fire for the registered Display default. Without
            // this call, a control that never changes mode would keep the raw defaults: null
            // ItemTemplate and Header, and every button shown. Recomputing here also picks up
            // per-mode values set in markup before the template was applied.
            OnModeChanged();
            // The template part name must match the control's default style. If the part is
            // missing, the save-context-menu toggle is simply not wired up.
            _saveContextMenuButton = this.GetTemplateChild("SaveContextMenuButton") as HoverImageButton;
            if (_saveContextMenuButton != null)
            {
                _saveContextMenuButton.Click += SaveContextMenuButton_Click;
            }
        }

        private void SaveContextMenuButton_Click(object sender, RoutedEventArgs e)
        {
            HoverImageButton button = sender as HoverImageButton;
            // Clicking while the menu is open closes it, so the button works as a toggle. The
            // button is expected to carry a ContextMenu, and the sender is assumed to be a
            // HoverImageButton.
            if (button.ContextMenu.IsOpen)
            {
                button.ContextMenu.IsOpen = false;
                return;
            }
            // Target, placement and offsets are set again on every opening, so each opening uses
            // the button's current size.
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            // Relative placement with an offset equal to the button height opens the menu directly
            // under the button.
            button.ContextMenu.VerticalOffset = button.ActualHeight;
            // Shifts the menu left by the amount it is wider than the button, so its right edge
            // lines up with the button's right edge. For example, a 200-wide menu on a 40-wide
            // button gives an offset of -160.
            button.ContextMenu.HorizontalOffset = (button.ContextMenu.Width - button.ActualWidth) * -1.0;
            // Opening the menu by hand makes it appear on a normal click at the computed position,
            // not only on the usual right-click.
            button.ContextMenu.IsOpen = true;
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }
        public DataTemplateSelector DisplayItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DisplayItemTemplateSelectorProperty); }
            set { SetValue(DisplayItemTemplateSelectorProperty, value); }
        }
        public DataTemplateSelector EditItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(EditItemTemplateSelectorProperty); }
            set { SetValue(EditItemTemplateSelectorProperty, value); }
        }
        public DataTemplate DisplayDataTemplate
        {
            get { return (DataTemplate)GetValue(DisplayDataTemplateProperty); }
            set { SetValue(DisplayDataTemplateProperty, value); }
        }
        public DataTemplate EditDataTemplate
        {
            get { return (DataTemplate)GetValue(EditDataTemplateProperty); }
            set { SetValue(EditDataTemplateProperty, value); }
        }
        public DataTemplate NewDataTemplate
        {
            get { return (DataTemplate)GetValue(NewDataTemplateProperty); }
            set { SetValue(NewDataTemplateProperty, value); }
        }
        public DataTemplate EmptyDataTemplate
        {
            get { return (DataTemplate)GetValue(EmptyDataTemplateProperty); }
            set { SetValue(EmptyDataTemplateProperty, value); }
        }
        public Orientation ItemsSourceOrientation
        {
            get { return (Orientation)GetValue(ItemsSourceOrientationProperty); }
            set { SetValue(ItemsSourceOrientationProperty, value); }
        }
        public Thickness ItemsSourceMargin
        {
            get { return (Thickness)GetValue(ItemsSourceMarginProperty); }
            set { SetValue(ItemsSourceMarginProperty, value); }
        }
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        public string DisplayModeHeader
        {
            get { return (string)GetValue(DisplayModeHeaderProperty); }
            set { SetValue(DisplayModeHeaderProperty, value); }
        }
        public string EditModeHeader
        {
            get { return (string)GetValue(EditModeHeaderProperty); }
            set { SetValue(EditModeHeaderProperty, value); }
        }
        public string NewEntityModeHeader
        {
            get { return (string)GetValue(NewEntityModeHeaderProperty); }
            set { SetValue(NewEntityModeHeaderProperty, value); }
        }
        public string EmptyContentModeHeader
        {
            get { return (string)GetValue(EmptyContentModeHeaderProperty); }
            set { SetValue(EmptyContentModeHeaderProperty, value); }
        }
        public bool IsListHeaderVisible
        {
            get { return (bool)GetValue(IsListHeaderVisibleProperty); }
            set { SetValue(IsListHeaderVisibleProperty, value); }
        }
        /// <summary>
        /// Backed by ListHeaderHeaderProperty, which is registered under the name ListHeaderHeader.
        /// Bindings that go through the dependency property must use that registered name.
        /// </summary>
        public string ListHeader
        {
            get { return (string)GetValue(ListHeaderHeaderProperty); }
            set { SetValue(ListHeaderHeaderProperty, value); }
        }
        public string InfoText
        {
            get { return (string)GetValue(InfoTextProperty); }
            set { SetValue(InfoTextProperty, value); }
        }
        public bool IsInfoTextVisible
        {
            get { return (bool)GetValue(IsInfoTextVisibleProperty); }
            set { SetValue(IsInfoTextVisibleProperty, value); }
        }
        public string EmptyModeInfoText
        {
            get { return (string)GetValue(EmptyModeInfoTextProperty); }
            set { SetValue(EmptyModeInfoTextProperty, value); }
        }
        public string DisplayModeInfoText
        {
            get { return (string)GetValue(DisplayModeInfoTextProperty); }
            set { SetValue(DisplayModeInfoTextProperty, value); }
        }
        public string EditModeInfoText
        {
            get { return (string)GetValue(EditModeInfoTextProperty); }
            set { SetValue(EditModeInfoTextProperty, value); }
        }
        public bool IsCreateNewButtonVisible
        {
            get { return (bool)GetValue(IsCreateNewButtonVisibleProperty); }
            set { SetValue(IsCreateNewButtonVisibleProperty, value); }
        }
        public bool IsSaveContextMenuButtonVisible
        {
            get { return (bool)GetValue(IsSaveContextMenuButtonVisibleProperty); }
            set { SetValue(IsSaveContextMenuButtonVisibleProperty, value); }
        }
        public bool IsSaveMenuButtonVisible
        {
            get { return (bool)GetValue(IsSaveMenuButtonVisibleProperty); }
            set { SetValue(IsSaveMenuButtonVisibleProperty, value); }
        }
        public bool IsEditButtonVisible
        {
            get { return (bool)GetValue(IsEditButtonVisibleProperty); }
            set { SetValue(IsEditButtonVisibleProperty, value); }
        }
        public bool IsCancelButtonVisible
        {
            get { return (bool)GetValue(IsCancelButtonVisibleProperty); }
            set { SetValue(IsCancelButtonVisibleProperty, value); }
        }
        public bool IsSaveButtonVisible
        {
            get { return (bool)GetValue(IsSaveButtonVisibleProperty); }
            set { SetValue(IsSaveButtonVisibleProperty, value); }
        }
        public bool IsDeleteButtonVisible
        {
            get { return (bool)GetValue(IsDeleteButtonVisibleProperty); }
            set { SetValue(IsDeleteButtonVisibleProperty, value); }
        }
        public bool IsCreateNewButtonRequired
        {
            get { return (bool)GetValue(IsCreateNewButtonRequiredProperty); }
            set { SetValue(IsCreateNewButtonRequiredProperty, value); }
        }
        public bool IsSaveContextMenuButtonRequired
        {
            get { return (bool)GetValue(IsSaveContextMenuButtonRequiredProperty); }
            set { SetValue(IsSaveContextMenuButtonRequiredProperty, value); }
        }
        public bool IsEditButtonRequired
        {
            get { return (bool)GetValue(IsEditButtonRequiredProperty); }
            set { SetValue(IsEditButtonRequiredProperty, value); }
        }
        public bool IsCancelButtonRequired
        {
            get { return (bool)GetValue(IsCancelButtonRequiredProperty); }
            set { SetValue(IsCancelButtonRequiredProperty, value); }
        }
        public bool IsSaveButtonRequired
        {
            get { return (bool)GetValue(IsSaveButtonRequiredProperty); }
            set { SetValue(IsSaveButtonRequiredProperty, value); }
        }
        public bool IsDeleteButtonRequired
        {
            get { return (bool)GetValue(IsDeleteButtonRequiredProperty); }
            set { SetValue(IsDeleteButtonRequiredProperty, value); }
        }

        /// <summary>
        /// Static callback required by the property metadata. It forwards to OnModeChanged on the
        /// control whose mode changed.
        /// </summary>
        private static void MenuItemModeChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
            ((EditableMenuItemControl)dependencyObject).OnModeChanged();
        }

        /// <summary>
        /// Assigning the current mode again does not refresh anything. After changing a per-mode
        /// source, the derived properties update only when the mode moves to a different value or
        /// the template is reapplied.
        /// </summary>
        public MenuItemMode MenuItemMode
        {
            get { return (MenuItemMode)GetValue(MenuItemModeProperty); }
            set { SetValue(MenuItemModeProperty, value); }
        }

        private static void ItemsSourceChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Runs on every SelectedItem change, including the reset to null that this method itself
        /// triggers.
        /// </summary>
        private static void SelectedItemChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
            // The cast holds because the property is registered only on EditableMenuItemControl.
            // If the command's CanExecute accepts null as well as the picked item X, the nested
            // pass runs the command twice with null before the outer pass runs it once more. The
            // command then sees X, null, null, null, and the ListBox reset runs twice.
            EditableMenuItemControl item = (EditableMenuItemControl)dependencyObject;
            // If no command is bound, or CanExecute rejects the new item, the command is skipped
            // and the selection stays set; only the highlights below are cleared. Trace for
            // picking X when CanExecute accepts X but rejects null: Execute(X), reset to null, the
            // nested pass skips the command, then the outer pass runs Execute(null). The command
            // sees X and then null.
            if (item.SelectedItemChangedCommand != null && item.SelectedItemChangedCommand.CanExecute(item.SelectedItem))
            {
                // The command runs twice: first with the chosen item, then with null after the
                // selection is cleared. Setting SelectedItem to null re-enters this callback, but
                // that nested pass only clears list highlights, because the inner SelectedItem is
                // already null and the command sees null as its argument when CanExecute permits
                // it.
                item.SelectedItemChangedCommand.Execute(item.SelectedItem);
                // Clearing the selection lets the same item be picked again and raise a change,
                // since a dependency property callback fires only when the value differs.
                item.SelectedItem = null;
                // This second call passes null, so a command bound here must accept a null
                // argument as well as an item.
                item.SelectedItemChangedCommand.Execute(item.SelectedItem);
            }
            // Only the first ListBox found below this control is reset. Items that are not
            // realised as ListBoxItem containers at this moment keep whatever selection state they
            // had.
            ListBox listbox = dependencyObject.FindVisualChildren<ListBox>().FirstOrDefault();
            // When no ListBox is found under the control, the highlight reset is skipped.
            if (listbox != null)
            {
                foreach (ListBoxItem listBoxItem in listbox.FindVisualChildren<ListBoxItem>())
                {
                    // Visual selection is cleared by hand because SelectedItem is already null and
                    // the ListBox may still show the last pick as highlighted.
                    listBoxItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Right after an assignment that a bound command accepts, reading this returns null. The
        /// change callback clears the value before SetValue returns.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Raised only through RaisePropertyChanged. The dependency properties notify bindings
        /// through the property system instead.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for CLR-only values such as IsFilterVisible. Nothing in this file
        /// calls it.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static void FilterSourceChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
        }

        public IList FilterSource
        {
            get { return (IList)GetValue(FilterSourceProperty); }
            set { SetValue(FilterSourceProperty, value); }
        }
        
        private static void SelectedFilterIndexChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
        }

        public int SelectedFilterIndex
        {
            get { return (int)GetValue(SelectedFilterIndexProperty); }
            set { SetValue(SelectedFilterIndexProperty, value); }
        }

        private static void FilterSource2Changed(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
        }

        public IList FilterSource2
        {
            get { return (IList)GetValue(FilterSource2Property); }
            set { SetValue(FilterSource2Property, value); }
        }

        private static void SelectedFilterIndex2Changed(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs eventArgs)
        {
        }

        public int SelectedFilterIndex2
        {
            get { return (int)GetValue(SelectedFilterIndex2Property); }
            set { SetValue(SelectedFilterIndex2Property, value); }
        }

        public string FilterToolTip
        {
            get { return (string)GetValue(FilterToolTipProperty); }
            set { SetValue(FilterToolTipProperty, value); }
        }
        public string FilterToolTip2
        {
            get { return (string)GetValue(FilterToolTip2Property); }
            set { SetValue(FilterToolTip2Property, value); }
        }

        /// <summary>
        /// A plain CLR property computed on read, with no change notification. A binding to it is
        /// not refreshed when FilterSource changes or when the list's contents change.
        /// </summary>
        public bool IsFilterVisible
        {
            get
            {
                // Example: a null FilterSource, or one with Count 0, gives false. A list with a
                // single entry gives true.
                if (FilterSource == null || FilterSource.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Same rule as IsFilterVisible, applied to the second filter list.
        /// </summary>
        public bool IsFilter2Visible
        {
            get
            {
                // Example: an empty second list hides the second filter even when FilterSource has
                // items, because the two checks are independent.
                if (FilterSource2 == null || FilterSource2.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }
        public string FilterTextToolTip
        {
            get { return (string)GetValue(FilterTextToolTipProperty); }
            set { SetValue(FilterTextToolTipProperty, value); }
        }
        public string FilterTextHint
        {
            get { return (string)GetValue(FilterTextHintProperty); }
            set { SetValue(FilterTextHintProperty, value); }
        }
        public bool ShowClearFilterButton
        {
            get { return (bool)GetValue(ShowClearFilterButtonProperty); }
            set { SetValue(ShowClearFilterButtonProperty, value); }
        }
        public RelayCommand ClearFilterTextCommand
        {
            get { return (RelayCommand)GetValue(ClearFilterTextCommandProperty); }
            set { SetValue(ClearFilterTextCommandProperty, value); }
        }
        public RelayCommand ClearFilterCommand
        {
            get { return (RelayCommand)GetValue(ClearFilterCommandProperty); }
            set { SetValue(ClearFilterCommandProperty, value); }
        }
        public bool IsFilteringActive
        {
            get { return (bool)GetValue(IsFilteringActiveProperty); }
            set { SetValue(IsFilteringActiveProperty, value); }
        }
        public bool IsFilterIndicatorVisible
        {
            get { return (bool)GetValue(IsFilterIndicatorVisibleProperty); }
            set { SetValue(IsFilterIndicatorVisibleProperty, value); }
        }
        public string FilterIndicatorText
        {
            get { return (string)GetValue(FilterIndicatorTextProperty); }
            set { SetValue(FilterIndicatorTextProperty, value); }
        }
        public string FilterIndicatorTooltip
        {
            get { return (string)GetValue(FilterIndicatorTooltipProperty); }
            set { SetValue(FilterIndicatorTooltipProperty, value); }
        }
        public ICommand SelectedItemChangedCommand
        {
            get { return (ICommand)GetValue(SelectedItemChangedCommandProperty); }
            set { SetValue(SelectedItemChangedCommandProperty, value); }
        }
        public RelayCommand SaveConfirmationCommand
        {
            get { return (RelayCommand)GetValue(SaveConfirmationCommandProperty); }
            set { SetValue(SaveConfirmationCommandProperty, value); }
        }
        public RelayCommand NewEntityModeCommand
        {
            get { return (RelayCommand)GetValue(NewEntityModeCommandProperty); }
            set { SetValue(NewEntityModeCommandProperty, value); }
        }
        public RelayCommand EditModeCommand
        {
            get { return (RelayCommand)GetValue(EditModeCommandProperty); }
            set { SetValue(EditModeCommandProperty, value); }
        }
        public RelayCommand SaveCommand
        {
            get { return (RelayCommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }
        public RelayCommand CancelChangesCommand
        {
            get { return (RelayCommand)GetValue(CancelChangesCommandProperty); }
            set { SetValue(CancelChangesCommandProperty, value); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }

        /// <summary>
        /// NewEntity has no case of its own, so it falls through to the default and shows
        /// DisplayModeHeader, and NewEntityModeHeader is never read here. EmptyContent also uses
        /// DisplayModeHeader rather than EmptyContentModeHeader.
        /// </summary>
        private string GetHeader()
        {
            // Each case returns the stored source as it is. A null DisplayModeHeader therefore
            // gives a null Header in every mode except Edit.
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return DisplayModeHeader;
                case MenuItemMode.Edit:
                    return EditModeHeader;
                case MenuItemMode.EmptyContent:
                    return DisplayModeHeader;
                default:
                    return DisplayModeHeader;
            }
        }
        /// <summary>
        /// NewEntity always yields an empty string, which makes GetInfoTextVisibility return false
        /// for that mode.
        /// </summary>
        private string GetInfoText()
        {
            // Each mode with its own source returns that source unchanged. A null source gives a
            // null InfoText, not an empty string.
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return DisplayModeInfoText;
                case MenuItemMode.Edit:
                    return EditModeInfoText;
                case MenuItemMode.NewEntity:
                    return string.Empty;
                case MenuItemMode.EmptyContent:
                    return EmptyModeInfoText;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// A null or empty info text hides the block in every mode, before the per-mode table is
        /// checked.
        /// </summary>
        private Boolean GetInfoTextVisibility()
        {
            // Calls GetInfoText again rather than reading InfoText, so the result does not depend
            // on OnModeChanged having assigned InfoText first. Example: Edit mode with
            // EditModeInfoText null returns false here. Edit mode with a non-empty text reaches
            // the switch and returns true.
            if (string.IsNullOrEmpty(GetInfoText()))
            {
                return false;
            }
            // Reached only with non-empty text. Display, Edit and EmptyContent all map to true.
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return true;
                case MenuItemMode.Edit:
                    return true;
                case MenuItemMode.NewEntity:
                    return false;
                case MenuItemMode.EmptyContent:
                    return true;
                default:
                    return false;
            }

        }
        /// <summary>
        /// Create-new is offered only when nothing is being edited, that is in Display and
        /// EmptyContent.
        /// </summary>
        private Boolean GetCreateNewButtonVisibility()
        {
            // The Required flag is checked first, so the mode table only decides for buttons the
            // caller has asked for. Example: Required true in EmptyContent gives true; Required
            // false in Display gives false.
            if (!IsCreateNewButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return true;
                case MenuItemMode.Edit:
                    return false;
                case MenuItemMode.NewEntity:
                    return false;
                case MenuItemMode.EmptyContent:
                    return true;
                default:
                    return false;
            }
        }
        private Boolean GetSaveContextMenuButtonVisibility()
        {
            // The mode table matches GetCreateNewButtonVisibility: only Display and EmptyContent
            // give true once the Required flag allows it.
            if (!IsSaveContextMenuButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return true;
                case MenuItemMode.Edit:
                    return false;
                case MenuItemMode.NewEntity:
                    return false;
                case MenuItemMode.EmptyContent:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Editing needs an existing item, so it is offered only in Display and not in
        /// EmptyContent.
        /// </summary>
        private Boolean GetEditButtonVisibility()
        {
            // Example: with IsEditButtonRequired true, Display gives true, while EmptyContent,
            // Edit and NewEntity give false.
            if (!IsEditButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return true;
                case MenuItemMode.Edit:
                    return false;
                case MenuItemMode.NewEntity:
                    return false;
                case MenuItemMode.EmptyContent:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Save, cancel and delete share one table: they are shown only in Edit and NewEntity.
        /// </summary>
        private Boolean GetSaveButtonVisibility()
        {
            // Example: with IsSaveButtonRequired true, NewEntity gives true and Display gives
            // false.
            if (!IsSaveButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return false;
                case MenuItemMode.Edit:
                    return true;
                case MenuItemMode.NewEntity:
                    return true;
                case MenuItemMode.EmptyContent:
                    return false;
                default:
                    return false;
            }
        }
        private Boolean GetCancelButtonVisibility()
        {
            // Same table as GetSaveButtonVisibility, gated by IsCancelButtonRequired instead.
            if (!IsCancelButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return false;
                case MenuItemMode.Edit:
                    return true;
                case MenuItemMode.NewEntity:
                    return true;
                case MenuItemMode.EmptyContent:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Delete is also shown in NewEntity mode when the delete button is required.
        /// </summary>
        private Boolean GetDeleteButtonVisibility()
        {
            // IsDeleteButtonRequired defaults to true, so the delete button appears in Edit and
            // NewEntity unless a caller clears that flag.
            if (!IsDeleteButtonRequired) return false;
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return false;
                case MenuItemMode.Edit:
                    return true;
                case MenuItemMode.NewEntity:
                    return true;
                case MenuItemMode.EmptyContent:
                    return false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Any unknown mode falls back to the display template.
        /// </summary>
        private DataTemplate GetItemTemplate()
        {
            // Returns the stored template as it is. A null per-mode template gives a null
            // ItemTemplate, with no fallback to another mode's template.
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return DisplayDataTemplate;
                case MenuItemMode.Edit:
                    return EditDataTemplate;
                case MenuItemMode.NewEntity:
                    return NewDataTemplate;
                case MenuItemMode.EmptyContent:
                    return EmptyDataTemplate;
                default:
                    return DisplayDataTemplate;
            }
        }
        /// <summary>
        /// Only Edit has its own selector. Every other mode uses the display selector, including
        /// NewEntity, even though NewEntity has its own template.
        /// </summary>
        private DataTemplateSelector GetItemTemplateSelector()
        {
            // Example: going from Edit back to Display restores DisplayItemTemplateSelector, so
            // the edit selector is not kept after leaving Edit.
            switch (MenuItemMode)
            {
                case MenuItemMode.Display:
                    return DisplayItemTemplateSelector;
                case MenuItemMode.Edit:
                    return EditItemTemplateSelector;
                case MenuItemMode.NewEntity:
                    return DisplayItemTemplateSelector;
                case MenuItemMode.EmptyContent:
                    return DisplayItemTemplateSelector;
                default:
                    return DisplayItemTemplateSelector;
            }
        }
        /// <summary>
        /// Recomputes every mode-dependent property in one pass. A new mode-specific property has
        /// to be added here, or it will stay stale.
        /// </summary>
        private void OnModeChanged()
        {
            // Each assignment sets a local value through SetValue. A local value takes precedence
            // over style setters and can replace a one-way binding on the same property, so
            // bindings should read these outputs rather than target them.
            ItemTemplate = GetItemTemplate();
            ItemTemplateSelector = GetItemTemplateSelector();
            Header = GetHeader();
            InfoText = GetInfoText();
            // Its order relative to InfoText does not matter, because GetInfoTextVisibility works
            // out the text itself.
            IsInfoTextVisible = GetInfoTextVisibility();
            // Each visibility is the Required flag ANDed with the mode table, so a false Required
            // flag hides the button in every mode.
            IsCreateNewButtonVisible = GetCreateNewButtonVisibility();
            IsSaveContextMenuButtonVisible = GetSaveContextMenuButtonVisibility();
            IsEditButtonVisible = GetEditButtonVisibility();
            IsSaveButtonVisible = GetSaveButtonVisibility();
            IsCancelButtonVisible = GetCancelButtonVisibility();
            IsDeleteButtonVisible = GetDeleteButtonVisibility();
        }
    }
}
