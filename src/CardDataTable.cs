/*
 * Wraps an ADO.NET DataTable of cards and hands out CardDataRow objects, caching them by card ID
 * in a ConcurrentDictionary. Rows builds a row object for every source row on first access and
 * marks the table as fully cached. GetCardDataRowById builds and caches one row at a time, found
 * through the table's primary key. Only Select takes the lock around the source table.
 */
using System.Collections.Concurrent;
using System;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    public class CardDataTable
    {
        private readonly object sourceDataTableLock = new object();

        private readonly DataTable sourceDataTable;
        private readonly IRarityManifest rarityManifest;
        private bool allRowsHaveBeenCached = false;
        private ConcurrentDictionary<string, CardDataRow> cachedCardDataRows;

        public CardDataTable(DataTable sourceDataTable, IRarityManifest rarityManifest)
        {
            // sourceDataTable must be non-null, since its TableName is read straight away.
            this.sourceDataTable = sourceDataTable;
            this.rarityManifest = rarityManifest;

            TableName = this.sourceDataTable.TableName;
            // The set ID is the text before the first underscore, e.g. "SM1_EN" gives "SM1".
            CardSetID = TableName.Split('_').First();
        }

        internal DataRow[] Select(string query)
        {
            lock (sourceDataTableLock)
            {
                return sourceDataTable.Select(query);
            }
        }

        public string TableName { get; private set; }
        public string CardSetID { get; private set; }

        public IEnumerable<CardDataRow> Rows
        {
            get
            {
                if (!allRowsHaveBeenCached)
                {
                    // This replaces the dictionary, dropping any rows that GetCardDataRowById had
                    // already cached, along with their time providers.
                    cachedCardDataRows = new ConcurrentDictionary<string, CardDataRow>();

                    foreach (DataRow metaData in sourceDataTable.Rows)
                    {
                        var cardData = new CardDataRow(metaData, CardSetID, rarityManifest);
                        // TryAdd keeps the first row seen for a CardID, so a duplicate ID is
                        // silently skipped.
                        cachedCardDataRows.TryAdd(cardData.CardID, cardData);
                    }

                    allRowsHaveBeenCached = true;
                }

                return cachedCardDataRows.Values;
            }
        }

        public CardDataRow GetCardDataRowById(string cardId, Func<DateTimeOffset> userCurrentTimeProvider = null)
        {
            if (cachedCardDataRows == null)
            {
                cachedCardDataRows = new ConcurrentDictionary<string, CardDataRow>();
            }

            // A cached row is returned whatever userCurrentTimeProvider is passed now; the
            // provider given when the row was first built stays with it.
            if (cachedCardDataRows.TryGetValue(cardId, out var cacheItem))
            {
                return cacheItem;
            }

            // DataRowCollection.Find needs a primary key on the source table; a missing key
            // returns null here.
            DataRow cardDataRow = sourceDataTable.Rows.Find(cardId);

            if (cardDataRow != null)
            {
                var cardData = new CardDataRow(cardDataRow, CardSetID, rarityManifest, timeTravelOffsetRetriever: userCurrentTimeProvider);
                cachedCardDataRows.TryAdd(cardId, cardData);
                return cardData;
            }

            return null;
        }

        public DataTable SourceDataTable => sourceDataTable;

        [Obsolete("This shouldn't be accessible from this class anymore.")]
        public DataTable GetLegacyDataTable()
        {
            return sourceDataTable;
        }
    }
}
