using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Provides card series and set sort-order values derived from the legacy <see cref="IOrderedSeriesNamesProvider"/>.
    /// The series listed in that provider are used to construct the sort-order map; any unknown series is unranked.
    /// </summary>
    public sealed class LegacySortOrderProvider : ISortOrderProvider
	{
		/// <summary>
		/// Series name to its position in the ordered list, matched case-insensitively.
		/// </summary>
		private readonly Dictionary<string, int> _seriesOrderDictionary;
		private readonly SetOrdinalComparisonValueParser _setOrdinalParser;

        /// <summary>
        /// Sort value span reserved for each series.
        /// </summary>
        private const int SortOrderUnitsPerSeries = 100000;

        /// <summary>
        /// Fixed set ordinal for GUM sets, which sort within the SM series.
        /// </summary>
        private const float GumSetOrdinal = 9.5f;
		/// <summary>
		/// Scales a set ordinal into the series span, e.g. ordinal 3.5 adds 350.
		/// </summary>
		private const float OrdinalOffsetFactor = 100f;

        /// <summary>
        /// Initializes a new instance of the LegacySortOrderProvider class.
        /// </summary>
        /// <param name="orderedSeriesNamesProvider">The provider for ordered series names. If null, uses the default provider.</param>
        public LegacySortOrderProvider(IOrderedSeriesNamesProvider orderedSeriesNamesProvider = null)
		{
			orderedSeriesNamesProvider = orderedSeriesNamesProvider ?? new OrderedSeriesNamesProvider();
			_seriesOrderDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			_setOrdinalParser = new SetOrdinalComparisonValueParser();

			int i = 0;
			foreach (var seriesName in orderedSeriesNamesProvider.GetSeriesNames())
			{
				// Add throws on a duplicate series name, so the list must be unique ignoring case.
				_seriesOrderDictionary.Add(seriesName, i++);
			}
		}

		/// <summary>
		/// Gets the sort order for a card series code.
		/// </summary>
		/// <param name="seriesCode">The card series code to query.</param>
		/// <param name="sortOrder">When successful, contains the sort value for the series.</param>
		/// <returns>True if the series code is valid and sort order is available; otherwise, false.</returns>
		public bool TryGetCardSeriesSortOrder(string seriesCode, out int sortOrder)
		{
            // Throws ArgumentNullException for a null series code.
            return _seriesOrderDictionary.TryGetValue(seriesCode, out sortOrder);
        }

        /// <summary>
        /// Gets the sort order for a card set code.
        /// </summary>
        /// <param name="setCode">The card set code to query.</param>
        /// <param name="sortOrder">When successful, contains the sort value for the set.</param>
        /// <returns>True if the set code is valid and sort order is available; otherwise, false.</returns>
        public bool TryGetCardSetSortOrder(string setCode, out int sortOrder)
		{
			// A set sort value is series rank × 100000 plus the rounded ordinal × 100, e.g. rank 2
			// and ordinal 4 give 200400.
			var cardSetInfo = CardSetInfo.Create(setCode);
			var seriesName = cardSetInfo.SeriesName;

			// Special case for SVE series
			if (cardSetInfo.SeriesName.Equals("SV", StringComparison.OrdinalIgnoreCase) &&
				cardSetInfo.SeriesOrdinal.Equals("E", StringComparison.OrdinalIgnoreCase))
			{
				seriesName = "SVE";
			}

			// Get the series sort order
			if (!_seriesOrderDictionary.TryGetValue(seriesName, out int seriesRank))
			{
				sortOrder = 0;
				return false;
			}

			// Special case: GUM sets sort at a fixed position within the SM series
			if (cardSetInfo.SeriesName.Equals("GUM", StringComparison.OrdinalIgnoreCase))
			{
				// GUM always sits at SM rank × 100000 + 950; throws if "SM" is absent from the
				// series list.
				int smSeriesRank = _seriesOrderDictionary["SM"];
				sortOrder = (int)((smSeriesRank * SortOrderUnitsPerSeries) + (GumSetOrdinal * OrdinalOffsetFactor));
			}
            else
			{
				float ordinal = _setOrdinalParser.ParseSetOrdinalComparisonValue(cardSetInfo.SeriesOrdinal);
                int seriesValue = seriesRank * SortOrderUnitsPerSeries;
                // Rounds rather than truncates, so a float ordinal such as 0.29 still gives 29.
                int relativeIncrement = (int)Math.Round(ordinal * OrdinalOffsetFactor);
                sortOrder = seriesValue + relativeIncrement;
            }
			return true;
        }

    }
}
