/*
 * The ".bytes" card-table file format: the table's own XML with its schema (name, columns and
 * their types, rows), compressed by BufferedRealtimeCompressionEngine. A null cell is left out of
 * the XML and reads back as null.
 */
using System.Data;
using System.IO;

namespace CardDatabase.DataAccess
{
    public static class DataTableCustomFormatter
    {
        public static byte[] Serialize(DataTable dataTable)
        {
            using (var xml = new MemoryStream())
            {
                dataTable.WriteXml(xml, XmlWriteMode.WriteSchema);
                return BufferedRealtimeCompressionEngine.Compress(xml.ToArray());
            }
        }

        /// <summary>
        /// gatherStadiumInfo is accepted for the callers' sake; it changes nothing here.
        /// </summary>
        public static DataTable Deserialize(byte[] bytes, bool gatherStadiumInfo)
        {
            var dataTable = new DataTable();
            using (var xml = new MemoryStream(BufferedRealtimeCompressionEngine.Decompress(bytes)))
            {
                dataTable.ReadXml(xml);
            }

            return dataTable;
        }
    }
}
