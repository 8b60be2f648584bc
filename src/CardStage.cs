/*
 * Wraps an optional format flag as a card evolution stage with a display name, and bases equality,
 * hashing and ordering on the flag alone. A stage with no flag, like None, equals every other
 * flagless stage and sorts before any flagged one; the display name only affects ToString.
 */
using CardDatabase.DataAccess.CardFormat;
using System;

namespace CardDatabase.DataAccess
{

    public class CardStage : IEquatable<CardStage>, IComparable<CardStage>
    {
        private readonly FormatFlag? formatFlagRepresentingStage;
        private readonly string displayName;

        public static CardStage None { get; }
            = new CardStage(null, null);

        [Obsolete("Use the constructor which takes a displayName parameter.")]
        public CardStage(FormatFlag? formatFlagRepresentingStage)
            : this(formatFlagRepresentingStage, null) { }

        public CardStage(FormatFlag? formatFlagRepresentingStage, string? displayName)
        {
            this.formatFlagRepresentingStage = formatFlagRepresentingStage;
            // The null-forgiving operator does not stop null being stored; ToString handles that
            // case.
            this.displayName = displayName!;
        }

        public override bool Equals(object obj) => Equals(obj as CardStage);
        public override int GetHashCode()
        {
            if (!formatFlagRepresentingStage.HasValue)
            {
                // All flagless stages share this hash, which agrees with Equals treating them as
                // equal.
                return (-1).GetHashCode();
            }
            return formatFlagRepresentingStage!.Value.GetHashCode();
        }

        public bool Equals(CardStage other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Without this branch, the HasValue guard below would make two flagless stages
            // unequal.
            if (!formatFlagRepresentingStage.HasValue &&
                !other.formatFlagRepresentingStage.HasValue)
            {
                return true;
            }

            return formatFlagRepresentingStage.HasValue &&
                formatFlagRepresentingStage.Equals(other.formatFlagRepresentingStage);
        }

        public static bool operator ==(CardStage lhs, CardStage rhs)
        {
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(CardStage lhs, CardStage rhs)
            => !(lhs == rhs);

        public override string ToString()
            => displayName ?? "<null>";

        /// <summary>
        /// Ordering: a null other sorts below this, a missing flag sorts below any present flag,
        /// and two present flags compare by FormatFlag's own CompareTo.
        /// </summary>
        public int CompareTo(CardStage? other)
        {
            if (other is null)
            {
                return 1;
            }

            // Lifted nullable equality is also true when both flags are null, so two flagless
            // stages compare as 0.
            if (formatFlagRepresentingStage == other.formatFlagRepresentingStage)
            {
                return 0;
            }

            if (formatFlagRepresentingStage is not null && other.formatFlagRepresentingStage is null)
            {
                return 1;
            }

            if (formatFlagRepresentingStage is null && other.formatFlagRepresentingStage is not null)
            {
                return -1;
            }

            return formatFlagRepresentingStage!.Value.CompareTo(other.formatFlagRepresentingStage!.Value);
        }
    }
}
