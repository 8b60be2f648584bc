using System.Collections.Generic;

namespace CardDatabase.DataAccess.Comparers
{
    public class OrderedSeriesNamesProvider : IOrderedSeriesNamesProvider
	{
		/// <summary>
		/// Position in this array is the series rank; inserting a name moves every series after it.
		/// </summary>
		private static readonly string[] orderedSeriesNames =
		{
			"EC",
			"SVE", // Scarlet & Violet Energies
			"ECALT",

			"HGSS", // HeartGold & SoulSilver
			"HGSSBSP", // Heart Gold SoulSilver Promos
			
			"BW",  // Black & White
			"BWBSP", // Black White Promos
			"BWALT", // Black White Alt Arts

			"XY", // XY
            "XYBSP", // XY Black Star Promos
			"XYALT", // XY Alt Arts

			"SM",  // Sun & Moon
			"GUM",
			"SMBSP", // Sun Moon Black Star Promos
			"SMALT", // Sun Moon Alt Arts

			"SWSH", // Sword & Shield
			"SWSHBSP", // Sword Shield Black Star Promos
			"SWSHALT", // Sword Shield Alt Arts

			"SV", // Scarlet & Violet
			"SVBSP", // Scarlet & Violet Black Star Promos
			"SVALT", // Scarlet & Violet Alt Arts

			"RSV",
			"ZSV",
			"ME",

			"DEBUG", // for testing

			"SES",
		};

		/// <summary>
		/// Gets an ordered collection of series names.
		/// </summary>
		/// <returns>The ordered collection of series names.</returns>
		public IEnumerable<string> GetSeriesNames()
		{
			// Returns the shared static array itself, not a copy.
			return orderedSeriesNames;
		}
	}
}
