namespace ValdeTra.Mpp
{
    using System.IO;

    /// <summary>
    /// Base of the classes that read one block of an .mpp file from a stream. The readers take
    /// little-endian values; when the stream ends before a value is complete, the missing bytes
    /// read as zero.
    /// </summary>
    public abstract class MPPComponent
    {
        /// <summary>Reads one byte (0 to 255).</summary>
        protected static int readByte(Stream stream)
        {
            return readByteArray(stream, 1)[0];
        }

        /// <summary>Reads a 2-byte value, unsigned (0 to 65535).</summary>
        protected static int readShort(Stream stream)
        {
            return MPPUtility.getShort(readByteArray(stream, 2));
        }

        /// <summary>Reads a 4-byte int.</summary>
        protected static int readInt(Stream stream)
        {
            return MPPUtility.getInt(readByteArray(stream, 4));
        }

        /// <summary>Reads size bytes; those past the end of the stream are left zero.</summary>
        protected static byte[] readByteArray(Stream stream, int size)
        {
            byte[] result = new byte[size];
            int total = 0;
            int count;
            while (total < size && (count = stream.Read(result, total, size - total)) > 0)
            {
                total += count;
            }
            return result;
        }
    }
}
