/*
 * Turns text into a Base64 string of its GZip-compressed UTF-8 bytes and back; DecompressString
 * expects exactly what CompressString produces.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Qualara.Core.Util
{
    /// <summary>
    /// Util methods to compress and decompress text strings.
    /// <see href="https://stackoverflow.com/a/1533679">Compression and decompression</see>
    /// </summary>
    public static class StringCompressor
    {
        /// <summary>
        /// Null text throws from Encoding.GetBytes.
        /// </summary>
        public static string CompressString(string text)
        {
            using (MemoryStream compressedStream = new())
            {
                // The GZip stream must be disposed before ToArray so its final block and footer
                // reach compressedStream; disposing it also closes compressedStream, which ToArray
                // still permits.
                using (GZipStream zipStream = new(compressedStream, CompressionLevel.Optimal))
                using (MemoryStream streamToCompress = new(Encoding.UTF8.GetBytes(text)))
                {
                    streamToCompress.CopyTo(zipStream);
                }

                byte[] compressedBytes = compressedStream.ToArray();
                return Convert.ToBase64String(compressedBytes);
            }
        }

        public static string DecompressString(string compressedText)
        {
            // Input that is not Base64 throws FormatException, and Base64 that is not GZip data
            // throws InvalidDataException.
            byte[] compressedBytes = Convert.FromBase64String(compressedText);
            using (MemoryStream compressedStream = new(compressedBytes))
            using (GZipStream zipStream = new(compressedStream, CompressionMode.Decompress))
            using (MemoryStream decompressedStream = new())
            {
                zipStream.CopyTo(decompressedStream);

                byte[] decompressedBytes = decompressedStream.ToArray();

                return Encoding.UTF8.GetString(decompressedBytes);
            }
        }
    }
}
