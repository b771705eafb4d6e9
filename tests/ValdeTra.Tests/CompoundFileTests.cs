/*
 * Builds compound files in memory with POIFSFileSystem, writes them to bytes and reads them back.
 * The checks cover that directory names, nested documents and document contents survive the round
 * trip. They also check that a document whose data is replaced is written with its new length, and
 * that asking for an absent entry throws. Write and Read are the shared helpers: one serializes a
 * whole file system, the other copies out a document's full contents.
 */
using System.Collections.Generic;
using System.IO;
using ValdeTra.poifs.filesystem;
using Xunit;

namespace ValdeTra.Tests
{
    public class CompoundFileTests
    {
        /// <summary>
        /// Each test parses these bytes into a new POIFSFileSystem, so the assertions check what
        /// survived both the write and the read, not the in-memory objects.
        /// </summary>
        private static byte[] Write(POIFSFileSystem fs)
        {
            MemoryStream stream = new MemoryStream();
            fs.writeFilesystem(stream);
            return stream.ToArray();
        }

        private static byte[] Read(DirectoryEntry directory, string name)
        {
            // The cast fails if name is a directory rather than a document, and getEntry throws
            // FileNotFoundException for a missing name (see MissingEntryIsNotFound).
            POIFSDocument document = ((DocumentNode)directory.getEntry(name)).Document;
            // The buffer is sized from document.Size, so a wrong stored size shows up as a length
            // mismatch in the assertions.
            byte[] data = new byte[document.Size];
            document.read(data, 0);
            return data;
        }

        [Fact]
        public void WrittenFileReadsBackWithTheSameNamesAndBytes()
        {
            // In the compound file format, documents under 4096 bytes go to the mini stream. The
            // 5000-byte Props and the 3-byte FixedData therefore exercise both kinds of storage.
            byte[] data = new byte[5000];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)(i * 7);
            POIFSFileSystem fs = new POIFSFileSystem();
            DirectoryEntry block = fs.Root.createDirectory("   114");
            block.createDirectory("TBkndTask").createDocument("FixedData", new MemoryStream(new byte[] { 1, 2, 3 }));
            block.createDocument("Props", new MemoryStream(data));

            POIFSFileSystem read = new POIFSFileSystem(new MemoryStream(Write(fs)));

            DirectoryEntry readBlock = (DirectoryEntry)read.Root.getEntry("   114");
            List<string> names = new List<string>();
            IEnumerator<object> entries = readBlock.Entries;
            while (entries.MoveNext())
                names.Add(((Entry)entries.Current).Name);
            // Sorting keeps the assertion independent of the order in which the directory
            // enumerates its entries.
            names.Sort();
            Assert.Equal(new[] { "Props", "TBkndTask" }, names);
            Assert.Equal(data, Read(readBlock, "Props"));
            Assert.Equal(new byte[] { 1, 2, 3 }, Read((DirectoryEntry)readBlock.getEntry("TBkndTask"), "FixedData"));
        }

        [Fact]
        public void ReplacedDocumentReadsBackWithItsNewSize()
        {
            POIFSFileSystem fs = new POIFSFileSystem();
            DirectoryEntry block = fs.Root.createDirectory("   114");
            block.createDocument("Props", new MemoryStream(new byte[100]));
            POIFSDocument document = ((DocumentNode)block.getEntry("Props")).Document;

            // The document keeps its own name, and 12 bytes replace the original 100.
            document.SetData(document.Name, new MemoryStream(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2 }));

            POIFSFileSystem read = new POIFSFileSystem(new MemoryStream(Write(fs)));
            byte[] data = Read((DirectoryEntry)read.Root.getEntry("   114"), "Props");
            // A length of 12, not 100, shows the write used the replaced data's size.
            Assert.Equal(12, data.Length);
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 1, 2 }, data);
        }

        [Fact]
        public void MissingEntryIsNotFound()
        {
            POIFSFileSystem fs = new POIFSFileSystem();
            // getEntry throws rather than returning null, so code probing for an optional entry
            // has to catch FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => fs.Root.getEntry("   214"));
        }
    }
}
