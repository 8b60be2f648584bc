/*
 * Represents a card set as series code, set code and suffix, with value equality over all three
 * compared as ordinal strings, so separately built instances with the same codes match as set
 * members and dictionary keys.
 */
using System;

namespace CardDatabase.DataAccess
{
    public sealed class CardSet : IEquatable<CardSet>
    {
        public CardSet(string seriesCode, string setCode, string setSuffix)
        {
            SeriesCode = seriesCode;
            SetCode = setCode;
            SetSuffix = setSuffix;
        }

        public string SeriesCode { get; }
        public string SetCode { get; }
        public string SetSuffix { get; }

        public override string ToString() => $"{SetCode} ({SeriesCode})";


        public override bool Equals(object obj) => Equals(obj as CardSet);
        public bool Equals(CardSet other)
        {
            // This test goes through operator ==, which returns true for a null other without
            // calling Equals again.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return SeriesCode == other.SeriesCode &&
                SetCode == other.SetCode &&
                SetSuffix == other.SetSuffix;
        }

        public override int GetHashCode()
        {
            int hashCode = 17;
            // Combines the three codes with the 17/23 multiply-add pattern, treating a null code
            // as 0 so null parts hash without throwing.
            hashCode = (hashCode * 23) + (SeriesCode?.GetHashCode() ?? 0);
            hashCode = (hashCode * 23) + (SetCode?.GetHashCode() ?? 0);
            hashCode = (hashCode * 23) + (SetSuffix?.GetHashCode() ?? 0);
            return hashCode;
        }

        public static bool operator ==(CardSet lhs, CardSet rhs)
        {
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }
                return false;
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(CardSet lhs, CardSet rhs) => !(lhs == rhs);
    }
}
