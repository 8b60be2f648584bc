/*
 * Covers how sets and cards are put in order. Set comparers are driven by the file snapshot,
 * built-in snapshot and legacy sort-order providers. Card and set IDs are parsed into series, set,
 * number and holo variant, and set ordinals get numeric values for comparison. The tests also
 * cover the comparers for card IDs, variants, chronological order and data-driven card order. Two
 * tests switch the current culture to German and restore it afterwards, to show that dates are
 * read the same in any culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CardDatabase.DataAccess;
using CardDatabase.DataAccess.Comparers;
using CardDatabase.DataAccess.Providers;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class OrderingTests
    {
        [Fact]
        public void FileSnapshotOrdersSetsAsTheBuiltInSnapshot()
        {
            string[] sets = { "SV1", "SM12", "sv2", "XX9" };

            // Set names are matched without regard to case (sv2 next to SV1), and the unknown set
            // XX9 goes last. The file-backed provider must give the same order as the built-in
            // one.
            var fromFile = sets.OrderBy(set => set, new CardSetComparer(new FileSnapshotSortOrderProvider())).ToArray();
            var builtIn = sets.OrderBy(set => set, new CardSetComparer(new SnapshotSortOrderProvider())).ToArray();

            Assert.Equal(new[] { "SM12", "SV1", "sv2", "XX9" }, fromFile);
            Assert.Equal(builtIn, fromFile);
            Assert.True(new FileSnapshotSortOrderProvider().TryGetCardSeriesSortOrder("sm", out int series));
            Assert.Equal(11, series);
            // An unknown set gives false and an out value of 0.
            Assert.False(new FileSnapshotSortOrderProvider().TryGetCardSetSortOrder("XX9", out int unknown));
            Assert.Equal(0, unknown);
        }
    
        [Fact]
        public void CardIdParsesIntoSeriesSetNumberAndHoloVariant()
        {
            CardInSetInfo card = CardInSetInfo.Create("SM1_12_ph2");

            // SM1_12_ph2 splits into series SM, set SM1, number 12, and holo variant ph with
            // suffix 2. An ID with no holo part gives null.
            Assert.Equal(("SM", "SM1", 12, "ph", "2"), (card.SeriesName, card.SetName, card.CardNumber, card.ParallelHoloVariant.VariantCode, card.ParallelHoloVariant.Suffix));
            Assert.Null(CardInSetInfo.Create("sm1_12").ParallelHoloVariant);
            // Some prefixes belong to a series other than their letters: RSV and ZSV sets go to
            // SV, and GUM goes to SM. EC's series depends on the card number: 20 gives SM, 8 gives
            // BW and 60 gives EC. A ph suffix of 1 is refused.
            Assert.Equal(("SV", "RSV10-5"), (CardInSetInfo.Create("rsv10-5_3").SeriesName, CardInSetInfo.Create("rsv10-5_3").SetName));
            Assert.Equal("SV", CardInSetInfo.Create("ZSV10-5_3").SeriesName);
            Assert.Equal("SM", CardInSetInfo.Create("GUM_5").SeriesName);
            Assert.Equal(("SM", "EC"), (CardInSetInfo.Create("EC_20").SeriesName, CardInSetInfo.Create("EC_20").SetName));
            Assert.Equal("BW", CardInSetInfo.Create("EC_8").SeriesName);
            Assert.Equal("EC", CardInSetInfo.Create("EC_60").SeriesName);
            Assert.Throws<FormatException>(() => CardInSetInfo.Create("SM1_12_ph1"));
        }

        [Fact]
        public void SetIdSplitsAndCardSetsCompareByValue()
        {
            CardSetInfo set = CardSetInfo.Create("XY10-5");

            // The series is the leading letters, and the ordinal is the rest, kept as text (10-5).
            Assert.Equal(("XY", "10-5"), (set.SeriesName, set.SeriesOrdinal));
            Assert.Equal("SV", CardSetInfo.Create("RSV10-5").SeriesName);
            // CardSet compares by value, including a null ordinal, and works as a hash set key.
            // Equals(null) is false.
            Assert.Equal(new CardSet("SV", "SV1", "1"), new CardSet("SV", "SV1", "1"));
            Assert.True(new CardSet("SV", "SV1", "1") != new CardSet("SV", "SV1", "BSP"));
            Assert.False(new CardSet("SV", "SV1", "1").Equals(null));
            Assert.Contains(new CardSet("SV", "SV1", null), new HashSet<CardSet> { new CardSet("SV", "SV1", null) });
        }

        [Fact]
        public void CardIdsOrderBySetNumberThenHoloKind()
        {
            string[] ids = { "sv2_1", "sv1_10", "sv1_2_mph", "sv1_2_ph", "sv1_2", "sv1_2_sph" };

            // Cards order by set, then by card number as a number (2 before 10), then by holo
            // kind: none, ph, sph, mph.
            Assert.Equal(new[] { "sv1_2", "sv1_2_ph", "sv1_2_sph", "sv1_2_mph", "sv1_10", "sv2_1" }, ids.OrderBy(id => id, new CardIdComparer()));
        }

        [Fact]
        public void LegacySetOrderKeepsHalfSetsAndGumInTheirSeries()
        {
            string[] sets = { "XX1", "SV9", "SM10", "SV8-5", "GUM", "SV8", "SM9" };

            // The legacy order keeps GUM between SM9 and SM10 and SV8-5 between SV8 and SV9, and
            // puts the unknown XX1 last.
            Assert.Equal(new[] { "SM9", "GUM", "SM10", "SV8", "SV8-5", "SV9", "XX1" },
                sets.OrderBy(set => set, new CardSetComparer(new LegacySortOrderProvider())));
        }

        [Fact]
        public void SetOrdinalValues()
        {
            var parser = new SetOrdinalComparisonValueParser();

            // A letter suffix gives a value just above the number, and -5 adds .5. bsp and ALT
            // give 100 and 150, and an empty string gives -1. Letters alone throw FormatException.
            Assert.InRange(parser.ParseSetOrdinalComparisonValue("9A"), 9.01f, 9.99f);
            Assert.Equal(10.5f, parser.ParseSetOrdinalComparisonValue("10-5"));
            Assert.Equal(100f, parser.ParseSetOrdinalComparisonValue("bsp"));
            Assert.Equal(150f, parser.ParseSetOrdinalComparisonValue("ALT"));
            Assert.Equal(-1f, parser.ParseSetOrdinalComparisonValue(""));
            Assert.Throws<FormatException>(() => parser.ParseSetOrdinalComparisonValue("AB"));
            Assert.Throws<FormatException>(() => parser.ParseSetOrdinalComparisonValue("A"));
        }

        private static CardDataRow Card(string tableName, string cardId, params (string column, object value)[] values) =>
            new CardDataRowFactory(new NullRarityManifest()).Create(CardTables.Add(CardTables.New(tableName), cardId, "0", values));

        [Fact]
        public void VariantComparerPutsStandardFirst()
        {
            CardDataRow standard = Card("sv1_EN", "sv1_9");
            CardDataRow holo = Card("sv1_EN", "sv1_1_ph", ("variant", (uint)CardVariant.ParallelHolo));

            // A standard card comes before a parallel holo whatever the numbers (sv1_9 before
            // sv1_1_ph). Between two standard cards, the lower number comes first.
            Assert.True(new CardVariantComparer().Compare(standard, holo) < 0);
            Assert.True(new CardVariantComparer().Compare(Card("sv1_EN", "sv1_1"), standard) < 0);
        }

        [Fact]
        public void ChronologicalComparerSkipsDatesForEcAndOrdersHoloKinds()
        {
            var comparer = new CardDataRowChronologicalComparer(new SnapshotSortOrderProvider());
            CardDataRow energy = Card("ec_EN", "ec_1", ("Release Date", "2024-01-01"));
            CardDataRow pokeBall = Card("sv1_EN", "sv1_3_sph", ("variant", (uint)CardVariant.PokeBallParallelHolo));
            CardDataRow regular = Card("sv1_EN", "sv1_3_ph", ("variant", (uint)CardVariant.ParallelHolo));

            // The ec card comes before the sv1 holo despite its later release date, so dates are
            // not used for ec. A later-dated sv2 card still comes after it, and within one card ph
            // comes before sph.
            Assert.True(comparer.Compare(energy, regular) < 0);
            Assert.True(comparer.Compare(Card("sv2_EN", "sv2_1", ("Release Date", "2024-01-01")), regular) > 0);
            Assert.True(comparer.Compare(regular, pokeBall) < 0);
            Assert.Equal(0, comparer.Compare(regular, regular));
        }

        [Fact]
        public void ChronologicalComparerReadsReleaseDatesAlikeInEveryCulture()
        {
            var comparer = new CardDataRowChronologicalComparer(new SnapshotSortOrderProvider());
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Under German culture, 03/31/2023 is still read as month/day/year, so sv1_1 is
                // later than sv2_1, dated 02/01/2023.
                Assert.True(comparer.Compare(Card("sv1_EN", "sv1_1", ("Release Date", "03/31/2023")), Card("sv2_EN", "sv2_1", ("Release Date", "02/01/2023"))) > 0);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The stub data source uses the part of each ID before the underscore as its set ID; the
        /// number and variant code are supplied per ID.
        /// </summary>
        private sealed class VariantData : ICardVariantComparisonDataProvider
        {
            private readonly Dictionary<string, CardVariantComparisonDataDto> data = new Dictionary<string, CardVariantComparisonDataDto>();

            public VariantData Add(string cardId, int cardNumber, string variantCode)
            {
                data[cardId] = new CardVariantComparisonDataDto { CardId = cardId, CardSetId = cardId.Split('_')[0], CardNumber = cardNumber, VariantCode = variantCode };
                return this;
            }

            public bool TryGetCardVariantComparisonDataByCardId(string cardId, out CardVariantComparisonDataDto cardVariantComparisonData) =>
                data.TryGetValue(cardId, out cardVariantComparisonData);
        }

        [Fact]
        public void DataDrivenComparerOrdersBySetNumberThenVariant()
        {
            var data = new VariantData()
                .Add("sv2_1", 1, "std").Add("sv1_10", 10, "std").Add("sv1_5_ph", 5, "ph").Add("sv1_5", 5, "std")
                .Add("sv1_200", 5, "alt").Add("sv1_7", 7, "std").Add("sv1_7_x", 7, "xyz");
            var comparer = new DataDrivenCardIdComparer(data, new CardSetComparer(new SnapshotSortOrderProvider()));
            string[] ids = { "sv2_1", "sv1_200", "sv1_10", "sv1_5_ph", "sv1_5", null };

            // null sorts first. The test expects sv1_200, which carries number 5 and code alt,
            // after sv1_10.
            Assert.Equal(new[] { null, "sv1_5", "sv1_5_ph", "sv1_10", "sv1_200", "sv2_1" }, ids.OrderBy(id => id, comparer));
            // Empty and null compare equal, and an ID with no data (zz_1) sorts after a known one.
            // An unknown variant code (xyz) on the same number throws InvalidOperationException.
            Assert.Equal(0, comparer.Compare("", null));
            Assert.True(comparer.Compare("zz_1", "sv1_5") > 0);
            Assert.Throws<InvalidOperationException>(() => comparer.Compare("sv1_7", "sv1_7_x"));
        }

        [Fact]
        public void ShortVariantStrings()
        {
            // PokeBallParallelHolo combined with ThemeDeck still gives sph, while ParallelHolo
            // combined with OP throws ArgumentOutOfRangeException.
            Assert.Equal("ph", CardVariant.ParallelHolo.GetShortVariantString());
            Assert.Equal("sph", (CardVariant.PokeBallParallelHolo | CardVariant.ThemeDeck).GetShortVariantString());
            Assert.Throws<ArgumentOutOfRangeException>(() => (CardVariant.ParallelHolo | CardVariant.OP).GetShortVariantString());
        }
    }
}
