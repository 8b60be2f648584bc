using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
	/// <summary>
	/// Orders set codes by provider rank; ranked sets come before unranked ones, and ties or two
	/// unranked sets fall back to case-insensitive text.
	/// </summary>
	public class CardSetComparer : Comparer<string>
	{
		private readonly ISortOrderProvider _sortOrderProvider;

		/// <summary>
		/// Legacy constructor for backward compatibility. Creates the comparer using the obsolete
		/// <see cref="LegacySortOrderProvider"/> built from the supplied <see cref="IOrderedSeriesNamesProvider"/>.
		/// </summary>
		/// <param name="orderedSeriesNamesProvider">Provides the ordered collection of series names.</param>
		[Obsolete("Use CardSetComparer(ISortOrderProvider) constructor instead.")]
		public CardSetComparer(IOrderedSeriesNamesProvider orderedSeriesNamesProvider = null)
		{
			_sortOrderProvider = new LegacySortOrderProvider(orderedSeriesNamesProvider);
		}

		/// <summary>
		/// Initializes a new instance of the CardSetComparer class with the specified sort order provider.
		/// </summary>
		/// <param name="sortOrderProvider">The provider of card series and set sort orders.</param>
		public CardSetComparer(ISortOrderProvider sortOrderProvider)
		{
			// Not null-checked; a null provider only fails on the first comparison of unequal
			// codes.
			_sortOrderProvider = sortOrderProvider;
		}

        /// <summary>
        /// Compares two card set identifiers based on their defined sort order.
        /// </summary>
        /// <remarks>
        /// If both sets are valid, they are compared by rank order. If one set is valid, it is considered less than an invalid one.
        /// If neither is valid, or their ranks are equal, they are compared as case-insensitive strings.
        /// </remarks>
        /// <param name="x">The first card set identifier to compare.</param>
        /// <param name="y">The second card set identifier to compare.</param>
        /// <returns>
        /// 0 if the set identifiers are equal; otherwise, a negative value if x precedes y,
        /// or a positive value if x follows y.
        /// </returns>
        public override int Compare(string x, string y)
		{
			// Case-insensitive equality short-circuits, so "a1" and "A1" are always equal; x must
			// not be null.
			if (x.Equals(y, StringComparison.OrdinalIgnoreCase))
			{
				return 0;
			}

			bool xIsValid = _sortOrderProvider.TryGetCardSetSortOrder(x, out int xRank);
			bool yIsValid = _sortOrderProvider.TryGetCardSetSortOrder(y, out int yRank);

			if (!xIsValid && !yIsValid)
			{
				return String.Compare(x, y, StringComparison.OrdinalIgnoreCase);
			}
			else if (!xIsValid)
			{
				return 1;
			}
			else if (!yIsValid)
			{
				return -1;
			}

			// Compare by set rank first
			int rankComparison = xRank.CompareTo(yRank);
			if (rankComparison != 0)
			{
				return rankComparison;
			}

            // Tie-break for sets sharing a rank, keeping the order total.
            return String.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }
	}
}
