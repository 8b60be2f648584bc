/*
 * Turns a serialized action table held in memory into a CardActionTable. Each GetCardActionTable
 * call deserializes the stored bytes afresh and keys the result on its actionId column so rows can
 * be found by ID. It then binds the card database and language code given at construction.
 */
using System.Data;

namespace CardDatabase.DataAccess
{
    public class BytesCardActionTableProvider : ICardActionTableProvider
    {
        private readonly byte[] rawDataTableBytes;
        private readonly IQueryableCardDatabase cardDb;
        private readonly string language;

        public BytesCardActionTableProvider(byte[] rawTableBytes, IQueryableCardDatabase cardDatabase, string languageCode)
        {
            this.rawDataTableBytes = rawTableBytes;
            this.cardDb = cardDatabase;
            this.language = languageCode;
        }

        public CardActionTable GetCardActionTable()
        {
            var dataTable = DataTableCustomFormatter.Deserialize(this.rawDataTableBytes, gatherStadiumInfo: false);
            var primKey = dataTable.Columns["actionId"];
            dataTable.PrimaryKey = new DataColumn[] { primKey };
            return new CardActionTable(dataTable, this.cardDb, this.language);
        }
    }
}
