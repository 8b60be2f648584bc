/*
 * Looks up action rows by ID in a deserialized action table and hands back CardActionDataRow
 * wrappers. Each wrapper is created once and reused from a dictionary on later requests.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace CardDatabase.DataAccess
{
    public class CardActionTable
    {
        private readonly DataTable dataTable;
        private readonly IQueryableCardDatabase cardDb;
        private readonly string language;
        private Dictionary<int, CardActionDataRow> lookupCache = new Dictionary<int, CardActionDataRow>();

        public CardActionTable(DataTable sourceDataTable, IQueryableCardDatabase cardDatabase, string languageCode = "EN")
        {
            if (sourceDataTable == null || cardDatabase == null)
            {
                throw new ArgumentNullException();
            }

            this.language = languageCode;
            this.cardDb = cardDatabase;
            this.dataTable = sourceDataTable;
        }

        public CardActionDataRow GetActionFromTableById(int actionId)
        {            
            if (this.lookupCache.ContainsKey(actionId))
            {
                return this.lookupCache[actionId];
            }

            // Rows.Find needs the table's primary key, which BytesCardActionTableProvider sets to
            // actionId. An ID with no row returns null and is not cached, so repeated misses
            // search the table again.
            var selectedDataRow = this.dataTable.Rows.Find(actionId); 
            if (selectedDataRow != null)
            {
                var convertedRow = new CardActionDataRow(selectedDataRow, this.cardDb, this.language);
                this.lookupCache.Add(actionId, convertedRow);
                return convertedRow;
            }

            return null;
        }
    }
}
