using System;

namespace CardDatabase.DataAccess
{
    /// <summary>
    /// Printing variant of a card, read from the uint "variant" column; the values are flags, and
    /// CardVariantComparer sorts by them, so standard cards come first.
    /// </summary>
    [Flags]
    public enum CardVariant : uint
    {
        Standard = 0,
        ParallelHolo = 1 << 0,
        OP = 1 << 1,
        YellowA = 1 << 2,
        PreconstructedDeck = 1 << 3,
        ThemeDeck = 1 << 4,
        Alternate = 1 << 5,
        PokeBallParallelHolo = 1 << 6,
        MasterBallParallelHolo = 1 << 7,
    }
}
