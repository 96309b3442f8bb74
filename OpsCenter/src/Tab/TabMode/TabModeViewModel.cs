using System.ComponentModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Runs a tab's mode (<see cref="TabModeModel"/>) for its <see cref="TabViewModel"/>: it is told
    /// when the mode's settings change, when the tab loads, unloads or reloads, and may take over
    /// dropped sources and veto user playback actions.
    /// </summary>
    public abstract class TabModeViewModel : CommonViewModelBase
    {
        protected readonly ISecurityManager _securityManager;
        protected readonly ISchedulerFactory _schedulerFactory;
        private TabModeModel _tabMode;

        protected TabModeViewModel(ISecurityManager securityManager, ISchedulerFactory schedulerFactory, TabModeModel tabMode, TabViewModel parentTabViewModel)
        {
            _securityManager = securityManager;
            _schedulerFactory = schedulerFactory;
            ParentTabViewModel = parentTabViewModel;
            TabMode = tabMode;
        }

        /// <summary>The tab this mode runs in.</summary>
        public TabViewModel ParentTabViewModel { get; }

        protected ISecurityManager SecurityManager => _securityManager;

        /// <summary>The mode's settings; a new value is watched for property changes.</summary>
        public virtual TabModeModel TabMode
        {
            get { return _tabMode; }
            internal set
            {
                var old = _tabMode;
                if (ReferenceEquals(old, value))
                    return;
                if (old != null)
                    old.PropertyChanged -= TabMode_PropertyChanged;
                _tabMode = value;
                if (value != null)
                    value.PropertyChanged += TabMode_PropertyChanged;
                RaisePropertyChanged(nameof(TabMode));
                OnTabModeChanged(old, value);
            }
        }

        public SequenceTabModeModel SequenceTabMode => TabMode as SequenceTabModeModel;

        public virtual bool IsSidePanelVisible => TabMode?.IsSidePanelVisible ?? false;

        /// <summary>Whether the user may not change the tab's cells.</summary>
        public virtual bool IsLocked => false;

        /// <summary>Whether the tab restores its saved cells when it loads.</summary>
        public virtual bool RestoreCellsOnLoad => true;

        public virtual Task LoadTabModeAsync() => Task.CompletedTask;

        public virtual Task UnloadTabModeAsync() => Task.CompletedTask;

        /// <summary>Takes over a source dropped on a cell; false leaves it to the tab.</summary>
        internal virtual bool HandleDataSource(CellViewModelBase cell, ISerDataSource serDataSource) => false;

        /// <summary>Told of a user action on a cell before it runs; false refuses it.</summary>
        internal virtual bool OnPerformingUserPlaybackAction(CellViewModelBase cell, UserPlaybackAction action) => true;

        internal virtual void OnTabReloaded()
        {
        }

        protected virtual void OnTabModeChanged(TabModeModel oldTabMode, TabModeModel newTabMode)
        {
            RaisePropertyChanged(nameof(SequenceTabMode));
            RaisePropertyChanged(nameof(IsSidePanelVisible));
        }

        protected virtual void OnTabModePropertyChanged(string propertyName)
        {
        }

        private void TabMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnTabModePropertyChanged(e.PropertyName);
        }

        public override void Cleanup()
        {
            if (_tabMode != null)
                _tabMode.PropertyChanged -= TabMode_PropertyChanged;
            base.Cleanup();
        }
    }
}
