/*
 * Turns a string into gzip-compressed bytes prefixed with the UTF-8 byte length, and back again.
 * DecompressString expects exactly the layout CompressString writes: a 4-byte length followed by
 * the gzip data.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ValdeTra.support.Compressor
{
    public static class StringCompressor
    {
        public static byte[] CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true, so disposing the gzip stream writes its final block and still
            // leaves memoryStream readable afterwards.
            using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // The prefix holds the UTF-8 byte count, not the character count, so "é" gives 2.
            // BitConverter writes it in the machine's byte order.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return gZipBuffer;
        }

        public static string DecompressString(byte[] gZipBuffer)
        {
            using (var memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    // ReadExactly throws EndOfStreamException if the gzip data yields fewer bytes
                    // than the prefix states.
                    gZipStream.ReadExactly(buffer, 0, buffer.Length);
                }

                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }
    }
}
