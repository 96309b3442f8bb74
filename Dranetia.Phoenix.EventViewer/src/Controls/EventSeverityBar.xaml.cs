/*
 * Draws a severity value as ten cells. Setting the Severity dependency property triggers
 * OnSeverityChanged, which calls SetBarColors. SetBarColors lights cells 1 through the severity,
 * each with that cell's own brush, and fills the remaining cells with the gray brush. SetCellColor
 * maps a cell position to its named cell element. Valid severities run from 0 to 10: 0 leaves
 * every cell gray, 10 lights them all, and any other value throws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    public partial class EventSeverityBar : UserControl
    {
        /// <summary>
        /// The default of -9 lies outside the accepted 0–10 range, but WPF does not run the change
        /// callback for a default value. So this code paints no cell until Severity is set to a
        /// different value.
        /// </summary>
        public static readonly DependencyProperty SeverityProperty = DependencyProperty.Register("Severity",
            typeof(int), typeof(EventSeverityBar), new PropertyMetadata(-9, OnSeverityChanged));

        [System.ComponentModel.Bindable(true)]
        public int Severity
        {
            get { return (int)GetValue(SeverityProperty); }
            set { SetValue(SeverityProperty, value); }
        }

        /// <summary>
        /// The callback is registered only for EventSeverityBar, so the sender is the bar whose
        /// Severity changed. Its new value is used to repaint all ten cells.
        /// </summary>
        private static void OnSeverityChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var bar = sender as EventSeverityBar;
            bar.SetBarColors((int)e.NewValue);
        }

        /// <summary>
        /// EventSeverityN is the fill for cell N when that cell is lit. EventSeverityGray fills
        /// every cell above the current severity. The brushes are instance fields, so each bar
        /// creates its own set.
        /// </summary>
        private SolidColorBrush EventSeverityGray = new SolidColorBrush(Color.FromRgb(0x79, 0x7A, 0x7C));
        private SolidColorBrush EventSeverity1 = new SolidColorBrush(Color.FromRgb(0x37, 0xB5, 0x7E));
        private SolidColorBrush EventSeverity2 = new SolidColorBrush(Color.FromRgb(0x5F, 0xC4, 0x6B));
        private SolidColorBrush EventSeverity3 = new SolidColorBrush(Color.FromRgb(0x96, 0xD3, 0x54));
        private SolidColorBrush EventSeverity4 = new SolidColorBrush(Color.FromRgb(0xB7, 0xD3, 0x40));
        private SolidColorBrush EventSeverity5 = new SolidColorBrush(Color.FromRgb(0xDB, 0xDB, 0x16));
        private SolidColorBrush EventSeverity6 = new SolidColorBrush(Color.FromRgb(0xFF, 0xDD, 0x00));
        private SolidColorBrush EventSeverity7 = new SolidColorBrush(Color.FromRgb(0xF2, 0xB8, 0x00));
        private SolidColorBrush EventSeverity8 = new SolidColorBrush(Color.FromRgb(0xEA, 0x90, 0x00));
        private SolidColorBrush EventSeverity9 = new SolidColorBrush(Color.FromRgb(0xE4, 0x65, 0x00));
        private SolidColorBrush EventSeverity10 = new SolidColorBrush(Color.FromRgb(0xCC, 0x00, 0x00));

        public EventSeverityBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Repaints the whole bar from one value. For example, severity 4 gives cells 1–4 their own
        /// brushes and turns cells 5–10 gray. Any code that sets Severity reaches this method
        /// through the property callback.
        /// </summary>
        public void SetBarColors(int severity)
        {
            // Because OnSeverityChanged calls this method, setting Severity to a value such as 11
            // or -1 raises this exception out of the property change itself.
            if (severity < 0 || severity > 10)
            {
                throw (new System.InvalidOperationException());
            }

            // Every cell from 1 to 10 is rewritten on every call, not only the cells that changed.
            // Without this, lowering the severity from 7 to 3 would leave cells 4–7 still lit.
            for (var i = 1; i < 11; i++)
            {
                if (severity >= i)
                {
                    SetCellColor(i, true);
                }
                else
                {
                    SetCellColor(i, false);
                }
            }
        }

        /// <summary>
        /// Each case sets only its own cell. The default case leaves positions outside 1–10
        /// untouched; the loop in SetBarColors never sends such positions.
        /// </summary>
        private void SetCellColor(int cellPos, bool showColor)
        {
            switch (cellPos)
            {
                case 1:
                    {
                        if (showColor)
                        {
                            SeverityBarCell1.Fill = EventSeverity1;
                        }
                        else
                        {
                            SeverityBarCell1.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 2:
                    {
                        if (showColor)
                        {
                            SeverityBarCell2.Fill = EventSeverity2;
                        }
                        else
                        {
                            SeverityBarCell2.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 3:
                    {
                        if (showColor)
                        {
                            SeverityBarCell3.Fill = EventSeverity3;
                        }
                        else
                        {
                            SeverityBarCell3.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 4:
                    {
                        if (showColor)
                        {
                            SeverityBarCell4.Fill = EventSeverity4;
                        }
                        else
                        {
                            SeverityBarCell4.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 5:
                    {
                        if (showColor)
                        {
                            SeverityBarCell5.Fill = EventSeverity5;
                        }
                        else
                        {
                            SeverityBarCell5.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 6:
                    {
                        if (showColor)
                        {
                            SeverityBarCell6.Fill = EventSeverity6;
                        }
                        else
                        {
                            SeverityBarCell6.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 7:
                    {
                        if (showColor)
                        {
                            SeverityBarCell7.Fill = EventSeverity7;
                        }
                        else
                        {
                            SeverityBarCell7.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 8:
                    {
                        if (showColor)
                        {
                            SeverityBarCell8.Fill = EventSeverity8;
                        }
                        else
                        {
                            SeverityBarCell8.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 9:
                    {
                        if (showColor)
                        {
                            SeverityBarCell9.Fill = EventSeverity9;
                        }
                        else
                        {
                            SeverityBarCell9.Fill = EventSeverityGray;
                        }
                        break;
                    }
                case 10:
                    {
                        if (showColor)
                        {
                            SeverityBarCell10.Fill = EventSeverity10;
                        }
                        else
                        {
                            SeverityBarCell10.Fill = EventSeverityGray;
                        }
                        break;
                    }
                default:
                    return;
            }
        }
    }
}
