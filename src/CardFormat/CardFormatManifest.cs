/*
 * Lazily turns the definitions from a provider into three lookups: format character to bit index,
 * display name to flag, and flag to definition. The provider is called on first access to any
 * lookup, and all three share its result. Each dictionary is built the first time its own lookup
 * is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CardDatabase.DataAccess.CardFormat
{
    // provides format db information in convenient methods/structures
    public class CardFormatManifest : ICardFormatManifest
    {
        /// <summary>
        /// A Lazy&lt;T&gt; built from a delegate runs that delegate at most once, even when several
        /// threads reach it first at the same time.
        /// </summary>
        private readonly Lazy<IEnumerable<CardFormatDefinition>> cardFormatDefinitions;
        private readonly Lazy<Dictionary<char, int>> formatCharToBitArrayIndexMappings;
        private readonly Lazy<Dictionary<string, FormatFlag>> formatDisplayNameToFormatFlagMappings;
        private readonly Lazy<Dictionary<FormatFlag, CardFormatDefinition>> formatFlagToDefinitionMappings;

        public static CardFormatManifest Default { get; }
            = new CardFormatManifest(new HardCodedCardFormatDefinitionsProvider());

        public CardFormatManifest(ICardFormatDefinitionsProvider cardFormatDefinitionsProvider)
        {
            cardFormatDefinitions = new Lazy<IEnumerable<CardFormatDefinition>>(
                cardFormatDefinitionsProvider.GetCardFormatDefinitions);

            // ToDictionary throws ArgumentException on a duplicate key. Two definitions sharing a
            // character, name or bit index therefore fail on first use of the affected lookup, not
            // at construction.
            formatCharToBitArrayIndexMappings = new Lazy<Dictionary<char, int>>(
                () => cardFormatDefinitions.Value.ToDictionary(
                    def => def.CharacterValue,
                    def => def.BitIndex));

            // Ordinal comparison keeps case, so "ex" and "EX" are separate names.
            formatDisplayNameToFormatFlagMappings = new Lazy<Dictionary<string, FormatFlag>>(
                () => cardFormatDefinitions.Value.ToDictionary(
                    def => def.FormatName,
                    def => (FormatFlag)def.BitIndex,
                    StringComparer.Ordinal));

            formatFlagToDefinitionMappings = new Lazy<Dictionary<FormatFlag, CardFormatDefinition>>(
                () => cardFormatDefinitions.Value.ToDictionary(
                    def => (FormatFlag)def.BitIndex,
                    def => def));
        }

        /// <summary>
        /// An unknown character throws KeyNotFoundException naming that character instead of
        /// returning a default index.
        /// </summary>
        public int GetBitIndex(char formatChar)
        {
            if (!formatCharToBitArrayIndexMappings.Value.TryGetValue(formatChar,
                out int bitIndex))
            {
                throw new KeyNotFoundException(
                    string.Format("Unhandled format character: {0}", formatChar));
            }

            return bitIndex;
        }

        public bool TryGetFormatFlag(string formatDisplayName, out FormatFlag formatFlag)
        {
            return this.formatDisplayNameToFormatFlagMappings.Value.TryGetValue(formatDisplayName, out formatFlag);
        }

        public bool TryGetFormatDefinition(FormatFlag formatFlag, out CardFormatDefinition formatDefinition)
        {
            return this.formatFlagToDefinitionMappings.Value.TryGetValue(formatFlag, out formatDefinition);
        }

        /// <summary>
        /// Counts distinct characters, and builders size their bit arrays with it. Bit indices are
        /// therefore expected to run from 0 to this count minus one, since BitArray.Set throws
        /// ArgumentOutOfRangeException above that.
        /// </summary>
        public int FormatsCount => formatCharToBitArrayIndexMappings.Value.Count;

        public IEnumerable<CardFormatDefinition> GetCardFormatDefinitions()
        {
            return cardFormatDefinitions.Value;
        }
    }
}
