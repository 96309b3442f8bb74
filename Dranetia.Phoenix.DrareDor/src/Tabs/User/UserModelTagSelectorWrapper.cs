/*
 * Adapts a user model to the tag selector's ITagModel. Name and Id come from the wrapped user, and
 * every folder, ownership and visibility flag is fixed to false.
 */
using Dranetia.Phoenix.Common.Components.TagSelector;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    public class UserModelTagSelectorWrapper : ITagModel
    {
        public UserModelTagSelectorWrapper(DrareDorUserModel user)
        {
            User = user;
        }

        public bool IsFolderTag => false;

        public bool IsNotFolderTag => false;

        public bool IsOwnedByAnotherUser => false;
        public bool IsOwner => false;
        public bool IsPrivate => false;
        public bool IsPublic => false;
        public string Name => User.ToString();
        public string Id => User.Id;

        public DrareDorUserModel User { get; }

        /// <summary>
        /// When the user has a first or last name, shows it followed by Name, for example "Ann Lee
        /// (alee)"; otherwise shows Name alone.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(User.FirstName) || !string.IsNullOrEmpty(User.LastName))
            {
                return $"{User} ({User.Name})";
            }
            return User.Name;
        }
    }
}
