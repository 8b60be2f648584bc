/*
 * Orders card ID strings first by set, through a CardSetComparer over a SnapshotSortOrderProvider,
 * then by card number within the set. Remaining ties are broken by the parallel holo suffix.
 * CardInSetInfo.Create splits each ID into these parts.
 */
using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
	public class CardIdComparer : IComparer<string>
	{
		private CardParallelHoloComparer cardParallelHoloComparer =
			new CardParallelHoloComparer();
        private CardSetComparer cardSetComparer = new CardSetComparer(new SnapshotSortOrderProvider());
		public int Compare(string x, string y)
		{
			CardInSetInfo cardInSetX = CardInSetInfo.Create(x);
			CardInSetInfo cardInSetY = CardInSetInfo.Create(y);

			// A nonzero set result decides the order, so card numbers are compared only within the
			// same set.
			int cardSetComparison = cardSetComparer.Compare(cardInSetX.SetName, cardInSetY.SetName);
			if (cardSetComparison != 0)
				return cardSetComparison;

			int cardNumberComparison = cardInSetX.CardNumber.CompareTo(cardInSetY.CardNumber);
			if (cardNumberComparison != 0)
				return cardNumberComparison;

			// This compares the suffix ranks defined in CardParallelHoloComparer.
			return cardParallelHoloComparer.Compare(cardInSetX.ParallelHoloVariant, cardInSetY.ParallelHoloVariant);
		}
	}
}
