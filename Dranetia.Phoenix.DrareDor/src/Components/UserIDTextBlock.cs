using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.DrareDor.Components
{
    /// <summary>
    /// Custom display name text block to truncate as needed for long names and full width
    /// </summary>
    internal class UserIDTextBlock : TextBlock
    {
        #region Constants, Fields, Delegates, Events and Enums

        /// <summary>
        /// Placeholder that will be placed between the trimmed text
        /// </summary>
        private const string PLACEHOLDER = "...";

        /// <summary>
        /// Key of the last rendered name, display name and width, so the same combination is not
        /// trimmed and measured again.
        /// </summary>
        private string _lastSetTextHash;

        #endregion Constants, Fields, Delegates, Events and Enums

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public UserIDTextBlock()
        {
        }

        #endregion Constructors and Destructors

        #region Custom Events

        /// <summary>
        /// Handles the change event for the width to which the entire control will be trimmed to
        /// </summary>
        /// <param name="d">Dependency object for this event</param>
        /// <param name="e">The event args</param>
        private static void OnJustifyWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserIDTextBlock).InternalSetText();
        }

        #endregion Custom Events

        #region Properties

        /// <summary>
        /// Width to which the text is trimmed when the control has no width of its own
        /// </summary>
        public int JustifyWidth
        {
            get => (int)GetValue(JustifyWidthProperty);
            set => SetValue(JustifyWidthProperty, value);
        }

        #endregion PROPERTIES

        #region Custom Events

        /// <summary>
        /// Handles the change event for the text to display
        /// </summary>
        /// <param name="d">Dependency object for this event</param>
        /// <param name="e">The event args</param>
        private static void OnNameTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserIDTextBlock).InternalSetText();
        }

        #endregion Custom Events

        #region Properties

        /// <summary>
        /// NameText to display
        /// </summary>
        public string NameText
        {
            get => (string)GetValue(NameTextProperty);
            set => SetValue(NameTextProperty, value);
        }

        #endregion Properties

        #region Custom Events

        /// <summary>
        /// Handles the change event for the display name to display
        /// </summary>
        /// <param name="d">Dependency object for this event</param>
        /// <param name="e">The event args</param>
        private static void OnDisplayNameTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserIDTextBlock).InternalSetText();
        }

        #endregion Custom Events

        #region Properties

        /// <summary>
        /// Text to display
        /// </summary>
        public string DisplayNameText
        {
            get => (string)GetValue(DisplayNameTextProperty);
            set => SetValue(DisplayNameTextProperty, value);
        }

        #endregion Properties

        #region Methods


        /// <summary>
        /// Sets the resized display text into the text block for the available width
        /// </summary>
        private void InternalSetText()
        {
            // The width is chosen as explicit Width, then ActualWidth after layout, then
            // JustifyWidth as a fallback. Width is NaN when unset, and NaN > 0 is false.
            double width;
            if (this.Width > 0)
            {
                width = this.Width;
            }
            else if (this.ActualWidth > 0)
            {
                width = this.ActualWidth;
            }
            else
            {
                width = JustifyWidth;
            }

            // Example key "jsmith,John Smith,180". Commas inside the texts can make two different
            // inputs give the same key and skip a render.
            string newSetTextHash = $"{NameText},{DisplayNameText},{width}";
            if (_lastSetTextHash.IsDifferent(newSetTextHash))
            {
                this.SetText(width);
                _lastSetTextHash = newSetTextHash;
            }
        }

        /// <summary>
        /// Sets the text for the control
        /// </summary>
        protected virtual void SetText(double availableWidth)
        {
            DoTrim(NameText, DisplayNameText, availableWidth);
        }


        /// <summary>
        /// Given the nameText, displayNameText and the existing limited width available, truncate the display names from the center.
        /// </summary>
        /// <param name="nameText">Name text of the entity</param>
        /// <param name="displayNameText">Place data (e.g. - User Display name) to be displayed</param>
        /// <param name="availableWidth">Width available in the textblock to display the truncated text.</param>
        private void DoTrim(string nameText, string displayNameText, double availableWidth)
        {
            Inlines.Clear();
            Run displayRun;
            Run nameRun;
            if (displayNameText.IsNullOrEmpty())
            {
                nameRun = new Run(nameText);
                displayRun = new Run();
            }
            else
            {

                // The trailing space separates the name from the display name and is trimmed along
                // with the name.
                nameRun = new Run($"{nameText} ");
                displayRun = new Run(displayNameText);
            }
            var boldNameRun = new Bold(nameRun);
            Inlines.Add(boldNameRun);
            Inlines.Add(displayRun);


            // Measures with unlimited size so DesiredSize is the full text width, not the width
            // already clamped by the layout.
            Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            if (DesiredSize.Width > availableWidth)
            {
                // The tooltip keeps the full text whenever trimming will happen.
                ToolTip = $"{nameText} {displayNameText}";
            }
            else
            {
                ToolTip = null;
            }
            // Chop away from the middle until the size fits
            StringBuilder toDisplayName = new StringBuilder(displayRun.Text);
            StringBuilder toDisplayNameText = new StringBuilder(nameRun.Text);
            // The display name is shortened first; the name is trimmed only after the display name
            // is down to one character.
            while (DesiredSize.Width > availableWidth)
            {
                int textLength = toDisplayName.Length;
                int trimSize = textLength / 2;
                if (trimSize > 0)
                {
                    // Removes one character at the middle and inserts the placeholder there.
                    // Example: "ABCDEF" becomes "ABC...EF". The builder keeps the text without the
                    // placeholder.
                    toDisplayName.Remove(trimSize, 1);
                    displayRun.Text = toDisplayName.ToString().Insert(trimSize, PLACEHOLDER);
                    Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    continue;
                }

                // Clears the display run once it cannot shrink further, so only the name remains
                // to be trimmed.
                displayRun.Text = "";
                textLength = toDisplayNameText.Length;
                trimSize = textLength / 2;
                if (trimSize <= 0)
                {
                    // Stops at a one character name, so the text may still be wider than the
                    // available width.
                    break;
                }

                toDisplayNameText.Remove(trimSize, 1);
                nameRun.Text = toDisplayNameText.ToString().Insert(trimSize, PLACEHOLDER);
                Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
        }



        #endregion Methods

        #region Dependency Properties

        /// <summary>
        /// With the default of 0, and no Width or ActualWidth, the text is trimmed as far as
        /// possible.
        /// </summary>
        public static readonly DependencyProperty JustifyWidthProperty =
            DependencyProperty.Register("JustifyWidth", typeof(int), typeof(UserIDTextBlock),
                new FrameworkPropertyMetadata(0, OnJustifyWidthChanged));

        /// <summary>
        /// With the placeholder as default, an unbound control shows "..." rather than nothing.
        /// </summary>
        public static readonly DependencyProperty NameTextProperty =
            DependencyProperty.Register("NameText", typeof(string), typeof(UserIDTextBlock),
                new FrameworkPropertyMetadata(PLACEHOLDER, OnNameTextChanged));

        public static readonly DependencyProperty DisplayNameTextProperty =
            DependencyProperty.Register("DisplayNameText", typeof(string), typeof(UserIDTextBlock),
                new FrameworkPropertyMetadata(null, OnDisplayNameTextChanged));

        #endregion Dependency Properties
    }
}
