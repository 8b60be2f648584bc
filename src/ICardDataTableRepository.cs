/*
 * Runs a filter expression such as "HP > 0" over card rows, optionally caching the results.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    public interface ICardDataTableRepository
    {
        IEnumerable<CardDataRow> QueryCardData(string query, bool cacheResults = false);
    }
}
