/*
 * Resolves format flags by display name through a manifest. Each named property looks its name up
 * again on every read. An unknown name throws ArgumentOutOfRangeException, so a property fails
 * only when it is read for a name the manifest lacks.
 */
using System;

namespace CardDatabase.DataAccess.CardFormat
{
    public class FormatFlagsProvider : IFormatFlagsProvider
    {
        private readonly ICardFormatManifest cardFormatManifest;

        public static FormatFlagsProvider Default { get; } 
            = new FormatFlagsProvider(CardFormatManifest.Default);

        public FormatFlagsProvider(ICardFormatManifest cardFormatManifest)
        {
            // Unlike FormatCharsProvider, a null manifest is rejected here rather than replaced
            // with the default.
            this.cardFormatManifest = cardFormatManifest
                ?? throw new ArgumentNullException(nameof(cardFormatManifest));
        }

        /// <summary>
        /// Keys go through the manifest's ordinal, case-sensitive name lookup. Property names
        /// differ from keys in places, such as ACESPEC for "ACE SPEC" and VUNION for "V-UNION".
        /// </summary>
        public FormatFlag BasicEnergy => GetFlagByDisplayName("Basic Energy");
        public FormatFlag BasicStage => GetFlagByDisplayName("Basic Stage");
        public FormatFlag Stage1 => GetFlagByDisplayName("Stage 1");
        public FormatFlag Stage2 => GetFlagByDisplayName("Stage 2");
        public FormatFlag GX => GetFlagByDisplayName("GX");
        public FormatFlag EX => GetFlagByDisplayName("EX");
        public FormatFlag PrismStar => GetFlagByDisplayName("Prism Star");
        public FormatFlag Supporter => GetFlagByDisplayName("Supporter");
        public FormatFlag Item => GetFlagByDisplayName("Item");
        public FormatFlag Stadium => GetFlagByDisplayName("Stadium");
        public FormatFlag Tool => GetFlagByDisplayName("Tool");
        public FormatFlag SpecialEnergy => GetFlagByDisplayName("Special Energy");
        public FormatFlag BREAK => GetFlagByDisplayName("BREAK");
        public FormatFlag Mega => GetFlagByDisplayName("Mega");
        public FormatFlag TagTeam => GetFlagByDisplayName("Tag Team");
        public FormatFlag Restored => GetFlagByDisplayName("Restored");
        public FormatFlag UltraBeast => GetFlagByDisplayName("Ultra Beast");
        public FormatFlag VMAX => GetFlagByDisplayName("VMAX");
        public FormatFlag V => GetFlagByDisplayName("V");
        public FormatFlag ACESPEC => GetFlagByDisplayName("ACE SPEC");
        public FormatFlag ItemPokemon => GetFlagByDisplayName("Item-Pokemon");
        public FormatFlag SingleStrike => GetFlagByDisplayName("Single Strike");
        public FormatFlag RapidStrike => GetFlagByDisplayName("Rapid Strike");
        public FormatFlag VUNION => GetFlagByDisplayName("V-UNION");
        public FormatFlag LVX => GetFlagByDisplayName("LV.X");
        public FormatFlag FusionStrike => GetFlagByDisplayName("Fusion Strike");
        public FormatFlag VSTAR => GetFlagByDisplayName("VSTAR");
        public FormatFlag Radiant => GetFlagByDisplayName("Radiant");
        public FormatFlag Plasma => GetFlagByDisplayName("Plasma");
        /// <summary>
        /// Under the case-sensitive lookup, "ex" and "EX" resolve to different flags.
        /// </summary>
        public FormatFlag ex => GetFlagByDisplayName("ex");
        public FormatFlag Tera => GetFlagByDisplayName("Tera");
        public FormatFlag Ancient => GetFlagByDisplayName("Ancient");
        public FormatFlag Future => GetFlagByDisplayName("Future");
        public FormatFlag Legend => GetFlagByDisplayName("Legend");
        public FormatFlag Promo => GetFlagByDisplayName("Promo");
        public FormatFlag TrainerOwned => GetFlagByDisplayName("Trainer-Owned");
        public FormatFlag MegaEvolutionEx => GetFlagByDisplayName("Mega Evolution ex");

        /// <summary>
        /// Builds a new nine-element array on every call, so a caller can change it without
        /// affecting others. The elements follow the listed order, not bit order, and the call
        /// throws if any of the nine names is missing.
        /// </summary>
        public FormatFlag[] GetFormatFlagsRepresentingCardStages()
        {
            return new FormatFlag[]
            {
                BasicStage, Stage1, Stage2, VMAX, VUNION, LVX, VSTAR, BREAK, Mega
            };
        }

        /// <summary>
        /// Throwing lookup used by every property. TryGetFormatFlagByDisplayName below is the
        /// non-throwing form, and it leaves formatFlag as bit 0 when it returns false.
        /// </summary>
        public FormatFlag GetFlagByDisplayName(string formatDisplayName)
        {
            if (cardFormatManifest.TryGetFormatFlag(formatDisplayName, out FormatFlag formatFlag))
            {
                return formatFlag;
            }

            throw new ArgumentOutOfRangeException($"Unknown format display name: {formatDisplayName}");
        }

        public bool TryGetFormatFlagByDisplayName(string formatDisplayName, out FormatFlag formatFlag)
        {
            return cardFormatManifest.TryGetFormatFlag(formatDisplayName, out formatFlag);
        }
    }
}
