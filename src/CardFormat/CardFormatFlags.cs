/*
 * Immutable set of format flags, held as a BitArray plus a BigInteger derived from it. Equality,
 * hashing and ordering use only the number, membership queries read the bits, and name listing
 * resolves set bits through the manifest. Instances are built from a ready bit array, from flag
 * values or from display names. Trailing unset bits add nothing to the number, so two instances
 * with the same set bits are equal even when their arrays differ in length or came from different
 * manifests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace CardDatabase.DataAccess.CardFormat
{
    public class CardFormatFlags : ICardFormatFlags, IComparable<ICardFormatFlags>
    {
        private readonly BitArray formatFlagsBitArray;
        /// <summary>
        /// Bit i adds 2^i to this value, so flags at bits 0 and 2 give 5.
        /// </summary>
        private readonly BigInteger numericValue;
        private readonly ICardFormatManifest cardFormatManifest;

        public CardFormatFlags(BitArray formatFlagsBitArray, ICardFormatManifest cardFormatManifest)
        {
            this.formatFlagsBitArray = formatFlagsBitArray;
            this.numericValue = ConvertBitArrayToBigInteger(formatFlagsBitArray);
            this.cardFormatManifest = cardFormatManifest;
        }

        public CardFormatFlags(FormatFlag[] formatFlagsArray, ICardFormatManifest cardFormatManifest)
            : this(CreateBitArray(formatFlagsArray), cardFormatManifest)
        {
        }

        /// <summary>
        /// The array is only as long as the highest flag plus one, so flags [2, 5] give length 6
        /// with bits 2 and 5 set. An empty input gives a one-bit array with nothing set.
        /// </summary>
        private static BitArray CreateBitArray(FormatFlag[] formatFlagsArray)
        {
            var maxFormatFlagValue = formatFlagsArray.Any()
                ? formatFlagsArray.Max(flag => (int)flag)
                : 0;

            var bitArray = new BitArray(maxFormatFlagValue + 1);
            foreach (var flag in formatFlagsArray)
            {
                bitArray.Set((int)flag, true);
            }

            return bitArray;
        }

        public CardFormatFlags(FormatFlag singleFormatFlag, ICardFormatManifest cardFormatManifest)
            : this(new FormatFlag[] { singleFormatFlag }, cardFormatManifest)
        {
        }

        public CardFormatFlags(IEnumerable<string> formatDisplayNames, ICardFormatManifest cardFormatManifest)
        {
            this.cardFormatManifest = cardFormatManifest;
            formatFlagsBitArray = CreateBitArrayFromFormatDisplayNames(formatDisplayNames, cardFormatManifest);
            numericValue = ConvertBitArrayToBigInteger(formatFlagsBitArray);
        }

        /// <summary>
        /// Has zero-length bits and no manifest, and its number is 0. ToString and
        /// GetFormatDefinitionsOfSetFlags have no bits to visit here, so they never reach the null
        /// manifest.
        /// </summary>
        public static readonly CardFormatFlags Empty = new CardFormatFlags(new BitArray(Array.Empty<bool>()), null);

        public bool HasFlag(FormatFlag formatFlag)
        {
            // A flag at or past the array's length counts as unset. This lets the short arrays
            // made by CreateBitArray be queried with any flag.
            if ((int)formatFlag < 0 || (int)formatFlag >= formatFlagsBitArray.Length)
            {
                return false;
            }

            return formatFlagsBitArray.Get((int)formatFlag);
        }

        public bool HasAnyFlag(params FormatFlag[] formatFlags)
        {
            foreach (var formatFlag in formatFlags)
            {
                if (HasFlag(formatFlag))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false and resets matchingFlag as soon as a second set flag is found. A set flag
        /// listed twice in formatFlags counts as two matches. When nothing matches, matchingFlag is
        /// default, which is bit 0.
        /// </summary>
        public bool HasExactlyOneOf(FormatFlag[] formatFlags, out FormatFlag matchingFlag)
        {
            var hasOneMatch = false;
            matchingFlag = default(FormatFlag);
            for (int flagIndex = 0; flagIndex < formatFlags.Length; flagIndex++)
            {
                if (HasFlag(formatFlags[flagIndex]))
                {
                    if (hasOneMatch)
                    {
                        matchingFlag = default(FormatFlag);
                        return false;
                    }

                    matchingFlag = formatFlags[flagIndex];
                    hasOneMatch = true;
                }
            }

            return hasOneMatch;
        }
        /// <summary>
        /// Runs as an iterator, so nothing happens until enumeration and definitions come out in
        /// ascending bit order. A set bit missing from the manifest throws KeyNotFoundException
        /// partway through, after earlier items have already been yielded.
        /// </summary>
        public IEnumerable<CardFormatDefinition> GetFormatDefinitionsOfSetFlags()
        {
            for (int bitIndex = 0; bitIndex < formatFlagsBitArray.Length; bitIndex++)
            {
                if (formatFlagsBitArray[bitIndex])
                {
                    if (cardFormatManifest.TryGetFormatDefinition((FormatFlag)bitIndex,
                        out CardFormatDefinition cardFormatDefinition))
                    {
                        yield return cardFormatDefinition;
                    }
                    else
                    {
                        throw new KeyNotFoundException(
                            string.Format(
                                "Could not find FormatFlag ({0}) in card format manifest.",
                                bitIndex));
                    }
                }
            }
        }
        
        public ICardFormatFlags GetEmpty()
        {
            return Empty;
        }

        /// <summary>
        /// Null sorts before any instance. Otherwise the numbers decide, so {bit 3} (8) ranks above
        /// {bits 0, 1, 2} (7).
        /// </summary>
        public int CompareTo(ICardFormatFlags other)
        {
            if (other == null)
            {
                return 1;
            }

            if (other is CardFormatFlags compareTarget)
            {
                return numericValue.CompareTo(compareTarget.numericValue);
            }

            // Any other ICardFormatFlags implementation is rejected, since only this class carries
            // the number being compared.
            throw new ArgumentException("Other object must be of type CardFormatFlags");
        }

        public override bool Equals(object obj)
        {
            return (obj is CardFormatFlags other)
                ? this.numericValue.Equals(other.numericValue)
                : false;
        }

        public override int GetHashCode()
        {
            return this.numericValue.GetHashCode();
        }

        public static bool operator ==(CardFormatFlags left, CardFormatFlags right)
        {
            // Casting to object compares references, which keeps this check from calling the
            // operator recursively.
            return (object)left == null
                ? (object)right == null
                : left.Equals(right);
        }

        public static bool operator !=(CardFormatFlags left, CardFormatFlags right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Set bits are named in ascending order and joined with " | ". A bit with no manifest
        /// entry appears as "&lt;unknown&gt; (n)" rather than throwing.
        /// </summary>
        public override string ToString()
        {
            var formatNames = new List<string>();
            for (int bitIndex = 0; bitIndex < this.formatFlagsBitArray.Length; bitIndex++)
            {
                if (this.formatFlagsBitArray[bitIndex])
                {
                    if (cardFormatManifest.TryGetFormatDefinition((FormatFlag)bitIndex,
                        out CardFormatDefinition cardFormatDefinition))
                    {
                        formatNames.Add(cardFormatDefinition.FormatName);
                    }
                    else
                    {
                        formatNames.Add(string.Format("<unknown> ({0})", bitIndex));
                    }
                }
            }

            return string.Join(" | ", formatNames);
        }

        /// <summary>
        /// The array is sized to the manifest's count and names must match the manifest exactly.
        /// The first unknown name throws KeyNotFoundException.
        /// </summary>
        private BitArray CreateBitArrayFromFormatDisplayNames(IEnumerable<string> formatDisplayNames,
            ICardFormatManifest cardFormatManifest)
        {
            var bitArray = new BitArray(cardFormatManifest.FormatsCount);
            foreach (var formatName in formatDisplayNames)
            {
                if (!cardFormatManifest.TryGetFormatFlag(formatName, out FormatFlag formatFlag))
                {
                    throw new KeyNotFoundException("Unhandled format display name in the manifest: " + formatName);
                }
                bitArray.Set((int)formatFlag, true);
            }


            return bitArray;
        }

        private BigInteger ConvertBitArrayToBigInteger(BitArray bitArray)
        {
            // Length/8+1 bytes always leaves the top byte's highest bit clear: 8 bits get 2 bytes,
            // and 7 bits get 1 byte with bit 7 unused. So the number is never negative, and CopyTo
            // puts bit 0 in the lowest bit of byte 0, matching BigInteger's little-endian byte
            // order.
            var bytes = new byte[(bitArray.Length / 8) + 1]; // +1 for potential remainder
            bitArray.CopyTo(bytes, 0);

            return new BigInteger(bytes);
        }
    }
}
