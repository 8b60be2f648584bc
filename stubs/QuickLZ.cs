/*
 * Stand-in for QuickLZ, the outside compression library that BufferedRealtimeCompressionEngine
 * calls and that no package registry serves. It keeps QuickLZ's two calls and hands the work to
 * System.IO.Compression's Deflate, so its output is Deflate data, not QuickLZ's own format.
 */
using System.IO;
using System.IO.Compression;

internal static class QuickLZ
{
    public static byte[] compress(byte[] source, int level)
    {
        var output = new MemoryStream();
        using (var deflate = new DeflateStream(output, level <= 1 ? CompressionLevel.Fastest : CompressionLevel.SmallestSize))
        {
            deflate.Write(source, 0, source.Length);
        }

        return output.ToArray();
    }

    public static byte[] decompress(byte[] source)
    {
        var output = new MemoryStream();
        using (var deflate = new DeflateStream(new MemoryStream(source), CompressionMode.Decompress))
        {
            deflate.CopyTo(output);
        }

        return output.ToArray();
    }
}
