/*
 * Pins the exact text of CardNotes and CondensedCardNotes for a creature, a trainer and two energy
 * cards. All of them are built through CardTables.Card as card sv1_1, released 2023-03-31. Each
 * note is compared whole, so any change in wording, order or separators fails these tests.
 */
using System.Globalization;
using CardDatabase.DataAccess;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class NotesTests
    {
        private static CardDataRow Creature(params (string column, object value)[] more)
        {
            var values = new (string column, object value)[]
            {
                ("EN Card Name", "Alolan Raichu ex"), ("HP", 250), ("EN Type", "L"),
                ("EN Attack Name", "Thunder"), ("EN Cost", "LLC"), ("Damage", "180"),
                ("EN Attack Text", "Discard 2 Energy."), ("attackID0", 77),
                ("EN Weakness Type", "F"), ("Weakness Amount", "×2"),
                ("EN Resistance Type", "M"), ("Resistance Amount", "-30"),
                ("EN Evolves From", "Pikachu"), ("baseEvolution", "Pikachu_3, Pichu_12"),
                ("Retreat", 1), ("archetypeID", 10), ("Regulations symbol", "G"),
            };
            // The format string "1x" gives Stage 1 with ex, and both appear in the notes.
            return CardTables.Card("1x", [.. values, .. more]);
        }

        private static CardDataRow Trainer() =>
            CardTables.Card("S", ("EN Card Name", "Professor's Research"), ("EN Attack Text", "Draw 7 cards."));

        [Fact]
        public void CreatureNotes()
        {
            // Only filled attack slots are printed, with the attackID in parentheses after the
            // name. Base evolutions are sorted, stripped of their _number suffix and joined by
            // commas. An empty Evolves Into shows <empty>.
            Assert.Equal(
                "Alolan Raichu ex — 250 HP — [L]\n" +
                "Stage 1 ALOLAN — ex\n" +
                "Format Flags: Stage 1 | ex\n" +
                "\n" +
                "[LLC] Thunder(77): 180\n" +
                "Discard 2 Energy.\n" +
                "\n" +
                "Weakness: Fx2\tResistance: M-30\n" +
                "Evolves From: Pikachu\tBase Evolution: Pichu,Pikachu\tEvolves Into: <empty>\n" +
                "Retreat cost: 1\tPrize Card Value: 2\n" +
                "archetypeID: 10\n" +
                "Regulation Mark: G\n" +
                "Release Date: 03/31/2023\n",
                Creature().CardNotes);
        }

        [Fact]
        public void TrainerAndEnergyNotes()
        {
            // Trainer and energy notes have no HP line. "S", "s" and "e" give Supporter, Special
            // Energy and Basic Energy. The basic energy note has no blank line after its kind and
            // no text block.
            Assert.Equal(
                "Professor's Research\nTrainer - Supporter\n\nFormat Flags: Supporter\n\nDraw 7 cards.\n" +
                "archetypeID: 0\nRelease Date: 03/31/2023\n",
                Trainer().CardNotes);
            Assert.Equal(
                "Jet Energy\nSpecial Energy\n\nFormat Flags: Special Energy\n\nProvides {C}.\n" +
                "archetypeID: 0\nRelease Date: 03/31/2023\n",
                CardTables.Card("s", ("EN Card Name", "Jet Energy"), ("EN Attack Text", "Provides {C}.")).CardNotes);
            Assert.Equal(
                "Basic {W} Energy\nBasic Energy\nFormat Flags: Basic Energy\n\narchetypeID: 0\nRelease Date: 03/31/2023\n",
                CardTables.Card("e", ("EN Card Name", "Basic {W} Energy")).CardNotes);
        }

        [Fact]
        public void ReleaseDateIsMonthDayYearWithSlashesInEveryCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture would print the date with dots, so the expected slashes show the date
            // is formatted with a fixed culture. The finally block restores the culture for later
            // tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.EndsWith("Release Date: 03/31/2023\n", Trainer().CardNotes);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CondensedNotesStopAtTheFirstEmptySlot()
        {
            // Attack slot 3 holds "Hidden" while slot 2 is empty, and Hidden is not printed, so
            // the condensed form stops at the first empty slot. The condensed form also starts
            // with the card ID and leaves out the attack ID.
            Assert.Equal(
                "sv1_1\nAlolan Raichu ex — 250 HP — [L] — Stage 1\nevolvesFrom: Pikachu\n[LLC] Thunder: 180\nDiscard 2 Energy.\n",
                Creature(("EN Attack Name 3", "Hidden")).CondensedCardNotes);
            Assert.Equal(
                "sv1_1\nProfessor's Research — Trainer — Supporter\nDraw 7 cards.\n",
                Trainer().CondensedCardNotes);
        }
    }
}
