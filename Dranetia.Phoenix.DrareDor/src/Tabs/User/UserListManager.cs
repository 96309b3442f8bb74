/*
 * Keeps a name-keyed observable list of user models and merges incoming users into it instead of
 * duplicating them. Both list overloads pass each user to the single-user Add, which either
 * updates the matching entry in place or appends the user, and reports which happened.
 * SelectedUser is stored through the base class Set.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.Common.Diagnostics;
using System.Threading;

namespace Dranetia.Phoenix.DrareDor.Tabs.User
{
   public class UserListManager : SeObservableObject, IUserListManager
		{
			#region private fields
			private DrareDorUserModel _selectedUser;

			#endregion private fields

			#region properties
			public ObservableKeyedList<string, DrareDorUserModel> MasterList { get; } =
				new ObservableKeyedList<string, DrareDorUserModel>(
					(DrareDorUserModel user) => { return user.Name; },
					null);

			public DrareDorUserModel SelectedUser
			{
				get { return _selectedUser; }
				set { Set(ref _selectedUser, value); }
			}

			#endregion properties

			#region public methods
			public void Add(IList<DrareDorUserModel> list, CancellationToken token)
		{
			foreach (DrareDorUserModel user in list)
			{
				// Checked before each user, so users merged earlier stay in the list, and no
				// exception is thrown.
				if (token.IsCancellationRequested)
				{
					break;
				}
				Add(user);
			}

		}
		public void Add(IList<DrareDorUserModel> list)
		{
			foreach (DrareDorUserModel user in list)
			{
				Add(user);
			}

		}

		public ListOperations Add(DrareDorUserModel user)
		{
			Verify.IsNotNull(user, nameof(user));

			string key = MasterList.KeySelector(user);
			// For example, adding a user named alice to an empty list returns ADD, and adding
			// alice again returns UPDATE.
			ListOperations listOperation = ListOperations.UPDATE;

			DrareDorUserModel match;
			if (MasterList.TryGetValue(key, out match))
			{
				// The stored instance keeps its place, and the incoming object itself is not
				// stored.
				match.UpdateUserDetailsFrom(user);
			}
			else
			{
				//no match found, add to list
				MasterList.Add(user);
				listOperation = ListOperations.ADD;
			}

			return listOperation;
		}

		public void Clear()
		{
			MasterList.Clear();
		}

		public DrareDorUserModel FindUser(string userName)
		{

			if (MasterList.ContainsKey(userName))
			{
				return MasterList[userName];
			}

			return null;
		}

		public void Remove(DrareDorUserModel user)
		{
			string key = MasterList.KeySelector(user);
			// Removes the stored entry matched by name, which may be a different object from the
			// one passed in, and does nothing when no entry matches.
			if (MasterList.TryGetValue(key, out var match))
			{
				MasterList.Remove(match);
			}
		}


			#endregion public methods
		}
}
