/*
 * Holds two byte utilities: a wrapper that compresses and decompresses whole buffers with QuickLZ,
 * and a 32-bit hash over a stream in the MurmurHash3 style. The hash reads four bytes at a time
 * until a read comes back empty and mixes each block into a running state. It then folds in the
 * total byte count and runs a final mixing step.
 */
using System.IO;

namespace CardDatabase.DataAccess
{
    public static class BufferedRealtimeCompressionEngine
    {
        /// <summary>
        /// Compresses at QuickLZ level 1. The output must go through Decompress to get the input
        /// back.
        /// </summary>
        public static byte[] Compress(byte[] bytes)
        {
            return QuickLZ.compress(bytes, 1);
        }

        public static byte[] Decompress(byte[] bytes)
        {
            return QuickLZ.decompress(bytes);
        }
    }
    #region MurmurHash3

    public static class MurMurHash3
    {
        /// <summary>
        /// A fixed seed, so changing it changes every hash value this class produces.
        /// </summary>
        private const uint seed = 144;

        /// <summary>
        /// Hashing starts at the stream's current position, and disposing the reader also closes
        /// the caller's stream. ReadBytes returns fewer than four bytes only at the end of the
        /// stream, so only the last block can take a short case. A short block is XORed into h1
        /// without h1's rotate-and-add step.
        /// </summary>
        public static int Hash(Stream stream)
        {
            uint h1 = seed;
            uint h2 = 0;
            uint count = 0;

            using (var reader = new BinaryReader(stream))
            {
                var bytes = reader.ReadBytes(4);
                while (bytes.Length != 0)
                {
                    count += (uint)bytes.Length;
                    switch (bytes.Length)
                    {
                        case 4:
                            h2 = (uint)bytes[0] | ((uint)bytes[1] << 8) | ((uint)bytes[2] << 16) |
                                 ((uint)bytes[3] << 24);

                            h2 *= 0xcc9e2d51;
                            h2 = rotl32(h2, 15);
                            h2 *= 0x1b873593;

                            h1 ^= h2;
                            h1 = rotl32(h1, 13);
                            h1 = (h1 * 5) + 0xe6546b64;

                            break;
                        case 3:
                            h2 = (uint)bytes[0] | ((uint)bytes[1] << 8) | ((uint)bytes[2] << 16);
                            h2 *= 0xcc9e2d51;
                            h2 = rotl32(h2, 15);
                            h2 *= 0x1b873593;
                            h1 ^= h2;
                            break;
                        case 2:
                            h2 = (uint)bytes[0] | (uint)bytes[1] << 8;
                            h2 *= 0xcc9e2d51;
                            h2 = rotl32(h2, 15);
                            h2 *= 0x1b873593;
                            h1 ^= h2;
                            break;
                        case 1:
                            h2 = bytes[0];
                            h2 *= 0xcc9e2d51;
                            h2 = rotl32(h2, 15);
                            h2 *= 0x1b873593;
                            h1 ^= h2;
                            break;
                    }

                    bytes = reader.ReadBytes(4);
                }
            }

            h1 ^= count;
            h1 = fmix(h1);

            // An unchecked cast that keeps the bits, so any hash above int.MaxValue comes out
            // negative.
            return (int)h1;
        }

        private static uint rotl32(uint x, byte r)
        {
            // Rotates left by r bits. The shift counts used here are 13 and 15.
            return (x << r) | (x >> (32 - r));
        }

        /// <summary>
        /// Final mixing that spreads every bit of h across the whole 32-bit result.
        /// </summary>
        private static uint fmix(uint h)
        {
            h ^= h >> 16;
            h *= 0x85ebca6b;
            h ^= h >> 13;
            h *= 0xc2b2ae35;
            h ^= h >> 16;
            return h;
        }
    }

    #endregion
}
