/*
 * Pushes window handles to a shared dimension change provider whenever a hosted window or its
 * parent is resized or moved. Each instance records its own handle under its parent's handle in a
 * static dictionary. The first child of a parent installs one message hook on the parent's
 * HwndSource, and removing the last child disposes that hook and drops the entry. Size and
 * position-changed messages for the hosted window itself arrive through the handlers added to the
 * inherited MessageActions table, while parent moves push every recorded child.
 */
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces.Windows;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using WindowMessage = Dranetia.Phoenix.Common.Windows.WindowMessage;
using IWindowDimensionChangeProvider = Dranetia.Phoenix.Common.Windows.IWindowDimensionChangeProvider;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
	public class MonitoringWindowHost : WindowHost
	{
		private static readonly IntPtr HT_TRANSPARENT = new IntPtr(-1);
		private static readonly IWindowDimensionChangeProvider WINDOW_DIMENSION_CHANGE_PROVIDER;
		/// <summary>
		/// Keyed by parent handle as a 64-bit value and shared by all instances, so sibling hosts
		/// under one parent share a single hook.
		/// </summary>
		private static readonly ConcurrentDictionary<long, WndProcAndChildWindows> PARENT_AND_CHILD_WINDOWS;

		/// <summary>
		/// Kept from BuildWindowCore because DestroyWindowCore receives the child's handle, not the
		/// parent's, and needs this key to find the entry.
		/// </summary>
		private long _parentWindowHandle;

		static MonitoringWindowHost()
		{
			MessageActions.Add((uint)WindowMessage.MNSIZE, HandleSizeMessage);
			MessageActions.Add((uint)WindowMessage.MNWINDOWPOSCHANGED, HandleWindowPosChanged);

			PARENT_AND_CHILD_WINDOWS = new ConcurrentDictionary<long, WndProcAndChildWindows>();

			try
			{
				// If resolving the provider throws, the exception is logged and the field stays
				// null.
				WINDOW_DIMENSION_CHANGE_PROVIDER = ServiceLocator.Current.GetInstance<IWindowDimensionChangeProvider>();
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
			}
		}

		protected override HandleRef BuildWindowCore(HandleRef hwndParent)
		{
			var result = base.BuildWindowCore(hwndParent);
			var parentWindowHandle = hwndParent.Handle.ToInt64();
			_parentWindowHandle = parentWindowHandle;

			// A new parent gets an entry whose constructor installs the hook; a known parent just
			// gains this child in its existing set.
			PARENT_AND_CHILD_WINDOWS.AddOrUpdate(
				parentWindowHandle,
				key => new WndProcAndChildWindows(hwndParent.Handle, WindowHandle),
				(key, setOfChildWindows) => { setOfChildWindows.AddChildWindow(WindowHandle); return setOfChildWindows; }
				);

			return result;
		}

		protected override void DestroyWindowCore(HandleRef hwnd)
		{
			WndProcAndChildWindows hookForParent;
			if (PARENT_AND_CHILD_WINDOWS.TryGetValue(_parentWindowHandle, out hookForParent))
			{
				hookForParent.RemoveChildWindow(WindowHandle);

				// Once no child remains, the parent hook is removed before the entry leaves the
				// dictionary, so no hook outlives its entry.
				if (!hookForParent.HasChildWindows)
				{
					hookForParent.Dispose();
					PARENT_AND_CHILD_WINDOWS.TryRemove(_parentWindowHandle, out hookForParent);
				}
			}

			// The base teardown runs after this host is unregistered from its parent's entry.
			base.DestroyWindowCore(hwnd);
		}

		private static void HandleWindowPosChanged(IntPtr hwnd, IntPtr wParam, IntPtr lParam)
		{
			PushDimensionsChangedForHandle(hwnd);
		}

		private static void HandleSizeMessage(IntPtr hwnd, IntPtr wParam, IntPtr lParam)
		{
			PushDimensionsChangedForHandle(hwnd);
		}

		private static void PushDimensionsChangedForHandle(IntPtr hwnd)
		{
			long videoWindowHandle = hwnd.ToInt64();
			WINDOW_DIMENSION_CHANGE_PROVIDER.Push(videoWindowHandle);
		}

		private class WndProcAndChildWindows : IDisposable
		{
			private readonly IntPtr _parentWindow;
			private readonly HashSet<long> _childWindows;

			public WndProcAndChildWindows(IntPtr parentWindow, long childWindowHandle)
			{
				_parentWindow = parentWindow;
				_childWindows = new HashSet<long>();

				_childWindows.Add(childWindowHandle);

				// FromHwnd gives null when the parent is not an HwndSource; then no hook is
				// installed, and Dispose likewise does nothing.
				HwndSource.FromHwnd(_parentWindow)
						?.AddHook(windowProc);
			}

			public void AddChildWindow(long childWindowHandle)
			{
				_childWindows.Add(childWindowHandle);
			}

			public void RemoveChildWindow(long childWindowHandle)
			{
				_childWindows.Remove(childWindowHandle);
			}

			public bool HasChildWindows => _childWindows.Any();

			public void Dispose()
			{
				HwndSource.FromHwnd(_parentWindow)
				          ?.RemoveHook(windowProc);
			}

			private IntPtr windowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
			{
				IntPtr result = IntPtr.Zero;

				switch ((WindowMessage)msg)
				{
					// A parent move shifts every child on screen without a child size message, so
					// each child handle is pushed here.
					case WindowMessage.MNMOVE:
						{
							foreach (var handle in _childWindows)
							{
								WINDOW_DIMENSION_CHANGE_PROVIDER.Push(handle);
							}
							break;
						}
					// Hit-test messages on the parent get HT_TRANSPARENT as the result value.
					case WindowMessage.MNNCHITTEST:
						{
							result = HT_TRANSPARENT;
							break;
						}
				}

				// Leaving handled false lets later hooks and the default window procedure still
				// process every message.
				handled = false;
				return result;
			}
		}
	}
}
