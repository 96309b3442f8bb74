/*
 * Holds the known sites in a list keyed by SystemId, tracks the selected site, and works out tab
 * permissions from that site. Add merges by key, so a site that is already present is updated in
 * place rather than added twice. Refresh loads sites from a client service through that same Add
 * path. Selection changes send a changing message before the value is stored and, when
 * SendSelectedSiteChangedMessages is true, a changed message afterwards. Permission properties
 * read the selected site's flags and return false when no site is selected or the site is not
 * authorized; the device tab is the one exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Diagnostics;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class SiteListManager : SeObservableObject, ISiteListManager
    {
        /// <summary>
        /// ReauthorizeSelectedSite needs this provider. The parameterless constructor leaves it
        /// null, so ReauthorizeSelectedSite then throws.
        /// </summary>
        public SiteListManager(Lazy<ISerenityClientService> serClientProvider)
        {
            _serClientProvider = serClientProvider;
        }

        public SiteListManager()
        {
        }

        /// <summary>
        /// Returns UPDATE when a site with the same SystemId exists, copying details into that
        /// stored instance so it stays the one in the list. Otherwise it appends the given instance
        /// and returns ADD. Throws on null.
        /// </summary>
        public ListOperations Add(DrareDorSiteModel siteModel)
        {
            Verify.NotNull(siteModel, "item");

            string siteKey = MasterList.KeySelector(siteModel);

            DrareDorSiteModel existingSiteModel;
            if (MasterList.TryGetValue(siteKey, out existingSiteModel))
            {
                existingSiteModel.UpdateSiteDetailsFrom(siteModel);
                return ListOperations.UPDATE;
            }
            else
            {
                MasterList.Add(siteModel);
                return ListOperations.ADD;
            }
        }

        public void Add(IList<DrareDorSiteModel> list)
        {
            // The whole batch runs inside one MajorChange scope, which the using block disposes at
            // the end even if an Add throws.
            using (MasterList.MajorChange.Begin())
            {
                foreach (DrareDorSiteModel siteModel in list)
                {
                    this.Add(siteModel);
                }
            }
        }

        public void Clear()
        {
            MasterList.Clear();
        }

        public DrareDorSiteModel FindSite(string siteID)
        {
            if (MasterList.ContainsKey(siteID))
            {
                return MasterList[siteID];
            }
            return null;
        }

        public void Remove(DrareDorSiteModel siteModel)
        {
            // The lookup is by key, so a different instance with the same SystemId removes the
            // stored one. A site that is not in the list is ignored.
            string siteKey = MasterList.KeySelector(siteModel);

            DrareDorSiteModel eSiteModel;
            if (MasterList.TryGetValue(siteKey, out eSiteModel))
            {
                MasterList.Remove(eSiteModel);
            }
        }

        /// <summary>
        /// Handles client services that deliver sites in pages as well as ones that return a single
        /// list.
        /// </summary>
        public async Task Refresh(IClientService clientService, Action<IList<DrareDorSiteModel>> pageCallback)
        {
            bool isPagingEnabled = false;
            // Each page is merged as it arrives and passed on to pageCallback. The flag records
            // that paging happened.
            IList<DrareDorSiteModel> siteList = await clientService.GetAllSites(page =>
            {
                // Callback for paging support
                Add(page);
                isPagingEnabled = true;
                pageCallback?.Invoke(page);
            });

            // When pages were delivered they are already merged, so the returned list is skipped;
            // otherwise the same sites would be merged twice. A null or empty list adds nothing.
            if (!isPagingEnabled)
            {
                if (siteList?.Count > 0)
                {
                    Add(siteList);
                }
            }
        }


        /// <summary>
        /// Controls only the SelectedSiteChangedMessage; the changing message is sent either way.
        /// </summary>
        public bool SendSelectedSiteChangedMessages { get; set; }

        public ObservableKeyedList<string, DrareDorSiteModel> MasterList { get; } = new ObservableKeyedList<string, DrareDorSiteModel>(site => site.SystemId);

        public DrareDorSiteModel SelectedSite
        {
            get { return _selectedSite; }
            set
            {
                BeforeSelectedSiteChanges(value);

                // After-change work runs only when Set reports that the value changed.
                if (Set(ref _selectedSite, value))
                {
                    AfterSelectedSiteChanges();
                }
            }
        }

        /// <summary>
        /// Unlike the setter, this assigns directly with no equality check, so after-change work
        /// runs even when the same site is selected again. With invokePropertyChange false, no
        /// notification or changed message is raised, but a changing message may still be sent.
        /// </summary>
        public void SetSelection(DrareDorSiteModel siteToBeSelected, bool invokePropertyChange = true)
        {
            BeforeSelectedSiteChanges(siteToBeSelected);

            _selectedSite = siteToBeSelected;

            if (invokePropertyChange)
            {
                NotifyPropertyChanged(nameof(SelectedSite));

                AfterSelectedSiteChanges();
            }
        }

        public void ReauthorizeSelectedSite()
        {
            // Throws when the object was built with the parameterless constructor or when the
            // provider yields null. Also assumes a site is selected.
            if (_serClientProvider?.Value == null)
            {
                throw new InvalidOperationException("No Serenity client provider is available!");
            }

            SelectedSite.IsAuthorized = _serClientProvider.Value.IsAuthenticationActive(SelectedSite);
        }

        public bool HasDeviceTabViewPermission
        {
            get
            {
                // A non-VX selection, including no selection, allows the device tab. A VX site
                // needs authorization plus the manage-device flag. Example: SelectedSite null
                // gives IsVxSystemSelected false, so true is returned.
                if (IsVxSystemSelected)
                {
                    if (SelectedSite?.IsAuthorized == true)
                        return SelectedSite?.HasManageDevicePermission == true;
                    return false;
                }
                return true;
            }
        }

        public bool HasRecorderTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasManageRecordingPermission == true;
                return false;
            }
        }

        public bool HasRulesTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasManageRulesPermission == true;
                return false;
            }
        }

        public bool HasMonitorWallsTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasManageMonitorWallsPermission == true;
                return false;
            }
        }

        public bool HasEventTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasManageSituationPermission == true;
                return false;
            }
        }

        public bool HasUserTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasUserManagePermission == true;
                return false;
            }
        }

        public bool HasLicenseTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                    return SelectedSite?.HasManageLicensePermission == true;
                return false;
            }
        }

        public bool HasSystemTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                {
                    // Either user management or cluster configuration is enough.
                    return SelectedSite?.HasUserManagePermission == true ||
                           SelectedSite?.HasClusterConfigPermission == true;
                }

                return false;
            }
        }

        public bool HasReportsTabViewPermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                {
                    // Any one of these four flags grants the reports tab.
                    return SelectedSite?.HasManageRecordingPermission == true ||
                           SelectedSite?.HasEventsPermission == true ||
                           SelectedSite?.HasManageRolesPermission == true ||
                           SelectedSite?.HasUserManagePermission == true;
                }
                return false;
            }
        }

        public bool HasVxElevatePermission
        {
            get
            {
                if (SelectedSite?.IsAuthorized == true)
                {
                    if (SelectedSite?.HasVxElevatePermission == true)
                    {
                        // The application setting must also be on, so an authorized site with the
                        // flag still gets false when the setting is off.
                        return Settings.Default.IsVxElevateTabEnabled;
                    }
                }
                return false;
            }
        }

        public bool IsVxSystemSelected => SelectedSite != null && SelectedSite.ViewContextType == ViewContexts.VX_SITE;

        public const string LOCAL_NETWORK_SITEID = "LOCAL_NETWORK";

        private readonly Lazy<ISerenityClientService> _serClientProvider;
        private DrareDorSiteModel _selectedSite;

        private void BeforeSelectedSiteChanges(DrareDorSiteModel siteToBeSelected)
        {
            // Equals handles null on either side, so clearing the selection, or selecting a site
            // when none was selected, also sends the message.
            if (!Equals(_selectedSite, siteToBeSelected))
            {
                Messenger.Default.Send(new SelectedSiteChangingMessage());
            }
        }

        private void AfterSelectedSiteChanges()
        {
            // Only IsVxSystemSelected is raised here. This class raises no change notification for
            // the permission properties that depend on SelectedSite.
            NotifyPropertyChanged(nameof(IsVxSystemSelected));

            if (SendSelectedSiteChangedMessages)
            {
                Messenger.Default.Send(new SelectedSiteChangedMessage
                {
                    SelectedSite = _selectedSite,
                    IsVxSystemSelected = IsVxSystemSelected
                });
            }
        }
    }
}
