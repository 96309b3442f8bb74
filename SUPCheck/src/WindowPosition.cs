/*
 * Calls Win32 GetWindowRect on a raw window handle and returns the window's bounding rectangle in
 * screen coordinates; Rect keeps RECT's field order so it marshals as that structure.
 */
using System;
using System.Runtime.InteropServices;

namespace SUPCheck
{
    public class WindowPosition
    {
        [DllImport("user32.dll")]
        static extern bool GetWindowRect(HandleRef hwnd, out Rect rectangle);

        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public static Rect GetWindowPosition(IntPtr handle)
        {
            Rect rectangle = new Rect();

            GetWindowRect(new HandleRef(null, handle), out rectangle);

            return rectangle;
        }
    }

}
