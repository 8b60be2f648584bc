/*
 * Checks the column schema and the .bytes round trip. Tables built with the schema's columns are
 * written by DataTableCustomFormatter through CardTables.Save and read back by
 * BytesCardDataTableProvider. The reader must keep the table name, column types, values and nulls,
 * and must refuse a file that repeats a card ID.
 */
using System;
using System.Data;
using System.Linq;
using CardDatabase.DataAccess;
using Xunit;

namespace CardDatabase.DataAccess.Tests
{
    public class CardFileTests
    {
        [Fact]
        public void SchemaAddsLocalizedColumnsOnlyForOtherLanguages()
        {
            var provider = new NecessaryDataColumnsProvider();
            string[] english = provider.GetDataColumns("EN").Select(column => column.ColumnName).ToArray();
            string[] french = provider.GetDataColumns("fr").Select(column => column.ColumnName).ToArray();

            // The English schema has no repeated column names and no FR columns.
            Assert.Equal(english.Length, english.Distinct().Count());
            Assert.DoesNotContain(english, name => name.StartsWith("FR "));
            Assert.Equal(new[]
            {
                "FR Card Name", "FR Attack Name", "FR Attack Name 2", "FR Attack Name 3", "FR Attack Name 4",
                "FR Attack Text", "FR Attack Text 2", "FR Attack Text 3", "FR Attack Text 4",
            }, french.Except(english));
            // A non-English code adds exactly these nine localized columns, in this order, on top
            // of the English ones. A lowercase "fr" still yields "FR " names.
            Assert.Equal(english.Length + 9, french.Length);
        }

        [Fact]
        public void TableWrittenToFileReadsBackWithNameTypesValuesAndNulls()
        {
            DataTable table = CardTables.New();
            // The uint, byte and DBNull values check that typed columns and nulls survive the
            // file.
            CardTables.Add(table, "sv1_7", "0", ("HP", 70), ("EN Attack Name", "Tackle"), ("variant", 1u), ("category", (byte)2), ("longFormID", DBNull.Value));
            string path = CardTables.Save(table, CardTables.NewFolder());

            CardDataTable read = new BytesCardDataTableProvider(path, new NullRarityManifest()).GetCardDataTable();

            // The table name comes back as written, and the set ID is its part before the
            // underscore.
            Assert.Equal("sv1_EN", read.TableName);
            Assert.Equal("sv1", read.CardSetID);
            foreach (DataColumn column in table.Columns)
            {
                Assert.Equal(column.DataType, read.SourceDataTable.Columns[column.ColumnName].DataType);
            }

            DataRow row = read.SourceDataTable.Rows[0];
            Assert.Equal(70, row["HP"]);
            Assert.Equal(1u, row["variant"]);
            Assert.Equal((byte)2, row["category"]);
            // Columns that were never set read back as DBNull, except LocalizedCardName, which
            // reads back as an empty string.
            Assert.Equal(DBNull.Value, row["EN Attack Name 2"]);
            Assert.Equal(DBNull.Value, row["attackID0"]);
            Assert.Equal(DBNull.Value, row["longFormID"]);
            Assert.Equal(string.Empty, row["LocalizedCardName"]);
            CardDataRow card = read.GetCardDataRowById("sv1_7");
            Assert.Equal("Tackle", card.GetEnglishActionName(0));
            // The number 7 comes from the "EN Card #" text "7", which CardTables.Add takes from
            // the ID sv1_7.
            Assert.Equal(7, card.CardNumber);
        }

        [Fact]
        public void RepeatedCardIdIsReportedWithItsCount()
        {
            DataTable table = CardTables.New();
            CardTables.Add(table, "sv1_1", "0");
            CardTables.Add(table, "sv1_2", "0");
            CardTables.Add(table, "sv1_2", "0");
            CardTables.Add(table, "sv1_2", "0");
            string path = CardTables.Save(table, CardTables.NewFolder());

            var provider = new BytesCardDataTableProvider(path, new NullRarityManifest());

            var error = Assert.Throws<ArgumentException>(() => provider.GetCardDataTable());
            // The message names each repeated ID with its count (sv1_2, three times) and leaves
            // out IDs that appear once.
            Assert.Contains("sv1_2 is found 3 times.", error.Message);
            Assert.DoesNotContain("sv1_1", error.Message);
        }
    }
}
