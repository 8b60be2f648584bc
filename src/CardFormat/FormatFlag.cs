/*
 * Wraps a bit index so format flags have their own type, but converts implicitly to and from int,
 * so any integer, even a negative or unmapped one, becomes a flag. default(FormatFlag) is bit 0,
 * and equality, hashing and ordering all follow the index.
 */
using System;

namespace CardDatabase.DataAccess.CardFormat
{
    public readonly struct FormatFlag : IComparable<FormatFlag>
    {
        private readonly int bitIndex;

        private FormatFlag(int bitIndex) => this.bitIndex = bitIndex;
        public static implicit operator int(FormatFlag flag) => flag.bitIndex;
        public static implicit operator FormatFlag(int value) => new FormatFlag(value);
        public override bool Equals(object obj) => obj is FormatFlag && bitIndex == ((FormatFlag)obj).bitIndex;
        public override int GetHashCode() => bitIndex.GetHashCode();
        public override string ToString() => bitIndex.ToString();
        public static bool operator ==(FormatFlag left, FormatFlag right) => left.bitIndex == right.bitIndex;
        public static bool operator !=(FormatFlag left, FormatFlag right) => !(left == right);
        public int CompareTo(FormatFlag other)
        {
            return bitIndex.CompareTo(other.bitIndex);
        }
    }
}
