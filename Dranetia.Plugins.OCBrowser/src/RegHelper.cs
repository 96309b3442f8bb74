/*
 * Wraps one registry subkey path under HKEY_CURRENT_USER. The constructor stores the path and
 * makes sure every level of it exists. After that, the public methods can write DWORD values to it
 * and read values back as strings. Each call opens the subkey again. SetRegKeyDWordValue returns
 * false on failure, and GetRegKeyStringValue returns null when the value cannot be read.
 */
using System;
using Microsoft.Win32;

namespace Dranetia.Plugins.OCBrowser
{
    class RegHelper
    {
        //*************************************
        // Private data members

        private string _subKey;
        private string SubKey
        {
            set { _subKey = value; }
            get { return _subKey; }
        }

        private RegistryKey _baseRegistryKey = Registry.CurrentUser;

        //*************************************
        // Constructors

        public RegHelper(string subKey)
        {
            SubKey = subKey;
            // The key is created at construction, so the later OpenSubKey calls on SubKey find it.
            CreateSubKey();
        }

        //*************************************
        // Private Methods

        private void CreateSubKey()
        {
            char[] delimiterChars = { '\\' };
            // Segments are appended one by one, so "A\B\C" checks and, if needed, creates "A",
            // then "A\B", then "A\B\C" under the base key.
            string[] words = SubKey.Split(delimiterChars);
            string path = "";
            bool isFirst = true;

            foreach (string word in words)
            {
                RegistryKey regKeyTemp = BaseRegistryKey;
                if (!isFirst)
                {
                    path += "\\";
                }
                isFirst = false;

                path += word;
                // The key is opened read-only only to test whether it exists; a null result means
                // this level is missing and is created.
                RegistryKey regSubKeyTemp = regKeyTemp.OpenSubKey(path, false);
                if (regSubKeyTemp != null)
                {
                    regSubKeyTemp.Close();
                }
                else
                {
                    regKeyTemp.CreateSubKey(path);
                }
                regKeyTemp.Close();
            }
        }

        //*************************************
        // Private Property accessor

        private RegistryKey BaseRegistryKey
        {
            get { return _baseRegistryKey; }
            set { _baseRegistryKey = value; }
        }

        //*************************************
        // Public methods

        public bool SetRegKeyDWordValue(string keyName, UInt32 value)
        {
            bool ret;
            try
            {
                RegistryKey rkSub = BaseRegistryKey;
                // Opened writable because SetValue needs write access; OpenSubKey returns null
                // when the subkey does not exist.
                RegistryKey regKeyAppRoot = rkSub.OpenSubKey(SubKey, true);
                if (regKeyAppRoot != null)
                {
                    regKeyAppRoot.SetValue(keyName, value, RegistryValueKind.DWord);
                    rkSub.Close();
                    regKeyAppRoot.Close();
                    ret = true;
                }
                else
                {
                    rkSub.Close();
                    regKeyAppRoot.Close();
                    ret = false;
                }
            }
            catch (Exception)
            {
                // Any exception thrown while opening or writing makes the method return false.
                ret = false;
            }

            return ret;
        }

        public string GetRegKeyStringValue(string keyname)
        {
            RegistryKey rkSub = BaseRegistryKey;

            RegistryKey regKeyAppRoot = rkSub.OpenSubKey(SubKey);
            try
            {
                // If the subkey or the named value is missing, the null dereference throws and the
                // catch returns null; any other value is converted with ToString, so a DWORD of 1
                // returns "1".
                return regKeyAppRoot.GetValue(keyname).ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
