/*
 * Maps a CardVariant to its short code, e.g. ParallelHolo to "ph", and throws
 * ArgumentOutOfRangeException for values without a code.
 */
using System;
using System.Collections.Generic;

namespace CardDatabase.DataAccess
{

    public static class CardVariantExtensions
    {
        private static readonly Dictionary<CardVariant, string> cardVariantToShortVariantString = new Dictionary<CardVariant, string>()
        {
            { CardVariant.Standard, "std" },
            { CardVariant.ParallelHolo, "ph" },
            { CardVariant.OP, "op" },
            { CardVariant.YellowA, "ya" },
            { CardVariant.PreconstructedDeck, "pcd" },
            { CardVariant.ThemeDeck, "td" },
            { CardVariant.Alternate, "alt" },
            { CardVariant.PokeBallParallelHolo, "sph" },
            { CardVariant.MasterBallParallelHolo, "mph" },
        };

        public static string GetShortVariantString(this CardVariant cardVariant)
        {
            // Poke Ball and Master Ball parallel holo are tested by flag before the exact lookup,
            // so a value carrying either flag alongside others still maps to "sph" or "mph", and
            // "sph" wins if both are set.
            if (cardVariant.HasFlag(CardVariant.PokeBallParallelHolo))
            {
                return cardVariantToShortVariantString[CardVariant.PokeBallParallelHolo];
            }
            else if (cardVariant.HasFlag(CardVariant.MasterBallParallelHolo))
            {
                return cardVariantToShortVariantString[CardVariant.MasterBallParallelHolo];
            }
            // Every other value needs an exact key match.
            if (cardVariantToShortVariantString.ContainsKey(cardVariant))
            {
                return cardVariantToShortVariantString[cardVariant];
            }

            throw new ArgumentOutOfRangeException($"Unhandled CardVariant: {cardVariant}");
        }
    }
}
