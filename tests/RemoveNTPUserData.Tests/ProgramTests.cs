using Microsoft.Win32;
using TestSupport;
using Xunit;

namespace RemoveNTPUserData.Tests
{
    public class ProgramTests
    {
        private const string ProfileList = MonoRegistry.CurrentVersion + @"\ProfileList";

        private static void AddProfile(string sid, string imagePath, int refCount)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(ProfileList + @"\" + sid))
            {
                key.SetValue("ProfileImagePath", imagePath);
                key.SetValue("RefCount", refCount);
            }
        }

        private static bool ProfileExists(string sid)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ProfileList + @"\" + sid))
            {
                return key != null;
            }
        }

        [Fact]
        public void RemovesOnlyTheUnusedNtpProfile()
        {
            MonoRegistry.RequireTestRegistry();
            AddProfile("S-1-5-21-1001", @"C:\Users\ntp", 0);
            AddProfile("S-1-5-21-1002", @"C:\Users\ntp.WORKSTATION", 1);
            AddProfile("S-1-5-21-1003", @"C:\Users\operator", 0);

            System.Reflection.Assembly.Load("RemoveNTPUserData").EntryPoint.Invoke(null, new object[] { new string[0] });

            Assert.False(ProfileExists("S-1-5-21-1001"));
            Assert.True(ProfileExists("S-1-5-21-1002"));
            Assert.True(ProfileExists("S-1-5-21-1003"));
        }
    }
}
