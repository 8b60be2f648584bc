using System;
using System.Collections.Generic;
using System.Globalization;

namespace CardDatabase.DataAccess.Comparers
{
	/// <summary>
	/// Provides chronological comparison functionality for ICardDataRow objects, sorting them by release date, 
	/// card set, and card variant in a structured order.
	/// </summary>
	/// <remarks>
	/// This comparer is typically used for organizing DataRow objects in a chronological sequence, ensuring that
	/// cards are sorted first by release date, then by card set (using the specified order), then by variant type:
	/// standard cards in numerical order, then parallel holos, then special variants by ID.
	/// </remarks>
	public sealed class CardDataRowChronologicalComparer : Comparer<ICardDataRow>
	{
		private readonly ISortOrderProvider _sortOrderProvider;
		private readonly CardSetComparer _cardSetComparer;

		/// <summary>
		/// Legacy constructor for backward compatibility. Creates the chronological comparer using the obsolete
		/// <see cref="LegacySortOrderProvider"/> built from the supplied <see cref="IOrderedSeriesNamesProvider"/>.
		/// </summary>
		/// <param name="orderedSeriesNamesProvider">Provides the ordered collection of series names. If <c>null</c>, the default provider is used.</param>
		[Obsolete("Use CardDataRowChronologicalComparer(ISortOrderProvider) constructor instead.")]
		public CardDataRowChronologicalComparer(IOrderedSeriesNamesProvider orderedSeriesNamesProvider = null)
			: this(new LegacySortOrderProvider(orderedSeriesNamesProvider))
		{
		}

		/// <summary>
		/// Initializes a new instance of the CardDataRowChronologicalComparer class with the specified sort order provider.
		/// </summary>
		/// <param name="sortOrderProvider">Provides the series and set sort orders used for comparison.</param>
		public CardDataRowChronologicalComparer(ISortOrderProvider sortOrderProvider)
		{
			_sortOrderProvider = sortOrderProvider ?? throw new ArgumentNullException(nameof(sortOrderProvider));
			_cardSetComparer = new CardSetComparer(sortOrderProvider);
		}

        /// <summary>
        /// Compares two DataRow objects chronologically based on their release dates, card sets, and variant priority.
        /// </summary>
        /// <remarks>
        /// The comparison orders cards by release date first, then by card set (using the ordered series names),
        /// then by variant type: Standard cards ordered by CardNumber, ParallelHolo cards sorted by CardNumber
        /// then by parallel holo variant order, then special variants sorted by CardNumber.
        /// </remarks>
        /// <param name="x">The first DataRow to compare.</param>
        /// <param name="y">The second DataRow to compare.</param>
        /// <returns>
        /// 0 if the DataRows are equal; otherwise, a negative value if x precedes y; or a positive value if x follows y.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when a DataRow has an invalid series name.</exception>
        public override int Compare(ICardDataRow x, ICardDataRow y)
		{
			// Equal rows return 0 before validation, so an identical pair never throws for a bad
			// series.
			if (x.Equals(y))
			{
				return 0;
			}

			// Both series must be known to the sort-order provider, or an
			// ArgumentOutOfRangeException is thrown.
			ValidateSeriesNames(x, y);

			// Release dates are skipped whenever either card is in set "EC", so such pairs order
			// by set and number.
			if (x.CardSet.SetCode != "EC" && y.CardSet.SetCode != "EC")
			{
				// Unparsable dates become DateTime.MinValue and sort before all dated cards.
				DateTime xDate = ParseReleaseDate(x.ReleaseDate);
				DateTime yDate = ParseReleaseDate(y.ReleaseDate);
				if (!xDate.Equals(yDate))
				{
					return xDate.CompareTo(yDate);
				}
			}

			// Set codes are compared case-sensitively here, but CardSetComparer treats them
			// case-insensitively, so "a1" and "A1" reach it and get 0.
			if (!x.CardSet.SetCode.Equals(y.CardSet.SetCode))
			{
				return _cardSetComparer.Compare(x.CardSet.SetCode, y.CardSet.SetCode);
			}

			// Get the sort category for both cards
			CardSortCategory xCategory = GetSortCategory(x);
			CardSortCategory yCategory = GetSortCategory(y);

	    // Only sort by card number for standard and parallel holo cards, not special variants
	    if (xCategory != CardSortCategory.SpecialVariant && yCategory != CardSortCategory.SpecialVariant)
	    {
	        int cardNumberCompare = x.CardNumber.CompareTo(y.CardNumber);
	        if (cardNumberCompare != 0)
	        {
	            return cardNumberCompare;
	        }
	    }

			// If both are in the same category, apply category-specific comparison
			if (xCategory == yCategory)
			{
				switch (xCategory)
				{
					case CardSortCategory.Standard:
						// Both are standard cards, compare by card number
						return x.CardNumber.CompareTo(y.CardNumber);

					case CardSortCategory.ParallelHolo:
						// Both are parallel holo cards
						// Sort by card number first, then by parallel holo variant
						return CompareParallelHoloCards(x, y);

					case CardSortCategory.SpecialVariant:
						// Both are special variants, sort by card ID
						return CompareSpecialVariants(x, y);

					default:
						return 0;
				}
			}

			// Different categories, sort by category priority
			return xCategory.CompareTo(yCategory);
		}

		private void ValidateSeriesNames(ICardDataRow x, ICardDataRow y)
		{
			if (!IsSeriesNameValid(x.CardSet.SeriesCode))
				throw new ArgumentOutOfRangeException($"Invalid Card Series {x.CardSet.SeriesCode} in card: {x.CardID}");
			if (!IsSeriesNameValid(y.CardSet.SeriesCode))
				throw new ArgumentOutOfRangeException($"Invalid Card Series {y.CardSet.SeriesCode} in card: {y.CardID}");
		}

		/// <summary>
		/// Uses the invariant culture, so the same string parses the same on every machine.
		/// </summary>
		private DateTime ParseReleaseDate(string releaseDateString)
		{
			// Dates that cannot be parsed sort first
			if (DateTime.TryParse(releaseDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
			{
				return date;
			}

			return DateTime.MinValue;
		}

		/// <summary>
		/// Assumes IDs of the form "SET_NNN"; no underscore or a non-numeric part throws.
		/// </summary>
		private static int CompareSpecialVariants(ICardDataRow x, ICardDataRow y)
		{
			// Both are special variants, sort by card ID
			int xid = int.Parse(x.CardID.Split('_')[1]);
			int yid = int.Parse(y.CardID.Split('_')[1]);
			return xid.CompareTo(yid);
		}

		/// <summary>
		/// Values set the order between categories: standard, then parallel holo, then special.
		/// </summary>
		private enum CardSortCategory
		{
			Standard = 0,
			ParallelHolo = 1,
			SpecialVariant = 2
		}

		/// <summary>
		/// CardVariant is checked first, so a Standard card counts as standard even if
		/// IsParallelHolo is true.
		/// </summary>
		private static CardSortCategory GetSortCategory(ICardDataRow card)
		{
			if (card.CardVariant == CardVariant.Standard)
			{
				return CardSortCategory.Standard; // Standard card
			}
			else if (card.IsParallelHolo)
			{
				return CardSortCategory.ParallelHolo; // Parallel holo
			}
			return CardSortCategory.SpecialVariant; // Special variant
		}

		/// <summary>
		/// Order: card number, then ParallelHoloVariant, then ordinal variant suffix with null as
		/// empty.
		/// </summary>
		private static int CompareParallelHoloCards(ICardDataRow x, ICardDataRow y)
		{
			int cardNumberCompare = x.CardNumber.CompareTo(y.CardNumber);
			if (cardNumberCompare != 0)
			{
				return cardNumberCompare;
			}

			int variantCompare = x.ParallelHoloVariant.CompareTo(y.ParallelHoloVariant);
			if (variantCompare != 0)
			{
				return variantCompare;
			}

			string xSuffix = x.VariantSuffix ?? string.Empty;
			string ySuffix = y.VariantSuffix ?? string.Empty;
			return string.Compare(xSuffix, ySuffix, StringComparison.Ordinal);
		}

		private bool IsSeriesNameValid(string seriesName)
		{
			return _sortOrderProvider.TryGetCardSeriesSortOrder(seriesName, out _);
		}
	}
}
