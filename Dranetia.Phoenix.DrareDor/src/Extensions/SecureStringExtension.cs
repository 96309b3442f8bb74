/*
 * Turns a SecureString into a plain managed string by copying it into unmanaged Unicode memory,
 * then reading it back. A null input yields an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Dranetia.Phoenix.DrareDor.Extensions
{
    public static class SecureStringExtension
    {
        public static string GetStringValue(this SecureString value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // Runs even if reading throws, so the unmanaged copy is zeroed and freed.
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
}
