using System.Collections.Generic;
using System.Collections.Specialized;
using Dranetia.Phoenix.Common.Collections;
using Xunit;

namespace Dranetia.Phoenix.Common.Tests
{
    public class KeyedListTests
    {
        private sealed class Site
        {
            public Site(string id, string name)
            {
                Id = id;
                Name = name;
            }

            public string Id { get; }

            public string Name { get; }
        }

        [Fact]
        public void AnItemWithAKnownKeyReplacesTheOldOneInItsPlaceAndRemovingByKeyForgetsIt()
        {
            var list = new ObservableKeyedList<string, Site>(s => s.Id);
            var actions = new List<string>();
            list.Add(new Site("a", "first"));
            list.Add(new Site("b", "second"));
            list.CollectionChanged += (s, e) => actions.Add(e.Action.ToString());

            list.Add(new Site("a", "renamed"));

            Assert.Equal(2, list.Count);
            Assert.Equal("renamed", list[0].Name);
            Assert.Equal("renamed", list["a"].Name);
            Assert.True(list.Remove("b"));
            Assert.False(list.ContainsKey("b"));
            Assert.Equal(new[] { "Replace", "Remove" }, actions);
        }
    }
}
