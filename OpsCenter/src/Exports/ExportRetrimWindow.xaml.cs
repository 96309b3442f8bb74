/*
 * Positions a dialog just right of a bound list box item inside its owner window, sized to fill
 * the owner's remaining width and height less a margin. It repositions itself when the owner moves
 * or resizes, or when the bound item changes. User moves are blocked by swallowing the system move
 * command, and key commands are bound from whichever DataContext is set. An underlay window runs
 * through a proxy, and once its process has started it gets the owner window as its owner. Loaded
 * subscribes to owner events and registers a key helper, Unloaded reverses both, and closing
 * disposes the proxy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Tab;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.PerMonitorDpi;

namespace Dranetia.Phoenix.UI.Exports
{
  /// <summary>
  /// Interaction logic for ExportRetrimWindow.xaml
  /// </summary>
  public partial class ExportRetrimWindow : HighVisibilityDialog, ILayer, IMessengerToken
  {
    private const double MIN_WINDOW_HEIGHT = 300;
    private const double MIN_WINDOW_WIDTH = 500;
    private const int WM_SYSCOMMAND = 0x0112;
    private const int SC_MOVE = 0xF010;
    /// <summary>
    /// These are the left, top, right and bottom gaps between the popup and its owner, and they are
    /// the default of PopupMargin used by Reposition.
    /// </summary>
    private static readonly Thickness POPUP_MARGIN_THICKNESS = new Thickness(11, 69, 13, 41);
    public static readonly DependencyProperty PopupMarginProperty =
      DependencyProperty.Register("PopupMargin", typeof(Thickness), typeof(ExportRetrimWindow),
        new FrameworkPropertyMetadata(POPUP_MARGIN_THICKNESS));

    /// <summary>
    /// This is bound in the constructor to the DataContext's RetrimListBoxItem path. Each change
    /// repositions the window if it is visible.
    /// </summary>
    public static readonly DependencyProperty RetrimListBoxItemProperty =
      DependencyProperty.Register("RetrimListBoxItem", typeof(ListBoxItem), typeof(ExportRetrimWindow),
        new FrameworkPropertyMetadata(null, RetrimListBoxItemPropertyChanged));

    private readonly UnderlayWindowProxy _underlayWindowProxy;
    private double _primeWidth;

    public ExportRetrimWindow()
    {
      InitializeComponent();
      Loaded += ExportRetrimWindow_Loaded;
      Unloaded += ExportRetrimWindow_Unloaded;

      SourceInitialized += ExportRetrimWindow_SourceInitialized;
             
      // This width is given up in Reposition while the prime dock is closeable.
      _primeWidth = (double) FindResource("PrimeWidth");

      PrimeDockPosition = PrimeDockPosition.Closed;
      Binding retrimBinding = new Binding("RetrimListBoxItem");
      SetBinding(RetrimListBoxItemProperty, retrimBinding);


      DataContextChanged += ExportRetrimWindow_DataContextChanged;

      // Handles a DataContext that is already present after InitializeComponent, since
      // DataContextChanged only reports later changes.
      if (DataContext != null)
      {
        KeyBindingCommandUtil.BindAll(DataContext, this);
      }

      _underlayWindowProxy = new UnderlayWindowProxy(this,
        (Color) ColorConverter.ConvertFromString("#DDDDDD"));

     
    }

    private void ExportRetrimWindow_SourceInitialized(object sender, EventArgs e)
    {
      var windowHelper = new WindowInteropHelper(this);
      // The hook is added here because the window handle exists only once the source is
      // initialized.
      HwndSource.FromHwnd(windowHelper.Handle).AddHook(WndProc);

    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      switch (msg)
      {
        // Intercept the Move command and do nothing
        case WM_SYSCOMMAND:
          // The system uses the low four bits of wParam internally, so they are masked off before
          // comparing. Marking the message handled keeps the window from being moved.
          if ((wParam.ToInt32() & 0xFFF0) == SC_MOVE)
          {
            handled = true;
          }
          break;
      }
      return IntPtr.Zero;
    }

    public IntPtr UnderlayWindowHandle => _underlayWindowProxy.UnderlayWindowHandle;

    public Task<IntPtr> UnderlayProcessStarted => _underlayWindowProxy.UnderlayProcssStarted;


    private void ExportRetrimWindow_DataContextChanged(object sender,
      DependencyPropertyChangedEventArgs e)
    {
      if (DataContext == null)
      {
        return;
      }

      KeyBindingCommandUtil.BindAll(DataContext, this);
    }

    private void ExportRetrimWindow_Loaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribing first keeps a repeated Loaded from attaching the handlers twice.
      Owner.LocationChanged -= Owner_LocationChanged;
      Owner.LocationChanged += Owner_LocationChanged;

      Owner.SizeChanged -= Owner_SizeChanged;
      Owner.SizeChanged += Owner_SizeChanged;

      KeyUpDownHelper = new TopWindowKeyUpDownHelper();
      KeyUpDownHelper.RegisterWindow(this);
      Reposition();
      SetWindowOwner().RunAsync();
    }

    /// <summary>
    /// Waits for the underlay process to start, then makes the owner window the owner of the
    /// underlay window.
    /// </summary>
    private async Task SetWindowOwner()
    {
      await UnderlayProcessStarted;
      Win32.SetWindowOwner(UnderlayWindowHandle, new WindowInteropHelper(Owner).EnsureHandle());
    }

    private void ExportRetrimWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      // The owner is checked here before detaching its events.
      if (Owner != null)
      {
        Owner.LocationChanged -= Owner_LocationChanged;
        Owner.SizeChanged -= Owner_SizeChanged;
      }
      if (KeyUpDownHelper != null)
      {
        KeyUpDownHelper.UnregisterWindow(this);
        KeyUpDownHelper = null;
      }
    }

    private void Owner_LocationChanged(object sender, EventArgs e)
    {
      Reposition();
    }

    private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      Reposition();
    }

    public void Reposition()
    {
      ListBoxItem retrimListBoxItem = RetrimListBoxItem;
      // Nothing is positioned until an item is bound.
      if (retrimListBoxItem == null)
      {
        return;
      }

      // Converts device pixels to device-independent units. Only the item's screen X needs this,
      // because the other values come from WPF layout.
      Matrix transformFromDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice;
      var point = retrimListBoxItem.PointToScreen(new Point(0, 0));
      var positionToOwner = retrimListBoxItem.TranslatePoint(new Point(0, 0), Owner);
      double ownerTop = Owner.GetActualTop();
      double ownerHeight = Owner.ActualHeight;
      // This is the width left to the right of the item. For example, an owner 1600 wide with the
      // item at X 0 and 300 wide, and margins 11 and 13, gives 1276.
      double ownerWidth = Owner.ActualWidth - positionToOwner.X - retrimListBoxItem.ActualWidth - PopupMargin.Left - PopupMargin.Right;
      if (PrimeDockPosition == PrimeDockPosition.Closeable)
      {
        // With a closeable prime dock, its width less 5 is also given up, so a PrimeWidth of 300
        // removes 295.
        ownerWidth -= _primeWidth - 5;
      }
      if (ownerWidth < MIN_WINDOW_WIDTH)
      {
        ownerWidth = MIN_WINDOW_WIDTH;
      }

      // For example, an owner height of 900 less margins 69 and 41 gives 790. Results below 300
      // are raised to 300.
      double ownerWindowHeight = ownerHeight - PopupMargin.Top - PopupMargin.Bottom;
      if (ownerWindowHeight < MIN_WINDOW_HEIGHT)
      {
        ownerWindowHeight = MIN_WINDOW_HEIGHT;
      }

      // The left edge sits PopupMargin.Left past the item's right edge on screen.
      double newLeft = transformFromDevice.Transform(new Point(point.X, 0)).X + retrimListBoxItem.ActualWidth + PopupMargin.Left;

      double newTop = ownerTop + PopupMargin.Top;
      // This clamp only takes effect when the top margin is negative.
      if (newTop < ownerTop)
      {
        newTop = ownerTop;
      }

      Left = newLeft;
      Top = newTop;
      Width = ownerWidth;
      Height = ownerWindowHeight;
    }

    public Thickness PopupMargin
    {
      get { return (Thickness)GetValue(PopupMarginProperty); }
      set { SetValue(PopupMarginProperty, value); }
    }

    public PrimeDockPosition PrimeDockPosition { get; set; }

    private ITopWindowKeyUpDownHelper KeyUpDownHelper { get; set; }
    private static void RetrimListBoxItemPropertyChanged(DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      ExportRetrimWindow window = d as ExportRetrimWindow;
      // Hidden windows are skipped, and Loaded repositions the window itself when it appears.
      if (window is { IsVisible: true })
      {
        window.Reposition();
      }
    }

    public ListBoxItem RetrimListBoxItem
    {
      get { return (ListBoxItem)GetValue(RetrimListBoxItemProperty); }
      set { SetValue(RetrimListBoxItemProperty, value); }
    }

    #region ILayer
    public event EventHandler<IsDraggingChangedEventArgs> IsDraggingChanged;

    /// <summary>
    /// Id and MessengerToken both return the hash code, so they are equal for any one window.
    /// </summary>
    public int Id => GetHashCode();

    Window ILayer.Window => this;

    public bool IsDragging { get; } = false;

    protected virtual void OnIsDraggingChanged(bool isDragging)
    {
      EventHandler<IsDraggingChangedEventArgs> handler = IsDraggingChanged;
      if (handler != null)
      {
        handler(this, new IsDraggingChangedEventArgs(isDragging));
      }
    }

    public object MessengerToken => GetHashCode();

    #endregion

    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);
      // The underlay proxy is disposed after the base close handling has run.
      _underlayWindowProxy?.Dispose();
    }
  }
}
