namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Placeholder sort-order provider.
    /// </summary>
    public sealed partial class FileSnapshotSortOrderProvider : ISortOrderProvider
    {
        public FileSnapshotSortOrderProvider()
        {
        }
    }
}
