/*
 * User control that runs the ProgressSpinnerStoryboard resource only while it is visible. When it
 * becomes visible it copies the solid Foreground color into Model as the base color and starts the
 * storyboard; when it becomes hidden it stops the storyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// Interaction logic for ProgressSpinner.xaml
    /// </summary>
    public partial class ProgressSpinner : UserControl
    {
        public ProgressSpinnerModel Model { get; private set; }

        public ProgressSpinner()
        {
            // Model exists before InitializeComponent, so XAML bindings to it find an instance.
            Model = new ProgressSpinnerModel();
            InitializeComponent();

            IsVisibleChanged += ProgressSpinner_IsVisibleChanged;
        }

        private void ProgressSpinner_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var storyboard = (Storyboard)FindResource("ProgressSpinnerStoryboard");

            if (IsVisible)
            {
                // Any other brush, or a null Foreground, throws as soon as the control becomes
                // visible.
                if (Foreground is SolidColorBrush)
                {
                    Model.BaseColor = (Foreground as SolidColorBrush).Color;
                }
                else
                {
                    throw new ArgumentException("Foreground must be a SolidColorBrush");
                }

                storyboard.Begin();
            }
            else
            {
                storyboard.Stop();
            }
        }
    }
}
