/*
 * Builds the SQL-style where-clause text of a feature filter from free text, a list of data source
 * ids, or both. Set FilterInput and Ids first, through the two-argument constructor or directly.
 * Then call one of the three Use methods, which records the FilterType and overwrites Text. Every
 * literal goes through EscapeSqlLiteral, which doubles single quotes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using DataTypes.Filtering;

namespace VxMap.UI.Utilities
{
    [DebuggerDisplay("{Text}")]
    public class DataSourceFilterExpression : FeatureFilterExpression
    {
        public DataSourceFilterExpression()
        {
            // Text stays empty until one of the Use methods is called.
            Text = string.Empty;
        }

        public DataSourceFilterExpression(string filterText, List<string> dataSourceIds) : this()
        {
            FilterInput = filterText;

            Ids = dataSourceIds;
        }

        public void UseFilterText()
        {
            FilterType = FilterType.FilterText;

            Text = GetFilterTextSql(FilterInput);
        }

        public void UseDataSourceIds()
        {
            FilterType = FilterType.DataSourceIds;

            Text = GetDataSourceIdSql(Ids);
        }

        public void UseFilterTextAndDataSourceIds()
        {
            FilterType = FilterType.FilterTextAndDataSourceIds;

            var sb = new StringBuilder();
            sb.Append(GetDataSourceIdSql(Ids));
            // The text clause joins two LIKE tests with OR. Without these parentheses, AND would
            // bind tighter and the id restriction would apply only to the camera-number test.
            sb.Append(" AND (");
            sb.Append(GetFilterTextSql(FilterInput));
            sb.Append(")");

            Text = sb.ToString();
        }

        private string GetFilterTextSql(string filterText)
        {
            var escapedText = EscapeSqlLiteral(filterText);

            return  $"UPPER(VXCAMERANUMBER) LIKE UPPER('%{escapedText}%') " +
                    $"OR UPPER(VXRESOURCENAME) LIKE UPPER('%{escapedText}%') ";
        }

        private string GetDataSourceIdSql(IEnumerable<string> dataSourceIds)
        {
            // Ids are upper-cased before escaping and compared with UPPER(VXRESOURCEID), so
            // matching ignores case. For example, ["ab1", "c'd"] gives UPPER(VXRESOURCEID) IN
            // ('AB1','C''D').
            var dataSourceIdStringList = dataSourceIds.Select(id => $"'{EscapeSqlLiteral(id.ToUpper())}'");

            return $"UPPER(VXRESOURCEID) IN ({string.Join(",", dataSourceIdStringList)})";
        }

        private static string EscapeSqlLiteral(string value)
        {
            // A null value passes through as null. In the LIKE pattern it is interpolated as
            // nothing, so a null filter text becomes '%%'.
            return value?.Replace("'", "''");
        }
    }
}
