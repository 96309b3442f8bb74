/*
 * Holds a schedule in editable, observable form: the time of day it runs, its recurrence, and an
 * optional network export path with a user name and a flag for whether a password is stored. It is
 * filled from a server Draredor.ScheduleInfo through the constructor or UpdateScheduleInfoFrom,
 * copied from another model, and compared through Compare or Equals. Only the time of day in
 * ScheduleTime matters: it is built as today plus a count of seconds and turned back into seconds
 * by GetScheduledSeconds.
 */
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using System;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.DrareDor.Services;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class ScheduleInfoModel : SeObservableObject, INetworkPathInfo
    {
        private DateTime _scheduleTime;
        private bool _isNetworkPathConfigured = false;
        private string _networkPath = string.Empty;
        private string _networkUserName = string.Empty;
        private bool _validateCredentials = true;
        private RecurInfoModel _recurInfoModel = new RecurInfoModel();
        /// <summary>
        /// A null ScheduleInfo leaves every member at its default: empty path and user name, not
        /// configured, a new RecurInfoModel and ScheduleTime at default(DateTime).
        /// </summary>
        public ScheduleInfoModel(Draredor.ScheduleInfo scheduleInfo)
        {
            if (!(scheduleInfo is null))
            {
                NetworkPath = scheduleInfo.ExportPath;
                NetworkUserName = scheduleInfo.NetworkUsername;
                IsNetworkPasswordExists = !string.IsNullOrEmpty(scheduleInfo.NetworkPassword);
                // Each Recur value is cast to WeeklyRecurType, and the list is paired with the
                // mapped recurrence type.
                _recurInfoModel = new RecurInfoModel(GetRecurTypeFormat(scheduleInfo.RecurType), (scheduleInfo.Recur.Cast<WeeklyRecurType>()).ToList());
                // ScheduleTime arrives as seconds since midnight, so 3600 becomes today at 01:00.
                ScheduleTime = DateTime.Today.AddSeconds(scheduleInfo.ScheduleTime);
                // A path counts as configured only if it has a non-whitespace character, so a path
                // of spaces is not configured.
                IsNetworkPathConfigured = !string.IsNullOrWhiteSpace(NetworkPath);
            }
        }
        public ScheduleInfoModel()
        {
        }

        public RecurInfoModel RecurInfoModel
        {
            get => _recurInfoModel;
            set => Set(ref _recurInfoModel, value, nameof(RecurInfoModel));
        }

        public DateTime ScheduleTime
        {
            get => _scheduleTime;
            set => Set(ref _scheduleTime, value, nameof(ScheduleTime));
        }

        public string NetworkPath
        {
            get => _networkPath;
            set => Set(ref _networkPath, value, nameof(NetworkPath));
        }

        public string NetworkUserName
        {
            get => _networkUserName;
            set => Set(ref _networkUserName, value, nameof(NetworkUserName));
        }

        public bool IsNetworkPasswordExists { get; private set; }

        public Func<NetworkStorageInfoModel, Task<bool>> TestPathConnectionCallback { get; set; }

        public bool ValidateCredentials
        {
            get => _validateCredentials;
            set => Set(ref _validateCredentials, value, nameof(ValidateCredentials));
        }

        public bool IsNetworkPathConfigured
        {
            get => _isNetworkPathConfigured;
            set => Set(ref _isNetworkPathConfigured, value, nameof(IsNetworkPathConfigured));
        }

        public void UpdateScheduleInfoFrom(Draredor.ScheduleInfo scheduleInfo)
        {
            if (!(scheduleInfo is null))
            {
                NetworkPath = scheduleInfo.ExportPath;
                NetworkUserName = scheduleInfo.NetworkUsername;
                IsNetworkPasswordExists = !string.IsNullOrEmpty(scheduleInfo.NetworkPassword);
                // Assigned to the field rather than the property, so the RecurInfoModel setter and
                // its Set call are skipped here, unlike the other values.
                _recurInfoModel = new RecurInfoModel(GetRecurTypeFormat(scheduleInfo.RecurType), (scheduleInfo.Recur.Cast<WeeklyRecurType>()).ToList());
                ScheduleTime = DateTime.Today.AddSeconds(scheduleInfo.ScheduleTime);
                IsNetworkPathConfigured = !string.IsNullOrWhiteSpace(NetworkPath);
            }
        }

        public void RefreshScheduleInfo()
        {
            // Recomputes the password flag from whether the stored user name is non-empty.
            IsNetworkPasswordExists = !string.IsNullOrEmpty(_networkUserName);
        }

        public void UpdateScheduleInfoFrom(ScheduleInfoModel scheduleDetails)
        {
            NetworkPath = scheduleDetails.NetworkPath;
            NetworkUserName = scheduleDetails.NetworkUserName;
            IsNetworkPasswordExists = scheduleDetails.IsNetworkPasswordExists;
            // Shares the other model's RecurInfoModel instance instead of copying it, so changes
            // to that recurrence show in both models.
            _recurInfoModel = scheduleDetails.RecurInfoModel;
            ScheduleTime = scheduleDetails.ScheduleTime;
            IsNetworkPathConfigured = scheduleDetails.IsNetworkPathConfigured;
        }

        public void ClearNetworkPathPassword()
        {
            IsNetworkPasswordExists = false;
        }

        /// <summary>
        /// Checks in order: null, same reference, schedule time, recurrence (both null or
        /// RecurInfoModel.Equals) and the configured flag. Path, password flag and user name are
        /// compared only when a path is configured, with null treated as empty. So two 08:00
        /// schedules with equal recurrence, both unconfigured but holding different leftover paths,
        /// compare as equal.
        /// </summary>
        public bool Compare(ScheduleInfoModel scheduleInfoModel)
        {
            if (scheduleInfoModel == null)
            {
                return false;
            }

            if (this == scheduleInfoModel)
            {
                return true;
            }

            if (scheduleInfoModel != null)
            {
                if (ScheduleTime.Equals(scheduleInfoModel.ScheduleTime))
                {
                    if ((RecurInfoModel is null && scheduleInfoModel.RecurInfoModel is null)
                        || RecurInfoModel?.Equals(scheduleInfoModel.RecurInfoModel) == true)
                    {
                        if (IsNetworkPathConfigured.Equals(scheduleInfoModel.IsNetworkPathConfigured))
                        {
                            if (IsNetworkPathConfigured == true)
                            {
                                if ((NetworkPath ?? string.Empty).Equals(scheduleInfoModel.NetworkPath ?? string.Empty))
                                {
                                    if (IsNetworkPasswordExists.Equals(scheduleInfoModel.IsNetworkPasswordExists))
                                    {
                                        if ((NetworkUserName ?? string.Empty).Equals(scheduleInfoModel.NetworkUserName ?? string.Empty))
                                        {
                                            return true;
                                        }
                                    }
                                }
                                return false;
                            }
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Two models count as equal when their GetHashCode values match. Unlike Compare, these
        /// hashes always include the path, user name and password flag, even when no path is
        /// configured.
        /// </summary>
        public override bool Equals(object obj)
        { 
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            var other = obj as ScheduleInfoModel;

            if (other is not null)
            {
                return GetHashCode().Equals(other.GetHashCode());
            }

            return false;
        }
        
        public override int GetHashCode()
        {
            // Each step multiplies by 7 and adds one part's hash, and ScheduleTime enters through
            // its string form, date included. Because + binds tighter than ??, a null part makes
            // the whole sum null, and hash then keeps its previous value without the multiply. For
            // example, a null RecurInfoModel leaves hash at its value after the ScheduleTime step.
            int hash = 13;
            hash = (hash * 7) + ScheduleTime.ToString().GetHashCode();
            hash = (hash * 7) + RecurInfoModel?.GetHashCode() ?? hash;
            hash = (hash * 7) + IsNetworkPathConfigured.ToString().GetHashCode();
            hash = (hash * 7) + NetworkPath?.ToString()?.GetHashCode() ?? hash;
            hash = (hash * 7) + NetworkUserName?.ToString()?.GetHashCode() ?? hash;
            hash = (hash * 7) + IsNetworkPasswordExists.ToString()?.GetHashCode() ?? hash;
            return hash;
        }

        public int GetScheduledSeconds()
        {
            // Example: 14:30:15 gives 14*3600 + 30*60 + 15 = 52215. The date is ignored, which
            // matches how the constructor rebuilds ScheduleTime from seconds.
            return ScheduleTime.Hour * 60 * 60 + ScheduleTime.Minute * 60 + ScheduleTime.Second;
        }

        private RecurrenceType GetRecurTypeFormat(Draredor.ScheduleInfo.Types.RecurType recurType)
        {
            // Any recur type other than Monthly or Weekly, including unlisted values, maps to
            // Daily.
            switch (recurType)
            {
                case Draredor.ScheduleInfo.Types.RecurType.Monthly:
                    return RecurrenceType.Monthly;
                case Draredor.ScheduleInfo.Types.RecurType.Weekly:
                    return RecurrenceType.Weekly;
                default:
                    return RecurrenceType.Daily;
            }
        }

        public void ClearNetworkInfo()
        {
            IsNetworkPathConfigured = false;
            IsNetworkPasswordExists = false;
            // Path and user name become null rather than empty; Compare and GetHashCode both
            // handle null for these.
            NetworkPath = null;
            NetworkUserName = null;
        }

        public void ClearScheduledPeriod()
        {
            // Does nothing unless the recurrence is Daily. In that case the recurring entries are
            // emptied and the time resets to today at midnight.
            if (RecurInfoModel?.RecurType == RecurrenceType.Daily)
            {
                RecurInfoModel.Recursive?.Clear();
                ScheduleTime = DateTime.Today;
            }
        }
    }
}
