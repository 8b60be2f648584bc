/*
 * Lists the table columns for a language code, such as "EN" in the example.
 */
using System.Collections.Generic;
using System.Data;

namespace CardDatabase.DataAccess
{
    public interface IDataColumnsProvider
    {
        IEnumerable<DataColumn> GetDataColumns(string languageCode);
    }
}
