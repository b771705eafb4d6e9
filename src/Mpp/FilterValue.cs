using System;

namespace ValdeTra.Mpp
{
    /// <summary>
    /// One value of a filter row: a constant, another field, or a value asked from the user.
    /// </summary>
    public class FilterValue
    {
        /// <summary>
        /// The block codes of the file: 0 asks the user, 1 is a constant, 7 names a field.
        /// </summary>
        public enum ValueTypes
        {
            READ = 0,
            VALUE = 1,
            FIELD = 7
        }

        /// <summary>
        /// The data type of a constant or asked value.
        /// </summary>
        public enum DataTypes
        {
            BOOL,
            COST,
            DATE,
            TIME,
            WORK,
            DURATION,
            ENUMERATION,
            SHORT,
            PERCENT,
            TEXT,
            STRING
        }

        public ValueTypes ValueType;
        public DataTypes DataType;

        /// <summary>
        /// The constant, or the field id when ValueType is FIELD.
        /// </summary>
        public object Value;

        /// <summary>
        /// The prompt shown when ValueType is READ.
        /// </summary>
        public string Text;

        /// <summary>
        /// The value in the form of MPPTypes.ToComparable: the item's field when ValueType is
        /// FIELD, else Value (for READ, the answer the caller put there) read as the file stores
        /// it: a cost in hundredths, work in thousandths of a minute, a duration in tenths of a
        /// minute, a flag as a byte. A value given as a field's own type (MPPPercent, MPPDate,
        /// ...) is taken as it is.
        /// </summary>
        internal object GetComparable(object item)
        {
            if (ValueType == ValueTypes.FIELD)
            {
                return MPPTypes.ToComparable(GetField(item, Convert.ToInt32(Value)));
            }
            if (Value == null || !(Value is IConvertible) || Value is string || Value is DateTime)
            {
                return MPPTypes.ToComparable(Value);
            }
            double number = Convert.ToDouble(Value);
            switch (DataType)
            {
                case DataTypes.COST:
                    return number / 100;
                case DataTypes.WORK:
                    return number / 100;
                case DataTypes.BOOL:
                    return number != 0 ? 1.0 : 0.0;
            }
            return number;
        }

        /// <summary>
        /// The field of a task or resource; null for another item or a field id it lacks.
        /// </summary>
        internal static object GetField(object item, int fieldId)
        {
            if (item is Task)
            {
                return MPPFields.GetTaskPropertyValue(fieldId, (Task)item);
            }
            if (item is Resource)
            {
                return MPPFields.GetResourcePropertyValue(fieldId, (Resource)item);
            }
            return null;
        }
    }
}
