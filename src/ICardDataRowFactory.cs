/*
 * Wraps a DataRow as a CardDataRow; the optional clock delegate decides Craftable, and one
 * overload also takes a set ID.
 */
using System;
using System.Data;

namespace CardDatabase.DataAccess
{
    public interface ICardDataRowFactory
    {
        CardDataRow Create(DataRow sourceDataRow, Func<DateTimeOffset> timeTravelOffsetRetriever = null);
        CardDataRow Create(DataRow sourceDataRow, string cardSetID, Func<DateTimeOffset> timeTravelOffsetRetriever = null);
    }
}
