// Stand-in for NHotkey's NHotkey.HotkeyEventArgs: which registered hot key was pressed.
using System;

namespace NHotkey
{
    public class HotkeyEventArgs : EventArgs
    {
        public HotkeyEventArgs(string name)
        {
            Name = name;
        }

        /// <summary>The name the hot key was registered under.</summary>
        public string Name { get; }

        public bool Handled { get; set; }
    }
}
