/*
 * Deletes local-machine ProfileList registry entries whose profile path contains the ntp user
 * marker and whose RefCount is zero. Main runs this once and, on any exception, prints the message
 * and stack trace.
 */
using Microsoft.Win32;
using System;

namespace RemoveNTPUserData
{
    class Program
    {
        public const string REG_KEY_PROFILE_LIST = @"SOFTWARE\\Microsoft\Windows NT\\CurrentVersion\\ProfileList\\";
        public const string REG_KEY_PROFILE_IMG_PATH = "ProfileImagePath";
        public const string REG_KEY_PROFILE_REF_COUNT = "RefCount";
        public const string NTP_USER_IDENTIFIER = @"Users\ntp";

        static void Main(string[] args)
        {
            try
            {
                DeleteRegistryData();
            }
            catch(Exception exception)
            {
                Console.WriteLine(exception.Message);
                Console.WriteLine(exception.StackTrace);
                // Waits for Enter so the error output stays visible before the console closes.
                Console.ReadLine();
            }
        }

        private static void DeleteRegistryData()
        {
            try
            {
                RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(REG_KEY_PROFILE_LIST, true);

                // GetSubKeyNames returns an array snapshot, so deleting subkeys inside the loop
                // does not disturb the iteration.
                foreach (string targetKeyName in rootKey.GetSubKeyNames())
                {
                    RegistryKey targetKey = Registry.LocalMachine.OpenSubKey(REG_KEY_PROFILE_LIST + targetKeyName + @"\", true);

                    // Convert.ToString turns a missing value into an empty string, so such
                    // profiles never match.
                    string imagePath = Convert.ToString(targetKey.GetValue(REG_KEY_PROFILE_IMG_PATH));
                    string refCount = Convert.ToString(targetKey.GetValue(REG_KEY_PROFILE_REF_COUNT));

                    // Contains matches a case-sensitive substring, so a path such as
                    // C:\Users\ntpadmin also qualifies.
                    if (imagePath.Contains(NTP_USER_IDENTIFIER) && refCount == "0")
                    {
                        rootKey.DeleteSubKeyTree(targetKeyName);
                    }

                    targetKey.Close();
                }

                rootKey.Close();
            }
            catch(Exception)
            {
                throw;
            }
        }
    }
}
