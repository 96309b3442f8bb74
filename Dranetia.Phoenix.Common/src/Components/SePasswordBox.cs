using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// A text box for secrets: it shows one bullet per character and keeps the typed text in <see cref="MaskedText"/>.
    /// Clearing <see cref="IsMasked"/> shows the text itself.
    /// </summary>
    public class SePasswordBox : TextBox, IHaveMaskedText
    {
        public const char MaskCharacter = '\u25CF';

        public static readonly DependencyProperty IsMaskedProperty =
            DependencyProperty.Register(nameof(IsMasked), typeof(bool), typeof(SePasswordBox),
                new PropertyMetadata(true, (d, e) => ((SePasswordBox)d).OnIsMaskedChanged()));

        private StringBuilder _text = new StringBuilder();
        private bool _updating;

        /// <summary>
        /// Raised when the box switches between showing bullets and showing the text.
        /// </summary>
        public event Action MaskingChanged;

        public bool IsMasked
        {
            get { return (bool)GetValue(IsMaskedProperty); }
            set { SetValue(IsMaskedProperty, value); }
        }

        /// <summary>
        /// The text that was typed (the secret), whatever the box shows.
        /// </summary>
        public string MaskedText => _text.ToString();

        public static readonly DependencyProperty ConfirmPasswordProviderProperty = DependencyProperty.Register(
            nameof(ConfirmPasswordProvider), typeof(IHaveMaskedText), typeof(SePasswordBox), new PropertyMetadata(null));

        /// <summary>The box that must repeat this password, if any.</summary>
        public IHaveMaskedText ConfirmPasswordProvider
        {
            get { return (IHaveMaskedText)GetValue(ConfirmPasswordProviderProperty); }
            set { SetValue(ConfirmPasswordProviderProperty, value); }
        }

        /// <summary>Forgets the secret and empties the box.</summary>
        public new void Clear()
        {
            _text.Clear();
            ShowText();
        }

        public void SetFocus() => Focus();

        /// <summary>True once the user typed in the box.</summary>
        public bool IsPasswordChanged { get; private set; }

        public static readonly DependencyProperty IsWarningModeProperty =
            DependencyProperty.Register(nameof(IsWarningMode), typeof(bool), typeof(SePasswordBox), new PropertyMetadata(false));

        /// <summary>Set when the box needs attention; styles show it.</summary>
        public bool IsWarningMode
        {
            get { return (bool)GetValue(IsWarningModeProperty); }
            set { SetValue(IsWarningModeProperty, value); }
        }

        public void UpdateIsWarningMode(bool isWarningMode) => IsWarningMode = isWarningMode;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (!_updating)
            {
                IsPasswordChanged = true;
                if (IsMasked)
                {
                    var shown = Text;
                    foreach (var change in e.Changes)
                    {
                        var removed = Math.Min(change.RemovedLength, _text.Length - Math.Min(change.Offset, _text.Length));
                        _text.Remove(Math.Min(change.Offset, _text.Length), removed);
                        _text.Insert(Math.Min(change.Offset, _text.Length), shown.Substring(change.Offset, change.AddedLength));
                    }
                    ShowText();
                }
                else
                {
                    _text = new StringBuilder(Text);
                }
            }
            base.OnTextChanged(e);
        }

        private void OnIsMaskedChanged()
        {
            ShowText();
            MaskingChanged?.Invoke();
        }

        private void ShowText()
        {
            var caret = CaretIndex;
            _updating = true;
            try
            {
                Text = IsMasked ? new string(MaskCharacter, _text.Length) : _text.ToString();
            }
            finally
            {
                _updating = false;
            }
            CaretIndex = Math.Min(caret, Text.Length);
        }
    }
}
