/*
 * Turns a set ordinal string into a float so that ordinals sort by number. A few fixed tokens map
 * to constants, and every parsed result is kept in a process-wide concurrent cache. Parsing splits
 * the text into a number, where "-5" is read as ".5", plus an optional single letter that adds a
 * fraction below one.
 */
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace CardDatabase.DataAccess.Comparers
{
    public class SetOrdinalComparisonValueParser
    {
        /// <summary>
        /// Matching ignores case and both groups may be empty, so "A" matches but then fails number
        /// parsing. Two letters or any other separator fails the match itself.
        /// </summary>
        private static readonly Regex setOrdinalMatcher = new Regex(@"^(?<numericPart>[0-9]*(?:-5)?)"
            + @"(?<alphaSuffix>(?:[A-Z])?)$", RegexOptions.IgnoreCase);

        private static ConcurrentDictionary<string, float> setOrdinalComparisonValuesCache
            = new ConcurrentDictionary<string, float>();

        private const float EmptyOrdinalComparisonValue = -1f;
        private const float EnergyCardSeriesOrdinalComparisonValue = 0.5f;
        private const float BspComparisonValue = 100f;
        private const float AltComparisonValue = 150f;

        public float ParseSetOrdinalComparisonValue(string setOrdinal)
        {
            // The fixed tokens are checked before the cache and the regex: "bsp" gives 100, "alt"
            // 150, "e" 0.5 and empty -1. Without its check, "e" would match with an empty number
            // and then fail parsing.
            if (setOrdinal.Equals("bsp", StringComparison.OrdinalIgnoreCase))
            {
                return BspComparisonValue;
            }

            if (setOrdinal.Equals("alt", StringComparison.OrdinalIgnoreCase))
            {
                return AltComparisonValue;
            }

            if (setOrdinal.Equals("e", StringComparison.OrdinalIgnoreCase))
            {
                return EnergyCardSeriesOrdinalComparisonValue;
            }

            if (setOrdinal == string.Empty)
            {
                return EmptyOrdinalComparisonValue;
            }

            // The cache is keyed by the exact input, so "9a" and "9A" get separate entries holding
            // the same value.
            if (setOrdinalComparisonValuesCache.TryGetValue(setOrdinal, out var comparisonValue))
            {
                return comparisonValue;
            }

	        float alphaSuffixValue = 0f;
            var matchResult = setOrdinalMatcher.Match(setOrdinal);
            if (!matchResult.Success)
            {
                throw new FormatException($"Set ordinal { setOrdinal ?? "<null>" } is not parsable for comparison.");
            }

            // For example "10-5" becomes "10.5", which parses to 10.5, while an empty numeric part
            // fails here.
            if (!float.TryParse(matchResult.Groups["numericPart"].Value.Replace("-", "."),
                    System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out float ordinalNumber))
            {
                throw new FormatException($"Could not parse set ordinal { setOrdinal ?? "<null>" } for comparison.");
            }

            string alphaSuffix = matchResult.Groups["alphaSuffix"].Value;
            if (!string.IsNullOrWhiteSpace(alphaSuffix))
            {
                // The lower-cased letter's code divided by 255 stays under 1. So "9A" gives 9 +
                // 97/255 ≈ 9.38, which falls between 9 and 10.
                alphaSuffixValue = alphaSuffix.ToLower()[0] / (float)0xFF;
            }

            comparisonValue = ordinalNumber + alphaSuffixValue;
            // TryAdd keeps whichever value a concurrent caller stored first; every caller computes
            // the same number for the same input.
            setOrdinalComparisonValuesCache.TryAdd(setOrdinal, comparisonValue);

            return comparisonValue;
        }
    }
}
