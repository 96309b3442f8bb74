using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity.Interfaces.Custom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Gives the layouts that tabs can use and the order to step through them.
    /// </summary>
    public interface ITabLayoutManager
    {
        /// <summary>
        /// The default layout with one cell.
        /// </summary>
        ISerCellGridDefinition OneUpLayout { get; }
        ISerCellGridDefinition FourUpLayout { get; }
        ISerCellGridDefinition NineUpLayout { get; }

        /// <summary>
        /// Lists every layout, while the lists below split them up by kind.
        /// </summary>
        ObservableCollection<ISerCellGridDefinition> AllLayouts { get; }
        ObservableCollection<ISerCellGridDefinition> PredefinedLayouts { get; }
        ObservableCollection<ISerCellGridDefinition> CustomLayouts { get; }
        ObservableCollection<ISerCellGridDefinition> InvestigationLayouts { get; }
        ObservableCollection<ISerCellGridDefinition> ShortcutLayouts { get; }

        /// <summary>
        /// Ids of the layouts this user may use.
        /// </summary>
        List<string> AccessibleLayoutIds { get; }

        /// <summary>
        /// Looks up a layout by its id.
        /// </summary>
        ISerCellGridDefinition GetLayout(string id);

        /// <summary>
        /// Looks up one of the predefined layouts by its enum value.
        /// </summary>
        ISerCellGridDefinition GetLayoutByEnum(LayoutType layoutType);

        /// <summary>
        /// Returns the next largest cell grid. Returns one up if the given cell grid is as big as it can get.
        /// </summary>
        /// <param name="id">the id of the starting cell grid</param>
        /// <returns>the next largest cell grid definition</returns>
        ISerCellGridDefinition GetIncreasingLayout(string id);

        /// <summary>
        /// Returns the next largest cell grid. Returns one up if the given cell grid is as big as it can get.
        /// </summary>
        /// <param name="id">the id of the starting cell grid</param>
        /// <returns>the next largest cell grid definition</returns>
        ISerCellGridDefinition GetIncreasingLayoutForInvestigation(string id);

        /// <summary>
        /// Returns the next smallest cell grid. Returns nine up if the given cell grid is as small as it can get.
        /// </summary>
        /// <param name="id">id the id of the starting cell grid.</param>
        /// <returns>the next smallest cell grid definition</returns>
        ISerCellGridDefinition GetDecreasingLayout(string id);

        /// <summary>
        /// Gets the layout bound to a shortcut key.
        /// </summary>
        ISerCellGridDefinition GetLayoutByKey(Key key);

        /// <summary>
        /// Returns the next smallest cell grid. Returns nice up if the given cell grid is as small as it can get.
        /// Uses the id as a reference to the starting cell grid
        /// </summary>
        /// <param name="id">What decreasing layout is currently on this id.</param>
        /// <returns>the next smallest cell grid based on the given id.</returns>
        ISerCellGridDefinition GetDecreasingLayoutForInvestigation(string id);

        /// <summary>
        /// Gets new tab definition models from the user preferences that represent the default one up, four up and nine up layouts.
        /// Guaranteed to not be null and contain three tabs.
        /// </summary>
        /// <returns>Gets a list of tabs with the default layouts in a list.</returns>
        IList<TabDefinitionModel> GetNewTabDefinitionsList();
    }
}
