/*
 * Expander that animates a number between 0 and 1 in the Tag of its template's root panel whenever
 * IsExpanded changes, so the template has a value to bind to. OnApplyTemplate finds the template
 * parts, seeds Tag from the current state, and builds two storyboards over AnimationDuration: one
 * animates Tag to 1 and the other to 0. Loaded subscribes to IsExpanded changes and plays the
 * storyboard for the current state. Unloaded stops and drops both storyboards and unsubscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.ComponentModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Components
{
    [TemplatePart(Name = "PART_RootPanel", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Content", Type = typeof(ContentPresenter))]
    public class AnimationExpander : Expander
    {
        public AnimationExpander()
        {
            Loaded += AnimationExpander_Loaded;
            Unloaded += AnimationExpander_Unloaded;
        }

        /// <summary>
        /// Holds the animated Tag; if the template has no PART_RootPanel this stays null and both
        /// storyboards get a null target.
        /// </summary>
        private FrameworkElement _rootPanel;

        private Storyboard _expandStoryboard;

        private Storyboard _collapseStoryboard;

        private ContentPresenter _contentPresenter;

        /// <summary>
        /// Registered without metadata, so until it is set the duration is the default Duration
        /// value.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register(
           "AnimationDuration",
           typeof(Duration),
           typeof(AnimationExpander));

        public Duration AnimationDuration
        {
            get { return (Duration)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        private void AnimationExpander_Loaded(object sender, RoutedEventArgs e)
        {
            // AddValueChanged on a descriptor keeps a reference to this handler until
            // RemoveValueChanged runs in Unloaded, so the two calls must stay paired.
            DependencyPropertyDescriptor
                .FromProperty(IsExpandedProperty, typeof(Expander))
                .AddValueChanged(this, IsExpandedPropertyChanged);

            // Unloaded cleared the storyboards, so rebuild them when loaded again.
            if (_expandStoryboard == null && _rootPanel != null)
            {
                OnApplyTemplate();
            }

            // Playing on load moves Tag to the current state, so a state that changed while the
            // control was unloaded shows without waiting for the next toggle.
            RunStoryboard();
        }
        
        private void IsExpandedPropertyChanged(object sender, EventArgs e)
        {
            RunStoryboard();
        }

        private void RunStoryboard()
        {
            // Both are null before the first template is applied and after Unloaded, so toggles
            // during those times play nothing.
            if (_expandStoryboard == null || _collapseStoryboard == null)
            {
                return;
            }

            if (IsExpanded)
            {
                _expandStoryboard.Begin();
            }
            else
            {
                _collapseStoryboard.Begin();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _rootPanel = Template.FindName("PART_RootPanel", this) as FrameworkElement;
            _contentPresenter = Template.FindName("PART_Content", this) as ContentPresenter;

            if (_rootPanel != null)
            {
                // Seeding Tag makes the first storyboard start from the right end: if the control
                // is expanded at this point Tag is 1.0, so a later collapse animates from 1.0 to
                // 0.0.
                _rootPanel.Tag = (IsExpanded ? 1.0 : 0.0);
            }

            // Only a target value is given, with no From, so each animation starts from Tag's
            // current value and a toggle in mid-animation reverses from wherever it is.
            var da = new DoubleAnimation(1.0, AnimationDuration);

            _expandStoryboard = new Storyboard();
            _expandStoryboard.Children.Add(da);

            Storyboard.SetTarget(_expandStoryboard, _rootPanel);
            Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.TagProperty));

            da = new DoubleAnimation(0.0, AnimationDuration);
            _collapseStoryboard = new Storyboard();
            _collapseStoryboard.Children.Add(da);

            Storyboard.SetTarget(_collapseStoryboard, _rootPanel);
            Storyboard.SetTargetProperty(da, new PropertyPath(FrameworkElement.TagProperty));
        }

        private void AnimationExpander_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_expandStoryboard != null)
            {
                // Failures in Stop or Remove are only logged, and the finally block clears the
                // field even when one of them throws.
                try
                {
                    _expandStoryboard.Stop();
                    _expandStoryboard.Remove();
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
                finally
                {
                    _expandStoryboard = null;
                }
            }

            if (_collapseStoryboard != null)
            {
                try
                {
                    _collapseStoryboard.Stop();
                    _collapseStoryboard.Remove();
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
                finally
                {
                    _collapseStoryboard = null;
                }
            }

            // Removes the handler that Loaded added, so a control that is loaded and unloaded
            // repeatedly does not collect subscriptions.
            DependencyPropertyDescriptor
                .FromProperty(IsExpandedProperty, typeof(Expander))
                .RemoveValueChanged(this, IsExpandedPropertyChanged);
        }

        /// <summary>Whether the scroll viewer around the content shows its vertical scroll bar (004 binds it).</summary>
        public static readonly DependencyProperty ContentComputedVerticalScrollBarVisibilityProperty = DependencyProperty.Register(
            nameof(ContentComputedVerticalScrollBarVisibility), typeof(Visibility), typeof(AnimationExpander), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// This value is only stored here; nothing in this class reads or sets it.
        /// </summary>
        public Visibility ContentComputedVerticalScrollBarVisibility
        {
            get => (Visibility)GetValue(ContentComputedVerticalScrollBarVisibilityProperty);
            set => SetValue(ContentComputedVerticalScrollBarVisibilityProperty, value);
        }
    }
}
