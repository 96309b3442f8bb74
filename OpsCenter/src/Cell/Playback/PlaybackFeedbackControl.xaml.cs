/*
 * Shows a short playback feedback overlay each time a new command feedback value arrives. Setting
 * CommandFeedback fires OnCommandFeedbackChanged, which, when the user preference allows it,
 * copies the value into VisibleCommandFeedback and starts or rewinds the FadeStoryboard resource.
 * When the storyboard completes, VisibleCommandFeedback is cleared. CommandFeedback is reset to
 * None after each value, so it acts as a one-shot trigger, while VisibleCommandFeedback holds what
 * is on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Cell.Playback
{
    /// <summary>
    /// Logic for PlaybackFeedbackControl.xaml
    /// </summary>
    public partial class PlaybackFeedbackControl : UserControl
    {
        public static readonly DependencyProperty CommandFeedbackProperty =
            DependencyProperty.Register("CommandFeedback", typeof(PlaybackCommandFeedback),
                                        typeof(PlaybackFeedbackControl), new FrameworkPropertyMetadata(new PlaybackCommandFeedback(), FrameworkPropertyMetadataOptions.AffectsMeasure, CommandFeedbackPropertyChanged));

        public static readonly DependencyProperty VisibleCommandFeedbackProperty =
            DependencyProperty.Register("VisibleCommandFeedback", typeof(PlaybackCommandFeedback),
                                        typeof(PlaybackFeedbackControl), new FrameworkPropertyMetadata(new PlaybackCommandFeedback(), FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Resolved when the control is constructed, so the service locator and container must
        /// already be set up by then.
        /// </summary>
        private readonly IWorkspaceManager _workspaceManager = ServiceLocator.Current.GetInstance<IUnityContainer>().Resolve<IWorkspaceManager>();

        /// <summary>
        /// True from Begin until the storyboard completes or is stopped; it decides between
        /// rewinding and beginning the animation.
        /// </summary>
        private bool _isStoryboardRunning;

        public PlaybackFeedbackControl()
        {
            InitializeComponent();
        }

        private static void CommandFeedbackPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PlaybackFeedbackControl).OnCommandFeedbackChanged();
        }

        public PlaybackCommandFeedback CommandFeedback
        {
            get { return (PlaybackCommandFeedback) GetValue(CommandFeedbackProperty); }
            set { SetValue(CommandFeedbackProperty, value); }
        }

        private void OnCommandFeedbackChanged()
        {
            // Resetting CommandFeedback to None fires this handler again, and this early return
            // ends that second pass. The reset also means that sending the same command twice in a
            // row still counts as a change.
            if (CommandFeedback == PlaybackCommandFeedback.None)
                return;

            try
            {
                if (_workspaceManager.UserPreferences.IsFeedbackOverlayEnabled)
                {
                    StartFeedback();
                }
                else
                {
                    // With the overlay disabled, any fade already running is stopped and the
                    // visible feedback is cleared at once.
                    if (_isStoryboardRunning)
                    {
                        var story = Resources["FadeStoryboard"] as Storyboard;
                        story.Stop(this);
                        _isStoryboardRunning = false;
                        VisibleCommandFeedback = PlaybackCommandFeedback.None;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, and the finally block still resets the trigger.
                Log.DebugException(e);
            }
            finally
            {
                CommandFeedback = PlaybackCommandFeedback.None;
            }
        }

        public PlaybackCommandFeedback VisibleCommandFeedback
        {
            get { return (PlaybackCommandFeedback)GetValue(VisibleCommandFeedbackProperty); }
            set { SetValue(VisibleCommandFeedbackProperty, value); }
        }

        private void StartFeedback()
        {
            VisibleCommandFeedback = CommandFeedback;

            CommandFeedback = PlaybackCommandFeedback.None;

            var story = Resources["FadeStoryboard"] as Storyboard;
            if (_isStoryboardRunning)
            {
                // Seeking a running storyboard back to its start replays the fade for the new
                // feedback instead of starting a second run.
                story.Pause(this);
                story.Seek(this, new TimeSpan(0), TimeSeekOrigin.BeginTime);
                story.Resume(this);
            }
            else
            {
                _isStoryboardRunning = true;
                // Begun as controllable, which Pause, Seek, Resume and Stop need in order to act
                // on it later through this control.
                story.Begin(this, true);
            }
        }

        private void FadeStoryboardCompleted(object sender, EventArgs e)
        {
            _isStoryboardRunning = false;
            VisibleCommandFeedback = PlaybackCommandFeedback.None;
        }
    }
}
