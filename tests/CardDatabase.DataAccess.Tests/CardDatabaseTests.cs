/*
 * Exercises the card database over real set files. A lazily built temp folder holds two set tables
 * written through CardTables, and the tests build one of two repositories over it. The default
 * repository covers lookup, chronological order and variant, archetype and logic-source grouping.
 * The queryable repository covers filter expressions across every set table, result caching and
 * per-set lookup. Other tests write their own folders to show that a duplicate card ID and an
 * unknown set are refused, and build tables in memory to check rows without a card number, row
 * reuse per ID and set IDs read from the table name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using CardDatabase.DataAccess;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class CardDatabaseTests
    {
        /// <summary>
        /// Two set tables in a subfolder: sv1 (released 2023-03-31) holds sv1_5, its parallel holo
        /// and sv1_9; sv2 holds sv2_1 (same date, archetype of sv1_5) and sv2_2 (released earlier).
        /// </summary>
        private static readonly Lazy<string> Folder = new Lazy<string>(() =>
        {
            string folder = CardTables.NewFolder();
            DataTable sv1 = CardTables.New("sv1_EN");
            CardTables.Add(sv1, "sv1_5", "0", ("archetypeID", 10), ("HP", 120));
            // The variant and longFormID values mark sv1_5_ph as the parallel holo of sv1_5. Both
            // share archetypeID 10 with sv2_1, and the variant and archetype tests rely on that.
            CardTables.Add(sv1, "sv1_5_ph", "0", ("archetypeID", 10), ("HP", 120), ("variant", (uint)CardVariant.ParallelHolo), ("longFormID", "1_sv1_5_ph"));
            CardTables.Add(sv1, "sv1_9", "0", ("archetypeID", 20), ("HP", 60));
            DataTable sv2 = CardTables.New("sv2_EN");
            CardTables.Add(sv2, "sv2_1", "0", ("archetypeID", 10), ("HP", 120));
            // Its Release Date is earlier than every other card's, so sv2_2 comes first in
            // chronological order even though its set sorts after sv1.
            CardTables.Add(sv2, "sv2_2", "0", ("archetypeID", 30), ("HP", 30), ("Release Date", "2023-01-01"));
            CardTables.Save(sv1, Path.Combine(folder, "sets"));
            // The sv2 table is saved one folder deeper, under sets/more, so the repository tests
            // also show that tables in nested subfolders are found.
            CardTables.Save(sv2, Path.Combine(folder, "sets", "more"));
            return folder;
        });

        /// <summary>
        /// Ids keeps the order of the source, so assertions on it also check ordering. SortedIds is
        /// for results whose order is not fixed, such as parallel queries and logic sources.
        /// </summary>
        private static string[] Ids(IEnumerable<ICardDataRow> cards) => cards.Select(card => card.CardID).ToArray();

        private static string[] SortedIds(IEnumerable<ICardDataRow> cards) => Ids(cards).OrderBy(id => id).ToArray();

        [Fact]
        public void RepositoryFromFolderFindsCardsAndOrdersThemByRelease()
        {
            var repository = CardDatabaseRepository.CreateDefault(Folder.Value, new NullRarityManifest());

            // Lookup ignores case, so "SV1_9" finds the row stored as sv1_9. A missing ID throws
            // from GetCardDataRow, while TryGetCardDataRow returns false.
            Assert.Equal("sv1_9", repository.GetCardDataRow("SV1_9").CardID);
            Assert.Throws<KeyNotFoundException>(() => repository.GetCardDataRow("sv1_404"));
            Assert.False(repository.TryGetCardDataRow("sv1_404", out _));
            // Worked order: sv2_2 (2023-01-01) comes first. The rest share 2023-03-31 and are
            // expected in set order, sv1 before sv2, with the parallel holo right after its
            // standard card: sv1_5, sv1_5_ph, sv1_9, sv2_1.
            Assert.Equal(new[] { "sv2_2", "sv1_5", "sv1_5_ph", "sv1_9", "sv2_1" }, Ids(repository.GetAllCardRowsInChronologicalOrder()));
        }

        [Fact]
        public void VariantsAndArchetypesGroupCards()
        {
            var repository = CardDatabaseRepository.CreateDefault(Folder.Value, new NullRarityManifest());

            // The variant group is found from either of its members and in any case, and the
            // standard card is listed first.
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph" }, Ids(repository.GetCardVariants("sv1_5")));
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph" }, Ids(repository.GetCardVariants("SV1_5_PH")));
            // sv2_1 shares archetypeID 10 with sv1_5 and its holo, so the archetype group spans
            // both sets.
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph", "sv2_1" }, Ids(repository.GetCardsSharingArchetype("sv2_1")));
            // There is one logic source per archetype: IDs 10, 20 and 30 give sv1_5, sv1_9 and
            // sv2_2. For archetype 10 the expected source is sv1_5, not its holo or the sv2
            // reprint.
            Assert.Equal(new[] { "sv1_5", "sv1_9", "sv2_2" }, SortedIds(repository.GetAllLogicSources()));
            Assert.Equal("sv1_5", repository.GetLogicSourceOf(repository.GetCardDataRow("sv2_1")).CardID);
        }

        [Fact]
        public void CardIdInTwoTablesIsRefused()
        {
            string folder = CardTables.NewFolder();
            foreach (string tableName in new[] { "sv1_EN", "sv2_EN" })
            {
                DataTable table = CardTables.New(tableName);
                CardTables.Add(table, "sv1_5", "0");
                CardTables.Save(table, folder);
            }

            // The same card ID in two set files must make CreateDefault throw ArgumentException
            // instead of keeping either row.
            Assert.Throws<ArgumentException>(() => CardDatabaseRepository.CreateDefault(folder, new NullRarityManifest()));
        }

        [Fact]
        public void SeriesUnknownToTheSnapshotIsRefused()
        {
            string folder = CardTables.NewFolder();
            DataTable table = CardTables.New("xx1_EN");
            CardTables.Add(table, "xx1_1", "0");
            CardTables.Add(table, "xx1_2", "0");
            CardTables.Save(table, folder);

            // Set xx1 has no place in the set sort order, so building the default repository
            // throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => CardDatabaseRepository.CreateDefault(folder, new NullRarityManifest()));
        }

        /// <summary>
        /// Builds the query repository directly from the .bytes tables under the shared folder.
        /// </summary>
        private static QueryableCardDataTablesRepository Queryable() =>
            new QueryableCardDataTablesRepository(new EnglishNonSplitBytesFilesCardDataTablesProvider(Folder.Value, new NullRarityManifest()));

        [Fact]
        public void QueriesFindRowsInEverySetTable()
        {
            var repository = Queryable();

            // The parallel query, the same query limited to one task and the synchronous form must
            // return the same rows. The results are sorted because parallel order is not fixed.
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph", "sv2_1" }, SortedIds(repository.QueryCardData("HP >= 100")));
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph", "sv2_1" }, SortedIds(repository.QueryCardData("HP >= 100", maxParallelTasks: 1)));
            Assert.Equal(new[] { "sv1_5", "sv1_5_ph", "sv2_1" }, SortedIds(repository.QueryCardDataSynchronous("HP >= 100")));
            Assert.Equal("sv1", repository.QueryCardData("HP = 60").Single().CardSetID);
        }

        [Fact]
        public void CachedQueryIsReturnedForTheSameQueryInOtherCase()
        {
            var repository = Queryable();

            // Only a call made with cacheResults: true stores its result. Later calls with the
            // same filter, matched without regard to case, get that same object back from either
            // query method.
            var first = repository.QueryCardData("HP < 100", cacheResults: true);

            Assert.Same(first, repository.QueryCardData("hp < 100"));
            Assert.Same(first, repository.QueryCardDataSynchronous("HP < 100"));
            // A filter that was never cached yields a new collection on each call.
            Assert.NotSame(repository.QueryCardData("HP > 100"), repository.QueryCardData("HP > 100"));
        }

        [Fact]
        public void GetCardByIdLooksInTheCardsSetTable()
        {
            var repository = Queryable();

            // The lookup searches the table of the card's set. Both sv3_1 (no sv3 table) and
            // sv1_404 (no such row) give null rather than throwing.
            Assert.Equal(30, repository.GetCardById("sv2_2").HP);
            Assert.Null(repository.GetCardById("sv3_1"));
            Assert.Null(repository.GetCardById("sv1_404"));
        }

        [Fact]
        public void BadFilterExpressionSurfaces()
        {
            // "HP >>> 1" is a syntax error for a DataTable filter. The parallel query wraps the
            // InvalidExpressionException in an AggregateException, while the synchronous query
            // throws it, or a subtype of it, directly.
            var error = Assert.Throws<AggregateException>(() => Queryable().QueryCardData("HP >>> 1"));
            Assert.IsAssignableFrom<InvalidExpressionException>(error.InnerExceptions[0]);
            Assert.ThrowsAny<InvalidExpressionException>(() => Queryable().QueryCardDataSynchronous("HP >>> 1"));
        }

        [Fact]
        public void SetTableRepositoryLeavesOutRowsWithoutCardNumber()
        {
            DataTable table = CardTables.New();
            CardTables.Add(table, "sv1_1", "0");
            // A blank card number and a DBNull card number both count as missing.
            CardTables.Add(table, "sv1_2", "0", ("EN Card #", " "));
            CardTables.Add(table, "sv1_3", "0", ("EN Card #", DBNull.Value));
            CardDataTable cardTable = new DataTablesCardDataTablesProvider(new[] { table }).GetCardDataTables().Single();

            // All three rows have HP 0, so the filter alone would match each of them. Only sv1_1
            // comes back because rows without a card number are left out of queries, yet the table
            // still holds all three rows.
            Assert.Equal(new[] { "sv1_1" }, Ids(new CardDataTableRepository(cardTable).QueryCardData("HP = 0")));
            Assert.Equal(3, cardTable.Rows.Count());
        }

        [Fact]
        public void SetTableGivesOneRowObjectPerCardId()
        {
            DataTable table = CardTables.New();
            CardTables.Add(table, "sv1_1", "0");
            table.PrimaryKey = new[] { table.Columns["cardID"] };
            var cardTable = new CardDataTable(table, new NullRarityManifest());

            // Two lookups of the same ID return the same CardDataRow object, so each row object is
            // built once and kept. An unknown ID gives null.
            Assert.Same(cardTable.GetCardDataRowById("sv1_1"), cardTable.GetCardDataRowById("sv1_1"));
            Assert.Null(cardTable.GetCardDataRowById("sv1_2"));
        }

        [Fact]
        public void FactoryTakesTheSetIdFromTheTableName()
        {
            // Table sm12_EN gives set sm12, which splits into its letters, sm, as the series and
            // the rest, 12, as the ordinal.
            DataRow row = CardTables.Add(CardTables.New("sm12_EN"), "sm12_4", "0");

            CardDataRow card = new CardDataRowFactory(new NullRarityManifest()).Create(row);

            Assert.Equal("sm12", card.CardSetID);
            Assert.Equal("sm", card.CardSeriesID);
            Assert.Equal("12", card.CardSeriesOrdinal);
        }
    }
}
