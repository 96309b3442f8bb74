using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The layouts tabs can use: the square grids one, four, nine and sixteen up (investigations go up to nine), ordered
    /// by their cell count for stepping up and down, and picked by number keys as the smallest grid that holds that many
    /// cells. The user keeps no layouts of his own here, so the custom list stays empty.
    /// </summary>
    public class TabCustomLayoutManager : ITabLayoutManager
    {
        private readonly ISecurityManager _securityManager;
        private readonly Lazy<IWorkspaceManager> _workspaceManager;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;

        public TabCustomLayoutManager(ISecurityManager securityManager, Lazy<IWorkspaceManager> workspaceManager,
            IKeyboardShortcutManager keyboardShortcutManager, ILoginManager loginManager)
        {
            _securityManager = securityManager;
            _workspaceManager = workspaceManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;

            OneUpLayout = SerCellGridDefinition.CreateGrid(LayoutType.ONE.ToString(), "1 x 1", 1, 1);
            FourUpLayout = SerCellGridDefinition.CreateGrid(LayoutType.FOUR.ToString(), "2 x 2", 2, 2);
            NineUpLayout = SerCellGridDefinition.CreateGrid(LayoutType.NINE.ToString(), "3 x 3", 3, 3);
            var sixteenUpLayout = SerCellGridDefinition.CreateGrid(LayoutType.SIXTEEN.ToString(), "4 x 4", 4, 4);

            PredefinedLayouts = new ObservableCollection<ISerCellGridDefinition> { OneUpLayout, FourUpLayout, NineUpLayout, sixteenUpLayout };
            InvestigationLayouts = new ObservableCollection<ISerCellGridDefinition> { OneUpLayout, FourUpLayout, NineUpLayout };
            CustomLayouts = new ObservableCollection<ISerCellGridDefinition>();
            ShortcutLayouts = new ObservableCollection<ISerCellGridDefinition>(PredefinedLayouts);
            AllLayouts = new ObservableCollection<ISerCellGridDefinition>(PredefinedLayouts.Concat(CustomLayouts));
        }

        public ISerCellGridDefinition OneUpLayout { get; }

        public ISerCellGridDefinition FourUpLayout { get; }

        public ISerCellGridDefinition NineUpLayout { get; }

        public ObservableCollection<ISerCellGridDefinition> AllLayouts { get; }

        public ObservableCollection<ISerCellGridDefinition> PredefinedLayouts { get; }

        public ObservableCollection<ISerCellGridDefinition> CustomLayouts { get; }

        public ObservableCollection<ISerCellGridDefinition> InvestigationLayouts { get; }

        public ObservableCollection<ISerCellGridDefinition> ShortcutLayouts { get; }

        public List<string> AccessibleLayoutIds => AllLayouts.Where(layout => layout.IsAccessable).Select(layout => layout.ID).ToList();

        /// <summary>The layout of the id; <see cref="LayoutType.OneUp"/> (a new tab's layout type) names the one-up grid.</summary>
        public ISerCellGridDefinition GetLayout(string id)
        {
            return AllLayouts.FirstOrDefault(layout => layout.ID == id)
                ?? (id == LayoutType.OneUp.ToString() ? OneUpLayout : null);
        }

        public ISerCellGridDefinition GetLayoutByEnum(LayoutType layoutType) => GetLayout(layoutType.ToString());

        public ISerCellGridDefinition GetIncreasingLayout(string id) => Step(PredefinedLayouts, id, 1, OneUpLayout);

        public ISerCellGridDefinition GetIncreasingLayoutForInvestigation(string id) => Step(InvestigationLayouts, id, 1, OneUpLayout);

        public ISerCellGridDefinition GetDecreasingLayout(string id) => Step(PredefinedLayouts, id, -1, NineUpLayout);

        public ISerCellGridDefinition GetDecreasingLayoutForInvestigation(string id) => Step(InvestigationLayouts, id, -1, NineUpLayout);

        /// <summary>The smallest shortcut layout with as many cells as the number key says (0 stands for ten), else the largest.</summary>
        public ISerCellGridDefinition GetLayoutByKey(Key key)
        {
            int number = key >= Key.NumPad0 && key <= Key.NumPad9 ? key - Key.NumPad0 : key - Key.D0;
            if (number == 0)
            {
                number = 10;
            }

            var byCellCount = ShortcutLayouts.OrderBy(layout => layout.Cells.Count).ToList();
            return byCellCount.FirstOrDefault(layout => layout.Cells.Count >= number) ?? byCellCount.LastOrDefault();
        }

        /// <summary>
        /// New tab definitions of the one-up, four-up and nine-up layouts, a monitor wall tab and a TrafficXpert tab (which
        /// the new-tab code opens in their own tab view models, named as the gallery shows them), for the current user;
        /// then a monitor tab of each predefined layout, the layouts that the monitor wall sends to a monitor.
        /// </summary>
        public IList<TabDefinitionModel> GetNewTabDefinitionsList()
        {
            var workspaceManager = _workspaceManager.Value;
            var tabs = new[] { OneUpLayout, FourUpLayout, NineUpLayout }.Select(layout => Tuple.Create(workspaceManager.CreateTab(layout), layout)).ToList();
            tabs.Add(Tuple.Create(workspaceManager.CreateMonitorWallTab(), (ISerCellGridDefinition)null));
            tabs.Last().Item1.Name = PhoenixStrings.MonitorWallLabel;
            tabs.Add(Tuple.Create(workspaceManager.CreateTrafficXpertTab(FourUpLayout), FourUpLayout));
            tabs.Last().Item1.Name = TabType.TrafficXpert.ToString();
            foreach (var layout in PredefinedLayouts)
            {
                tabs.Add(Tuple.Create(workspaceManager.CreateTab(layout), layout));
                tabs.Last().Item1.TabType = TabType.MonitorTab;
            }

            return tabs
                .Select(tab => (TabDefinitionModel)new PredefinedTabDefinitionModel(tab.Item1, tab.Item2,
                    workspaceManager.CurrentUser, _securityManager, workspaceManager, _keyboardShortcutManager, _loginManager))
                .ToList();
        }

        /// <summary>The next layout of the list by cell count in the direction; past either end, or for an unknown id, the given one.</summary>
        private ISerCellGridDefinition Step(IEnumerable<ISerCellGridDefinition> layouts, string id, int direction, ISerCellGridDefinition pastTheEnd)
        {
            var ordered = layouts.OrderBy(layout => layout.Cells.Count).ToList();
            int current = ordered.FindIndex(layout => layout.ID == id);
            int next = current + direction;
            return current >= 0 && next >= 0 && next < ordered.Count ? ordered[next] : pastTheEnd;
        }
    }
}
