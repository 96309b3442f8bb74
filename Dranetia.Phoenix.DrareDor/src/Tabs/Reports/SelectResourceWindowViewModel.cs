/*
 * Backs a window in which the user picks sources (devices, data sources, situations, users, roles,
 * drawings, relay outputs, storages, monitors or counting lines). The picks go either into the
 * first filter of a report template or into the resource restriction of a role permission,
 * depending on IsResourceEdit. On load, SetProperties picks a loader and a filter predicate for
 * the data type and hands them to the SourceSelectionViewModel. Each loader refills
 * AvailableSourceList, marks items already chosen, and through OnRefreshSelection merges saved
 * picks into SelectedSources. In permission mode, changing CurrentResourceState goes through
 * confirmation dialogs driven by RolePermissionConfirmationDialogState, updates the permission
 * tree and reloads sources, and Save writes the state and resources back. IsResourceEdit,
 * PermissionSchemaMasterList, SelectedPermission or CurrentReportTemplate must be set before
 * LoadedCommand runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.Events;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System.Threading;
using System.Windows;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Serenity.Enums;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.Common.Analytics;

using DeviceState = Dranetia.Phoenix.Common.Model.DeviceState;

namespace Dranetia.Phoenix.DrareDor.Tabs.Reports
{
    /// <summary>
    /// View model for the Select Resources Window 
    /// </summary>
    public class SelectResourceWindowViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Text filter shared by the user, storage, drawing, role, relay output, monitor and
        /// counting line source types; FilterInfo exposes its FilterDetails to FilterDetails and
        /// FilterMonitors.
        /// </summary>
        private readonly FilterViewModel _filterViewModel = new FilterViewModel();
        private readonly ISerenityClientService _serClient;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IAppEnvironment _appEnvironment;
        private readonly ISchedulerFactory _schedulerFactory;
        /// <summary>
        /// Snapshot of SelectedSources taken at the end of LoadSelectedSources in permission mode.
        /// CanExecuteSaveCommand compares the current picks against it, so Save stays disabled
        /// until the set of IDs changes.
        /// </summary>
        private ObservableCollection<ISourceTag> _originalSelectedSources = new ObservableCollection<ISourceTag>();
        /// <summary>
        /// The single list every loader clears and refills. LoadSelectedSources and
        /// GetSelectedSourcesList search it by SourceID to flag matching items as selected, so it
        /// must be filled before they run.
        /// </summary>
        private readonly ObservableCollection<SelectionItem<ISourceTag>> _availableSourceList = new ObservableCollection<SelectionItem<ISourceTag>>();
        private const char SLASH_CHARACTER = '/';
        /// <summary>
        /// Belongs to data source loading only: a new load cancels and disposes the previous source
        /// while it is still live, and then creates a fresh one.
        /// </summary>
        private CancellationTokenSource _loadSourceCancellation;
        private readonly FilterSituationsViewModel _filterSituationsViewModel;
        private FilterDeviceViewModel _filterDeviceViewModel;
        private FilterDataSourceViewModel _filterDataSourceViewModel;
        private SourceSelectionViewModel _sourceSelectionViewModel;
        /// <summary>
        /// True while ExecuteSaveCommand runs. CanExecuteSaveCommand returns false during that
        /// time, so the Save button cannot fire twice.
        /// </summary>
        private bool _isUpdateInProgress = false;
        /// <summary>
        /// Starts as CANCEL and changes only in ExecuteSaveCommand, to SAVED or FAILED. A window
        /// closed any other way, or a save the user cancels in a dialog, leaves CANCEL.
        /// </summary>
        private SaveResponseType _result = SaveResponseType.CANCEL;
        private string _sourceTypeLabel;
        private string _windowHeader;
        private bool _isResourceEdit;
        /// <summary>
        /// Current restriction mode of the permission being edited; its setter drives dialogs, tree
        /// updates and source reloads.
        /// </summary>
        private ResourceState _currentResourceState;
        /// <summary>
        /// The state held before the last accepted change. LoadSelectedSources reads it to detect a
        /// switch away from MATCH_PARENT, in which case the effective ancestor's list seeds the
        /// selection.
        /// </summary>
        private ResourceState _previousResourceState;
        private ReportTemplateModel _currentReportTemplate = new ReportTemplateModel();
        private DrareDorPermissionSchemaModel _permissionSchemaMasterList;
        private DrareDorPermissionSchemaModel _selectedPermission;
        private DrareDorPermissionSchemaModel _immediateParentPermission;
        /// <summary>
        /// The permission, starting at SelectedPermission and climbing past MATCH_PARENT and
        /// CHILD_ANY, whose own resource list seeds the selection; set by
        /// GetPermissionContainsRestrictedResources.
        /// </summary>
        private DrareDorPermissionSchemaModel _permissionContainingResources;
        /// <summary>
        /// Built on first read and then cached; the same list instance is returned on every later
        /// read.
        /// </summary>
        private IList _rootResourceStateItems;
        private IList _childResourceStateItems;
        /// <summary>
        /// Written both through RoleEditFilterType and directly by Enum.TryParse in
        /// UpdateFilterTypeInRoles; the direct write raises no property change.
        /// </summary>
        private DataTypeFilter _roleEditFilterType;
        /// <summary>
        /// Assigned from SelectedPermission at the start of a permission save and then edited field
        /// by field.
        /// </summary>
        private DrareDorPermissionSchemaModel _savedPermission;
        /// <summary>
        /// Count of items in AvailableSourceList after a refreshing load; EXCEPT_SELECTED saves use
        /// it to turn an excluded count into an allowed count.
        /// </summary>
        private int _totalAvailableSources;
        /// <summary>
        /// Runs the delayed re-notification of CurrentResourceState after the user declines a state
        /// change; disposed in Cleanup.
        /// </summary>
        private readonly IActionDelayer _refreshDelayer;
        #region Bound Properties and Commands

        /// <summary>
        /// False until ExecuteLoadCommand finishes. HandleResourceSelectionChanged returns PROCEED
        /// without any dialog while it is false, so the initial state set during load never
        /// prompts.
        /// </summary>
        private bool _isWindowLoaded;
        /// <summary>
        /// Replaced on each user load; the paging callback checks its token and drops pages once
        /// cancellation is requested.
        /// </summary>
        private CancellationTokenSource _userLoadingCancellationRequest;

        /// <summary>
        /// Command executed when Select Resource Window is loaded
        /// </summary>
        public IAsyncCommand LoadedCommand { get; private set; }

        /// <summary>
        /// Command executed when OK button is clicked
        /// </summary>
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// Set by OnRefreshSelection to the size of AvailableSourceList, so it reflects the last
        /// loader that ran with refreshSelection true.
        /// </summary>
        public int TotalAvailableSources
        {
            get { return _totalAvailableSources; }
            set { Set(ref _totalAvailableSources, value); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for SelectResourceWindowViewModel
        /// </summary>
        /// <param name="serClient">Serenity client</param>
        public SelectResourceWindowViewModel(ISerenityClientService serClient, IGlobalWindowManager windowMgr,ISchedulerFactory schedulerFactory, ISiteListManager siteManager, IAppEnvironment appEnvironment)
        {
            // Dependencies are kept for dialogs, server calls and settings that hide dialogs; the
            // filter and selection view models below are built once and live as long as this
            // object.
            _serClient = serClient;
            _windowMgr = windowMgr;
            _appEnvironment = appEnvironment;
            _schedulerFactory = schedulerFactory;
            // The device filter serves both DEVICE and SERVICE types; SetProperties narrows its
            // device type list for SERVICE.
            _filterDeviceViewModel = new FilterDeviceViewModel(windowMgr, siteManager, serClient, appEnvironment, false);
            _filterDataSourceViewModel = new FilterDataSourceViewModel(serClient, windowMgr, siteManager);
            _filterSituationsViewModel = new FilterSituationsViewModel(_serClient);
            _sourceSelectionViewModel = new SourceSelectionViewModel(serClient, schedulerFactory);
            // The window's Loaded event runs ExecuteLoadCommand, which wires the loader for the
            // data type and seeds the permission state.
            LoadedCommand = new AsyncDelegateCommand(ExecuteLoadCommand);
            // The command parameter is the window as ICloseable, which the save closes on success;
            // CanExecuteSaveCommand enables the button only when something changed.
            SaveCommand = new RelayCommand<ICloseable>(ExecuteSaveCommand, CanExecuteSaveCommand);
            // Delay of 1 ms, used only to push a CurrentResourceState notification out of the
            // setter call that declined the change.
            _refreshDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(1), true, true);
        }

        public override void Cleanup()
        {
            // IsCleanedUp is raised after the base cleanup, and the delayer is disposed last; the
            // null-conditional call allows Cleanup even if construction failed before the delayer
            // was created.
            base.Cleanup();
            IsCleanedUp = true;
            _refreshDelayer?.Dispose();
        }
        /// <summary>
        /// Command to save the changes done.
        /// </summary>
        #endregion

        #region Execute Commands
        private void ExecuteSaveCommand(ICloseable windowProvider)
        {
            // Permission mode writes restrictions, resources, flags, ResourceCount and
            // ResourceState onto SavedPermission; report mode rewrites the report filter's
            // sources. On success the window closes and Result becomes SAVED, and any exception
            // gives FAILED. The finally block re-enables Save in every path, including an early
            // return when a dialog is cancelled.
            try
            {
                IsUpdateInProgress = true;
                if (IsResourceEdit)
                {
                    // Clears any dialog choice left by earlier state changes, so the two On Save
                    // checks below start from None.
                    RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.None;
                    SavedPermission = SelectedPermission;
                    // Turns the enum name into the form stored in Restrictions and in each
                    // resource's Type, for example DEVICE becomes "device" and then "Device".
                    // UpdateFilterTypeInRoles upper-cases it back to parse the enum.
                    var restrictionType = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Convert.ToString(RoleEditFilterType).ToLower());
                    // NONE, CHILD_ANY and MATCH_PARENT carry no list of their own. Every other
                    // state, ANY included, writes the type and the current picks before the
                    // switch; for ANY these are then handled by ResetResourceRestrictions.
                    if (CurrentResourceState != ResourceState.NONE && CurrentResourceState != ResourceState.CHILD_ANY && CurrentResourceState != ResourceState.MATCH_PARENT)
                    {
                        SaveRestrictions(restrictionType);
                        SavedPermission.Privilege.Resources = SaveResources(restrictionType);
                    }
                    switch (CurrentResourceState)
                    {
                        case ResourceState.ANY:
                        case ResourceState.CHILD_ANY:
                            SavedPermission.ResetResourceRestrictions();
                            break;
                        case ResourceState.SELECTED:
                            // Decides which dialog, if any, applies by comparing the new list with
                            // the effective ancestor and with the entries of FlatPermissionList
                            // before anything is shown.
                            ShouldShowConfirmationDialogWhenSelectedOnSave();
                            ConfirmationDialogStatus confirmationState = ShowConfirmationDialogOnSave();
                            // A cancel returns before the flags are set, the window closes or
                            // Result changes. Restrictions and Resources written above stay on
                            // SavedPermission, and the finally block still clears
                            // IsUpdateInProgress.
                            if (ConfirmationDialogStatus.CANCEL == confirmationState || ConfirmationDialogStatus.CANCEL_AND_HIDE == confirmationState) return;
                            SavedPermission.Privilege.Restricted = true;
                            SavedPermission.Privilege.ExcludeRestricted = false;
                            break;
                        case ResourceState.EXCEPT_SELECTED:
                            // Same flow as SELECTED, but the checks test for resources that the
                            // other side lacks in the reverse direction, since both lists here are
                            // exclusions.
                            ShouldShowConfirmationDialogWhenExceptSelectedOnSave();
                            confirmationState = ShowConfirmationDialogOnSave();
                            if (ConfirmationDialogStatus.CANCEL == confirmationState || ConfirmationDialogStatus.CANCEL_AND_HIDE == confirmationState) return;
                            SavedPermission.Privilege.Restricted = true;
                            SavedPermission.Privilege.ExcludeRestricted = true;
                            break;
                        // MATCH_PARENT keeps no list of its own. Restricted is false and
                        // ExcludeRestricted copies whether the immediate parent is
                        // EXCEPT_SELECTED, so the count computed below is 0.
                        case ResourceState.MATCH_PARENT:
                            SavedPermission.Privilege.Restricted = false;
                            SavedPermission.Privilege.ExcludeRestricted = ImmediateParentPermission.ResourceState.Equals(ResourceState.EXCEPT_SELECTED);
                            SavedPermission.Privilege.Resources = new List<DrareDorResourceModel>();
                            SavedPermission.Privilege.ResourceCount = 0;
                            break;
                    }
                    // For EXCEPT_SELECTED the list holds excluded items, so the count stored is
                    // what is left: with 10 available and 3 picked, ResourceCount becomes 10 - 3 =
                    // 7. Other states store the list size, and a null list counts as 0.
                    int selectedSourcesCount = SavedPermission.Privilege.Resources?.Count ?? 0;
                    if (CurrentResourceState == ResourceState.EXCEPT_SELECTED)
                    {
                        SavedPermission.Privilege.ResourceCount = TotalAvailableSources - selectedSourcesCount;
                    }
                    else
                    {
                        SavedPermission.Privilege.ResourceCount = selectedSourcesCount;
                    }
                    SavedPermission.ResourceState = CurrentResourceState;
                }
                else
                {
                    // Report mode does no dialogs or permission work; it only rewrites the first
                    // report filter's sources.
                    SaveOnReportsTab();
                }
                // Close runs before Result is set to SAVED; an exception raised by Close sends
                // control to the catch and yields FAILED.
                if (windowProvider != null) windowProvider.Close();
                Result = SaveResponseType.SAVED;
            }
            catch (Exception ex)
            {
                // The error is logged and the window stays open with Result FAILED, so the caller
                // can tell it apart from CANCEL.
                Log.Error("Error while saving the selected source of report filter", ex);
                Result = SaveResponseType.FAILED;
            }
            finally
            {
                IsUpdateInProgress = false;
            }
        }

        private void ShouldShowConfirmationDialogWhenExceptSelectedOnSave()
        {
            // First check: climb past MATCH_PARENT ancestors to the effective parent. If it is
            // EXCEPT_SELECTED and it excludes any resource the edited permission does not exclude,
            // flag the child dialog unless settings hide it.
            bool isResourceFound = false;
            DrareDorPermissionSchemaModel parent = new DrareDorPermissionSchemaModel();
            parent = GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission);
            if (parent.ResourceState == ResourceState.EXCEPT_SELECTED)
            {
                isResourceFound = IsParentContainsResourcesNotInChild(parent, SavedPermission);
                if (isResourceFound && !_appEnvironment.HideChildPermissionAllowFewResourcesConfirmationDialog)
                    RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionAllowFewResourcesConfirmationDialog;
            }
            // Second check: only the first FlatPermissionList entry in EXCEPT_SELECTED is
            // compared. The check passes if the edited permission excludes a resource that entry
            // does not.
            isResourceFound = false;
            foreach (var permission in SavedPermission.FlatPermissionList)
            {
                if (permission.ResourceState == ResourceState.EXCEPT_SELECTED)
                {
                    isResourceFound = IsParentContainsResourcesNotInChild(SavedPermission, permission);
                    break;
                }
            }
            // When both checks flagged a dialog, the mid-tier variant replaces the child one; when
            // only this check did, the parent variant is used.
            if (isResourceFound && !_appEnvironment.HideParentPermissionAddResourcesConfirmationDialog)
                RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess.Equals(RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionAllowFewResourcesConfirmationDialog) ?
                                                                            RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowMidTierPermissionResourcesModifyConfirmationDialog : RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowParentPermissionAddResourcesConfirmationDialog;
        }

        private void ShouldShowConfirmationDialogWhenSelectedOnSave()
        {
            // Mirror of the EXCEPT_SELECTED check for allow lists. It flags the child dialog when
            // the effective parent is SELECTED and the edited list allows a resource the parent
            // does not.
            bool isResourceFound = false;
            DrareDorPermissionSchemaModel parent = new DrareDorPermissionSchemaModel();
            parent = GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission);
            if (parent.ResourceState == ResourceState.SELECTED)
            {
                isResourceFound = IsChildContainsResourcesNotInParent(parent, SavedPermission);
                if (isResourceFound && !_appEnvironment.HideChildPermissionAllowMoreResourcesConfirmationDialog)
                    RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionAllowMoreResourcesConfirmationDialog;
            }
            // Only the first FlatPermissionList entry in SELECTED is compared. The check passes if
            // that entry allows a resource missing from the edited permission.
            isResourceFound = false;
            foreach (var permission in SavedPermission.FlatPermissionList)
            {
                if (permission.ResourceState == ResourceState.SELECTED)
                {
                    isResourceFound = IsChildContainsResourcesNotInParent(SavedPermission, permission);
                    break;
                }
            }
            // Combines as in the EXCEPT_SELECTED check: both conditions give the mid-tier dialog,
            // this one alone gives the parent dialog.
            if (isResourceFound && !_appEnvironment.HideParentPermissionRemoveResoucesConfirmationDialog)
                RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess.Equals(RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionAllowMoreResourcesConfirmationDialog) ?
                                                                                RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowMidTierPermissionResourcesModifyConfirmationDialog : RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowParentPermissionRemoveResoucesConfirmationDialog;
        }
        private IList<DrareDorResourceModel> SaveResources(string restrictionType)
        {
            // Builds a new list from the current picks, keeping the first entry per SourceID;
            // picks A, B, A give two resources, A and B, each tagged with restrictionType.
            IList<DrareDorResourceModel> toSavePrivileges = new List<DrareDorResourceModel>();
            foreach (var source in ReportSourceSelectionViewModel.SelectedSources)
            {
                if (!toSavePrivileges.Any(resource => string.Equals(resource.ResourceId, source.SourceID)))
                {
                    toSavePrivileges.Add(new DrareDorResourceModel
                    {
                        Type = restrictionType,
                        ResourceId = source.SourceID,
                        Name = source.SourceName,
                    });
                }
            }
            return toSavePrivileges;
        }
        private void SaveRestrictions(string restrictionType)
        {
            // Adds the title-cased type only when Restrictions is empty; a list that already has
            // entries is left as it is.
            if (!SavedPermission.IsRoot && SavedPermission.Restrictions == null ||
                SavedPermission.Restrictions.Count == 0)
            {
                SavedPermission.Restrictions.Add(restrictionType);
            }
        }

        private void SaveOnReportsTab()
        {
            //update report DataFilterSource
            var reportFilter = CurrentReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault();
            if (reportFilter?.DataFilterSources == null)
                reportFilter.DataFilterSources = new List<ReportSchemaFilterSourceModel>();
            // The list is rebuilt from scratch, so sources removed in the window disappear from
            // the report. Duplicate IDs among the picks collapse to one entry.
            reportFilter.DataFilterSources.Clear();
            foreach (var source in ReportSourceSelectionViewModel.SelectedSources)
            {
                if (!reportFilter.DataFilterSources.Any(s => string.Equals(s.Id, source.SourceID)))
                {
                    reportFilter.DataFilterSources.Add(new ReportSchemaFilterSourceModel
                    {
                        Id = source.SourceID,
                        Name = source.SourceNameWithProperty,
                    });
                }
            }
        }

        private bool CanExecuteSaveCommand(ICloseable arg)
        {
            // Save is enabled only when no save is running and the result would differ from what
            // is stored.
            if (!IsUpdateInProgress)
            {
                var savedSelectedSources = new List<string>();
                if (IsResourceEdit)
                {
                    //When different source than default state, then only the save button should enable
                    if (SelectedPermission.ResourceState != CurrentResourceState) return true;
                    // In permission mode the baseline is the snapshot taken when selections were
                    // loaded; a missing snapshot counts as no picks.
                    savedSelectedSources = _originalSelectedSources?.Select(source => source.SourceID).ToList() ?? new List<string>();
                    
                }
                else
                {
                    // In report mode the baseline is the IDs already saved on the first report
                    // filter, and any missing link in the chain counts as none.
                    savedSelectedSources = CurrentReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataFilterSources.Select(source => source.Id).ToList() ?? new List<string>();
                }

                var selectedSourceTags=ReportSourceSelectionViewModel?.SelectedSources?.Select(source => source.SourceID).ToList() ?? new List<string>();
                // Both ID lists are sorted before SequenceEqual, so order does not matter but
                // counts do: saved [B, A] against picked [A, B] compares equal and keeps Save
                // disabled.
                var result = selectedSourceTags.OrderBy(source => source).SequenceEqual(savedSelectedSources.OrderBy(source => source));
                return !result;
            }

            return false;
        }
        #endregion

        #region Methods executed on loading the script
        private async Task ExecuteLoadCommand()
        {
            if (IsResourceEdit)
            {
                // The immediate parent must be known before CurrentResourceState is assigned,
                // because the setter's tree updates and the On Save checks walk up from it.
                ImmediateParentPermission = SelectedPermission.GetParentPermission(PermissionSchemaMasterList);
                RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.None;
                // Goes through the setter while _isWindowLoaded is still false, so no dialog
                // appears. If the value differs from the field, the parent and child permissions
                // are updated and a source reload starts; an equal value does nothing.
                CurrentResourceState = SelectedPermission.ResourceState;//To trigger PropertyChanged on CurrentResourceState on page load
                // The setter just stored the old field value as the previous state; this overwrite
                // makes previous equal current after load, so the first LoadSelectedSources does
                // not take the MATCH_PARENT seeding path.
                _previousResourceState = SelectedPermission.ResourceState;
                // Also sets _roleEditFilterType from the effective permission's restrictions,
                // which SetProperties uses on the next line.
                _permissionContainingResources = GetPermissionContainsRestrictedResources(SelectedPermission, CurrentResourceState);
                await SetProperties(RoleEditFilterType);
            }
            else
            {
                // Report mode takes the data type from the template's first filter, or the enum
                // default when there is none.
                await SetProperties(ReportFilterType);
            }
            // Set only after the loader is wired; from here on, state changes made by the user go
            // through the confirmation dialogs.
            _isWindowLoaded = true;
        }

        private bool IsChildContainsResourcesNotInParent(DrareDorPermissionSchemaModel parentPermission, DrareDorPermissionSchemaModel childPermission)
        {
            // True at the first child resource ID the parent's privilege lacks; an empty child
            // list gives false.
            foreach (var childResource in childPermission.Privilege.Resources)
            {
                if (!parentPermission.Privilege.ContainsResource(childResource.ResourceId)) return true;
            }
            return false;
        }
        private bool IsParentContainsResourcesNotInChild(DrareDorPermissionSchemaModel parentPermission, DrareDorPermissionSchemaModel childPermission)
        {
            // Reverse of the method above: true at the first parent resource ID missing from the
            // child's privilege.
            foreach (var parentResource in parentPermission.Privilege.Resources)
            {
                if (!childPermission.Privilege.ContainsResource(parentResource.ResourceId)) return true;
            }
            return false;
        }

        private DrareDorPermissionSchemaModel GetParentWithNotSpecifiedResourceState(ResourceState resourceState, DrareDorPermissionSchemaModel permissionSchemaMasterList, DrareDorPermissionSchemaModel parentPermission)
        {
            // Climbs one level per pass while the state equals the one given; callers pass
            // MATCH_PARENT, so the result is the nearest ancestor with its own setting, or the
            // starting permission itself if its state differs.
            while (parentPermission.ResourceState.Equals(resourceState))
                parentPermission = parentPermission.GetParentPermission(permissionSchemaMasterList);
            return parentPermission;
        }
        private ConfirmationDialogStatus ShowConfirmationDialogOnSave()
        {
            ConfirmationDialogStatus result;
            // The message comes from whatever dialog state the On Save checks left. An empty or
            // blank message means no dialog is needed, and the result is PROCEED.
            var message = RolePermissionConfirmationDialogState.GetConfirmationDialogMessage();
            if (!string.IsNullOrWhiteSpace(message))
            {
                result = _windowMgr.ShowConfirmationDialog(message);
                // The two hide variants also persist "don't show again" through the app
                // environment, so the Hide flags the checks read skip this dialog next time.
                if (result == ConfirmationDialogStatus.CANCEL_AND_HIDE ||
                    result == ConfirmationDialogStatus.PROCEED_AND_HIDE)
                {
                    RolePermissionConfirmationDialogState.SaveDontShowAgainConfirmationDialog(_appEnvironment);
                }
            }
            else
            {
                result = ConfirmationDialogStatus.PROCEED;
            }
            return result;
        }
        #endregion
        #region Properties tied in UI
        public ObservableCollection<SelectionItem<ISourceTag>> AvailableSourceList
        {
            get
            {
                return _availableSourceList;
            }
        }

        /// <summary>
        /// Owns the pick list, the loading flag and the header, and calls the loader and filter
        /// that SetProperties assigns.
        /// </summary>
        public SourceSelectionViewModel ReportSourceSelectionViewModel
        {
            get
            {
                return _sourceSelectionViewModel;
            }
            set 
            {
               Set(ref _sourceSelectionViewModel,value);
            }
        }

        /// <summary>
        /// Read by the caller after the window closes to tell SAVED, FAILED and CANCEL apart.
        /// </summary>
        public SaveResponseType Result
        {
            get => _result;
            set => Set(ref _result, value);
        }

        /// <summary>
        /// Setting the label also rebuilds the header: permission mode shows the label as is,
        /// report mode wraps it in the added-source format. IsResourceEdit must therefore be set
        /// before this label.
        /// </summary>
        public string SourceTypeLabel
        {
            get => _sourceTypeLabel;
            set
            {
                Set(ref _sourceTypeLabel, value);
                WindowHeader = IsResourceEdit? _sourceTypeLabel : string.Format(PhoenixStrings.ReportAddedSourceHeader, _sourceTypeLabel);
            }
        }

        public string WindowHeader
        {
            get => _windowHeader;
            set => Set(ref _windowHeader, value);
        }

        public FilterDeviceViewModel FilterDeviceInfo
        {
            get => _filterDeviceViewModel;
            set { _filterDeviceViewModel = value; NotifyPropertyChanged(nameof(FilterDeviceInfo)); }
        }

        public FilterDataSourceViewModel FilterDataSourceInfo
        {
            get => _filterDataSourceViewModel;
            set { _filterDataSourceViewModel = value; NotifyPropertyChanged(nameof(FilterDataSourceInfo)); }
        }

        /// <summary>
        /// Returns null if the situations filter details are not a FilterSituationModel;
        /// FilterSituations reads it without a check.
        /// </summary>
        public FilterSituationModel FilterSituationsInfo
        {
            get => _filterSituationsViewModel.FilterDetails as FilterSituationModel;
        }

        public FilterSituationsViewModel FilterSituationsVM
        {
            get => _filterSituationsViewModel;
        }
        public FilterBaseModel FilterInfo
        {
            get => _filterViewModel.FilterDetails;
        }
        public FilterViewModel FilterViewModel
        {
            get => _filterViewModel;
        }
        public bool IsUpdateInProgress
        {
            get => _isUpdateInProgress;
            set => Set(ref _isUpdateInProgress, value);
        }
        public ReportTemplateModel CurrentReportTemplate
        {
            get => _currentReportTemplate;
            set => Set(ref _currentReportTemplate, value);
        }
        public DataTypeFilter ReportFilterType
        {
            // Derived from the template's first filter, with no stored field; a missing template,
            // schema, filter list or filter yields the enum default.
            get => CurrentReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault()?.DataTypeFilter ?? default(DataTypeFilter);
        }
        public DataTypeFilter RoleEditFilterType
        {
            get => _roleEditFilterType;
            set => Set(ref _roleEditFilterType, value);
        }
        public bool IsResourceEdit
        {
            get => _isResourceEdit;
            set
            {
                // Visibility depends on the mode, so the UI is told to re-read it only when the
                // mode actually changes.
                if (Set(ref _isResourceEdit, value)) NotifyPropertyChanged(nameof(ResourceSelectionItemsVisibility));
            }
        }
        public ResourceState CurrentResourceState
        {
            get => _currentResourceState;
            set
            {
                // Asks for confirmation first. Before load finishes this always proceeds;
                // afterwards a dialog may be shown, based on the new value and the permission
                // tree.
                ConfirmationDialogStatus isConfirmed = HandleResourceSelectionChanged(value);
                if (ConfirmationDialogStatus.PROCEED == isConfirmed || ConfirmationDialogStatus.PROCEED_AND_HIDE == isConfirmed)
                {
                    // The previous state is updated before Set, even when Set finds the value
                    // unchanged.
                    _previousResourceState = _currentResourceState;
                    if (Set(ref _currentResourceState, value))
                    {
                        // Order matters: parents are updated with the new state, the current
                        // permission's resource details are then set, and children follow.
                        // LoadAvailableSources then reads the updated tree.
                        SelectedPermission.UpdateParentPermissions(PermissionSchemaMasterList, _currentResourceState);
                        SelectedPermission.SetResourceDetailsForCurrentPermission();
                        SelectedPermission.UpdateChildPermissions(PermissionSchemaMasterList);
                        NotifyPropertyChanged(nameof(ResourceSelectionItemsVisibility));
                        // Fire-and-forget: LoadAvailableSources is async void, so the setter
                        // returns before the sources finish loading.
                        LoadAvailableSources();
                    }
                }
                else
                {
                    // When declined, the field keeps the old value. Re-raising the change a moment
                    // later, after this setter returns, makes the bound selector read the old
                    // value back instead of showing the rejected one.
                    _refreshDelayer.Execute(() =>
                    {
                        NotifyPropertyChanged(nameof(CurrentResourceState));
                    });
                }
            }
        }

        public bool ResourceSelectionItemsVisibility
        {
            get
            {
                // Report mode always shows the source lists; permission mode hides them for the
                // states that carry no own list.
                if (!IsResourceEdit) return true;
                if (CurrentResourceState == ResourceState.NONE || CurrentResourceState == ResourceState.CHILD_ANY || CurrentResourceState == ResourceState.MATCH_PARENT) return false;
                return true;
            }
        }

        public IList RootResourceStateItems
        {
            get
            {
                if (_rootResourceStateItems == null)
                {
                    _rootResourceStateItems = new List<Enum>();
                    // Enum.GetValues returns the values sorted by underlying number, and CompareTo
                    // compares those numbers, so the root list holds every state declared with a
                    // value below MATCH_PARENT, in numeric order.
                    foreach (Enum value in Enum.GetValues(typeof(ResourceState)))
                    {
                        if (value.CompareTo(ResourceState.MATCH_PARENT) < 0) _rootResourceStateItems.Add(value);
                    }
                }
                return _rootResourceStateItems;
            }
        }

        public IList ChildResourceStateItems
        {
            get
            {
                if (_childResourceStateItems == null)
                {
                    // Non-root permissions get a fixed set of four choices, led by MATCH_PARENT
                    // and without any state below it other than ANY.
                    _childResourceStateItems = new List<Enum>();
                    _childResourceStateItems.Add(ResourceState.MATCH_PARENT);
                    _childResourceStateItems.Add(ResourceState.ANY);
                    _childResourceStateItems.Add(ResourceState.SELECTED);
                    _childResourceStateItems.Add(ResourceState.EXCEPT_SELECTED);
                }
                return _childResourceStateItems;
            }
        }
        public DrareDorPermissionSchemaModel PermissionSchemaMasterList
        {
            get => _permissionSchemaMasterList;
            set => Set(ref _permissionSchemaMasterList, value);
        }
        public DrareDorPermissionSchemaModel SelectedPermission
        {
            get => _selectedPermission;
            set => Set(ref _selectedPermission, value);
        }
        public DrareDorPermissionSchemaModel ImmediateParentPermission
        {
            get => _immediateParentPermission;
            set => Set(ref _immediateParentPermission, value);
        }
        public string SiteId { get; set; }

        public DrareDorPermissionSchemaModel SavedPermission
        {
            get => _savedPermission;
            private set => Set(ref _savedPermission, value);
        }
        #endregion

        #region Source type selections :Devices, Situations, DataSources
        private void OnRefreshSelection(bool refreshSelection)
        {
            //when refresh, refresh the collection and view
            if (refreshSelection)
            {
                // Only a refreshing load records the total and merges saved picks; a load with
                // false leaves both as they were.
                TotalAvailableSources = AvailableSourceList.Count;
                LoadSelectedSources();
            }
        }
        private void LoadSelectedSources()
        {
            // Builds the saved picks from the permission tree in permission mode, or from the
            // report filter in report mode, and then merges them into SelectedSources without
            // duplicates.
            ObservableCollection<ISourceTag> savedSources = new ObservableCollection<ISourceTag>();
            IList<DrareDorResourceModel> toSaveState = new List<DrareDorResourceModel>();
            var toSaveEdge = new DrareDorPermissionSchemaModel();
            if (IsResourceEdit)
            {
                bool rootResult = false;
                // Only SELECTED and EXCEPT_SELECTED pull a list; in any other state savedSources
                // stays empty and the existing picks are kept.
                if (CurrentResourceState == ResourceState.SELECTED || CurrentResourceState == ResourceState.EXCEPT_SELECTED)
                {
                    toSaveEdge = GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission);
                    // Leaving MATCH_PARENT for a list state seeds the picks from the effective
                    // ancestor's list, so the user starts from what was inherited.
                    if (_previousResourceState == ResourceState.MATCH_PARENT &&
                        (toSaveEdge.ResourceState == ResourceState.SELECTED || toSaveEdge.ResourceState == ResourceState.EXCEPT_SELECTED))
                    {
                        rootResult = true;
                    }
                    else if (_permissionContainingResources.Privilege.Restricted) toSaveState = _permissionContainingResources.Privilege.Resources;
                }
                if (rootResult) savedSources = GetSelectedSourcesList(toSaveEdge.Privilege.Resources);
                else savedSources = GetSelectedSourcesList(toSaveState);
            }
            else if (CurrentReportTemplate?.ReportSchema?.ReportFilters != null)
            {
                var filter = CurrentReportTemplate?.ReportSchema?.ReportFilters?.FirstOrDefault();
                if (filter != null)
                {
                    // Each saved report source is matched to a loaded item by ID. A match is
                    // flagged selected, and no match becomes a placeholder marked unavailable
                    // whose name falls back to the ID.
                    foreach (var filterSource in filter.DataFilterSources)
                    {
                        var existingSource = AvailableSourceList.FirstOrDefault(source => string.Equals(source.Element?.SourceID, filterSource.Id));
                        if (existingSource != null)
                        {
                            existingSource.IsSelected = true;
                            savedSources.Add(existingSource.Element);
                        }
                        else
                        {
                            // Add in selected source list.
                            var unavailableSource = new UnavailableSelectedSourceModel();
                            unavailableSource.ID = filterSource.Id;
                            unavailableSource.Name = filterSource.Name ?? filterSource.Id;
                            unavailableSource.IsSourceAvailable = false;
                            savedSources.Add(unavailableSource);
                        }
                    }
                }
            }
            // A missing pick collection is created here, so the merge below and
            // CanExecuteSaveCommand always find one after a load.
            if (ReportSourceSelectionViewModel.SelectedSources == null)
            {
                ReportSourceSelectionViewModel.SelectedSources = new ObservableCollection<ISourceTag>();
            }
            foreach (var source in savedSources)
            {
                // Skips IDs already picked, so reloading after a state change never doubles an
                // entry.
                if (!ReportSourceSelectionViewModel.SelectedSources.Any(resource => resource.SourceID.Equals(source.SourceID)))
                {
                    ReportSourceSelectionViewModel.SelectedSources.Add(source);
                }
            }
            ReportSourceSelectionViewModel.RefreshSelectedSourceListHeader();
            // The baseline for CanExecuteSaveCommand in permission mode is the merged list right
            // after loading, not the permission's raw resources.
            if (IsResourceEdit) _originalSelectedSources = new ObservableCollection<ISourceTag>(ReportSourceSelectionViewModel.SelectedSources);
        }

        private ObservableCollection<ISourceTag> GetSelectedSourcesList(IList<DrareDorResourceModel> resources)
        {
            ObservableCollection<ISourceTag> selectedSources = new ObservableCollection<ISourceTag>();
            // A null list gives an empty result. Each ID is matched against AvailableSourceList; a
            // match is flagged selected, and an unknown ID becomes an unavailable placeholder
            // carrying the stored name, which may be null.
            if (resources != null)
            {
                foreach (var resource in resources)
                {
                    var existingSource = AvailableSourceList.FirstOrDefault(source => string.Equals(source.Element?.SourceID, resource.ResourceId));
                    if (existingSource != null)
                    {
                        existingSource.IsSelected = true;
                        selectedSources.Add(existingSource.Element);
                    }
                    else
                    {
                        //unavailablesources
                        var tag = new UnavailableSelectedSourceModel();
                        tag.ID = resource.ResourceId;
                        tag.Name = resource.Name;
                        tag.IsSourceAvailable = false;
                        selectedSources.Add(tag);
                    }
                }
            }
            return selectedSources;
        }


        private void SetSourceListHeader(ResourceState currentResourceState)
        {
            // Only the two list states set a header; any other state leaves the previous header in
            // place.
            if (currentResourceState == ResourceState.SELECTED)
            {
                ReportSourceSelectionViewModel.SelectedSourceListHeader = PhoenixStrings.SourceAllowedResourcesLabel;
            }
            else if (currentResourceState == ResourceState.EXCEPT_SELECTED)
            {
                ReportSourceSelectionViewModel.SelectedSourceListHeader = PhoenixStrings.SourceExcludedResourcesLabel;
            }
        }
        /// <summary>
        /// Get available list of data sources for user to select.
        /// Note: We still need this method even we use ListTagView because it contains the filtering information.
        /// </summary>
        private bool FilterDataSources(SelectionItem<ISourceTag> dataSource)
        {
            // An item passes when it is a data source, the selected type is "All" (any casing) or
            // matches its type, and the text is blank or matches the source. Items of any other
            // model type are rejected.
            DrareDorDataSourceModel deviceModel = dataSource.Element as DrareDorDataSourceModel;
            bool isFilteredDataSource = false;
            var filterText = FilterDataSourceInfo?.FilterText ?? String.Empty;
            if (deviceModel != null)
            {
                 isFilteredDataSource = (string.Equals(FilterDataSourceInfo.SelectedDataSourceType.ToString(), "All", StringComparison.OrdinalIgnoreCase) || string.Equals(deviceModel.Type.ToString(), FilterDataSourceInfo.SelectedDataSourceType.ToString(), StringComparison.OrdinalIgnoreCase)) &&
                    (string.IsNullOrWhiteSpace(filterText) ||
                    string.IsNullOrEmpty(FilterDataSourceInfo.FilterText.Trim()) ||
                   deviceModel.IsFilterByText(filterText));
            }
            return isFilteredDataSource;
        }
        /// <summary>
        /// Get available list of devices for user to select.
        /// Note: We still need this method even we use ListTagView because it contains the filtering information.
        /// </summary>
        private bool FilterDevices(SelectionItem<ISourceTag> device)
        {
            // A device passes only if every test holds: type, state, text, commissioning and
            // authorization. An item that is not a device model is rejected.
            DrareDorDeviceModel deviceModel = device.Element as DrareDorDeviceModel;
            bool isFilteredDevice = false;
            var filterText = FilterDeviceInfo.FilterDetails?.FilterText ?? String.Empty;
            if (deviceModel != null)
            {
                var deviceFilter = FilterDeviceInfo.FilterDetails as FilterDeviceModel;
                // A type mask equal to ushort.MaxValue means all types; otherwise the bit flags
                // must overlap, so a filter of DNN|ALPR lets an ALPR device through. State works
                // the same way with Any as the wildcard.
                isFilteredDevice = ((int)deviceFilter.DeviceType == ushort.MaxValue || (deviceModel.DeviceType & deviceFilter.DeviceType) != DeviceType.NotSpecified) &&
                    (deviceFilter.DeviceState == DeviceState.Any || (deviceModel.DeviceState & deviceFilter.DeviceState) != DeviceState.NotSpecified) &&
                    (string.IsNullOrWhiteSpace(filterText) ||
                    string.IsNullOrEmpty(deviceFilter.FilterText.Trim()) ||
                   deviceModel.IsFilterByText(filterText)) && FilterByCommissioned(deviceModel) && FilterByAuthenticated(deviceModel);
            }
            return isFilteredDevice;
        }

        private bool FilterByCommissioned(DrareDorDeviceModel device)
        {
            // Maps the bool to one CommissionStatus flag and tests it against the filter mask. A
            // mask holding both flags passes every device, and a mask holding neither passes none.
            return (((device.Commissioned ? (int)CommissionStatus.Commissioned : (int)CommissionStatus.Uncommissioned) & (int)((FilterDeviceInfo.FilterDetails as FilterDeviceModel)).CommissionStatus) != 0);
        }

        private bool FilterByAuthenticated(DrareDorDeviceModel device)
        {
            // A null Authorized value counts as unauthorized before being tested against the
            // filter's authentication mask.
            return (((device.Authorized.GetValueOrDefault() ? (int)AuthenticationStatus.Authorized : (int)AuthenticationStatus.Unauthorized) & (int)((FilterDeviceInfo.FilterDetails as FilterDeviceModel)).AuthenticationStatus) != 0);
        }

        /// <summary>
        /// Loads all available devices for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableDevices(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            // Items arrive in one of two ways: page by page through the callback, or, when paging
            // is disabled, as the complete result after the await. Each item is flagged selected
            // when its ID is already picked. The finally block clears the loading flag and resets
            // the header even after an error; a logged error returns whatever was collected before
            // it.
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                // The tag names, not the tag models, are sent to the server to narrow the devices.
                var filteredTags = selectedTags.Select(tag => tag.Name).ToList();
                var allSourceDevices = await _serClient.GetAllDevicesByTagsAsync(page =>
                {
                    foreach (DrareDorDeviceModel device in page)
                    {
                        var newItem = new SelectionItem<ISourceTag>(device);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(device.ID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }
                , filteredTags); // get all devices from all sites
                if (!_serClient.IsPagingEnabled)
                {
                    foreach (DrareDorDeviceModel device in allSourceDevices)
                    {
                        var newItem = new SelectionItem<ISourceTag>(device);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(device.ID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }
                // Runs after all items are in, so the total and the saved-pick matching see the
                // full list.
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting data sources", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available drawings for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableDrawings(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            // Same two-path pattern as devices; drawings are requested with no tag filter.
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                var allSourceDrawings = await _serClient.GetAllDrawings(page =>
                {
                    foreach (DrareDorDrawingModel drawing in page)
                    {
                        var newItem = new SelectionItem<ISourceTag>(drawing);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(drawing.ID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }, null); // get all drawings across sites
                if (!_serClient.IsPagingEnabled)
                {
                    foreach (DrareDorDrawingModel drawing in allSourceDrawings)
                    {
                        var newItem = new SelectionItem<ISourceTag>(drawing);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(drawing.ID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting drawing list", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available remote relay outputs for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableRelayOutputs(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            // Relay outputs come back in one call with no paging callback, and are added directly.
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                var relayOutputList = await _serClient.GetRelayOutputsAsync();
                foreach (DrareDorRelayOutputModel relayOutput in relayOutputList)
                {
                    var newItem = new SelectionItem<ISourceTag>(relayOutput);
                    newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(relayOutput.SourceID)) ?? false;
                    availableReportSources.Add(newItem);
                    AvailableSourceList.Add(newItem);
                }
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting relay outputs", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }
            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available remote datasources for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableDataSources(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();

                // Stops a data source load still in progress before this one starts. Otherwise its
                // callback would keep adding items to the list just cleared.
                if (_loadSourceCancellation != null && !_loadSourceCancellation.IsCancellationRequested)
                {
                    _loadSourceCancellation.Cancel(throwOnFirstException: true);
                    _loadSourceCancellation.Dispose();
                }
                _loadSourceCancellation = new CancellationTokenSource();

                ReportSourceSelectionViewModel.IsLoadingSources = true;
                // The token belongs to this load, so a newer call can cancel it through
                // _loadSourceCancellation.
                var allSourceDataSources = await _serClient.GetDataSources(_loadSourceCancellation.Token, selectedTags, page =>
                {
                    foreach (DrareDorDataSourceModel dataSource in page)
                    {
                        var newItem = new SelectionItem<ISourceTag>(dataSource);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                });
                if (!_serClient.IsPagingEnabled)
                {    // get all data sources across sites
                    foreach (DrareDorDataSourceModel dataSource in allSourceDataSources)
                    {
                        var newItem = new SelectionItem<ISourceTag>(dataSource);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(dataSource.DataSourceID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting data sources", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available data storages for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableStorages(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            // Storages come back in one call, with no paging callback.
            var availableReportStorages = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                var availableStorages = await _serClient.GetAllDataStorages(false, false);
                foreach (DrareDorDataStorageModel datastorage in availableStorages)
                {
                    var newItem = new SelectionItem<ISourceTag>(datastorage);
                    newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(datastorage.SourceID)) ?? false;
                    availableReportStorages.Add(newItem);
                    AvailableSourceList.Add(newItem);
                }
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while loading data storages.", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportStorages);
        }

        /// <summary>
        /// Loads all available situations for selection
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableSituations(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                // Situations are added only through the page callback; the call's return value is
                // not used here, so there is no path for paging being disabled.
                await _serClient.GetSituationsAsync(page =>
                {
                    foreach (DrareDorSituationModel situation in page)
                    {
                        var newItem = new SelectionItem<ISourceTag>(situation);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(situation.SourceID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                });
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting situations", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportSources);
        }

        private bool FilterSituations(SelectionItem<ISourceTag> source)
        {
            var sourceDetails = source.Element as DrareDorSituationModel;
            if (sourceDetails == null || sourceDetails.Type == SituationType.RulesEngineCatchAll) return false;

            // Situations of the catch-all type are always hidden. Others must match the trimmed
            // text when text is given, and the chosen category unless it is Any.
            if (!string.IsNullOrWhiteSpace(FilterSituationsInfo.FilterText) &&
                !string.IsNullOrEmpty(FilterSituationsInfo.FilterText.Trim()) &&
                !sourceDetails.IsFilterByText(FilterSituationsInfo.FilterText.Trim())) return false;

            if (FilterSituationsInfo.SituationCategory != SituationType.Any &&
                sourceDetails.Type != FilterSituationsInfo.SituationCategory) return false;

            return true;
        }

        /// <summary>
        /// Loads all available users for selection.
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableUsers(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                // A fresh source per load; the token is checked in the callback so pages arriving
                // after cancellation are dropped.
                _userLoadingCancellationRequest = new CancellationTokenSource();
                var token = _userLoadingCancellationRequest.Token;
                ReportSourceSelectionViewModel.IsLoadingSources = true;

                await _serClient.GetUsersAsync(page =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    foreach (DrareDorUserModel user in page)
                    {
                        var newItem = new SelectionItem<ISourceTag>(user);
                        newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(user.SourceID)) ?? false;
                        availableReportSources.Add(newItem);
                        AvailableSourceList.Add(newItem);
                    }
                }, token);
                OnRefreshSelection(refreshSelection);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting user list", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }
            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available roles for selection.
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableRoles(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;
                // Roles come back in one call and are added directly.
                var roleModelCollection = await _serClient.GetRolesAsync(true);

                foreach (DrareDorRoleModel role in roleModelCollection)
                {
                    var newItem = new SelectionItem<ISourceTag>(role);
                    newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(role.SourceID)) ?? false;
                    availableReportSources.Add(newItem);
                    AvailableSourceList.Add(newItem);
                }
                OnRefreshSelection(refreshSelection);

            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting role list", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }
            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available monitors for selection.
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableMonitors(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;

                // Monitors come back in one call and are added directly.
                var monitorCollection = await _serClient.GetAllMonitorsAsync();

                foreach (DrareDorMonitorModel monitor in monitorCollection)
                {
                    var newItem = new SelectionItem<ISourceTag>(monitor);
                    newItem.IsSelected = ReportSourceSelectionViewModel.SelectedSources?.Any(source => source.SourceID.Equals(monitor.SourceID)) ?? false;
                    availableReportSources.Add(newItem);
                    AvailableSourceList.Add(newItem);
                }
                OnRefreshSelection(refreshSelection);

            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting monitors", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }
            return new LoadAvailableSourcesResult(availableReportSources);
        }

        /// <summary>
        /// Loads all available change counting line profiles for selection.
        /// </summary>
        private async Task<LoadAvailableSourcesResult> LoadAvailableCountingLines(bool refreshSelection, IList<ITagModel> selectedTags = null)
        {
            // Besides the flat list, builds a tree of device nodes, optional preset nodes under
            // them, and counting line leaves. The tree is returned as TreeCollection, and no
            // filter predicate is used for this type.
            var availableReportSources = new ObservableCollection<SelectionItem<ISourceTag>>();
            var availableTreeCollection = new ObservableCollection<IReportSourceTreeNode>();
            try
            {
                AvailableSourceList.Clear();
                ReportSourceSelectionViewModel.IsLoadingSources = true;

                var countingBehaviors = await _serClient.GetAllAnalyticConfigBehaviorsAsync(AnalyticBehaviorType.Counting);
                var behaviors = countingBehaviors as List<AnalyticBehaviorModel>;
                // Sorting by device ID, then preset ID, then name puts each device's lines, and
                // each preset's lines within it, next to each other. The loop below can then start
                // a new parent node whenever the ID changes.
                behaviors.Sort(SortCounterAnalyticBehaviorsToBuildTree);

                IReportSourceParentTreeNode currentDeviceParent = null;
                IReportSourceParentTreeNode currentPresetParent = null;

                IReportSourceParentTreeNode device = null;
                IReportSourceParentTreeNode preset = null;

                List<IReportSourceParentTreeNode> devices = new List<IReportSourceParentTreeNode>();
                List<IReportSourceParentTreeNode> presets = new List<IReportSourceParentTreeNode>();

                List<CountingLineReportSourceModel> leaves = new List<CountingLineReportSourceModel>();
                foreach (var behavior in behaviors)
                {
                    // Analytic Profiles that don't have a Device are not created by Serenity correctly, and there's no indication that the
                    // Analytic Profile has any usefulness without a Device association (i.e. there's no way to configure a usable
                    // analytic behavior elsewhere). So...don't show it. Until Serenity properly requires an associated device for
                    // counter analytic profiles.
                    if (behavior.AssociatedDevice is null || behavior.AssociatedDevice.DeviceID.IsNullOrEmpty())
                    {
                        continue;
                    }

                    var counterBehavior = behavior as CounterAnalyticBehaviorModel;
                    var leaf = counterBehavior.ToCountingLineReportSourceModel();
                    leaves.Add(leaf);

                    // A new device ID opens a new top-level node. The preset tracker is reset so
                    // that a preset ID repeated under another device still gets its own node.
                    if (behavior.AssociatedDevice.DeviceID.IsDifferent(currentDeviceParent?.SourceID))
                    {
                        currentDeviceParent = new CountingLineReportSourceParentModel(behavior.AssociatedDevice.DeviceID, behavior.AssociatedDevice.Name, CountingLineReportSourceParentNodeType.Device);
                        availableTreeCollection.Add(currentDeviceParent);

                        devices.Add(currentDeviceParent);

                        currentPresetParent = null; // behavior specific and not device specific
                    }

                    device = currentDeviceParent;

                    IReportSourceParentTreeNode nextPreset = null;
                    if (behavior.AssociatedPresetId.HasValue())
                    {
                        // Within one device, a change of preset ID opens a new preset node under
                        // that device.
                        if (behavior.AssociatedPresetId.IsDifferent(currentPresetParent?.SourceID))
                        {
                            currentPresetParent = new CountingLineReportSourceParentModel(behavior.AssociatedPresetId, behavior.AssociatedPresetName, CountingLineReportSourceParentNodeType.Preset);
                            currentDeviceParent.Children.Add(currentPresetParent);
                            currentPresetParent.Parent = currentDeviceParent;

                            presets.Add(currentPresetParent);
                        }

                        nextPreset = currentPresetParent;
                    }
                    else
                    {
                        // A line with no preset hangs directly under its device node.
                        nextPreset = device;
                    }

                    nextPreset.Children.Add(leaf);
                    leaf.Parent = nextPreset;

                    // Each leaf is also added to the flat list, which is what OnRefreshSelection
                    // counts and matches saved picks against.
                    var leafModel = new SelectionItem<ISourceTag>(leaf);
                    availableReportSources.Add(leafModel);
                    AvailableSourceList.Add(leafModel);

                    if (device != currentDeviceParent)
                    {
                        device = currentDeviceParent;
                    }
                    if (preset != currentPresetParent)
                    {
                        preset = currentPresetParent;
                    }
                }

                OnRefreshSelection(refreshSelection);

                // After saved picks are merged, each leaf's check is set from the picked IDs
                // without raising events.
                var selectedSourceTags = ReportSourceSelectionViewModel.SelectedSources?.Select(s => s.SourceID).ToList() ?? new List<string>();
                foreach (var leaf in leaves)
                {
                    leaf.SetIsCheckedWithoutEvents(selectedSourceTags.Contains(leaf.SourceID));
                }
                // Presets are updated before devices because a device's check is derived from its
                // visible children, which include the preset nodes.
                foreach (var p in presets)
                {
                    p.SetIsCheckedFromVisibleChildren();
                }
                foreach (var p in devices)
                {
                    p.SetIsCheckedFromVisibleChildren();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while getting counting lines", ex);
            }
            finally
            {
                ReportSourceSelectionViewModel.IsLoadingSources = false;
                SetSourceListHeader(this.CurrentResourceState);
            }

            return new LoadAvailableSourcesResult(availableReportSources) { TreeCollection = availableTreeCollection };
        }

        private int SortCounterAnalyticBehaviorsToBuildTree(AnalyticBehaviorModel b1, AnalyticBehaviorModel b2)
        {
            int result = string.Compare(b1.AssociatedDevice?.DeviceID, b2.AssociatedDevice?.DeviceID);
            if (result != 0) return result;

            result = string.Compare(b1.AssociatedPresetId, b2.AssociatedPresetId);
            if (result != 0) return result;

            return b1.Name.NaturalCompare(b2.Name);
        }

        private bool FilterDetails(SelectionItem<ISourceTag> sourceDetails)
        {
            // A null element never passes; blank filter text passes everything, otherwise the
            // trimmed text must match the element.
            if (sourceDetails.Element == null)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(FilterInfo.FilterText) && !sourceDetails.Element.IsFilterByText(FilterInfo.FilterText.Trim())) return false;

            return true;
        }

        private bool FilterMonitors(SelectionItem<ISourceTag> monitor)
        {
            // A monitor passes on blank text, a trimmed text match, or its SourceProperty
            // containing the untrimmed text.
            if (monitor.Element == null) return false;
            return string.IsNullOrWhiteSpace(FilterInfo.FilterText) ||
                monitor.Element.IsFilterByText(FilterInfo.FilterText.Trim()) ||
                monitor.Element.SourceProperty.Contains(FilterInfo.FilterText);
        }

        #endregion

        #region Source Filter Selection
        #endregion

        #region Permission Access
        //Method for retrieving the the permission model which contains the restricted resources
        private DrareDorPermissionSchemaModel GetPermissionContainsRestrictedResources(DrareDorPermissionSchemaModel selectedPermission, ResourceState resourceState)
        {
            // The filter type is re-parsed at every level climbed, so the last call, at the
            // permission that holds the list, decides RoleEditFilterType.
            UpdateFilterTypeInRoles(selectedPermission);
            // MATCH_PARENT and CHILD_ANY own no list, so the search moves to the parent with that
            // parent's own state, and repeats until it reaches a state that does own one.
            if (resourceState == ResourceState.MATCH_PARENT || resourceState == ResourceState.CHILD_ANY)
            {
                var parentPermission = selectedPermission.GetParentPermission(PermissionSchemaMasterList);
                //Repeat until we found restricted resources in parent permissions.
                return GetPermissionContainsRestrictedResources(parentPermission, parentPermission.ResourceState);
            }
            return selectedPermission;
        }

        private void UpdateFilterTypeInRoles(DrareDorPermissionSchemaModel permission)
        {
            if (permission.IsRoot)
            {
                // Root permissions take the type from the first restriction, else from the first
                // allowed resource, else from the first excluded resource. For example, "Device"
                // upper-cases to "DEVICE" and parses to DEVICE. With none of them the field keeps
                // its value, and a failed parse sets it to the enum default.
                if (permission.Restrictions.Any()) Enum.TryParse(permission.Restrictions.FirstOrDefault().ToUpper(), out _roleEditFilterType);
                else if (permission.Privilege.Resources?.Any() == true)
                    Enum.TryParse(permission.Privilege.Resources.FirstOrDefault().Type.ToUpper(), out _roleEditFilterType);
                else if (permission.Privilege.ExcludedResources?.Any() == true)
                    Enum.TryParse(permission.Privilege.ExcludedResources.FirstOrDefault().Type.ToUpper(), out _roleEditFilterType);
            }
            else
            {
                // Non-root permissions read only the first restriction.
                Enum.TryParse(permission.Restrictions.FirstOrDefault().ToUpper(), out _roleEditFilterType); ;
            }
        }
        /// <summary>
        /// API to pre-populate the restricted resources in the selected permission
        /// </summary>
        private async Task SetProperties(DataTypeFilter filterType)
        {
            // Each case gives the selection view model a filter panel, a source type, a loader and
            // a view predicate. A filter type with no case leaves those as they were.
            FilterViewModel.DataType = filterType;

            switch (filterType)
            {
                case DataTypeFilter.DEVICE:
                    FilterDeviceInfo.ViewContextType = ViewContexts.VX_SITE;
                    // Device filter options are loaded before the device loader is handed over, so
                    // FilterDevices finds a FilterDeviceModel.
                    await FilterDeviceInfo.LoadFilterInfo();
                    ReportSourceSelectionViewModel.SourceType = SourceType.DEVICE;
                    ReportSourceSelectionViewModel.FilterSourceInfo = FilterDeviceInfo;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableDevices;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDevices;
                    break;

                case DataTypeFilter.SERVICE:
                    FilterDeviceInfo.ViewContextType = ViewContexts.VX_SITE;
					await FilterDeviceInfo.LoadFilterInfo();
					// SERVICE uses the device loader, but limits the type list and the active type
					// filter to the four service device kinds.
					int serviceTypesAllowed = (int)(DeviceType.DNN | DeviceType.ALPR | DeviceType.Gateway | DeviceType.VXR);
					FilterDeviceInfo.SetDeviceTypeFilterItemList(serviceTypesAllowed);
					FilterDeviceInfo.SetDeviceTypeFilterItems(serviceTypesAllowed, true);
					ReportSourceSelectionViewModel.SourceType = SourceType.DEVICE;
                    ReportSourceSelectionViewModel.FilterSourceInfo = FilterDeviceInfo;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableDevices;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDevices;
                    break;

                case DataTypeFilter.DATASOURCE:
                    await FilterDataSourceInfo.LoadTags();
                    ReportSourceSelectionViewModel.FilterSourceInfo = FilterDataSourceInfo;
                    ReportSourceSelectionViewModel.SourceType = SourceType.DATASOURCE;

                    // Data sources show a numeric property column, so the column type is set to
                    // int for sorting.
                    ReportSourceSelectionViewModel.SourcePropertyDataGridColumnHeader = "#";
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableDataSources;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDataSources;
                    ReportSourceSelectionViewModel.SourcePropertyType = typeof(int);
                    break;

                case DataTypeFilter.SITUATION:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterSituationsVM;
                    ReportSourceSelectionViewModel.SourceType = SourceType.SITUATION;
                    ReportSourceSelectionViewModel.SourcePropertyDataGridColumnHeader = PhoenixStrings.CategoryLabel;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableSituations;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterSituations;
                    break;

                // Users and user actions share the same loader and plain text filter.
                case DataTypeFilter.USER:
                case DataTypeFilter.USER_ACTION:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.USER;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableUsers;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDetails;
                    break;
                case DataTypeFilter.DATASTORAGE:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.DATA_STORAGE;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableStorages;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDetails;
                    ReportSourceSelectionViewModel.SourceNamePropertyType = typeof(string);
                    break;

                case DataTypeFilter.DRAWING:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.DRAWING;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableDrawings;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDetails;
                    break;

                case DataTypeFilter.ROLE:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.ROLE;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableRoles;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDetails;
                    break;

                case DataTypeFilter.RELAYOUTPUT:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.RELAY_OUTPUT;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableRelayOutputs;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterDetails;
                    break;

                case DataTypeFilter.MONITOR:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.MONITOR;
                    ReportSourceSelectionViewModel.LoadSourceAction = LoadAvailableMonitors;
                    ReportSourceSelectionViewModel.FilterSourceViewAction = FilterMonitors;
                    break;

                case DataTypeFilter.COUNTING_LINES:
                    ReportSourceSelectionViewModel.FilterSourceInfo = this.FilterViewModel;
                    ReportSourceSelectionViewModel.SourceType = SourceType.COUNTING_LINES;
                    ReportSourceSelectionViewModel.LoadSourceAction = this.LoadAvailableCountingLines;
                    // Counting lines are shown as a tree whose check state is set by the loader,
                    // so no per-item filter predicate is given.
                    ReportSourceSelectionViewModel.FilterSourceViewAction = null;
                    break;
            }
        }

        #endregion

        #region Permission modifications on resourcestate change
        /// <summary>
        /// To provide the notative user experience, the message popup logic is written based on Roles-Permissions-GUI.
        /// </summary>
        private ConfirmationDialogStatus HandleResourceSelectionChanged(ResourceState resourceState)
        {
            // Parent-side rules run first and child-side rules second, because the child rules
            // read the dialog choice the parent rules set in order to pick a mid-tier variant. The
            // state they leave decides which message is shown.
            if (!_isWindowLoaded) return ConfirmationDialogStatus.PROCEED;
            ShouldShowConfirmationDialogOnParentModification(resourceState);
            ShouldShowConfirmationDialogOnChildModification(resourceState);
            return ShowConfirmationDialogOnResourceSelectionChanged();
        }

        //shows message popup on calling the method based on confirmation
        private ConfirmationDialogStatus ShowConfirmationDialogOnResourceSelectionChanged()
        {
            ConfirmationDialogStatus result;
            // Blank message means no dialog and PROCEED; the hide variants also store "don't show
            // again" so the matching Hide flag suppresses it later.
            var message = RolePermissionConfirmationDialogState.GetConfirmationDialogMessage();
            if (!string.IsNullOrWhiteSpace(message))
            {
                result = _windowMgr.ShowConfirmationDialog(message);
                if(ConfirmationDialogStatus.PROCEED_AND_HIDE == result ||
                    ConfirmationDialogStatus.CANCEL_AND_HIDE == result)
                {
                    RolePermissionConfirmationDialogState.SaveDontShowAgainConfirmationDialog(_appEnvironment);
                }
            }
            else
            {
                result = ConfirmationDialogStatus.PROCEED;
            }
            return result;
        }

        private void ShouldShowConfirmationDialogOnChildModification(ResourceState resourceState)
        {
            // Switching to EXCEPT_SELECTED while some FlatPermissionList entry is SELECTED flags a
            // dialog. It is the mid-tier variant if the parent rules already chose the child
            // EXCEPT_SELECTED dialog, otherwise the parent variant.
            if (resourceState.Equals(ResourceState.EXCEPT_SELECTED))
            {
                //If any permission contains restriction as Selected set the Popup model to User has given Selected
                if (SelectedPermission.FlatPermissionList.Any(permission => Equals(permission.ResourceState, ResourceState.SELECTED)))
                {
                    RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess ==
                        RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionExceptSelectedConfirmationDialog ?
                        RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowMidTierPermissionExceptSelectedConfirmationDialog : RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowParentPermissionExceptSelectedConfirmationDialog;
                    // Either Hide flag clears the choice to None, which also drops any child
                    // dialog chosen by the parent rules.
                    if (_appEnvironment.HideMidTierPermissionExceptSelectedConfirmationDialog || _appEnvironment.HideParentPermissionExceptSelectedConfirmationDialog)
                    {
                        RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.None;
                    }
                }
            }
            else if (resourceState.Equals(ResourceState.SELECTED))
            {
                //If any permission contains restriction as Except Selected set the Popup model to User has given Selected
                if (SelectedPermission.FlatPermissionList.Any(permission => Equals(permission.ResourceState, ResourceState.EXCEPT_SELECTED)))
                {
                    RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess ==
                        RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionSelectedConfirmationDialog ?
                        RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowMidTierPermissionSelectedConfirmationDialog : RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowParentPermissionSelectedConfirmationDialog;
                    if (_appEnvironment.HideMidTierPermissionSelectedConfirmationDialog || _appEnvironment.HideParentPermissionSelectedConfirmationDialog)
                    {
                        RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.None;
                    }
                }
            }
            // MATCH_PARENT flags the mid-tier dialog when any entry holds its own list of either
            // kind, replacing any earlier choice unless hidden.
            if (resourceState.Equals(ResourceState.MATCH_PARENT))
            {
                //If any permission contains Selected or Except Selected as restriction set the Popup model accordingly
                if (SelectedPermission.FlatPermissionList.Any(permission => Equals(permission.ResourceState, ResourceState.SELECTED) || Equals(permission.ResourceState, ResourceState.EXCEPT_SELECTED)))
                {
                    if (!_appEnvironment.HideMidTierPermissionMatchParentConfirmationDialog) RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowMidTierPermissionMatchParentConfirmationDialog;
                }
            }
        }

        //Set the Popup model on change of permission
        private void ShouldShowConfirmationDialogOnParentModification(ResourceState resourceState)
        {
            switch (resourceState)
            {
                case ResourceState.ANY:
                case ResourceState.CHILD_ANY:
                    // ANY and CHILD_ANY warn when the effective ancestor, found past MATCH_PARENT
                    // levels, restricts by a list, since the child would widen access.
                    var parentState = GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission).ResourceState;
                    if (parentState == ResourceState.SELECTED || parentState == ResourceState.EXCEPT_SELECTED)
                    {
                        if (!_appEnvironment.HideChildPermissionAllConfirmationDialog) RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionAllConfirmationDialog;
                    }
                    break;
                case ResourceState.SELECTED:
                    // SELECTED warns only when the effective ancestor is EXCEPT_SELECTED, and
                    // EXCEPT_SELECTED warns only when it is SELECTED; each warning is skipped when
                    // its Hide flag is set.
                    if (GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission).ResourceState == ResourceState.EXCEPT_SELECTED)
                    { 
                        if (!_appEnvironment.HideChildPermissionSelectedConfirmationDialog) RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionSelectedConfirmationDialog;
                    }
                    break;
                case ResourceState.EXCEPT_SELECTED:
                    if (GetParentWithNotSpecifiedResourceState(ResourceState.MATCH_PARENT, PermissionSchemaMasterList, ImmediateParentPermission).ResourceState == ResourceState.SELECTED)
                    {
                        if (!_appEnvironment.HideChildPermissionExceptSelectedConfirmationDialog) RolePermissionConfirmationDialogState.ConfirmationDialogOnResourceAccess = RolePermissionConfirmationDialogState.ResourceAccessConfirmationDialog.ShowChildPermissionExceptSelectedConfirmationDialog;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        private async void LoadAvailableSources()//Get all event sources on resourcestate change and new available sources loading
        {
            // Only list states need sources. The permission holding the list is recomputed first,
            // since the tree was just updated, and then the selection view model is asked to
            // reload with true so saved picks are merged again.
            if (this.CurrentResourceState.Equals(ResourceState.SELECTED) ||
                this.CurrentResourceState.Equals(ResourceState.EXCEPT_SELECTED))
            {
                _permissionContainingResources = GetPermissionContainsRestrictedResources(SelectedPermission, _currentResourceState);
                await this.ReportSourceSelectionViewModel.GetAvailableSourceList(true);//To Load available ETs
            }
        }
    }
}
