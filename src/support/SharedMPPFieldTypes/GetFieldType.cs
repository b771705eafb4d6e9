using System;
using System.Reflection;
using ValdeTra.Mpp;

namespace ValdeTra.support.SharedMPPFieldTypes
{
    /// <summary>
    /// The kind of value a field holds, from the type of the property behind it.
    /// </summary>
    public static class GetFieldType
    {
        /// <summary>
        /// NONE for an id with no task field.
        /// </summary>
        public static MPPFieldType Task(int fieldType)
        {
            string name;
            if (!MPPFields.TaskProperties.TryGetValue(fieldType, out name))
            {
                return MPPFieldType.NONE;
            }
            Type type = typeof(ValdeTra.Mpp.Task).GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).PropertyType;
            if (type == typeof(int))
            {
                return MPPFieldType.INT;
            }
            if (type == typeof(string))
            {
                return MPPFieldType.STRING;
            }
            if (type == typeof(decimal))
            {
                return MPPFieldType.DECIMAL;
            }
            if (type == typeof(bool))
            {
                return MPPFieldType.BOOL;
            }
            MPPFieldType result;
            return Enum.TryParse(type.Name, out result) ? result : MPPFieldType.NONE;
        }
    }
}
