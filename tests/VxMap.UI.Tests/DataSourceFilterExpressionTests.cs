using System.Collections.Generic;
using DataTypes.Filtering;
using VxMap.UI.Utilities;
using Xunit;

namespace VxMap.UI.Tests
{
    public class DataSourceFilterExpressionTests
    {
        [Fact]
        public void TextAndTagSourcesGiveOneWhereClauseThatNeedsBoth()
        {
            var filter = new DataSourceFilterExpression("lobby", new List<string> { "ds-1", "Ds-2" });

            filter.UseFilterTextAndDataSourceIds();

            Assert.Equal(FilterType.TextAndIds, filter.FilterType);
            Assert.Equal("UPPER(VXRESOURCEID) IN ('DS-1','DS-2') AND (UPPER(VXCAMERANUMBER) LIKE UPPER('%lobby%') " +
                         "OR UPPER(VXRESOURCENAME) LIKE UPPER('%lobby%') )", filter.Text);
        }

        [Fact]
        public void QuotesInTheTextAndIdsAreEscaped()
        {
            var filter = new DataSourceFilterExpression("o'hare", new List<string> { "a'b" });

            filter.UseFilterText();
            Assert.Equal(FilterType.TextOnly, filter.FilterType);
            Assert.Contains("LIKE UPPER('%o''hare%')", filter.Text);

            filter.UseDataSourceIds();
            Assert.Equal(FilterType.IdsOnly, filter.FilterType);
            Assert.Equal("UPPER(VXRESOURCEID) IN ('A''B')", filter.Text);
        }
    }
}
