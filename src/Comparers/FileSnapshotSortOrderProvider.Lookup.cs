/*
 * Answers the sort-order lookups from SortOrderSnapshot.txt, embedded in the library: the series
 * codes one per line in order, a blank line, then the set codes one per line in order. The file
 * is read once, and codes match ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CardDatabase.DataAccess.Comparers
{
    public sealed partial class FileSnapshotSortOrderProvider
    {
        private const string SnapshotResourceName = "CardDatabase.DataAccess.Comparers.SortOrderSnapshot.txt";

        private static readonly (Dictionary<string, int> Series, Dictionary<string, int> Sets) SortOrders = ReadSnapshot();

        public bool TryGetCardSeriesSortOrder(string seriesCode, out int sortOrder)
        {
            return SortOrders.Series.TryGetValue(seriesCode, out sortOrder);
        }

        public bool TryGetCardSetSortOrder(string setCode, out int sortOrder)
        {
            return SortOrders.Sets.TryGetValue(setCode, out sortOrder);
        }

        private static (Dictionary<string, int>, Dictionary<string, int>) ReadSnapshot()
        {
            string snapshot;
            using (var reader = new StreamReader(typeof(FileSnapshotSortOrderProvider).Assembly.GetManifestResourceStream(SnapshotResourceName)))
            {
                snapshot = reader.ReadToEnd().Replace("\r", string.Empty);
            }

            string[] blocks = snapshot.Split("\n\n");
            return (ToSortOrders(blocks[0]), ToSortOrders(blocks[1]));
        }

        /// <summary>
        /// Each code's sort order is its line's place in the block; a repeated code throws.
        /// </summary>
        private static Dictionary<string, int> ToSortOrders(string block)
        {
            var sortOrders = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (string code in block.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                sortOrders.Add(code, sortOrders.Count);
            }

            return sortOrders;
        }
    }
}
