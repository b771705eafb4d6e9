/*
 * Writes numbers, dates and text into a byte buffer at fixed offsets with the MPPUtility setters,
 * and reads each back with the matching getter. Each value sits next to the next without
 * overlapping. A value that wrote past its width would corrupt its neighbour and fail a check.
 */
using System;
using ValdeTra.Mpp;
using Xunit;

namespace ValdeTra.Tests
{
    public class MPPUtilityTests
    {
        [Fact]
        public void NumbersReadBackAtTheirOffset()
        {
            byte[] data = new byte[40];

            MPPUtility.setInt(data, 3, -123456);
            // 0xFFFE reads back as 65534, so getShort gives the unsigned value.
            MPPUtility.setShort(data, 10, 0xFFFE);
            MPPUtility.setLong(data, 12, 1L << 40);
            MPPUtility.setDouble(data, 20, 1250.25);

            Assert.Equal(-123456, MPPUtility.getInt(data, 3));
            Assert.Equal(65534, MPPUtility.getShort(data, 10));
            Assert.Equal(1L << 40, MPPUtility.getLong(data, 12));
            Assert.Equal(1250.25, MPPUtility.getDouble(data, 20));
            // -123456 is 0xFFFE1DC0, stored low byte first at the odd offset 3. This shows the
            // little-endian order, with no alignment needed.
            Assert.Equal(new byte[] { 0xC0, 0x1D, 0xFE, 0xFF }, data[3..7]);
        }

        [Fact]
        public void DatesReadBackAtTheirOffset()
        {
            byte[] data = new byte[40];
            DateTime when = new DateTime(2024, 3, 5, 9, 30, 0);

            MPPUtility.setTimestamp(data, 28, when);
            // The timestamp at 28 must fit in the 4 bytes before 32, or this write would corrupt
            // it.
            MPPUtility.setDateShort(data, 32, when);
            MPPUtility.setTimestamp(data, 4, DateTime.MinValue);

            Assert.Equal(when, MPPUtility.getTimestamp(data, 28));
            // getDate2 gives back only the date; the 09:30 time is lost.
            Assert.Equal(when.Date, MPPUtility.getDate2(data, 32));
            // DateTime.MinValue survives the round trip, so an unset date can be written and read.
            Assert.Equal(DateTime.MinValue, MPPUtility.getTimestamp(data, 4));
        }

        [Fact]
        public void TextReadsBackAtItsOffset()
        {
            byte[] data = new byte[40];

            MPPUtility.setUnicode(data, 4, "Ab&c");

            Assert.Equal("Ab&c", MPPUtility.getUnicodeString(data, 4));
        }
    }
}
