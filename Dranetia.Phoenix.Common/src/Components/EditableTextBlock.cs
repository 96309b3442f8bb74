using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.Common.Components {
    /// <summary>
    /// A control which will ether display a text block in standard display mode or a host a textbox
    /// which is when the control is in edit mode.
    /// </summary>
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    public class EditableTextBlock : Control {
        #region private members

        private TextBlock _textBlock;
        private TextBox _textBox;
        /// <summary>
        /// Text captured on entering edit mode, restored on cancel, lost focus or an empty save.
        /// </summary>
        private string _oldText;

        #endregion

        #region public interface

        /// <summary>
        /// A dependency property which holds the semantic text value used by this EditableTextBlock control.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text",
                typeof(string), typeof(EditableTextBlock),
                new PropertyMetadata(""));

        /// <summary>
        /// A dependency property which controls whether or not a control can be edited.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                "IsEditable",
                typeof(bool), typeof(EditableTextBlock),
                new PropertyMetadata(true));

        /// <summary>
        /// A dependency property which controls whether or not the control is currently being edited.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register(
                "IsInEditMode",
                typeof(bool), typeof(EditableTextBlock),
                new PropertyMetadata(false));

        /// <summary>
        /// The maximum length of the text to be entered in the text box.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(
                "MaxLength",
                typeof(int), typeof(EditableTextBlock),
                new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// A save command that fires after editing mode ends and the text has been modified
        /// </summary>
        public static readonly DependencyProperty SaveCommandProperty = DependencyProperty.Register(
            "SaveCommand",
            typeof(RelayCommand), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(null));

        public delegate void TextBoxLoadedHandler(object sender);

        /// <summary>
        /// An event that fires a specific time to the parent so that the parent can access the textbox object and request focus on this item 
        /// via a request focus function call
        /// </summary>
        public event TextBoxLoadedHandler TextBoxLoaded;

        /// <summary>
        /// Standard .NET control.
        /// </summary>
        public EditableTextBlock() {
        }

        /// <summary>
        /// The given semantic string value.
        /// </summary>
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Sets/Gets whether or not this control may be edited.
        /// </summary>
        public bool IsEditable {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Gets whether or not this control is currently in edit mode and if possible
        /// sets the edit mode of the control.
        /// </summary>
        public bool IsInEditMode {
            // Reads as false whenever IsEditable is false, even if the stored property is still
            // true.
            get { return IsEditable && (bool)GetValue(IsInEditModeProperty); }
            set {
                // When IsEditable is false the set is dropped silently, so the mode cannot be
                // turned on or off.
                if (IsEditable) {
                    // An empty Text is not captured, so _oldText keeps the last non-empty value
                    // and a later restore brings that back instead of an empty string.
                    if (value && Text.HasValue()) {
                        _oldText = Text;
                    }
                    SetValue(IsInEditModeProperty, value);
                }
            }
        }

        /// <summary>
        /// The maximum length of the text that the user is able to enter in the text box.
        /// </summary>
        public int MaxLength {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// A RelayCommand which fires after a user edits the text field
        /// </summary>
        public RelayCommand SaveCommand {
            get { return (RelayCommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        /// <summary>
        /// Overridden from Control to bind the control paremeters to their UI members.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // Unhooks handlers from the previous template parts so that re-applying a template
            // does not leave the control listening to stale elements.
            if (_textBlock != null) {
                _textBlock.MouseLeftButtonDown -= TextBlock_MouseLeftButtonDown;
            }
            if (_textBox != null) {
                _textBox.LostFocus -= TextBox_LostFocus;
                _textBox.KeyDown -= TextBox_KeyDown;
                _textBox.IsVisibleChanged -= TextBox_IsVisibleChanged;
                // LostFocus and LostKeyboardFocus share one handler; the IsInEditMode guard inside
                // makes the second call a no-op.
                _textBox.LostKeyboardFocus -= TextBox_LostFocus;
            }

            // Both parts are used without a null check below, so a template that lacks either
            // named part throws here.
            _textBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
            _textBox = GetTemplateChild("PART_TextBox") as TextBox;

            _textBlock.MouseLeftButtonDown += TextBlock_MouseLeftButtonDown;
            _textBox.LostFocus += TextBox_LostFocus;
            _textBox.KeyDown += TextBox_KeyDown;
            _textBox.IsVisibleChanged += TextBox_IsVisibleChanged;
            _textBox.LostKeyboardFocus += TextBox_LostFocus;
            // Loaded is hooked without a matching unhook above, so each template application adds
            // another subscription on the new text box.
            _textBox.Loaded += _textBox_Loaded;
        }

        private void _textBox_Loaded(object sender, RoutedEventArgs e) {
            if (TextBoxLoaded != null) {
                TextBoxLoaded.Invoke(sender);
            }
        }

        /// <summary>
        /// Losing focus cancels the edit: the typed text is replaced by the text held before
        /// editing.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e) {
            if (IsInEditMode) {
                IsInEditMode = false;
                Text = _oldText;
            }
        }

        /// <summary>
        /// Keeps the typed text unless it is empty, in which case the previous text comes back, so
        /// Enter never saves an empty label.
        /// </summary>
        private void ExitEditMode(){
            IsInEditMode = false;
            if (!Text.HasValue()){
                Text = _oldText;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return){
                // Edit mode ends before the save runs, so Text already holds its final value when
                // the command executes. If edit mode ends first, the later lost-focus event does
                // not restore the old text, because the handler checks IsInEditMode.
                ExitEditMode();
                // Runs after every Enter, whether or not the text changed.
                SaveCommand.ExecuteIfCan();
                e.Handled = true;
            } else if (e.Key == Key.Escape) {
                // Escape restores the previous text without saving.
                IsInEditMode = false;
                Text = _oldText;
                e.Handled = true;
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e){
            if (IsEditable) {
                IsInEditMode = true;
            }
        }

        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            var textBox = sender as TextBox;

            // Skips the handler when the box already has focus, so the caret the user placed is
            // not reset.
            if (textBox.IsFocused)
                return;
            // Selects all text as the box appears, so typing replaces the old label.
            textBox.SelectAll();
            textBox.DispatcherFocus(Dispatcher);

        }
        #endregion
    }
}
