/*
 * Checks the plan's value types without a plan: every constructor gets a null file. The tests
 * parse durations from text with units, including the estimated mark, and check that ToString
 * round-trips them. They also cover changing a duration's units, adding work, subtracting costs,
 * and converting and subtracting dates.
 */
using System;
using ValdeTra.Mpp;
using ValdeTra.Mpp.PrimitiveDefinitions;
using Xunit;

namespace ValdeTra.Tests
{
    public class FieldValueTests
    {
        /// <summary>
        /// The last column is MppValue in tenths of a minute, and the figures imply an 8-hour day
        /// and 40-hour week when there is no file. 2d = 2 × 8 × 60 × 10 = 9600 and 1w = 40 × 600 =
        /// 24000. 3ed counts whole 24-hour days: 3 × 24 × 600 = 43200.
        /// </summary>
        [Theory]
        [InlineData("2d", 2, TimeUnitsEnum.DAYS, 9600)]
        [InlineData("4h", 4, TimeUnitsEnum.HOURS, 2400)]
        [InlineData("1w", 1, TimeUnitsEnum.WEEKS, 24000)]
        [InlineData("3ed", 3, TimeUnitsEnum.ELAPSED_DAYS, 43200)]
        public void DurationTextGivesItsValueInItsUnits(string text, decimal duration, TimeUnitsEnum type, double tenthsOfMinutes)
        {
            MPPDuration d = new MPPDuration(null, text);

            Assert.True(d.correct);
            Assert.Equal(duration, d.Duration);
            Assert.Equal(type, d.Type);
            Assert.Equal(tenthsOfMinutes, d.MppValue);
            // Formatting and parsing must agree: the text ToString gives parses back to the same
            // stored value.
            Assert.Equal(d.MppValue, new MPPDuration(null, d.ToString()).MppValue);
        }

        [Fact]
        public void EstimatedDurationKeepsItsMark()
        {
            MPPDuration d = new MPPDuration(null, "2d?");

            Assert.True(d.Estimated);
            Assert.True(new MPPDuration(null, d.ToString()).Estimated);
        }

        [Fact]
        public void UnparsableDurationIsNotCorrect()
        {
            Assert.False(new MPPDuration(null, "two days").correct);
        }

        [Fact]
        public void DurationChangesUnitsKeepingItsLength()
        {
            MPPDuration d = new MPPDuration(null, "2d");

            d.ChangeUnits(TimeUnitsEnum.HOURS);

            // Only the figure shown in the new units changes (2 days × 8 h = 16 h); the stored
            // length stays 9600.
            Assert.Equal(16m, d.Duration);
            Assert.Equal(9600, d.MppValue);
        }

        [Fact]
        public void WorkAddsUpAndPrintsInHours()
        {
            MPPWork work = new MPPWork(null, "16h") + new MPPWork(null, "8h");

            Assert.Equal(24m, work.Work);
            // 16h + 8h = 24h, and the printed sum parses back to the same value.
            Assert.Equal(work.MppValue, new MPPWork(null, work.ToString()).MppValue);
        }

        [Fact]
        public void CostDifference()
        {
            MPPCost variance = new MPPCost(null, 1250.5m) - new MPPCost(null, 1000m);

            // Decimal arithmetic makes 1250.5 − 1000 exactly 250.5.
            Assert.Equal(250.5m, variance.Cost);
        }

        [Fact]
        public void DateConvertsToDateTimeAndSubtracts()
        {
            MPPDate start = new MPPDate(null, new DateTime(2024, 3, 4, 8, 0, 0));
            MPPDate finish = new MPPDate(null, new DateTime(2024, 3, 5, 17, 0, 0));

            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), (DateTime)start);
            // From 08:00 on the 4th to 17:00 on the 5th is 24 + 9 = 33 hours. This is wall-clock
            // time, not working time.
            Assert.Equal(TimeSpan.FromHours(33), finish - start);
        }
    }
}
