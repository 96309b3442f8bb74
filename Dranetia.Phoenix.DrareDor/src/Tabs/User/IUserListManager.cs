using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
    /// <summary>
    /// Keeps the users list and the selected user for the user tab; users are looked up by name.
    /// </summary>
    public interface IUserListManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Master list of all of the users.
        /// </summary>
        ObservableKeyedList<string, DrareDorUserModel> MasterList { get; }

        /// <summary>
        /// The currently selected user
        /// </summary>
        DrareDorUserModel SelectedUser { get; set; }

        /// <summary>
        /// Add a user to the list.
        /// </summary>
        /// <param name="user">The user to add.</param>
        ListOperations Add(DrareDorUserModel user);

        /// <summary>
        /// Find a user in the list.
        /// </summary>
        /// <param name="userName">The name of the user to find.</param>
        /// <returns>The user found in the list.</returns>
        DrareDorUserModel FindUser(string userName);

        /// <summary>
        /// Remove a user from the list.
        /// </summary>
        /// <param name="user">The user to remove.</param>
        void Remove(DrareDorUserModel user);

        /// <summary>
        /// Clear all the users in the MasterList.
        /// </summary>
        void Clear();

        /// <summary>
        /// Adds a batch of users.
        /// </summary>
        void Add(IList<DrareDorUserModel> list);

        /// <summary>
        /// Same as above, but the token can stop the add part way through.
        /// </summary>
        void Add(IList<DrareDorUserModel> list, CancellationToken token);
    }
}
