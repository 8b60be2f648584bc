/*
 * Orders parallel holo suffix strings. The empty string (no suffix) comes first, then "ph", "sph"
 * and "mph", and unrecognised suffixes come last.
 */
using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
	public class CardParallelHoloComparer : Comparer<string>
	{
		private static Dictionary<string,int> parallelHoloTypeOrder = new Dictionary<string, int>()
		{
				{ ParallelHoloSuffixes.ParallelHolo, 1 },
				{ ParallelHoloSuffixes.PokeballParallelHolo, 2 },
				{ ParallelHoloSuffixes.MasterBallParallelHolo, 3 },
		};

		private class ParallelHoloSuffixes
		{
			public const string ParallelHolo = "ph";
			public const string PokeballParallelHolo = "sph";
			public const string MasterBallParallelHolo = "mph";
		}

		public override int Compare(string x, string y)
		{
			// Two empty strings are equal. An empty string sorts before any non-empty suffix.
			if (x == string.Empty)
				return y == string.Empty ? 0 : -1;
			if (y == string.Empty)
				return 1;

			// An unknown suffix ranks 99, so it sorts after the three known ones and ties with any
			// other unknown suffix. For example, "mph" against "xyz" is 3 against 99, giving -1.
			int xOrder = parallelHoloTypeOrder.TryGetValue(x, out int valueX) ? valueX : 99;
			int yOrder = parallelHoloTypeOrder.TryGetValue(y, out int valueY) ? valueY : 99;

			if (xOrder == yOrder)
				return 0;
			else if (xOrder < yOrder)
				return -1;
			return 1;
		}
	}
}
