/*
 * Supplies the card data tables that a queryable repository searches.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    public interface ICardDataTablesProvider
    {
        IEnumerable<CardDataTable> GetCardDataTables();
    }
}
