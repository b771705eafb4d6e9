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
    }
}
