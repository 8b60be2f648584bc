using System;
using System.Linq;
using CardDatabase.DataAccess.Comparers;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class OrderingTests
    {
        [Fact]
        public void FileSnapshotOrdersSetsAsTheBuiltInSnapshot()
        {
            string[] sets = { "SV1", "SM12", "sv2", "XX9" };

            var fromFile = sets.OrderBy(set => set, new CardSetComparer(new FileSnapshotSortOrderProvider())).ToArray();
            var builtIn = sets.OrderBy(set => set, new CardSetComparer(new SnapshotSortOrderProvider())).ToArray();

            Assert.Equal(new[] { "SM12", "SV1", "sv2", "XX9" }, fromFile);
            Assert.Equal(builtIn, fromFile);
            Assert.True(new FileSnapshotSortOrderProvider().TryGetCardSeriesSortOrder("sm", out int series));
            Assert.Equal(11, series);
            Assert.False(new FileSnapshotSortOrderProvider().TryGetCardSetSortOrder("XX9", out int unknown));
            Assert.Equal(0, unknown);
        }
    }
}
