/*
 * Supplies series names as a sequence whose order is their sort order.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
    public interface IOrderedSeriesNamesProvider
    {
        IEnumerable<string> GetSeriesNames();
    }
}
