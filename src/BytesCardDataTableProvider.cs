/*
 * Builds a CardDataTable from a serialized byte buffer, which the path constructor reads from a
 * file first. GetCardDataTable deserializes the bytes and keys the table on cardID. When that key
 * cannot be set because IDs repeat, it uses GetDuplicateCardIdValues to rethrow with a message
 * listing each repeated ID and how often it occurs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace CardDatabase.DataAccess
{
    public class BytesCardDataTableProvider : ICardDataTableProvider
    {
        private readonly byte[] rawDataTableBytes;
        private readonly IRarityManifest rarityManifest;

        public BytesCardDataTableProvider(byte[] rawDataTableBytes, IRarityManifest rarityManifest)
        {
            this.rawDataTableBytes = rawDataTableBytes;
            this.rarityManifest = rarityManifest;
        }

        public BytesCardDataTableProvider(string tableBytesFilePath, IRarityManifest rarityManifest)
            : this(File.ReadAllBytes(tableBytesFilePath), rarityManifest)
        {
        }

        public CardDataTable GetCardDataTable()
        {
            var dataTable = DataTableCustomFormatter.Deserialize(this.rawDataTableBytes, gatherStadiumInfo: false);

            var primKey = dataTable.Columns["cardID"];
            // DataTable rejects a primary key whose column holds repeated values with an
            // ArgumentException, and the original exception is kept as the inner exception of the
            // rethrown one.
            try
            {
                dataTable.PrimaryKey = new DataColumn[] { primKey };
            }
            catch (ArgumentException ex)
            {
                var duplicatesWithCounts = this.GetDuplicateCardIdValues(dataTable);
                var sb = new StringBuilder();
                sb.AppendLine($"Duplicate card IDs found in table {dataTable.TableName}:");
                foreach (var duplicate in duplicatesWithCounts)
                    sb.AppendLine($"{duplicate.cardId} is found {duplicate.count} times.");
                throw new ArgumentException(sb.ToString(), ex);
            }

            return new CardDataTable(dataTable, this.rarityManifest);
        }

        /// <summary>
        /// Counts the total occurrences of every ID seen more than once. For an ID appearing three
        /// times, the second sighting seeds the count at 1 and raises it to 2, and the third raises
        /// it to 3. IDs seen only once are not yielded.
        /// </summary>
        private IEnumerable<(string cardId, int count)> GetDuplicateCardIdValues(DataTable dataTable)
        {
            var duplicateCounts = new Dictionary<string, int>();
            var usedCardIds = new HashSet<string>();
            foreach (DataRow row in dataTable.Rows)
            {
                var cardID = Convert.ToString(row["cardID"]);
                if (usedCardIds.Contains(cardID))
                {
                    if (!duplicateCounts.ContainsKey(cardID))
                        duplicateCounts.Add(cardID, 1);
                    duplicateCounts[cardID]++;
                }
                usedCardIds.Add(cardID);
            }

            foreach (var duplicateItem in duplicateCounts)
                yield return (duplicateItem.Key, duplicateItem.Value);
        }
    }
}
