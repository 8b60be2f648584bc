/*
 * Runs filter queries against a CardDataTable and turns the matching DataRows into CardDataRow
 * objects, keeping only rows with a non-blank "EN Card #" value. Results may be kept in a
 * per-repository dictionary keyed by the query string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CardDatabase.DataAccess
{
    public class CardDataTableRepository : ICardDataTableRepository
    {
        private readonly CardDataTable cardDataTable;
        private readonly IRarityManifest rarityManifest;
        private readonly Dictionary<string, IEnumerable<CardDataRow>> queryCache;

        public CardDataTableRepository(CardDataTable cardDataTable, IRarityManifest rarityManifest = null)
        {
            if (cardDataTable == null)
            {
                throw new ArgumentNullException(nameof(cardDataTable));
            }

            queryCache = new Dictionary<string, IEnumerable<CardDataRow>>();
            this.cardDataTable = cardDataTable;
            this.rarityManifest = rarityManifest;
        }

        public IEnumerable<CardDataRow> QueryCardData(string query, bool cacheResults = false)
        {
            // The cache is checked even when cacheResults is false, so a query cached by an
            // earlier call is always served from it.
            if (queryCache.ContainsKey(query))
            {
                return queryCache[query];
            }


            var dataRows = cardDataTable.Select(query);
            // The result is a deferred LINQ query, so each enumeration builds new CardDataRow
            // objects. The `as string` cast treats non-string values such as DBNull as blank.
            var resultCards = dataRows
                .Where(dataRow => !string.IsNullOrWhiteSpace(dataRow["EN Card #"] as string))
                .Select(dataRow => new CardDataRow(dataRow, cardDataTable.CardSetID, rarityManifest));

            if (cacheResults)
            {
                // The ContainsKey check above ensures Add never meets an existing key.
                queryCache.Add(query, resultCards);
            }
            return resultCards;
        }
    }
}
