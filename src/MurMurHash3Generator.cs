/*
 * Hashes a string by encoding it as UTF-8 bytes, wrapping those bytes in an in-memory stream and
 * returning the int that MurMurHash3.Hash computes from that stream.
 */
using System.IO;
using System.Text;

namespace CardDatabase.DataAccess
{
    public class MurMurHash3Generator : IHashValueGenerator
    {
        public int GenerateHashValue(string sourceString)
        {
            UTF8Encoding encoder = new UTF8Encoding();
            byte[] inputBytes = encoder.GetBytes(sourceString);
            using (MemoryStream inputStream = new MemoryStream(inputBytes))
            {
                return MurMurHash3.Hash(inputStream);
            }
        }
    }
}
