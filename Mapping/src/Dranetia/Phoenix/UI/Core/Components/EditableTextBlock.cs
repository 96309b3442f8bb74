/*
 * Control that shows its Text in PART_TextBlock and lets the user edit it in PART_TextBox, with
 * IsInEditMode available for the template to switch between the two. A left click on the text
 * block enters edit mode when IsEditable is true and runs EnterEditModeCommand. Return or loss of
 * focus leaves edit mode and keeps the edit unless Text has no value. Escape leaves edit mode and
 * restores the text saved on entry. The IsInEditMode wrapper saves that text and ignores changes
 * while the control is not editable.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Core.Components
{
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    public class EditableTextBlock : Control
    {
        private TextBlock _textBlock;

        private TextBox _textBox;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableTextBlock), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(true));

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(false));

        /// <summary>
        /// This value is only stored here; nothing in this class limits the length of Text.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(EditableTextBlock), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Typed as RelayCommand, so a command of any other ICommand type cannot be assigned.
        /// </summary>
        public static readonly DependencyProperty EnterEditModeCommandProperty = DependencyProperty.Register("EnterEditModeCommand", typeof(RelayCommand), typeof(EditableTextBlock), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ExitEditModeCommandProperty = DependencyProperty.Register("ExitEditModeCommand", typeof(RelayCommand), typeof(EditableTextBlock), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Text as it was at the last entry into edit mode where Text.HasValue() held; it is null
        /// until then, so a restore before that sets Text to null.
        /// </summary>
        private string _oldText;

        public EditableTextBlock()
        {
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaches from the previous template parts, so reapplying a template does not leave
            // double subscriptions on them.
            if (_textBlock != null)
            {
                _textBlock.MouseLeftButtonDown -= TextBlock_MouseLeftButtonDown;
            }

            if (_textBox != null)
            {
                _textBox.LostFocus -= TextBox_LostFocus;
                _textBox.KeyDown -= TextBox_KeyDown;
                _textBox.IsVisibleChanged -= TextBox_IsVisibleChanged;
                _textBox.LostKeyboardFocus -= TextBox_LostFocus;
            }

            _textBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
            _textBox = GetTemplateChild("PART_TextBox") as TextBox;

            // Both parts are required: a template that lacks either one makes this line throw a
            // NullReferenceException.
            _textBlock.MouseLeftButtonDown += TextBlock_MouseLeftButtonDown;

            _textBox.LostFocus += TextBox_LostFocus;
            _textBox.KeyDown += TextBox_KeyDown;
            _textBox.IsVisibleChanged += TextBox_IsVisibleChanged;
            // LostFocus and LostKeyboardFocus share one handler, so the exit can run twice in a
            // row; the second run changes nothing.
            _textBox.LostKeyboardFocus += TextBox_LostFocus;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ExitEditMode();
        }

        private void ExitEditMode()
        {
            IsInEditMode = false;

            if (!Text.HasValue())
            {
                Text = _oldText;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the edit, Escape restores the previous text.
            if (e.Key == Key.Return)
            {
                // The exit runs before the command, so the command sees Text already restored if
                // it had no value; Handled keeps the TextBox from acting on the key.
                ExitEditMode();
                if (ExitEditModeCommand != null)
                {
                    ExitEditModeCommand.Execute(null);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Escape does not run ExitEditModeCommand. For example, entering edit mode with
                // "North" saves it, and typing "Nor" and then Escape sets Text back to "North".
                IsInEditMode = false;
                Text = _oldText;

                e.Handled = true;
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsEditable)
            {
                IsInEditMode = true;
                if (EnterEditModeCommand != null)
                {
                    EnterEditModeCommand.Execute(null);
                }
            }
        }

        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // This also runs when the box is hidden; selecting all lets the first keystroke
            // replace the whole text.
            textBox.SelectAll();
            textBox.DispatcherFocus(Dispatcher);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public bool IsInEditMode
        {
            // Reads false whenever IsEditable is false, even if true is stored.
            get { return IsEditable && (bool)GetValue(IsInEditModeProperty); }
            set
            {
                // Bindings and styles set the property directly and skip this wrapper, so the
                // check and the text snapshot apply only to code that calls this setter.
                if (IsEditable)
                {
                    // Entering edit mode while Text has no value keeps the earlier snapshot.
                    if (value && Text.HasValue())
                    {
                        _oldText = Text;
                    }

                    SetValue(IsInEditModeProperty, value);
                }
            }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public RelayCommand EnterEditModeCommand
        {
            get { return (RelayCommand)GetValue(EnterEditModeCommandProperty); }
            set { SetValue(EnterEditModeCommandProperty, value); }
        }

        public RelayCommand ExitEditModeCommand
        {
            get { return (RelayCommand)GetValue(ExitEditModeCommandProperty); }
            set { SetValue(ExitEditModeCommandProperty, value); }
        }
    }
}
