/*
 * Immutable description of one card format: its name, bit position, one-character code, earliest
 * availability timestamp and display localisation id. Two definitions are equal only when all five
 * fields are equal.
 */
using System;

namespace CardDatabase.DataAccess.CardFormat
{
    public class CardFormatDefinition : IEquatable<CardFormatDefinition>
    {
        public CardFormatDefinition(string formatName,
            int bitIndex,
            char characterValue,
            DateTime earliestAvailableDateTimestamp,
            string displayLocId = null)
        {
            FormatName = formatName;
            BitIndex = bitIndex;
            CharacterValue = characterValue;
            EarliestAvailableDateTimestamp = earliestAvailableDateTimestamp;
            // A null id becomes empty, so equality and hashing never meet a null in this field.
            DisplayLocId = displayLocId ?? string.Empty;
        }

        public string FormatName { get; }
        public int BitIndex { get; }
        public char CharacterValue { get; }
        public DateTime EarliestAvailableDateTimestamp { get; }
        public string DisplayLocId { get; }

        public override bool Equals(object obj)
        {
            // Any object that is not a CardFormatDefinition becomes null here and so compares
            // unequal.
            return Equals(obj as CardFormatDefinition);
        }

        public bool Equals(CardFormatDefinition other)
        {
            if (other == null)
            {
                return false;
            }

            return FormatName == other.FormatName
                && BitIndex == other.BitIndex
                && CharacterValue == other.CharacterValue
                && EarliestAvailableDateTimestamp == other.EarliestAvailableDateTimestamp
                && DisplayLocId == other.DisplayLocId;
        }

        /// <summary>
        /// Starts at 17 and folds in each of the five field hashes as hash*23 + next, so
        /// definitions equal under Equals always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + FormatName.GetHashCode();
            hash = hash * 23 + BitIndex.GetHashCode();
            hash = hash * 23 + CharacterValue.GetHashCode();
            hash = hash * 23 + EarliestAvailableDateTimestamp.GetHashCode();
            hash = hash * 23 + DisplayLocId.GetHashCode();

            return hash;
        }
    }
}
