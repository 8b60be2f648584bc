/*
 * Runs DataTable filter expressions across every per-set card table and wraps each matching row as
 * a CardDataRow tagged with its set id. The constructor snapshots the provider's tables into a
 * set-id lookup, ignoring case, and creates one lock object per set. The parallel path runs one
 * throttled task per table, and each task holds that table's lock around Select. The synchronous
 * path selects table by table on the caller's thread without taking locks. Both paths check a
 * shared query cache first and add to it only when cacheResults is true.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Repository for querying card datatables on a set-by-set basis. 
    /// </summary>
    public class QueryableCardDataTablesRepository : IQueryableCardDatabase
    {
        private readonly ICardDataTablesProvider tablesProvider;
        private readonly ConcurrentDictionary<string, CardDataTable> tablesLookup;
        /// <summary>
        /// Holds one lock per set id, with the same keys as tablesLookup; only the parallel query
        /// path takes these locks.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> tableLocks;

        /// <summary>
        /// Keys ignore case, and the stored list is the same instance that was returned to the
        /// caller that cached it, so later hits return that object.
        /// </summary>
        private readonly ConcurrentDictionary<string, IReadOnlyCollection<CardDataRow>> queryCache;
        private readonly IRarityManifest rarityManifest;
        /// <summary>
        /// May be null; it is passed unchanged to every CardDataRow and to GetCardDataRowById.
        /// </summary>
        private readonly Func<DateTimeOffset> timeTravelOffsetRetriever;

        public QueryableCardDataTablesRepository(ICardDataTablesProvider tablesProvider, IRarityManifest rarityManifest = null, Func<DateTimeOffset> timeTravelOffsetRetriever = null)
        {
            this.tablesProvider = tablesProvider ?? throw new ArgumentNullException(nameof(tablesProvider));
            this.queryCache = new ConcurrentDictionary<string, IReadOnlyCollection<CardDataRow>>(StringComparer.OrdinalIgnoreCase);
            this.rarityManifest = rarityManifest;

            this.timeTravelOffsetRetriever = timeTravelOffsetRetriever;

            IEnumerable<CardDataTable> cardTables = this.tablesProvider.GetCardDataTables();
            // ToDictionary throws ArgumentException if two tables share a set id that differs only
            // by case, e.g. "ABC" and "abc".
            tablesLookup = new ConcurrentDictionary<string, CardDataTable>(cardTables.ToDictionary(key => key.CardSetID, value => value, StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);

            // Built from the same tables as the lookup, so every table has a matching lock object.
            tableLocks = new ConcurrentDictionary<string, object>(cardTables.ToDictionary(key => key.CardSetID, value => new object(), StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Queries all tables in parallel with the given filter expression. 
        /// </summary>
        /// <param name="query">The filter expression to select rows with.</param>
        /// <param name="cacheResults">Whether to cache the results under the query.</param>
        /// <param name="maxParallelTasks">The maximum number of tables queried at once.</param>
        /// <returns>The matching card rows.</returns>
        public IReadOnlyCollection<CardDataRow> QueryCardData(string query, bool cacheResults = false, int maxParallelTasks = int.MaxValue)
        {
            // A cache hit returns before any table is touched, whatever cacheResults is, and
            // queries that differ only in case share one entry.
            if (!queryCache.TryGetValue(query, out IReadOnlyCollection<CardDataRow> cachedRows))
            {
                List<CardDataRow> resultRows = new List<CardDataRow>();
                ConcurrentBag<Tuple<string, DataRow[]>> intermediateResults = new ConcurrentBag<Tuple<string, DataRow[]>>();

                // maxParallelTasks caps the number of tables queried at once, and the default
                // int.MaxValue means no cap. It must be at least 1: zero makes the first Wait
                // block, and a negative value throws.
                using (SemaphoreSlim taskThrottler = new SemaphoreSlim(maxParallelTasks))
                {
                    List<Task> queryTasks = new List<Task>(this.tablesLookup.Count);
                    foreach (var keyAndTable in tablesLookup)
                    {
                        // Waiting on the calling thread before each Task.Run limits the running
                        // tasks. For example, with a limit of 2 and 5 tables, the third task
                        // starts only after one of the first two releases.
                        taskThrottler.Wait(); 

                        //Use a query and add the task to a query bag. 
                        queryTasks.Add(Task.Run(() => {
                            try
                            {
                                LockTableAndQueryCards(query, keyAndTable, ref intermediateResults);
                            }
                            finally
                            {
                                // Releasing in finally frees the slot even when Select throws, so
                                // the loop's later Wait calls can still proceed.
                                taskThrottler.Release();
                            }
                        })); 
                    }

                    // This blocks until every table is done, and it must finish before the
                    // semaphore is disposed. An exception from any task surfaces here as an
                    // AggregateException, and then nothing is cached.
                    Task.WhenAll(queryTasks).Wait(); 
                }

                // Row counts are summed first so the list is sized once; tables returning 3 and 5
                // rows give a capacity of 8.
                int capacity = 0; 
                foreach (Tuple<string, DataRow[]> result in intermediateResults)
                {
                    capacity += result.Item2.Length;
                }

                resultRows.Capacity = capacity; 

                // ConcurrentBag has no defined order, so the order of sets in the result can
                // differ between calls.
                foreach ((string cardSetId, DataRow[] rows) in intermediateResults)
                {
                    foreach (DataRow row in rows)
                    {
                        resultRows.Add(new CardDataRow(row, cardSetId, this.rarityManifest, timeTravelOffsetRetriever: this.timeTravelOffsetRetriever));
                    }
                }

                if (cacheResults)
                {
                    // TryAdd keeps whatever entry is already stored if another call cached the
                    // same query first; this call still returns its own list.
                    queryCache.TryAdd(query, resultRows);
                }

                return resultRows;
            }

            return cachedRows;
        }

        /// <summary>
        /// Selects on each table in turn on the caller's thread without taking table locks, and
        /// adds one tuple per table, including tables with no matching rows.
        /// </summary>
        private List<(string, DataRow[])> GetQueriedDataRowsTuplesList(string query)
        {
            var tupleList = new List<(string, DataRow[])>(this.tablesLookup.Count);

            foreach (var setIDandTable in this.tablesLookup)
            {
                DataRow[] selectedRows = setIDandTable.Value.Select(query);
                tupleList.Add((setIDandTable.Value.CardSetID, selectedRows));
            }

            return tupleList;
        }

        public IReadOnlyCollection<CardDataRow> QueryCardDataSynchronous(string query, bool cacheResults = false)
        {
            // This shares the cache with QueryCardData, so results cached by either method are
            // returned by both.
            if (queryCache.TryGetValue(query, out IReadOnlyCollection<CardDataRow> cachedRows))
                return cachedRows;

            List<(string, DataRow[])> tupleList = GetQueriedDataRowsTuplesList(query);

            int capacity = 0; 
            foreach ((string _, DataRow[] rows) in tupleList)
            {
                capacity += rows.Length;
            }

            List<CardDataRow> resultRows = new List<CardDataRow>(capacity);

            foreach ((string cardSetId, DataRow[] rows) in tupleList)
            {
                foreach (DataRow row in rows)
                {
                    resultRows.Add(new CardDataRow(row, cardSetId, this.rarityManifest, timeTravelOffsetRetriever: this.timeTravelOffsetRetriever));
                }
            }

            if (cacheResults)
            {
                queryCache.TryAdd(query, resultRows);
            }

            return resultRows;
        }

        public CardDataRow GetCardById(string cardId)
        {
            // For "ABC_012" the set id is "ABC"; an id with no underscore yields an empty set id,
            // and then no table is normally found and null is returned.
            string setId = ParseSetIDFromCardId(cardId);
            if (this.tablesLookup.TryGetValue(setId, out CardDataTable dataTable))
            {
                return dataTable.GetCardDataRowById(cardId, timeTravelOffsetRetriever);
            }

            return null; 
        }


        private string ParseSetIDFromCardId(string cardId)
        {
            // The repeated class cannot match an underscore, so the set id is everything before
            // the first underscore.
            string pattern = @"^(?<setId>[a-zA-Z-0-9]+)[_].*$";

            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(cardId, pattern);
            return match.Groups["setId"].Value;
        }

        /// <summary>
        /// Queries a table with an exclusive lock on that table.
        /// </summary>
        /// <param name="query">The query to make on the table.</param>
        /// <param name="keyAndTable">The table to query, as a KeyValuePair. The key is the set id. The value is the actual data table.</param>
        /// <param name="outputBag">The ConcurrentBag that holds the asynchronously computed results.</param>
        private void LockTableAndQueryCards(string query, KeyValuePair<string, CardDataTable> keyAndTable, ref ConcurrentBag<Tuple<string, DataRow[]>> outputBag)
        {
            // Only keys present in tableLocks are queried; every table key has a lock because both
            // dictionaries are built from the same tables.
            if (tableLocks.TryGetValue(keyAndTable.Key, out object dataTableLock))
            {
                lock (dataTableLock)
                {
                    // An invalid filter expression makes Select throw, which fails this task and
                    // surfaces when the caller waits on all tasks.
                    outputBag.Add(Tuple.Create(keyAndTable.Value.CardSetID, keyAndTable.Value.Select(query)));
                }
            }
        }
    }
}
