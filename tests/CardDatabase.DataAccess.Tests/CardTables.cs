using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using CardDatabase.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CardDatabase.DataAccess.Tests
{
    /// <summary>
    /// Builds card tables with NecessaryDataColumnsProvider's columns, as a caller of the library does.
    /// </summary>
    internal static class CardTables
    {
        public static DataTable New(string tableName = "sv1_EN")
        {
            var table = new DataTable(tableName);
            foreach (DataColumn column in new NecessaryDataColumnsProvider().GetDataColumns(tableName.Split('_')[^1]))
            {
                table.Columns.Add(column);
            }

            return table;
        }

        /// <summary>
        /// Adds a card of the table's set (set "SV1" and series "SV" for table "sv1_EN"), numbered
        /// after its ID, then sets the given columns.
        /// </summary>
        public static DataRow Add(DataTable table, string cardId, string format, params (string column, object value)[] values)
        {
            string setCode = table.TableName.Split('_')[0].ToUpperInvariant();
            string seriesCode = Regex.Match(setCode, "^[A-Z]+").Value;
            DataRow row = table.NewRow();
            row["cardID"] = cardId;
            row["EN Card #"] = cardId.Split('_')[1];
            row["EN Format"] = format;
            row["EN Card Name"] = "Card " + cardId;
            row["HP"] = 0;
            row["archetypeID"] = 0;
            row["Release Date"] = "2023-03-31";
            row["setCode"] = setCode;
            row["seriesCode"] = seriesCode;
            row["Set Suffix"] = setCode.Substring(seriesCode.Length);
            row["CompSea Rarity Code"] = "C";
            row["Dust Rarity Code"] = "C";
            row["Loc Rarity Code"] = "C";
            foreach ((string column, object value) in values)
            {
                row[column] = value;
            }

            table.Rows.Add(row);
            return row;
        }

        public static CardDataRow Card(string format, params (string column, object value)[] values)
        {
            DataRow row = Add(New(), "sv1_1", format, values);
            return new CardDataRowFactory(new NullRarityManifest()).Create(row);
        }

        /// <summary>
        /// Writes the table as "[name].bytes" under the folder and returns the file's path.
        /// </summary>
        public static string Save(DataTable table, string folder)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, table.TableName + ".bytes");
            File.WriteAllBytes(path, DataTableCustomFormatter.Serialize(table));
            return path;
        }

        public static string NewFolder()
        {
            return Directory.CreateTempSubdirectory("cards").FullName;
        }
    }
}
