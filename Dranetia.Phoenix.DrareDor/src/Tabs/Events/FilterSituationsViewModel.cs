/*
 * View model for the situation filter panel. It supplies the choice lists: Yes/No/All, the users
 * and roles (each led by an "All" entry), and every SituationType except Screenshot and Event. The
 * clear-all command is enabled only while FilterDetails reports an active filter. Clearing resets
 * the filter and then selects the leading "All" entries. Until LoadAsync has run, clearing leaves
 * the user and role selections null.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public class FilterSituationsViewModel : FilterBaseViewModel
    {
        private readonly ISerenityClientService _serenityClient;
        private IEnumerable<DrareDorUserModel> _availableUsers;
        private IEnumerable<DrareDorRoleModel> _availableRoles;

        public FilterSituationsViewModel(ISerenityClientService serenityClient)
        {
            FilterDetails = new FilterSituationModel();
            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand, CanExecuteClearAllFilterCommand);
            _serenityClient = serenityClient;
        }
        /// <summary>
        /// A new array is built on each read, with the "All" text first.
        /// </summary>
        public IEnumerable<string> YesNoAll => new string[] { PhoenixStrings.AllFilterText, PhoenixStrings.YesLabel, PhoenixStrings.NoLabel };
        public IEnumerable<DrareDorUserModel> AvailableUsers { get => _availableUsers; set => Set(ref _availableUsers, value); }
        public IEnumerable<DrareDorRoleModel> AvailableRoles { get => _availableRoles; set => Set(ref _availableRoles, value); }
        /// <summary>
        /// The enum is enumerated again on each access, without caching.
        /// </summary>
        public IEnumerable<SituationType> SituationTypeFilterItems => Enum.GetValues(typeof(SituationType)).Cast<SituationType>()
            .Where(sit => (sit != SituationType.Screenshot) && (sit != SituationType.Event));
        public void LoadAsync(IList<DrareDorUserModel> users, IList<DrareDorRoleModel> roles)
        {
            // Copying the lists keeps the inserted "All" entries out of the caller's lists.
            var userList = new List<DrareDorUserModel>(users);
            // Putting the entry at index 0 is what lets FirstOrDefault in the clear command pick
            // "All".
            userList.Insert(0, new DrareDorUserModel() { Name = PhoenixStrings.AllText });
            var roleList = new List<DrareDorRoleModel>(roles);
            roleList.Insert(0, new DrareDorRoleModel(false) { Name = PhoenixStrings.AllText });
            AvailableUsers = userList;
            AvailableRoles = roleList;
        }

        /// <summary>
        /// RelayCommand asks this to decide whether clear-all can run, so the button stays disabled
        /// when no filter is set.
        /// </summary>
        private bool CanExecuteClearAllFilterCommand() => FilterDetails.IsFilterEnabled;

        private void ExecuteClearAllFilterCommand()
        {
            FilterDetails.Clear();
            // The constructor always assigns a FilterSituationModel, so this branch runs unless
            // FilterDetails is replaced by another type.
            if (FilterDetails is FilterSituationModel filterModel)
            {
                filterModel.SelectedRole = AvailableRoles?.FirstOrDefault();
                filterModel.SelectedUser = AvailableUsers?.FirstOrDefault();
                filterModel.RequiresAck = PhoenixStrings.AllFilterText;
                filterModel.PopUpBanner = PhoenixStrings.AllFilterText;
            }
        }
    }
}
