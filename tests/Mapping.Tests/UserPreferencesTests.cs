using System.Web.Script.Serialization;
using Mapping.Serenity;
using Xunit;

namespace Mapping.Tests
{
    public class UserPreferencesTests
    {
        [Fact]
        public void A_launch_choice_clears_the_others_and_is_read_back_alone_from_the_saved_data()
        {
            // As the plug-in does: new preferences (no data object yet), a radio's Checked handler, the data object's
            // JSON written by UpdateMappingUserPreferencesAsync and read by loadUserPrefsFromDataObject.
            var preferences = new SerMappingUserPreferences();
            preferences.PromptForMapToLoadOnLaunch = true;
            var read = new JavaScriptSerializer().Deserialize<SerMappingUserPreferences>(new JavaScriptSerializer().Serialize(preferences));

            Assert.Equal(new[] { false, false, true }, new[] { read.LoadLastUsedMapOnLaunch, read.LoadSpecificMapOnLaunch, read.PromptForMapToLoadOnLaunch });

            // SaveUserPreferences saves the edited copy only when it differs by value: the launch dialog's pick changes
            // only the last used map, and must be saved (the dialog returns the saved one).
            var edited = (SerMappingUserPreferences)read.Clone();
            Assert.Equal(read, edited);
            edited.LastUsedMapId = "picked";
            Assert.NotEqual(read, edited);
        }
    }
}
