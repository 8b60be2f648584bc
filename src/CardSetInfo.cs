/*
 * Splits a set identifier such as "SM12" into series name "SM" and ordinal "12", renaming the RSV
 * and ZSV series to SV, and caches the result per identifier in a concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace CardDatabase.DataAccess
{
    [Obsolete("CardSetInfo is deprecated. Use CardSet instead.")]
    public readonly struct CardSetInfo
    {
        /// <summary>
        /// Same series and ordinal groups as the card-id pattern, anchored at both ends so the id
        /// must contain nothing else.
        /// </summary>
        private const string CardSetRegularExpressionPattern = @"^(?<seriesId>GUM|EC|DEBUG|[a-zA-Z]+?)(?<seriesOrdinal>([0-9]*(-5)?[A-Za-z]?|ALT|BSP))$";
        private static readonly ConcurrentDictionary<string, CardSetInfo> cachedCardSetInfos = new ConcurrentDictionary<string, CardSetInfo>();

        [Obsolete("Use CardSet instead.")]
        public static CardSetInfo Create(string cardSetId)
        {
            if (cachedCardSetInfos.TryGetValue(cardSetId, out var cardSetInfo))
            {
                return cardSetInfo;
            }
            cardSetInfo = new CardSetInfo(cardSetId);
            // If another thread stored the id first, TryAdd keeps that value and the indexer
            // returns it, so all callers get the same cached value.
            cachedCardSetInfos.TryAdd(cardSetId, cardSetInfo);
            return cachedCardSetInfos[cardSetId];
        }

        private CardSetInfo(string cardSetId)
        {
            (SeriesName, SeriesOrdinal) = GetSeriesNameAndOrdinal(cardSetId);
            SetID = cardSetId;
        }

        public string SeriesName { get; }
        public string SetID { get; }
        public string SeriesOrdinal { get; }

        private static (string seriesName, string seriesOrdinal) GetSeriesNameAndOrdinal(string cardSetId)
        {
            var cardSetNameRegex = new Regex(CardSetRegularExpressionPattern);
            // The match result is not checked; on a failed match both groups are empty strings,
            // giving an empty series name and ordinal.
            var match = cardSetNameRegex.Match(cardSetId);
            string cardSetIdPrefix = match.Groups["seriesId"].Value;
            string cardSetIdSuffix = match.Groups["seriesOrdinal"].Value;
            if (cardSetIdPrefix.Equals("RSV", StringComparison.OrdinalIgnoreCase) ||
                cardSetIdPrefix.Equals("ZSV", StringComparison.OrdinalIgnoreCase))
            {
                cardSetIdPrefix = "SV";
            }

            return (cardSetIdPrefix, cardSetIdSuffix);
        }
    }
}
