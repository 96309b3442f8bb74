/*
 * A templated WPF control that shows a playlist of export clips with collapse and expand buttons.
 * OnApplyTemplate finds the clip list and two buttons by name in the applied template and wires
 * their events. Clip selections in the inner list are raised again from this control with the same
 * arguments. Setting CurrentClip scrolls the list to that clip. The buttons switch AllowAnimations
 * on before changing IsExpanded, while both properties start from their registered defaults.
 */
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.ExportPlayer.Controls.ExportPlayback
{
    /// <summary>
    /// The export playlist view
    /// </summary>
    class ExportPlaybackPlaylistView : Control
    {
        /// <summary>
        /// Assigned in OnApplyTemplate and null until then, which CurrentClipPropertyChanged checks
        /// before scrolling.
        /// </summary>
        private ExportPlaybackClipListView _listview;
        private Button _collapseButton;
        private Button _expandButton;

        /// <summary>
        /// Occurs when a clip from the playlist is selected.
        /// </summary>
        public event EventHandler<ClipSelectedEventArgs>  ClipSelected;

        /// <summary>
        /// Gets or sets a value indicating whether the playlist is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should animate changes.
        /// </summary>
        public bool AllowAnimations
        {
            get
            {
                return (bool)GetValue(AllowAnimationsProperty);
            }
            set
            {
                SetValue(AllowAnimationsProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true, so the playlist starts expanded.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ExportPlaybackPlaylistView), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Defaults to false; only the two button handlers set it to true, and nothing here sets it
        /// back.
        /// </summary>
        public static readonly DependencyProperty AllowAnimationsProperty =
            DependencyProperty.Register("AllowAnimations", typeof(bool), typeof(ExportPlaybackPlaylistView), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CurrentClipProperty =
            DependencyProperty.Register("CurrentClip", typeof(ExportClipFileInfo),
                                        typeof(ExportPlaybackPlaylistView),
                                        new FrameworkPropertyMetadata(null, CurrentClipPropertyChanged));

        /// <summary>
        /// Routes the static callback to the instance; the cast relies on the property being
        /// registered for this type.
        /// </summary>
        private static void CurrentClipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportPlaybackPlaylistView).CurrentClipPropertyChanged();
        }



        static ExportPlaybackPlaylistView()
        {
            // Makes WPF use the default style keyed to this type, which must supply the named
            // parts looked up in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExportPlaybackPlaylistView), new FrameworkPropertyMetadata(typeof(ExportPlaybackPlaylistView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each part is found by name in the applied template; all three must exist with these
            // types for the event subscriptions below to succeed.
            _listview = this.GetTemplateChild("clipsListView") as ExportPlaybackClipListView;
            _listview.ClipSelected += ListView_ClipSelected;

            _collapseButton = GetTemplateChild("PART_CollapseButton") as Button;
            _collapseButton.Click += CollapseButton_Click;

            _expandButton = GetTemplateChild("PART_ExpandButton") as Button;
            _expandButton.Click += ExpandButton_Click;
        }

        private void CollapseButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before IsExpanded so anything reacting to the expand change already sees
            // animations allowed.
            AllowAnimations = true;
            IsExpanded = false;
        }

        private void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            AllowAnimations = true;
            IsExpanded = true;
        }

        private void ListView_ClipSelected(object sender, ClipSelectedEventArgs e)
        {
            // Skips raising when there are no subscribers; the sender becomes this control and the
            // arguments are passed on unchanged.
            if (ClipSelected != null)
            {
                ClipSelected(this, e);
            }
        }

        #region Current Clip

        public ExportClipFileInfo CurrentClip
        {
            get { return (ExportClipFileInfo)GetValue(CurrentClipProperty); }
            set { SetValue(CurrentClipProperty, value); }
        }

        private void CurrentClipPropertyChanged()
        {
            // A null clip does nothing, and a clip set before the template is applied is only
            // stored: OnApplyTemplate does not scroll to it.
            if(CurrentClip != null && _listview != null)
            {
                _listview.ScrollIntoView(CurrentClip);
            }
        }

        #endregion
    }
}
