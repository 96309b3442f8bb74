/*
 * Aggregates a flat list of license features into summary rows for a sorted view, and tracks
 * expiration state for the selected row and for all rows. UpdateLicenseSummary rebuilds the
 * backing list in three passes: all pending features go into one row, other features that are not
 * upgrade protection go into one row per name, and upgrade-protection features go into one marked
 * row. The view wraps that list and is refreshed after each rebuild. Expiration checks measure
 * against ServerTime with a 30-day warning window, and upgrade-protection rows take their date
 * from LicenseSup when it is set.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class LicenseSummaryModel : SeObservableObject
    {
        #region constant data members

        private const int EXPIRATION_WARNING_IN_DAYS = 30;

        #endregion constant data members


        #region private data members

        /// <summary>
        /// IsSupLicenseFeature compares names against these with exact string equality, so a
        /// feature name must match one of these enum member values character for character.
        /// </summary>
        private static readonly string[] SUP_FEATURES =
        {
            // SUP Features - Software Upgrade License Protection
            FeatureName.SUPS.GetEnumMemberValue(),
            FeatureName.MSUP.GetEnumMemberValue(),

            FeatureName.SUPS_Silver.GetEnumMemberValue(),
            FeatureName.SUPS_Platinum.GetEnumMemberValue(),
            FeatureName.MSUP_1Yr.GetEnumMemberValue(),
            FeatureName.MSUP_3Yr.GetEnumMemberValue()
        };

        #endregion private data members


        #region public properties

        /// <summary>
        /// Items are the rows built by UpdateLicenseSummary, sorted by Description.
        /// </summary>
        public System.ComponentModel.ICollectionView LicenseSummaryCollectionView => _licenseSummaryCollectionView;

        public FeatureModel SelectedLicenseSummary
        {
            get { return _selectedLicenseSummary; }
            set
            {
                // LicenseSummaryTypeForDisplay is computed from the selection, so its change is
                // raised by hand. The selected-license flags are recomputed only when the
                // selection actually changes.
                if (Set(ref _selectedLicenseSummary, value))
                {
                    RaisePropertyChanged("LicenseSummaryTypeForDisplay");
                    UpdateSelectedLicenseProperties(_selectedLicenseSummary);
                }
            }
        }

        public LicenseSupModel LicenseSup
        {
            get { return _licenseSup; }
            set
            {
                // Changing LicenseSup does not rebuild the rows. The upgrade-protection row takes
                // its stored Expiration from LicenseSup when UpdateLicenseSummary runs, so
                // LicenseSup must be set before that call.
                if (Set(ref _licenseSup, value))
                {
                    RaisePropertyChanged("IsCurrentBalanceAvailable");
                }
            }
        }

        /// <summary>
        /// True only when the selected row is an upgrade-protection row and LicenseSup has a
        /// balance; both setters that feed it raise its change.
        /// </summary>
        public bool IsCurrentBalanceAvailable => IsSelectedLicenseSup && LicenseSup?.CurrentBalance != null;

        public bool IsSelectedLicenseSup
        {
            get { return _isSelectedLicenseSup; }
            private set
            {
                if (Set(ref _isSelectedLicenseSup, value))
                {
                    RaisePropertyChanged("IsCurrentBalanceAvailable");
                }
            }
        }

        public bool IsSelectedLicenseNearOrAtExpiration
        {
            get { return _isSelectedLicenseNearOrAtExpiration; }
            private set { Set(ref _isSelectedLicenseNearOrAtExpiration, value); }
        }

        public bool IsSelectedLicenseExpired
        {
            get { return _isSelectedLicenseExpired; }
            private set { Set(ref _isSelectedLicenseExpired, value); }
        }

        public bool IsAnyLicenseNearOrAtExpiration
        {
            get { return _isAnyLicenseNearOrAtExpiration; }
            set { Set(ref _isAnyLicenseNearOrAtExpiration, value); }
        }

        /// <summary>
        /// A new CopyableText is built on every read. It joins the selected row's Description with
        /// the transaction-history label, or uses the no-item label when nothing is selected.
        /// </summary>
        public CopyableText LicenseSummaryTypeForDisplay
        {
            get
            {
                var selectedLicense = SelectedLicenseSummary;
                if (selectedLicense != null)
                {
                    return new CopyableText(selectedLicense.Description + " " + PhoenixStrings.TransactionHistoryLabel, true);
                }

                return new CopyableText(PhoenixStrings.NoItemSelectedLabel, false);
            }
        }

        public int ActiveCount
        {
            get { return _activeCount; }
            set { Set(ref _activeCount, value); }
        }

        public int PendingCount
        {
            get { return _pendingCount; }
            set
            {
                if (Set(ref _pendingCount, value))
                {
                    RaisePropertyChanged("IsPending");
                }
            }
        }

        /// <summary>
        /// Every expiration test compares against this value; changing it does not recompute the
        /// selection flags or the any-license flag.
        /// </summary>
        public DateTime ServerTime
        {
            get { return _serverTime; }
            set { Set(ref _serverTime, value); }
        }

        public bool IsPending => _pendingCount > 0;

        #endregion public properties

        #region public methods

        public LicenseSummaryModel()
        {
            // The backing List raises no collection-change events, so the view sees additions and
            // removals only after Refresh.
            _licenseSummaryCollectionView = new ListCollectionView(_licenseMasterFeatureGroupingDetails);
            _licenseSummaryCollectionView.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Counts and rows are reset first, so a rebuild with an empty list leaves no rows and both
        /// counts at zero. Pending upgrade-protection features match both the pending pass and the
        /// upgrade-protection pass. Example: A (pending, Count 2), B (Count 5, no expiration) and B
        /// (Count 3, expired) give PendingCount 1 and ActiveCount 1, with one pending row and one B
        /// row of Count 8.
        /// </summary>
        public void UpdateLicenseSummary(IList<FeatureModel> licensingFeatureList)
        {
            _licenseMasterFeatureGroupingDetails.Clear();

            PendingCount = 0;
            ActiveCount = 0;

            // Where is deferred, so each filter runs again for Any and again inside the Update
            // methods.
            var pendingLicenses = licensingFeatureList.Where(feature => feature.Pending);
            if ((pendingLicenses != null) && pendingLicenses.Any())
            {
                PendingCount = UpdatePendingLicenses(pendingLicenses);
            }

            var nonPendingLicenses = licensingFeatureList.Where(feature => !feature.Pending && !IsSupLicenseFeature(feature.Name.ToString()));
            if ((nonPendingLicenses != null) && nonPendingLicenses.Any())
            {
                ActiveCount = UpdateNonPendingLicenses(nonPendingLicenses);
            }

            var supLicenses = licensingFeatureList.Where(feature => IsSupLicenseFeature(feature.Name.ToString()));
            if ((supLicenses != null) && supLicenses.Any())
            {
                UpdateSupLicenses(supLicenses);
            }

            LicenseSummaryCollectionView.Refresh();

            UpdateIsAnyLicenseNearOrAtExpiration();
        }

        /// <summary>
        /// Null or empty names return false; any other name is looked up in SUP_FEATURES with
        /// case-sensitive equality.
        /// </summary>
        public static bool IsSupLicenseFeature(string featureName)
        {
            if (string.IsNullOrEmpty(featureName))
            {
                return false;
            }

            // SUP Features - Software Upgrade License Protection
            return SUP_FEATURES.Contains(featureName);
        }

        /// <summary>
        /// The caller passes only a non-empty sequence, so FirstOrDefault is not null here. Every
        /// pending feature, whatever its name, merges into one row that carries the first item's
        /// Name and Description, and a null Used counts as zero. The return value is the number of
        /// pending items, not rows.
        /// </summary>
        private int UpdatePendingLicenses(IEnumerable<FeatureModel> pendingGroupItems)
        {
            _licenseMasterFeatureGroupingDetails.Add(new FeatureModel
            {
                Name = pendingGroupItems.FirstOrDefault().Name,
                Description = pendingGroupItems.FirstOrDefault().Description,
                Pending = true,
                Count = pendingGroupItems.Sum(feature => feature.Count),
                Used = pendingGroupItems.Sum(feature => feature.Used ?? 0)
            });

            return pendingGroupItems.Count();
        }

        private DateTime? GetEarliestExpiration(IEnumerable<FeatureModel> featureGroup)
        {
            var earliestExpiration = featureGroup.Min(feature => feature.Expiration?.Ticks ?? DateTime.MaxValue.Ticks);
            return earliestExpiration < DateTime.MaxValue.Ticks ? new DateTime(earliestExpiration) : (DateTime?)null;
        }

        /// <summary>
        /// A feature without an expiration maps to DateTime.MaxValue. If any item in the group
        /// lacks a date, the maximum is MaxValue and the result is null, meaning no expiration. Two
        /// dated items give the later date, rebuilt from ticks with an unspecified DateTimeKind.
        /// </summary>
        private DateTime? GetFurthestExpiration(IEnumerable<FeatureModel> featureGroup)
        {
            var furthestExpiration = featureGroup.Max(feature => feature.Expiration?.Ticks ?? DateTime.MaxValue.Ticks);
            return furthestExpiration < DateTime.MaxValue.Ticks ? new DateTime(furthestExpiration) : (DateTime?)null;
        }

        private int UpdateNonPendingLicenses(IEnumerable<FeatureModel> nonPendingGroupItems)
        {
            // One row is made per distinct Name, taking SystemName and Description from the first
            // item of each group.
            foreach (var featureGroup in nonPendingGroupItems.GroupBy(feature => feature.Name))
            {
                var singleFeature = featureGroup.FirstOrDefault();
                _licenseMasterFeatureGroupingDetails.Add(new FeatureModel
                {
                    Name = singleFeature.Name,
                    Pending = false,
                    Count = featureGroup.Sum(feature => feature.Count),
                    Used = featureGroup.Sum(feature => feature.Used ?? 0),
                    Expiration = GetFurthestExpiration(featureGroup),
                    SystemName = singleFeature.SystemName,
                    Description = singleFeature.Description,
                    IsSupFeature = false
                });
            }

            // ActiveCount counts source items, not grouped rows. An item is active when it has no
            // expiration or expires after ServerTime.
            return nonPendingGroupItems.Count(feature => !feature.Expiration.HasValue || feature.Expiration > ServerTime);
        }

        /// <summary>
        /// All upgrade-protection features collapse into one row flagged IsSupFeature, with a fixed
        /// localized Description. Whenever LicenseSup is set, its Expiration is used, even if null,
        /// instead of the group's furthest date.
        /// </summary>
        private int UpdateSupLicenses(IEnumerable<FeatureModel> supGroupItems)
        {
            var entryLicenseFeature = supGroupItems.FirstOrDefault();

            _licenseMasterFeatureGroupingDetails.Add(new FeatureModel
            {
                Name = entryLicenseFeature.Name,
                Pending = false,
                Count = supGroupItems.Sum(feature => feature.Count),
                Used = supGroupItems.Sum(feature => feature.Used ?? 0),
                Expiration = LicenseSup is
                    null
                ? GetFurthestExpiration(supGroupItems)
                : LicenseSup.Expiration,
                SystemName = entryLicenseFeature.SystemName,
                Description = PhoenixStrings.SoftwareUpgradeLicenseLabel,
                IsSupFeature = true
            });

            return supGroupItems.Count();
        }

        public bool IsSupLicense(FeatureModel featureModel)
        {
            // An upgrade-protection row is recognised by its IsSupFeature mark, not by SUP_FEATURES.
            return featureModel?.IsSupFeature == true;
        }

        /// <summary>
        /// Upgrade-protection rows use LicenseSup's date and other rows use their own. Any date at
        /// or before ServerTime plus 30 days qualifies, so licenses that have already expired count
        /// too; a missing date returns false.
        /// </summary>
        public bool IsLicenseNearOrAtExpiration(FeatureModel featureModel)
        {
            var expirationDate = IsSupLicense(featureModel) ? LicenseSup?.Expiration : featureModel?.Expiration;
            if (expirationDate != null)
            {
                return expirationDate <= ServerTime.AddDays(EXPIRATION_WARNING_IN_DAYS);
            }

            return false;
        }

        public void UpdateIsAnyLicenseNearOrAtExpiration()
        {
            IsAnyLicenseNearOrAtExpiration = _licenseMasterFeatureGroupingDetails != null
                ? _licenseMasterFeatureGroupingDetails.Any(feature => IsLicenseNearOrAtExpiration(feature))
                : false;
        }

        /// <summary>
        /// Returns a new list of the rows that IsLicenseNearOrAtExpiration flags, so changing it
        /// leaves the backing list untouched.
        /// </summary>
        public IList<FeatureModel> FeaturesNearOrAtExpiration()
        {
            return _licenseMasterFeatureGroupingDetails.Where(feature => IsLicenseNearOrAtExpiration(feature)).ToList();
        }

        /// <summary>
        /// Updates several IsSelectedLicense___ properties when a license is selected based on the expiration date of the license
        /// </summary>
        private void UpdateSelectedLicenseProperties(FeatureModel selectedLicense)
        {
            // Set first, because the expiration source below depends on it.
            IsSelectedLicenseSup = IsSupLicense(selectedLicense);

            var expirationDate = IsSelectedLicenseSup ? LicenseSup?.Expiration : selectedLicense?.Expiration;

            if (expirationDate != null)
            {
                // Expired uses the same inclusive comparison, so a license expiring exactly at
                // ServerTime counts as both expired and near expiration.
                IsSelectedLicenseExpired = expirationDate <= ServerTime;

                IsSelectedLicenseNearOrAtExpiration = expirationDate <= ServerTime.AddDays(EXPIRATION_WARNING_IN_DAYS);
            }
            else // No expiration date
            {
                IsSelectedLicenseExpired = false;
                IsSelectedLicenseNearOrAtExpiration = false;
            }
        }

        #endregion public methods

        #region private data members

        private LicenseSupModel _licenseSup;
        private readonly ListCollectionView _licenseSummaryCollectionView;
        private FeatureModel _selectedLicenseSummary;
        private int _activeCount;
        private int _pendingCount;
        private bool _isSelectedLicenseSup;
        private bool _isSelectedLicenseNearOrAtExpiration;
        private bool _isSelectedLicenseExpired;
        private bool _isAnyLicenseNearOrAtExpiration;
        private DateTime _serverTime = DateTime.UtcNow;

        /// <summary>
        /// Backing list for the view, rebuilt by UpdateLicenseSummary. It is internal, so other
        /// code in the assembly can change it without the view refreshing.
        /// </summary>
        internal List<FeatureModel> _licenseMasterFeatureGroupingDetails = new List<FeatureModel>();

        #endregion private data members
    }
}
