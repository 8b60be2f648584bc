/*
 * Tests the parsed fields of CardDataRow through rows built by the CardTables helper, whose string
 * argument holds format characters such as "0" (Basic Stage) and "I" (Item). The tests cover the
 * card number and main-set membership, typing and energy sort index, variant and holo kind,
 * craftable dates measured against a supplied clock, promo detection, attack slots, prize value,
 * and rarity lookup through RarityManifest and NullRarityManifest.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CardDatabase.DataAccess;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class CardDataRowTests
    {
        [Fact]
        public void NumberDenominatorAndMainSetMembership()
        {
            // The letter suffix is dropped ("078a" gives 78) and the slash is stripped from the
            // denominator; 78 of 78 counts as undernumbered, while 79 of 78 does not.
            CardDataRow card = CardTables.Card("0", ("EN Card #", "078a"), ("EN Expansion Denominator", "/78"));
            CardDataRow over = CardTables.Card("0", ("EN Card #", "79"), ("EN Expansion Denominator", "/78"));
            CardDataRow holo = CardTables.Card("0", ("EN Card #", "78"), ("EN Expansion Denominator", "/78"), ("variant", (uint)CardVariant.ParallelHolo));

            Assert.Equal(78, card.CardNumber);
            Assert.Equal(78, card.ExpansionDenominator);
            Assert.True(card.IsUndernumbered);
            Assert.True(card.IsPartOfMainSet("sv1", 78));
            // Membership is expected to fail with a different count (80), for a number above the
            // denominator (79), and for a parallel holo.
            Assert.False(card.IsPartOfMainSet("sv1", 80));
            Assert.False(over.IsUndernumbered);
            Assert.False(over.IsPartOfMainSet("SV1", 78));
            Assert.False(holo.IsPartOfMainSet("SV1", 78));
            // A denominator that isn't a plain "/number", such as "78.0", is expected to read as
            // 0.
            Assert.Equal(0, CardTables.Card("0", ("EN Expansion Denominator", "78.0")).ExpansionDenominator);
        }

        [Fact]
        public void TypingAndEnergySortIndex()
        {
            CardDataRow fire = CardTables.Card("0", ("EN Type", "R"));
            Assert.Equal("R", fire.CardTyping);
            // Fire typing "R" sorts at index 1; a basic Energy takes its index from the symbol in
            // its name ({W} gives 2), the "es" format gives 11 for the same name, and an Item with
            // no typing gives -1.
            Assert.Equal(1, fire.EnergySortIndex);
            Assert.Equal(2, CardTables.Card("e", ("EN Card Name", "Basic {W} Energy")).EnergySortIndex);
            Assert.Equal(11, CardTables.Card("es", ("EN Card Name", "Basic {W} Energy")).EnergySortIndex);
            Assert.Equal(-1, CardTables.Card("I").EnergySortIndex);
        }

        [Fact]
        public void VariantHoloKindWeaknessAndResistance()
        {
            // The variant column is a flag set, so Poké Ball plus the parallel-holo bit makes a
            // parallel holo of kind PokeBall.
            CardDataRow card = CardTables.Card("0",
                ("variant", (uint)(CardVariant.PokeBallParallelHolo | CardVariant.ParallelHolo)),
                ("Weakness Amount", "×2"), ("Resistance Amount", "-30"));

            Assert.True(card.IsParallelHolo);
            Assert.Equal(ParallelHoloVariant.PokeBall, card.ParallelHoloVariant);
            Assert.Equal(ParallelHoloVariant.Unknown, CardTables.Card("0").ParallelHoloVariant);
            // Alternate alone is not a parallel holo, and a card with no variant has the kind
            // Unknown.
            Assert.False(CardTables.Card("0", ("variant", (uint)CardVariant.Alternate)).IsParallelHolo);
            // Amounts keep only their digits: "×2" gives 2 and "-30" gives 30, while a missing
            // weakness gives 0.
            Assert.Equal(2, card.WeaknessAmount);
            Assert.Equal(30, card.ResistanceAmount);
            Assert.Equal(0, CardTables.Card("0").WeaknessAmount);
        }

        [Fact]
        public void CraftableFollowsTheClockAndTheSentinelDate()
        {
            // The craftable date is stored as Unix seconds in a long column.
            DataRow row = CardTables.Add(CardTables.New(), "sv1_1", "0", ("CraftableDateUnixTime", 1700000000L));
            var factory = new CardDataRowFactory(new NullRarityManifest());
            DateTimeOffset craftableDate = DateTimeOffset.FromUnixTimeSeconds(1700000000);

            // The factory's clock delegate decides Craftable: one second before the date gives
            // false, and the date itself gives true.
            Assert.False(factory.Create(row, () => craftableDate.AddSeconds(-1)).Craftable);
            Assert.True(factory.Create(row, () => craftableDate).Craftable);
            Assert.Equal(craftableDate, factory.Create(row).CraftableDate);
            Assert.True(factory.Create(row).IsEverCraftable);

            // A sentinel far-future date marks a card that never becomes craftable, so both
            // IsEverCraftable and Craftable are false.
            long sentinel = new DateTimeOffset(9999, 12, 31, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
            CardDataRow never = CardTables.Card("0", ("CraftableDateUnixTime", sentinel));
            Assert.False(never.IsEverCraftable);
            Assert.False(never.Craftable);
        }

        [Fact]
        public void PromoFromFlagOrSetSuffix()
        {
            // Promo status comes either from the set suffix (here "SWSHBSP") or from the 'o'
            // format character, which the built-in list gives to Promo.
            Assert.True(CardTables.Card("0", ("Set Suffix", "SWSHBSP")).IsPromo);
            Assert.True(CardTables.Card("0o").IsPromo);
            Assert.False(CardTables.Card("0").IsPromo);
        }

        [Fact]
        public void ActionInfosSkipEmptySlots()
        {
            // Slot 0 holds a full attack and slot 2 holds only text; slot 1 is left empty.
            CardDataRow card = CardTables.Card("0",
                ("EN Attack Name", "Tackle"), ("EN Cost", "C"), ("Damage", "10"), ("attackID0", 7),
                ("EN Attack Text 3", "Heal 30 damage."), ("attackID2", 9));

            CardDataRow.ActionInfo[] actions = card.GetActionInfos().ToArray();

            // The empty slot is skipped, so two infos come back; the text-only slot has no name,
            // cost or damage and counts as an implicit action.
            Assert.Equal(2, actions.Length);
            Assert.Equal(new CardDataRow.ActionInfo("Tackle", "Tackle", null, null, "C", "10", 7), actions[0]);
            Assert.Equal(new CardDataRow.ActionInfo(null, null, "Heal 30 damage.", "Heal 30 damage.", null, null, 9), actions[1]);
            Assert.True(actions[1].IsImplicitAction);
        }

        [Fact]
        public void PrizeCardValueFollowsTheRuleFlags()
        {
            // Items and basic Energy give 0 prizes; "^v" (VMAX with VSTAR) gives 3, "0x" (a Basic
            // ex) gives 2, and a plain Basic gives 1. An Item-Pokemon ('K') counts as 1, except
            // for Robo Substitute, which gives 0.
            Assert.Equal(0, CardTables.Card("I").CalculatePrizeCardValue());
            Assert.Equal(0, CardTables.Card("e").CalculatePrizeCardValue());
            Assert.Equal(3, CardTables.Card("^v").CalculatePrizeCardValue());
            Assert.Equal(2, CardTables.Card("0x").CalculatePrizeCardValue());
            Assert.Equal(1, CardTables.Card("0").CalculatePrizeCardValue());
            Assert.Equal(1, CardTables.Card("0K").CalculatePrizeCardValue());
            Assert.Equal(0, CardTables.Card("0K", ("EN Card Name", "Robo Substitute")).CalculatePrizeCardValue());
        }

        /// <summary>
        /// Feeds fixed definitions to RarityManifest so that each test picks its own rarities.
        /// </summary>
        private sealed class Rarities : IRarityDefinitionsProvider
        {
            private readonly RarityDefinition[] definitions;

            public Rarities(params RarityDefinition[] definitions) => this.definitions = definitions;

            public IEnumerable<RarityDefinition> GetRarityDefinitions() => definitions;
        }

        [Fact]
        public void RarityManifestLooksUpByCodeAndInternalName()
        {
            var common = new RarityDefinition("C", "Common", 5);
            // The manifest returns the same instance for a lookup by code and by internal name.
            // For an unknown code the Try form returns false and the plain form throws
            // KeyNotFoundException; a repeated code throws ArgumentException at construction.
            var manifest = new RarityManifest(new Rarities(common, new RarityDefinition("R", "Rare", 9)));

            Assert.Same(common, manifest.GetRarityFromCode("C"));
            Assert.Same(common, manifest.GetRarityFromInternalName("Common"));
            Assert.False(manifest.TryGetRarityFromCode("UR", out _));
            Assert.Throws<KeyNotFoundException>(() => manifest.GetRarityFromCode("UR"));
            Assert.Throws<ArgumentException>(() => new RarityManifest(new Rarities(common, new RarityDefinition("C", "Other", 1))));
        }

        [Fact]
        public void CardRarityAndSortValueComeFromTheManifest()
        {
            var manifest = new RarityManifest(new Rarities(new RarityDefinition("C", "Common", 5)));
            DataRow row = CardTables.Add(CardTables.New(), "sv1_1", "0", ("variant", (uint)CardVariant.ParallelHolo), ("Dust Rarity Code", "D"));

            CardDataRow card = new CardDataRowFactory(manifest).Create(row);

            // Variant value 1 (ParallelHolo) adds 1/9 to the rarity order 5.
            Assert.Equal(5 + 1 / 9f, card.RaritySortValue);
            Assert.Equal("(C, 5)", card.Rarity.ToString());
            Assert.Equal("D", card.Rarity.DustRarityCode);
            // An unknown code ("UR") still yields a rarity, but with client sort order
            // int.MaxValue, so it sorts last.
            Assert.Equal(int.MaxValue, new CardDataRowFactory(manifest).Create(
                CardTables.Add(CardTables.New(), "sv1_2", "0", ("Loc Rarity Code", "UR"))).Rarity.ClientSortOrder);
        }

        [Fact]
        public void NullRarityManifestSortsLastAndHasNoRarities()
        {
            // With NullRarityManifest the sort value is int.MaxValue as a float, and a lookup by
            // code throws InvalidOperationException instead of KeyNotFoundException.
            Assert.Equal((float)int.MaxValue, CardTables.Card("0").RaritySortValue);
            Assert.Throws<InvalidOperationException>(() => new NullRarityManifest().GetRarityFromCode("C"));
        }
    }
}
