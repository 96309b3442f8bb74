/*
 * Extends the WinForms WebBrowser control so it raises a Quit event when a child window of the
 * browser reports that it is being destroyed. WndProc looks for WM_PARENTNOTIFY messages whose
 * event code is WM_DESTROY and then calls OnQuit. After that check, every message still goes to
 * the base control.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Dranetia.Plugins.OCBrowser.Controls
{
    public class SeWebBrowser : WebBrowser
    {
        //***************************
        // Private data members
        // 
        private const int WM_PARENTNOTIFY = 0x0210;
        private const int WM_DESTROY = 0x0002;

        /// <summary>
        /// Backing delegate for Quit; the custom add and remove accessors combine handlers into it
        /// and take them out of it.
        /// </summary>
        private EventHandler QuitEvent;

        //***************************
        // Public events
        // 

        // Called when the user quits current web site, for exmaple to log out a session
        public event EventHandler Quit
        {
            add { QuitEvent += value; }
            remove { QuitEvent -= value; }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PARENTNOTIFY:
                    int pn = m.WParam.ToInt32();
                    // For WM_PARENTNOTIFY the low word of WParam holds the child event code, so
                    // masking isolates it; for example WParam 0x00010002 gives evt 0x0002, which
                    // raises Quit.
                    int evt = pn & 0xffff;
                    switch (evt)
                    {
                        case WM_DESTROY:
                            OnQuit();
                            break;
                    }
                    break;
            }
            // Notifications that raised Quit are still passed on here, so the control's default
            // handling of every message is kept.
            base.WndProc(ref m);
        }

        //***************************
        // Protected event invocators
        // 

        protected void OnQuit()
        {
            // Copying to a local first means the null check and the call use the same handler
            // list, even if a handler is removed in between.
            EventHandler h = QuitEvent;

            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }
    }
}
