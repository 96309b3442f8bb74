/*
 * Holds one server connection's details: the host base URI, the user name, and the password and
 * session token kept as SecureString. IsPopulated decides whether enough is present to connect.
 * The internal getters turn the secure values back into plain strings for code that must send
 * them.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace VxMap.VxAPI.Models
{
	public class AuthModel
	{
        #region Public properties

        // Hostname and port
        public Uri HostBase { get; set; }

        // Username
        public string UserName { get; set; }

        public SecureString Password { get; set; } = new SecureString();
        
        // Authentication token for login session
        public SecureString AuthToken { get; set; } = new SecureString();

        #endregion

        #region Internal properties

        // indicate if properties has value populated after login
        internal bool IsPopulated
        {
            get
            {
                if (HostBase == null)
                {
                    return false;
                }

                // A stored token is enough on its own. Without one, both a non-blank user name and
                // a non-empty password are needed; HostBase set, empty token, user "admin" and
                // empty password gives false.
                if (AuthToken.Length == 0)
                {
                    if (string.IsNullOrWhiteSpace(UserName) || Password.Length == 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool IsAuthenticated { get; internal set; }

        #endregion

        internal string GetInsecureAuthToken()
        {
            return SecureStringToString(AuthToken);
        }

        internal string GetInsecurePassword()
        {
            return SecureStringToString(Password);
        }

        private string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                // The characters are copied to unmanaged memory and read into a managed string.
                // The unmanaged copy is zeroed and freed in finally, but the returned string is
                // not cleared.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }        
    }
}
