/*
 * Turns a card format string into an ICardFormatFlags value. Each character becomes a flag through
 * the manifest's bit index, and a null or empty string gives CardFormatFlags.Empty.
 */
using CardDatabase.DataAccess.CardFormat;
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess
{
    public class CardFormatFlagsBuilder
    {
        private readonly ICardFormatManifest cardFormatManifest;

        public CardFormatFlagsBuilder(ICardFormatManifest cardFormatManifest)
        {
            this.cardFormatManifest = cardFormatManifest;
        }

        public ICardFormatFlags Build(string cardFormatString)
        {
            return GetFormatFlagsFromFormatString(cardFormatString);
        }

        private ICardFormatFlags GetFormatFlagsFromFormatString(string formatString)
        {
            if (string.IsNullOrEmpty(formatString))
            {
                return CardFormatFlags.Empty;
            }

            var cardFormatBitFlags = new HashSet<FormatFlag>();
            foreach (char formatChar in formatString)
            {
                // Each character is mapped to a bit index by the manifest and cast to FormatFlag.
                // The HashSet drops repeats, so "AAB" yields at most two flags.
                var formatFlag = (FormatFlag)cardFormatManifest.GetBitIndex(formatChar);
                cardFormatBitFlags.Add(formatFlag);
            }
            return new CardFormatFlags(cardFormatBitFlags.ToArray(), cardFormatManifest);
        }
    }
}
