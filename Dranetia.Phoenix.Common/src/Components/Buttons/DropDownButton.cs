/*
 * Turns a toggle button into a drop-down trigger for a context menu assigned through a dependency
 * property. Assigning a menu places it below the button and binds the menu's IsOpen and the
 * button's IsChecked to each other, so toggling the button opens the menu and closing the menu
 * unchecks the button. While the menu is open the button ignores hit-testing, and a short timer
 * restores it after the menu closes, so the click that dismisses the menu cannot toggle it
 * straight back open.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Components.Buttons
{
    public class DropDownButton : ToggleButton
    {
        /// <summary>
        /// Runs at Input priority and is started only by the menu's Closed handler; each tick stops
        /// it, so it fires once per close.
        /// </summary>
        DispatcherTimer _isHitTestVisibleDelayTimer = new DispatcherTimer(DispatcherPriority.Input);

        public DropDownButton()
            : base()
        {
            _isHitTestVisibleDelayTimer.Interval = TimeSpan.FromMilliseconds(100);
            _isHitTestVisibleDelayTimer.IsEnabled = false;
            _isHitTestVisibleDelayTimer.Tick += (s, e) =>
            {
                _isHitTestVisibleDelayTimer.Stop();
                this.IsHitTestVisible = true;
            };
        }

        public static readonly DependencyProperty DropDownContextMenuProperty = DependencyProperty.Register("DropDownContextMenu",
                typeof(ContextMenu), typeof(DropDownButton), new UIPropertyMetadata(null));

        //Setting Dropdown ContextMenu Content
        public ContextMenu DropDownContextMenu
        {
            get { return GetValue(DropDownContextMenuProperty) as ContextMenu; }
            set { SetValue(DropDownContextMenuProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Event handlers and bindings are swapped whenever the menu is replaced, so a menu
            // that is no longer assigned stops driving this button's hit-testing.
            if (e.Property == DropDownContextMenuProperty)
            {
                var oldContextMenu = e.OldValue as ContextMenu;
                //unsubscribe from oldMenu events
                if (oldContextMenu != null)
                {
                    oldContextMenu.Opened -= DropDownContextMenu_ContextMenuOpening;
                    oldContextMenu.Closed -= DropDownContextMenu_ContextMenuClosing;

                    // The old menu is detached from IsChecked and closed so it does not stay open
                    // after being replaced.
                    BindingOperations.ClearBinding(oldContextMenu, ContextMenu.IsOpenProperty);
                    oldContextMenu.IsOpen = false;
                }

                var newContextMenu = e.NewValue as ContextMenu;
                //subscribe to newMenu events
                if (newContextMenu != null)
                {
                    newContextMenu.IsEnabled = true;
                    newContextMenu.PlacementTarget = this;
                    newContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

                    newContextMenu.Opened += DropDownContextMenu_ContextMenuOpening;
                    newContextMenu.Closed += DropDownContextMenu_ContextMenuClosing;

                    // Two-way, so checking the button opens the menu, and the menu closing itself
                    // writes false back to IsChecked.
                    var isOpenBinding = new Binding("IsChecked")
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay
                    };

                    newContextMenu.SetBinding(ContextMenu.IsOpenProperty, isOpenBinding);

                    // IsChecked is also bound one-way to the menu's IsOpen, so the checked state
                    // follows the menu even when the menu opens or closes on its own.
                    var menuIsOpenBinding = new Binding("IsOpen")
                    {
                        Source = newContextMenu,
                        Mode = BindingMode.OneWay
                    };

                    this.SetBinding(ToggleButton.IsCheckedProperty, menuIsOpenBinding);
                }
            }
        }

        private void DropDownContextMenu_ContextMenuOpening(object sender, RoutedEventArgs e)
        {
            // Stopping a pending restore keeps the button unclickable if the menu reopens within
            // 100 ms of closing.
            _isHitTestVisibleDelayTimer.Stop();
            this.IsHitTestVisible = false;
        }

        private void DropDownContextMenu_ContextMenuClosing(object sender, RoutedEventArgs e)
        {
            _isHitTestVisibleDelayTimer.Start();
        }
    }
}
