using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Messages
{
    /// <summary>
    /// Message object for sending keypress information to listening objects.
    /// </summary>
    public abstract class KeyMessageBase : MessageBase
    {
        /// <summary>
        /// Press direction defaults to Unspecified; messages always start unhandled.
        /// </summary>
        public KeyMessageBase(KeyPressType pressType = KeyPressType.Unspecified)
            : base()
        {
            Handled = false;
            PressType = pressType;
        }

        /// <summary>
        /// Whether the key press or release triggered an action.
        /// </summary>
        public KeyPressType PressType
        {
            get;
            set;
        }
               
        /// <summary>
        /// Whether or not this message has been handled.
        /// </summary>
        public bool Handled
        {
            // Receivers can set this so later receivers of the same message skip it.
            get;
            set;
        }

        /// <summary>
        /// Defines key message presses by the direction of the key
        /// </summary>
        public enum KeyPressType { Down, Up, Unspecified };
    }

    /// <summary>
    /// Message providing the gesture that triggered a global keybinding.
    /// </summary>
    public class GlobalKeybindingCommandMessage : KeyMessageBase
    {
        /// <summary>
        /// Press direction is left Unspecified.
        /// </summary>
        public GlobalKeybindingCommandMessage(InputGesture gesture)
            : base(KeyPressType.Unspecified)
        {
            Gesture = gesture;
        }

        public GlobalKeybindingCommandMessage(InputGesture gesture, KeyPressType pressType)
            : base(pressType)
        {
            Gesture = gesture;
        }

        /// <summary>
        /// Input control gesture that triggered the command.  
        /// </summary>
        public InputGesture Gesture
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Defines a message that can be sent to notify elements that may be
    /// valid drop targets when a drag+drop operation has begun.
    /// </summary>
    public class NotifyDropTargetsMessage : MessageBase
    {
        /// <summary>
        /// DragSource and DragData stay null with this constructor.
        /// </summary>
        public NotifyDropTargetsMessage()
        {
        }

        public NotifyDropTargetsMessage(
            System.Windows.UIElement dragSource,
            System.Windows.IDataObject dragData)
            : this()
        {
            this.DragSource = dragSource;
            this.DragData = dragData;
        }

        public System.Windows.UIElement DragSource { get; }
        public System.Windows.IDataObject DragData { get; }
    }

    /// <summary>
    /// Occurs when an arrow key is pressed and broadcast to all connected objects.
    /// </summary>
    public class ArrowKeyMessage : KeyMessageBase
    {
        /// <summary>
        /// Defines direction types used in message
        /// </summary>
        [Flags]
        public enum DIRECTION
        {
            LEFT = 1,
            RIGHT = 2,
            UP = 4,
            DOWN = 8,

        }

        /// <summary>
        /// Direction that the arrow key pressed is pointing
        /// </summary>
        public DIRECTION Direction
        {
            get;
            set;
        }

        /// <summary>
        /// Press direction is left Unspecified.
        /// </summary>
        public ArrowKeyMessage(DIRECTION direction)
            : base(KeyPressType.Unspecified)
        {
            Direction = direction;
        }

        public ArrowKeyMessage(DIRECTION direction, KeyPressType pressType)
            : base(pressType)
        {
            Direction = direction;
        }   
    }
}
