/*
 * Gives the one-character code of each known format by display name. The name-to-character map is
 * copied from the manifest's definitions once, in the constructor, and each named property reads a
 * single entry from it.
 */
using System.Collections.Generic;
using CardDatabase.DataAccess.CardFormat;
using System.Linq;

namespace CardDatabase.DataAccess.CardFormat
{
    public class FormatCharsProvider : IFormatCharsProvider
    {
        /// <summary>
        /// Uses the default ordinal, case-sensitive comparer, so "EX" and "ex" are different keys.
        /// </summary>
        private readonly Dictionary<string, char> formatNameToCharValueMap;

        public static FormatCharsProvider Default { get; }
            = new FormatCharsProvider(CardFormatManifest.Default);

        /// <summary>
        /// A null manifest falls back to CardFormatManifest.Default. Building the map here forces
        /// the manifest to load its definitions, and two definitions with the same name make
        /// ToDictionary throw ArgumentException.
        /// </summary>
        public FormatCharsProvider(ICardFormatManifest cardFormatManifest = null)
        {
            cardFormatManifest = cardFormatManifest
                ?? CardFormatManifest.Default;
            this.formatNameToCharValueMap = cardFormatManifest.GetCardFormatDefinitions()
                .ToDictionary(
                    fd => fd.FormatName,
                    fd => fd.CharacterValue);
        }

        /// <summary>
        /// Each property indexes the map directly, so a name missing from the manifest throws
        /// KeyNotFoundException when the property is read, not when the provider is built.
        /// </summary>
        public char BasicEnergy => formatNameToCharValueMap["Basic Energy"];
        public char BasicStage => formatNameToCharValueMap["Basic Stage"];
        public char Stage1 => formatNameToCharValueMap["Stage 1"];
        public char Stage2 => formatNameToCharValueMap["Stage 2"];
        public char GX => formatNameToCharValueMap["GX"];
        public char EX => formatNameToCharValueMap["EX"];
        public char PrismStar => formatNameToCharValueMap["Prism Star"];
        public char Supporter => formatNameToCharValueMap["Supporter"];
        public char Item => formatNameToCharValueMap["Item"];
        public char Stadium => formatNameToCharValueMap["Stadium"];
        public char Tool => formatNameToCharValueMap["Tool"];
        public char SpecialEnergy => formatNameToCharValueMap["Special Energy"];
        public char Break => formatNameToCharValueMap["BREAK"];
        public char Mega => formatNameToCharValueMap["Mega"];
        public char TagTeam => formatNameToCharValueMap["Tag Team"];
        public char Restored => formatNameToCharValueMap["Restored"];
        public char UltraBeast => formatNameToCharValueMap["Ultra Beast"];
        /// <summary>
        /// Property names and keys differ in places, such as VMax for "VMAX" and Break for "BREAK";
        /// only the key string has to match the manifest.
        /// </summary>
        public char VMax => formatNameToCharValueMap["VMAX"];
        public char V => formatNameToCharValueMap["V"];
        public char AceSpec => formatNameToCharValueMap["ACE SPEC"];
        public char ItemPokemon => formatNameToCharValueMap["Item-Pokemon"];
        public char SingleStrike => formatNameToCharValueMap["Single Strike"];
        public char RapidStrike => formatNameToCharValueMap["Rapid Strike"];
        public char VUnion => formatNameToCharValueMap["V-UNION"];
        public char LVX => formatNameToCharValueMap["LV.X"];
        public char FusionStrike => formatNameToCharValueMap["Fusion Strike"];
        public char VStar => formatNameToCharValueMap["VSTAR"];
        public char Radiant => formatNameToCharValueMap["Radiant"];
        public char Plasma => formatNameToCharValueMap["Plasma"];
        /// <summary>
        /// Differs from EX only by case, through the separate keys "ex" and "EX".
        /// </summary>
        public char ex => formatNameToCharValueMap["ex"];
        public char Tera => formatNameToCharValueMap["Tera"];
        public char Ancient => formatNameToCharValueMap["Ancient"];
        public char Future => formatNameToCharValueMap["Future"];
        public char Legend => formatNameToCharValueMap["Legend"];
        public char Promo => formatNameToCharValueMap["Promo"];
        public char TrainerOwned => formatNameToCharValueMap["Trainer-Owned"];
        public char MegaEvolutionEx => formatNameToCharValueMap["Mega Evolution ex"];

        /// <summary>
        /// Non-throwing lookup for names that may be missing; formatChar is '\0' when it returns
        /// false.
        /// </summary>
        public bool TryGetFormatChar(string formatDisplayName, out char formatChar)
        {
            return formatNameToCharValueMap.TryGetValue(formatDisplayName, out formatChar);
        }
    }
}
