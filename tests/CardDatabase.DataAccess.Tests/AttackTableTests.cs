/*
 * Tests how an attack table, built from a ".bytes" action table, ties each attack ID to one slot
 * of a card and reads that slot's values from the card. Each test saves one card to a temporary
 * folder, loads it through QueryableCardDataTablesRepository, and then builds the table with
 * BytesCardActionTableProvider.
 */
using System;
using System.Data;
using CardDatabase.DataAccess;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class AttackTableTests
    {
        /// <summary>
        /// Writes the action rows in the same ".bytes" format that card tables use, with one row
        /// per attack mapping a card and slot to an attack ID.
        /// </summary>
        private static byte[] ActionTableBytes(params (string cardId, int actionIndex, int actionId)[] actions)
        {
            var table = new DataTable("actions_EN");
            table.Columns.Add("cardID", typeof(string));
            table.Columns.Add("actionIndex", typeof(int));
            table.Columns.Add("actionId", typeof(int));
            foreach (var action in actions)
            {
                table.Rows.Add(action.cardId, action.actionIndex, action.actionId);
            }

            return DataTableCustomFormatter.Serialize(table);
        }

        private static CardActionTable LoadActionTable()
        {
            DataTable cards = CardTables.New();
            // Slot 0 carries the "[X]" marker and the "{G}" symbol, so the test can compare plain
            // text with rich text.
            CardTables.Add(cards, "sv1_5", "0",
                ("EN Attack Name", "[X] Whip GX"), ("EN Attack Text", "Discard a {G} Energy."),
                ("EN Cost", "GC"), ("Damage", "30"), ("attackType1", 2), ("attackID0", 501));
            string folder = CardTables.NewFolder();
            CardTables.Save(cards, folder);
            var cardDatabase = new QueryableCardDataTablesRepository(
                new EnglishNonSplitBytesFilesCardDataTablesProvider(folder, new NullRarityManifest()));

            // The single action row points ID 501 at slot 0 of sv1_5, which matches attackID0 on
            // the card.
            return new BytesCardActionTableProvider(ActionTableBytes(("sv1_5", 0, 501)), cardDatabase, "EN").GetCardActionTable();
        }

        [Fact]
        public void AttackRowReadsItsValuesFromTheParentCardSlot()
        {
            CardActionDataRow attack = LoadActionTable().GetActionFromTableById(501);

            Assert.Equal("sv1_5", attack.ParentCard.CardID);
            Assert.Equal("Whip GX", attack.Name);
            // The "[X]" marker is expected to be stripped from Name and to become a sprite tag in
            // RichTextName, and "{G}" to become the grass sprite.
            Assert.Equal("Whip <sprite name=\"gx_atk\" tint=1>", attack.RichTextName);
            Assert.Equal("Discard a {G} Energy.", attack.Text);
            Assert.Equal("Discard a <sprite name=\"grass\" tint=1> Energy.", attack.RichTextText);
            Assert.Equal("GC", attack.Cost);
            Assert.Equal("30", attack.Damage);
            Assert.Equal(2, attack.Type);
        }

        [Fact]
        public void UnknownAttackIdGivesNull()
        {
            Assert.Null(LoadActionTable().GetActionFromTableById(999));
        }

        [Fact]
        public void RepeatedAttackIdFailsWhenTheTableIsBuilt()
        {
            // Two slots of the same card share ID 501; the card source is empty, so only the
            // repeated ID is under test.
            byte[] bytes = ActionTableBytes(("sv1_5", 0, 501), ("sv1_5", 1, 501));
            var provider = new BytesCardActionTableProvider(bytes, new QueryableCardDataTablesRepository(
                new DataTablesCardDataTablesProvider(Array.Empty<DataTable>())), "EN");

            Assert.ThrowsAny<ArgumentException>(() => provider.GetCardActionTable());
        }
    }
}
