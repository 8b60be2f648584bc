namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Sort-order provider over the snapshot file embedded in the library.
    /// </summary>
    public sealed partial class FileSnapshotSortOrderProvider : ISortOrderProvider
    {
        public FileSnapshotSortOrderProvider()
        {
        }
    }
}
