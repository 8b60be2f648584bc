/*
 * Builds flag sets from strings of format characters. The manifest maps each character to a bit
 * index, those bits are set in an array sized to the manifest's format count, and the resulting
 * CardFormatFlags is kept per input string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CardDatabase.DataAccess.CardFormat
{
    // responsibilities: create card format bit arrays
    public class CardFormatBitArrayFlagsBuilder : ICardFormatBitArrayFlagsBuilder
    {
        private readonly ICardFormatManifest formatManifest;
        /// <summary>
        /// Keyed by the exact input, so "AB" and "BA" get separate entries whose flags compare
        /// equal.
        /// </summary>
        private readonly Dictionary<string, CardFormatFlags> cardFormatFlagsCache;

        private static CardFormatBitArrayFlagsBuilder defaultInstance;
        /// <summary>
        /// Created on first read using CardFormatManifest.Default; later reads return that same
        /// instance.
        /// </summary>
        public static CardFormatBitArrayFlagsBuilder Default
        {
            get
            {
                if (defaultInstance == null)
                {
                    defaultInstance = new CardFormatBitArrayFlagsBuilder(CardFormatManifest.Default);
                }

                return defaultInstance;
            }
        }

        public CardFormatBitArrayFlagsBuilder(ICardFormatManifest formatManifest)
        {
            this.formatManifest = formatManifest;
            cardFormatFlagsCache = new Dictionary<string, CardFormatFlags>();
        }

        public ICardFormatFlags Build(string cardFormatString)
        {
            if (cardFormatString == null)
            {
                throw new ArgumentNullException(nameof(cardFormatString));
            }

            // Whitespace-only input returns the shared Empty instance and is never cached.
            if (string.IsNullOrWhiteSpace(cardFormatString))
            {
                return CardFormatFlags.Empty;
            }

            if (cardFormatFlagsCache.TryGetValue(cardFormatString, out var cardFormatFlag))
            {
                return cardFormatFlag;
            }

            BitArray flagsBitArray = new System.Collections.BitArray(formatManifest.FormatsCount);
            List<int> bitIndices = new List<int>();

            // An unknown character makes GetBitIndex throw KeyNotFoundException before any bit is
            // set or cached. A repeated character simply sets the same bit again.
            foreach (var formatChar in cardFormatString)
            {
                bitIndices.Add(formatManifest.GetBitIndex(formatChar));
            }

            foreach (int bitIndex in bitIndices)
            {
                flagsBitArray.Set(bitIndex, true);
            }

            cardFormatFlag = new CardFormatFlags(flagsBitArray, formatManifest);
            cardFormatFlagsCache.Add(cardFormatString, cardFormatFlag);

            return cardFormatFlag;
        }
    }
}
