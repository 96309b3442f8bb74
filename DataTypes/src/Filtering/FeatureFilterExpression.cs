/*
 * Defines the filter kinds and an abstract base whose filter values only subclasses can set.
 */
using System.Collections.Generic;

namespace DataTypes.Filtering
{
    public enum FilterType
    {
        /// <summary>
        /// Each alias below shares a value from 0 to 2 with one of these, so converting to a string
        /// may give either name.
        /// </summary>
        TextOnly,
        IdsOnly,
        TextAndIds,

        // The names the map UI gives the same filters.
        FilterText = TextOnly,
        DataSourceIds = IdsOnly,
        FilterTextAndDataSourceIds = TextAndIds
    }

    public abstract class FeatureFilterExpression
    {
        public FilterType FilterType { get; protected set; }
        public IReadOnlyList<string> Ids { get; protected set; }
        /// <summary>
        /// FilterInput starts empty, while Text and Ids stay null until a subclass sets them.
        /// </summary>
        public string FilterInput { get; protected set; } = string.Empty;
        public string Text { get; protected set; }
    }
}
