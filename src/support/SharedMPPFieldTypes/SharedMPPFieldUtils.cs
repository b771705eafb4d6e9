using System;
using System.Linq;
using ValdeTra.Mpp;
using Newtonsoft.Json.Linq;

namespace ValdeTra.support.SharedMPPFieldTypes
{
    public static class SharedMPPFieldUtils
    {
        /// <summary>
        /// Get a shared object (see SharedMPPFieldTypes folder) from the MPP custom field object
        /// </summary>
        /// <returns>shared object</returns>
        /// <param name="valueField">MPP object that results from MPPFile.getTaskCFValue(...)</param>
        public static object GetSharedObject(object valueField)
        {
            // Returns null for any type not listed, including null input; the order matters only
            // if one listed type derives from another.
            switch (valueField) {
                case MPPCost f:
                    return f.Cost;
                case MPPWork f:
                    return new SWork(f);
                case MPPDuration f:
                    return new SDuration(f);
                case MPPNumber f:
                    return f.Number;
                case MPPPercent f:
                    return f.Percent;
                case MPPUnits f:
                    // Units are shared as their percent value, the same as percent fields.
                    return f.Percent;
                case MPPDate f:
                    return f.Date;
                case MPPStatus f:
                    return f.StatusType;
                case MPPBool f:
                    return f.Bool;
                case MPPTaskMode f:
                    return f.TaskMode;
                case MPPTaskType f:
                    return f.TaskType;
            }
            return null;
        }

        /// <summary>
        /// Get MPP object from shared object (see SharedMPPFieldTypes folder).
        /// </summary>
        /// <returns>An MPP object (MPPCost, MPPWork etc.) or null when type was not found</returns>
        /// <param name="file">The MPP file</param>
        /// <param name="sharedValue">An object that came from client. </param>
        /// <param name="fieldType">Task field type of custom field.</param>
        public static object GetMPPObject(MPPFile file, object sharedValue, int fieldType)
        {
            if (sharedValue == null)
            {
                return null;
            }

            // The target type comes from the field type, not from the shared value; a value whose
            // runtime type does not match yields null.
            MPPFieldType mppFieldType = GetFieldType.Task(fieldType);
            if (mppFieldType == MPPFieldType.MPPCost)
            {
                if (sharedValue is decimal b) // decimal vs double difference from server/client
                {
                    return new MPPCost(file, b);
                }
                if (sharedValue is double d)
                {
                    return new MPPCost(file, (decimal)d);
                }
                if (sharedValue is long l)
                {
                    return new MPPCost(file, (decimal)l);
                }
            }
            else if (mppFieldType == MPPFieldType.MPPWork)
            {
                // Work and duration arrive as JSON objects after deserialisation, so they are
                // rebuilt through the shared classes.
                if (sharedValue is JObject s)
                {
                    return s.ToObject<SWork>().GetMPPWork(file);
                }
            }
            else if (mppFieldType == MPPFieldType.MPPDuration)
            {
                if (sharedValue is JObject s)
                {
                    return s.ToObject<SDuration>().GetMPPDuration(file);
                }
            }
            else if (mppFieldType == MPPFieldType.MPPDate)
            {
                if (sharedValue is DateTime d)
                {
                    // Dates are returned as a round-trip ISO 8601 string, not as a date object.
                    return d.ToString("o");
                }
            }
            return null;
        }

    }
}
