/*
 * Supplies card data tables by parsing every .bytes file under a root folder and all its
 * subfolders, one table per file, each parsed with the shared rarity manifest.
 */
using System.Collections.Generic;
using System.IO;

namespace CardDatabase.DataAccess
{
    public class EnglishNonSplitBytesFilesCardDataTablesProvider : ICardDataTablesProvider
    {
        private readonly string rootFolder;
        private readonly IRarityManifest rarityManifest;

        public EnglishNonSplitBytesFilesCardDataTablesProvider(string rootEnglishNonSplitDatabasesFolder,
            IRarityManifest rarityManifest)
        {
            rootFolder = rootEnglishNonSplitDatabasesFolder;
            this.rarityManifest = rarityManifest;
        }
        
        /// <summary>
        /// Runs lazily. The folder is listed on the first MoveNext, and each file is read whole and
        /// parsed only when its table is requested.
        /// </summary>
        public IEnumerable<CardDataTable> GetCardDataTables()
        {
            foreach (var bytesFilePath in Directory.GetFiles(rootFolder, "*.bytes", SearchOption.AllDirectories))
            {
                var databaseFileBytes = File.ReadAllBytes(bytesFilePath);
                var bytesCardDataTableProvider = new BytesCardDataTableProvider(databaseFileBytes, this.rarityManifest);
                yield return bytesCardDataTableProvider.GetCardDataTable();
            }
        }
    }
}
