/*
 * Backs the dialog that adds or edits a member system. Assigning MemberModel copies the model into
 * editable fields. The test and save commands call UpdateMemberModel to write those fields back
 * into the model before they call the client service, so the model changes only when a command
 * runs. Editing the address, port, user name or password clears the test flags, and nearly every
 * change re-queries both commands. The RTSP, UDP and multicast flags form a chain: clearing RTSP
 * clears the other two, and clearing UDP clears multicast. Together the three flags map to one
 * ProtocolType in each direction.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public class AddOrEditMemberSystemWindowViewModel : CommonViewModelBase
    {
        private const int DEFAULT_PORT = 443;
        /// <summary>
        /// The units follow the labels in _bandwidthItems: 512 is shown in Kbps, 1000 as "1 Mbps"
        /// and 1000000 as "1 Gbps", a factor of 1000 per step.
        /// </summary>
        private const int FIVE_TWELVE_KBPS = 512;
        private const int ONE_MBPS = 1000;
        private const int FIVE_MBPS = 5000;
        private const int TEN_MBPS = 10000;
        private const int FIFTY_MBPS = 50000;
        private const int ONE_HUNDRED_MBPS = 100000;
        private const int ONE_GBPS = 1000000;
        private const int TEN_GBPS = 10000000;

        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowMgr;
        private ICloseable _windowProvider;
        private DrareDorMemberModel _memberModel;
        /// <summary>
        /// Built only when MemberModel is assigned a non-null model. Its Host and Port are passed
        /// to EditMember beside the updated model, because the fields of MemberModel have been
        /// overwritten by then.
        /// </summary>
        private DrareDorMemberModel _originalMemberModel;
        private bool _isTestMemberConnectionInProgress;
        private bool _isConnectionTestCompleted;

        /// <summary>
        /// Outcome of the most recent credential test. The save command reads it right after
        /// running that test.
        /// </summary>
        private bool _result;
        private bool _isAllowRTSP;
        private bool _isAllowUDP;
        private bool _isAllowMulticast;

        /// <summary>
        /// Combo box labels. A label's position is the index used by both dictionaries below, so
        /// all three collections must stay in the same order.
        /// </summary>
        private readonly List<string> _bandwidthItems = new List<string>
        {
            $"{FIVE_TWELVE_KBPS} {PhoenixStrings.Kbps}",
            $"1 {PhoenixStrings.Mbps}",
            $"5 {PhoenixStrings.Mbps}",
            $"10 {PhoenixStrings.Mbps}",
            $"50 {PhoenixStrings.Mbps}",
            $"100 {PhoenixStrings.Mbps}",
            $"1 {PhoenixStrings.Gbps}",
            $"10 {PhoenixStrings.Gbps}",
        };

        /// <summary>
        /// Maps a stored bandwidth to its list position; for example, 5000 maps to index 2, whose
        /// label is "5 Mbps".
        /// </summary>
        private readonly Dictionary<int, int> _bandwidthToIndex = new Dictionary<int, int>
        {
            { FIVE_TWELVE_KBPS, 0 },
            { ONE_MBPS, 1 },
            { FIVE_MBPS, 2 },
            { TEN_MBPS, 3 },
            { FIFTY_MBPS, 4 },
            { ONE_HUNDRED_MBPS, 5 },
            { ONE_GBPS, 6 },
            { TEN_GBPS, 7 },
        };

        /// <summary>
        /// Reverse of _bandwidthToIndex, used when the selected entry is written back into the
        /// model.
        /// </summary>
        private readonly Dictionary<int, int> _indexToBandwidth = new Dictionary<int, int>
        {
            { 0, FIVE_TWELVE_KBPS },
            { 1, ONE_MBPS },
            { 2, FIVE_MBPS },
            { 3, TEN_MBPS },
            { 4, FIFTY_MBPS },
            { 5, ONE_HUNDRED_MBPS },
            { 6, ONE_GBPS },
            { 7, TEN_GBPS },
        };

        private int _selectedBandwidthIndex;
        private string _username;
        private IHaveMaskedText _password;
        private string _serverAddress;
        /// <summary>
        /// Starts at the default because the constructor assigns _memberModel directly and so never
        /// runs OnSetMemberModel.
        /// </summary>
        private int _serverPort = DEFAULT_PORT;

        public string Username
        {
            get => _username;
            set
            {
                if (Set(ref _username, value))
                {
                    OnPropertyChanged(nameof(Username));
                }
            }
        }

        public IHaveMaskedText Password
        {
            get => _password;
            set
            {
                if (Set(ref _password, value))
                {
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        public string ServerAddress
        {
            get => _serverAddress;
            set
            {
                if (Set(ref _serverAddress, value))
                {
                    OnPropertyChanged(nameof(ServerAddress));
                }
            }
        }

        public int ServerPort
        {
            get => _serverPort;
            set
            {
                if (Set(ref _serverPort, value))
                {
                    OnPropertyChanged(nameof(ServerPort));
                }
            }
        }

        public bool Result
        {
            get => _result;
            set => Set(ref _result, value);
        }

        /// <summary>
        /// With no model, the dialog counts as adding a member.
        /// </summary>
        public bool IsNewMember => MemberModel?.IsNewMember ?? true;

        public DrareDorMemberModel MemberModel
        {
            get => _memberModel;
            set
            {
                if (Set(ref _memberModel, value))
                {
                    OnSetMemberModel();
                    NotifyPropertyChanged(nameof(IsNewMember));
                }
            }
        }

        /// <summary>
        /// Null for a new member, so there is no existing name to display.
        /// </summary>
        public string EditMemberName => IsNewMember ? null : MemberModel?.Name;

        public bool IsAllowRTSP
        {
            get => _isAllowRTSP;
            set
            {
                // Clearing RTSP also clears multicast and then UDP. By the time the UDP setter
                // runs, multicast is already off, so it does nothing more.
                if (Set(ref _isAllowRTSP, value) && !_isAllowRTSP)
                {
                    if (IsAllowUDP || IsAllowMulticast)
                    {
                        IsAllowMulticast = false;
                        IsAllowUDP = false;
                    }
                }
            }
        }

        public bool IsAllowUDP
        {
            get => _isAllowUDP;
            set
            {
                // Clearing UDP also clears multicast. Setting UDP on does not touch RTSP.
                if (Set(ref _isAllowUDP, value) && !_isAllowUDP && IsAllowMulticast)
                {
                    IsAllowMulticast = false;
                }
            }
        }

        public bool IsAllowMulticast
        {
            get => _isAllowMulticast;
            set
            {
                if (Set(ref _isAllowMulticast, value))
                {
                    OnPropertyChanged(nameof(IsAllowMulticast));
                }
            }
        }

        public List<string> BandwidthItems => _bandwidthItems;

        public int SelectedBandwidthIndex
        {
            get => _selectedBandwidthIndex;
            set
            {
                if (Set(ref _selectedBandwidthIndex, value))
                {
                    OnPropertyChanged(nameof(SelectedBandwidthIndex));
                }
            }
        }

        public bool IsTestMemberConnectionInProgress
        {
            get => _isTestMemberConnectionInProgress;
            set
            {
                if (Set(ref _isTestMemberConnectionInProgress, value))
                {
                    OnPropertyChanged(nameof(IsTestMemberConnectionInProgress));
                }
            }
        }

        public bool IsConnectionTestCompleted
        {
            get => _isConnectionTestCompleted;
            set
            {
                if (Set(ref _isConnectionTestCompleted, value))
                {
                    OnPropertyChanged(nameof(IsConnectionTestCompleted));
                }
            }
        }

        public AsyncDelegateCommand<IHaveMaskedText> TestMemberConnectionCommand { get; private set; }

        public AsyncDelegateCommand<IHaveMaskedText> SaveMemberCommand { get; private set; }

        public ICommand PasswordModifiedCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// The test and save commands receive the password control as their parameter, while the
        /// other two commands receive the window.
        /// </summary>
        public AddOrEditMemberSystemWindowViewModel(ISerenityClientService serClient, IGlobalWindowManager windowMgr)
        {
            _serClient = serClient;
            _windowMgr = windowMgr;
            _memberModel = new DrareDorMemberModel();
            TestMemberConnectionCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteTestMemberConnectionCommand, CanExecuteTestMemberConnectionCommand);
            SaveMemberCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteSaveMemberCommand, CanExecuteSaveMemberCommand);

            PasswordModifiedCommand = new RelayCommand<ICloseable>(ExecutePasswordModifiedCommand);
            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);
        }

        /// <summary>
        /// Despite the name, this does not raise a notification itself. Changes to the address,
        /// port, user name or password throw away any earlier test outcome. Every call re-queries
        /// CanExecute on both commands, so the buttons follow the current field values.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {

            if (string.Equals(propertyName, nameof(ServerAddress)) ||
                string.Equals(propertyName, nameof(ServerPort)) ||
                string.Equals(propertyName, nameof(Username)) ||
                string.Equals(propertyName, nameof(Password)))
            {
                // These setters call back into this method with names outside the list above, so
                // the recursion stops one level down.
                IsTestMemberConnectionInProgress = false;
                IsConnectionTestCompleted = false;
            }

            TestMemberConnectionCommand.RaiseCanExecuteChanged();
            SaveMemberCommand.RaiseCanExecuteChanged();
        }

        private void OnSetMemberModel()
        {
            if (MemberModel != null)
            {
                _originalMemberModel = new DrareDorMemberModel(MemberModel);
                ServerAddress = MemberModel.Host;
                ServerPort = MemberModel.Port;
                Username = MemberModel.UserName;

                // RTSP is set first because clearing it later would wipe the other two flags.
                // UdpMulticast and ExtendedMedia turn all three on, Udp and ExtendedMediaUdp turn
                // on RTSP and UDP, Tcp turns on RTSP alone, and any other value leaves all three
                // off.
                IsAllowRTSP = MemberModel.RtspCapability is ProtocolType.Tcp or ProtocolType.Udp or ProtocolType.UdpMulticast or ProtocolType.ExtendedMedia or ProtocolType.ExtendedMediaUdp;
                IsAllowUDP = MemberModel.RtspCapability is ProtocolType.Udp or ProtocolType.UdpMulticast or ProtocolType.ExtendedMediaUdp or ProtocolType.ExtendedMedia;
                IsAllowMulticast = MemberModel.RtspCapability is ProtocolType.UdpMulticast or ProtocolType.ExtendedMedia;

                // A value missing from the table, such as 2000, selects index 0.
                SelectedBandwidthIndex = ConvertBandwidthToIndex(MemberModel.Bandwidth);
            }
            else
            {
                // Resetting to defaults leaves no original, so a later edit would pass a null host
                // and port to EditMember.
                _originalMemberModel = null;
                ServerAddress = string.Empty;
                ServerPort = DEFAULT_PORT;
                Username = string.Empty;
                IsAllowRTSP = false;
                IsAllowUDP = false;
                IsAllowMulticast = false;
                SelectedBandwidthIndex = 0;
            }
        }

        /// <summary>
        /// The password comes from the command parameter, not the Password property; a null control
        /// stores a null password.
        /// </summary>
        private void UpdateMemberModel(IHaveMaskedText password)
        {
            if (MemberModel == null) return;

            MemberModel.Host = ServerAddress;
            MemberModel.Port = ServerPort;
            MemberModel.UserName = Username;
            MemberModel.Password = password?.MaskedText;
            MemberModel.Bandwidth = ConvertIndexToBandwidth(SelectedBandwidthIndex);

            // Only four values are written back: all three flags give ExtendedMedia, RTSP with UDP
            // gives ExtendedMediaUdp, RTSP alone gives Tcp, and RTSP off gives None whatever the
            // other flags hold.
            if (IsAllowRTSP)
            {
                if (IsAllowUDP && IsAllowMulticast)
                    MemberModel.RtspCapability = ProtocolType.ExtendedMedia;
                else if (IsAllowUDP)
                    MemberModel.RtspCapability = ProtocolType.ExtendedMediaUdp;
                else
                    MemberModel.RtspCapability = ProtocolType.Tcp;
            }
            else
            {
                MemberModel.RtspCapability = ProtocolType.None;
            }
        }

        private int ConvertBandwidthToIndex(int bandwidth)
        {
            var res = 0;

            try
            {
                // On a miss TryGetValue writes 0, which is also the fallback index.
                if (!_bandwidthToIndex.TryGetValue(bandwidth, out res))
                {
                    res = 0;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Bandwidth is invalid:", ex);
                res = 0;
            }

            return res;
        }

        private int ConvertIndexToBandwidth(int index)
        {
            var res = FIVE_TWELVE_KBPS;

            try
            {
                // On a miss TryGetValue writes 0, so res is set back to 512; an index of -1 or 9
                // therefore stores 512.
                if (!_indexToBandwidth.TryGetValue(index, out res))
                {
                    res = FIVE_TWELVE_KBPS;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Bandwidth index is invalid:", ex);
                res = FIVE_TWELVE_KBPS;
            }

            return res;
        }

        /// <summary>
        /// Remembers the window so a successful save can close it. If this command never ran,
        /// _windowProvider stays null and a successful save leaves the window open. The Password
        /// notification also clears the earlier test outcome.
        /// </summary>
        private void ExecutePasswordModifiedCommand(ICloseable window)
        {
            _windowProvider = window;
            OnPropertyChanged(nameof(Password));
        }

        private void ExecuteCancelCommand(ICloseable window)
        {
            if (window == null)
                return;
            window.Close();
        }

        /// <summary>
        /// The port is not checked, and the password checked is the command parameter, not the
        /// Password property.
        /// </summary>
        private bool CanExecuteTestMemberConnectionCommand(IHaveMaskedText password)
        {
            return !IsTestMemberConnectionInProgress &&
                   !string.IsNullOrEmpty(ServerAddress) &&
                   !string.IsNullOrEmpty(Username) &&
                   !string.IsNullOrEmpty(password?.MaskedText);
        }

        /// <summary>
        /// The finally block clears the in-progress flag and marks the test completed even when the
        /// service call throws. The exception still propagates to the caller.
        /// </summary>
        private async Task ExecuteTestMemberConnectionCommand(IHaveMaskedText password)
        {
            try
            {
                IsConnectionTestCompleted = false;
                IsTestMemberConnectionInProgress = true;
                UpdateMemberModel(password);
                // The model is updated before the call, so running only the test also changes the
                // fields of MemberModel.
                Result = await _serClient.ValidateMemberAdministratorCredentials(MemberModel);
            }
            finally
            {
                IsTestMemberConnectionInProgress = false;
                IsConnectionTestCompleted = true;
            }
        }

        private bool CanExecuteSaveMemberCommand(IHaveMaskedText password)
        {
            return !IsTestMemberConnectionInProgress &&
                   !string.IsNullOrEmpty(ServerAddress) &&
                   !string.IsNullOrEmpty(Username) &&
                   !string.IsNullOrEmpty(password?.MaskedText);
        }

        private async Task ExecuteSaveMemberCommand(IHaveMaskedText password)
        {
            // Validate credentials first
            await ExecuteTestMemberConnectionCommand(password);

            if (Result)
            {
                // Credentials are valid, proceed with save
                if (MemberModel.IsNewMember)
                {
                    // Add new member
                    var addResult = await _serClient.AddMember(MemberModel);

                    if (addResult == AddMemberResponseType.ADDED)
                    {
                        // The edit window is closed before the confirmation dialog is shown.
                        _windowProvider?.Close();
                        _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                            PhoenixStrings.MemberAddSuccessfulHeader,
                            PhoenixStrings.MemberAddSuccessfulMessage,
                            new DialogButtonModel[] { new DialogButtonDefault(PhoenixStrings.OkLabel) }) { DialogWidth = 450 });
                    }
                    else
                    {
                        Log.Error("Failed to add Member");
                        _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberAddFailedErrorMessage);
                    }
                }
                else
                {
                    // Edit existing member
                    var editResult = await _serClient.EditMember(MemberModel, _originalMemberModel?.Host, _originalMemberModel?.Port);

                    if (editResult)
                    {
                        _windowProvider?.Close();
                        _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                            PhoenixStrings.MemberUpdateSuccessfulHeader,
                            PhoenixStrings.MemberUpdateSuccessfulMessage,
                            new DialogButtonModel[] { new DialogButtonDefault(PhoenixStrings.OkLabel) }) { DialogWidth = 450 });
                    }
                    else
                    {
                        Log.Error("Failed to update Member");
                        _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberUpdateFailedErrorMessage);
                    }
                }
            }
            else
            {
                // Invalid credentials
                if (MemberModel.IsNewMember)
                {
                    Log.Error("Failed to add Member (invalid credentials)");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberAddFailedErrorMessage);
                }
                else
                {
                    Log.Error("Failed to update Member (invalid credentials)");
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.MemberUpdateFailedErrorMessage);
                }
            }
        }
    }
}
