/*
 * Checks that StringCompressor.CompressString followed by DecompressString gives back the same
 * text, for empty text, for tabs with accented letters, and for long text.
 */
using System;
using System.Linq;
using ValdeTra.support.Compressor;
using Xunit;

namespace ValdeTra.Tests
{
    public class StringCompressorTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("Task 1\tTask 2 – résumé")]
        public void CompressThenDecompressGivesTheTextBack(string text)
        {
            Assert.Equal(text, StringCompressor.DecompressString(StringCompressor.CompressString(text)));
        }

        [Fact]
        public void LongTextComesBackWhole()
        {
            // Joins 20000 hex numbers, each followed by a semicolon, so 255 adds "ff;".
            string text = string.Concat(Enumerable.Range(0, 20000).Select(i => i.ToString("x") + ";"));
            Assert.Equal(text, StringCompressor.DecompressString(StringCompressor.CompressString(text)));
        }
    }
}
