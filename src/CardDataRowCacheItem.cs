/*
 * Keeps a static, process-wide map from card ID to a bundle of optional per-card values, with card
 * IDs compared case-insensitively. Callers look an entry up with GetValuesCacheItem; most fields
 * are nullable, so an unset value stays null.
 */
using CardDatabase.DataAccess.CardFormat;
using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{
    public class CardDataRowCacheItem
    {
        /// <summary>
        /// Static, so every caller shares one map; the OrdinalIgnoreCase comparer makes "ab12" and
        /// "AB12" the same key.
        /// </summary>
        internal static readonly Dictionary<string, CardDataRowCacheItem> valuesCache = new Dictionary<string, CardDataRowCacheItem>(StringComparer.OrdinalIgnoreCase);

        internal int? CardNumber;
        internal int? ExpansionDenominator;
        internal string CardTyping;
        internal int? EnergySortIndex;
        internal bool? IsUltraBeast;
        internal bool? IsTera;
        internal ICardFormatFlags CardFormatFlags;
        internal CardStage CardStage;
        internal bool? IsParallelHolo;
        internal int? WeaknessAmount;
        internal int? ResistanceAmount;
        internal Rarity Rarity;
        internal string CardNotes;
        internal string CondensedCardNotes;
        internal GeneralCardType? GeneralCardType;
        internal string RichTextEncodedLocalizedCardName;
        internal string[] RichTextEncodedActionNames;
        internal string RichTextEncodedActionNamesLanguageCode;
        internal string[] RichTextEncodedActionTexts;
        internal string RichTextEncodedActionTextsLanguageCode;
        internal int? ClientRaritySortOrder;
        internal bool? IsFoil;
        internal CardSet CardSet;
        /// <summary>
        /// On a miss this returns a new, empty item and does not add it to valuesCache, so two
        /// misses for the same ID give two separate objects.
        /// </summary>
        internal static CardDataRowCacheItem GetValuesCacheItem(string cardID)
        {
            if (valuesCache.ContainsKey(cardID))
            {
                return valuesCache[cardID];
            }
            return new CardDataRowCacheItem();
        }
    }

}
