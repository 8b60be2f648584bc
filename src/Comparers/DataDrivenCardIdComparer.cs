using System;
using System.Collections.Generic;
using CardDatabase.DataAccess.Providers;

namespace CardDatabase.DataAccess.Comparers
{
    /// <summary>
    /// Orders card IDs with variant data looked up per ID: set, then adjusted number, then variant
    /// code, then the ID text.
    /// </summary>
    public class DataDrivenCardIdComparer : Comparer<string>, ICardIdComparer
	{
		/// <summary>
		/// Every variant code found in the data must be listed here, or comparison throws; keys
		/// match case-insensitively.
		/// </summary>
		private static readonly Dictionary<string, int> VariantCodeOrder = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			{ "std", 1 },
			{ "ph", 2 },
			{ "sph", 3 },
			{ "mph", 4 },
			{ "op", 5 },
			{ "ya", 6 },
			{ "td", 7 },
			{ "alt", 8 },
		};

		private readonly ICardVariantComparisonDataProvider _variantComparisonDataProvider;

		private readonly CardSetComparer _setComparer;

		public DataDrivenCardIdComparer
		(
			ICardVariantComparisonDataProvider variantComparisonDataProvider,
			CardSetComparer setComparer
		)
		{
			_variantComparisonDataProvider = variantComparisonDataProvider ?? throw new ArgumentNullException(nameof(variantComparisonDataProvider));
			_setComparer = setComparer ?? throw new ArgumentNullException(nameof(setComparer));
		}

        /// <summary>
        /// Compares two card identifiers for sorting purposes, using variant comparison data.
        /// </summary>
        /// <param name="x">The first card identifier to compare (e.g., "A1_093" for Mew ex #93).</param>
        /// <param name="y">The second card identifier to compare (e.g., "A1_091" for Mewtwo ex #91).</param>
        /// <returns>
        /// A case-insensitive string comparison if either card has no data; otherwise positive if x sorts after y, negative if x sorts before y, 0 if equal.
        /// </returns>
        public override int Compare(string x, string y)
		{
			// Null or empty IDs sort first.
			if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y))
			{
				return 0;
			}
			else if (string.IsNullOrEmpty(x))
			{
				return -1;
			}
			else if (string.IsNullOrEmpty(y))
			{
				return 1;
			}

			bool foundX = _variantComparisonDataProvider.TryGetCardVariantComparisonDataByCardId(x, out var cardDataForComparisonX);
			bool foundY = _variantComparisonDataProvider.TryGetCardVariantComparisonDataByCardId(y, out var cardDataForComparisonY);

			// One missing record drops the pair to plain text order, which can disagree with set
			// order for other pairs.
			if (!foundX || !foundY)
			{
				// Fallback when no data: consistent ordinal string comparison
				return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
			}

			// The set comes from the record's CardId prefix before the first underscore, not from
			// CardSetId.
			string xSetCode = cardDataForComparisonX.CardId.Split('_')[0];
			string ySetCode = cardDataForComparisonY.CardId.Split('_')[0];
			int setComparison = _setComparer.Compare(xSetCode, ySetCode);

			// First, sort by expansion set.
			if (setComparison != 0)
			{
				return setComparison;
			}

			int xCardNumber = GetVariantAdjustedCardNumber(cardDataForComparisonX);
			int yCardNumber = GetVariantAdjustedCardNumber(cardDataForComparisonY);

			int cardNumberComparison = xCardNumber.CompareTo(yCardNumber);

			// Then, sort by their number within the set.
			if (cardNumberComparison != 0)
			{
				return cardNumberComparison;
			}

			// Then, sort by the variant code order (standard first).
			int xVariantOrder = GetVariantOrder(cardDataForComparisonX.VariantCode, cardDataForComparisonX.CardId);
			int yVariantOrder = GetVariantOrder(cardDataForComparisonY.VariantCode, cardDataForComparisonY.CardId);
			int variantOrderComparison = xVariantOrder.CompareTo(yVariantOrder);
			if (variantOrderComparison != 0)
			{
				return variantOrderComparison;
			}

			// Fallback to string comparison by card ID.
			return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
		}

		private int GetVariantOrder(string variantCode, string cardId)
		{
			// A blank variant code throws ArgumentException rather than sorting anywhere.
			if (string.IsNullOrWhiteSpace(variantCode))
			{
				throw new ArgumentException($"variantCode was null or empty.");
			}

			if (VariantCodeOrder.TryGetValue(variantCode, out int variantOrder))
			{
				return variantOrder;
			}

			throw new InvalidOperationException(
				$"Unknown variant code '{variantCode}' encountered for card ID '{cardId}'. " +
				$"Known variant codes are: {string.Join(", ", VariantCodeOrder.Keys)}. " +
				$"Please update {nameof(DataDrivenCardIdComparer)}.{nameof(VariantCodeOrder)} to include this variant code.");
		}

		/// <summary>
		/// Case-sensitive, so "STD" counts as special here even though the order table ignores
		/// case; any code ending in "ph" counts as parallel.
		/// </summary>
		private bool IsSpecialVariant(string variantCode)
		{
			// Any card that isn't normal (std) or parallel (ph) is a special variant:
			return 
				variantCode != "std" && !variantCode.EndsWith("ph");
		}

        /// <summary>
        /// Standard and parallel cards use CardNumber; special variants use the number after the
        /// underscore in their ID, e.g. "A1_250" gives 250.
        /// </summary>
        private int GetVariantAdjustedCardNumber(CardVariantComparisonDataDto cardDataForComparison)
        {
			if (!IsSpecialVariant(cardDataForComparison.VariantCode))
			{
				return cardDataForComparison.CardNumber; // Normal or standard parallel (i.e. isn't a special variant) so no adjustment.
			}

			// Special variants use the number from their card ID instead.

			int cardIDNumber = int.Parse(cardDataForComparison.CardId.Split('_')[1]);

			return cardIDNumber;
		}
	}
}
