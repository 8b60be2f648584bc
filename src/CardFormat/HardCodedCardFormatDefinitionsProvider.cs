/*
 * The built-in list of card formats that CardFormatManifest.Default loads: one definition per
 * format, with bit indices 0 to 36 in the order FormatFlagsProvider lists the formats and one
 * distinct format character each.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess.CardFormat
{
    public class HardCodedCardFormatDefinitionsProvider : ICardFormatDefinitionsProvider
    {
        /// <summary>
        /// Position in this array is the bit index. The characters that DefaultCardNotesBuilder
        /// reads from format strings (for example '0' for "Basic Stage" and 'S' for "Supporter")
        /// belong to the formats it names.
        /// </summary>
        private static readonly (string formatName, char characterValue)[] Formats =
        {
            ("Basic Energy", 'e'), ("Basic Stage", '0'), ("Stage 1", '1'), ("Stage 2", '2'),
            ("GX", 'G'), ("EX", 'E'), ("Prism Star", 'P'), ("Supporter", 'S'), ("Item", 'I'),
            ("Stadium", 'A'), ("Tool", 'T'), ("Special Energy", 's'), ("BREAK", 'B'), ("Mega", 'M'),
            ("Tag Team", 'U'), ("Restored", 'r'), ("Ultra Beast", 'b'), ("VMAX", '^'), ("V", 'V'),
            ("ACE SPEC", 'a'), ("Item-Pokemon", 'K'), ("Single Strike", 'i'), ("Rapid Strike", 'j'),
            ("V-UNION", 'X'), ("LV.X", 'l'), ("Fusion Strike", 'f'), ("VSTAR", 'v'), ("Radiant", 'd'),
            ("Plasma", 'p'), ("ex", 'x'), ("Tera", 't'), ("Ancient", 'n'), ("Future", 'u'),
            ("Legend", 'g'), ("Promo", 'o'), ("Trainer-Owned", 'w'), ("Mega Evolution ex", 'm'),
        };

        public IEnumerable<CardFormatDefinition> GetCardFormatDefinitions()
        {
            return Formats.Select((format, bitIndex) =>
                new CardFormatDefinition(format.formatName, bitIndex, format.characterValue, DateTime.MinValue));
        }
    }
}
