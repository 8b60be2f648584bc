/*
 * Covers card format strings, where each character stands for one format flag. They are turned
 * into CardFormatFlags through the manifest and two builders. The tests also check equality,
 * hashing, ordering and names of flag sets, the exactly-one-of check, and how CardStageFactory
 * picks a stage from the flags. Characters come from FormatCharsProvider and flag numbers from
 * FormatFlagsProvider, and the tests check that both map to the same manifest bits.
 */
using System;
using System.Collections.Generic;
using CardDatabase.DataAccess;
using CardDatabase.DataAccess.CardFormat;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class FormatTests
    {
        [Fact]
        public void CardFormatStringGivesNamedFlagsAndStage()
        {
            // The helper stores this string in "EN Format". "0" reads as the Basic stage, and the
            // ex character adds the ex flag, which prints after the stage.
            CardDataRow card = CardTables.Card("0" + FormatCharsProvider.Default.ex);

            Assert.Equal("Basic Stage | ex", card.CardFormatFlags.ToString());
            Assert.Equal(CardStageFactory.Default.Basic, card.CardStage);
            Assert.Equal("Basic Stage", card.CardStage.ToString());
        }

        [Fact]
        public void UnknownFormatCharacterRaises()
        {
            CardDataRow card = CardTables.Card("0#");

            // Creating the card does not throw, so the format is parsed only when the property is
            // read; that is where the unknown '#' raises.
            Assert.Throws<KeyNotFoundException>(() => card.CardFormatFlags);
        }

        private static readonly CardFormatManifest Manifest = CardFormatManifest.Default;

        [Fact]
        public void BitArrayBuilderCachesAndRejectsNull()
        {
            var builder = new CardFormatBitArrayFlagsBuilder(Manifest);

            // The bit-array builder returns the same object for a repeated string, gives the
            // shared Empty for an all-blank string and throws on null.
            Assert.Same(builder.Build("0x"), builder.Build("0x"));
            Assert.Same(CardFormatFlags.Empty, builder.Build("  "));
            Assert.Throws<ArgumentNullException>(() => builder.Build(null));
        }

        [Fact]
        public void FlagsFromFlagsNamesAndCharactersAreEqualAndCompareByNumber()
        {
            // Flags 29 and 1 are the ones named Basic Stage and ex, so both sets hold the same
            // bits. The cast shows that a bit-array result built from "x0" also converts to an
            // equal CardFormatFlags.
            var fromFlags = new CardFormatFlags(new FormatFlag[] { 29, 1 }, Manifest);
            var fromNames = new CardFormatFlags(new[] { "Basic Stage", "ex" }, Manifest);

            Assert.Equal(fromFlags, fromNames);
            Assert.True(fromFlags == (CardFormatFlags)CardFormatBitArrayFlagsBuilder.Default.Build("x0"));
            Assert.Equal(fromFlags.GetHashCode(), fromNames.GetHashCode());
            // Sets compare as the number formed by their bits, so flag 3 alone (8) outranks flags
            // 0, 1 and 2 together (7). Any set sorts after null.
            Assert.True(new CardFormatFlags((FormatFlag)3, Manifest).CompareTo(new CardFormatFlags(new FormatFlag[] { 0, 1, 2 }, Manifest)) > 0);
            Assert.True(fromFlags.CompareTo(null) > 0);
            // Names are joined with " | ", and a flag the manifest cannot name prints as <unknown>
            // followed by its number.
            Assert.Equal("Stage 2 | <unknown> (40)", new CardFormatFlags(new FormatFlag[] { 3, 40 }, Manifest).ToString());
        }

        [Fact]
        public void HasExactlyOneOf()
        {
            FormatFlag[] stages = FormatFlagsProvider.Default.GetFormatFlagsRepresentingCardStages();

            // "x1" holds one stage flag, returned as Stage1. "01" holds two, so the check fails
            // and the out value is reset to default. "x" holds none.
            Assert.True(CardFormatBitArrayFlagsBuilder.Default.Build("x1").HasExactlyOneOf(stages, out FormatFlag stage));
            Assert.Equal(FormatFlagsProvider.Default.Stage1, stage);
            Assert.False(CardFormatBitArrayFlagsBuilder.Default.Build("01").HasExactlyOneOf(stages, out stage));
            Assert.Equal(default(FormatFlag), stage);
            Assert.False(CardFormatBitArrayFlagsBuilder.Default.Build("x").HasExactlyOneOf(stages, out _));
        }

        [Fact]
        public void FlagsBuilderDropsRepeatedCharacters()
        {
            var builder = new CardFormatFlagsBuilder(Manifest);

            // This builder treats repeated characters as one, gives Empty for null and throws
            // KeyNotFoundException for an unknown character.
            Assert.Equal(builder.Build("0"), builder.Build("000"));
            Assert.Equal("Basic Stage", builder.Build("00").ToString());
            Assert.Same(CardFormatFlags.Empty, builder.Build(null));
            Assert.Throws<KeyNotFoundException>(() => builder.Build("#"));
        }

        [Fact]
        public void CharsAndFlagsProvidersAgreeAndUnknownNamesRaise()
        {
            Assert.Equal(37, Manifest.FormatsCount);
            // The manifest's bit for a character matches the flag of the same meaning, shown here
            // for VSTAR and ItemPokemon. An unknown name gives false, ArgumentOutOfRangeException
            // or KeyNotFoundException, depending on which lookup is used.
            Assert.Equal((int)FormatFlagsProvider.Default.VSTAR, Manifest.GetBitIndex(FormatCharsProvider.Default.VStar));
            Assert.Equal((int)FormatFlagsProvider.Default.ItemPokemon, Manifest.GetBitIndex(FormatCharsProvider.Default.ItemPokemon));
            Assert.False(FormatCharsProvider.Default.TryGetFormatChar("Nope", out _));
            Assert.Throws<ArgumentOutOfRangeException>(() => FormatFlagsProvider.Default.GetFlagByDisplayName("Nope"));
            Assert.Throws<KeyNotFoundException>(() => new CardFormatFlags(new[] { "Nope" }, Manifest));
        }

        [Fact]
        public void StageFactoryNeedsExactlyOneStageFlag()
        {
            var factory = CardStageFactory.Default;

            // A stage needs exactly one stage flag. "^G" gives VMax, while "0^" has two stage
            // flags and "G" has none, and both of those give None.
            Assert.Equal(factory.VMax, factory.Create(CardFormatBitArrayFlagsBuilder.Default.Build("^G")));
            Assert.Equal(CardStage.None, factory.Create(CardFormatBitArrayFlagsBuilder.Default.Build("0^")));
            Assert.Equal(CardStage.None, factory.Create(CardFormatBitArrayFlagsBuilder.Default.Build("G")));
            Assert.NotEqual(factory.Basic, factory.Stage1);
        }

        [Fact]
        public void NoneEqualsAnyFlaglessStageAndSortsFirst()
        {
            // A stage built with null flags equals None whatever its name, hashes the same and
            // compares as equal. None sorts before Basic, and Stage 2 sorts after Stage 1.
            var flagless = new CardStage(null, "nothing");

            Assert.Equal(CardStage.None, flagless);
            Assert.True(CardStage.None == CardStageFactory.Default.None);
            Assert.Equal(CardStage.None.GetHashCode(), flagless.GetHashCode());
            Assert.Equal(0, CardStage.None.CompareTo(flagless));
            Assert.True(CardStage.None.CompareTo(CardStageFactory.Default.Basic) < 0);
            Assert.True(CardStageFactory.Default.Stage2.CompareTo(CardStageFactory.Default.Stage1) > 0);
        }
    }
}
