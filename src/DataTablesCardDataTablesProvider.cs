/*
 * Wraps each raw DataTable as a CardDataTable, giving every one the same optional rarity manifest.
 */
namespace CardDatabase.DataAccess
{
    using System.Collections.Generic;
    using System.Data;

    using static System.Linq.Enumerable;

    public class DataTablesCardDataTablesProvider : ICardDataTablesProvider
    {
        private readonly IEnumerable<DataTable> rawDataTables;
        private readonly IRarityManifest rarityManifest;

        /// <summary>
        /// The manifest may be left out; it is then null and is passed on as null.
        /// </summary>
        public DataTablesCardDataTablesProvider(IEnumerable<DataTable> rawDataTables, IRarityManifest rarityManifest = null)
        {
            this.rawDataTables = rawDataTables;
            this.rarityManifest = rarityManifest;
        }

        public IEnumerable<CardDataTable> GetCardDataTables()
        {
            // Select is lazy, so each enumeration builds new CardDataTable objects from the raw
            // tables' current contents.
            return rawDataTables.Select(rawDataTable => new CardDataTable(rawDataTable, this.rarityManifest));
        }
    }
}
