/*
 * Classifies the running Windows release from registry values under the local machine hive.
 * GetWindowsVersion first asks GetWindowsProductType whether the system is a client or a server,
 * then matches the CurrentVersion string. Two releases share the string 6.3, so it separates them
 * by whether the CurrentMajorVersionNumber and CurrentMinorVersionNumber values exist and by the
 * major number. Any combination that is not matched yields NotSupported.
 */
using Microsoft.Win32;
using System;
using WindowsVersion.Enums;

namespace WindowsVersion
{
   public static class Version
    {
        /// <summary>
        /// Main funktion for checking what verions of Windows i used
        /// </summary>
        public static WindowsOsVersion GetWindowsVersion()  
        {
            // If the value is absent, the default text is returned instead, and it equals none of
            // the version strings tested below.
            String key = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", "Key doesn't Exist").ToString();    //Getting the CurrentVersion Key value
           

            switch (GetWindowsProductType())
            {
                case WindowsOsProductType.WinNT:  //Client Version

                    // The 6.3 tests run in this order. Without the major and minor values the
                    // system is taken as 8.1, and only when they exist is the major number read.
                    // So key 6.3 with major 10 gives Windows10, and any other major gives
                    // NotSupported.
                    if (key.Equals("6.1"))
                    {
                        return WindowsOsVersion.Windows7;
                    }
                    else if (key.Equals("6.2"))
                    {
                        return WindowsOsVersion.Windows8;
                    }
                    else if (key.Equals("6.3") && !DoesCurrentMajorAndMinorVersionNumberExists())
                    {
                        return WindowsOsVersion.Windows81;
                    }
                    else if (key.Equals("6.3") && (GetCurrentMajorVersionNumber() == 10))
                    {
                        return WindowsOsVersion.Windows10;
                    }
                    else
                    {
                        return WindowsOsVersion.NotSupported;
                    }

                // There is no 6.2 branch here, so a server reporting 6.2 falls to NotSupported;
                // the 6.3 tests work like the client ones.
                case WindowsOsProductType.ServerNT:      //Server Version
                    if (key.Equals("6.1"))                           
                    {
                        return WindowsOsVersion.WindowsServer2008R2;
                    }
                    else if (key.Equals("6.3") && !DoesCurrentMajorAndMinorVersionNumberExists())
                    {
                        return WindowsOsVersion.WindowsServer2012R2;
                    }
                    else if (key.Equals("6.3") && (GetCurrentMajorVersionNumber() == 10))
                    {
                        return WindowsOsVersion.WindowsServer2016;
                    }
                    else
                    {
                        return WindowsOsVersion.NotSupported;
                    }
                // Reached when the product type is Unknown, so the version string is never
                // consulted.
                default:
                    return WindowsOsVersion.NotSupported;
            }
            
        }

        /// <summary>
        /// Used to determine whether Windows is a client or server Versions
        /// </summary>
        static WindowsOsProductType GetWindowsProductType()
        {
            String product = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", "Key doesn't Exist").ToString();
            switch (product)
            {
                // Both server product strings map to ServerNT, so a domain controller is
                // classified like any other server.
                case "ServerNT":
                case "LanmanNT":   //Domain controller
                    return WindowsOsProductType.ServerNT;
                case "WinNT":   //Client versions
                    return WindowsOsProductType.WinNT;
                default:
                    return WindowsOsProductType.Unknown;
            }
        }

        /// <summary>
        /// Determine If Current Major And Minor Version Nummber Exists
        /// </summary>
        static Boolean DoesCurrentMajorAndMinorVersionNumberExists()
        {
            String major = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", "NA").ToString();
            String minor = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMinorVersionNumber", "NA").ToString();
            // Returns false only when both values are absent; one present value is enough to count
            // them as existing.
            if (major.Equals("NA") && minor.Equals("NA"))
            {
                return false;  //Does not exists
            }
            return true;
        }

        static Int32 GetCurrentMajorVersionNumber()
        {
            // The value is read as text and then parsed, so a stored 10 becomes "10" and then the
            // integer 10.
            String major = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", "NA").ToString();
            return Convert.ToInt32(major);
        }
    }
}
