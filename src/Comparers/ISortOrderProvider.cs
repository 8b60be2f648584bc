namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Sort positions of series and set codes; an unknown code gives false and 0.
    /// </summary>
    public interface ISortOrderProvider
    {
        bool TryGetCardSeriesSortOrder(string seriesCode, out int sortOrder);
        bool TryGetCardSetSortOrder(string setCode, out int sortOrder);
    }
}
