using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>
    /// The user who signs in: the account name typed at log-in and the display name.
    /// </summary>
    public class UserModel : SeObservableObject
    {
        private string _username;
        private string _name;

        public string Username { get => _username; set => Set(ref _username, value); }

        public string Name { get => _name; set => Set(ref _name, value); }
    }
}
