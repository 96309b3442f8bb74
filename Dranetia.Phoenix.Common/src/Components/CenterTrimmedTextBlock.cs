using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// TextBlock that does not render ellipsis at the ends, only in the middle
    /// </summary>
    public class CenterTrimmedTextBlock : TextBlock
    {
        #region Constants, Fields, Delegates, Events and Enums

        /// <summary>
        /// Placeholder that will be placed between the trimmed text
        /// </summary>
        private const string PLACEHOLDER = "...";

        /// <summary>
        /// Key of the last rendered name, display name and width, so an unchanged combination does
        /// not re-run the trimming and measuring.
        /// </summary>
        private string _lastSetTextHash;

        #endregion Constants, Fields, Delegates, Events and Enums

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CenterTrimmedTextBlock()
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
            (d as CenterTrimmedTextBlock).InternalSetText();
        }

        #endregion Custom Events

        #region Properties

        /// <summary>
        /// Width to which the text is trimmed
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
            (d as CenterTrimmedTextBlock).InternalSetText();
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
            (d as CenterTrimmedTextBlock).InternalSetText();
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
        /// Called from every property change handler; re-renders only when name, display name or
        /// width differ from the last render.
        /// </summary>
        private void InternalSetText()
        {
            double width = JustifyWidth;
            // Example key "Cam01,Lobby,200". Commas inside the texts can make two different inputs
            // give the same key and skip a render.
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
        /// Rebuilds the inlines as a bold name followed by the display name, then removes middle
        /// characters until the measured width fits.
        /// </summary>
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

                // The trailing space separates the two runs, so it is part of the name text and
                // can itself be trimmed later.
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
                // The tooltip keeps the untrimmed text whenever anything will be cut.
                ToolTip = $"{nameText} {displayNameText}";
            }
            else
            {
                ToolTip = null;
            }
            // Chop away from the middle until the size fits
            StringBuilder toDisplayName = new StringBuilder(displayRun.Text);
            StringBuilder toDisplayNameText = new StringBuilder(nameRun.Text);
            // The display name is shortened first; the name is touched only once the display name
            // is down to one character.
            while (DesiredSize.Width > availableWidth)
            {
                int textLength = toDisplayName.Length;
                int trimSize = textLength / 2;
                if (trimSize > 0)
                {
                    // Each pass drops one character at the middle and inserts the placeholder
                    // there. Example: "ABCDEF" becomes "ABC...EF". The builder keeps the text
                    // without the placeholder so it is not trimmed again.
                    toDisplayName.Remove(trimSize, 1);
                    displayRun.Text = toDisplayName.ToString().Insert(trimSize, PLACEHOLDER);
                    Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    continue;
                }

                // Clears the display run once it cannot shrink further, so only the name takes
                // part in the rest of the trimming.
                displayRun.Text = "";
                textLength = toDisplayNameText.Length;
                trimSize = textLength / 2;
                if (trimSize <= 0)
                {
                    // Stops when the name is down to one character, so the result may still be
                    // wider than the available width.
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
        /// The default of 0 trims everything as far as possible until a width is set.
        /// </summary>
        public static readonly DependencyProperty JustifyWidthProperty =
            DependencyProperty.Register("JustifyWidth", typeof(int), typeof(CenterTrimmedTextBlock),
                new FrameworkPropertyMetadata(0, OnJustifyWidthChanged));

        /// <summary>
        /// With the placeholder as default, an unbound control shows "..." rather than nothing.
        /// </summary>
        public static readonly DependencyProperty NameTextProperty =
            DependencyProperty.Register("NameText", typeof(string), typeof(CenterTrimmedTextBlock),
                new FrameworkPropertyMetadata(PLACEHOLDER, OnNameTextChanged));

        public static readonly DependencyProperty DisplayNameTextProperty =
            DependencyProperty.Register("DisplayNameText", typeof(string), typeof(CenterTrimmedTextBlock),
                new FrameworkPropertyMetadata(null, OnDisplayNameTextChanged));

        /// <summary>The whole text that subclasses trim themselves in SetText (029's SiteIDTextBlock).</summary>
        public static readonly DependencyProperty UntrimmedTextProperty = DependencyProperty.Register("UntrimmedText", typeof(string),
            typeof(CenterTrimmedTextBlock), new FrameworkPropertyMetadata(null, (d, e) => ((CenterTrimmedTextBlock)d).SetText(((CenterTrimmedTextBlock)d).JustifyWidth)));

        public string UntrimmedText
        {
            get { return (string)GetValue(UntrimmedTextProperty); }
            set { SetValue(UntrimmedTextProperty, value); }
        }

        #endregion Dependency Properties
    }
}
