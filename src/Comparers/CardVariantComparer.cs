/*
 * Orders CardDataRow objects by CardVariant first, then by card ID through CardIdComparer.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
	public class CardVariantComparer : IComparer<CardDataRow>
	{
		private readonly CardIdComparer cardIdComparer = new CardIdComparer();

		public int Compare(CardDataRow x, CardDataRow y)
		{
			int variantComparison = x.CardVariant.CompareTo(y.CardVariant);
			if (variantComparison != 0)
				return variantComparison;

			// This tie-break applies only when both rows have the same variant.
			return cardIdComparer.Compare(x.CardID, y.CardID);
		}
	}
}
