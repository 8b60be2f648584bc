/*
 * Builds CardDataRow objects from ADO.NET DataRows, passing along a required rarity manifest and
 * up to three optional helpers that stay null unless supplied. The preferred Create works out the
 * card set ID from the row's own table name and forwards to the cardSetID overload, which is where
 * every CardDataRow here is constructed.
 */
using CardDatabase.DataAccess.CardFormat;
using System;
using System.Linq;
using System.Data;

namespace CardDatabase.DataAccess
{
    public class CardDataRowFactory : ICardDataRowFactory
    {
        private readonly IRarityManifest rarityManifest;
        private readonly ICardFormatBitArrayFlagsBuilder formatFlagsBuilder;
        private readonly ICardStageFactory cardStageFactory;
        private readonly IFormatFlagsProvider formatFlagsProvider;

        public CardDataRowFactory(IRarityManifest rarityManifest) :
            this(rarityManifest, null, null, null)
        {

        }

        public CardDataRowFactory(IRarityManifest rarityManifest,
            ICardFormatBitArrayFlagsBuilder formatFlagsBuilder = null,
            ICardStageFactory cardStageFactory = null,
            IFormatFlagsProvider formatFlagsProvider = null)
        {
            // Only the rarity manifest is required; the other three dependencies may be null and
            // are passed to CardDataRow unchanged.
            this.rarityManifest = rarityManifest
                ?? throw new ArgumentNullException(nameof(rarityManifest));
            this.formatFlagsBuilder = formatFlagsBuilder;
            this.cardStageFactory = cardStageFactory;
            this.formatFlagsProvider = formatFlagsProvider;
        }

        /// <summary>
        /// The time retriever is optional and is only forwarded, never called here.
        /// </summary>
        public CardDataRow Create(DataRow sourceDataRow, Func<DateTimeOffset> timeTravelOffsetRetriever = null)
        {
            string cardSetID = ExtractCardSetIDFromTableName(sourceDataRow);

            return Create(sourceDataRow, cardSetID, timeTravelOffsetRetriever);
        }

        [Obsolete("This overload is supported for backwards compatibility, but ultimately any construction of CardDataRow which takes a cardSetID should be replaced in favor of fetching this info from the underlying DataRow.")]
        public CardDataRow Create(DataRow sourceDataRow, string cardSetID, Func<DateTimeOffset> timeTravelOffsetRetriever = null)
        {
            return new CardDataRow(sourceDataRow, cardSetID, rarityManifest, formatFlagsBuilder, cardStageFactory, formatFlagsProvider, timeTravelOffsetRetriever);
        }

        /// <summary>
        /// Takes the text before the first underscore of the table name, e.g. "SM1_EN" gives "SM1";
        /// a name with no underscore is returned whole.
        /// </summary>
        private static string ExtractCardSetIDFromTableName(DataRow sourceDataRow)
        {
            return sourceDataRow.Table.TableName.Split('_').First();
        }
    }
}
