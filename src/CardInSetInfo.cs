/*
 * Parses a card identifier with one case-insensitive regular expression into series, set, card
 * number and optional parallel-holo parts, and caches each parsed value under its exact identifier
 * string. Create checks the cache and otherwise runs the constructor, which matches the pattern,
 * remaps some series codes through ResolveSeriesNameForRSV_ZSV_GUM_EC and builds the set name from
 * series code and ordinal.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CardDatabase.DataAccess


{
    public readonly struct CardInSetInfo
    {
        /// <summary>
        /// Example: "SM1_12_ph2" gives seriesId "SM", seriesOrdinal "1", cardNumber "12", phVariant
        /// "_ph" and phSuffix "2". The suffix must be 2-9 or at least two digits, so "SM1_12_ph1"
        /// does not match and the constructor throws; \D* lets non-digit characters sit between the
        /// underscore and the number.
        /// </summary>
        private const string CardIdRegularExpressionPattern = @"^(?<seriesId>GUM|EC|DEBUG|[a-zA-Z]+?)(?<seriesOrdinal>([0-9]*(-5)?[A-Za-z]?|ALT|BSP))_\D*(?<cardNumber>[0-9]+)((?<phVariant>_.?ph)(?<phSuffix>[2-9]|[1-9][0-9]+)?)?$";
        private static readonly Regex cardIdRegularExpression =
            new Regex(CardIdRegularExpressionPattern, RegexOptions.IgnoreCase);

        /// <summary>
        /// Uses the default ordinal comparer, so ids that differ only in case are parsed and stored
        /// separately.
        /// </summary>
        private static readonly Dictionary<string, CardInSetInfo> cachedCardInSetInfos = new Dictionary<string, CardInSetInfo>();

        /// <summary>
        /// An id that fails to parse throws before anything is added, so the cache only ever holds
        /// successful parses.
        /// </summary>
        public static CardInSetInfo Create(string cardId)
        {
            if (cachedCardInSetInfos.TryGetValue(cardId, out var cardInSetInfo))
            {
                return cardInSetInfo;
            }
            var newCardInSetInfo = new CardInSetInfo(cardId);
            cachedCardInSetInfos.Add(cardId, newCardInSetInfo);
            return cachedCardInSetInfos[cardId];
        }


        private const string RSV_IdentifierCode = "RSV";
        private const string ZSV_IdentifierCode = "ZSV";
        private const string GUM_IdentifierCode = "GUM";
        private const string SV_IdentifierCode = "SV";
        private const string SM_IdentifierCode = "SM";
        private const string EC_IdentifierCode = "EC";
        private const string BW_IdentifierCode = "BW";
        private const string XY_IdentifierCode = "XY";
        private const string SWSH_IdentifierCode = "SWSH";

        public CardInSetInfo(string cardId)
        {
            var match = cardIdRegularExpression.Match(cardId);
            if (!match.Success)
            {
                throw new FormatException($"Couldn't parse CardInSetInfo for cardId: {cardId}");
            }
            // Upper-casing makes the comparisons with the identifier constants below work for
            // lower-case input, which the pattern accepts.
            string originalSeriesId = match.Groups["seriesId"].Value.ToUpper();
            // The group holds only digits, so int.Parse can fail only with OverflowException when
            // the number exceeds Int32.
            int cardNumber = int.Parse(match.Groups["cardNumber"].Value);
            SeriesOrdinal = match.Groups["seriesOrdinal"].Value;
            CardNumber = cardNumber;
            CardId = cardId;
            string phVariant = match.Groups["phVariant"].Value;
            string phSuffix = match.Groups["phSuffix"].Value;
            // Trimming turns "_ph" into "ph" and "_sph" into "sph" for VariantCode, whereas
            // ParallelHoloVersion keeps the underscore, e.g. "_ph2".
            ParallelHoloVariant = string.IsNullOrEmpty(phVariant)
                ? null
                : new ParallelHoloVariantInfo(phVariant.Trim(new[] { '_' }), phSuffix);
            IsParallelHolo = ParallelHoloVariant != null;
            ParallelHoloVersion = phVariant + phSuffix;
            SeriesName = ResolveSeriesNameForRSV_ZSV_GUM_EC(originalSeriesId, cardNumber);
            // EC sets ignore the ordinal; otherwise seriesId "SM" plus ordinal "1" gives "SM1",
            // upper-cased again because the ordinal keeps its input case.
            SetName = (originalSeriesId == EC_IdentifierCode) ? EC_IdentifierCode : (originalSeriesId + SeriesOrdinal).ToUpper();
            SeriesCode = SeriesName;
            SetCode = SetName;
            SetSuffix = SeriesOrdinal;
        }

        /// <summary>
        /// Maps RSV and ZSV to SV and GUM to SM; EC is split by card number into BW (1-8), XY
        /// (9-17), SM (18-35) and SWSH (36-52), so EC card 20 resolves to SM, and EC numbers
        /// outside 1-52 stay EC.
        /// </summary>
        private static string ResolveSeriesNameForRSV_ZSV_GUM_EC(string originalSeriesId, int cardNumber)
        {
            if ((originalSeriesId == RSV_IdentifierCode) ||
                (originalSeriesId == ZSV_IdentifierCode))

            {
                return SV_IdentifierCode;
            }
            else if (originalSeriesId == GUM_IdentifierCode)
            {

                return SM_IdentifierCode;
            }
            else if (originalSeriesId == EC_IdentifierCode)
            {
                if (cardNumber >= 1 && cardNumber <= 8)
                    return BW_IdentifierCode;
                else if (cardNumber >= 9 && cardNumber <= 17)
                    return XY_IdentifierCode;
                else if (cardNumber >= 18 && cardNumber <= 35)
                    return SM_IdentifierCode;
                else if (cardNumber >= 36 && cardNumber <= 52)
                    return SWSH_IdentifierCode;
                else
                    return originalSeriesId;
            }
            else
            {
                return originalSeriesId;
            }
        }


        public string SeriesName { get; }
        public string SetName { get; }
        public string SetCode { get; }
        public string SeriesCode { get; }


        public string SeriesOrdinal { get; }
        [Obsolete("SetSuffix info was only used for card sorting, which is now data-driven.")]
        public string SetSuffix { get; }
        public int CardNumber { get; }
        public string CardId { get; }

        public bool IsParallelHolo { get; }
        [Obsolete("Use ParallelHoloVariant instead.")]
        public string ParallelHoloVersion { get; }

        public ParallelHoloVariantInfo ParallelHoloVariant { get; }

        public class ParallelHoloVariantInfo
        {
            public ParallelHoloVariantInfo(string parallelHoloVariantCode, string suffix)
            {
                VariantCode = parallelHoloVariantCode;
                Suffix = suffix;
            }

            public string VariantCode { get; }
            public string Suffix { get; }

            public override string ToString() => VariantCode + Suffix;

            /// <summary>
            /// A null instance converts to an empty string instead of throwing, so a card without a
            /// parallel-holo variant yields "".
            /// </summary>
            public static implicit operator string(ParallelHoloVariantInfo info) => info?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Only CardId feeds the hash, so it matches the cache's one-value-per-id keying.
        /// </summary>
        public override int GetHashCode() => CardId.GetHashCode();
    }
}
