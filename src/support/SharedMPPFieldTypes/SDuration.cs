/*
 * Holds an MPPDuration's amount, unit and estimated flag as plain settable properties. The
 * parameterless constructor lets SharedMPPFieldUtils build one from JSON, and GetMPPDuration
 * rebuilds the MPPDuration against a given file.
 */
using System;
using ValdeTra.Mpp;

namespace ValdeTra.support.SharedMPPFieldTypes
{
    public class SDuration
    {
        public decimal Duration { get; set; }

        public TimeUnitsEnum Type { get; set; }

        public bool Estimated { get; set; }

        public SDuration()
        {
        }

        public SDuration(MPPDuration mppDuration)
        {
            Duration = mppDuration.Duration;
            Type = mppDuration.Type;
            Estimated = mppDuration.Estimated;
        }

        public MPPDuration GetMPPDuration(MPPFile file)
        {
            return new MPPDuration(file, Duration, Type, Estimated);
        }
    }
}
