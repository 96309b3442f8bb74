using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.User;

namespace Dranetia.Phoenix.DrareDor.Models
{
    /// <summary>
    /// Represents individual filters available for situations.
    /// <para>In addition to base filter <see cref="FilterBaseModel.FilterText"/>, this model provides filtering by 
    /// <see cref="SituationType"/> and severity (from X to Y)</para>
    /// </summary>
    public class FilterSituationModel : FilterBaseModel
    {
        private SituationType _situationCategory;
        private int _situationSeverityFrom;
        private int _situationSeverityTo;
        private DrareDorUserModel _selectedUser;
        private DrareDorRoleModel _selectedRole;
        private string _requiresAck = PhoenixStrings.AllFilterText;

        private string _popUpBanner = PhoenixStrings.AllFilterText;

        private string _audioAlert = PhoenixStrings.AllFilterText;

        /// <summary>
        /// Clear sets From to 10 (SEVERITY_MAX - 1) and To to 1, which are the defaults
        /// IsFilterEnabled compares against.
        /// </summary>
        private const int SEVERITY_MAX = 11;
        private const int SEVERITY_MIN = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterSituationModel"/> class.
        /// </summary>
        public FilterSituationModel()
        {
            // Starts from the same state Clear produces, so a new filter reports IsFilterEnabled
            // as false.
            Clear();
        }

        /// <summary>
        /// Gets or sets <see cref="SituationType"/> to filter
        /// </summary>
        public SituationType SituationCategory { get { return _situationCategory; } set { Set(ref _situationCategory, value); } }
        /// <summary>
        /// Gets or sets slider end value (from X).
        /// <para>Should be a positive value only. 1-10 is the recommendation as 0 means all unprioritized situations.</para>
        /// <example>If property is set to 0 - situations will Severity&gt;=0 will be returned.</example>
        /// </summary>
        public int SituationSeverityFrom { get { return _situationSeverityFrom; } set { Set(ref _situationSeverityFrom, value); } }

        /// <summary>
        /// Gets or sets slider end value (to Y).
        /// <para>Should be a positive value only. 1-10 is the recommendation as 0 means all unprioritized situations.</para>
        /// <example>If property is set to 10 - situations will Severity&lt;=10 will be returned.</example>
        /// </summary>
        public int SituationSeverityTo { get { return _situationSeverityTo; } set { Set(ref _situationSeverityTo, value); } }

        /// <summary>
        /// Gets or sets selected user
        /// </summary>
        public DrareDorUserModel SelectedUser { get { return _selectedUser; } set { Set(ref _selectedUser, value); } }
        
        /// <summary>
        /// Gets or sets selected role
        /// </summary>
        public DrareDorRoleModel SelectedRole { get { return _selectedRole; }  set { Set(ref _selectedRole, value); } }

        /// <summary>
        /// Gets or sets selected value  of Requires Ack
        /// value "All","true/"false"
        /// </summary>
        public string RequiresAck { get { return _requiresAck; } set { Set(ref _requiresAck, value); } }

        /// <summary>
        /// Gets or sets selected value ofPopupBanner 
        /// value "All","true/"false"
        /// </summary>
        public string PopUpBanner { get { return _popUpBanner; } set { Set(ref _popUpBanner, value); } }

        /// <summary>
        /// Gets or sets selected value of AudioAlert
        /// value - "All","true/"false"
        /// </summary>
        public string AudioAlert { get { return _audioAlert; } set { Set(ref _audioAlert, value); } }

        /// <summary>
        /// Resets all criteria except SelectedUser and SelectedRole, which keep their values. Any
        /// selection with an Id therefore still leaves the filter enabled.
        /// </summary>
        public override void Clear()
        {
            FilterText = null;
            SituationCategory = SituationType.ALL;
            SituationSeverityFrom = SEVERITY_MAX - 1;
            SituationSeverityTo = SEVERITY_MIN;
            RequiresAck = PhoenixStrings.AllFilterText;
            PopUpBanner = PhoenixStrings.AllFilterText;
            AudioAlert = PhoenixStrings.AllFilterText;
        }

        /// <summary>
        /// Each criterion is compared with the defaults set by Clear. A user or role counts only
        /// when its Id is non-null.
        /// </summary>
        public override bool IsFilterEnabled
        {
            get
            {
                return FilterText.HasValue() ||
                    SituationCategory != SituationType.ALL ||
                    SituationSeverityFrom != SEVERITY_MAX - 1 ||
                    SituationSeverityTo != SEVERITY_MIN ||
                    SelectedUser?.Id != null ||
                    SelectedRole?.Id != null ||
                    RequiresAck != PhoenixStrings.AllFilterText ||
                    PopUpBanner != PhoenixStrings.AllFilterText ||
                    AudioAlert != PhoenixStrings.AllFilterText;
            }
        }
    }
}
