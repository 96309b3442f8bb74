/*
 * Represents an internal-notification rule response built around a situation model. SituationType
 * links the two: changing it pushes the new value into SituationModel.EventType. Duplicate
 * replaces it with a fresh category/GUID value so the copy stands as a new situation, and Clone
 * copies the situation model rather than sharing it.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Tabs.Rules.Responses;
using System;
using System.Linq;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class RuleResponseGenerateEventModel : NotifyPropertyChangedBase, IRuleResponse
    {
        public RuleResponseGenerateEventModel() {
            
        }

        public RuleResponseGenerateEventModel(string situationType, string situationFriendlyName)
            
        {
            // SituationType is assigned while SituationModel is still null, so nothing is pushed
            // here; the situation model gets the type through its own constructor and starts with
            // logging off and marked as new.
            this.SituationType = situationType;
            this.SituationModel = new DrareDorSituationModel(situationFriendlyName, situationType, "")
                {
                    Log = false,
                    IsNewSituation = true
                };
            
            
        }
        
        private string _situationType;
        public string SituationType
        {
            get { return _situationType; }
            set
            {
                // EventType is updated only when the value changes and a situation model exists.
                if (Set(ref _situationType, value) && this.SituationModel != null)
                    this.SituationModel.EventType = value;
            }
        }

        private DrareDorSituationModel _situationNotificationModel;
        public DrareDorSituationModel SituationModel
        {
            get { return _situationNotificationModel; }
            set { Set(ref _situationNotificationModel, value); }
        }

        public RuleResponseType ResponseType => RuleResponseType.InternalNotification;
        public CategoryType CategoryType => CategoryType.InternalNotification;

        private int _displayNumber;
        public int DisplayNumber
        {
            get { return _displayNumber; }
            set
            {
                Set(ref _displayNumber, value);
                // DisplayName is computed from DisplayNumber, so its change must be raised as
                // well.
                this.NotifyPropertyChanged(nameof(DisplayName));
            }
        }

        public string DisplayName
        {
            get
            {
                var retVal = PhoenixStrings.ResponsesCategoryTypeInternalNotificationText;
                // Zero means no suffix; a number of 2 gives the text followed by " (2)".
                if (this.DisplayNumber != 0)
                    retVal = $"{retVal} ({this.DisplayNumber})";
                return retVal;
            }
        }

        public IRuleResponse Clone()
        {
            // The initializer sets SituationType before any situation model exists, so no sync
            // happens; the copied model keeps the EventType it already had.
            return new RuleResponseGenerateEventModel
            {
                SituationType = this.SituationType,
                SituationModel = this.SituationModel == null ? null : new DrareDorSituationModel(this.SituationModel),
                DisplayNumber = this.DisplayNumber,
            };
        }

        /// <summary>
        /// Duplicate is used to make copies of existing response with new key/value(s) for uniqueness
        /// </summary>
        public IRuleResponse Duplicate()
        {
            // Return new rule response types here with MyRule/Guid(appended with new type)
            var retVal = this.Clone() as RuleResponseGenerateEventModel;
            if (!string.IsNullOrWhiteSpace(this.SituationType))
            {
                // Keeps the category before the first slash and appends a new GUID in N format (32
                // hex digits, no hyphens), so "Cat/abc" becomes "Cat/" plus a fresh GUID; the
                // setter then writes it into the cloned model's EventType.
                retVal.SituationType = GetNewSituationType(this.SituationType.Split('/')[0]);
                if (retVal.SituationModel != null)
                    retVal.SituationModel.IsNewSituation = true;
            }
                
            return retVal;
        }

        public static string GetNewSituationType(SituationType category)
        {
            return GetNewSituationType(category.GetEnumMemberValue());
        }

        private static string GetNewSituationType(string category)
        {
            return $"{category}/{Guid.NewGuid():N}";
        }

        public bool AreSettingsValid()
        {
            // A popup banner, audible notification or acknowledgement needs at least one user or
            // role to be valid; with none of these configured the response is valid.
            if (SituationModel.IsPopupBannerConfigured || this.SituationModel.IsAudibleNotifyConfigured || this.SituationModel.IsAckNeededConfigured)
            {
                return this.SituationModel.Users.Any() || this.SituationModel.Roles.Any();
            }

            return true;
        }
    }
}
