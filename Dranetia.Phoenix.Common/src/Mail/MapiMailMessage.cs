using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dranetia.Phoenix.Common.Mail
{
    /// <summary>A mail handed to the user's mail program through Simple MAPI (MAPISendMail), with recipients and attached files.</summary>
    public class MapiMailMessage
    {
        private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8, MAPI_TO = 1;

        public MapiMailMessage(string subject, string body)
        {
            Subject = subject;
            Body = body;
        }

        public string Subject { get; }
        public string Body { get; }
        public List<string> Recipients { get; } = new List<string>();
        public List<string> Files { get; } = new List<string>();

        /// <summary>Opens the mail program's send window (or sends at once without <paramref name="showDialog"/>); returns the MAPI result code, 0 on success.</summary>
        public int ShowDialog(bool showDialog)
        {
            var recipients = Recipients.Select(r => new MapiRecipDesc { recipClass = MAPI_TO, name = r, address = "SMTP:" + r }).ToArray();
            var files = Files.Select(f => new MapiFileDesc { position = -1, path = f, name = System.IO.Path.GetFileName(f) }).ToArray();
            var blocks = new List<IntPtr>();
            try
            {
                var message = new MapiMessage
                {
                    subject = Subject, noteText = Body,
                    recipCount = recipients.Length, recips = Pin(recipients, blocks),
                    fileCount = files.Length, files = Pin(files, blocks)
                };
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | (showDialog ? MAPI_DIALOG : 0), 0);
            }
            finally
            {
                blocks.ForEach(Marshal.FreeHGlobal);
            }
        }

        private static IntPtr Pin<T>(T[] items, List<IntPtr> blocks)
        {
            if (items.Length == 0) return IntPtr.Zero;
            var size = Marshal.SizeOf(typeof(T));
            var block = Marshal.AllocHGlobal(size * items.Length);
            for (var i = 0; i < items.Length; i++) Marshal.StructureToPtr(items[i], block + i * size, false);
            blocks.Add(block);
            return block;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved; public string subject; public string noteText; public string messageType; public string dateReceived;
            public string conversationID; public int flags; public IntPtr originator; public int recipCount; public IntPtr recips;
            public int fileCount; public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved; public int recipClass; public string name; public string address; public int eIDSize; public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved; public int flags; public int position; public string path; public string name; public IntPtr type;
        }
    }
}
