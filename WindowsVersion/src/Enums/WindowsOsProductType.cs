using System;

namespace WindowsVersion.Enums
{
    public enum WindowsOsProductType
    {
        /// <summary>
        /// Unknown is first, so it is the enum's default value.
        /// </summary>
        Unknown,
        WinNT,            //Client Version
        ServerNT          //Server Version
    }
}
