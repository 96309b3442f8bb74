/*
 * Switches the application-wide mouse cursor to the wait cursor on construction and restores the
 * previous override on Dispose, so nested using blocks unwind correctly.
 */
using System;
using System.Windows.Input;

namespace Mapping.Util
{
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
