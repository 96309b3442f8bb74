/*
 * Exposes two display preferences from the workspace manager's UserPreferences object and turns
 * that object's property changes into a UserPreferencesChanged event. Both flags read as true when
 * no preferences object exists. The handler attached in the constructor is detached in Dispose.
 */
using System.ComponentModel;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DataTypes.Dtos;

namespace Dranetia.Phoenix.UI.Util
{
    public class UserPreferencesProvider : IUserPreferencesProvider, System.IDisposable
    {
        private readonly IWorkspaceManager _workspaceManager;

        public event System.EventHandler<UserPreferencesChangedEventArgs> UserPreferencesChanged;

        private UserPreferencesChangedEventArgs _userPreferencesChangedEventArgs;

        public UserPreferencesProvider(IWorkspaceManager workspaceManager)
        {
            _workspaceManager = workspaceManager;
            // Subscription happens only if preferences exist at construction; a preferences object
            // assigned later is not observed.
            if (_workspaceManager.UserPreferences != null)
            {
                _workspaceManager.UserPreferences.PropertyChanged +=
                    UserPreferences_PropertyChanged;
            }
        }

        private void UserPreferences_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised for any property change, carrying the stored args field rather than anything
            // taken from e.
            UserPreferencesChanged?.Invoke(this, _userPreferencesChangedEventArgs);
        }

        public bool IsFeedbackOverlayEnabled
        {
            get
            {
                // Absent preferences count as enabled.
                return _workspaceManager.UserPreferences == null || _workspaceManager.UserPreferences.IsFeedbackOverlayEnabled;
            }
        }

        public bool ShowTimelineTimestamp
        {
            get
            {
                return _workspaceManager.UserPreferences == null || _workspaceManager.UserPreferences.ShowTimelineTimestamp;
            }
        }

        public void Dispose()
        {
            // Detaches from whatever UserPreferences object is current at dispose time, which is
            // the same one only if it was not replaced.
            if (_workspaceManager != null && _workspaceManager.UserPreferences != null)
            {
                _workspaceManager.UserPreferences.PropertyChanged -=
                    UserPreferences_PropertyChanged;
            }
        }
    }
}
