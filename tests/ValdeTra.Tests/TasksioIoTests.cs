using System.IO;
using ValdeTra.Mpp;
using ValdeTra.poifs.filesystem;
using Xunit;

namespace ValdeTra.Tests
{
    public class TasksioIoTests
    {
        [Fact]
        public void AStreamThatIsNotACompoundFileIsRefusedAsAnInvalidFile()
        {
            MPXException e = Assert.Throws<MPXException>(() => new MPPFile(new MemoryStream(new byte[] { 1, 2, 3, 4, 5 })));
            Assert.Contains("kException_InvalidFile", e.Message);
        }

        [Fact]
        public void ACompoundFileWithoutTheProjectStorageIsRefusedAsAnInvalidFile()
        {
            POIFSFileSystem fs = new POIFSFileSystem();
            fs.Root.createDocument("Other", new MemoryStream(new byte[] { 1, 2, 3 }));
            MemoryStream stream = new MemoryStream();
            fs.writeFilesystem(stream);
            stream.Position = 0;
            MPXException e = Assert.Throws<MPXException>(() => new MPPFile(stream));
            Assert.Contains("kException_InvalidFile", e.Message);
        }
    }
}
