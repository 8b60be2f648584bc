/*
 * Checks the strings and hashes that link printings of one card. ArchetypeStringGenerator builds a
 * key from name, type, HP, weakness and attacks, and UniqueAttackIDStringGenerator builds a
 * per-attack ID. DeterministicHashValueGenerator hashes either one with MurMurHash3. The same data
 * fed in as a DataRow, a CardDataRow or a DataRowArchetypeStringSource must give the same key and
 * hash.
 */
using System.Data;
using CardDatabase.DataAccess;
using CardDatabase.DataAccess.Utilities;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class HashTests
    {
        private static readonly DeterministicHashValueGenerator Hashes =
            new DeterministicHashValueGenerator(new UniqueAttackIDStringGenerator(), new ArchetypeStringGenerator());

        private static DataRow Printing(string tableName, string cardId, params (string column, object value)[] more)
        {
            // These base values are shared by every printing. The extra values are added after
            // them, so an extra entry overrides the same column set here.
            var values = new (string column, object value)[]
            {
                ("EN Card Name", "Pikachu"), ("EN Type", "L"), ("HP", 60),
                ("EN Weakness Type", "F"), ("Weakness Amount", "×2"),
                ("EN Attack Name", "Gnaw"), ("Damage", "20×"), ("EN Attack Text", "Flip a coin."),
            };
            return CardTables.Add(CardTables.New(tableName), cardId, "0", [.. values, .. more]);
        }

        private static string Archetype(DataRow row) => new ArchetypeStringGenerator().GenerateUniqueArchetypeString(row);

        [Fact]
        public void PrintingsWithTheSameStatsShareArchetypeAndHash()
        {
            DataRow first = Printing("sv1_EN", "sv1_1");
            // A different set, ID, rarity and variant do not enter the key, so this reprint must
            // match the first printing.
            DataRow reprint = Printing("sv2_EN", "sv2_40", ("Loc Rarity Code", "R"), ("variant", (uint)CardVariant.ParallelHolo));
            CardDataRow card = new CardDataRowFactory(new NullRarityManifest()).Create(reprint);

            // Worked key: type L, name, HP 60, weakness F with ×2 written as 2, attack Gnaw, then
            // dmg1 to dmg4, with the first damage 20× written as 20x and the empty slots blank.
            // The attack text is not part of the key.
            Assert.Equal("LPikachu60F2Gnawdmg1=20xdmg2=dmg3=dmg4=", Archetype(first));
            Assert.Equal(Archetype(first), card.GetArchetypeString());
            Assert.Equal(Archetype(first), new ArchetypeStringGenerator().GenerateUniqueArchetypeString(new DataRowArchetypeStringSource(reprint)));
            int hash = Hashes.GenerateArchetypeHashValue(first);
            Assert.Equal(hash, Hashes.GenerateArchetypeHashValue(card));
            Assert.Equal(hash, Hashes.GenerateArchetypeHashValue(new DataRowArchetypeStringSource(reprint)));
            // The archetype hash is MurMurHash3 of the key string itself.
            Assert.Equal(hash, new MurMurHash3Generator().GenerateHashValue(Archetype(first)));
            // HP 70 changes the key, and so it changes the hash.
            Assert.NotEqual(hash, Hashes.GenerateArchetypeHashValue(Printing("sv1_EN", "sv1_2", ("HP", 70))));
        }

        [Fact]
        public void WeaknessSignsGiveOneKey()
        {
            // A weakness written with x or with × gives the same key.
            Assert.Equal(Archetype(Printing("sv1_EN", "sv1_1", ("Weakness Amount", "x2"))), Archetype(Printing("sv1_EN", "sv1_1")));
        }

        [Fact]
        public void ExceptionalCardsGetTheirSuffixes()
        {
            DataRow dynamotor = Printing("sv1_EN", "sv1_1", ("EN Card Name", "Eelektrik"), ("EN Attack Name", "Dynamotor"),
                ("EN Attack Text", "Attach a Basic <sprite name=\"lightning\" tint=1> Energy card."));
            DataRow plain = Printing("sv1_EN", "sv1_1", ("EN Card Name", "Eelektrik"), ("EN Attack Name", "Dynamotor"),
                ("EN Attack Text", "Attach a Basic Energy card."));

            // Dynamotor text containing the lightning sprite tag adds _BasicEnergyVersion, while
            // the plain text keeps the normal ending. Cards me6_94 and me6_95 get _Left and
            // _Right.
            Assert.EndsWith("_BasicEnergyVersion", Archetype(dynamotor));
            Assert.EndsWith("dmg4=", Archetype(plain));
            Assert.EndsWith("_Left", Archetype(Printing("me6_EN", "me6_94")));
            Assert.EndsWith("_Right", Archetype(Printing("me6_EN", "me6_95")));
        }

        private sealed class Attack : IAttackHashValueSource
        {
            public string CardId => "A3_002";
            public int AttackIndex => 2;
        }

        [Fact]
        public void AttackIdStringAndHash()
        {
            DataRow row = Printing("a3_EN", "A3_002");

            // The attack ID is the card ID, then "_a", then the attack index. It comes out the
            // same from the interface and from a row plus an index.
            Assert.Equal("A3_002_a2", new UniqueAttackIDStringGenerator().GenerateUniqueAttackIDString(new Attack()));
            Assert.Equal("A3_002_a2", new UniqueAttackIDStringGenerator().GenerateUniqueAttackIDString(row, 2));
            int hash = new MurMurHash3Generator().GenerateHashValue("A3_002_a2");
            Assert.Equal(hash, Hashes.GenerateAttackHashValue(new Attack()));
            Assert.Equal(hash, Hashes.GenerateAttackHashValue(new CardDataRowFactory(new NullRarityManifest()).Create(row), 2));
            // Index 1 gives a different string, and so a different hash.
            Assert.NotEqual(hash, Hashes.GenerateAttackHashValue(row, 1));
        }

        [Fact]
        public void SearchTextDropsAccentsAndCase()
        {
            var normalizer = new SearchTextNormalizer();

            // The text is trimmed, lowercased and stripped of accents, and null gives an empty
            // string.
            Assert.Equal("pokemon flabebe", normalizer.Normalize("  Pokémon FLABÉBÉ "));
            Assert.Equal(string.Empty, normalizer.Normalize(null));
        }
    }
}
